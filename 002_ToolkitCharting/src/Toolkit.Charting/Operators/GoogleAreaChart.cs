/*
 * Area chart for the Google drawing path in AGoogleChart. Its class name yields the visualization
 * class AreaChart, and it keeps the default corechart package. Its only addition is the list of
 * option names it offers. An option set with one of these names is written by GenerateGoogleChart
 * as name:value into the options literal passed to chart.draw.
 */
using System;
using System.Collections.Generic;
using Toolkit.Charting.Operators;
using Toolkit.Core.CodeGen;

namespace Toolkit.Charting.Operators
{
    public class GoogleAreaChart : AGoogleChart
    {
        #region Options

        /// <summary>
        /// Keys as they appear in the generated options object. Keys such as hAxis, vAxis, legend,
        /// chartArea or tooltip take object values, and a value written starting with { is passed
        /// through unchanged.
        /// </summary>
        private static String OPTION_ANIMATION_DURATION = "animation.duration";
        private static String OPTION_ANIMATION_EASING = "animation.easing";
        private static String OPTION_AREA_OPACITY = "areaOpacity";
        private static String OPTION_AXIS_TITLE_POSITION = "axisTitlesPosition";
        private static String OPTION_BACKGROUNDCOLOR = "backgroundColor";
        private static String OPTION_CHARTAREA = "chartArea";
        private static String OPTION_COLOR = "colors";
        private static String OPTION_ENABLE_INTERACTIVITY = "enableInteractivity";
        private static String OPTION_FOCUS_TARGET = "focusTarget";
        private static String OPTION_FONTSIZE = "fontSize";
        private static String OPTION_FONTNAME = "fontName";
        private static String OPTION_HAXIS = "hAxis";
        /// <summary>
        /// height and width here are chart options inside the options literal. They are separate
        /// from the Width and Height that size the target div.
        /// </summary>
        private static String OPTION_HEIGHT = "height";
        private static String OPTION_HTML = "isHtml";
        private static String OPTION_STACKED = "isStacked";
        private static String OPTION_LEGEND = "legend";
        private static String OPTION_LINEWIDTH = "lineWidth";
        private static String OPTION_POINTSIZE = "pointSize";
        private static String OPTION_REVERSE_CATEGORIES = "reverseCategories";
        private static String OPTION_SERIES = "series";
        private static String OPTION_THEME = "theme";
        private static String OPTION_TITLE = "title";
        private static String OPTION_TITLE_POSITION = "titlePosition";
        private static String OPTION_TITLE_TEXTSTYLE = "titleTextStyle";
        private static String OPTION_TOOLTIP = "tooltip";
        private static String OPTION_VAXES = "vAxes";
        private static String OPTION_VAXIS = "vAxis";
        private static String OPTION_WIDTH = "width";

        #endregion

        #region Properties API conformance

        /// <summary>
        /// Extends the base list with the 28 area-chart keys, appended after the base options in
        /// declaration order.
        /// </summary>
        public override IList< Option > AvailableOptions
        {
            get
            {
                // Every read of the property runs these Add calls on the list that the base getter
                // returns.
                IList< Option > options = base.AvailableOptions;
                options.Add( new Option( OPTION_ANIMATION_DURATION ) );
                options.Add( new Option( OPTION_ANIMATION_EASING ) );
                options.Add( new Option( OPTION_AREA_OPACITY ) );
                options.Add( new Option( OPTION_AXIS_TITLE_POSITION ) );
                options.Add( new Option( OPTION_BACKGROUNDCOLOR ) );
                options.Add( new Option( OPTION_CHARTAREA ) );
                options.Add( new Option( OPTION_COLOR ) );
                options.Add( new Option( OPTION_ENABLE_INTERACTIVITY ) );
                options.Add( new Option( OPTION_FOCUS_TARGET ) );
                options.Add( new Option( OPTION_FONTSIZE ) );
                options.Add( new Option( OPTION_FONTNAME ) );
                options.Add( new Option( OPTION_HAXIS ) );
                options.Add( new Option( OPTION_HEIGHT ) );
                options.Add( new Option( OPTION_HTML ) );
                options.Add( new Option( OPTION_STACKED ) );
                options.Add( new Option( OPTION_LEGEND ) );
                options.Add( new Option( OPTION_LINEWIDTH ) );
                options.Add( new Option( OPTION_POINTSIZE ) );
                options.Add( new Option( OPTION_REVERSE_CATEGORIES ) );
                options.Add( new Option( OPTION_SERIES ) );
                options.Add( new Option( OPTION_THEME ) );
                options.Add( new Option( OPTION_TITLE ) );
                options.Add( new Option( OPTION_TITLE_POSITION ) );
                options.Add( new Option( OPTION_TITLE_TEXTSTYLE ) );
                options.Add( new Option( OPTION_TOOLTIP ) );
                options.Add( new Option( OPTION_VAXES ) );
                options.Add( new Option( OPTION_VAXIS ) );
                options.Add( new Option( OPTION_WIDTH ) );
                return options;
            }
        }

        #endregion
    }
}
