/*
 * Describes the gauge renderer, which switches the loaded package to gauge and lists gauge option
 * keys. Markup and script come from the inherited Generate, which names the constructor GaugeChart
 * from the class name.
 */
using Toolkit.Core.CodeGen;
using System;
using System.Collections.Generic;

namespace Toolkit.Charting.Providers.Render
{
    /// <summary>
    /// Documentation: https://developers.google.com/chart/interactive/docs/gallery/gauge
    /// Examples:      https://developers.google.com/chart/interactive/docs/gallery/gauge#chart-examples
    /// </summary>
    public class GoogleGaugeChart : AChartGoogleRenderProvider
    {
        /// <summary>
        /// These are private static key strings read only by GetAvailableOptions, and the green,
        /// yellow and red groups each hold a colour key plus from and to keys.
        /// </summary>
        private static String OPTION_ANIMATION_DURATION = "animation.duration";
        private static String OPTION_ANIMATION_EASING   = "animation.easing";
        private static String OPTION_GREENCOLOR         = "greenColor";
        private static String OPTION_GREENFROM          = "greenFrom";
        private static String OPTION_GREENTO            = "greenTo";
        private static String OPTION_HEIGHT             = "height";
        private static String OPTION_MAJORTICKS         = "majorTicks";
        /// <summary>
        /// Unlike the corechart subclasses, this class offers no title, legend or colour-list keys.
        /// </summary>
        private static String OPTION_MAX                = "max";
        private static String OPTION_MIN                = "min";
        private static String OPTION_MINORTICKS         = "minorTicks";
        private static String OPTION_REDCOLOR           = "redColor";
        private static String OPTION_REDFROM            = "redFrom";
        private static String OPTION_REDTO              = "redTo";
        private static String OPTION_WIDTH              = "width";
        private static String OPTION_YELLOWCOLOR        = "yellowColor";
        private static String OPTION_YELLOWFROM         = "yellowFrom";
        private static String OPTION_YELLOWTO           = "yellowTo";
        #region General methods
        /// <summary>
        /// Replaces corechart, so the generated google.load call asks for the gauge package
        /// instead.
        /// </summary>
        protected override string Package
        {
            get { return "gauge"; }
        }
        /// <summary>
        /// Gets a list of known and potentially valid options that may be understood by this render provider.
        /// </summary>
        /// <returns>A collection of known and potentially valid options.</returns>
        public override IList<Option> GetAvailableOptions()
        {
            // Appends seventeen keys after the base options, with width moved to the end instead
            // of its declared place after redTo.
            var opts = base.GetAvailableOptions();
            opts.Add(new Option(OPTION_ANIMATION_DURATION));
            opts.Add(new Option(OPTION_ANIMATION_EASING));
            opts.Add(new Option(OPTION_GREENCOLOR));
            opts.Add(new Option(OPTION_GREENFROM));
            opts.Add(new Option(OPTION_GREENTO));
            opts.Add(new Option(OPTION_HEIGHT));
            opts.Add(new Option(OPTION_MAJORTICKS));
            opts.Add(new Option(OPTION_MAX));
            opts.Add(new Option(OPTION_MIN));
            opts.Add(new Option(OPTION_MINORTICKS));
            opts.Add(new Option(OPTION_REDCOLOR));
            opts.Add(new Option(OPTION_REDFROM));
            opts.Add(new Option(OPTION_REDTO));
            opts.Add(new Option(OPTION_YELLOWCOLOR));
            opts.Add(new Option(OPTION_YELLOWFROM));
            opts.Add(new Option(OPTION_YELLOWTO));
            // Because the base list instance is returned, callers see the base entries first and
            // these in the order they were added.
            opts.Add(new Option(OPTION_WIDTH));
            return opts;
        }
        #endregion General methods
    }
}
