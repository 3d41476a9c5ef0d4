/*
 * Reads its XML from the file path or URI in Src, loading it again on every Select call.
 */
namespace Toolkit.Data.Sources
{
    using System.Xml.Linq;

    public class XmlDataSource : IDataSource
    {
        public string Src { get; set; }

        public XDocument Select()
        {
            return XDocument.Load(Src);
        }
    }
}
