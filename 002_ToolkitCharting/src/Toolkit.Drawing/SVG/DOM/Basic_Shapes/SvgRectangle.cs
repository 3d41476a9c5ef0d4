/*
 * Represents an SVG rect element whose position, size and corner radii are stored as attributes.
 */
using System.Drawing;
using Toolkit.Drawing.SVG.DOM.DataTypes;

namespace Toolkit.Drawing.SVG.DOM.Basic_Shapes
{
    public class SvgRectangle : SvgVisualElement
    {
        #region Constructors

        public SvgRectangle() : base("rect")
        {
        }

        #endregion

        #region Properties

        public SvgUnit X
        {
            get { return Get<SvgUnit>("x"); }
            set { Set("x", value); }
        }

        public SvgUnit Y
        {
            get { return Get<SvgUnit>("y"); }
            set { Set("y", value); }
        }

        public SvgUnit Width
        {
            get { return Get<SvgUnit>("width"); }
            set { Set("width", value); }
        }

        public SvgUnit Height
        {
            get { return Get<SvgUnit>("height"); }
            set { Set("height", value); }
        }

        public SvgUnit CornerRadiusX
        {
            get { return Get<SvgUnit>("rx"); }
            set { Set("rx", value); }
        }

        public SvgUnit CornerRadiusY
        {
            get { return Get<SvgUnit>("ry"); }
            set { Set("ry", value); }
        }

        /// <summary>
        /// The corner radii do not affect the bounds; a rounded rectangle has the same box as a
        /// square-cornered one.
        /// </summary>
        public override RectangleF Bounds => new RectangleF(X, Y, Width, Height);

        #endregion
    }
}
