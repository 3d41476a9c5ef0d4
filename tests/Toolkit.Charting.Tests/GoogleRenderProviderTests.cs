using System;
using System.Linq;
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

        private const string SALES =
            "<table xmlns='http://www.vendor.example/toolkit/runtime/values'>" +
            "  <col name='region' label='Region' type='string'/><col name='sales' label='Sales' type='float'/>" +
            "  <row><string>North</string><float>120.5</float></row>" +
            "  <row><string>O'Neil</string><float>95</float></row>" +
            "  <row><string>South</string><float>140</float></row>" +
            "</table>";

        private static string WriteDefinition(string value, string renderClass)
        {
            return ChartDefinitionTests.WriteTemp(
                "<chart xmlns='http://www.vendor.example/toolkit/charting'>" +
                "  <options>" +
                "    <option name='title' value='Sales by region'/>" +
                "    <option name='legend' value=\"{position: 'bottom'}\"/>" +
                "  </options>" +
                $"  <provider-data class='Toolkit.Charting.Providers.Data.AValueProvider'>{value}</provider-data>" +
                $"  <provider-render class='Toolkit.Charting.Providers.Render.{renderClass}'/>" +
                "</chart>");
        }

        #endregion

        // J24
        [Fact]
        public void ColumnChartDefinitionGeneratesTheGoogleChartHtml()
        {
            var options = new RenderOptions();
            string html = Generator.GenerateHTMLFromUrl(WriteDefinition(SALES, "GoogleColumnChart"), options, new Context());

            Assert.Contains($"<div id=\"google_chart\"style=\"width:{options.Width}px; height:{options.Height}px;\"></div>", html);
            Assert.Contains("<script type=\"text/javascript\" src=\"https://www.google.com/jsapi\"></script>", html);
            Assert.Contains("<script type=\"text/javascript\">google.load('visualization', '1', {packages:['corechart']});", html);
            Assert.Contains("var options = {title:'Sales by region', legend:{position: 'bottom'}};", html);
            Assert.Contains("arrayToDataTable([['Region', 'Sales'],['North', 120.5], ['O\\'Neil', 95], ['South', 140]])", html);
            Assert.Contains("new google.visualization.ColumnChart(document.getElementById('google_chart'));", html);
        }

        [Fact]
        public void ValueThatIsNotATableAndMimeTypeOtherThanHtmlAreErrors()
        {
            string list = WriteDefinition("<list xmlns='http://www.vendor.example/toolkit/runtime/values'><int>1</int></list>", "GoogleColumnChart");
            Exception notTable = Assert.Throws<Exception>(() => Generator.GenerateHTMLFromUrl(list, new RenderOptions(), new Context()));
            Assert.Contains("requires a valid table value", notTable.Message);

            string table = WriteDefinition(SALES, "GoogleColumnChart");
            Exception notHtml = Assert.Throws<Exception>(() => Generator.GenerateHTMLFromUrl(table, new RenderOptions { MimeType = "image/png" }, new Context()));
            Assert.Contains("does not support mime type", notHtml.Message);
        }

        [Fact]
        public void AvailableOptionsHoldTheChartsOwnOptions()
        {
            string[] names = new GooglePieChart().GetAvailableOptions().Select(o => o.Name).ToArray();

            Assert.Contains("is3D", names);
            Assert.Contains("pieSliceText", names);
            Assert.Contains("title", names);
        }
    }
}
