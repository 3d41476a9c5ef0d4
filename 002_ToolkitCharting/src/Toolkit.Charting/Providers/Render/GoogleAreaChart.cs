/*
 * Builds the list of configuration keys that the area chart render provider exposes. The key
 * strings are held in static fields. GetAvailableOptions takes the list returned by the base
 * render provider and appends one Option for each of the 28 area-chart keys. Callers therefore see
 * the base options first, followed by the area-chart keys in the order they are added.
 */
using System.Collections.Generic;
using Toolkit.Core.CodeGen;
using Toolkit.Data;

namespace Toolkit.Charting.Providers.Render
{
    /// <summary>
    /// AreaChart will render data as a Google Area Chart
    /// </summary>
    public class GoogleAreaChart : AChartGoogleRenderProvider, IChartRenderProvider, IChartProvider
    {
        #region [ Options ]

        /// <summary>
        /// Each string is the exact name given to an Option. The fields are static but not
        /// readonly, so reassigning one would change the key that every later GetAvailableOptions
        /// call reports. Dotted keys such as this one name a nested setting (duration under
        /// animation) as a single flat name.
        /// </summary>
        private static string OPTION_ANIMATION_DURATION = "animation.duration";
        private static string OPTION_ANIMATION_EASING = "animation.easing";
        private static string OPTION_AREA_OPACITY = "areaOpacity";
        private static string OPTION_AXIS_TITLE_POSITION = "axisTitlesPosition";
        private static string OPTION_BACKGROUNDCOLOR = "backgroundColor";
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
        private static string OPTION_LINEWIDTH = "lineWidth";
        private static string OPTION_POINTSIZE = "pointSize";
        private static string OPTION_REVERSE_CATEGORIES = "reverseCategories";
        private static string OPTION_SERIES = "series";
        private static string OPTION_THEME = "theme";
        private static string OPTION_TITLE = "title";
        private static string OPTION_TITLE_POSITION = "titlePosition";
        private static string OPTION_TITLE_TEXTSTYLE = "titleTextStyle";
        private static string OPTION_TOOLTIP = "tooltip";
        /// <summary>
        /// vAxes and vAxis are separate keys and both are exposed, so the plural and singular forms
        /// can be set independently.
        /// </summary>
        private static string OPTION_VAXES = "vAxes";
        private static string OPTION_VAXIS = "vAxis";
        private static string OPTION_WIDTH = "width";

        /// <summary>
        /// Gets the available options.
        /// </summary>
        /// <returns></returns>
        public override IList<Option> GetAvailableOptions()
        {
            // The list returned by the base call is extended in place rather than copied. The
            // returned collection is the base result with these entries appended after whatever
            // the base contributed.
            IList<Option> options = base.GetAvailableOptions();
             /*
             * Google Area Chart options list
             * Read more at http://code.google.com/apis/chart/interactive/docs/gallery/areachart.html#Configuration_Options
             */
            options.Add(new Option(OPTION_ANIMATION_DURATION));
            options.Add(new Option(OPTION_ANIMATION_EASING));
            options.Add(new Option(OPTION_AREA_OPACITY));
            options.Add(new Option(OPTION_AXIS_TITLE_POSITION));
            options.Add(new Option(OPTION_BACKGROUNDCOLOR));
            options.Add(new Option(OPTION_CHARTAREA));
            options.Add(new Option(OPTION_COLOR));
            options.Add(new Option(OPTION_ENABLE_INTERACTIVITY));
            options.Add(new Option(OPTION_FOCUS_TARGET));
            options.Add(new Option(OPTION_FONTSIZE));
            options.Add(new Option(OPTION_FONTNAME));
            options.Add(new Option(OPTION_HAXIS));
            options.Add(new Option(OPTION_HEIGHT));
            options.Add(new Option(OPTION_HTML));
            options.Add(new Option(OPTION_STACKED));
            options.Add(new Option(OPTION_LEGEND));
            options.Add(new Option(OPTION_LINEWIDTH));
            options.Add(new Option(OPTION_POINTSIZE));
            options.Add(new Option(OPTION_REVERSE_CATEGORIES));
            options.Add(new Option(OPTION_SERIES));
            options.Add(new Option(OPTION_THEME));
            options.Add(new Option(OPTION_TITLE));
            options.Add(new Option(OPTION_TITLE_POSITION));
            options.Add(new Option(OPTION_TITLE_TEXTSTYLE));
            options.Add(new Option(OPTION_TOOLTIP));
            options.Add(new Option(OPTION_VAXES));
            options.Add(new Option(OPTION_VAXIS));
            // Consumers that iterate the result see the options in exactly this Add order, with
            // width last; nothing sorts them.
            options.Add(new Option(OPTION_WIDTH)); 
            return options;
        }

        #endregion
    }
}
