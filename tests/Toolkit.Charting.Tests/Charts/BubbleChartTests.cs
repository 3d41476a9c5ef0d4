/*
 * Tests the bubble chart drawn from Data/bubble.xml. They cover axis labels, guide lines, bubble
 * ids and titles, radii in proportion to Population, positions placed between ticks, legends, the
 * rounding of the axis ends, missing axis legends, zero populations, an empty table, data that is
 * not a DataTable, and a missing value.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Toolkit.Charting.Engines;
using Toolkit.Charting.Model;
using Toolkit.Charting.Providers.Render;
using Toolkit.Core.CodeGen;
using Xunit;

namespace Toolkit.Charting.Tests
{
    public class BubbleChartTests
    {
        private static readonly string DEFINITION = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "bubble.xml");

        [Fact]
        public void BubbleChartDrawsOneBubblePerRowSizedByTheValueColumn()
        {
            XElement svg = XElement.Parse((string)GeneratorTests.Render(DEFINITION, "image/svg+xml").Value);
            // Finds the single top-level group with that id; the axes, guides, bubbles and legends
            // each have one.
            Func<string, XElement> group = id => svg.Elements(GeneratorTests.SVG + "g").Single(g => (string)g.Attribute("id") == id);
            XElement[] bubbles = group("Bubbles").Elements().ToArray();

            // Each axis lists its legend first and then 11 labels 3 apart, from (40 − 10) / 10 =
            // 3: Y from 40 down to 10, X from 10 up to 40.
            Assert.Equal(new[] { "Age", "40", "37", "34", "31", "28", "25", "22", "19", "16", "13", "10" }, group("Axis_Y").Elements().Select(t => t.Value));
            Assert.Equal(new[] { "Income", "10", "13", "16", "19", "22", "25", "28", "31", "34", "37", "40" }, group("Axis_X").Elements().Select(t => t.Value));
            Assert.Equal(11, group("Guides").Elements(GeneratorTests.SVG + "line").Count());
            Assert.Equal(Enumerable.Range(0, 5).Select(i => "a." + i + ".graph"), bubbles.Select(b => (string)b.Attribute("id")));
            // The title gives the Y value and then the X value, named by the axis legend options;
            // without those options the names are empty, as checked below.
            Assert.Equal("Age: 22 - Income: 12", (string)bubbles[0].Attribute("title"));
            // Radius proportional to Population (5, 10, 15, 8, 12).
            float[] r = bubbles.Select(b => float.Parse((string)b.Attribute("r"), CultureInfo.InvariantCulture)).ToArray();
            // Dividing each radius by the first and multiplying by 5 gives back the populations,
            // which shows r = k × Population. For example, r3 / r1 × 5 = 15.
            Assert.Equal(new[] { 5.0, 10, 15, 8, 12 }, r.Select(x => Math.Round(x / r[0] * 5, 3)));
            // Brent (Income 25, Age 35) sits on the 25 tick and two thirds of the way from the 34 to the 37 tick.
            Func<string, string, XElement> tick = (axis, text) => group(axis).Elements().Single(t => t.Value == text);
            Func<XElement, string, float> at = (e, name) => float.Parse((string)e.Attribute(name), CultureInfo.InvariantCulture);
            float y34 = at(tick("Axis_Y", "34"), "y"), y37 = at(tick("Axis_Y", "37"), "y");
            // Age 35 lies (35 − 34) / (37 − 34) = 1/3 of the way from the 34 tick to the 37 tick.
            // The −6 is the offset between a label's y and a value's line, the same offset used at
            // 862.
            Assert.Equal(y34 + (y37 - y34) / 3 - 6, at(bubbles[1], "cy"), 2);
            // Avon (Income 12) sits two thirds of the way from the 10 to the 13 tick, both placed as Brent is on its tick.
            float x10 = at(tick("Axis_X", "10"), "x"), x13 = at(tick("Axis_X", "13"), "x");
            // Brent's Income of 25 sits on the 25 tick, so subtracting its offset from that tick
            // cancels the label's horizontal offset. What remains for Avon is (12 − 10) / 3 = 2/3
            // of the step from 10 to 13.
            Assert.Equal((x13 - x10) * 2 / 3, (at(bubbles[0], "cx") - x10) - (at(bubbles[1], "cx") - at(tick("Axis_X", "25"), "x")), 2);
            // Legend texts are found by the ids a.0 to a.4 in row order and give the City column.
            Assert.Equal(new[] { "Avon", "Brent", "Crewe", "Dover", "Exeter" },
                Enumerable.Range(0, 5).Select(i => group("Legends").Elements().Single(e => (string)e.Attribute("id") == "a." + i + ".text-legend").Value));
        }

        [Fact]
        public void BubbleChartRoundsDecimalExtremesAndPutsAgesEqualToTheEndLabelsOnThem()
        {
            object[] header = { "City", "Income", "Age", "Population" };
            // Incomes 8.5 and 38.25 give X labels from 0 to 40 in steps of 4, while Ages 10 and
            // 35.5 keep the labels from 10 to 40.
            XElement svg = GeneratorTests.RenderTable(DEFINITION, header, new object[] { "Avon", 8.5, 10.0, 5.0 }, new object[] { "Brent", 38.25, 35.5, 10.0 });
            Func<string, XElement> group = id => svg.Elements(GeneratorTests.SVG + "g").Single(g => (string)g.Attribute("id") == id);
            // the bubble i sits on the Age label (placed as Brent is between its labels)
            Action<int, string> onLabel = (i, age) => Assert.Equal((double)group("Axis_Y").Elements().Single(t => t.Value == age).Attribute("y") - 6, (double)group("Bubbles").Elements().ElementAt(i).Attribute("cy"), 2);

            Assert.Equal(new[] { "Age", "40", "37", "34", "31", "28", "25", "22", "19", "16", "13", "10" }, group("Axis_Y").Elements().Select(t => t.Value));
            Assert.Equal(new[] { "Income", "0", "4", "8", "12", "16", "20", "24", "28", "32", "36", "40" }, group("Axis_X").Elements().Select(t => t.Value));
            onLabel(0, "10");
            // Ages equal to the lowest and highest values must land exactly on the end labels, 10
            // and 40.
            svg = GeneratorTests.RenderTable(DEFINITION, header, new object[] { "Avon", 12.0, 10.0, 5.0 }, new object[] { "Brent", 25.0, 40.0, 10.0 });
            onLabel(0, "10");
            onLabel(1, "40");
        }

        [Fact]
        public void BubbleChartNamesTheAxesOnlyByTheirLegendsAndDrawsZeroValuesAndNoRows()
        {
            Chart chart = Parsing.Parse(DEFINITION, new Context());
            chart.Options.Remove("label.axis.legend.x.text");
            chart.Options.Remove("label.axis.legend.y.text");
            // Removing the two legend options leaves the title's name slots empty, but the
            // separators stay.
            Assert.Equal(": 22 - : 12", (string)GeneratorTests.RenderSvg(chart).Descendants(GeneratorTests.SVG + "circle").First().Attribute("title"));

            XElement svg = GeneratorTests.RenderTable(DEFINITION, new object[] { "City", "Income", "Age", "Population" }, new object[] { "Avon", 12, 22, 0 }, new object[] { "Brent", 25, 35, 0 });
            // Only the circles with a title, the bubbles, are checked: a Population of 0 gives a
            // radius written as "0".
            Assert.All(svg.Descendants(GeneratorTests.SVG + "circle").Where(c => c.Attribute("title") != null), c => Assert.Equal("0", (string)c.Attribute("r")));
            XElement empty = GeneratorTests.RenderTable(DEFINITION, new DataTable() { Columns = { "City", "Income", "Age", "Population" } });
            // A table with columns but no rows draws a single text, "Cities", and no error.
            Assert.Equal("Cities", empty.Descendants(GeneratorTests.SVG + "text").Single().Value);
        }

        [Fact]
        public void BubbleChartDrawsNothingForDataOtherThanADataTable()
        {
            Chart chart = RadarChartTests.WithValueTable(DEFINITION);

            // For data that is not a DataTable, GenerateSVGChart returns null instead of throwing.
            Assert.Null(((BubbleChart)chart.RenderProvider).GenerateSVGChart(chart, chart.DataProvider.ComputeData(new Context()), new RenderOptions(), new Context()));
        }

        [Fact]
        public void BubbleChartDrawsAMissingValueAsZero()
        {
            // Brent's Population is 0, so the shared check compares a row with a missing value
            // against this drawing.
            GeneratorTests.DrawsAMissingValueAsZero(DEFINITION, new object[] { "City", "Income", "Age", "Population" }, new object[] { "Avon", 12, 22, 5 }, new object[] { "Brent", 25, 35, 0 });
        }
    }
}
