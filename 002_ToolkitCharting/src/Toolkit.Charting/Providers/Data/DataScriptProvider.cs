/*
 * Produces chart data by running a script that ParseFromXml reads from XML.
 */
namespace Toolkit.Charting.Providers.Data
{
  using System.Xml.Linq;
  using Toolkit.Charting.Providers;
  using Toolkit.Core.CodeGen;
  using Toolkit.Scripting.DataScript.Engines;
  using Toolkit.Scripting.DataScript.Model;

  public class DataScriptProvider : AChartDataProvider
  {
    private Script Script { get; set; }

    public override void ParseFromXml(XElement elm, Context context = null)
    {
      Script = ParseScriptFromXml.Parse(elm, context);
    }

    public override object ComputeData(Context context = null)
    {
      // Each call reruns the script. Script is set only by ParseFromXml, and the context argument
      // is not passed on.
      return ExecuteScript.Run(Script);
    }
  }
}
