/*
 * Builds the full manifest name of an embedded resource by putting a configured prefix in front of
 * a file name, then either asks the page's client script manager for a URL that serves it or opens
 * it as a stream from the executing assembly. The prefix comes from an explicit ResourceType or,
 * in one stream overload, from the file extension. Kinds with no mapped prefix throw.
 */
using System;
using System.IO;
using System.Reflection;
using System.Web.UI;

namespace Toolkit.Resources
{
    public static class EmbeddedResource
    {
        /// <summary>
        /// A control delegates to its hosting Page, so it must already sit on a page; the prefix is
        /// resolved here and the combined name passed on.
        /// </summary>
        public static string GetWebUrl(this Control ctrl, ResourceType type, string name)
        {
            return GetWebUrl(ctrl.Page, _GetWebResourcePrefix(type) + name);
        }
		
        public static string GetWebUrl(this Page page, ResourceType type, string name)
        {
            return GetWebUrl(page, _GetWebResourcePrefix(type) + name);
        }

        /// <summary>
        /// fullPath must already include the prefix. The URL is tied to the assembly that defines
        /// the runtime type of Marker.AssemblyMarker, while GetContentAsStream reads from the
        /// executing assembly.
        /// </summary>
        public static string GetWebUrl(this Page page, string fullPath)
        {
            return page.ClientScript.GetWebResourceUrl(Marker.AssemblyMarker.GetType(), fullPath);
        }

        public static Stream GetContentAsStream(ResourceType type, string name)
        {
			// GetManifestResourceStream returns null rather than throwing when no resource has the
			// combined name, so callers must check the result.
			Assembly asm = Assembly.GetExecutingAssembly();
            return asm.GetManifestResourceStream(_GetWebResourcePrefix(type) + name);
        }

        public static Stream GetContentAsStream(string name)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            // The prefix is chosen from the extension, but the name keeps its own case: for
            // "Logo.PNG" the extension ".png" selects the image prefix, and the stream name is
            // that prefix followed by "Logo.PNG".
            return asm.GetManifestResourceStream(_GetWebResourcePrefix(name) + name);
        }

        private static string _GetWebResourcePrefix(ResourceType type)
        {
            var prefix = string.Empty;

            switch(type)
            {
                
                case ResourceType.IMAGE:
                    prefix = Config.EMBEDDED_RESOURCE_PREFIX_IMAGE;
                    break;

                case ResourceType.SCRIPT:
                    prefix = Config.EMBEDDED_RESOURCE_PREFIX_SCRIPT;
                    break;

                case ResourceType.STYLE:
                    prefix = Config.EMBEDDED_RESOURCE_PREFIX_STYLE;
                    break;

                case ResourceType.XML:
                    prefix = Config.EMBEDDED_RESOURCE_PREFIX_XML;
                    break;

                case ResourceType.XSL:
                    prefix = Config.EMBEDDED_RESOURCE_PREFIX_XSL;
                    break;

                default:
                    // UNDEFINED and any other value outside the five mapped kinds land here.
                    throw new Exception(string.Format("{0} undefined resource type '{1}'", Config.DEFAULT_ERROR_MSG_PREFIX, type.ToString()));
            }

            return prefix;
        }

        private static string _GetWebResourcePrefix(string filename)
        {
            // Extension matching ignores case; a name without an extension yields an empty string
            // and reaches the default branch.
            var extension = Path.GetExtension(filename).ToLower();
            var prefix = string.Empty;

            switch (extension)
            {
                
                case ".png":
                case ".jpeg":
                case ".jpg":
                case ".gif":
                case ".tiff":
                    prefix = Config.EMBEDDED_RESOURCE_PREFIX_IMAGE;
                    break;

                case ".js":
                    prefix = Config.EMBEDDED_RESOURCE_PREFIX_SCRIPT;
                    break;

                case ".css":
                    prefix = Config.EMBEDDED_RESOURCE_PREFIX_STYLE;
                    break;

                case ".xml":
                    prefix = Config.EMBEDDED_RESOURCE_PREFIX_XML;
                    break;

                case ".xsl":
                case ".xslt":
                    prefix = Config.EMBEDDED_RESOURCE_PREFIX_XSL;
                    break;

                default:
                    throw new Exception(string.Format("{0} undefined resource type extension '{1}'", Config.DEFAULT_ERROR_MSG_PREFIX, extension));
            }

            return prefix;
        }
    }
}
