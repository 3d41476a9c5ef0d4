/*
 * Tests the chart data providers and the runtime values they produce. Each provider is obtained by
 * writing a chart definition into a temporary folder and parsing it, after which ComputeData
 * yields a value such as a table or a list. The value provider reads literal value XML, the data
 * source provider maps the items of an XML document onto typed table columns, and the script
 * provider returns its program's result. The remaining tests cover the parsing, printing, XML
 * round trip and conversion of single values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Toolkit.Charting.Engines;
using Toolkit.Charting.Model;
using Toolkit.Charting.Providers;
using Toolkit.Charting.Providers.Data;
using Toolkit.Core.CodeGen;
using Toolkit.Runtime.Engines;
using Toolkit.Runtime.Values;
using Xunit;

namespace Toolkit.Charting.Tests
{
    public class RuntimeDataProviderTests : IDisposable
    {
        private const string VALUES_NS = "http://www.vendor.example/toolkit/runtime/values";
        private const string DATA_NS = "http://www.chartmaker.example/toolkit/charting/providers/data";

        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own folder, which
        /// Dispose deletes together with its contents.
        /// </summary>
        private readonly string _Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public RuntimeDataProviderTests()
        {
            Directory.CreateDirectory(_Folder);
        }

        public void Dispose()
        {
            Directory.Delete(_Folder, true);
        }

        private string Write(string name, string content)
        {
            string path = Path.Combine(_Folder, name);
            File.WriteAllText(path, content);
            return path;
        }

        private IChartDataProvider ParseDataProvider(string providerClass, string providerXml)
        {
            // Every call writes to the same chart.xml and overwrites the previous definition. Only
            // the data provider of the parsed chart is returned.
            string path = Write("chart.xml",
                "<chart xmlns='http://www.vendor.example/toolkit/charting'>" +
                $"  <provider-data class='Toolkit.Charting.Providers.Data.{providerClass}'>{providerXml}</provider-data>" +
                "  <provider-render class='Toolkit.Charting.Providers.Render.BarChart'/>" +
                "</chart>");
            return Parsing.Parse(path, new Context()).DataProvider;
        }

        private static bool SameValue(AValue a, AValue b)
        {
            // Two values count as equal when their XML forms are deeply equal, which covers nested
            // lists, objects and tables alike.
            return XNode.DeepEquals(ValueXmlUnparser.Run(a), ValueXmlUnparser.Run(b));
        }

        [Fact]
        public void ValueProviderReadsATableAndAListOfObjectsAndRoundTrips()
        {
            var table = ParseDataProvider("AValueProvider",
                $"<table xmlns='{VALUES_NS}'>" +
                "  <col name='region' label='Region' type='string'/><col name='units' type='int'/>" +
                "  <col name='amount' label='Amount' type='float'/><col name='since' label='Since' type='date'/>" +
                "  <row><string>North</string><int>12</int><float>1.5</float><date>2024-01-15</date></row>" +
                "  <row><string>O'Neil</string><int>-3</int><float>10</float><undef/></row>" +
                "</table>");
            var list = ParseDataProvider("AValueProvider",
                $"<list xmlns='{VALUES_NS}'>" +
                "  <object><string name='type'>start</string><float name='x'>10.5</float><int name='radius'>4</int></object>" +
                "  <object><string name='type'>activity</string><list name='tags'><string>a</string></list></object>" +
                "</list>");

            VTable t = Assert.IsType<VTable>(table.ComputeData(new Context()));
            // A column without a label, such as units, takes its name as its label.
            Assert.Equal(new[] { "Region", "units", "Amount", "Since" }, t.Header.Select(c => c.Label));
            // The printed date uses a zero-based month, so January is written as 0, and the undef
            // cell prints as null.
            Assert.Equal("[['Region', 'units', 'Amount', 'Since'], ['North', 12, 1.5, new Date(2024, 0, 15, 0, 0, 0)], ['O\\'Neil', -3, 10, null]]", t.ToString());
            // The float 10 keeps its VFloat type even though it prints without a decimal part.
            Assert.IsType<VFloat>(t.Rows[1].Value[2]);

            VList l = Assert.IsType<VList>(list.ComputeData(new Context()));
            VObject first = Assert.IsType<VObject>(l.Value[0]);
            Assert.Equal("start", first.Value["type"].String());
            Assert.Equal(10.5f, first.Value["x"].Float());
            Assert.Equal(4, first.Value["radius"].Int());
            Assert.Equal("{'type': 'activity', 'tags': ['a']}", l.Value[1].ToString());

            // Unparsing each provider to XML and parsing that XML into a fresh provider must give
            // a value equal to the original.
            foreach (AValueProvider provider in new[] { table, list })
            {
                var again = new AValueProvider();
                again.ParseFromXml(provider.UnparseToXml(), new Context());
                Assert.True(SameValue(provider.Value, again.Value));
            }
        }

        /// <summary>
        /// Builds a data source definition that reads items named sale from a root list element
        /// named listName. It maps three attributes to typed columns and excludes row 2 of the
        /// document at dataPath.
        /// </summary>
        private string DataSourceDefinition(string listName, string dataPath)
        {
            return $"<data-source-provider xmlns='{DATA_NS}'>" +
                   $"  <list-setup namespace='urn:example:sales' name='{listName}'/>" +
                   "  <item-setup namespace='urn:example:sales' name='sale'/>" +
                   "  <mappings>" +
                   "    <map property='region' column='Region' type='string'/>" +
                   "    <map property='units' column='Units' type='int'/>" +
                   "    <map property='amount' column='Amount' type='float'/>" +
                   "  </mappings>" +
                   "  <exclude-rows>2</exclude-rows>" +
                   $"  <data-source><document src='{dataPath}'/></data-source>" +
                   "</data-source-provider>";
        }

        [Fact]
        public void DataSourceProviderMapsAnXmlListToATable()
        {
            string data = Write("sales.xml",
                "<s:sales xmlns:s='urn:example:sales'>" +
                "  <s:sale region='North' units='12' amount='1.5'/>" +
                "  <s:sale region='South' units='7' amount='2.25'/>" +
                "  <s:sale region='East' units='3' amount='10' other='x'/>" +
                "  <s:sale region='West' amount='4.75'/>" +
                "  <s:sale region='Centre' units='0' amount='-1'/>" +
                "</s:sales>");

            VTable table = Assert.IsType<VTable>(ParseDataProvider("DataSourceProvider", DataSourceDefinition("sales", data)).ComputeData(new Context()));

            Assert.Equal(new[] { "Region:string", "Units:int", "Amount:float" }, table.Header.Select(c => c.Label + ":" + c.Type));
            // South, the second item, is missing because of exclude-rows 2. West has no units
            // attribute, so its cell is null, and East's extra attribute named other is ignored.
            Assert.Equal(new[] { "['North', 12, 1.5]", "['East', 3, 10]", "['West', null, 4.75]", "['Centre', 0, -1]" },
                table.Rows.Select(r => "[" + string.Join(", ", r.Value) + "]"));
            Assert.Equal(new[] { typeof(VString), typeof(VInt), typeof(VFloat) }, table.Rows[0].Value.Select(v => v.GetType()));
            Assert.IsType<VUndef>(table.Rows[2].Value[1]);

            // The same document read with the list name orders does not match its sales root, and
            // the error message names orders.
            var otherList = ParseDataProvider("DataSourceProvider", DataSourceDefinition("orders", data));
            Exception error = Assert.ThrowsAny<Exception>(() => otherList.ComputeData(new Context()));
            Assert.Contains("orders", error.Message);
        }

        [Fact]
        public void XScriptProviderReturnsTheProgramsValue()
        {
            // The program's body is a literal list, so its result is that list.
            var provider = ParseDataProvider("XScriptProvider",
                $"<program><list xmlns='{VALUES_NS}'><int>1</int><string>a</string><undef/></list></program>");

            VList value = Assert.IsType<VList>(provider.ComputeData(new Context()));
            Assert.Equal("[1, 'a', null]", value.ToString());
        }

        [Theory]
        [InlineData("string", "it's \\ \"here\"", typeof(VString), "'it\\'s \\\\ \"here\"'")]
        [InlineData("int", "-42", typeof(VInt), "-42")]
        [InlineData("float", "2.5e3", typeof(VFloat), "2500")]
        [InlineData("date", "2024-02-29T13:45:10", typeof(VDate), "new Date(2024, 1, 29, 13, 45, 10)")]
        [InlineData("undef", "whatever", typeof(VUndef), "null")]
        public void ValueStringParserReadsEachNamedTypeAndTheLiteralIsWrittenBack(string type, string text, Type kind, string literal)
        {
            // The type name is parsed first, and the text is then read as that type. For example,
            // 2.5e3 read as float prints as 2500, and undef ignores its text and prints null.
            AValue value = ValueStringParser.Run(text, TypeStringParser.Run(type));

            Assert.Equal(type, TypeStringParser.Run(type).ToString());
            Assert.IsType(kind, value);
            // In a string literal an apostrophe becomes \' and a backslash becomes \\, while
            // double quotes are left as they are. A date's month is printed zero-based, so
            // February appears as 1.
            Assert.Equal(literal, value.ToString());
            Assert.True(SameValue(value, ValueXmlParser.Run(ValueXmlUnparser.Run(value), new Context())));
        }

        [Fact]
        public void NumbersConvertBetweenIntAndFloatAndOtherKindsRefuse()
        {
            // Converting the float 12.7 to int gives 12, so the fraction is cut off rather than
            // rounded.
            Assert.Equal(12, AValue.Float(12.7f).Int());
            Assert.Equal(7f, new VInt(7).Float());
            Assert.Equal(new DateTime(2024, 1, 15), ValueStringParser.Run("2024-01-15", new Toolkit.Runtime.Types.TDate()).Date());
            // A string holding 12 is not converted to an int, and the unknown type name number is
            // rejected.
            Assert.Throws<InvalidCastException>(() => AValue.String("12").Int());
            Assert.Throws<Exception>(() => TypeStringParser.Run("number"));
        }
    }
}
