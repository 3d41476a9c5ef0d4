/*
 * Holds shared constants: an XML namespace identifier and a prefix for error message text.
 */
namespace Toolkit.Charting.Operators
{
  using Toolkit.Core.CodeGen;

  public static class Config
  {
    public const string DEFAULT_XML_NAMESPACE = "http://www.selvalia.pt/toolkit/charting/operators";
    public static string DEFAULT_ERROR_MSG_PREFIX = "Toolkit [Charting.Operators]";
  }
}
