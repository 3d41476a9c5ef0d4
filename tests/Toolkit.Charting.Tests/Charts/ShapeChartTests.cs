/*
 * Checks the shape chart, which draws a plan from a table holding one DataTable of x, y, z points.
 * It checks that the outline is cut into triangular rooms that cover it exactly, both for a house,
 * an L-shaped plan and a cross, with a colour for each room. Render parses the definition, puts
 * the data on its InstanceValueProvider and parses the SVG. Shapes builds the nested table, and
 * Area gives a room's area for comparison. Other tests cover dropping the grid distance option and
 * the error messages for badly shaped data.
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
using Xunit;

namespace Toolkit.Charting.Tests
{
    public class ShapeChartTests
    {
        private static readonly XNamespace SVG = GeneratorTests.SVG;
        private static readonly string DEFINITION = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "shape-chart.xml");

        // The definition names an InstanceValueProvider: the table is set on it in code.
        private static XElement Render(object data)
        {
            var context = new Context();
            Chart chart = Parsing.Parse(DEFINITION, context);
            ((InstanceValueProvider)chart.DataProvider).Value = data;
            return XElement.Parse((string)Generator.Generate(chart, new RenderOptions() { MimeType = "image/svg+xml" }, context).Value);
        }

        // A house-shaped outline whose base (z) lies 60 above its top (y).
        private static readonly object[][] HOUSE = { new object[] { 100, 360, 300 }, new object[] { 340, 360, 300 }, new object[] { 340, 180, 120 }, new object[] { 220, 90, 30 }, new object[] { 100, 180, 120 } };

        /// <summary>
        /// Shapes builds an outer table with one DataTable-typed column, "Shape", and one row that
        /// holds the inner table of points. The type parameter sets the types of x, y and z, so a
        /// test can also pass strings.
        /// </summary>
        private static DataTable Shapes(Type type, params object[][] points)
        {
            var inner = new DataTable();
            new[] { "x", "y", "z" }.ToList().ForEach(c => inner.Columns.Add(c, type));
            points.ToList().ForEach(p => inner.Rows.Add(p));
            var table = new DataTable();
            table.Columns.Add("Shape", typeof(DataTable));
            table.Rows.Add(inner);
            return table;
        }

        private static double Area(XElement path)
        {
            // The path's numbers are read as x, y pairs, as MosaicChartTests.Numbers does, but as
            // doubles.
            double[] v = ((string)path.Attribute("d")).Split(' ').Where(s => s != "M" && s != "L" && s != "Z").Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            // This applies the shoelace formula to the first three points, so it only fits
            // triangles. For example, (0,0), (4,0), (0,3) gives |0 + 4 * 3 + 0| / 2 = 6.
            return Math.Abs(v[0] * (v[3] - v[5]) + v[2] * (v[5] - v[1]) + v[4] * (v[1] - v[3])) / 2;
        }

        [Fact]
        public void ShapeChartTriangulatesAnOutlineSetOnAnInstanceValueProvider()
        {
            XElement svg = Render(Shapes(typeof(double), HOUSE));

            // The first top-level group holds the title.
            Assert.Equal("Floor plan", svg.Element(SVG + "g").Value);
            XElement iso = svg.Elements(SVG + "g").Single(g => (string)g.Attribute("id") == "viewport").Element(SVG + "g");
            // The drawing group sits under a matrix transform.
            Assert.StartsWith("matrix(", (string)iso.Attribute("transform"));
            XElement[] groups = iso.Elements(SVG + "g").ToArray();
            // There are four child groups. Group 0 holds grid segments, group 1 holds one outline
            // path per point, and group 2 holds the rooms.
            Assert.Equal(4, groups.Length);
            // The five-point outline gives five edge paths.
            Assert.Equal(5, groups[1].Elements(SVG + "path").Count());

            // The rooms fill the outline (240 x 162 and a roof of 240 x 81, y scaled by 432/480) with no gap or overlap.
            XElement[] rooms = groups[2].Elements(SVG + "path").ToArray();
            Assert.All(rooms, r => Assert.Equal("room", (string)r.Attribute("class")));
            // Three rooms get three fills, in this order.
            Assert.Equal(new[] { "#e4572e", "#f3a712", "#669bbc" }, rooms.Select(r => (string)r.Attribute("fill")));
            // 240 * 162 + 240 * 81 / 2 = 38880 + 9720 = 48600, to three decimals.
            Assert.Equal(240 * 162 + 240 * 81 / 2, rooms.Sum(Area), 3);
        }

        [Fact]
        public void ShapeChartFillsExactlyTheOutlineOfAConcavePlan()
        {
            // An L-shaped plan (its base 45 below its top) gives 4 rooms covering the L (scaled by 432/480), not its hull.
            XElement svg = Render(Shapes(typeof(double), new object[] { 120, 380, 335 }, new object[] { 480, 380, 335 }, new object[] { 480, 260, 215 },
                new object[] { 300, 260, 215 }, new object[] { 300, 120, 75 }, new object[] { 120, 120, 75 }));
            XElement[] rooms = svg.Descendants(SVG + "path").Where(p => (string)p.Attribute("class") == "room").ToArray();
            Assert.Equal(4, rooms.Length);
            // (360 * 120 + 180 * 140) * 0.9 = 68400 * 0.9 = 61560. A triangulation that filled the
            // hull would give a larger area.
            Assert.Equal((360 * 120 + 180 * 140) * 0.9, rooms.Sum(Area), 2);

            // A 12-point cross gives 10 rooms, one colour each.
            svg = Render(Shapes(typeof(double), new object[] { 200, 100, 40 }, new object[] { 280, 100, 40 }, new object[] { 280, 180, 120 }, new object[] { 360, 180, 120 },
                new object[] { 360, 260, 200 }, new object[] { 280, 260, 200 }, new object[] { 280, 340, 280 }, new object[] { 200, 340, 280 },
                new object[] { 200, 260, 200 }, new object[] { 120, 260, 200 }, new object[] { 120, 180, 120 }, new object[] { 200, 180, 120 }));
            // Twelve points give twelve minus two, that is ten, triangles.
            Assert.Equal(10, svg.Descendants(SVG + "path").Count(p => (string)p.Attribute("class") == "room"));
        }

        [Fact]
        public void ShapeChartWithoutAGridDistanceDrawsNoGridSegments()
        {
            XElement definition = XElement.Load(DEFINITION);
            // This removes the option element named grid.distance before parsing, so the chart
            // runs without it.
            definition.Descendants().Single(o => (string)o.Attribute("name") == "grid.distance").Remove();
            Chart chart = Parsing.Parse(definition, new Context());
            ((InstanceValueProvider)chart.DataProvider).Value = Shapes(typeof(double), HOUSE);
            XElement svg = GeneratorTests.RenderSvg(chart);

            XElement[] groups = svg.Elements(SVG + "g").Single(g => (string)g.Attribute("id") == "viewport").Element(SVG + "g").Elements(SVG + "g").ToArray();
            // Without a grid distance, the grid group is empty, but the outline and the rooms
            // still draw.
            Assert.Empty(groups[0].Elements());
            Assert.Equal(5, groups[1].Elements(SVG + "path").Count());
            Assert.Equal(3, groups[2].Elements(SVG + "path").Count(r => (string)r.Attribute("class") == "room"));
        }

        [Fact]
        public void ShapeChartNeedsATableOfPointTables()
        {
            // An object array is not a table, so the generic table message comes back.
            Assert.Contains("requires a valid table value", Assert.ThrowsAny<Exception>(() => Render(new object[0])).Message);
            var cells = new DataTable();
            cells.Columns.Add("Shape", typeof(string));
            cells.Rows.Add("square");
            // A cell holding a string instead of a point table gives the shape chart's own
            // message.
            Assert.Equal("data for shape chart must be a table with x, y, z points", Assert.ThrowsAny<Exception>(() => Render(cells)).Message);
            // Point columns typed as strings, with "left" unparseable, give the float error.
            Assert.Equal("data value must be a float value", Assert.ThrowsAny<Exception>(() => Render(Shapes(typeof(string), new object[] { "100", "left", "40" }))).Message);
        }
    }
}
