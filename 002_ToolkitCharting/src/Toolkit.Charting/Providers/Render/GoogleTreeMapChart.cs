/*
 * Configures the tree map visualization. Package and Type override the base values with treemap
 * and TreeMap, and GetAvailableOptions appends 20 tree map option keys to the list
 * AChartGoogleRenderProvider returns. The keys cover header colours and height, colour scale
 * endpoints and their highlight variants, depth limits, scale and tooltip display, and font
 * settings. The same list object from the base call is returned, with these entries after the base
 * ones.
 */
namespace Toolkit.Charting.Providers.Render {
    using System.Collections.Generic;
    using Toolkit.Charting;
    using Toolkit.Data;

	/// <summary>
	/// Google chart provider for <see cref="ChartType.TREEMAP"/> charts
	/// </summary>
	public class GoogleTreeMapChart :AChartGoogleRenderProvider, IChartRenderProvider {
		#region | Properties |
		/// <summary>
		/// Name of google package to be loaded with API
		/// </summary>
		protected override string Package {
			get {
				return "treemap";
			}
		}
		/// <summary>
		/// Name of the google visualization class
		/// </summary>
		protected override string Type {
			get {
				return "TreeMap";
			}
		}
		#endregion Properties

		#region | Fields |
		/// <summary>
		/// Static key strings shared by all instances, each added once below.
		/// </summary>
		private static string OPTION_HEADER_COLOR = "headerColor";
		private static string OPTION_HEADER_HEIGHT = "headerHeight";
		private static string OPTION_HEADER_HIGHLIGHT_COLOR = "headerHighlightColor";
		/// <summary>
		/// Colour keys come in pairs of a colour and its highlight colour for the max, mid, min and
		/// no prefixes, with separate maxColorValue and minColorValue keys beside them.
		/// </summary>
		private static string OPTION_MAX_COLOR = "maxColor";
		private static string OPTION_MAX_DEPTH = "maxDepth";
		private static string OPTION_MAX_HIGHLIGHT_COLOR = "maxHighlightColor";
		private static string OPTION_MAX_POST_DEPTH = "maxPostDepth";
		private static string OPTION_MAX_COLOR_VALUE = "maxColorValue";
		private static string OPTION_MID_COLOR = "midColor";
		private static string OPTION_MID_HIGHLIGHT_COLOR = "midHighlightColor";
		private static string OPTION_MIN_COLOR = "minColor";
		private static string OPTION_MIN_HIGHLIGHT_COLOR = "minHighlightColor";
		private static string OPTION_MIN_COLOR_VALUE = "minColorValue";
		private static string OPTION_NO_COLOR = "noColor";
		private static string OPTION_NO_HIGHLIGHT_COLOR = "noHighlightColor";
		private static string OPTION_SHOW_SCALE = "showScale";
		private static string OPTION_SHOW_TOOLTIPS = "showTooltips";
		/// <summary>
		/// The font keys here are fontColor and fontFamily, not the fontName used by the chart
		/// renders; fontSize is shared with them.
		/// </summary>
		private static string OPTION_FONTCOLOR = "fontColor";
		private static string OPTION_FONTFAMILY = "fontFamily";
		private static string OPTION_FONTSIZE = "fontSize";
		#endregion Fields

		#region | Methods |
		/// <summary>
		/// Get options for this render
		/// </summary>
		public override System.Collections.Generic.IList<Toolkit.Core.CodeGen.Option> GetAvailableOptions() {
			// The base list is extended in place and must accept Add; a read-only IList would
			// throw NotSupportedException.
			var res = base.GetAvailableOptions();
			// The three font keys are added first, ahead of the header and colour keys, even
			// though their fields are declared last.
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_FONTCOLOR));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_FONTFAMILY));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_FONTSIZE));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_HEADER_COLOR));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_HEADER_HEIGHT));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_HEADER_HIGHLIGHT_COLOR));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_MAX_COLOR));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_MAX_COLOR_VALUE));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_MAX_DEPTH));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_MAX_HIGHLIGHT_COLOR));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_MAX_POST_DEPTH));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_MID_COLOR));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_MID_HIGHLIGHT_COLOR));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_MIN_COLOR));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_MIN_COLOR_VALUE));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_MIN_HIGHLIGHT_COLOR));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_NO_COLOR));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_NO_HIGHLIGHT_COLOR));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_SHOW_SCALE));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_SHOW_TOOLTIPS));
			return res;
		}
		#endregion Methods
	}
}
