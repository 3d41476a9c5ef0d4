using System;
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

        private static GoogleColumnChart ParseColumnChart()
        {
            GoogleColumnChart chart = new GoogleColumnChart();
            chart.ParseFromXml(XElement.Parse(
                "<GoogleColumnChart xmlns=\"http://www.vendor.example/toolkit/charting/operators\">" +
                "  <Width>500</Width>" +
                "  <Height>300</Height>" +
                "  <Options>" +
                "    <Option name=\"title\" value=\"Sales\"/>" +
                "    <Option name=\"legend\" value=\"{position: 'bottom'}\"/>" +
                "  </Options>" +
                "</GoogleColumnChart>"));
            return chart;
        }

        #endregion

        // J25
        [Fact]
        public void ColumnChartTurnsItsInputTableIntoAFragment()
        {
            Table table = new Table();
            table.Header.Add(new TableColumn("Month"));
            table.Header.Add(new TableColumn("Sales"));
            table.Rows.Add(new TableRow { "Jan", 120 });
            table.Rows.Add(new TableRow { "Feb", 95 });
            table.Rows.Add(new TableRow { "Mar", 140 });

            GoogleColumnChart chart = ParseColumnChart();
            chart.Input.Add(table);
            chart.Execute();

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
            Assert.Contains("var options = {title:'Sales', legend:{position: 'bottom'}};", code.Value);
            Assert.Contains("arrayToDataTable([['Month', 'Sales'],['Jan', 120], ['Feb', 95], ['Mar', 140]])", code.Value);
            Assert.Contains("new google.visualization.ColumnChart(", code.Value);
        }

        [Fact]
        public void InputThatIsNotATableIsAnError()
        {
            GoogleColumnChart chart = ParseColumnChart();
            chart.Input.Add("Jan,120");

            Exception e = Assert.Throws<Exception>(() => chart.Execute());
            Assert.Contains("Toolkit.DAL.Sets.Table", e.Message);
        }
    }
}
