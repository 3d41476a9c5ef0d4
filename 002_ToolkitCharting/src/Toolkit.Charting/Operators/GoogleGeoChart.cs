/*
 * Lists the configuration keys a geographic chart accepts and names its library package. Package
 * returns geochart, and AvailableOptions appends one Option per key from the private static fields
 * to the base list and returns it.
 */
using System.Web;
using System.Web.UI;
using System.Collections;
using System.Collections.Generic;
using Toolkit.Core;
using Toolkit.Core.CodeGen;
using Toolkit.Data;
using Toolkit.Drawing;

namespace Toolkit.Charting.Operators{
    public class GoogleGeoChart : AGoogleChart {
        /// <summary>
        /// geochart is the Google Charts loader package that provides the map chart.
        /// </summary>
        protected override string Package {
            get { return "geochart"; }
        }

        /// <summary>
        /// No animation, title or axis keys are offered. region, resolution and displayMode decide
        /// which area is drawn, at what level of detail, and whether data appear as shaded regions
        /// or as markers.
        /// </summary>
        public override IList<Option> AvailableOptions {
            get {
                IList<Option> options = base.AvailableOptions;

                options.Add(new Option(OPTION_BACKGROUNDCOLOR));
                options.Add(new Option(OPTION_COLORAXIS));
                options.Add(new Option(OPTION_DATALESSREGION_COLOR));
                options.Add(new Option(OPTION_DISPLAY_MODE));
                options.Add(new Option(OPTION_ENABLE_REGION_INTERACTIVITY));
                options.Add(new Option(OPTION_KEEP_ASPECT_RATIO));
                options.Add(new Option(OPTION_MAGNIFYING_GLASS));
                // markerOpacity and sizeAxis apply to marker display, where points are drawn as
                // circles rather than filled regions.
                options.Add(new Option(OPTION_MARKER_OPACITY));
                options.Add(new Option(OPTION_REGION));
                options.Add(new Option(OPTION_RESOLUTION));
                options.Add(new Option(OPTION_SIZE_AXIS));
                // height, legend, tooltip and width are added after the map-specific keys, so they
                // sit at the end of the list.
                options.Add(new Option(OPTION_HEIGHT));
                options.Add(new Option(OPTION_LEGEND));
                options.Add(new Option(OPTION_TOOLTIP));
                options.Add(new Option(OPTION_WIDTH));

                return options;
            }
        }

        private static string OPTION_BACKGROUNDCOLOR = "backgroundColor";
        private static string OPTION_COLORAXIS = "colorAxis";
        private static string OPTION_DATALESSREGION_COLOR = "datalessRegionColor";
        private static string OPTION_DISPLAY_MODE = "displayMode";
        private static string OPTION_ENABLE_REGION_INTERACTIVITY = "enableRegionInteractivity";
        private static string OPTION_HEIGHT = "height";
        private static string OPTION_KEEP_ASPECT_RATIO = "keepAspectRatio";
        private static string OPTION_LEGEND = "legend";
        private static string OPTION_REGION = "region";
        private static string OPTION_MAGNIFYING_GLASS = "magnifyingGlass";
        private static string OPTION_MARKER_OPACITY = "markerOpacity";
        private static string OPTION_RESOLUTION = "resolution";
        private static string OPTION_SIZE_AXIS = "sizeAxis";
        private static string OPTION_TOOLTIP = "tooltip";
        private static string OPTION_WIDTH = "width";
    }
}
