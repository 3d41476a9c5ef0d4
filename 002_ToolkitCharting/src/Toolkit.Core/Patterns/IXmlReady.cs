namespace Toolkit.Core.Patterns
{
    /// <summary>
    /// Marks a type that is read from and written to XML.
    /// </summary>
    public interface IXmlReady
    {
    }
}
