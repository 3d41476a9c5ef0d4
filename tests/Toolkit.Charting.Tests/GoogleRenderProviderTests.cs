/*
 * Tests the Google render providers through the whole chart pipeline. A chart definition file
 * holding options, a value data provider with a table, and a Google render provider class is
 * written to disk. Generator.GenerateHTMLFromUrl then turns that file into HTML. The assertions
 * cover the sized chart element, the loader and inline scripts, escaped string literals, a new
 * element id on each generation, the package and class chosen for each chart kind, and the errors
 * for non-table data and non-HTML mime types.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Toolkit.Charting.Engines;
using Toolkit.Charting.Model;
using Toolkit.Charting.Providers.Render;
using Toolkit.Core.CodeGen;
using Xunit;

namespace Toolkit.Charting.Tests
{
    public class GoogleRenderProviderTests
    {
        #region Helpers

        /// <summary>
        /// Sales table in the runtime value XML format. The second column's label and one region
        /// name contain apostrophes, which exercises the script escaping, and 95 is a float written
        /// without a decimal part.
        /// </summary>
        private const string SALES =
            "<table xmlns='http://www.vendor.example/toolkit/runtime/values'>" +
            "  <col name='region' label='Region' type='string'/><col name='sales' label=\"Sales '24\" type='float'/>" +
            "  <row><string>North</string><float>120.5</float></row>" +
            "  <row><string>O'Neil</string><float>95</float></row>" +
            "  <row><string>South</string><float>140</float></row>" +
            "</table>";

        /// <summary>
        /// Returns the path of a definition whose data provider holds value and whose render
        /// provider is the named class, so the same value can be drawn by several chart kinds.
        /// </summary>
        private static string WriteDefinition(string value, string renderClass)
        {
            return ChartDefinitionTests.WriteTemp(
                "<chart xmlns='http://www.vendor.example/toolkit/charting'>" +
                "  <options>" +
                "    <option name='title' value=\"Children's sales\"/>" +
                "    <option name='legend' value=\"{position: 'bottom'}\"/>" +
                "  </options>" +
                $"  <provider-data class='Toolkit.Charting.Providers.Data.AValueProvider'>{value}</provider-data>" +
                $"  <provider-render class='Toolkit.Charting.Providers.Render.{renderClass}'/>" +
                "</chart>");
        }

        #endregion

        [Fact]
        public void ColumnChartDefinitionGeneratesTheGoogleChartHtml()
        {
            var options = new RenderOptions();
            string definition = WriteDefinition(SALES, "GoogleColumnChart");
            // The definition gives no size, so the element's width and height in the output come
            // from the default RenderOptions.
            string html = Generator.GenerateHTMLFromUrl(definition, options, new Context());

            // Each chart has its own element and drawing function, so that several can share a page.
            string id = Regex.Match(html, "<div id=\"(google_chart_[0-9a-f]{32})\"").Groups[1].Value;
            Assert.Contains($"<div id=\"{id}\"style=\"width:{options.Width}px; height:{options.Height}px;\"></div>", html);
            // Generating again from the same file must produce a different id, so the first id
            // never appears in the second output.
            Assert.DoesNotContain(id, Generator.GenerateHTMLFromUrl(definition, options, new Context()));
            Assert.Contains("<script type=\"text/javascript\" src=\"https://www.google.com/jsapi\"></script>", html);
            Assert.Contains("<script type=\"text/javascript\">google.load('visualization', '1', {packages:['corechart']});", html);
            Assert.Contains($"google.setOnLoadCallback(drawChart_{id});", html);
            Assert.Contains($"function drawChart_{id}() {{", html);
            Assert.Contains("var options = {title:'Children\\'s sales', legend:{position: 'bottom'}};", html);
            // The float 95 is written as 95 with no decimal part, and both apostrophes are escaped
            // as \'.
            Assert.Contains("arrayToDataTable([['Region', 'Sales \\'24'],['North', 120.5], ['O\\'Neil', 95], ['South', 140]])", html);
            Assert.Contains($"new google.visualization.ColumnChart(document.getElementById('{id}'));", html);
        }

        [Fact]
        public void TableAndTreeMapChartsLoadTheirOwnPackageAndClass()
        {
            string table = Generator.GenerateHTMLFromUrl(WriteDefinition(SALES, "GoogleTableChart"), new RenderOptions(), new Context());
            Assert.Contains("{packages:['table']}", table);
            Assert.Contains("new google.visualization.Table(", table);

            string treeMap = Generator.GenerateHTMLFromUrl(WriteDefinition(SALES, "GoogleTreeMapChart"), new RenderOptions(), new Context());
            Assert.Contains("{packages:['treemap']}", treeMap);
            Assert.Contains("new google.visualization.TreeMap(", treeMap);
        }

        [Fact]
        public void ValueThatIsNotATableAndMimeTypeOtherThanHtmlAreErrors()
        {
            string list = WriteDefinition("<list xmlns='http://www.vendor.example/toolkit/runtime/values'><int>1</int></list>", "GoogleColumnChart");
            Exception notTable = Assert.Throws<Exception>(() => Generator.GenerateHTMLFromUrl(list, new RenderOptions(), new Context()));
            Assert.Contains("requires a valid table value", notTable.Message);

            string table = WriteDefinition(SALES, "GoogleColumnChart");
            // The valid table is reused here so that the image/png mime type alone causes the
            // error.
            Exception notHtml = Assert.Throws<Exception>(() => Generator.GenerateHTMLFromUrl(table, new RenderOptions { MimeType = "image/png" }, new Context()));
            Assert.Contains("does not support mime type", notHtml.Message);
        }

        [Fact]
        public void AvailableOptionsHoldTheChartsOwnOptions()
        {
            // The pie chart's list holds its own options, such as is3D and pieSliceText, alongside
            // common ones such as title.
            string[] names = new GooglePieChart().GetAvailableOptions().Select(o => o.Name).ToArray();

            Assert.Contains("is3D", names);
            Assert.Contains("pieSliceText", names);
            Assert.Contains("title", names);
        }
    }
}
