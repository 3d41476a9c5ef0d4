/*
 * Represents an SVG path element whose d attribute holds an ordered list of segments. The list is
 * written as its segments' text joined by spaces. The path's bounds are computed from the points
 * its segments report.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Toolkit.Drawing.SVG.DOM.Paths
{
    public class SvgPath : SvgVisualElement
    {
        #region Constructors

        public SvgPath() : base("path")
        {
            // Starts with an empty list, so PathData is not null before segments are added.
            PathData = new SvgPathSegmentList();
        }

        #endregion

        #region Properties

        public SvgPathSegmentList PathData
        {
            get { return Get<SvgPathSegmentList>("d"); }
            set { Set("d", value); }
        }

        /// <summary>
        /// Each segment contributes its own points, such as sampled arc points, and all of them are
        /// passed together to BoundsOf.
        /// </summary>
        public override RectangleF Bounds => BoundsOf(PathData.SelectMany(segment => segment.Points()));

        #endregion
    }

    public class SvgPathSegmentList : List<SvgPathSegment>
    {
        #region Properties

        /// <summary>
        /// Throws on an empty list, so callers must add a segment first, normally a move-to.
        /// </summary>
        public SvgPathSegment Last => this[Count - 1];

        #endregion

        #region Methods

        public override string ToString()
        {
            return string.Join(" ", this);
        }

        #endregion
    }
}
