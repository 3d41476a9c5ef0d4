/*
 * String constants for the resources code: an XML namespace, an error message prefix, name
 * prefixes for embedded resources by category, and the file names of single script, style and XSL
 * resources.
 */
namespace Toolkit.Resources
{
    public static class Config
    {
        public const string DEFAULT_XML_NAMESPACE = "http://toolkit.example/toolkit/resources";
        public const string DEFAULT_ERROR_MSG_PREFIX = "Toolkit [Resources]";
        public const string EMBEDDED_RESOURCE_PREFIX = "Toolkit.Resources.";
        /// <summary>
        /// Each category prefix adds a folder segment and a trailing dot to
        /// EMBEDDED_RESOURCE_PREFIX, so a bare file name can follow it directly.
        /// </summary>
        public const string EMBEDDED_RESOURCE_PREFIX_SCRIPT = "Toolkit.Resources.Script.";
        public const string EMBEDDED_RESOURCE_PREFIX_STYLE = "Toolkit.Resources.Css.";
        public const string EMBEDDED_RESOURCE_PREFIX_IMAGE = "Toolkit.Resources.Images.";
        public const string EMBEDDED_RESOURCE_PREFIX_XML = "Toolkit.Resources.Xml.";
        public const string EMBEDDED_RESOURCE_PREFIX_XSL = "Toolkit.Resources.XSL.";
		
        /// <summary>
        /// These file names carry no prefix; a full embedded name joins one of them with a category
        /// prefix above.
        /// </summary>
        public const string RESX_SCRIPT_TOOLKIT_CHARTING_PAN = "toolkit.charting.pan.js";
        public const string RESX_SCRIPT_TOOLKIT_CHARTING_TOOLTIP = "toolkit.charting.tooltip.js";
        public const string RESX_SCRIPT_CONTROL_SLHOST_HELPER = "control.slhost.helper.js";
        public const string RESX_SCRIPT_CONTROL_SLHOST = "control.slhost.js";
        public const string RESX_SCRIPT_CONTROL_LAYOUT_EDITOR = "control.layout-editor.js";
        public const string RESX_STYLE_CONTROL_HTML_VALUE_RENDER = "control.html-value-render.css";
        public const string RESX_STYLE_CONTROL_LAYOUT_EDITOR = "control.layout-editor.css";
        public const string RESX_XSL_SVG2XAML = "svg2xaml.xsl";
    }
}
