/*
 * Tests the Google chart operators. Each operator reads a width, a height and chart options from
 * XML, then turns one input table into a single HTML fragment on each Execute call. Every test
 * builds its chart through ParseChart, adds input and runs Execute. It then checks the fragment's
 * markup and its two web resources: a loader script file and an inline drawing script. The inline
 * script is checked for escaped string literals, for the package and visualization class of each
 * chart kind, and for an element id that is new on each run.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Toolkit.Charting.Operators;
using Toolkit.Core.CodeGen;
using Toolkit.DAL.Sets;
using Toolkit.Resources;
using Xunit;

namespace Toolkit.Charting.Tests
{
    public class GoogleOperatorTests
    {
        #region Helpers

        /// <summary>
        /// Every chart kind is parsed from the same column-chart XML. This gives 500 by 300 pixels
        /// and two options: a title that contains an apostrophe, and a legend given as a raw script
        /// object.
        /// </summary>
        private static T ParseChart<T>() where T : AGoogleChart, new()
        {
            T chart = new T();
            chart.ParseFromXml(XElement.Parse(
                "<GoogleColumnChart xmlns=\"http://www.vendor.example/toolkit/charting/operators\">" +
                "  <Width>500</Width>" +
                "  <Height>300</Height>" +
                "  <Options>" +
                "    <Option name=\"title\" value=\"Children's sales\"/>" +
                "    <Option name=\"legend\" value=\"{position: 'bottom'}\"/>" +
                "  </Options>" +
                "</GoogleColumnChart>"));
            return chart;
        }

        #endregion

        [Fact]
        public void ColumnChartTurnsItsInputTableIntoAFragment()
        {
            Table table = new Table();
            table.Header.Add(new TableColumn("Month"));
            table.Header.Add(new TableColumn("Sales '24"));
            table.Rows.Add(new TableRow { "Jan", 120.5 });
            table.Rows.Add(new TableRow { "O'Neil\\Feb", 95 });
            table.Rows.Add(new TableRow { "Mar", 140 });

            GoogleColumnChart chart = ParseChart<GoogleColumnChart>();
            chart.Input.Add(table);
            // Running under the de-DE culture, where the decimal separator is a comma, checks that
            // 120.5 is still written as 120.5 in the generated script.
            GeneratorTests.InCulture("de-DE", chart.Execute);

            WebFragment frag = Assert.IsType<WebFragment>(Assert.Single(chart.Output));
            Assert.Equal("text/html", frag.MimeType);
            Assert.Contains("width:500px; height:300px;", (string)frag.Value);

            Assert.Equal(2, frag.Resources.Count);
            WebResource loader = frag.Resources[0];
            Assert.Equal(SourceType.FILE, loader.Source);
            Assert.Equal("<script type=\"text/javascript\" src=\"https://www.google.com/jsapi\"></script>", loader.GenerateHTML());

            WebResource code = frag.Resources[1];
            Assert.Equal(SourceType.INLINE, code.Source);
            Assert.Contains("packages:['corechart']", code.Value);
            Assert.Contains("var options = {title:'Children\\'s sales', legend:{position: 'bottom'}};", code.Value);
            // Strings are quoted with single quotes, so an apostrophe becomes \' and a backslash
            // becomes \\. Numbers stay unquoted, and the legend option's value is inserted without
            // any quoting.
            Assert.Contains("arrayToDataTable([['Month', 'Sales \\'24'],['Jan', 120.5], ['O\\'Neil\\\\Feb', 95], ['Mar', 140]])", code.Value);

            // Each chart has its own element and drawing function, so that several can share a page.
            string id = Regex.Match((string)frag.Value, "^<div id=\"(google_chart_[0-9a-f]{32})\"").Groups[1].Value;
            Assert.Contains($"google.setOnLoadCallback(drawChart_{id});", code.Value);
            Assert.Contains($"function drawChart_{id}() {{", code.Value);
            Assert.Contains($"new google.visualization.ColumnChart(document.getElementById('{id}'));", code.Value);
            // A second run appends a second fragment to Output instead of replacing the first, and
            // that fragment must carry a different id.
            chart.Execute();
            Assert.DoesNotContain(id, (string)((WebFragment)chart.Output[1]).Value);
        }

        [Fact]
        public void TableAndTreeMapChartsLoadTheirOwnPackageAndClass()
        {
            Func<AGoogleChart, string> code = chart =>
            {
                Table table = new Table();
                table.Header.Add(new TableColumn("Region"));
                chart.Input.Add(table);
                chart.Execute();
                // Index 1 is the inline drawing script. A table with one column and no rows is
                // enough to produce it.
                return ((WebFragment)chart.Output[0]).Resources[1].Value;
            };
            string table = code(ParseChart<GoogleTableChart>());
            Assert.Contains("packages:['table']", table);
            Assert.Contains("new google.visualization.Table(", table);

            string treeMap = code(ParseChart<GoogleTreeMapChart>());
            Assert.Contains("packages:['treemap']", treeMap);
            Assert.Contains("new google.visualization.TreeMap(", treeMap);
        }

        [Fact]
        public void InputThatIsNotATableIsAnError()
        {
            GoogleColumnChart chart = ParseChart<GoogleColumnChart>();
            chart.Input.Add("Jan,120");

            // Add accepts the string without complaint. The failure comes only from Execute, and
            // its message names the expected table type.
            Exception e = Assert.Throws<Exception>(() => chart.Execute());
            Assert.Contains("Toolkit.DAL.Sets.Table", e.Message);
        }
    }
}
