/*
 * Checks a free-form chart whose definition lists shapes in their own XML namespace, with each
 * shape's size or position driven by cells of a table in the definition's script element. The
 * private Render helper rewrites that script with columns A, B and so on and rows of numbers, and
 * replaces the shapes before parsing and rendering. Each test can therefore state its shapes and
 * data inline. Other tests cover number parsing under another culture, slice titles as
 * percentages, legend names taken from a DataTable, shape XML written and read again, and refusal
 * of an unknown shape or the wrong namespace.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Toolkit.Charting.Engines;
using Toolkit.Charting.Model;
using Toolkit.Charting.Providers.Data;
using Toolkit.Charting.Providers.Render;
using Toolkit.Core.CodeGen;
using Xunit;

namespace Toolkit.Charting.Tests
{
    public class FreeFormChartTests
    {
        private static readonly XNamespace SVG = GeneratorTests.SVG;
        private static readonly XNamespace FREEFORM = FreeFormChart.FREEFORM_XML_NAMESPACE;
        private static readonly string DEFINITION = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "freeform-chart.xml");

        [Fact]
        public void FreeFormChartBindsEachRowToItsPolylineAboveTheAxis()
        {
            XElement svg = XElement.Parse((string)GeneratorTests.Render(DEFINITION, "image/svg+xml").Value);

            // Exactly two top-level groups contain a line, the chart's axes.
            Assert.Equal(2, svg.Elements(SVG + "g").Count(g => g.Element(SVG + "line") != null));
            // Row k sets the heights of polyline k above the last axis (y = 400), which then drops to the axis.
            Assert.Equal(new[] { "120 280 260 200 400 240 540 160 540 400", "120 340 260 310 400 250 540 270 540 400", "120 200 260 140 400 100 540 120 540 400", "120 370 260 350 400 360 540 320 540 400" },
                svg.Descendants(SVG + "polyline").Select(p => (string)p.Attribute("points")));
            // The rects beside the first polyline carry its values as titles: 400 - 280 = 120, 400
            // - 200 = 200, and so on, with 0 for the closing point on the axis.
            Assert.Equal(new[] { "120", "200", "160", "240", "0" }, svg.Descendants(SVG + "polyline").First().Parent.Elements(SVG + "rect").Select(r => (string)r.Attribute("title")));
            // A legend box in each polyline's stroke colour, named after the table's columns.
            Assert.Equal(new[] { "Q1", "Q2", "Q3", "Q4" }, svg.Elements(SVG + "text").Select(t => t.Value));
            Assert.Equal(new[] { "#ff0000", "#008000", "#0000ff", "#ffa500" }, svg.Elements(SVG + "rect").Select(r => (string)r.Attribute("fill")));

            // the same chart drawn again is drawn alike
            Chart chart = Parsing.Parse(DEFINITION, new Context());
            // The same parsed chart is rendered twice and compared as strings, so nothing left
            // over from the first render may change the second.
            Assert.Equal(GeneratorTests.RenderSvg(chart).ToString(), GeneratorTests.RenderSvg(chart).ToString());
        }

        // The definition with other shapes, drawn from rows of numbers (columns A, B, …).
        private static XElement Render(string shapes, params double[][] rows)
        {
            XElement definition = XElement.Load(DEFINITION);
            XElement script = definition.Descendants().Single(e => e.Name.LocalName == "script");
            // Makes one double column per cell of the first row, named 'A' plus the cell's index,
            // then one row element per array with a cell per value. The rows array therefore must
            // not be empty.
            script.ReplaceNodes(rows[0].Select((v, c) => new XElement(script.Name.Namespace + "column", new XAttribute("name", (char)('A' + c)), new XAttribute("type", "double"))),
                rows.Select(r => new XElement(script.Name.Namespace + "row", r.Select(v => new XElement(script.Name.Namespace + "cell", v)))));
            // The markup is parsed inside a shapes element in the free-form namespace, so the
            // unprefixed shapes take that namespace.
            definition.Descendants(FREEFORM + "shapes").Single().ReplaceNodes(XElement.Parse("<shapes xmlns='" + FREEFORM + "'>" + shapes + "</shapes>").Elements());
            return GeneratorTests.RenderSvg(Parsing.Parse(definition, new Context()));
        }

        [Fact]
        public void FreeFormChartKeepsEachShapeOnItsPlaceOverSeveralRows()
        {
            // Every row sets the rectangles' heights above their y (400) and the circle's value above its cy (400): the last row stays.
            XElement svg = Render("<axis x1='60' y1='400' x2='600' y2='400'/><rectangle x='100' y='400' width='40' height='0' fill='Red'/>" +
                "<rectangle x='200' y='400' width='40' height='0' fill='Blue'/><axis x1='60' y1='60' x2='60' y2='400'/><circle cx='400' cy='400' radius='10' fill='Green'/>",
                new double[] { 120, 200, 100 }, new double[] { 150, 80, 50 });

            XElement[] bars = svg.Elements(SVG + "g").Elements(SVG + "rect").ToArray();
            // The last row {150, 80, 50} gives heights 150 and 80, y 400 - 150 = 250 and 400 - 80
            // = 320, and circle cy 400 - 50 = 350.
            Assert.Equal(new[] { "150", "80" }, bars.Select(r => (string)r.Attribute("height")));
            Assert.Equal(new[] { "250", "320" }, bars.Select(r => (string)r.Attribute("y")));
            Assert.Equal("350", (string)svg.Descendants(SVG + "circle").Single().Attribute("cy"));
        }

        [Fact]
        public void FreeFormChartReadsDecimalPointsInAnyCulture()
        {
            XElement svg = null;
            // de-DE writes decimals with a comma, while the points here use '.' for decimals and
            // ',' between x and y, so parsing must not follow the current culture.
            GeneratorTests.InCulture("de-DE", () => svg = Render("<axis x1='60' y1='400' x2='600' y2='400'/><polyline points='120.5,0  260.25,0' stroke='Red'/><polygon points='300.5,100.25  350,150.75 400.5,100' fill='Green'/>",
                new double[] { 100, 200 }));
            // The two points rise 100 and 200 above the axis at y 400 (giving y 300 and 200), then
            // the last x drops back to 400.
            Assert.Equal("120.5 300 260.25 200 260.25 400", (string)svg.Descendants(SVG + "polyline").Single().Attribute("points"));
            Assert.Equal("300.5 100.25 350 150.75 400.5 100", (string)svg.Descendants(SVG + "polygon").Single().Attribute("points"));
        }

        [Fact]
        public void FreeFormChartSlicesShowTheirShareOfTheCircle()
        {
            XElement svg = Render("<slice cx='320' cy='240' radius='100' startangle='0' endangle='0' fill='Red'/><slice cx='320' cy='240' radius='100' startangle='0' endangle='360' fill='Blue'/>",
                new double[] { 25, 75 });
            // Titles show each value's share of the total 25 + 75, whatever angles the markup
            // gives.
            Assert.Equal(new[] { "25%", "75%" }, svg.Descendants(SVG + "path").Select(p => (string)p.Attribute("title")));
        }

        [Fact]
        public void FreeFormChartNamesItsLegendsAfterTheTableOfEachDrawing()
        {
            XElement definition = XElement.Load(DEFINITION);
            // Swaps the polylines for one rectangle fed by the table's single column, so exactly
            // one legend text is drawn.
            definition.Descendants(FREEFORM + "polyline").Remove();
            definition.Descendants(FREEFORM + "shapes").Single().Add(new XElement(FREEFORM + "rectangle", new XAttribute("x", 100), new XAttribute("y", 400), new XAttribute("width", 40), new XAttribute("height", 0)));
            Chart chart = Parsing.Parse(definition, new Context());
            // Sets the chart's data to a one-row table whose only column is named by the argument,
            // and returns the single top-level text.
            Func<string, string> legend = column =>
            {
                var table = new DataTable();
                table.Columns.Add(column, typeof(double));
                table.Rows.Add(120.0);
                chart.DataProvider = new InstanceValueProvider(table);
                return GeneratorTests.RenderSvg(chart).Elements(SVG + "text").Single().Value;
            };
            // Both renders use the same parsed chart, so the legend name must come from the data
            // given at render time.
            Assert.Equal("Visitors", legend("Visitors"));
            Assert.Equal("Sales", legend("Sales"));
        }

        [Fact]
        public void FreeFormShapesKeepTheirColoursWhenWrittenAndReadAgain()
        {
            Line line = new Line(), lineAgain = new Line();
            line.ParseFromXml(XElement.Parse("<line x1='0' y1='0' x2='10' y2='10' stroke='Red'/>"));
            lineAgain.ParseFromXml(line.UnparseToXml());
            Rectangle rect = new Rectangle(), rectAgain = new Rectangle();
            rect.ParseFromXml(XElement.Parse("<rectangle x='0' y='0' width='10' height='10' stroke='Green' fill='Blue'/>"));
            rectAgain.ParseFromXml(rect.UnparseToXml());
            // Colour names must survive UnparseToXml followed by ParseFromXml, for a line's stroke
            // and a rectangle's stroke and fill.
            Assert.Equal(new[] { "Red", "Green", "Blue" }, new[] { lineAgain.GetStroke().Name, rectAgain.GetStroke().Name, rectAgain.GetFill().Name });
        }

        [Fact]
        public void FreeFormChartReadsOnlyItsShapes()
        {
            XElement definition = XElement.Load(DEFINITION);
            definition.Descendants(FREEFORM + "shapes").Single().Add(new XElement(FREEFORM + "star"));
            // A "star" element in the free-form namespace fails with a message ending "star
            // Unknown".
            Assert.EndsWith("star Unknown", Assert.ThrowsAny<Exception>(() => Parsing.Parse(definition, new Context())).Message);

            // Assigning the plain string "shapes" as the name drops the namespace, and parsing
            // then fails with "expected element".
            definition.Descendants(FREEFORM + "shapes").Single().Name = "shapes";
            Assert.StartsWith("expected element", Assert.ThrowsAny<Exception>(() => Parsing.Parse(definition, new Context())).Message);
        }
    }
}
