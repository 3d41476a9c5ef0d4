/*
 * Checks a concentric chart that draws one ring per value column, with one sector path per row,
 * ring after ring. Ring names sit in textPath elements that point at defs paths through
 * xlink:href. Row names, cell values and legend rects are direct children of the root. Sector path
 * data is split on spaces and read at fixed token positions.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Toolkit.Charting.Engines;
using Toolkit.Charting.Model;
using Toolkit.Charting.Providers.Data;
using Toolkit.Core.CodeGen;
using Toolkit.Runtime.Values;
using Xunit;

namespace Toolkit.Charting.Tests
{
    public class ConcentricChartTests
    {
        private static readonly string DEFINITION = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "concentric-chart.xml");

        [Fact]
        public void DrawsOneRingPerColumnWithOneSectorPerRow()
        {
            XNamespace SVG = GeneratorTests.SVG;
            XNamespace XLINK = "http://www.w3.org/1999/xlink";
            XElement svg = XElement.Parse((string)GeneratorTests.Render(DEFINITION, "image/svg+xml").Value);

            // Each ring label is a text wrapping a textPath that refers to a path in defs by "#"
            // plus its id.
            XElement[] ringLabels = svg.Elements(SVG + "text").Elements(SVG + "textPath").ToArray();
            Assert.Equal(new[] { "Y2022", "Y2023", "Y2024" }, ringLabels.Select(t => t.Value));
            Assert.Equal(new[] { "#path1", "#path2", "#path3" }, ringLabels.Select(t => (string)t.Attribute(XLINK + "href")));
            Assert.Equal(new[] { "path1", "path2", "path3" }, svg.Element(SVG + "defs").Elements(SVG + "path").Select(p => (string)p.Attribute("id")));

            // Row names are texts with an x and no text-anchor. Value labels are the texts centred
            // with "middle", listed column by column: 30, 20, 10, 25, 15 are the Y2022 values.
            Assert.Equal(new[] { "Apples", "Pears", "Plums", "Cherries", "Grapes" }, svg.Elements(SVG + "text").Where(t => t.Attribute("x") != null && t.Attribute("text-anchor") == null).Select(t => t.Value));
            Assert.Equal(new[] { "30", "20", "10", "25", "15", "35", "25", "15", "10", "15", "40", "15", "20", "15", "10" },
                svg.Elements(SVG + "text").Where(t => (string)t.Attribute("text-anchor") == "middle").Select(t => t.Value));

            // "M x y L x y A r r 0 large sweep x y …": in each ring the arcs follow on and close the circle, around the middle of the chart area
            string[][] sectors = svg.Elements(SVG + "path").Select(p => p.Attribute("d").Value.Split(' ')).ToArray();
            Assert.Equal(15, sectors.Length);
            Func<string[], string> start = p => p[4] + " " + p[5];
            // The tokens run M x y L x y A r r 0 large sweep x y, so the arc's end point is at
            // indices 12 and 13 and the large-arc flag is at index 10.
            Func<string[], string> end = p => p[12] + " " + p[13];
            for (int ring = 0; ring < 3; ring++)
            {
                // Each ring holds five paths in row order, and the wrap (i + 1) % 5 makes the last
                // arc end where the ring's first begins.
                Assert.Equal(Enumerable.Range(0, 5).Select(i => start(sectors[ring * 5 + (i + 1) % 5])), Enumerable.Range(0, 5).Select(i => end(sectors[ring * 5 + i])));
                // Token 2, the y of the M point, is 264 for the first sector of each ring.
                Assert.Equal("264", sectors[ring * 5][2]);
            }
            string[] fills = { "#e4572e", "#29335c", "#f3a712", "#669bbc", "#4caf50" };
            Assert.Equal(fills, svg.Elements(SVG + "rect").Select(r => (string)r.Attribute("fill")));
            // Sector fills repeat the five legend fills once per ring.
            Assert.Equal(fills.Concat(fills).Concat(fills), svg.Elements(SVG + "path").Select(p => (string)p.Attribute("fill")));
        }

        [Fact]
        public void DrawsAnAllZeroRingEmptyAndASectorOfTheWholeRingAround()
        {
            // The Y2023 column totals zero, and in the Y2024 ring Apples holds all 40. With two
            // rows per ring, index 4 is the first path of the third ring.
            XElement svg = GeneratorTests.RenderTable(DEFINITION, new object[] { "Fruit", "Y2022", "Y2023", "Y2024" }, new object[] { "Apples", 30, 0, 40 }, new object[] { "Pears", 20, 0, 0 });
            string[][] sectors = svg.Elements(GeneratorTests.SVG + "path").Select(p => p.Attribute("d").Value.Split(' ')).ToArray();

            Assert.All(sectors, p => Assert.DoesNotContain("NaN", p));
            // the Apples sector of the Y2024 ring: its outer arc goes the long way round to a point apart from its start
            Assert.Equal("1", sectors[4][10]);
            // In SVG an arc whose end equals its start draws nothing, so the whole-ring sector
            // must end at a different point.
            Assert.NotEqual(sectors[4][4] + " " + sectors[4][5], sectors[4][12] + " " + sectors[4][13]);
        }

        [Fact]
        public void RejectsDataOtherThanATable()
        {
            Chart chart = Parsing.Parse(DEFINITION, new Context());
            chart.DataProvider = new InstanceValueProvider(new VTable());

            Exception e = Assert.Throws<Exception>(() => Generator.Generate(chart, new RenderOptions() { MimeType = "image/svg+xml" }, new Context()));
            Assert.Contains("requires a valid table value", e.Message);
        }

        [Fact]
        public void ConcentricChartDrawsAMissingValueAsZero()
        {
            GeneratorTests.DrawsAMissingValueAsZero(DEFINITION, new object[] { "Fruit", "Y2022", "Y2023" }, new object[] { "Apples", 30, 35 }, new object[] { "Pears", 20, 0 });
        }
    }
}
