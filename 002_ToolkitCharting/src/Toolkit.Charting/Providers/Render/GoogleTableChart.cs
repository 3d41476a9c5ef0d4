/*
 * Sets up the table visualization. Package and Type override the base class values with table and
 * Table, and GetAvailableOptions appends 15 table option keys to the list from
 * AChartGoogleRenderProvider. Unlike the chart renders, it declares none of the animation, axis,
 * legend or title keys. Its keys cover paging, sorting, row styling, HTML and size.
 */
namespace Toolkit.Charting.Providers.Render {
    using System.Collections.Generic;
    using Toolkit.Charting;
    using Toolkit.Data;

	/// <summary>
	/// Google chart provider for <see cref="ChartType.TABLE"/> charts
	/// </summary>
	public class GoogleTableChart :AChartGoogleRenderProvider, IChartRenderProvider {
		#region | Properties |
		/// <summary>
		/// Name of google package to be loaded with API
		/// </summary>
		protected override string Package {
			get {
				return "table";
			}
		}
		/// <summary>
		/// Name of the google visualization class
		/// </summary>
		protected override string Type {
			get {
				return "Table";
			}
		}
		#endregion Properties

		#region | Fields |
		/// <summary>
		/// Keys are static strings shared across instances, and each is passed to Option once.
		/// </summary>
		private static string OPTION_ALLOW_HTML = "allowHtml";
		/// <summary>
		/// The field is named ROW_STYLE but holds the alternatingRowStyle key, and it is added
		/// after pageSize in the method below.
		/// </summary>
		private static string OPTION_ROW_STYLE = "alternatingRowStyle";
		private static string OPTION_CSS_CLASS = "cssClassNames";
		private static string OPTION_FIRST_ROW = "firstRowNumber";
		private static string OPTION_HEIGHT = "height";
		private static string OPTION_PAGE = "page";
		private static string OPTION_PAGE_SIZE = "pageSize";
		private static string OPTION_RTL_TABLE = "rtlTable";
		private static string OPTION_SCROLL_LEFT = "scrollLeftStartPosition";
		private static string OPTION_SHOW_ROW_NUMBER = "showRowNumber";
		private static string OPTION_SORT = "sort";
		private static string OPTION_SORT_ASCENDING = "sortAscending";
		private static string OPTION_SORT_COLUMN = "sortColumn";
		private static string OPTION_START_PAGE = "startPage";
		private static string OPTION_WIDTH = "width";
		#endregion Fields

		#region | Methods |
		/// <summary>
		/// Get options for this render
		/// </summary>
		public override System.Collections.Generic.IList<Toolkit.Core.CodeGen.Option> GetAvailableOptions() {
			// Base entries stay first. The base list must accept Add, since it is extended in
			// place.
			var res = base.GetAvailableOptions();
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_ALLOW_HTML));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_CSS_CLASS));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_FIRST_ROW));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_PAGE));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_PAGE_SIZE));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_ROW_STYLE));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_RTL_TABLE));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_SCROLL_LEFT));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_SHOW_ROW_NUMBER));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_SORT));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_SORT_ASCENDING));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_SORT_COLUMN));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_START_PAGE));
			// height and width are added last, after the sort and paging keys, so they end the
			// returned list.
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_HEIGHT));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_WIDTH));
			return res;
		}
		#endregion Methods
	}
}
