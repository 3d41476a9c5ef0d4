/*
 * XML helpers used by the parsers. They check an element's name, fetch required or optional
 * children and attributes, and parse attributes as doubles with the invariant culture. The
 * required variants throw an exception that names the element, while the optional variants return
 * null or a given default. InstantiateParameters substitutes ${name} placeholders with values from
 * a Context's runtime parameters.
 */
namespace Toolkit.Core.Extensions
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;
    using Toolkit.Core.CodeGen;

    public static class XExtensions
    {
        #region Elements

        public static void VerifyName(this XElement elm, string ns, string name)
        {
            // A null namespace is treated as no namespace, so only an unqualified name matches.
            if (elm.Name != XNamespace.Get(ns ?? string.Empty) + name)
            {
                throw new Exception(string.Format("expected element '{{{0}}}{1}', found '{2}'", ns, name, elm.Name));
            }
        }

        public static XElement GetOptionalChild(this XElement elm, string ns, string name)
        {
            return elm.Element(XNamespace.Get(ns ?? string.Empty) + name);
        }

        public static XElement GetRequiredChild(this XElement elm, string ns, string name)
        {
            XElement child = elm.GetOptionalChild(ns, name);
            if (child == null)
            {
                throw new Exception(string.Format("element '{0}' requires a child '{{{1}}}{2}'", elm.Name, ns, name));
            }

            return child;
        }

        public static XElement GetFirstChild(this XElement elm)
        {
            // Returns null when the element has no child elements; text nodes are ignored.
            return elm.Elements().FirstOrDefault();
        }

        #endregion

        #region Attributes

        // An attribute named in its element's own namespace is the unprefixed one.
        private static XAttribute _GetAttribute(XElement elm, string ns, string name)
        {
            // A null or empty ns also looks up the unprefixed attribute.
            return (ns.isNullOrEmpty() || ns == elm.Name.NamespaceName) ? elm.Attribute(name) : elm.Attribute(XNamespace.Get(ns) + name);
        }

        public static string ParseRequiredAttribute_String(this XElement elm, string ns, string name)
        {
            XAttribute att = _GetAttribute(elm, ns, name);
            if (att == null)
            {
                throw new Exception(string.Format("element '{0}' requires an attribute '{1}'", elm.Name, name));
            }

            return att.Value;
        }

        public static string ParseOptionalAttribute_String(this XElement elm, string ns, string name, string defaultValue)
        {
            XAttribute att = _GetAttribute(elm, ns, name);
            return att == null ? defaultValue : att.Value;
        }

        public static double ParseRequiredAttribute_Double(this XElement elm, string ns, string name)
        {
            // Throws when the attribute is missing or its text is not a valid number.
            return double.Parse(elm.ParseRequiredAttribute_String(ns, name), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public static double ParseOptionalAttribute_Double(this XElement elm, string ns, string name, double defaultValue)
        {
            XAttribute att = _GetAttribute(elm, ns, name);
            return att == null ? defaultValue : double.Parse(att.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Parameters

        /// <summary>
        /// Captures the text between "${" and the first "}". An empty name such as "${}" does not
        /// match.
        /// </summary>
        private static readonly Regex PARAMETER = new Regex(@"\$\{([^}]+)\}");

        /// <summary>
        /// Returns a copy of the element where each <c>${name}</c> in attribute values and text
        /// is replaced by the value of the context's parameter of that name (its default when unbound).
        /// </summary>
        public static XElement InstantiateParameters(this XElement elm, Context context)
        {
            // Works on a deep copy, so the caller's element is left unchanged and can be
            // instantiated again with other parameters.
            XElement copy = new XElement(elm);
            MatchEvaluator evaluator = m =>
            {
                // When several parameters share a name, the first one in list order is used.
                Param param = context.Runtime.Params.FirstOrDefault(p => p.Name == m.Groups[1].Value);
                // A name with no matching parameter keeps its "${name}" text. A bound value
                // replaces the default; for example, with default "10" and no bound value,
                // "${size}px" becomes "10px".
                return param == null ? m.Value : (param.Value ?? param.DefaultValue);
            };

            copy.DescendantsAndSelf().Attributes().Apply(a => a.Value = PARAMETER.Replace(a.Value, evaluator));
            // Text nodes are rewritten after the attributes. CDATA sections are also XText nodes,
            // so they are substituted as well.
            copy.DescendantNodes().OfType<XText>().Apply(t => t.Value = PARAMETER.Replace(t.Value, evaluator));
            return copy;
        }

        #endregion
    }
}
