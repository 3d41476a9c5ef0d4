/*
 * Base for chart renderers. Subclasses must implement Generate, which turns a chart and its
 * computed data into a WebFragment; by default a renderer advertises no MIME types.
 */
namespace Toolkit.Charting.Providers
{
  using Toolkit.Core.CodeGen;
  using Toolkit.Charting.Model;
  using System.Collections.Generic;

  public abstract class AChartRenderProvider : AChartProvider,IChartRenderProvider
  {
    public abstract WebFragment Generate(Chart chart, object data, RenderOptions render, Context context);

    public virtual IList<string> GetAvailableMimeTypes()
    {
      return new List<string>();
    }
  }
}
