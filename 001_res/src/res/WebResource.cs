/*
 * Describes one script or style resource (its kind, where it comes from, its value, and an
 * optional MIME type and media), converts it to and from a Resource XML element, and renders the
 * HTML tag that loads it. Instances come from the constructors, from the static Script and Style
 * factories, or from parsing an element, which validates the element and throws on anything it
 * cannot map. GenerateHTML relies on EmbeddedResource to turn embedded names into URLs through the
 * current page, so it must run during a request handled by a Page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Xml.Linq;

namespace Toolkit.Resources
{
    public class WebResource
    {
        // XML settings
        public const string XML_NS = "http://toolkit.example/toolkit/resources";
        /// <summary>
        /// The namespace and root name are used only when writing; ParseFromXml reads the kind, src
        /// and value attributes from whatever element it is given, matching attribute names without
        /// a namespace.
        /// </summary>
        public const string XML_ELM_ROOT = "Resource";
        public const string XML_ATT_KIND = "kind";
        public const string XML_ATT_SOURCE = "src";
        public const string XML_ATT_VALUE = "value";

        public ResourceType Type { get; set; }
        public SourceType Source { get; set; }
        public string MimeType { get; set; }
        public string Media { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// Leaves kind and source UNDEFINED; both must be set before GenerateHTML, which throws for
        /// any kind other than SCRIPT or STYLE.
        /// </summary>
        public WebResource()
            : this(ResourceType.UNDEFINED, SourceType.UNDEFINED, string.Empty)
        {
        }

        public WebResource(ResourceType type, SourceType source, string value)
            : this(type, source, value, string.Empty)
        {
        }

        /// <summary>
        /// MimeType starts empty, which makes GenerateHTML fall back to text/javascript or
        /// text/css.
        /// </summary>
        public WebResource(ResourceType type, SourceType source, string value, string media)
        {
            Type = type;
            Source = source;
            Value = value;
            MimeType = string.Empty;
            Media = media;
        }

        /// <summary>
        /// Throws the same exceptions as ParseFromXml when the element lacks a part or names an
        /// unknown kind or source.
        /// </summary>
        public WebResource(XElement elm)
        {
            ParseFromXml(elm);
        }

        public WebResource(XElement elm, string ns, string name)
        {
            ParseFromXml(elm, ns, name);
        }

        public void ParseFromXml(XElement elm)
        {
            ParseFromXml(elm, XML_NS, XML_ELM_ROOT);
        }

        public void ParseFromXml(XElement elm, string ns, string name)
        {
            XAttribute rtype = null;
            XAttribute rsource = null;
            XAttribute rvalue = null;
            string t = string.Empty;
            string s = string.Empty;
            string v = string.Empty;

            rtype = elm.Attribute(XML_ATT_KIND);
            rsource = elm.Attribute(XML_ATT_SOURCE);
            rvalue = elm.Attribute(XML_ATT_VALUE);

            t = (rtype != null) ? rtype.Value : string.Empty;
            s = (rsource != null) ? rsource.Value : string.Empty;
            // A value attribute wins over the element's text; without one the text content is
            // used, so <Resource kind="script" src="inline">alert(1)</Resource> gives Value
            // "alert(1)".
            v = (rvalue != null) ? rvalue.Value : (!string.IsNullOrEmpty(elm.Value) ? elm.Value : string.Empty);
            
            Value = v;

            // Source and value are checked before the kind, so an element missing several parts
            // reports the missing src first.
            if (string.IsNullOrEmpty(s))
            {
                throw new Exception(string.Format("{0} resource source is null or empty, please define an attribute '{1}' for resource tag.", Config.DEFAULT_ERROR_MSG_PREFIX, XML_ATT_SOURCE));
            }

            if (string.IsNullOrEmpty(v))
            {
                throw new Exception(string.Format("{0} resource value is null or empty, please define an attribute '{1}' for resource tag.", Config.DEFAULT_ERROR_MSG_PREFIX, XML_ATT_VALUE));
            }
            
            // parse/define resource type

            Type = ResourceType.UNDEFINED;

            // Matching ignores case and accepts only style and script, although UnparseToXml can
            // also write image, xml and xsl.
            switch (t.ToLower())
            {
                case "style":
                    Type = ResourceType.STYLE;
                    break;

                case "script":
                    Type = ResourceType.SCRIPT;
                    break;

                default:
                    throw new Exception(string.Format("{0} resource does not define a valid resource type, found '{1}'", Config.DEFAULT_ERROR_MSG_PREFIX, t));
            }

            // parse/define resource source

            Source = SourceType.UNDEFINED;

            switch (s.ToLower())
            {
                case "file":
                    Source = SourceType.FILE;
                    break;

                case "embedded":
                    Source = SourceType.EMBEDDED;
                    break;

                case "inline":
                    Source = SourceType.INLINE;
                    break;

                default:
                    throw new Exception(string.Format("{0} resource does not define a valid source value, found '{1}'", Config.DEFAULT_ERROR_MSG_PREFIX, s));
            }
        }

        public XElement UnparseToXml()
        {
            return UnparseToXml(XML_NS, XML_ELM_ROOT);
        }

        /// <summary>
        /// Kinds or sources with no case below, such as UNDEFINED, are written as empty attributes,
        /// which ParseFromXml rejects. MimeType and Media are not written, so a round trip through
        /// XML drops them.
        /// </summary>
        public XElement UnparseToXml(string ns, string name)
        {
            var elm = new XElement(XNamespace.Get(ns) + name);
            var t = string.Empty;
            var s = string.Empty;

            switch (Type)
            {
                case ResourceType.IMAGE:
                    t = "image";
                    break;

                case ResourceType.SCRIPT:
                    t = "script";
                    break;

                case ResourceType.STYLE:
                    t = "style";
                    break;

                case ResourceType.XML:
                    t = "xml";
                    break;

                case ResourceType.XSL:
                    t = "xsl";
                    break;
            }

            switch (Source)
            {
                case SourceType.EMBEDDED:
                    s = "embedded";
                    break;

                case SourceType.FILE:
                    s = "file";
                    break;

                case SourceType.INLINE:
                    s = "inline";
                    break;
            }

            elm.Add(new XAttribute(XML_ATT_KIND, t));
            elm.Add(new XAttribute(XML_ATT_SOURCE, s));
            elm.Add(new XAttribute(XML_ATT_VALUE, Value));

            return elm;
        }

        /// <summary>
        /// Returns the HTML tag of this script or style: a link to its URL (file or, through the current
        /// page, embedded) or its inline content.
        /// </summary>
        public string GenerateHTML()
        {
            // For FILE and INLINE sources Value is used as it stands; for EMBEDDED it is replaced
            // by the web resource URL below.
            var url = Value;
            // Media is HTML-attribute encoded and is added only to style and link tags, never to
            // script tags.
            var media = string.IsNullOrEmpty(Media) ? string.Empty : " media=\"" + HttpUtility.HtmlAttributeEncode(Media) + "\"";

            if (Source == SourceType.EMBEDDED)
            {
                // Casting the current handler assumes the request is served by a Page. The name
                // gets its prefix from the kind, so ScriptEmbedded("menu.js") is looked up under
                // the configured script prefix.
                url = ((Page)HttpContext.Current.Handler).GetWebUrl(Type, Value);
            }

            switch (Type)
            {
                case ResourceType.SCRIPT:
                    var scriptType = string.IsNullOrEmpty(MimeType) ? "text/javascript" : MimeType;
                    // An inline script puts Value directly between the tags; every other source
                    // emits a src attribute holding the encoded URL.
                    return Source == SourceType.INLINE
                        ? "<script type=\"" + scriptType + "\">" + Value + "</script>"
                        : "<script type=\"" + scriptType + "\" src=\"" + HttpUtility.HtmlAttributeEncode(url) + "\"></script>";

                case ResourceType.STYLE:
                    var styleType = string.IsNullOrEmpty(MimeType) ? "text/css" : MimeType;
                    // Example: StyleUrl("site.css") with Media set to "print" renders <link
                    // rel="stylesheet" type="text/css" href="site.css" media="print" />.
                    return Source == SourceType.INLINE
                        ? "<style type=\"" + styleType + "\"" + media + ">" + Value + "</style>"
                        : "<link rel=\"stylesheet\" type=\"" + styleType + "\" href=\"" + HttpUtility.HtmlAttributeEncode(url) + "\"" + media + " />";

                default:
                    throw new Exception(string.Format("{0} resource type '{1}' has no HTML form", Config.DEFAULT_ERROR_MSG_PREFIX, Type));
            }
        }

        /// <summary>
        /// The factories leave Media and MimeType empty; set them afterwards if the tag needs a
        /// media query or a non-default type.
        /// </summary>
        public static WebResource ScriptInline(string value)
        {
            return new WebResource(ResourceType.SCRIPT, SourceType.INLINE, value);
        }

        public static WebResource ScriptEmbedded(string name)
        {
            return new WebResource(ResourceType.SCRIPT, SourceType.EMBEDDED, name);
        }

        public static WebResource ScriptUrl(string url)
        {
            return new WebResource(ResourceType.SCRIPT, SourceType.FILE, url);
        }

        public static WebResource StyleInline(string value)
        {
            return new WebResource(ResourceType.STYLE, SourceType.INLINE, value);
        }

        public static WebResource StyleEmbedded(string name)
        {
            return new WebResource(ResourceType.STYLE, SourceType.EMBEDDED, name);
        }

        public static WebResource StyleUrl(string url)
        {
            return new WebResource(ResourceType.STYLE, SourceType.FILE, url);
        }
    }
}
