/*
 * Models a named string setting read from an XML element, together with a dictionary of such
 * settings keyed by name. An option's value may come from an attribute or from the element's text.
 */
namespace Toolkit.Core.CodeGen
{
    using System.Collections.Generic;
    using System.Xml.Linq;
    using Toolkit.Core.Extensions;

    public class Option
    {
        #region Constants

        public const string XML_ATT_NAME = "name";
        public const string XML_ATT_VALUE = "value";

        #endregion

        #region Properties

        public string Name { get; set; }

        public string Value { get; set; }

        #endregion

        #region Constructor

        public Option()
            : this(string.Empty)
        {
        }

        public Option(string name)
        {
            Name = name;
            Value = string.Empty;
        }

        #endregion

        #region XML

        public void ParseFromXml(XElement elm, string ns, string name)
        {
            elm.VerifyName(ns, name);
            Name = elm.ParseRequiredAttribute_String(null, XML_ATT_NAME);
            // The value attribute takes precedence. Without it, the element's text is used, so
            // <option name="a">x</option> gives the value "x".
            Value = elm.ParseOptionalAttribute_String(null, XML_ATT_VALUE, elm.Value);
        }

        public XElement UnparseToXml(string ns, string name)
        {
            // Always writes the value as an attribute, even when it was parsed from element text.
            return new XElement(XNamespace.Get(ns) + name, new XAttribute(XML_ATT_NAME, Name), new XAttribute(XML_ATT_VALUE, Value));
        }

        #endregion
    }

    public class OptionSet : Dictionary<string, Option>
    {
        public string GetOptionalValue(string name, string defaultValue)
        {
            Option option;
            // Missing names give the caller's default rather than throwing.
            return TryGetValue(name, out option) ? option.Value : defaultValue;
        }
    }
}
