namespace Toolkit.Charting.Providers
{
    /// <summary>
    /// Configuration options for the providers namespace.
    /// </summary>
    public static class Config
    {
        #region Constants

        /// <summary>
        /// The XML namespace used by all charting providers.
        /// </summary>
        public const string DEFAULT_XML_NAMESPACE = "http://www.vendor.example/toolkit/charting/providers";

        /// <summary>
        /// The default prefix used for all errors thrown by this library.
        /// </summary>
        public static string DEFAULT_ERROR_MSG_PREFIX = "Toolkit [Charting]";

        #endregion
    }
}
