/*
 * Reads values back from the XML that ValueXmlUnparser writes: list, object and table elements
 * recurse through their children, and any other local name is taken as a scalar type keyword whose
 * text is parsed. Every value element must be in the toolkit values namespace, while its
 * attributes are read without one; the context is only passed down the recursion.
 */
namespace Toolkit.Runtime.Engines
{
    using System;
    using System.Xml.Linq;
    using Toolkit.Core.CodeGen;
    using Toolkit.Core.Extensions;
    using Toolkit.Runtime.Values;

    public static class ValueXmlParser
    {
        #region Constants

        public const string XML_NS = "http://www.vendor.example/toolkit/runtime/values";
        public const string XML_ELM_LIST = "list";
        public const string XML_ELM_OBJECT = "object";
        public const string XML_ELM_TABLE = "table";
        public const string XML_ELM_COL = "col";
        public const string XML_ELM_ROW = "row";

        public const string XML_ATT_NAME = "name";
        public const string XML_ATT_LABEL = "label";
        public const string XML_ATT_TYPE = "type";

        #endregion

        #region Methods

        public static AValue Run(XElement elm, Context context)
        {
            // Checked at every level, since each child value passes back through this method.
            if (elm.Name.NamespaceName != XML_NS)
            {
                throw new Exception(string.Format("expected a value element in '{0}', found '{1}'", XML_NS, elm.Name));
            }

            switch (elm.Name.LocalName)
            {
                case XML_ELM_LIST:
                    VList list = new VList();
                    // Every child element becomes an item, in document order.
                    elm.Elements().Apply(e => list.Value.Add(Run(e, context)));
                    return list;

                case XML_ELM_OBJECT:
                    VObject obj = new VObject();
                    // The key is read from each value element's own name attribute; a repeated
                    // name throws, as the dictionary's Add rejects duplicate keys.
                    elm.Elements().Apply(e => obj.Value.Add(e.ParseRequiredAttribute_String(null, XML_ATT_NAME), Run(e, context)));
                    return obj;

                case XML_ELM_TABLE:
                    VTable table = new VTable();
                    // Only col and row children in the values namespace are read; anything else
                    // inside a table is ignored.
                    elm.Elements((XNamespace)XML_NS + XML_ELM_COL).Apply(e =>
                    {
                        string name = e.ParseRequiredAttribute_String(null, XML_ATT_NAME);
                        // The label defaults to the name, and the type is kept as text without
                        // being checked against the known keywords.
                        table.Header.Add(new VTableCol(name, e.ParseOptionalAttribute_String(null, XML_ATT_LABEL, name), e.ParseRequiredAttribute_String(null, XML_ATT_TYPE)));
                    });
                    elm.Elements((XNamespace)XML_NS + XML_ELM_ROW).Apply(e =>
                    {
                        VTableRow row = new VTableRow();
                        // Every child element of a row is a cell, and the number of cells is not
                        // compared with the number of columns.
                        e.Elements().Apply(c => row.Value.Add(Run(c, context)));
                        table.Rows.Add(row);
                    });
                    return table;

                default:
                    // For example <int>42</int> gives an int value of 42 and <undef/> gives undef,
                    // while an unknown name such as "foo" throws from TypeStringParser.
                    return ValueStringParser.Run(elm.Value, TypeStringParser.Run(elm.Name.LocalName));
            }
        }

        #endregion
    }
}
