/*
 * Lists the configuration keys a column chart accepts, on top of those from the shared Google
 * chart base class. AvailableOptions takes the base list, appends one Option per key string from
 * the private static fields below, and returns it. The strings use Google Charts option names,
 * including dotted paths. No other member is overridden, so all other behaviour is inherited.
 */
using System.Web;
using System.Web.UI;
using System.Collections;
using System.Collections.Generic;
using Toolkit.Core;
using Toolkit.Core.CodeGen;
using Toolkit.Data;
using Toolkit.Drawing;

namespace Toolkit.Charting.Operators {
    /// <summary>
    /// Its keys are the bar chart's with vAxes in place of hAxes and bar.groupWidth added, for 26
    /// in all against the bar chart's 25.
    /// </summary>
    public class GoogleColumnChart : AGoogleChart {
        /// <summary>
        /// Base entries lead the result and these follow in Add order. bar.groupWidth is added
        /// after legend rather than in sequence with the other keys, which only fixes its position
        /// in the list.
        /// </summary>
        public override IList<Option> AvailableOptions {
            get {
                IList<Option> options = base.AvailableOptions;

                options.Add(new Option(OPTION_ANIMATION_DURATION));
                options.Add(new Option(OPTION_ANIMATION_EASING));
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
                // isStacked piles each category's values into one column instead of placing them
                // side by side.
                options.Add(new Option(OPTION_STACKED));
                options.Add(new Option(OPTION_LEGEND));
                // bar.groupWidth sets how wide each group of columns is; Google Charts accepts it
                // as pixels or as a percentage of the available space.
                options.Add(new Option(OPTION_BAR_GROUPWIDTH));
                options.Add(new Option(OPTION_REVERSE_CATEGORIES));
                options.Add(new Option(OPTION_SERIES));
                options.Add(new Option(OPTION_THEME));
                options.Add(new Option(OPTION_TITLE));
                options.Add(new Option(OPTION_TITLE_POSITION));
                options.Add(new Option(OPTION_TITLE_TEXTSTYLE));
                options.Add(new Option(OPTION_TOOLTIP));
                // vAxes carries per-index settings when several vertical axes are used, alongside
                // vAxis for the default axis.
                options.Add(new Option(OPTION_VAXES));
                options.Add(new Option(OPTION_VAXIS));
                options.Add(new Option(OPTION_WIDTH));

                return options;
            }
        }
        
        /// <summary>
        /// Key strings for the getter. Editing a value changes the key every column chart reports,
        /// so each must stay a valid Google Charts option name.
        /// </summary>
        private static string OPTION_ANIMATION_DURATION           = "animation.duration";
        private static string OPTION_ANIMATION_EASING             = "animation.easing";
        private static string OPTION_AXIS_TITLE_POSITION          = "axisTitlesPosition";
        private static string OPTION_BACKGROUNDCOLOR              = "backgroundColor";
        private static string OPTION_BAR_GROUPWIDTH               = "bar.groupWidth";
        private static string OPTION_CHARTAREA                    = "chartArea";
        private static string OPTION_COLOR                        = "colors";
        private static string OPTION_ENABLE_INTERACTIVITY         = "enableInteractivity";
        private static string OPTION_FOCUS_TARGET                 = "focusTarget";
        private static string OPTION_FONTSIZE                     = "fontSize";
        private static string OPTION_FONTNAME                     = "fontName";
        private static string OPTION_HAXIS                        = "hAxis";
        private static string OPTION_HEIGHT                       = "height";
        private static string OPTION_HTML                         = "isHtml";
        private static string OPTION_STACKED                      = "isStacked";
        private static string OPTION_LEGEND                       = "legend";
        private static string OPTION_REVERSE_CATEGORIES           = "reverseCategories";
        private static string OPTION_SERIES                       = "series";
        private static string OPTION_THEME                        = "theme";
        private static string OPTION_TITLE                        = "title";
        private static string OPTION_TITLE_POSITION               = "titlePosition";
        private static string OPTION_TITLE_TEXTSTYLE              = "titleTextStyle";
        private static string OPTION_TOOLTIP                      = "tooltip";
        private static string OPTION_VAXES                        = "vAxes";
        private static string OPTION_VAXIS                        = "vAxis";
        private static string OPTION_WIDTH                        = "width";
    }
}
