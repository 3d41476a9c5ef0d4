/*
 * Checks the mosaic chart's SVG: one group per numeric column, percent ticks on the axis, segment
 * titles and fills, column widths and a shared top, and where the legend sits. Further tests cover
 * an all-zero column, a definition without a chart width, refusal of a VTable, and DBNull drawn as
 * zero. Numbers turns a path's d attribute into coordinates, and RadarChartTests reuses it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Toolkit.Charting.Engines;
using Toolkit.Charting.Model;
using Toolkit.Core.CodeGen;
using Xunit;

namespace Toolkit.Charting.Tests
{
    public class MosaicChartTests
    {
        private static readonly string DEFINITION = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "mosaic.xml");

        /// <summary>
        /// Numbers splits d on single spaces, drops the M, L and Z commands and parses the rest in
        /// the invariant culture. For example, "M 1 2 L 3 4 Z" gives {1, 2, 3, 4}, where even
        /// indexes are x and odd indexes are y.
        /// </summary>
        internal static float[] Numbers(XElement path)
        {
            return ((string)path.Attribute("d")).Split(' ').Where(s => s != "M" && s != "L" && s != "Z").Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        }

        [Fact]
        public void MosaicChartDrawsOneFullHeightColumnPerNumericColumn()
        {
            XElement svg = XElement.Parse((string)GeneratorTests.Render(DEFINITION, "image/svg+xml").Value);
            XElement[] columns = svg.Descendants(GeneratorTests.SVG + "g").Single(g => (string)g.Attribute("id") == "mosaics").Elements().ToArray();

            Assert.Equal(new[] { "Q1", "Q2", "Q3" }, columns.Select(c => (string)c.Attribute("id")));
            Assert.Equal(new[] { "Q1", "Q2", "Q3" }, columns.Select(c => c.Element(GeneratorTests.SVG + "text").Value));
            // The axis ticks are a tenth of the height apart and read in percent.
            Assert.Equal(new[] { "0", "10", "20", "30", "40", "50", "60", "70", "80", "90" }, svg.Descendants(GeneratorTests.SVG + "text").Where(t => (string)t.Attribute("text-anchor") == "end").Select(t => t.Value));
            // The segment titles of the first column follow the order of the table's rows.
            Assert.Equal(new[] { "40", "35", "15", "10" }, columns[0].Elements(GeneratorTests.SVG + "path").Select(p => (string)p.Attribute("title")));
            Assert.All(columns, c => Assert.Equal(new[] { "#e4572e", "#29335c", "#f3a712", "#669bbc" }, c.Elements(GeneratorTests.SVG + "path").Select(p => (string)p.Attribute("fill"))));
            // Each column is a third of the chart area (480 px), ends inside the 640 px canvas, and its segments stack to the same top.
            float[][] bottoms = columns.Select(c => Numbers(c.Elements(GeneratorTests.SVG + "path").First())).ToArray();
            float[][] tops = columns.Select(c => Numbers(c.Elements(GeneratorTests.SVG + "path").Last())).ToArray();
            // In a column's first path, b[2] and b[4] are the x values of its second and third
            // points. Their difference is the column width, 160, which is 480 split three ways.
            Assert.All(bottoms, b => Assert.Equal(160f, b[4] - b[2], 3));
            // bottoms[2][4] is the right edge of the last column.
            Assert.True(bottoms[2][4] <= 640);
            // t[3] is the y of the second point of the top segment. Every column shares it, so
            // each column reaches the same top whatever its total is.
            Assert.All(tops, t => Assert.Equal(tops[0][3], t[3], 3));
            Assert.Equal(new[] { "Retail", "Online", "Wholesale", "Export" },
                svg.Elements(GeneratorTests.SVG + "g").Single(g => g.Elements(GeneratorTests.SVG + "rect").Any()).Elements(GeneratorTests.SVG + "text").Select(t => t.Value));
        }

        [Fact]
        public void MosaicChartDrawsItsLegendRightOfTheLastColumnOnTheCanvas()
        {
            XElement svg = XElement.Parse((string)GeneratorTests.Render(DEFINITION, "image/svg+xml").Value);
            // lastRight is the x of the third point of Q3's first path, which is that column's
            // right edge.
            float lastRight = Numbers(svg.Descendants(GeneratorTests.SVG + "g").Single(g => (string)g.Attribute("id") == "Q3").Elements(GeneratorTests.SVG + "path").First())[4];

            Assert.All(svg.Elements(GeneratorTests.SVG + "g").Single(g => g.Elements(GeneratorTests.SVG + "rect").Any()).Elements(GeneratorTests.SVG + "rect"),
                mark => Assert.True((float)mark.Attribute("x") > lastRight && (float)mark.Attribute("y") + (float)mark.Attribute("height") <= 480));
        }

        [Fact]
        public void MosaicChartDrawsAnAllZeroColumnFlatAndEndsWithoutAChartWidth()
        {
            // Q2 is all zeros, so it has no total to divide by.
            XElement svg = GeneratorTests.RenderTable(DEFINITION, new object[] { "Channel", "Q1", "Q2" }, new object[] { "Retail", 40.0, 0.0 }, new object[] { "Online", 35.0, 0.0 });
            Assert.All(svg.Descendants(GeneratorTests.SVG + "g").Single(g => (string)g.Attribute("id") == "Q2").Elements(GeneratorTests.SVG + "path"),
                p => Assert.Equal(new[] { 455f }, Numbers(p).Where((n, i) => i % 2 == 1).Distinct()));

            Chart chart = Parsing.Parse(DEFINITION, new Context());
            // Without the width option, rendering still has to end within RenderSvg's 30 s limit
            // and draw Q1 and Q3 once each.
            chart.Options.Remove("layout.chart.width");
            Assert.Equal(2, GeneratorTests.RenderSvg(chart).Descendants(GeneratorTests.SVG + "g").Count(g => (string)g.Attribute("id") == "Q1" || (string)g.Attribute("id") == "Q3"));
        }

        [Fact]
        public void MosaicChartRefusesDataOtherThanADataTable()
        {
            // WithValueTable swaps in a VTable, which Generator.Generate turns into an exception.
            Exception error = Assert.ThrowsAny<Exception>(() => Generator.Generate(RadarChartTests.WithValueTable(DEFINITION), new RenderOptions() { MimeType = "image/svg+xml" }, new Context()));
            Assert.Contains("requires a valid table value", error.Message);
        }

        [Fact]
        public void MosaicChartDrawsAMissingValueAsZero()
        {
            // The last cell, Online's 0 in Q2, is the one that gets replaced by DBNull.
            GeneratorTests.DrawsAMissingValueAsZero(DEFINITION, new object[] { "Channel", "Q1", "Q2" }, new object[] { "Retail", 40.0, 30.0 }, new object[] { "Online", 35.0, 0.0 });
        }
    }
}
