/*
 * Represents an SVG line element given by its two endpoints, stored as attributes.
 */
using System.Drawing;
using Toolkit.Drawing.SVG.DOM.DataTypes;

namespace Toolkit.Drawing.SVG.DOM.Basic_Shapes
{
    public class SvgLine : SvgVisualElement
    {
        #region Constructors

        public SvgLine() : base("line")
        {
        }

        #endregion

        #region Properties

        public SvgUnit StartX
        {
            get { return Get<SvgUnit>("x1"); }
            set { Set("x1", value); }
        }

        public SvgUnit StartY
        {
            get { return Get<SvgUnit>("y1"); }
            set { Set("y1", value); }
        }

        public SvgUnit EndX
        {
            get { return Get<SvgUnit>("x2"); }
            set { Set("x2", value); }
        }

        public SvgUnit EndY
        {
            get { return Get<SvgUnit>("y2"); }
            set { Set("y2", value); }
        }

        /// <summary>
        /// The bounds enclose the two endpoints. A horizontal or vertical line therefore gives a
        /// box that is zero in one dimension.
        /// </summary>
        public override RectangleF Bounds => BoundsOf(new[] { new PointF(StartX, StartY), new PointF(EndX, EndY) });

        #endregion
    }
}
