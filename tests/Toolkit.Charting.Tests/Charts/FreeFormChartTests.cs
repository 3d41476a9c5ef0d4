using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Toolkit.Charting.Engines;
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
        public void J23_FreeFormChartBindsEachRowToItsPolylineAboveTheAxis()
        {
            XElement svg = XElement.Parse((string)GeneratorTests.Render(DEFINITION, "image/svg+xml").Value);

            Assert.Equal(2, svg.Elements(SVG + "g").Count(g => g.Element(SVG + "line") != null));
            // Row k sets the heights of polyline k above the last axis (y = 400), which then drops to the axis.
            Assert.Equal(new[] { "120 280 260 200 400 240 540 160 540 400", "120 340 260 310 400 250 540 270 540 400", "120 200 260 140 400 100 540 120 540 400", "120 370 260 350 400 360 540 320 540 400" },
                svg.Descendants(SVG + "polyline").Select(p => (string)p.Attribute("points")));
            Assert.Equal(new[] { "120", "200", "160", "240", "0" }, svg.Descendants(SVG + "polyline").First().Parent.Elements(SVG + "rect").Select(r => (string)r.Attribute("title")));
            // A legend box in each polyline's stroke colour, named after the table's columns.
            Assert.Equal(new[] { "Q1", "Q2", "Q3", "Q4" }, svg.Elements(SVG + "text").Select(t => t.Value));
            Assert.Equal(new[] { "#ff0000", "#008000", "#0000ff", "#ffa500" }, svg.Elements(SVG + "rect").Select(r => (string)r.Attribute("fill")));
        }

        [Fact]
        public void FreeFormChartReadsOnlyItsShapes()
        {
            XElement definition = XElement.Load(DEFINITION);
            definition.Descendants(FREEFORM + "shapes").Single().Add(new XElement(FREEFORM + "star"));
            Assert.EndsWith("star Unknown", Assert.ThrowsAny<Exception>(() => Parsing.Parse(definition, new Context())).Message);

            definition.Descendants(FREEFORM + "shapes").Single().Name = "shapes";
            Assert.StartsWith("expected element", Assert.ThrowsAny<Exception>(() => Parsing.Parse(definition, new Context())).Message);
        }
    }
}
