/*
 * Represents an SVG style element whose text content holds a stylesheet. The type attribute is
 * preset to CSS.
 */
using Toolkit.Drawing.SVG.DOM;

namespace Toolkit.Drawing.Drawing.SVG.DOM.Document_Structure
{
    public class SvgStyle : SvgElement
    {
        #region Constructors

        public SvgStyle() : base("style")
        {
            Set("type", "text/css");
        }

        #endregion

        #region Properties

        public string Text
        {
            get { return Content; }
            set { Content = value; }
        }

        #endregion
    }
}
