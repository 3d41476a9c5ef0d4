namespace Toolkit.Core.CodeGen
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using Toolkit.Core.Extensions;

    /// <summary>
    /// A definition's descriptive entries (title, author, …): one child element each.
    /// </summary>
    public class Meta : Dictionary<string, string>
    {
        public void ParseFromXml(XElement elm, string ns, string name)
        {
            elm.VerifyName(ns, name);
            elm.Elements().Apply(e => this[e.Name.LocalName] = e.Value);
        }

        public XElement UnparseToXml(string ns, string name)
        {
            XNamespace xns = ns;
            return new XElement(xns + name, this.Select(kv => new XElement(xns + kv.Key, kv.Value)));
        }
    }

    /// <summary>
    /// A definition's settings for its context: one child element each (<c>culture</c> sets the context's culture).
    /// </summary>
    public class ConfigObj : Dictionary<string, string>
    {
        public const string KEY_CULTURE = "culture";

        public void ParseFromXml(XElement elm, string ns, string name)
        {
            elm.VerifyName(ns, name);
            elm.Elements().Apply(e => this[e.Name.LocalName] = e.Value);
        }
    }
}
