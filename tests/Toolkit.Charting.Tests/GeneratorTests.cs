/*
 * Provides shared helpers and checks the generator's outputs. Render builds RenderOptions for a
 * MIME type and generates from a definition path. RenderTable builds a DataTable and renders it
 * through RenderSvg, which waits at most 30 s. DrawsAMissingValueAsZero and InCulture serve other
 * test classes. The tests cover HTML containers, each MIME type, the example bar chart and its odd
 * rows, the script data provider, and embedded resources with their web URLs.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Toolkit.Charting.Engines;
using Toolkit.Charting.Model;
using Toolkit.Charting.Providers.Data;
using Toolkit.Core.CodeGen;
using Toolkit.Resources;
using Xunit;

namespace Toolkit.Charting.Tests
{
    public class GeneratorTests
    {
        internal static readonly XNamespace SVG = "http://www.w3.org/2000/svg";
        /// <summary>
        /// Unlike the chart definitions under Data, the example sits at the root of the base
        /// directory.
        /// </summary>
        internal static readonly string EXAMPLE = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bar-chart.xml");

        internal static WebFragment Render(string definition, string mimeType, Action<RenderOptions> setup = null)
        {
            var options = new RenderOptions() { MimeType = mimeType };
            // setup runs before Generate, so the options it sets are the ones used.
            setup?.Invoke(options);
            return Generator.Generate(definition, options, new Context());
        }

        // The definition's chart drawn as SVG from a table set in code (the first row names the columns); a hang fails the test.
        internal static XElement RenderTable(string definition, params object[][] rows)
        {
            var table = new DataTable();
            // Each column takes its type from the first data row, so at least one data row is
            // needed; for example, 12.0 makes a double column.
            for (int c = 0; c < rows[0].Length; c++)
            {
                table.Columns.Add((string)rows[0][c], rows[1][c].GetType());
            }
            // Every row after the header becomes a table row, and the values are matched to the
            // columns by position.
            rows.Skip(1).ToList().ForEach(r => table.Rows.Add(r));
            return RenderTable(definition, table);
        }

        internal static XElement RenderTable(string definition, DataTable table)
        {
            Chart chart = Parsing.Parse(definition, new Context());
            // The definition's own data provider is replaced by one that returns this table.
            chart.DataProvider = new InstanceValueProvider(table);
            return RenderSvg(chart);
        }

        // The definition's chart drawn from a table whose last cell (a zero) is then missing: both draw alike.
        internal static void DrawsAMissingValueAsZero(string definition, params object[][] rows)
        {
            // rows[0] is the header, so rows[0].Length is the column count.
            string zero = RenderTable(definition, rows).ToString();
            // This overwrites the caller's last cell in place, and that cell is expected to be 0.
            rows[rows.Length - 1][rows[0].Length - 1] = DBNull.Value;
            Assert.Equal(zero, RenderTable(definition, rows).ToString());
        }

        // Runs a step under another current culture, then puts the former one back.
        internal static void InCulture(string name, Action step)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(name);
            try
            {
                step();
            }
            finally
            {
                // The finally block restores the former culture even when step throws.
                CultureInfo.CurrentCulture = culture;
            }
        }

        // The chart drawn as SVG; a hang fails the test.
        internal static XElement RenderSvg(Chart chart)
        {
            // Generation runs on a Task so that a hang can be bounded.
            Task<WebFragment> run = Task.Run(() => Generator.Generate(chart, new RenderOptions() { MimeType = "image/svg+xml" }, new Context()));
            // After 30 s the assertion fails, though the task itself is not stopped.
            Assert.True(run.Wait(TimeSpan.FromSeconds(30)), "the chart never ends");
            return XElement.Parse((string)run.Result.Value);
        }

        [Fact]
        public void GeneratesHtmlInAContainer()
        {
            // Setting a width and a height wraps the SVG in a sized div, and the last argument
            // becomes text in the chart.
            string frag = Generator.GenerateHTML(EXAMPLE, new RenderOptions() { Width = 500, Height = 300 }, new Context(), "Fruit, week 49");
            Assert.StartsWith("<div style=\"width:500px;height:300px;\"><svg", frag);
            Assert.Contains(">Fruit, week 49</text>", frag);
            Assert.EndsWith("</svg></div>", frag);

            // HTML_CONTAINER_NONE returns the bare svg, both from a URL and from a definition.
            string none = Generator.GenerateHTMLFromUrl(EXAMPLE, new RenderOptions() { HtmlContainer = RenderOptions.HTML_CONTAINER_NONE }, new Context());
            Assert.StartsWith("<svg", none);
            Assert.StartsWith("<svg", Generator.GenerateHTML(EXAMPLE, new RenderOptions() { HtmlContainer = RenderOptions.HTML_CONTAINER_NONE }, new Context()));

            // A file that does not exist in the temp folder surfaces as an IOException.
            Assert.ThrowsAny<IOException>(() => Generator.GenerateHTMLFromUrl(Path.Combine(Path.GetTempPath(), "missing-chart.xml"), new RenderOptions(), new Context()));
        }

        [Fact]
        public void WritesEachMimeType()
        {
            XElement svg = XElement.Parse((string)Render(EXAMPLE, "image/svg+xml").Value);
            Assert.Equal(SVG + "svg", svg.Name);

            Assert.StartsWith("<svg", (string)Render(EXAMPLE, "text/html").Value);

            string img = (string)Render(EXAMPLE, "text/html", o =>
            {
                o.HtmlContent = RenderOptions.HTML_CONTENT_IMAGE_TAG;
                o.Url = "chart.ashx";
                o.QueryString["region"] = "north";
            }).Value;
            // The image URL carries the PNG MIME type, the default 640 by 480 size, and then the
            // caller's query entries, with each & escaped as &amp;.
            Assert.Equal("<img src=\"chart.ashx?_t=image/png&amp;_w=640&amp;_h=480&amp;region=north\"/>", img);

            using (var png = new Bitmap((MemoryStream)Render(EXAMPLE, "image/png").Value))
            {
                Assert.Equal(new Size(640, 480), png.Size);
                // This samples 64 pixels, 10 px apart, along row 240. More than one colour means
                // something was drawn.
                Assert.True(Enumerable.Range(0, 64).Select(i => png.GetPixel(i * 10, 240).ToArgb()).Distinct().Count() > 1);
            }

            // The xbap MIME type gives XAML with a Canvas root.
            XElement xaml = XElement.Parse((string)Render(EXAMPLE, "application/x-ms-xbap").Value);
            Assert.Equal("Canvas", xaml.Name.LocalName);
            Assert.Contains(xaml.Descendants(), e => e.Name.LocalName == "Rectangle");

            int texts = svg.Descendants(SVG + "text").Count();
            XElement stamped = XElement.Parse((string)Render(EXAMPLE, "image/svg+xml", o => o.TimeStamp = RenderOptions.TIMESTAMP_TOP).Value);
            // TIMESTAMP_TOP adds exactly one text element.
            Assert.Equal(texts + 1, stamped.Descendants(SVG + "text").Count());

            // GIF is not a supported output, so generation throws.
            Assert.ThrowsAny<Exception>(() => Render(EXAMPLE, "image/gif"));
        }

        [Fact]
        public void BarChartDrawsTheExampleTable()
        {
            XElement svg = XElement.Parse((string)Render(EXAMPLE, "image/svg+xml").Value);
            string[] texts = svg.Descendants(SVG + "text").Select(t => t.Value).ToArray();

            Assert.Contains("Fruit sold this week", texts);
            Assert.Equal(new[] { "Apples", "Pears", "Plums", "Cherries" }, new[] { 0, 1, 2, 3 }.Select(i => svg.Descendants().Single(e => (string)e.Attribute("id") == "a." + i + ".text-legend").Value));
            // Bars are the rects whose id ends with ".graph"; the ?? "" covers rects without an
            // id.
            Assert.Equal(4, svg.Descendants(SVG + "rect").Count(r => ((string)r.Attribute("id") ?? "").EndsWith(".graph")));
            Assert.Contains("50", texts);
            Assert.Contains("Total: 140", texts);
            Assert.NotEmpty(svg.Descendants(SVG + "path"));
        }

        [Fact]
        public void BarChartDrawsEveryRowOfAnOddTable()
        {
            // The quantity column is typed int, so the table can hold a DBNull cell.
            var table = new DataTable { Columns = { "Fruit", { "Qty", typeof(int) } } };
            table.Rows.Add("Apples", 30);
            table.Rows.Add("", 50);
            table.Rows.Add("Plums", DBNull.Value);
            XElement svg = RenderTable(EXAMPLE, table);
            // An empty label still gets a bar titled ": 50", and the DBNull quantity is titled 0.
            Assert.Equal(new[] { "Apples: 30", ": 50", "Plums: 0" }, svg.Descendants(SVG + "rect").Select(r => (string)r.Attribute("title")).Where(t => t != null));

            svg = RenderTable(EXAMPLE, new object[] { "Fruit", "Qty" }, new object[] { "Apples", 0 }, new object[] { "Pears", 0 });
            // When every quantity is 0, each bar is drawn with a width of 0.
            Assert.All(svg.Descendants(SVG + "rect").Where(r => r.Attribute("title") != null), r => Assert.Equal(0, (double)r.Attribute("width")));
        }

        [Fact]
        public void DataScriptProviderGivesTheWrittenTable()
        {
            var chart = Parsing.Parse(EXAMPLE, new Context());
            // For the example, the script provider's ComputeData returns a DataTable.
            var table = (DataTable)chart.DataProvider.ComputeData(new Context());

            Assert.Equal(new[] { "Fruit", "Qty" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(typeof(int), table.Columns[1].DataType);
            Assert.Equal(new object[] { "Pears", 50 }, table.Rows[1].ItemArray);
            Assert.Equal(4, table.Rows.Count);
        }

        [Fact]
        public void EmbeddedResourceStreamsAndUrl()
        {
            using (var reader = new StreamReader(EmbeddedResource.GetContentAsStream(ResourceType.XSL, Resources.Config.RESX_XSL_SVG2XAML)))
            {
                // The embedded stream parses as XML whose root is a stylesheet.
                Assert.Equal("stylesheet", XElement.Parse(reader.ReadToEnd()).Name.LocalName);
            }

            Assert.NotNull(EmbeddedResource.GetContentAsStream(Resources.Config.RESX_XSL_SVG2XAML));
            // An unknown resource name throws.
            Assert.ThrowsAny<Exception>(() => EmbeddedResource.GetContentAsStream("chart.exe"));

            string url = ResourceTests.NewPage().GetWebUrl(ResourceType.XSL, Resources.Config.RESX_XSL_SVG2XAML);
            // The web URL points at WebResource.axd.
            Assert.StartsWith("WebResource.axd?d=", url);
            // A different resource name gives a different URL.
            Assert.NotEqual(url, ResourceTests.NewPage().GetWebUrl(ResourceType.XSL, "other.xsl"));
        }
    }
}
