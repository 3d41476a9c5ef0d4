/*
 * Represents an SVG image element that references external content through xlink:href. Its
 * position, size and link are stored as attributes. Its bounds are the rectangle formed by x, y,
 * width and height.
 */
using System;
using System.Drawing;
using Toolkit.Drawing.SVG.DOM;
using Toolkit.Drawing.SVG.DOM.DataTypes;

namespace Toolkit.Drawing.Drawing.SVG.DOM.Image
{
    public class SvgImage : SvgVisualElement
    {
        #region Constructors

        public SvgImage() : base("image")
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

        public Uri ReferencedElement
        {
            // The attribute key includes the "xlink:" prefix as a literal string.
            get { return Get<Uri>("xlink:href"); }
            set { Set("xlink:href", value); }
        }

        /// <summary>
        /// The units convert implicitly to float. For example, x 5, y 5, width 20 and height 10
        /// give the rectangle (5, 5, 20, 10).
        /// </summary>
        public override RectangleF Bounds => new RectangleF(X, Y, Width, Height);

        #endregion
    }
}
