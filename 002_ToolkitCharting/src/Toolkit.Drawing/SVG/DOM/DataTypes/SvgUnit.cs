/*
 * Value types used for SVG attributes: a unit that converts to and from float, a space-separated
 * list of units, a view box and a point. Units and view boxes write their numbers in the same
 * culture-independent short form, so attribute text does not depend on the machine's locale.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Toolkit.Drawing.SVG.DOM.DataTypes
{
    public struct SvgUnit
    {
        #region Constructors

        public SvgUnit(float value)
        {
            Value = value;
        }

        #endregion

        #region Properties

        public float Value { get; private set; }

        #endregion

        #region Methods

        public static implicit operator SvgUnit(float value)
        {
            return new SvgUnit(value);
        }

        /// <summary>
        /// This conversion lets shape code do float arithmetic directly on units, as in CenterX -
        /// Radius.
        /// </summary>
        public static implicit operator float(SvgUnit unit)
        {
            return unit.Value;
        }

        public override string ToString()
        {
            return Format(Value);
        }

        internal static string Format(float value)
        {
            // Writes up to six decimals with a '.' separator and drops trailing zeros. For
            // example, 2f gives "2", 1.5f gives "1.5", and 0.1234567f gives "0.123457".
            return value.ToString("0.######", CultureInfo.InvariantCulture);
        }

        #endregion
    }

    public class SvgUnitCollection : List<SvgUnit>
    {
        public override string ToString()
        {
            // Joins the items' ToString results, so [1, 2.5] gives "1 2.5".
            return string.Join(" ", this);
        }
    }

    public class SvgViewBox
    {
        #region Constructors

        public SvgViewBox(float minX, float minY, float width, float height)
        {
            MinX = minX;
            MinY = minY;
            Width = width;
            Height = height;
        }

        #endregion

        #region Properties

        public float MinX { get; private set; }

        public float MinY { get; private set; }

        public float Width { get; private set; }

        public float Height { get; private set; }

        #endregion

        #region Methods

        public override string ToString()
        {
            // Produces the four numbers in viewBox order, for example "0 0 100 50".
            return string.Join(" ", SvgUnit.Format(MinX), SvgUnit.Format(MinY), SvgUnit.Format(Width), SvgUnit.Format(Height));
        }

        #endregion
    }

    public struct SvgPoint
    {
        public SvgPoint(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }

        public float Y { get; set; }
    }
}
