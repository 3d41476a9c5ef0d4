namespace Toolkit.Charting
{
    /// <summary>
    /// Configuration options for chart definition.
    /// </summary>
    public static class Config
    {
        #region Constants

        /// <summary>
        /// The XML namespace used by all Chart definitions.
        /// </summary>
        public const string DEFAULT_XML_NAMESPACE = "http://www.vendor.example/toolkit/charting";

        /// <summary>
        /// The HTML (chart mime type) constant.
        /// </summary>
        public const string TYPE_HTML = "html";

        /// <summary>
        /// The SVG (chart mime type) constant.
        /// </summary>
        public const string TYPE_SVG = "svg";

        /// <summary>
        /// The PNG (chart mime type) constant.
        /// </summary>
        public const string TYPE_PNG = "png";

        /// <summary>
        /// The default prefix used for all errors thrown by this library.
        /// </summary>
        public static string DEFAULT_ERROR_MSG_PREFIX = "Toolkit [Charting]";

        #endregion
    }
}
