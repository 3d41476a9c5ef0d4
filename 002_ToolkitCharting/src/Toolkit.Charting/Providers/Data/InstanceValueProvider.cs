/*
 * Wraps an object supplied in code as chart data, which ComputeData returns as is whatever the
 * context.
 */
namespace Toolkit.Charting.Providers.Data
{
  using Toolkit.Core.CodeGen;
  using Toolkit.Data;

  public class InstanceValueProvider : AChartDataProvider
  {
    public object Value { get; set; }

    /// <summary>
    /// Chains to the other constructor, so Value starts null.
    /// </summary>
    public InstanceValueProvider() : this(null){}

    public InstanceValueProvider(object value)
    {
      Value = value;      
    }

    public override object ComputeData(Context context = null)
    {
      return Value;
    }
  }
}
