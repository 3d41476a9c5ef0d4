/*
 * Text elements of the SVG model: text, tspan and textPath share one base that keeps position,
 * size, font and anchor as SVG attributes and the string as element content. The base also
 * estimates the drawn box with System.Drawing, using one shared measuring Graphics, and merges
 * that box with the boxes of the child elements.
 */
using System.Drawing;
using Toolkit.Drawing.SVG.DOM.DataTypes;

namespace Toolkit.Drawing.SVG.DOM.Text
{
    /// <summary>
    /// Stored as an enum and written lowercased by the unparser's enum formatting, so Middle
    /// becomes "middle".
    /// </summary>
    public enum SvgTextAnchor
    {
        Start,
        Middle,
        End
    }

    public abstract class SvgTextBase : SvgVisualElement
    {
        #region Fields

        /// <summary>
        /// Shared by all text elements and used only to measure strings; every use happens under a
        /// lock on this object.
        /// </summary>
        private static readonly Graphics _Measure = Graphics.FromImage(new Bitmap(1, 1));

        #endregion

        #region Constructors

        protected SvgTextBase(string elementName) : base(elementName)
        {
        }

        #endregion

        #region Properties

        public string Text
        {
            get { return Content; }
            set { Content = value; }
        }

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

        public SvgUnit FontSize
        {
            get { return Get<SvgUnit>("font-size"); }
            set { Set("font-size", value); }
        }

        public Font FontFamily
        {
            get { return Get<Font>("font-family"); }
            set
            {
                Set("font-family", value);
                // A non-bold font stores null, which the unparser leaves out, so a weight set by
                // an earlier bold font is not written.
                Set("font-weight", value.Bold ? "bold" : null);
                Set("font-style", value.Italic ? "italic" : null);
            }
        }

        public SvgTextAnchor TextAnchor
        {
            get { return Get<SvgTextAnchor>("text-anchor"); }
            set { Set("text-anchor", value); }
        }

        // The text measured with System.Drawing in its font and size, placed by its anchor around (X, Y), Y being the baseline.
        public override RectangleF Bounds
        {
            get
            {
                RectangleF bounds = RectangleF.Empty;
                if (!string.IsNullOrEmpty(Text))
                {
                    Font font = FontFamily;
                    // Fallbacks when no font is set: serif family and regular style, so a bare
                    // element still measures.
                    System.Drawing.FontFamily family = font == null ? System.Drawing.FontFamily.GenericSerif : font.FontFamily;
                    FontStyle style = font == null ? FontStyle.Regular : font.Style;
                    // Size comes from font-size when positive, then from the font, then 16; with
                    // no font and no font-size this gives serif at 16 px.
                    float size = FontSize > 0 ? FontSize : font == null ? 16 : font.Size;
                    float width;
                    // Pixel units keep the measured width in the same units as X and Y.
                    using (Font measured = new Font(family, size, style, GraphicsUnit.Pixel))
                    {
                        lock (_Measure)
                        {
                            // GenericTypographic leaves out the padding the default format adds
                            // around the string, so the width is the text's own width.
                            width = _Measure.MeasureString(Text, measured, PointF.Empty, StringFormat.GenericTypographic).Width;
                        }
                    }
                    // Ascent and descent are given in font design units and scaled by size over em
                    // height; with em 2048 and ascent 1536 at size 16, ascent is 16 * 1536 / 2048
                    // = 12.
                    float ascent = size * family.GetCellAscent(style) / family.GetEmHeight(style);
                    float descent = size * family.GetCellDescent(style) / family.GetEmHeight(style);
                    // For a width of 40 at X = 100, Middle gives left 80, End gives 60, and Start
                    // keeps 100.
                    float left = TextAnchor == SvgTextAnchor.Middle ? X - width / 2 : TextAnchor == SvgTextAnchor.End ? X - width : X;
                    // Y is the baseline, so the box starts one ascent above it and is ascent plus
                    // descent tall.
                    bounds = new RectangleF(left, Y - ascent, width, ascent + descent);
                }
                RectangleF children = Union(Children);
                // RectangleF.IsEmpty is true for zero width or height, so empty text yields only
                // the children's box, and a childless element yields only the text box.
                return bounds.IsEmpty ? children : children.IsEmpty ? bounds : RectangleF.Union(bounds, children);
            }
        }

        #endregion
    }

    public class SvgText : SvgTextBase
    {
        public SvgText() : base("text")
        {
        }
    }

    public class SvgTextSpan : SvgTextBase
    {
        public SvgTextSpan() : base("tspan")
        {
        }
    }

    public class SvgTextPath : SvgTextBase
    {
        #region Constructors

        public SvgTextPath() : base("textPath")
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The "xlink:" prefix is mapped to the xlink namespace when the element is written.
        /// </summary>
        public string ReferencedElement
        {
            get { return Get<string>("xlink:href"); }
            set { Set("xlink:href", value); }
        }

        #endregion
    }
}
