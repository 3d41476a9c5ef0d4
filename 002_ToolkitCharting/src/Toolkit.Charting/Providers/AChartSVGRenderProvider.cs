/*
 * Renders a chart by having a subclass build an SVG document and then turning it into the fragment
 * for the requested mime type: markup, XAML, a PNG stream or an img tag. Generate calls
 * GenerateSVGChart, optionally stamps the document, then switches on render.MimeType.
 * GetWebResources supplies the fragment's resources.
 */
namespace Toolkit.Charting.Providers
{
  using System.Collections.Generic;
  using System.Drawing;
  using System.IO;
  using System.Web;
  using Toolkit.Charting.Engines;
  using Toolkit.Charting.Model;
  using Toolkit.Core.CodeGen;
  using Toolkit.Core.Extensions;
  using Toolkit.Drawing.SVG.DOM;
  using Toolkit.Drawing.SVG.Engines;
  using Toolkit.Resources;

  public abstract class AChartSVGRenderProvider : AChartRenderProvider
  {
    public virtual IList<WebResource> GetWebResources()
    {
      return new List<WebResource>();
    }

    // For general know see, http://www.iana.org/assignments/media-types/index.html
    public override IList<string> GetAvailableMimeTypes()
    {
      return new List<string>(new string[] { "text/html", "image/svg+xml", "application/x-ms-xbap", "image/png" });
    }

    public abstract SvgDocument GenerateSVGChart(Chart chart, object data, RenderOptions render, Context context);

    /// <summary>
    /// The SVG is built and stamped before the switch, so every branch pays for it, including the
    /// img branch, which does not use it.
    /// </summary>
    public override WebFragment Generate(Chart chart, object data, RenderOptions render, Context context)
    {
      SvgDocument svg = GenerateSVGChart(chart, data, render, context);
      if (render.TimeStamp.isNotNullAndEmpty() && render.TimeStamp != "none")
      {
        Primitives.AddTimeStampTop(svg, context.Lang.Culture);
      }

      WebFragment frag = new WebFragment();
      frag.MimeType = render.MimeType;
      frag.Resources = GetWebResources();

      switch (render.MimeType)
      {
        case "text/html":

          // An img tag pointing back at render.Url is emitted when HtmlContent is "img" or the
          // user agent names MSIE 7.0 or 8.0; otherwise the SVG markup is inlined.
          if (render.HtmlContent == "img" || (context.Web.UserAgent.isNotNullAndEmpty() && (context.Web.UserAgent.Contains("MSIE 7.0") || context.Web.UserAgent.Contains("MSIE 8.0"))))
          {
            // E.g. Url "/c", parameter names "mt", "w" and "h", and a size of 400 by 300 give
            // "/c?mt=image/png&w=400&h=300". Only the later pairs and the timestamp are
            // URL-encoded.
            string url = render.Url + "?" + render.QSParam_MimeType + "=image/png&" + render.QSParam_Width + "=" + render.Width + "&" + render.QSParam_Height + "=" + render.Height;
            if (render.QueryString != null)
              foreach (string k in render.QueryString.Keys)
              {
                string v = render.QueryString[k];
                // Pairs with an empty key or value are dropped.
                if (k.isNotNullAndEmpty() && v.isNotNullAndEmpty())
                  url += "&" + HttpUtility.UrlEncode(k) + "=" + HttpUtility.UrlEncode(v);
              }
            if (render.TimeStamp.isNotNullAndEmpty() && render.TimeStamp != "none")
            {
              url += "&" + render.QSParam_TimeSpan + "=" + HttpUtility.UrlEncode(render.TimeStamp);
            }
            // Ticks make each URL distinct, so a cached image is not reused.
            if (!render.Cache)
              url += "&_unique=" + System.DateTime.Now.Ticks;
            string content = "<img src=\"" + HttpUtility.HtmlAttributeEncode(url) + "\"/>";
            frag.MimeType = "text/html";
            frag.Value = content;
          }
          else
            frag.Value = SvgXmlUnparser.Run(svg).ToString();
          break;
        case "image/svg+xml":
          frag.Value = SvgXmlUnparser.Run(svg).ToString();
          break;
        case "application/x-ms-xbap":
          frag.Value = Transform2Xaml.Run(svg);
          break;
        case "image/png":
          Bitmap bitmap = svg.Draw();
          MemoryStream stream = new MemoryStream();
          bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
          bitmap.Dispose();
          // Save leaves the stream positioned at its end, so a reader must rewind it first.
          frag.Value = stream;
          break;
        default:
          throw new System.Exception(string.Format("{0} {1} {2} {3}", Config.DEFAULT_ERROR_MSG_PREFIX, GetType().FullName, "does not support mime type ", render.MimeType));
      }
      return frag;
    }
  }
}
