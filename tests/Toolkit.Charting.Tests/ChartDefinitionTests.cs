/*
 * Tests that chart definitions read from XML become Chart objects. They cover a file with a
 * substitution argument and its round trip through Unparse, definitions that must fail, render
 * options given as query-string pairs, and MIME type conversion in both directions.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Toolkit.Charting.Engines;
using Toolkit.Charting.Model;
using Toolkit.Charting.Providers.Data;
using Toolkit.Core.CodeGen;
using Xunit;

namespace Toolkit.Charting.Tests
{
    public class ChartDefinitionTests
    {
        /// <summary>
        /// Declares two parameters with defaults that the options use as ${title} and ${size}: one
        /// option gives its value in an attribute and the other in element text. Both providers are
        /// named by full class name.
        /// </summary>
        private const string DEFINITION =
            "<chart xmlns='http://www.vendor.example/toolkit/charting' version='2.0'>" +
            "  <meta><title>Sales</title></meta>" +
            "  <config><culture>pt-PT</culture></config>" +
            "  <param name='title' default='Default title'/>" +
            "  <param name='size' default='10%'/>" +
            "  <options>" +
            "    <option name='title.text' value='${title}'/>" +
            "    <option name='layout.title'>${size}</option>" +
            "  </options>" +
            "  <provider-data class='Toolkit.Charting.Providers.Data.InstanceValueProvider'/>" +
            "  <provider-render class='Toolkit.Charting.Providers.Render.BarChart'/>" +
            "</chart>";

        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so every call writes a fresh file;
        /// the files are not deleted afterwards.
        /// </summary>
        internal static string WriteTemp(string content, string extension = ".xml")
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void ParsesADefinitionWithArgumentsAndUnparsesIt()
        {
            var context = new Context();
            // The extra argument replaces the default of the title parameter, so ${title} becomes
            // "Sales 2026", while ${size} keeps its default "10%", as the assertions below check.
            Chart chart = Parsing.Parse(WriteTemp(DEFINITION), context, "Sales 2026");

            Assert.Equal("2.0", chart.Version);
            Assert.Equal("Sales", chart.Meta["title"]);
            // The config's culture entry is applied to the context passed in, not kept only on the
            // chart.
            Assert.Equal("pt-PT", context.Lang.Culture.Name);
            Assert.Equal("Sales 2026", chart.Options.GetOptionalValue("title.text", null));
            Assert.Equal("10%", chart.Options.GetOptionalValue("layout.title", null));
            Assert.IsType<InstanceValueProvider>(chart.DataProvider);
            Assert.Equal("Toolkit.Charting.Providers.Render.BarChart", chart.RenderProvider.GetType().FullName);

            // Parsing the unparsed chart with a fresh context and no arguments must give back the
            // version, the option names with their already-substituted values in the same order,
            // and both provider class names.
            Chart again = Parsing.Parse(Parsing.Unparse(chart), new Context());
            Assert.Equal("2.0", again.Version);
            Assert.Equal(chart.Options.Values.Select(o => o.Name + "=" + o.Value), again.Options.Values.Select(o => o.Name + "=" + o.Value));
            Assert.Equal(chart.DataProviderClass, again.DataProviderClass);
            Assert.Equal(chart.RenderProviderClass, again.RenderProviderClass);
        }

        [Fact]
        public void DefinitionErrors()
        {
            // Each case starts from DEFINITION again and changes one thing, so each failure has a
            // single cause.
            XElement noData = XElement.Parse(DEFINITION);
            noData.Elements().Single(e => e.Name.LocalName == "provider-data").Remove();
            Assert.ThrowsAny<Exception>(() => Parsing.Parse(noData, new Context()));

            // The namespace stays and only the root name changes, so this rejection comes from the
            // check on the element name.
            XElement otherRoot = XElement.Parse(DEFINITION.Replace("<chart ", "<graph ").Replace("</chart>", "</graph>"));
            Assert.ThrowsAny<Exception>(() => Parsing.Parse(otherRoot, new Context()));

            XElement unknownClass = XElement.Parse(DEFINITION.Replace("Render.BarChart", "Render.NoSuchChart"));
            // Throws needs exactly TypeLoadException, the exception
            // Toolkit.Core.Reflection.Activator throws when no loaded assembly has the class.
            Assert.Throws<TypeLoadException>(() => Parsing.Parse(unknownClass, new Context()));
        }

        [Fact]
        public void RenderOptionsFromQueryString()
        {
            var options = new RenderOptions();
            // Keys are matched without regard to case: "_W" is accepted here, and "_w" at the end
            // is recognised too, because it throws on its value. An unknown key such as "colour"
            // gives false.
            Assert.True(options.ParseFromQueryString("_W", "300"));
            Assert.True(options.ParseFromQueryString("_h", "200"));
            Assert.True(options.ParseFromQueryString("_t", "image/png"));
            Assert.True(options.ParseFromQueryString("_hc", "none"));
            Assert.True(options.ParseFromQueryString("_ht", "img"));
            Assert.True(options.ParseFromQueryString("_ts", "top"));
            Assert.True(options.ParseFromQueryString("_cache", "false"));
            Assert.False(options.ParseFromQueryString("colour", "red"));

            Assert.Equal(300, options.Width);
            Assert.Equal(200, options.Height);
            Assert.Equal("image/png", options.MimeType);
            Assert.Equal("none", options.HtmlContainer);
            Assert.Equal("img", options.HtmlContent);
            Assert.Equal("top", options.TimeStamp);
            Assert.False(options.Cache);
            // A known key with a value that is not a number throws instead of returning false.
            Assert.ThrowsAny<FormatException>(() => options.ParseFromQueryString("_w", "wide"));
        }

        [Fact]
        public void TypeConversionBothWays()
        {
            // Unknown inputs ("gif", "image/gif") become empty strings and keep their place in the
            // output array.
            Assert.Equal(new[] { "text/html", "image/svg+xml", "image/png", "" }, TypeConverter.ToMimeType(new[] { "html", "svg", "png", "gif" }));
            Assert.Equal(new[] { "html", "svg", "png", "" }, TypeConverter.ToInternalType(new[] { "text/html", "image/svg+xml", "image/png", "image/gif" }));
        }
    }
}
