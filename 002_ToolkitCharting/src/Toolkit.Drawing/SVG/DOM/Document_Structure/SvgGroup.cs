/*
 * Represents the SVG g and defs container elements. A group's bounds are computed from its
 * children.
 */
using System.Drawing;

namespace Toolkit.Drawing.SVG.DOM.Document_Structure
{
    public class SvgGroup : SvgVisualElement
    {
        #region Constructors

        public SvgGroup() : base("g")
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The box covers every child element together, as combined by Union.
        /// </summary>
        public override RectangleF Bounds => Union(Children);

        #endregion
    }

    public class SvgDefinitionList : SvgElement
    {
        public SvgDefinitionList() : base("defs")
        {
        }
    }
}
