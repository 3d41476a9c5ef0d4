/*
 * Lists the configuration keys a gauge accepts and names the library package it comes from.
 * Package returns the fixed string gauge, and AvailableOptions appends one Option per key from the
 * private static fields to the list the base class returns.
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
    public class GoogleGaugeChart : AGoogleChart {
        /// <summary>
        /// gauge is the Google Charts loader package for gauges; the bar, bubble, candlestick,
        /// column and combo charts here do not override Package and leave it to the base class.
        /// </summary>
        protected override string Package {
            get { return "gauge"; }
        }

        /// <summary>
        /// Keeps only sizing, animation, scale and coloured-band keys; there are no title, legend
        /// or axis keys for a gauge.
        /// </summary>
        public override IList<Option> AvailableOptions {
            get {
                IList<Option> options = base.AvailableOptions;

                options.Add(new Option(OPTION_ANIMATION_DURATION));
                options.Add(new Option(OPTION_ANIMATION_EASING));
                // Each band has a colour plus a from and to value on the dial. For example,
                // greenFrom 0 and greenTo 60 with min 0 and max 100 would shade the first 60
                // percent of the scale.
                options.Add(new Option(OPTION_GREENCOLOR));
                options.Add(new Option(OPTION_GREENFROM));
                options.Add(new Option(OPTION_GREENTO));
                options.Add(new Option(OPTION_HEIGHT));
                options.Add(new Option(OPTION_MAJORTICKS));
                options.Add(new Option(OPTION_MAX));
                options.Add(new Option(OPTION_MIN));
                options.Add(new Option(OPTION_MINORTICKS));
                options.Add(new Option(OPTION_REDCOLOR));
                options.Add(new Option(OPTION_REDFROM));
                options.Add(new Option(OPTION_REDTO));
                options.Add(new Option(OPTION_YELLOWCOLOR));
                options.Add(new Option(OPTION_YELLOWFROM));
                options.Add(new Option(OPTION_YELLOWTO));
                // width is added last even though its field is declared before the yellow keys,
                // because only Add order shapes the list.
                options.Add(new Option(OPTION_WIDTH));

                return options;
            }
        }

        private static string OPTION_ANIMATION_DURATION = "animation.duration";
        private static string OPTION_ANIMATION_EASING = "animation.easing";
        private static string OPTION_GREENCOLOR = "greenColor";
        private static string OPTION_GREENFROM = "greenFrom";
        private static string OPTION_GREENTO = "greenTo";
        private static string OPTION_HEIGHT = "height";
        private static string OPTION_MAJORTICKS = "majorTicks";
        private static string OPTION_MAX = "max";
        private static string OPTION_MIN = "min";
        private static string OPTION_MINORTICKS = "minorTicks";
        private static string OPTION_REDCOLOR = "redColor";
        private static string OPTION_REDFROM = "redFrom";
        private static string OPTION_REDTO = "redTo";
        private static string OPTION_WIDTH = "width";
        private static string OPTION_YELLOWCOLOR = "yellowColor";
        private static string OPTION_YELLOWFROM = "yellowFrom";
        private static string OPTION_YELLOWTO = "yellowTo";

    }
}
