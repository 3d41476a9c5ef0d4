using Toolkit.Core.CodeGen;

namespace Toolkit.Charting.Providers
{
    /// <summary>
    /// Specifies a data provider implementation.
    /// </summary>
    public interface IChartDataProvider : IChartProvider
    {
        /// <summary>
        /// Computes chart data.
        /// </summary>
        /// <param name="context">
        /// An execution context.
        /// </param>
        /// <returns>
        /// Always returns a chart data object. Returned object type may vary
        /// but must be accepted by <see cref="IChartRenderProvider"/> implementations.
        /// </returns>
        object ComputeData(Context context = null);
    }
}
