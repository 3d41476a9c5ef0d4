/*
 * Turns a chart address or a parsed Chart into HTML. A URL is made absolute and parsed into a
 * Chart. The chart's data provider computes the data, and its render provider turns the chart and
 * that data into a WebFragment. The fragment's markup and the HTML of its resources are then
 * joined and, depending on the container option, wrapped in a div sized in pixels.
 */
using Toolkit.Charting.Model;
using Toolkit.Core.CodeGen;
using System.Text;
using Toolkit.Core.Extensions;
using Toolkit.Resources;
using System.Web.UI.WebControls;

namespace Toolkit.Charting.Engines
{
    public static class Generator
    {
        #region Content Generation

        public static WebFragment Generate(string url, RenderOptions options, Context context, params object[] args)
        {
            // The URL goes through AbsoluteUri before Parsing.Parse sees it, and args reach the
            // parser unchanged.
            string absoluteUrl = url.AbsoluteUri();
            Chart chartDesc = Parsing.Parse(absoluteUrl, context, args);

            return Generate(chartDesc, options, context);
        }

        public static WebFragment Generate(Chart chart, RenderOptions options, Context context)
        {
            // Data is computed first because the render provider takes it as input, and both
            // providers get the same context.
            object data = chart.DataProvider.ComputeData(context);
            return chart.RenderProvider.Generate(chart, data, options, context);
        }

        public static string GenerateHTMLFromUrl(string url, RenderOptions options, Context context, params object[] args)
        {
            WebFragment frag = Generate(url, options, context, args);
            return GenerateHTML(frag, options, context);
        }

        /// <summary>
        /// Takes the same steps as GenerateHTMLFromUrl: build the fragment from the URL, then turn
        /// it into HTML.
        /// </summary>
        public static string GenerateHTML(string url, RenderOptions options, Context context, params object[] args)
        {
            WebFragment frag = Generate(url, options, context, args);
            return GenerateHTML(frag, options, context);
        }

        public static string GenerateHTML(WebFragment frag, RenderOptions options, Context context)
        {
            StringBuilder htmlString = new StringBuilder();
            htmlString.Append(frag.Value.ToString());
            // Resource markup is appended after the fragment's own markup, in the order Apply
            // visits the resources.
            frag.Resources.Apply(resx =>
            {
                htmlString.Append(resx.GenerateHTML());
            });
            return GenerateHTML(htmlString.ToString(), options, context);
        }

        private static string GenerateHTML(string content, RenderOptions options, Context context)
        {
            StringBuilder htmlString = new StringBuilder();
            string container = string.Empty;
            string endContainer = string.Empty;

            // HtmlContainer picks the wrapper, and through default the fragment case also covers
            // any value not listed.
            switch (options.HtmlContainer)
            {
                case RenderOptions.HTML_CONTAINER_FRAGMENT:
                default:
                    container = "<div";
                    if (!string.IsNullOrEmpty(options.HtmlCssClass))
                    {
                        container += " class=\"" + options.HtmlCssClass + "\"";
                    }

                    // With class chart, Width 400 and Height 300 the result is <div class="chart"
                    // style="width:400px;height:300px;">content</div>.
                    container += " style=\"width:" + options.Width + "px;height:" + options.Height + "px;\"";

                    container += ">";

                    endContainer = "</div>";
                    break;
                // These containers add nothing, so container and endContainer stay empty and the
                // content comes back as it is.
                case RenderOptions.HTML_CONTAINER_HTML4:
                case RenderOptions.HTML_CONTAINER_HTML5:
                case RenderOptions.HTML_CONTAINER_NONE:
                    break;
            }

            htmlString.Append(content);

            return container + htmlString.ToString() + endContainer;
        }

        #endregion
    }
}
