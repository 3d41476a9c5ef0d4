/*
 * Supplies the option keys for column charts by extending the list that AChartGoogleRenderProvider
 * builds. GetAvailableOptions takes that list, appends 26 Option entries from the static key
 * strings and returns the same object, so base options stay in front. The set follows the bar
 * render's shape but offers vAxes instead of hAxes and adds bar.groupWidth. Package and Type come
 * from the base class.
 */
using Toolkit.Core.CodeGen;
namespace Toolkit.Charting.Providers.Render {
	using System.Collections.Generic;
	using Toolkit.Charting;
	using Toolkit.Data;

	/// <summary>
	/// Google chart provider for <see cref="ChartType.COLUMN"/> charts
	/// </summary>
	public class GoogleColumnChart :AChartGoogleRenderProvider, IChartRenderProvider {
		#region | Fields |
		/// <summary>
		/// Static key strings shared by every instance. The two animation keys and bar.groupWidth
		/// are dotted, and each reaches Option as a single string.
		/// </summary>
		private static string OPTION_ANIMATION_DURATION = "animation.duration";
		private static string OPTION_ANIMATION_EASING = "animation.easing";
		private static string OPTION_AXIS_TITLE_POSITION = "axisTitlesPosition";
		private static string OPTION_BACKGROUNDCOLOR = "backgroundColor";
		private static string OPTION_BAR_GROUPWIDTH = "bar.groupWidth";
		private static string OPTION_CHARTAREA = "chartArea";
		private static string OPTION_COLOR = "colors";
		private static string OPTION_ENABLE_INTERACTIVITY = "enableInteractivity";
		private static string OPTION_FOCUS_TARGET = "focusTarget";
		private static string OPTION_FONTSIZE = "fontSize";
		private static string OPTION_FONTNAME = "fontName";
		private static string OPTION_HAXIS = "hAxis";
		private static string OPTION_HEIGHT = "height";
		private static string OPTION_HTML = "isHtml";
		private static string OPTION_STACKED = "isStacked";
		private static string OPTION_LEGEND = "legend";
		private static string OPTION_REVERSE_CATEGORIES = "reverseCategories";
		private static string OPTION_SERIES = "series";
		private static string OPTION_THEME = "theme";
		private static string OPTION_TITLE = "title";
		private static string OPTION_TITLE_POSITION = "titlePosition";
		private static string OPTION_TITLE_TEXTSTYLE = "titleTextStyle";
		private static string OPTION_TOOLTIP = "tooltip";
		private static string OPTION_VAXES = "vAxes";
		private static string OPTION_VAXIS = "vAxis";
		private static string OPTION_WIDTH = "width";
		#endregion Fields

		#region | Methods |
		/// <summary>
		/// Get options for this render
		/// </summary>
		public override System.Collections.Generic.IList<Toolkit.Core.CodeGen.Option> GetAvailableOptions() {
			// Adding to the base result in place requires a list that accepts Add; a read-only
			// IList would throw NotSupportedException.
			var res = base.GetAvailableOptions();
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_ANIMATION_DURATION));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_ANIMATION_EASING));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_AXIS_TITLE_POSITION));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_BACKGROUNDCOLOR));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_CHARTAREA));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_COLOR));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_ENABLE_INTERACTIVITY));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_FOCUS_TARGET));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_FONTSIZE));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_FONTNAME));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_HAXIS));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_HEIGHT));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_HTML));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_STACKED));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_LEGEND));
			// bar.groupWidth is added between legend and reverseCategories rather than in field
			// order, so its place in the returned list comes from where this line sits.
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_BAR_GROUPWIDTH));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_REVERSE_CATEGORIES));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_SERIES));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_THEME));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_TITLE));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_TITLE_POSITION));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_TITLE_TEXTSTYLE));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_TOOLTIP));
			// vAxes is added before vAxis here, while the stepped render adds the same two keys in
			// the opposite order.
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_VAXES));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_VAXIS));
			res.Add(new Toolkit.Core.CodeGen.Option(OPTION_WIDTH));
			// Every one of the 26 fields is added once, so the result holds the base entries plus
			// 26 keys.
			return res;
		}
		#endregion Methods
	}
}
