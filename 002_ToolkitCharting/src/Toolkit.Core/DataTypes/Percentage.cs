namespace Toolkit.Core.DataTypes
{
    /// <summary>
    /// A percentage as a fraction: 25% has the value 0.25.
    /// </summary>
    public class Percentage
    {
        public double Value { get; private set; }

        public Percentage(double value)
        {
            Value = value;
        }
    }
}
