namespace Toolkit.Charting.Providers.Data
{
    /// <summary>
    /// Configuration options for this provider namespace.
    /// </summary>
    public static class Config
    {
        #region Constants

        /// <summary>
        /// The XML namespace used by all charting data providers.
        /// </summary>
        public const string DEFAULT_XML_NAMESPACE = "http://www.vendor.example/toolkit/charting/providers/data";

        #endregion
    }
}
