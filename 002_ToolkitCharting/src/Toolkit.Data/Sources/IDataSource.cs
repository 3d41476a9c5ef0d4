/*
 * Produces data as an XML document when asked.
 */
namespace Toolkit.Data.Sources
{
    using System.Xml.Linq;

    public interface IDataSource
    {
        XDocument Select();
    }
}
