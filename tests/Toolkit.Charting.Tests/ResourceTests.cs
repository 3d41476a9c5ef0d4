/*
 * Tests WebResource, which describes a script or style given inline, as a file URL or as an
 * embedded assembly resource. It converts each one to and from XML and to an HTML tag. The
 * embedded form needs a current HttpContext whose handler is a Page, so that test builds one and
 * clears it afterwards. Malformed XML, and a resource type with no HTML form, must throw.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Xml.Linq;
using Toolkit.Resources;
using Xunit;

namespace Toolkit.Charting.Tests
{
    public class ResourceTests
    {
        // Outside an ASP.NET host a Page needs the application's settings in its AppDomain.
        internal static Page NewPage()
        {
            // These values are set on the whole AppDomain and stay set for every later test in the
            // same process.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetTempPath());
            AppDomain.CurrentDomain.SetData(".appId", "tests");
            AppDomain.CurrentDomain.SetData(".appDomain", "*");
            return new Page();
        }

        [Fact]
        public void WebResourceXmlFactoriesAndHtml()
        {
            var script = WebResource.ScriptUrl("https://cdn.example/chart.js");
            var back = new WebResource(script.UnparseToXml());
            Assert.Equal(ResourceType.SCRIPT, back.Type);
            Assert.Equal(SourceType.FILE, back.Source);
            Assert.Equal("https://cdn.example/chart.js", back.Value);

            var factories = new[]
            {
                WebResource.ScriptInline("x"), WebResource.ScriptEmbedded("x"), WebResource.ScriptUrl("x"),
                WebResource.StyleInline("x"), WebResource.StyleEmbedded("x"), WebResource.StyleUrl("x")
            };
            // In the XML, the kind attribute holds the resource type and the src attribute holds
            // the source: inline, embedded or file.
            Assert.Equal(new[] { "script inline", "script embedded", "script file", "style inline", "style embedded", "style file" },
                factories.Select(r => r.UnparseToXml()).Select(e => e.Attribute("kind").Value + " " + e.Attribute("src").Value));

            Assert.Equal("<script type=\"text/javascript\" src=\"https://cdn.example/chart.js\"></script>", script.GenerateHTML());
            Assert.Equal("<script type=\"text/javascript\">draw();</script>", WebResource.ScriptInline("draw();").GenerateHTML());
            Assert.Equal("<style type=\"text/css\">p{}</style>", WebResource.StyleInline("p{}").GenerateHTML());
            // The fourth constructor argument becomes the link's media attribute.
            Assert.Equal("<link rel=\"stylesheet\" type=\"text/css\" href=\"site.css\" media=\"print\" />",
                new WebResource(ResourceType.STYLE, SourceType.FILE, "site.css", "print").GenerateHTML());

            HttpContext.Current = new HttpContext(new HttpRequest("chart.aspx", "http://localhost/chart.aspx", ""), new HttpResponse(TextWriter.Null));
            HttpContext.Current.Handler = NewPage();
            try
            {
                // The embedded style's link points at a WebResource.axd URL, which is built
                // through the current Page.
                string embedded = WebResource.StyleEmbedded("control.layout-editor.css").GenerateHTML();
                Assert.StartsWith("<link rel=\"stylesheet\" type=\"text/css\" href=\"", embedded);
                Assert.Contains("WebResource.axd", embedded);
            }
            finally
            {
                // Clearing the context keeps the fake request from leaking into other tests.
                HttpContext.Current = null;
            }
        }

        [Fact]
        public void WebResourceXmlErrors()
        {
            XNamespace ns = WebResource.XML_NS;
            // Each case breaks one thing: an unknown kind, an unknown src, or a missing src
            // attribute. The last case is an IMAGE resource, which can be built but throws in
            // GenerateHTML.
            Assert.ThrowsAny<Exception>(() => new WebResource(new XElement(ns + "Resource", new XAttribute("kind", "movie"), new XAttribute("src", "file"), new XAttribute("value", "a"))));
            Assert.ThrowsAny<Exception>(() => new WebResource(new XElement(ns + "Resource", new XAttribute("kind", "script"), new XAttribute("src", "ftp"), new XAttribute("value", "a"))));
            Assert.ThrowsAny<Exception>(() => new WebResource(new XElement(ns + "Resource", new XAttribute("kind", "script"), new XAttribute("value", "a"))));
            Assert.ThrowsAny<Exception>(() => new WebResource(ResourceType.IMAGE, SourceType.FILE, "a.png").GenerateHTML());
        }
    }
}
