/*
 * Checks a circular chart whose sectors, legend marks and legend texts are found by the ids
 * "a.<row>.graph", "a.<row>.mark-legend" and "a.<row>.text-legend". The first test splits each
 * sector's path data on spaces and reads tokens by position. It checks that the sectors join up
 * around one circle and that the circle stays inside the chart box. Other tests render a table
 * with no rows, one row, zero values, and a value that is not a table.
 */
using System;
using System.Data;
using System.Globalization;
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
    public class CircularChartTests
    {
        private static readonly string DEFINITION = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "circular-chart.xml");

        [Fact]
        public void DrawsOneSectorPerRowAroundTheCircle()
        {
            XElement svg = XElement.Parse((string)GeneratorTests.Render(DEFINITION, "image/svg+xml").Value);
            // Single makes a duplicate or missing id fail the test too.
            Func<string, XElement> byId = id => svg.Descendants().Single(e => (string)e.Attribute("id") == id);
            int[] rows = { 0, 1, 2, 3, 4 };

            Assert.Equal("Browser share", byId("Title").Value);
            // A sector's title joins its label and value, so the row Chrome, 55.5 gives "Chrome:
            // 55.5".
            Assert.Equal(new[] { "Chrome: 55.5", "Safari: 20", "Edge: 12", "Firefox: 7.5", "Other: 5" }, rows.Select(i => (string)byId("a." + i + ".graph").Attribute("title")));
            Assert.Equal(new[] { "Chrome", "Safari", "Edge", "Firefox", "Other" }, rows.Select(i => byId("a." + i + ".text-legend").Value));
            Assert.All(rows, i =>
            {
                // Each legend mark must repeat its sector's fill and fill-opacity.
                Assert.Equal((string)byId("a." + i + ".graph").Attribute("fill"), (string)byId("a." + i + ".mark-legend").Attribute("fill"));
                Assert.Equal((string)byId("a." + i + ".graph").Attribute("fill-opacity"), (string)byId("a." + i + ".mark-legend").Attribute("fill-opacity"));
            });

            // "M cx cy L x y A r r 0 large sweep x y …": each sector's arc ends where the next one starts, the last where the first starts
            string[][] d = rows.Select(i => byId("a." + i + ".graph").Attribute("d").Value.Split(' ')).ToArray();
            // start reads tokens 4 and 5, the point after L where the arc begins. end reads the
            // two coordinates that follow A and its five parameters (rx, ry, rotation, large-arc,
            // sweep), at offsets 6 and 7 from A.
            Func<string[], string> start = p => p[4] + " " + p[5];
            Func<string[], string> end = p => p[Array.IndexOf(p, "A") + 6] + " " + p[Array.IndexOf(p, "A") + 7];
            // The index (i + 1) % 5 wraps round, so the end of sector 4 is compared with the start
            // of sector 0.
            Assert.Equal(rows.Select(i => start(d[(i + 1) % 5])), rows.Select(i => end(d[i])));
            // The large-arc flag, at offset 4 from A, is 1 for the first sector, because its 55.5
            // of a 100 total is more than half the circle.
            Assert.Equal("1", d[0][Array.IndexOf(d[0], "A") + 4]);

            // the full circle's top (centre y, moved by its group, less the radius) keeps below the 10% title, within the 70% box (48 to 384)
            Func<string, double> num = s => double.Parse(s, CultureInfo.InvariantCulture);
            // Splitting the group's transform on '(', ',' and ')' leaves its y offset at index 2.
            // For example "translate(0,20)" gives the parts "translate", "0", "20".
            double moved = num(byId("a.0.graph").Parent.Attribute("transform").Value.Split('(', ',', ')')[2]);
            // The circle's top is centre y (token 2) plus the group's offset, less the radius. The
            // radius is taken as start x (token 4) less centre x (token 1), since the first sector
            // starts level with the centre.
            Assert.InRange(num(d[0][2]) + moved - (num(d[0][4]) - num(d[0][1])), 48, 384);
        }

        [Fact]
        public void DrawsATableWithoutRowsWithHorizontalLegends()
        {
            XElement definition = XElement.Load(DEFINITION);
            XNamespace ns = definition.Name.Namespace;
            // Adds an option that lays the legends out horizontally. With no rows there are no
            // legend texts, so the title must be the only text left.
            definition.Element(ns + "options").Add(new XElement(ns + "option", new XAttribute("name", "label.position.display"), new XAttribute("value", "horizontal")));
            Chart chart = Parsing.Parse(definition, new Context());
            // A DataTable with typed columns but no rows.
            var table = new DataTable();
            table.Columns.Add("Browser");
            table.Columns.Add("Share", typeof(double));
            chart.DataProvider = new InstanceValueProvider(table);

            XElement svg = GeneratorTests.RenderSvg(chart);
            Assert.Equal(new[] { "Browser share" }, svg.Descendants(GeneratorTests.SVG + "text").Select(t => t.Value));
        }

        [Fact]
        public void DrawsATableOfOneRowAsAWholeCircle()
        {
            XElement svg = GeneratorTests.RenderTable(DEFINITION, new object[] { "Browser", "Share" }, new object[] { "Chrome", 55.5 });
            // the arc round from (479.6, 216) back to itself goes by the circle's far side at x = 320 - 159.6
            Assert.Contains(" 160.4 216 ", (string)svg.Descendants().Single(e => (string)e.Attribute("id") == "a.0.graph").Attribute("d"));
        }

        [Fact]
        public void DrawsAMissingValueAsZeroAndAllZerosWithoutNaN()
        {
            GeneratorTests.DrawsAMissingValueAsZero(DEFINITION, new object[] { "Browser", "Share" }, new object[] { "Chrome", 0.0 }, new object[] { "Safari", 0.0 });
            // A single row of 0 leaves a total of zero, and no coordinate may then come out as
            // NaN.
            Assert.DoesNotContain("NaN", GeneratorTests.RenderTable(DEFINITION, new object[] { "Browser", "Share" }, new object[] { "Chrome", 0.0 }).ToString());
        }

        [Fact]
        public void RejectsDataOtherThanATable()
        {
            Chart chart = Parsing.Parse(DEFINITION, new Context());
            // An empty VTable is not a DataTable. Assert.Throws requires the exact type Exception,
            // not a subclass.
            chart.DataProvider = new InstanceValueProvider(new VTable());

            Exception e = Assert.Throws<Exception>(() => Generator.Generate(chart, new RenderOptions() { MimeType = "image/svg+xml" }, new Context()));
            Assert.Contains("requires a valid table value", e.Message);
        }
    }
}
