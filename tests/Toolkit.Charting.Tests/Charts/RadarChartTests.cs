/*
 * Checks the radar chart's SVG: one filled path with the class "radar" for each value column, with
 * a vertex for each row. It also checks the axis and value labels, the grey guides, and closed,
 * unfilled guide rings on seven axes. Further cases cover clamping negative values to zero, a
 * table without rows, refusal of a VTable, and DBNull drawn as zero. WithValueTable is shared with
 * MosaicChartTests for the refusal check.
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
    public class RadarChartTests
    {
        private static readonly string DEFINITION = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "radar.xml");

        // The definition's chart fed with a runtime table (what the value, data-source and xScript providers return).
        internal static Chart WithValueTable(string definition)
        {
            Chart chart = Parsing.Parse(definition, new Context());
            // The provider returns an empty VTable, which the SVG renderers tested here refuse
            // with "requires a valid table value".
            chart.DataProvider = new InstanceValueProvider(new VTable());
            return chart;
        }

        [Fact]
        public void RadarChartDrawsOnePolygonPerColumnAndASpokePerRow()
        {
            XElement svg = XElement.Parse((string)GeneratorTests.Render(DEFINITION, "image/svg+xml").Value);
            XElement viewport = svg.Elements(GeneratorTests.SVG + "g").Single(g => (string)g.Attribute("id") == "viewport");
            // Series polygons carry the class "radar", which sets them apart from the guide paths
            // in the viewport.
            XElement[] radars = viewport.Elements(GeneratorTests.SVG + "path").Where(p => (string)p.Attribute("class") == "radar").ToArray();

            Assert.Equal("Team skills", svg.Descendants(GeneratorTests.SVG + "text").First().Value);
            Assert.Equal(new[] { "#e4572e", "#29335c" }, radars.Select(p => (string)p.Attribute("fill")));
            // Each series path has five L commands over the five rows of the definition's table.
            Assert.All(radars, p => Assert.Equal(5, ((string)p.Attribute("d")).Count(c => c == 'L')));
            // The texts are the five axis labels, then the first series' values in row order, then
            // the second series' values.
            Assert.Equal(new[] { "Speed", "Power", "Stamina", "Tech", "Focus", "80", "50", "70", "90", "60", "60", "90", "40", "70", "80" },
                viewport.Elements(GeneratorTests.SVG + "text").Select(t => t.Value));
            // At least one grey-stroked path, a guide, has to sit in the viewport.
            Assert.Contains(viewport.Elements(GeneratorTests.SVG + "path"), p => (string)p.Attribute("stroke") == "#d3d3d3");
        }

        [Fact]
        public void RadarChartClosesItsRingsOnSevenAxesAndLeavesThemUnfilled()
        {
            XElement svg = GeneratorTests.RenderTable(DEFINITION, new object[] { "Skill", "Alice" }, new object[] { "Speed", 80 }, new object[] { "Power", 50 },
                new object[] { "Stamina", 70 }, new object[] { "Tech", 90 }, new object[] { "Focus", 60 }, new object[] { "Vision", 75 }, new object[] { "Grit", 65 });
            // Guide paths are the ones without a class attribute, and the ring is the first of
            // them.
            XElement[] guides = svg.Descendants(GeneratorTests.SVG + "path").Where(p => p.Attribute("class") == null).ToArray();

            Assert.All(guides, p => Assert.Equal("transparent", (string)p.Attribute("fill")));
            // the outer ring's seven sides end where it began
            float[] ring = MosaicChartTests.Numbers(guides[0]);
            // Sixteen numbers make eight points: a start, then seven sides, with the last point
            // repeating the first.
            Assert.Equal(16, ring.Length);
            // The last point's x and y must equal the first point's, to two decimals.
            Assert.Equal(ring[0], ring[14], 2);
            Assert.Equal(ring[1], ring[15], 2);
        }

        [Fact]
        public void RadarChartDrawsNegativeValuesAsZerosAndATableWithoutRowsAsAnEmptyChart()
        {
            Func<int, int, string> radar = (speed, power) => (string)GeneratorTests.RenderTable(DEFINITION, new object[] { "Skill", "Alice" }, new object[] { "Speed", speed },
                new object[] { "Power", power }, new object[] { "Tech", 0 }).Descendants(GeneratorTests.SVG + "path").Single(p => (string)p.Attribute("class") == "radar").Attribute("d");

            // A negative value is clamped to 0, so -20 draws exactly as 0 does.
            Assert.Equal(radar(80, 0), radar(80, -20));
            // When every value is 0 or below, the path must still have numbers, not NaN.
            Assert.DoesNotContain("NaN", radar(0, -20));
            // Alice is typed as an int column, but the table has no rows.
            XElement empty = GeneratorTests.RenderTable(DEFINITION, new DataTable() { Columns = { "Skill", { "Alice", typeof(int) } } });
            // With no rows, the only text drawn is the title.
            Assert.Equal("Team skills", empty.Descendants(GeneratorTests.SVG + "text").Single().Value);
        }

        [Fact]
        public void RadarChartRefusesDataOtherThanADataTable()
        {
            Exception error = Assert.ThrowsAny<Exception>(() => Generator.Generate(WithValueTable(DEFINITION), new RenderOptions() { MimeType = "image/svg+xml" }, new Context()));
            Assert.Contains("requires a valid table value", error.Message);
        }

        [Fact]
        public void RadarChartDrawsAMissingValueAsZero()
        {
            GeneratorTests.DrawsAMissingValueAsZero(DEFINITION, new object[] { "Skill", "Alice" }, new object[] { "Speed", 80 }, new object[] { "Power", 50 }, new object[] { "Stamina", 0 });
        }
    }
}
