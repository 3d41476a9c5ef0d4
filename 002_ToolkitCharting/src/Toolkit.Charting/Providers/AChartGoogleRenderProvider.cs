/*
 * Turns a chart definition and a table value into an HTML fragment that draws the chart with the
 * Google Charts JavaScript loader. Generate accepts only HTML output and passes the requested size
 * to GenerateGoogleChart. That method builds a uniquely named div, an options object literal and a
 * data array from __ConvertTableToGoogleDataString, then wraps them in an inline script.
 * Subclasses choose the chart through the Package and Type properties, which are read while the
 * script is built.
 */
using Toolkit.Charting.Model;
using Toolkit.Core.CodeGen;
using Toolkit.Core.Extensions;
using Toolkit.Resources;
using Toolkit.Runtime.Values;
using System;
using System.Collections.Generic;

namespace Toolkit.Charting.Providers
{
    public abstract class AChartGoogleRenderProvider : AChartRenderProvider,
                                                       IChartRenderProvider
    {
        #region General methods
        public override WebFragment Generate(Chart        chart,
                                             object       data,
                                             RenderOptions render,
                                             Context      context)
        {
            // This is an exact, case-sensitive match against the single type that
            // GetAvailableMimeTypes reports, so any other value, such as image/png, throws before
            // any markup is built.
            if (render.MimeType != "text/html")
                throw new Exception($"{Config.DEFAULT_ERROR_MSG_PREFIX} {GetType().FullName} does not support mime type  {render.MimeType}");

            return GenerateGoogleChart(chart,
                                       data,
                                       render.Width,
                                       render.Height,
                                       context);
        }
        /// <summary>
        /// Returns the list mime types supported by this provider.
        /// </summary>
        /// <returns>A list of mime types supported by this provider.</returns>
        public override IList<string> GetAvailableMimeTypes()
        {
            return new List<string>
                   {
                       "text/html"
                   };
        }
        #endregion General methods

        #region Helper methods
        protected WebFragment GenerateGoogleChart(Chart   chart,
                                                  object  data,
                                                  Int32   width,
                                                  Int32   height,
                                                  Context context)
        {
            // Any data that is not a VTable, including null, falls through to the exception at the
            // end.
            if (data is VTable)
            {
                var containerId = "google";
                // The N format gives 32 hex digits with no hyphens, so the id also works inside
                // the drawChart_ function name, and a new GUID per call keeps two charts on one
                // page apart.
                var divId       = $"{containerId}_chart_{Guid.NewGuid():N}";
                var div         = $"<div id=\"{divId}\"style=\"width:{width}px; height:{height}px;\"></div>";
                // Each option becomes name:value. A value starting with { is inlined as a raw
                // object literal, for example chartArea {left:10}, while any other value goes
                // through VString first.
                var options     = chart.Options.Values.UnparseToString($"{{", $"}}", ", ", o => $"{o.Name}:{(o.Value.StartsWith("{") ? o.Value : new VString(o.Value).ToString())}");
                var literal     = __ConvertTableToGoogleDataString((data as VTable));
                var neol        = Environment.NewLine;
                var js          =
                    $"google.load('visualization', '1', {{packages:['{Package}']}});{neol}" +
                    $"google.setOnLoadCallback(drawChart_{divId});{neol}" +
                    $"function drawChart_{divId}() {{{neol}" +
                    $"   var options = {options};{neol}" +
                    $"   var data = new google.visualization.arrayToDataTable({literal});{neol}" +
                    $"   var chart = new google.visualization.{Type}(document.getElementById('{divId}'));{neol}" +
                    $"   chart.draw(data, options);{neol}" +
                    $"}}{neol}";

                // The loader is referenced as an external file and is listed before the inline
                // script, whose first statement calls google.load.
                var apiScript   = new WebResource { Type = ResourceType.SCRIPT, Source = SourceType.FILE, Value = "https://www.google.com/jsapi" };
                var chartScript = new WebResource { Type = ResourceType.SCRIPT, Source = SourceType.INLINE, Value = js };
                return new WebFragment
                       {
                           MimeType  = "text/html",
                           Value     = div,
                           Resources = { apiScript, chartScript }
                       };

            }
            throw new Exception($"{Config.DEFAULT_ERROR_MSG_PREFIX} {GetType().FullName} requires a valid table value as its input data");
        }
        /// <summary>
        /// Builds a nested array whose first entry is the header labels and whose later entries are
        /// the rows in order, so header A, B with rows (1, 2) and (3, 4) gives [[A, B],[1, 2], [3,
        /// 4]]. Labels are converted through VString and each cell through its own ToString.
        /// </summary>
        protected String __ConvertTableToGoogleDataString(VTable table)
        {
            var str = "[";
            str += table.Header.UnparseToString("[", "],", ", ", col => new VString(col.Label).ToString());
            for (var r = 0; r < table.Rows.Count; ++r)
            {
                var row = table.Rows[r];
                var crs = "[";
                for (var c = 0; c < row.Value.Count; ++c)
                {
                    var item = row.Value[c];
                    crs += item.ToString();
                    if ((c + 1) < row.Value.Count)
                        crs += ", ";
                }
                crs += "]";
                if ((r + 1) < table.Rows.Count)
                    crs += ", ";
                str += crs;
            }

            str += "]";
            return str;
        }
        #endregion Helper methods



        protected virtual string Package
        {
            get { return "corechart"; }
        }
        /// <summary>
        /// Without an override, GoogleLineChart becomes LineChart, the constructor name used in the
        /// script, and a class name shorter than six characters throws.
        /// </summary>
        protected virtual string Type
        {
            // remove Google at the prefix of the type name
            // e.g. GoogleBarChart -> BarChart
            get { return GetType().Name.Substring("Google".Length); }
        }
    }
}
