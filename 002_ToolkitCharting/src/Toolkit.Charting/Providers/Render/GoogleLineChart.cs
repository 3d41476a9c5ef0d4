/*
 * Lists the option keys a line chart accepts, while rendering is inherited unchanged. It uses the
 * default corechart package and the constructor name LineChart, taken from the class name once its
 * Google prefix is removed. Each private static field holds one key, and GetAvailableOptions
 * appends an Option for each one to the base class list.
 */
using System;
using System.Collections.Generic;
using Toolkit.Core.CodeGen;

namespace Toolkit.Charting.Providers.Render
{
    /// <summary>
    /// Documentation: https://developers.google.com/chart/interactive/docs/gallery/linechart
    /// Examples:      https://developers.google.com/chart/interactive/docs/gallery/linechart#chart-examples
    /// </summary>
    public class GoogleLineChart : AChartGoogleRenderProvider
    {
        /// <summary>
        /// There are twenty-eight key strings, all private static and read only by
        /// GetAvailableOptions.
        /// </summary>
        private static String OPTION_ANIMATION_DURATION    = "animation.duration";
        private static String OPTION_ANIMATION_EASING      = "animation.easing";
        private static String OPTION_AXIS_TITLE_POSITION   = "axisTitlesPosition";
        private static String OPTION_BACKGROUNDCOLOR       = "backgroundColor";
        private static String OPTION_CHARTAREA             = "chartArea";
        private static String OPTION_COLOR                 = "colors";
        private static String OPTION_CURVETYPE             = "curveType";
        private static String OPTION_ENABLE_INTERACTIVITY  = "enableInteractivity";
        private static String OPTION_FOCUS_TARGET          = "focusTarget";
        private static String OPTION_FONTSIZE              = "fontSize";
        private static String OPTION_FONTNAME              = "fontName";
        /// <summary>
        /// hAxis, vAxis and vAxes are distinct keys, and vAxes is offered alongside vAxis rather
        /// than replacing it.
        /// </summary>
        private static String OPTION_HAXIS                 = "hAxis";
        private static String OPTION_HEIGHT                = "height";
        /// <summary>
        /// interpolateNulls and reverseCategories, together with vAxes, are the keys this class has
        /// that GoogleScatterChart lacks.
        /// </summary>
        private static String OPTION_INTERPOLATEDNULLS     = "interpolateNulls";
        /// <summary>
        /// isHtml is listed as a top-level key, the same string used in GoogleComboChart.
        /// </summary>
        private static String OPTION_HTML                  = "isHtml";
        private static String OPTION_LEGEND                = "legend";
        private static String OPTION_LINEWIDTH             = "lineWidth";
        private static String OPTION_POINTSIZE             = "pointSize";
        private static String OPTION_REVERSE_CATEGORIES    = "reverseCategories";
        private static String OPTION_SERIES                = "series";
        private static String OPTION_THEME                 = "theme";
        private static String OPTION_TITLE                 = "title";
        private static String OPTION_TITLE_POSITION        = "titlePosition";
        private static String OPTION_TITLE_TEXTSTYLE       = "titleTextStyle";
        private static String OPTION_TOOLTIP               = "tooltip";
        private static String OPTION_VAXES                 = "vAxes";
        private static String OPTION_VAXIS                 = "vAxis";
        private static String OPTION_WIDTH                 = "width";
        #region General methods
        /// <summary>
        /// Gets a list of known and potentially valid options that may be understood by this render provider.
        /// </summary>
        /// <returns>A collection of known and potentially valid options.</returns>
        public override IList<Option> GetAvailableOptions()
        {
            // The base list is changed and returned as it is, and nothing checks whether a key is
            // already present, so a repeated key would be listed twice.
            var opts = base.GetAvailableOptions();
            // Add order matches declaration order throughout, so the list follows the same
            // sequence as the fields.
            opts.Add(new Option(OPTION_ANIMATION_DURATION));
            opts.Add(new Option(OPTION_ANIMATION_EASING));
            opts.Add(new Option(OPTION_AXIS_TITLE_POSITION));
            opts.Add(new Option(OPTION_BACKGROUNDCOLOR));
            opts.Add(new Option(OPTION_CHARTAREA));
            opts.Add(new Option(OPTION_COLOR));
            opts.Add(new Option(OPTION_CURVETYPE));
            opts.Add(new Option(OPTION_ENABLE_INTERACTIVITY));
            opts.Add(new Option(OPTION_FOCUS_TARGET));
            opts.Add(new Option(OPTION_FONTSIZE));
            opts.Add(new Option(OPTION_FONTNAME));
            // Compared with GoogleComboChart, this class lacks isStacked, areaOpacity,
            // bar.groupWidth, seriesType and the seven candlestick keys.
            opts.Add(new Option(OPTION_HAXIS));
            opts.Add(new Option(OPTION_HEIGHT));
            opts.Add(new Option(OPTION_INTERPOLATEDNULLS));
            opts.Add(new Option(OPTION_HTML));
            opts.Add(new Option(OPTION_LEGEND));
            opts.Add(new Option(OPTION_LINEWIDTH));
            opts.Add(new Option(OPTION_POINTSIZE));
            opts.Add(new Option(OPTION_REVERSE_CATEGORIES));
            opts.Add(new Option(OPTION_SERIES));
            opts.Add(new Option(OPTION_THEME));
            opts.Add(new Option(OPTION_TITLE));
            opts.Add(new Option(OPTION_TITLE_POSITION));
            opts.Add(new Option(OPTION_TITLE_TEXTSTYLE));
            opts.Add(new Option(OPTION_TOOLTIP));
            opts.Add(new Option(OPTION_VAXES));
            opts.Add(new Option(OPTION_VAXIS));
            opts.Add(new Option(OPTION_WIDTH));
            // The caller receives the base count plus twenty-eight entries.
            return opts;
        }
        #endregion General methods
    }
}
