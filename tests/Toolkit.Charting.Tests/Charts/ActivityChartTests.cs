/*
 * Tests the activity chart drawn from Data/activity-chart.xml. They check its texts, and its
 * shapes with their fill colours, when one item becomes a macro-activity, that the output is the
 * same on every render, that the list can be reordered or emptied, and the error for data that is
 * not a list.
 */
using System;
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
    public class ActivityChartTests
    {
        private static readonly XNamespace SVG = GeneratorTests.SVG;
        /// <summary>
        /// The definition is read from a Data folder beside the test assembly.
        /// </summary>
        private static readonly string DEFINITION = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "activity-chart.xml");

        [Fact]
        public void ActivityChartDrawsTheListOfActivitiesAndFlows()
        {
            XElement svg = XElement.Parse((string)GeneratorTests.Render(DEFINITION, "image/svg+xml").Value);

            // Texts come in document order: the title, the activity's text, the decision's two
            // flow labels, then the decision's own text.
            Assert.Equal(new[] { "Order flow", "Take order", "yes", "no", "Paid?" }, svg.Descendants(SVG + "text").Select(t => t.Value));
            // Single fails the test unless exactly one top-level group has the id "viewport"; it
            // holds the drawn items.
            XElement viewport = svg.Elements(SVG + "g").Single(g => (string)g.Attribute("id") == "viewport");
            // start, activity, decision, finish (outer and inner circle), each filled with its item's colour
            Assert.Equal(new[] { "circle:#29335c", "rect:#669bbc", "path:#f3a712", "circle:#29335c", "circle:#e4572e" },
                viewport.Descendants().Where(e => (string)e.Attribute("class") == "activity").Select(e => e.Name.LocalName + ":" + (string)e.Attribute("fill")));
            // the two flows of the list, then the decision's yes and no flows
            Assert.Equal(2, viewport.Elements(SVG + "path").Count());
            // The yes label is green and the no label is red, written as hex colours.
            Assert.Equal(new[] { "#008000", "#ff0000" }, viewport.Descendants(SVG + "text").Where(t => t.Value == "yes" || t.Value == "no").Select(t => (string)t.Attribute("fill")));
        }

        [Fact]
        public void ActivityChartWritesAMacroActivityText()
        {
            var context = new Context();
            XElement definition = XElement.Load(DEFINITION);
            // Single needs exactly one element whose whole text is "activity"; renaming it to
            // "macroactivity" changes how that item is drawn.
            definition.Descendants().Single(e => e.Value == "activity").Value = "macroactivity";
            XElement svg = XElement.Parse((string)Generator.Generate(Parsing.Parse(definition, context), new RenderOptions() { MimeType = "image/svg+xml" }, context).Value);

            // the macro-activity's frame holds the activity's box and its text, written as an activity's is
            XElement text = svg.Descendants(SVG + "text").Single(t => t.Value == "Take order");
            // The text's parent group sits in a frame whose children are the box and then that
            // group.
            Assert.Equal(new[] { "rect", "g" }, text.Parent.Parent.Elements().Select(e => e.Name.LocalName));
            Assert.Equal("#ffffff", (string)text.Attribute("fill"));
        }

        [Fact]
        public void ActivityChartDrawsTheSameChartAlikeEachTime()
        {
            Chart chart = Parsing.Parse(DEFINITION, new Context());
            // Two renders of one parsed chart give the same string, so rendering keeps no state
            // that changes the output.
            Assert.Equal(GeneratorTests.RenderSvg(chart).ToString(), GeneratorTests.RenderSvg(chart).ToString());
        }

        [Fact]
        public void ActivityChartDrawsAListInAnyOrderOrEmpty()
        {
            Chart chart = Parsing.Parse(DEFINITION, new Context());
            Func<int> drawn = () => GeneratorTests.RenderSvg(chart).Elements(SVG + "g").Single(g => (string)g.Attribute("id") == "viewport").Elements().Count();
            // The data provider holds its list as a mutable value, so editing it here changes what
            // the next render draws without parsing again.
            VList list = (VList)((AValueProvider)chart.DataProvider).Value;
            // Moving the first item to the end still draws six viewport children, so the drawing
            // does not depend on list order.
            list.Value.Add(list.Value[0]);
            list.Value.RemoveAt(0);
            Assert.Equal(6, drawn());
            ((AValueProvider)chart.DataProvider).Value = new VList();
            // An empty list draws an empty viewport instead of throwing.
            Assert.Equal(0, drawn());
        }

        [Fact]
        public void ActivityChartNeedsAList()
        {
            var context = new Context();
            Chart chart = Parsing.Parse(DEFINITION, context);
            ((AValueProvider)chart.DataProvider).Value = new VTable();
            // The message is compared exactly, so any change to its wording breaks this test.
            Assert.Equal("data must be a list", Assert.ThrowsAny<Exception>(() => Generator.Generate(chart, new RenderOptions() { MimeType = "image/svg+xml" }, context)).Message);
        }
    }
}
