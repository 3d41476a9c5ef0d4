/*
 * Represents SVG circle and ellipse elements whose centre and radii are stored as attributes. Each
 * one's bounds are the box that encloses the shape around its centre.
 */
using System.Drawing;
using Toolkit.Drawing.SVG.DOM.DataTypes;

namespace Toolkit.Drawing.SVG.DOM.Basic_Shapes
{
    public class SvgCircle : SvgVisualElement
    {
        #region Constructors

        public SvgCircle() : base("circle")
        {
        }

        #endregion

        #region Properties

        public SvgUnit CenterX
        {
            get { return Get<SvgUnit>("cx"); }
            set { Set("cx", value); }
        }

        public SvgUnit CenterY
        {
            get { return Get<SvgUnit>("cy"); }
            set { Set("cy", value); }
        }

        public SvgUnit Radius
        {
            get { return Get<SvgUnit>("r"); }
            set { Set("r", value); }
        }

        /// <summary>
        /// The box extends one radius in each direction from the centre. For example, cx 10, cy 20
        /// and r 5 give (5, 15, 10, 10).
        /// </summary>
        public override RectangleF Bounds => new RectangleF(CenterX - Radius, CenterY - Radius, 2 * Radius, 2 * Radius);

        #endregion
    }

    public class SvgEllipse : SvgVisualElement
    {
        #region Constructors

        public SvgEllipse() : base("ellipse")
        {
        }

        #endregion

        #region Properties

        public SvgUnit CenterX
        {
            get { return Get<SvgUnit>("cx"); }
            set { Set("cx", value); }
        }

        public SvgUnit CenterY
        {
            get { return Get<SvgUnit>("cy"); }
            set { Set("cy", value); }
        }

        public SvgUnit RadiusX
        {
            get { return Get<SvgUnit>("rx"); }
            set { Set("rx", value); }
        }

        public SvgUnit RadiusY
        {
            get { return Get<SvgUnit>("ry"); }
            set { Set("ry", value); }
        }

        /// <summary>
        /// Each axis uses its own radius. For example, cx 0, cy 0, rx 4 and ry 2 give (-4, -2, 8,
        /// 4).
        /// </summary>
        public override RectangleF Bounds => new RectangleF(CenterX - RadiusX, CenterY - RadiusY, 2 * RadiusX, 2 * RadiusY);

        #endregion
    }
}
