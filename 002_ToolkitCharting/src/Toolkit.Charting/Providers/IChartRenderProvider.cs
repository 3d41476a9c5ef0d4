using System;
using System.Collections.Generic;
using Toolkit.Charting.Model;
using Toolkit.Core.CodeGen;

namespace Toolkit.Charting.Providers
{
    /// <summary>
    /// Specifies a rendered provider implementation.
    /// </summary>
    public interface IChartRenderProvider : IChartProvider
    {
        /// <summary>
        /// Generate a fragment of a markup language where the chart is to be inserted.
        /// </summary>
        /// <param name="chart">
        /// An instance of a <see cref="Chart" /> class.
        /// </param>
        /// <param name="data">
        /// An instance of a data provider.
        /// </param>
        /// <param name="render">
        /// An instance of a render options definition.
        /// </param>
        /// <param name="context">
        /// An execution context.
        /// </param>
        /// <returns>
        /// A web fragment containing a custom markup language.
        /// </returns>
        WebFragment Generate(Chart chart, object data, RenderOptions render, Context context);

        /// <summary>
        /// Returns the list of supported mime types.
        /// </summary>
        /// <returns>
        /// The list of supported mime types.
        /// </returns>
        IList<String> GetAvailableMimeTypes();
    }
}
