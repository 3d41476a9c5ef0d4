/*
 * Builds an XML data source from an element whose src attribute names the document to load.
 */
namespace Toolkit.Data.Sources
{
    using System.Xml.Linq;
    using Toolkit.Core.CodeGen;
    using Toolkit.Core.Extensions;

    public static class XmlElementParser
    {
        public const string XML_ATT_SRC = "src";

        public static IDataSource Parse(XElement elm, Context context)
        {
            // Throws when the src attribute is absent. The path is stored as written and is
            // resolved only when Select runs.
            return new XmlDataSource() { Src = elm.ParseRequiredAttribute_String(null, XML_ATT_SRC) };
        }
    }
}
