/*
 * Base for chart data providers; unless overridden, computing data yields null.
 */
namespace Toolkit.Charting.Providers
{
  using Toolkit.Core.CodeGen;

  public abstract class AChartDataProvider : AChartProvider, IChartDataProvider
  {
    public virtual object ComputeData(Context context = null)
    {
      return null;
    }
  }
}
