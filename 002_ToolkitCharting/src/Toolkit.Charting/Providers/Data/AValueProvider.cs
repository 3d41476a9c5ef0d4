/*
 * Holds an AValue as chart data. ParseFromXml fills it through ValueXmlParser, UnparseToXml writes
 * it back through ValueXmlUnparser, and ComputeData hands it back unchanged.
 */
namespace Toolkit.Charting.Providers.Data
{
  using Toolkit.Core.CodeGen;
  using Toolkit.Scripting.DataScript.Engines;
  using Toolkit.Data;
  using Toolkit.Runtime;
  using System.Xml.Linq;
  using Toolkit.Runtime.Engines;
  using Toolkit.Runtime.Values;

  public class AValueProvider : AChartDataProvider
  {
    public AValue Value { get; set; }

    public override void ParseFromXml(XElement elm, Context context = null)
    {
      Value = ValueXmlParser.Run(elm, context);
    }

    public override XElement UnparseToXml()
    {
      return ValueXmlUnparser.Run(Value);
    }

    /// <summary>
    /// The context is ignored; until Value is parsed or assigned, this returns null.
    /// </summary>
    public override object ComputeData(Context context = null)
    {
      return Value;
    }
  }
}
