/*
 * Turns an SVG document into XAML text. SvgXmlUnparser first writes the document as XML, and then
 * an XSL stylesheet read from the embedded resources is applied to that XML.
 */
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using Toolkit.Drawing.SVG.DOM;
using Toolkit.Resources;

namespace Toolkit.Drawing.SVG.Engines
{
    public static class Transform2Xaml
    {
        #region Methods

        public static string Run(SvgDocument doc)
        {
            // The stylesheet is loaded and compiled again on every call; nothing is cached between
            // calls.
            XslCompiledTransform xslt = new XslCompiledTransform();
            using (XmlReader xsl = XmlReader.Create(EmbeddedResource.GetContentAsStream(ResourceType.XSL, Config.RESX_XSL_SVG2XAML), new XmlReaderSettings() { CloseInput = true }))
            {
                xslt.Load(xsl);
            }
            using (StringWriter result = new StringWriter())
            {
                xslt.Transform(SvgXmlUnparser.Run(doc).CreateReader(), null, result);
                return result.ToString();
            }
        }

        #endregion
    }
}
