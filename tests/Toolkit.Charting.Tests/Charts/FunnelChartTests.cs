/*
 * Checks a funnel chart whose segments are paths "a.<row>.graph" stacked from the bottom, each a
 * four-sided shape read back from its path data as bare numbers. The checks cover fills, titles,
 * the bottom width, that each segment's bottom meets the previous one's top, and heights in
 * proportion to the values. Further tests cover animation chaining, renders of two widths run in
 * parallel, non-table data and zero values.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Toolkit.Charting.Engines;
using Toolkit.Charting.Model;
using Toolkit.Core.CodeGen;
using Xunit;

namespace Toolkit.Charting.Tests
{
    public class FunnelChartTests
    {
        private static readonly string DEFINITION = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "funnel.xml");

        [Fact]
        public void FunnelChartStacksOneSegmentPerRowFromTheBottom()
        {
            XElement svg = XElement.Parse((string)GeneratorTests.Render(DEFINITION, "image/svg+xml").Value);
            XElement[] segments = Enumerable.Range(0, 5).Select(i => svg.Descendants(GeneratorTests.SVG + "path").Single(p => (string)p.Attribute("id") == "a." + i + ".graph")).ToArray();
            // d = "M x0 y0 L x1 y0 L x2 y1 L x3 y1 L x0 y0 Z": the bottom edge, then the top edge.
            float[][] d = segments.Select(p => ((string)p.Attribute("d")).Split(' ').Where(s => s != "M" && s != "L" && s != "Z").Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray()).ToArray();

            Assert.Equal(new[] { "#e4572e", "#29335c", "#f3a712", "#669bbc", "#a8c686" }, segments.Select(p => (string)p.Attribute("fill")));
            Assert.Equal(new[] { "1000", "400", "250", "150", "100" }, segments.Select(p => (string)p.Attribute("title")));
            // The first segment's bottom edge is 89.6 wide.
            Assert.Equal(89.6f, d[0][2] - d[0][0], 3);
            // Segment i's bottom y must equal segment i - 1's top y, within 3 decimal places.
            Assert.All(Enumerable.Range(1, 4), i => Assert.Equal(d[i - 1][5], d[i][1], 3));
            // Each height divided by that of the last segment (value 100) and multiplied by 100
            // gives back 1000, 400, 250, 150, 100, so heights are proportional to the values.
            Assert.Equal(new[] { 1000.0, 400, 250, 150, 100 }, d.Select(s => Math.Round((s[1] - s[5]) / (d[4][1] - d[4][5]) * 100)));
            Assert.Equal(new[] { "Visitors", "Leads", "Prospects", "Offers", "Customers" },
                Enumerable.Range(0, 5).Select(i => svg.Descendants().Single(e => (string)e.Attribute("id") == "a." + i + ".text-legend").Value));
        }

        [Fact]
        public void FunnelChartFadesInEachSegmentWithItsLegendAfterTheOneBelow()
        {
            XElement definition = XElement.Load(DEFINITION);
            definition.Descendants().Single(o => (string)o.Attribute("name") == "animation.enabled").SetAttributeValue("value", "true");
            XElement svg = GeneratorTests.RenderSvg(Parsing.Parse(definition, new Context()));
            string[] ids = svg.Descendants().Select(e => (string)e.Attribute("id")).Where(id => id != null).ToArray();
            Func<string, string> begin = id => (string)svg.Descendants().Single(e => (string)e.Attribute("id") == id).Element(GeneratorTests.SVG + "animate").Attribute("begin");

            Assert.Equal(ids.Distinct(), ids);
            // For segments 1 to 4, the graph, mark-legend and text-legend animations all begin at
            // the single value "a<i-1>.end". That id has no dots, unlike the element ids.
            Assert.All(Enumerable.Range(1, 4), i => Assert.Equal(new[] { "a" + (i - 1) + ".end" }, new[] { "graph", "mark-legend", "text-legend" }.Select(k => begin("a." + i + "." + k)).Distinct()));
            // Each id that a begin refers to must exist in the document.
            Assert.All(Enumerable.Range(1, 4), i => Assert.Contains("a" + (i - 1), ids));
        }

        [Fact]
        public void FunnelChartsDrawnTogetherKeepTheirOwnSlope()
        {
            // Renders with the width set through the options callback and returns the SVG text.
            Func<int, string> render = width => (string)GeneratorTests.Render(DEFINITION, "image/svg+xml", o => o.Width = width).Value;
            string[] alone = { render(640), render(1280) };
            string[] together = new string[400];
            // 400 renders run four at a time with alternating widths. Each must equal the lone
            // render of its width, so state shared between concurrent renders cannot mix their
            // slopes.
            Parallel.For(0, together.Length, new ParallelOptions { MaxDegreeOfParallelism = 4 }, i => together[i] = render(i % 2 == 0 ? 640 : 1280));
            Assert.All(Enumerable.Range(0, together.Length), i => Assert.Equal(alone[i % 2], together[i]));
        }

        [Fact]
        public void FunnelChartRefusesDataOtherThanADataTable()
        {
            Exception error = Assert.ThrowsAny<Exception>(() => Generator.Generate(RadarChartTests.WithValueTable(DEFINITION), new RenderOptions() { MimeType = "image/svg+xml" }, new Context()));
            Assert.Contains("requires a valid table value", error.Message);
        }

        [Fact]
        public void FunnelChartDrawsAMissingValueAsZeroAndAllZerosWithoutNaN()
        {
            GeneratorTests.DrawsAMissingValueAsZero(DEFINITION, new object[] { "Stage", "Count" }, new object[] { "Visitors", 1000 }, new object[] { "Leads", 0 });
            // A single row of 0 leaves a zero total, and the output must not contain NaN.
            Assert.DoesNotContain("NaN", GeneratorTests.RenderTable(DEFINITION, new object[] { "Stage", "Count" }, new object[] { "Visitors", 0 }).ToString());
        }
    }
}
