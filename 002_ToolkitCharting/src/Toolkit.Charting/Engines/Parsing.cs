/*
 * Turns a chart XML element into a Chart model and writes a Chart back out as XML. Parse checks
 * the root element, reads the optional version, meta and config, and lets the config update the
 * context. It then adds each param to the chart and to the context, and applies the caller's
 * arguments. Only after that does it substitute parameters into the options and both provider
 * elements and read them, so each substitution gets the context built so far. The data and render
 * providers are created by class name and read their own child element. Unparse writes the
 * version, meta, options and both providers.
 */
namespace Toolkit.Charting.Engines
{
	using System;
	using System.Xml.Linq;
    
    using Toolkit.Core;
    using Toolkit.Core.CodeGen;
    using Toolkit.Core.Extensions;
    using Toolkit.Core.Reflection;
    using Toolkit.Data;
    using Toolkit.Charting;

    using Toolkit.Charting.Model;
    using Toolkit.Charting.Providers;

    public static class Parsing
    {
        #region Constants

        public const string XML_NS = "http://www.vendor.example/toolkit/charting";
		public const string XML_ELM_ROOT = "chart";
		public const string XML_ELM_META = "meta";
        public const string XML_ELM_CONFIG = "config";
		public const string XML_ELM_PARAM = "param";
        public const string XML_ELM_OPTIONS = "options";
        public const string XML_ELM_OPTION = "option";
		public const string XML_ELM_PROVIDER_DATA = "provider-data";
		public const string XML_ELM_PROVIDER_RENDER = "provider-render";
		
		public const string XML_ATT_CLASS = "class";
        public const string XML_ATT_VERSION = "version";

        #endregion

        #region Methods - Parse

        /// <summary>
        /// Loads the document from the given location and parses only its root element, passing the
        /// context and arguments through unchanged.
        /// </summary>
        public static Chart Parse(string url, Context context, params object[] args)
        {
            return Parse(XDocument.Load(url).Root, context, args);
        }

        public static Chart Parse(XElement elm, Context context, params object[] args)
        {
            // Stops parsing early if the root is not the expected element in the charting
            // namespace.
            elm.VerifyName(Parsing.XML_NS, Parsing.XML_ELM_ROOT);

            var chart = new Chart();
            // An absent version attribute gives the chart version "1.0", not the empty string that
            // the Chart constructor sets.
            chart.Version = elm.ParseOptionalAttribute_String(Parsing.XML_NS, Parsing.XML_ATT_VERSION, "1.0");
            chart.Meta = new Meta();
            
            var elmMeta = elm.GetOptionalChild(Parsing.XML_NS, Parsing.XML_ELM_META);
            if(elmMeta != null)
            {
                chart.Meta.ParseFromXml(elmMeta, Parsing.XML_NS, Parsing.XML_ELM_META);
            }

            chart.Config = new ConfigObj();
            
            var elmConfig = elm.GetOptionalChild(Parsing.XML_NS, Parsing.XML_ELM_CONFIG);
            if(elmConfig != null)
            {
                chart.Config.ParseFromXml(elmConfig, Parsing.XML_NS, Parsing.XML_ELM_CONFIG);
            }

            // ProcessConfigObj returns a context, and the rest of Parse uses that returned one, so
            // config settings reach every later step.
            context = context.ProcessConfigObj(chart.Config);
            
            // Each param is stored on the chart and also registered in the context runtime.
            // Because of this, params must be read before any InstantiateParameters call below.
            elm
                .Elements((XNamespace)Parsing.XML_NS + Parsing.XML_ELM_PARAM)
                .Apply(e => 
                {
                    Param param = new Param();
                    param.ParseFromXml(e, Parsing.XML_NS, Parsing.XML_ELM_PARAM);
                    chart.Params.Add(param);
                    
                    context.Runtime.Params.Add(param);
                });
            
            // Arguments are applied after the declared params are registered and before any
            // parameter substitution.
            context = context.ProcessArguments(args);
            
            var elmOptions = elm.GetOptionalChild(Parsing.XML_NS, Parsing.XML_ELM_OPTIONS);
            if(elmOptions != null)
            {
                // Substitution gives back a new element, and the options are read from that
                // result.
                elmOptions = elmOptions.InstantiateParameters(context);
                
                elmOptions
                    .Elements((XNamespace)Parsing.XML_NS + Parsing.XML_ELM_OPTION)
                    .Apply(e => 
                    {
                        Option option = new Option();
                        option.ParseFromXml(e, Parsing.XML_NS, Parsing.XML_ELM_OPTION);
                        // Options are keyed by their Name.
                        chart.Options.Add(option.Name, option);
                    });
            }

            // Both provider elements are required, while meta, config, params and options may be
            // absent.
            var elmProviderData = elm.GetRequiredChild(Parsing.XML_NS, Parsing.XML_ELM_PROVIDER_DATA);
            elmProviderData = elmProviderData.InstantiateParameters(context);

            // The class attribute is read with no namespace, so it must be unqualified.
            chart.DataProviderClass = elmProviderData.ParseRequiredAttribute_String(null, Parsing.XML_ATT_CLASS);
            // The provider is created by reflection from the class name. It is given the first
            // child of the substituted element and the same context.
            chart.DataProvider = Toolkit.Core.Reflection.Activator.CreateInstance<IChartDataProvider>(chart.DataProviderClass);
            chart.DataProvider.ParseFromXml(elmProviderData.GetFirstChild(), context);

            var elmProviderRender = elm.GetRequiredChild(Parsing.XML_NS, Parsing.XML_ELM_PROVIDER_RENDER);
            elmProviderRender = elmProviderRender.InstantiateParameters(context);

            chart.RenderProviderClass = elmProviderRender.ParseRequiredAttribute_String(null, Parsing.XML_ATT_CLASS);
            chart.RenderProvider = Toolkit.Core.Reflection.Activator.CreateInstance<IChartRenderProvider>(chart.RenderProviderClass);
            chart.RenderProvider.ParseFromXml(elmProviderRender.GetFirstChild(), context);

            return chart;
        }

        #endregion

        #region Methods - Unparse

        public static XElement Unparse(Chart ast)
        {
            XElement xChart = new XElement((XNamespace)Parsing.XML_NS + Parsing.XML_ELM_ROOT);
            // The version is written as an unqualified attribute, matching how Parse reads it.
            xChart.Add(new XAttribute(Parsing.XML_ATT_VERSION, ast.Version));

            if(ast.Meta != null)
            {
                xChart.Add(ast.Meta.UnparseToXml(Parsing.XML_NS, Parsing.XML_ELM_META));
            }

            // An options element is always added, even when the chart has no options.
            XElement xOptions = new XElement((XNamespace)Parsing.XML_NS + Parsing.XML_ELM_OPTIONS);
            ast.Options.Values.Apply(o => xOptions.Add(o.UnparseToXml(Parsing.XML_NS, Parsing.XML_ELM_OPTION)));
            xChart.Add(xOptions);

            var xDataProvider = new XElement((XNamespace)Parsing.XML_NS + Parsing.XML_ELM_PROVIDER_DATA, new XAttribute(Parsing.XML_ATT_CLASS, ast.DataProviderClass));
            xDataProvider.Add(ast.DataProvider.UnparseToXml());
            xChart.Add(xDataProvider);

            var xRenderProvider = new XElement((XNamespace)Parsing.XML_NS + Parsing.XML_ELM_PROVIDER_RENDER, new XAttribute(Parsing.XML_ATT_CLASS, ast.RenderProviderClass));
            xRenderProvider.Add(ast.RenderProvider.UnparseToXml());
            xChart.Add(xRenderProvider);

            return xChart;
        }

        #endregion
    }
}
