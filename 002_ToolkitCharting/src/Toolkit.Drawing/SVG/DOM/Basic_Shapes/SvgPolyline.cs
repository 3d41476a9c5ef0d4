/*
 * Represents SVG polyline and polygon elements whose coordinates are kept as one flat list of
 * numbers. Polygon reuses the polyline behaviour with a different element name.
 */
using System.Collections.Generic;
using System.Drawing;
using Toolkit.Drawing.SVG.DOM.DataTypes;

namespace Toolkit.Drawing.SVG.DOM.Basic_Shapes
{
    public class SvgPolyline : SvgVisualElement
    {
        #region Constructors

        public SvgPolyline() : this("polyline")
        {
        }

        protected SvgPolyline(string elementName) : base(elementName)
        {
        }

        #endregion

        #region Properties

        public SvgUnitCollection Points
        {
            get { return Get<SvgUnitCollection>("points"); }
            set { Set("points", value); }
        }

        public override RectangleF Bounds
        {
            get
            {
                List<PointF> points = new List<PointF>();
                // Numbers are read in x, y pairs. For example, [0, 0, 4, 3, 7] yields (0, 0) and
                // (4, 3), and the unpaired final value is ignored.
                for (int i = 0; i + 1 < Points.Count; i += 2)
                {
                    points.Add(new PointF(Points[i], Points[i + 1]));
                }
                return BoundsOf(points);
            }
        }

        #endregion
    }

    public class SvgPolygon : SvgPolyline
    {
        /// <summary>
        /// The protected constructor lets the subclass keep its points and bounds logic while
        /// writing "polygon" as the element name.
        /// </summary>
        public SvgPolygon() : base("polygon")
        {
        }
    }
}
