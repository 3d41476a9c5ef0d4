/*
 * Holds a parsed chart: its version, meta, config, params, options, and the data and render
 * providers together with their class names.
 */
namespace Toolkit.Charting.Model
{
    using System;
    

    using Toolkit.Core;
    using Toolkit.Core.CodeGen;
    

    using Toolkit.Charting.Providers;

    [Serializable]
    public class Chart
    {
        public String Version { get; set; }
        public Meta Meta { get; set; }
        public ConfigObj Config { get; set; }
        public ParamSet Params { get; set; }
        public OptionSet Options { get; set; }
        public String DataProviderClass { get; set; }
        public IChartDataProvider DataProvider { get; set; }
        public String RenderProviderClass { get; set; }
        public IChartRenderProvider RenderProvider { get; set; }

        /// <summary>
        /// Sections and collections start as empty objects and strings as empty. Both providers
        /// stay null until Parse creates them, so Unparse needs them set.
        /// </summary>
        public Chart()
        {
            this.Version = String.Empty;
            this.Meta = new Meta();
            this.Config = new ConfigObj();
            this.Params = new ParamSet();
            this.Options = new OptionSet();
            this.DataProviderClass = String.Empty;
            this.DataProvider = null;
            this.RenderProviderClass = String.Empty;
            this.RenderProvider = null;
        }
    }
}
