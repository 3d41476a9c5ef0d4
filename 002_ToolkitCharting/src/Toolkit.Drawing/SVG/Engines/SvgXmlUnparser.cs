/*
 * Turns the SVG model into LINQ to XML: each element becomes an element in the SVG namespace
 * carrying its formatted attributes, its text content and its children in order, and the root also
 * declares the xlink prefix.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml.Linq;
using Toolkit.Drawing.SVG.DOM;

namespace Toolkit.Drawing.SVG.Engines
{
    public static class SvgXmlUnparser
    {
        #region Constants

        public static readonly XNamespace SVG_NAMESPACE = "http://www.w3.org/2000/svg";
        public static readonly XNamespace XLINK_NAMESPACE = "http://www.w3.org/1999/xlink";

        #endregion

        #region Methods

        public static XElement Run(SvgDocument doc)
        {
            XElement root = Unparse(doc);
            // Declaring the prefix on the root lets every href below it be written as xlink:href.
            root.Add(new XAttribute(XNamespace.Xmlns + "xlink", XLINK_NAMESPACE));
            return root;
        }

        private static XElement Unparse(SvgElement elm)
        {
            XElement result = new XElement(SVG_NAMESPACE + elm.ElementName);
            foreach (KeyValuePair<string, object> attr in elm.Attributes)
            {
                string value = Format(attr.Value);
                // Values that format to null or empty are left out, so storing null removes an
                // attribute from the output.
                if (!string.IsNullOrEmpty(value))
                {
                    // A key such as "xlink:href" becomes href in the xlink namespace; other keys
                    // are used as plain attribute names.
                    result.Add(new XAttribute(attr.Key.StartsWith("xlink:") ? XLINK_NAMESPACE + attr.Key.Substring(6) : (XName)attr.Key, value));
                }
            }
            if (elm.Content != null)
            {
                result.Add(elm.Content);
            }
            foreach (SvgElement child in elm.Children)
            {
                result.Add(Unparse(child));
            }
            return result;
        }

        private static string Format(object value)
        {
            if (value is float)
            {
                // Up to six decimals, invariant culture: 2f gives "2", 1.5f gives "1.5" and
                // 0.1234567f gives "0.123457".
                return ((float)value).ToString("0.######", CultureInfo.InvariantCulture);
            }
            if (value is Enum)
            {
                return value.ToString().ToLowerInvariant();
            }
            if (value is Font)
            {
                // The name the font was requested with is preferred over the name GDI+ resolved it
                // to.
                return ((Font)value).OriginalFontName ?? ((Font)value).Name;
            }
            return value == null ? null : value.ToString();
        }

        #endregion
    }
}
