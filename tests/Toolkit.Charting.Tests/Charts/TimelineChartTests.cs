/*
 * Checks the timeline chart's SVG: one box per event in date order, the box's date and text, a
 * shared fill, and boxes that alternate sides of the line. Another test sets a VList of VObjects
 * on the definition's AValueProvider to check two events on one date and the wrapping of a word
 * wider than its box. The last test checks the errors for data that is neither a table nor a list,
 * and for an object without a text entry.
 */
using System;
using System.Collections.Generic;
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
    public class TimelineChartTests
    {
        private static readonly XNamespace SVG = GeneratorTests.SVG;
        private static readonly string DEFINITION = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "timeline-chart.xml");

        [Fact]
        public void TimelineChartDrawsOneBoxPerEventInDateOrderAlongTheLine()
        {
            XElement svg = XElement.Parse((string)GeneratorTests.Render(DEFINITION, "image/svg+xml").Value);

            Assert.Equal("Project plan", svg.Elements(SVG + "g").Single(g => (string)g.Attribute("id") == "Title").Value);
            XElement viewport = svg.Elements(SVG + "g").Single(g => (string)g.Attribute("id") == "viewport");
            // lineY is the y of the viewport's first line, the time line.
            float lineY = (float)viewport.Element(SVG + "line").Attribute("y1");
            XElement[] events = viewport.Elements(SVG + "g").Where(g => (string)g.Attribute("class") == "group").ToArray();

            // The last text of each event holds its wrapped lines as separate text nodes, so
            // joining them with spaces rebuilds the full label.
            Assert.Equal(new[] { "Kickoff", "Beta release to testers", "Tests", "Launch", "Review" }, events.Select(e => string.Join(" ", e.Descendants(SVG + "text").Last().DescendantNodes().OfType<XText>().Select(t => t.Value))));
            // The first text is the date, written in the current culture's short date format
            // ("d").
            Assert.Equal(new[] { new DateTime(2024, 1, 15), new DateTime(2024, 3, 1), new DateTime(2024, 5, 10), new DateTime(2024, 6, 30), new DateTime(2024, 9, 1) }.Select(d => d.ToString("d")), events.Select(e => e.Descendants(SVG + "text").First().Value));
            Assert.All(events, e => Assert.Equal("#f3a712", (string)e.Descendants(SVG + "rect").Single().Attribute("fill")));
            // In SVG, a larger y is lower, so the boxes go below, above, below, above, below the
            // line.
            Assert.Equal(new[] { true, false, true, false, true }, events.Select(e => (float)e.Descendants(SVG + "rect").Single().Attribute("y") > lineY));
        }

        [Fact]
        public void TimelineChartDrawsEventsOfOneDateAndBreaksAWordWiderThanItsBox()
        {
            var context = new Context();
            Chart chart = Parsing.Parse(DEFINITION, context);
            var list = new VList();
            foreach (string text in new[] { "Kickoff", "Internationalisation-readiness review" })
            {
                var item = new VObject();
                // Each item carries its date under "data" and its label under "text".
                item.Value.Add("data", new VDate(new DateTime(2024, 1, 15)));
                item.Value.Add("text", AValue.String(text));
                list.Value.Add(item);
            }
            ((AValueProvider)chart.DataProvider).Value = list;
            XElement svg = XElement.Parse((string)Generator.Generate(chart, new RenderOptions() { MimeType = "image/svg+xml" }, context).Value);

            string[][] lines = svg.Descendants(SVG + "g").Where(g => (string)g.Attribute("class") == "group").Select(e => e.Descendants(SVG + "text").Last().DescendantNodes().OfType<XText>().Select(t => t.Value).ToArray()).ToArray();
            // Both events share one date but each gets its own box.
            Assert.Equal(new[] { "Kickoff" }, lines[0]);
            // The long word is cut at the box's width, and the rest joins the next line.
            Assert.Equal(new[] { "Internationalisation-readines", "s review" }, lines[1]);
        }

        [Fact]
        public void TimelineChartNeedsAListOfObjectsWithDataAndText()
        {
            Func<AValue, object> render = value =>
            {
                var context = new Context();
                Chart chart = Parsing.Parse(DEFINITION, context);
                ((AValueProvider)chart.DataProvider).Value = value;
                return Generator.Generate(chart, new RenderOptions() { MimeType = "image/svg+xml" }, context);
            };
            // A plain string is neither a table nor a list, so it is refused with this message.
            Assert.Equal("data must be a table or a list for timeline", Assert.ThrowsAny<Exception>(() => render(AValue.String("2024-01-15 Kickoff"))).Message);

            var list = new VList();
            list.Value.Add(new VObject());
            list.Value.OfType<VObject>().Single().Value.Add("data", new VDate(new DateTime(2024, 1, 15)));
            // The object has "data" but no "text", and the lookup of the text entry throws
            // KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => render(list));
        }
    }
}
