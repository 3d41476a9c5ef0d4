/*
 * Root svg element of the document model; width, height and viewBox are kept in the element's
 * attribute store under their SVG attribute names, so they are written out like any other
 * attribute.
 */
using Toolkit.Drawing.SVG.DOM.DataTypes;
using Toolkit.Drawing.SVG.Engines;

namespace Toolkit.Drawing.SVG.DOM
{
    public class SvgDocument : SvgElement
    {
        #region Constructors

        public SvgDocument() : base("svg")
        {
        }

        #endregion

        #region Properties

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

        public SvgViewBox ViewBox
        {
            get { return Get<SvgViewBox>("viewBox"); }
            set { Set("viewBox", value); }
        }

        #endregion

        #region Methods

        // Rendered by the Svg package from the unparsed SVG text.
        public System.Drawing.Bitmap Draw()
        {
            // Each call serialises the whole tree again and parses the text anew, so edits made
            // before the call are part of the drawing.
            return global::Svg.SvgDocument.FromSvg<global::Svg.SvgDocument>(SvgXmlUnparser.Run(this).ToString()).Draw();
        }

        #endregion
    }
}
