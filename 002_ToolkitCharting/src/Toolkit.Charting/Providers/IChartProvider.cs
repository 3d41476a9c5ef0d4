using System.Collections.Generic;
using System.Xml.Linq;
using Toolkit.Core.CodeGen;

namespace Toolkit.Charting.Providers
{
    /// <summary>
    /// Specification of a chart provider.
    /// </summary>
    public interface IChartProvider
    {
        /// <summary>
        /// Returns the list of available options provided by this provider implementation.
        /// </summary>
        /// <returns>
        /// A list of all available options or <c>null</c> if no option is provided.
        /// </returns>
        IList<Option> GetAvailableOptions();

        /// <summary>
        /// Returns the list of available parameters provided by this provider implementation.
        /// </summary>
        /// <returns>
        /// A list of all available parameters or <c>null</c> if no parameter is provided.
        /// </returns>
        IList<Param> GetAvailableParams();

        /// <summary>
        /// Restores provider configuration from an XML element.
        /// </summary>
        /// <param name="elm">
        /// A provider configuration element.
        /// </param>
        /// <param name="context">
        /// An execution context.
        /// </param>
        void ParseFromXml(XElement elm, Context context);

        /// <summary>
        /// Generates an XML element from this provider configuration.
        /// </summary>
        /// <returns>
        /// An XML element with this provider configuration.
        /// </returns>
        XElement UnparseToXml();
    }
}
