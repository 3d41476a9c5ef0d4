/*
 * Checks a stacked bar chart in which each series column becomes a group "a.<series>.graph"
 * holding one rect per row. The segments stack bottom-up in series order. The first test checks
 * legends, the y-axis labels (the only texts anchored "end"), bar labels, segment titles and
 * fills, and that each segment rests on the one below. Other tests edit options in the definition
 * XML before parsing, compare bar heights across scaled data, follow animation chaining, and
 * render an empty table, a non-table value and a zero.
 */
using System;
using System.Data;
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
    public class CompositeBarChartTests
    {
        private static readonly string DEFINITION = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "composite-bar-chart.xml");

        [Fact]
        public void StacksOneSegmentPerSeriesInEachBar()
        {
            XNamespace SVG = GeneratorTests.SVG;
            XElement svg = XElement.Parse((string)GeneratorTests.Render(DEFINITION, "image/svg+xml").Value);
            Func<string, XElement> byId = id => svg.Descendants().Single(e => (string)e.Attribute("id") == id);

            Assert.Equal(new[] { "North", "South", "West" }, new[] { 0, 1, 2 }.Select(s => byId("a." + s + ".text-legend").Value));
            // The labels step by 180 up to 900, the tallest stack (Q3: 250 + 350 + 300).
            Assert.Equal(new[] { "0", "180", "360", "540", "720", "900" }, svg.Descendants(SVG + "text").Where(t => (string)t.Attribute("text-anchor") == "end").Select(t => t.Value));

            XElement bars = byId("Bars");
            Assert.Equal(new[] { "Q1", "Q2", "Q3", "Q4" }, bars.Elements(SVG + "text").Select(t => t.Value));

            // values[s] lists series s across Q1 to Q4, in the order of the rects in its group.
            string[][] values = { new[] { "300", "350", "250", "400" }, new[] { "250", "300", "350", "200" }, new[] { "200", "150", "300", "250" } };
            string[] fills = { "#e4572e", "#29335c", "#4caf50" };
            XElement[][] segments = new[] { 0, 1, 2 }.Select(s => byId("a." + s + ".graph").Elements(SVG + "rect").ToArray()).ToArray();
            for (int s = 0; s < 3; s++)
            {
                Assert.Equal(values[s], segments[s].Select(r => (string)r.Attribute("title")));
                Assert.All(segments[s], r => Assert.Equal(fills[s], (string)r.Attribute("fill")));
                Assert.Equal(fills[s], (string)byId("a." + s + ".mark-legend").Attribute("fill"));
            }

            // each segment sits on the one below it
            for (int row = 0; row < 4; row++)
            {
                for (int s = 1; s < 3; s++)
                {
                    // SVG y grows downward, so the lower segment's top y must equal the upper
                    // segment's y plus its height.
                    Assert.Equal((double)segments[s - 1][row].Attribute("y"), (double)segments[s][row].Attribute("y") + (double)segments[s][row].Attribute("height"), 0.01);
                }
            }
        }

        [Fact]
        public void WithoutAGuidesRangeLabelsOnlyTheBase()
        {
            XElement definition = XElement.Load(DEFINITION);
            // Removes the axis.y.guides.range option. Only the base label "0" is left, while all 3
            // × 4 = 12 segments are still drawn.
            definition.Descendants().Single(o => (string)o.Attribute("name") == "axis.y.guides.range").Remove();
            XElement svg = GeneratorTests.RenderSvg(Parsing.Parse(definition, new Context()));

            Assert.Equal(new[] { "0" }, svg.Descendants(GeneratorTests.SVG + "text").Where(t => (string)t.Attribute("text-anchor") == "end").Select(t => t.Value));
            Assert.Equal(12, svg.Descendants(GeneratorTests.SVG + "g").Where(g => ((string)g.Attribute("id") ?? "").EndsWith(".graph")).SelectMany(g => g.Elements(GeneratorTests.SVG + "rect")).Count());
        }

        [Fact]
        public void FitsTheTallestBarToTheAxisHoweverSmallTheValues()
        {
            // Renders two rows with every value multiplied by unit, and reads the rounded heights
            // of the rects of class tooltip.
            Func<int, double[]> heights = unit => GeneratorTests.RenderTable(DEFINITION, new object[] { "Quarter", "North", "South", "West" }, new object[] { "Q1", 3 * unit, 2 * unit, unit }, new object[] { "Q2", unit, unit, unit })
                .Descendants(GeneratorTests.SVG + "rect").Where(r => (string)r.Attribute("class") == "tooltip").Select(r => Math.Round((double)r.Attribute("height"), 2)).ToArray();

            // Heights for values 100 times larger must match, so bars are sized against the
            // tallest stack (Q1, 6 × unit) rather than by absolute value.
            Assert.Equal(heights(100), heights(1));
        }

        [Fact]
        public void AnimatesEachSegmentAfterTheOneBelowIt()
        {
            XElement definition = XElement.Load(DEFINITION);
            // Switches the animation.enabled option on before parsing.
            definition.Descendants().Single(o => (string)o.Attribute("name") == "animation.enabled").SetAttributeValue("value", "true");
            XElement svg = GeneratorTests.RenderSvg(Parsing.Parse(definition, new Context()));
            string[] ids = svg.Descendants().Select(e => (string)e.Attribute("id")).Where(id => id != null).ToArray();
            Func<int, int, XElement> segment = (s, row) => svg.Descendants().Single(e => (string)e.Attribute("id") == "a." + s + ".graph").Elements().ElementAt(row);

            // Animation adds ids of its own, and every id must still be unique.
            Assert.Equal(ids.Distinct(), ids);
            for (int row = 0; row < 4; row++)
            {
                // below is the id of the one child of the lower segment that carries an id.
                string below = (string)segment(0, row).Elements().Single(a => a.Attribute("id") != null).Attribute("id");
                // The upper segment's three animation children begin at "0s", then at below.end
                // and at below.end again, so each level of the stack follows the one beneath it.
                Assert.Equal(new[] { "0s", below + ".end", below + ".end" }, segment(1, row).Elements().Select(a => (string)a.Attribute("begin")));
            }
        }

        [Fact]
        public void DrawsATableWithoutRowsAsAnEmptyChart()
        {
            DataTable table = new DataTable();
            // Untyped columns and no rows.
            new[] { "Quarter", "North", "South", "West" }.ToList().ForEach(c => table.Columns.Add(c));
            XElement svg = GeneratorTests.RenderTable(DEFINITION, table);

            // No bars are drawn, yet all 3 series keep their legend texts.
            Assert.DoesNotContain(svg.Descendants(GeneratorTests.SVG + "rect"), r => (string)r.Attribute("class") == "tooltip");
            Assert.Equal(3, svg.Descendants().Count(e => ((string)e.Attribute("id") ?? "").EndsWith(".text-legend")));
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
        public void CompositeBarChartDrawsAMissingValueAsZero()
        {
            // The Q2 South cell is 0.
            GeneratorTests.DrawsAMissingValueAsZero(DEFINITION, new object[] { "Quarter", "North", "South" }, new object[] { "Q1", 300, 250 }, new object[] { "Q2", 350, 0 });
        }
    }
}
