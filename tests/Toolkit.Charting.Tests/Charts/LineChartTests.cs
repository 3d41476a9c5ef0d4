/*
 * Checks the line chart that the line-chart definition draws as SVG. The first test reads the
 * definition's own data and checks the X labels, the legend names, the circle titles and fills for
 * each series, the segments between points, and how high each circle sits. Later tests feed tables
 * built in code through GeneratorTests.RenderTable to check the rounded Y range, the fallback axis
 * for a zero range, DBNull cells, repeated labels and chained animations. The last test checks
 * that the render provider returns null for a VTable.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Toolkit.Charting.Engines;
using Toolkit.Charting.Model;
using Toolkit.Charting.Providers;
using Toolkit.Charting.Providers.Data;
using Toolkit.Core.CodeGen;
using Toolkit.Runtime.Values;
using Xunit;

namespace Toolkit.Charting.Tests
{
    public class LineChartTests
    {
        /// <summary>
        /// The path is resolved against the test run's base directory, so Data/line-chart.xml has
        /// to be copied next to the test assembly.
        /// </summary>
        private static readonly string DEFINITION = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "line-chart.xml");

        [Fact]
        public void DrawsOneLinePerSeriesThroughItsValues()
        {
            XNamespace SVG = GeneratorTests.SVG;
            XElement svg = XElement.Parse((string)GeneratorTests.Render(DEFINITION, "image/svg+xml").Value);
            // Single throws when the id is absent or appears twice, so a wrong group count fails
            // the test too.
            Func<string, XElement> group = id => svg.Descendants(SVG + "g").Single(g => (string)g.Attribute("id") == id);

            Assert.Equal(new[] { "Jan", "Feb", "Mar", "Apr", "May" }, group("Axis_X").Elements().Select(t => t.Value));
            // Legend texts are found anywhere in the document by the id "a.<series>.text-legend",
            // with series counted from 0.
            Assert.Equal(new[] { "North", "South", "West" }, new[] { 0, 1, 2 }.Select(s => svg.Descendants().Single(e => (string)e.Attribute("id") == "a." + s + ".text-legend").Value));

            // guides run from 40 (first) to 10 (last)
            double[] guides = group("Guides").Elements().Select(l => (double)l.Attribute("y1")).ToArray();
            // These are the expected circle titles of each series, in row order, one row for each
            // of the five X labels.
            string[][] values = { new[] { "12", "25", "31", "28", "36" }, new[] { "20", "18", "27", "33", "30" }, new[] { "15", "22", "24", "19", "26" } };
            string[] fills = { "#e4572e", "#29335c", "#4caf50" };
            for (int s = 0; s < 3; s++)
            {
                XElement series = group("a." + s + ".graph");
                XElement[] points = series.Elements(SVG + "circle").ToArray();
                Assert.Equal(values[s], points.Select(p => (string)p.Attribute("title")));
                // Five points joined in order give four line segments.
                Assert.Equal(4, series.Elements(SVG + "line").Count());
                Assert.All(points, p =>
                {
                    Assert.Equal(fills[s], (string)p.Attribute("fill"));
                    // The circle's height is a straight-line map between the last guide (value 10)
                    // and the first (value 40), a span of 30. For example, a value of 25 gives
                    // guides[10] - 15 * span / 30, which is the midpoint of the two guides.
                    Assert.Equal(guides[10] - ((double)p.Attribute("title") - 10) * (guides[10] - guides[0]) / 30, (double)p.Attribute("cy"), 0.01);
                });
            }
        }

        [Fact]
        public void RoundsADecimalExtremeAndPutsValuesEqualToTheEndLabelsOnThem()
        {
            object[] header = { "Month", "North" };
            // The first table's maximum, 27.5, is a decimal that has to be rounded up. The second
            // table's maximum, 30, already equals the end label. Both must give a 0 to 30 axis in
            // steps of 3.
            foreach (XElement svg in new[] { GeneratorTests.RenderTable(DEFINITION, header, new object[] { "Jan", 12.0 }, new object[] { "Feb", 0.0 }, new object[] { "Mar", 27.5 }),
                GeneratorTests.RenderTable(DEFINITION, header, new object[] { "Jan", 30.0 }, new object[] { "Feb", 0.0 }) })
            {
                Func<string, XElement> group = id => svg.Descendants(GeneratorTests.SVG + "g").Single(g => (string)g.Attribute("id") == id);

                Assert.Equal(new[] { "30", "27", "24", "21", "18", "15", "12", "9", "6", "3", "0" }, group("Axis_Y").Elements().Select(t => t.Value));
                double[] guides = group("Guides").Elements().Select(l => (double)l.Attribute("y1")).ToArray();
                Assert.All(group("a.0.graph").Elements(GeneratorTests.SVG + "circle"), p =>
                    Assert.Equal(guides[10] - (double)p.Attribute("title") * (guides[10] - guides[0]) / 30, (double)p.Attribute("cy"), 0.01));
            }
        }

        [Fact]
        public void DrawsAnAxisOfTenForEqualValuesAndForAnEmptyTable()
        {
            // Every value is 0, so the data has no range, and the axis falls back to 0 through 10.
            XElement svg = GeneratorTests.RenderTable(DEFINITION, new object[] { "Month", "North" }, new object[] { "Jan", 0.0 }, new object[] { "Feb", 0.0 });
            Func<XElement, string, XElement> group = (doc, id) => doc.Descendants(GeneratorTests.SVG + "g").Single(g => (string)g.Attribute("id") == id);
            string[] axis = { "10", "9", "8", "7", "6", "5", "4", "3", "2", "1", "0" };
            Assert.Equal(axis, group(svg, "Axis_Y").Elements().Select(t => t.Value));
            Assert.Equal(new[] { "0", "0" }, group(svg, "a.0.graph").Elements(GeneratorTests.SVG + "circle").Select(p => (string)p.Attribute("title")));

            // A table with typed columns but no rows gives the same fallback axis and an empty
            // series group.
            svg = GeneratorTests.RenderTable(DEFINITION, new DataTable { Columns = { { "Month", typeof(string) }, { "North", typeof(double) } } });
            Assert.Equal(axis, group(svg, "Axis_Y").Elements().Select(t => t.Value));
            Assert.Empty(group(svg, "a.0.graph").Elements());
        }

        [Fact]
        public void DrawsAMissingValueAsZero()
        {
            // The Feb cell is DBNull, and it must be drawn with the title 0.
            XElement svg = GeneratorTests.RenderTable(DEFINITION, new object[] { "Month", "North" }, new object[] { "Jan", 12.0 }, new object[] { "Feb", DBNull.Value });
            XElement series = svg.Descendants(GeneratorTests.SVG + "g").Single(g => (string)g.Attribute("id") == "a.0.graph");
            Assert.Equal(new[] { "12", "0" }, series.Elements(GeneratorTests.SVG + "circle").Select(p => (string)p.Attribute("title")));
        }

        [Fact]
        public void PutsEachPointOverItsOwnLabelWhenLabelsRepeat()
        {
            XElement svg = GeneratorTests.RenderTable(DEFINITION, new object[] { "Month", "North" }, new object[] { "Jan", 10.0 }, new object[] { "Feb", 20.0 }, new object[] { "Jan", 30.0 });
            Func<string, XElement> group = id => svg.Descendants(GeneratorTests.SVG + "g").Single(g => (string)g.Attribute("id") == id);
            // "Jan" appears twice, so each circle's cx has to equal the x of the label at its own
            // position, not the x of the first label with that text.
            Assert.Equal(group("Axis_X").Elements().Select(t => (double)t.Attribute("x")), group("a.0.graph").Elements(GeneratorTests.SVG + "circle").Select(p => (double)p.Attribute("cx")));
        }

        [Fact]
        public void ChainsEachSegmentAfterTheMarkerBefore()
        {
            // the definition's table, and one of twelve series of twelve points (series 1 point 11 against series 11 point 1)
            var table = new DataTable { Columns = { "Month" } };
            // This adds twelve double columns, S0 to S11.
            Enumerable.Range(0, 12).ToList().ForEach(s => table.Columns.Add("S" + s, typeof(double)));
            // This adds twelve rows, M0 to M11, each holding 1.0 in every series column.
            Enumerable.Range(0, 12).ToList().ForEach(p => table.Rows.Add(new object[] { "M" + p }.Concat(Enumerable.Repeat((object)1.0, 12)).ToArray()));
            // A null here keeps the definition's own data provider, while the table replaces it.
            foreach (DataTable data in new[] { null, table })
            {
                Chart chart = Parsing.Parse(DEFINITION, new Context());
                // Switching this option on makes the renderer emit animate elements, which the
                // assertions below need.
                chart.Options["animation.support"].Value = "true";
                if (data != null)
                    chart.DataProvider = new InstanceValueProvider(data);
                XElement[] anims = GeneratorTests.RenderSvg(chart).Descendants(GeneratorTests.SVG + "animate").ToArray();
                // every begin names one animation; a segment waits for the radius animation of the marker before it
                Func<XElement, XElement> after = a => anims.Single(b => (string)b.Attribute("id") + ".end" == (string)a.Attribute("begin"));
                // Every begin value that starts with "anim" has to point to exactly one animation.
                Assert.All(anims.Where(a => ((string)a.Attribute("begin")).StartsWith("anim")), a => after(a));
                // A line's opacity animation that does not start at 0s has to wait for an
                // animation of the attribute "r".
                Assert.All(anims.Where(a => a.Parent.Name.LocalName == "line" && (string)a.Attribute("attributeName") == "opacity" && (string)a.Attribute("begin") != "0s"),
                    a => Assert.Equal("r", (string)after(a).Attribute("attributeName")));
            }
        }

        [Fact]
        public void GivesNoDocumentForDataOtherThanATable()
        {
            Chart chart = Parsing.Parse(DEFINITION, new Context());
            // GenerateSVGChart is given a VTable directly instead of a DataTable, and it returns
            // null rather than throwing.
            Assert.Null(((AChartSVGRenderProvider)chart.RenderProvider).GenerateSVGChart(chart, new VTable(), new RenderOptions(), new Context()));
        }
    }
}
