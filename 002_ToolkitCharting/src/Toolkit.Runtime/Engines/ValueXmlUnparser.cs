/*
 * Writes a value as XML in the toolkit values namespace, the inverse of ValueXmlParser: scalars
 * become elements named by their type keyword and holding their text, and containers nest their
 * children's elements.
 */
namespace Toolkit.Runtime.Engines
{
    using System.Linq;
    using System.Xml.Linq;
    using Toolkit.Runtime.Values;

    public static class ValueXmlUnparser
    {
        private static readonly XNamespace NS = ValueXmlParser.XML_NS;

        public static XElement Run(AValue value)
        {
            switch (value)
            {
                case VUndef _: return new XElement(NS + "undef");
                case VString v: return new XElement(NS + "string", v.Value);
                case VInt v: return new XElement(NS + "int", v.String());
                // Floats print in round-trip format and dates as yyyy-MM-ddTHH:mm:ss, which drops
                // fractions of a second; both forms parse back under invariant culture.
                case VFloat v: return new XElement(NS + "float", v.String());
                case VDate v: return new XElement(NS + "date", v.String());

                case VList list:
                    return new XElement(NS + ValueXmlParser.XML_ELM_LIST, list.Value.Select(Run));

                case VObject obj:
                    return new XElement(NS + ValueXmlParser.XML_ELM_OBJECT, obj.Value.Select(p =>
                    {
                        XElement e = Run(p.Value);
                        // The key goes on the child's own element, which is where the parser reads
                        // it from.
                        e.Add(new XAttribute(ValueXmlParser.XML_ATT_NAME, p.Key));
                        return e;
                    }));

                default:
                    // Any value that matches none of the cases above is cast to a table, and the
                    // cast throws for any other type.
                    VTable table = (VTable)value;
                    return new XElement(NS + ValueXmlParser.XML_ELM_TABLE,
                        table.Header.Select(c => new XElement(NS + ValueXmlParser.XML_ELM_COL,
                            new XAttribute(ValueXmlParser.XML_ATT_NAME, c.Name),
                            new XAttribute(ValueXmlParser.XML_ATT_LABEL, c.Label),
                            new XAttribute(ValueXmlParser.XML_ATT_TYPE, c.Type))),
                        table.Rows.Select(r => new XElement(NS + ValueXmlParser.XML_ELM_ROW, r.Value.Select(Run))));
            }
        }
    }
}
