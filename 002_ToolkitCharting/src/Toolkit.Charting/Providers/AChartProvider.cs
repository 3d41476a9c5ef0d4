/*
 * Supplies do-nothing defaults for chart providers. XML parsing ignores its input, unparsing emits
 * a placeholder element, and the option and parameter queries return empty lists.
 */
namespace Toolkit.Charting.Providers
{
  using System.Collections.Generic;
  using System.Web;
  using System.Xml.Linq;
  using Toolkit.Core.Extensions;
  using Toolkit.Data;
  using Toolkit.Drawing.SVG.DOM;
  using Toolkit.Charting.Model;
  using Toolkit.Resources;
  using Toolkit.Core.CodeGen;
  using Toolkit.Scripting.DataScript.Engines;

  public abstract class AChartProvider : IChartProvider
  {
    public virtual void ParseFromXml(XElement elm, Context context = null)
    {
    }

    public virtual XElement UnparseToXml()
    {
      // The element is named after the runtime type's full name, so subclasses that don't override
      // still produce distinguishable placeholders.
      return new XElement(GetType().FullName,"not implemented yet!");
    }

    public virtual IList<Option> GetAvailableOptions()
    {
      return new List<Option>();
    }

    public virtual IList<Param> GetAvailableParams()
    {
      return new List<Param>();
    }

  }
}
