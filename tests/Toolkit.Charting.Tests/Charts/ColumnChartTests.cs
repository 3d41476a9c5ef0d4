/*
 * Checks a column chart whose top-level groups have the ids Title, Axis_Y, Axis_X, Columns and
 * Guides. The y axis always shows eleven labels running from a top value down to a base value.
 * Each column's top is checked against the guide lines by linear interpolation between the first
 * guide (top value) and the last (base value). Further tests cover a decimal maximum, equal
 * values, an empty table, a DBNull cell, and a VTable given straight to the SVG render provider.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Toolkit.Charting.Engines;
using Toolkit.Charting.Model;
using Toolkit.Charting.Providers;
using Toolkit.Core.CodeGen;
using Toolkit.Runtime.Values;
using Xunit;

namespace Toolkit.Charting.Tests
{
    public class ColumnChartTests
    {
        private static readonly string DEFINITION = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "column-chart.xml");

        [Fact]
        public void DrawsOneColumnPerRowUpToItsValue()
        {
            XElement svg = XElement.Parse((string)GeneratorTests.Render(DEFINITION, "image/svg+xml").Value);
            // group looks only at direct g children of the root and requires a unique id.
            Func<string, XElement> group = id => svg.Elements(GeneratorTests.SVG + "g").Single(g => (string)g.Attribute("id") == id);

            Assert.Equal("Sales per month", group("Title").Value);
            // The labels step down by 3 from 40 to 10, so the span of 30 is split into 10
            // intervals for the data 12 to 35.
            Assert.Equal(new[] { "40", "37", "34", "31", "28", "25", "22", "19", "16", "13", "10" }, group("Axis_Y").Elements().Select(t => t.Value));
            Assert.Equal(new[] { "Jan", "Feb", "Mar", "Apr", "May" }, group("Axis_X").Elements().Select(t => t.Value));

            XElement[] columns = group("Columns").Elements(GeneratorTests.SVG + "rect").ToArray();
            Assert.Equal(new[] { "12", "27", "35", "18", "22" }, columns.Select(c => (string)c.Attribute("title")));
            Assert.Equal(new[] { "#e4572e", "#29335c", "#f3a712", "#669bbc", "#4caf50" }, columns.Select(c => (string)c.Attribute("fill")));

            // the guides run from 40 (first) to 10 (last); a column stands on the last one and reaches its value
            double[] guides = group("Guides").Elements().Select(l => (double)l.Attribute("y1")).ToArray();
            Assert.Equal(11, guides.Length);
            Assert.All(columns, c =>
            {
                // The expected top is the base guide, moved up by (value - 10) / 30 of the guides'
                // pixel span. A value of 25 is 15 / 30, so it sits halfway between guides[10] and
                // guides[0].
                Assert.Equal(guides[10] - ((double)c.Attribute("title") - 10) * (guides[10] - guides[0]) / 30, (double)c.Attribute("y"), 0.01);
                // Each column's bottom, y + height, lies on the base guide, so columns rise from
                // the axis minimum rather than from zero.
                Assert.Equal(guides[10], (double)c.Attribute("y") + (double)c.Attribute("height"), 0.01);
            });
        }

        [Fact]
        public void RoundsADecimalExtremeAndStandsValuesEqualToTheEndLabelsOnThem()
        {
            object[] header = { "Month", "Sales" };
            // In the first table the maximum 55.8 is not a label value, and in the second it is
            // exactly 60. Both tables must give the same axis, 20 to 60 in steps of 4.
            foreach (XElement svg in new[] { GeneratorTests.RenderTable(DEFINITION, header, new object[] { "Jan", 20.0 }, new object[] { "Feb", 35.5 }, new object[] { "Mar", 55.8 }),
                GeneratorTests.RenderTable(DEFINITION, header, new object[] { "Jan", 20.0 }, new object[] { "Feb", 60.0 }) })
            {
                Func<string, XElement> group = id => svg.Elements(GeneratorTests.SVG + "g").Single(g => (string)g.Attribute("id") == id);

                Assert.Equal(new[] { "60", "56", "52", "48", "44", "40", "36", "32", "28", "24", "20" }, group("Axis_Y").Elements().Select(t => t.Value));
                double[] guides = group("Guides").Elements().Select(l => (double)l.Attribute("y1")).ToArray();
                Assert.All(group("Columns").Elements(GeneratorTests.SVG + "rect"), c =>
                    Assert.Equal(guides[10] - ((double)c.Attribute("title") - 20) * (guides[10] - guides[0]) / 40, (double)c.Attribute("y"), 0.01));
            }
        }

        [Fact]
        public void DrawsAnAxisOfTenForEqualValuesAndForAnEmptyTable()
        {
            XElement svg = GeneratorTests.RenderTable(DEFINITION, new object[] { "Month", "Sales" }, new object[] { "Jan", 30.0 }, new object[] { "Feb", 30.0 });
            // labels joins each child's text with its title attribute, so the same helper reads
            // axis labels and column titles.
            Func<XElement, string, string[]> labels = (doc, id) => doc.Elements(GeneratorTests.SVG + "g").Single(g => (string)g.Attribute("id") == id).Elements().Select(t => t.Value + (string)t.Attribute("title")).ToArray();
            // Two equal values of 30 leave no span, and the axis becomes 30 to 40 in steps of 1.
            Assert.Equal(new[] { "40", "39", "38", "37", "36", "35", "34", "33", "32", "31", "30" }, labels(svg, "Axis_Y"));
            Assert.Equal(new[] { "30", "30" }, labels(svg, "Columns"));

            svg = GeneratorTests.RenderTable(DEFINITION, new DataTable { Columns = { { "Month", typeof(string) }, { "Sales", typeof(double) } } });
            // With no rows the axis falls back to 0 to 10, and no columns are drawn.
            Assert.Equal(new[] { "10", "9", "8", "7", "6", "5", "4", "3", "2", "1", "0" }, labels(svg, "Axis_Y"));
            Assert.Empty(labels(svg, "Columns"));
        }

        [Fact]
        public void DrawsAMissingValueAsZero()
        {
            XElement svg = GeneratorTests.RenderTable(DEFINITION, new object[] { "Month", "Sales" }, new object[] { "Jan", 30.0 }, new object[] { "Feb", DBNull.Value });
            XElement columns = svg.Elements(GeneratorTests.SVG + "g").Single(g => (string)g.Attribute("id") == "Columns");
            // The DBNull cell gives a column titled "0".
            Assert.Equal(new[] { "30", "0" }, columns.Elements(GeneratorTests.SVG + "rect").Select(c => (string)c.Attribute("title")));
        }

        [Fact]
        public void GivesNoDocumentForDataOtherThanATable()
        {
            Chart chart = Parsing.Parse(DEFINITION, new Context());
            // Called directly on the render provider, a VTable yields a null document rather than
            // an exception.
            Assert.Null(((AChartSVGRenderProvider)chart.RenderProvider).GenerateSVGChart(chart, new VTable(), new RenderOptions(), new Context()));
        }
    }
}
