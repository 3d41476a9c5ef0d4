/*
 * Describes the geo chart renderer, which loads the geochart package instead of corechart and
 * lists map-specific option keys. Markup and script are left to the inherited Generate, which
 * names the constructor GeoChart after stripping the class name prefix.
 */
using Toolkit.Core.CodeGen;
using System;
using System.Collections.Generic;

namespace Toolkit.Charting.Providers.Render
{
    /// <summary>
    /// Documentation: https://developers.google.com/chart/interactive/docs/gallery/geochart
    /// Examples:      https://developers.google.com/chart/interactive/docs/gallery/geochart#chart-examples
    /// </summary>
    public class GoogleGeoChart : AChartGoogleRenderProvider
    {
        /// <summary>
        /// These are private static key strings read only by GetAvailableOptions, fifteen in all.
        /// </summary>
        private static String OPTION_BACKGROUNDCOLOR            = "backgroundColor";
        private static String OPTION_COLORAXIS                  = "colorAxis";
        private static String OPTION_DATALESSREGION_COLOR       = "datalessRegionColor";
        private static String OPTION_DISPLAY_MODE               = "displayMode";
        /// <summary>
        /// Offers enableRegionInteractivity rather than the enableInteractivity key used by the
        /// corechart subclasses.
        /// </summary>
        private static String OPTION_ENABLE_REGION_INTERACTIVITY = "enableRegionInteractivity";
        private static String OPTION_HEIGHT                     = "height";
        private static String OPTION_KEEP_ASPECT_RATIO          = "keepAspectRatio";
        private static String OPTION_LEGEND                     = "legend";
        private static String OPTION_REGION                     = "region";
        private static String OPTION_MAGNIFYING_GLASS           = "magnifyingGlass";
        /// <summary>
        /// Among the renderers shown, markerOpacity and sizeAxis appear only in this class.
        /// </summary>
        private static String OPTION_MARKER_OPACITY             = "markerOpacity";
        private static String OPTION_RESOLUTION                 = "resolution";
        private static String OPTION_SIZE_AXIS                  = "sizeAxis";
        private static String OPTION_TOOLTIP                    = "tooltip";
        private static String OPTION_WIDTH                      = "width";
        #region General methods
        /// <summary>
        /// Switches the package named in the generated google.load call to geochart.
        /// </summary>
        protected override string Package
        {
            get { return "geochart"; }
        }
        /// <summary>
        /// Gets a list of known and potentially valid options that may be understood by this render provider.
        /// </summary>
        /// <returns>A collection of known and potentially valid options.</returns>
        public override IList<Option> GetAvailableOptions()
        {
            // The map keys are added first and height, legend, tooltip and width last, so add
            // order differs from declaration order, where region sits after legend.
            var opts = base.GetAvailableOptions();
            opts.Add(new Option(OPTION_BACKGROUNDCOLOR));
            opts.Add(new Option(OPTION_COLORAXIS));
            opts.Add(new Option(OPTION_DATALESSREGION_COLOR));
            opts.Add(new Option(OPTION_DISPLAY_MODE));
            opts.Add(new Option(OPTION_ENABLE_REGION_INTERACTIVITY));
            opts.Add(new Option(OPTION_KEEP_ASPECT_RATIO));
            opts.Add(new Option(OPTION_MAGNIFYING_GLASS));
            opts.Add(new Option(OPTION_MARKER_OPACITY));
            opts.Add(new Option(OPTION_REGION));
            opts.Add(new Option(OPTION_RESOLUTION));
            opts.Add(new Option(OPTION_SIZE_AXIS));
            opts.Add(new Option(OPTION_HEIGHT));
            opts.Add(new Option(OPTION_LEGEND));
            opts.Add(new Option(OPTION_TOOLTIP));
            opts.Add(new Option(OPTION_WIDTH));
            // Base entries stay first in the returned list, followed by these fifteen.
            return opts;
        }
        #endregion General methods
    }
}
