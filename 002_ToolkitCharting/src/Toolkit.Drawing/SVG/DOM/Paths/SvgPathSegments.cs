/*
 * Defines the path segments that make up SVG path data: move-to, line, close and elliptical arc.
 * Each segment keeps its start and end points, writes its own command text, and reports the points
 * used for bounds. Arcs are sampled along their curve, so a bulging arc widens the box beyond its
 * endpoints.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Toolkit.Drawing.SVG.DOM.DataTypes;

namespace Toolkit.Drawing.SVG.DOM.Paths
{
    /// <summary>
    /// The numeric values are written directly as the arc's large-arc flag.
    /// </summary>
    public enum SvgArcSize
    {
        Small = 0,
        Large = 1
    }

    /// <summary>
    /// The numeric values are written directly as the arc's sweep flag.
    /// </summary>
    public enum SvgArcSweep
    {
        Negative = 0,
        Positive = 1
    }

    public abstract class SvgPathSegment
    {
        #region Constructors

        protected SvgPathSegment(PointF start, PointF end)
        {
            Start = start;
            End = end;
        }

        #endregion

        #region Properties

        public PointF Start { get; set; }

        public PointF End { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// By default only the end point is reported, since the start equals the previous segment's
        /// end.
        /// </summary>
        internal virtual IEnumerable<PointF> Points()
        {
            return new[] { End };
        }

        protected static string Format(PointF point)
        {
            return SvgUnit.Format(point.X) + " " + SvgUnit.Format(point.Y);
        }

        #endregion
    }

    public class SvgMoveToSegment : SvgPathSegment
    {
        /// <summary>
        /// A move-to has one position, which serves as both start and end.
        /// </summary>
        public SvgMoveToSegment(PointF position) : base(position, position)
        {
        }

        public override string ToString()
        {
            return "M " + Format(End);
        }
    }

    public class SvgLineSegment : SvgPathSegment
    {
        public SvgLineSegment(PointF start, PointF end) : base(start, end)
        {
        }

        /// <summary>
        /// A line reports both its ends, so even a line that opens a path is fully covered by the
        /// bounds.
        /// </summary>
        internal override IEnumerable<PointF> Points()
        {
            return new[] { Start, End };
        }

        public override string ToString()
        {
            return "L " + Format(End);
        }
    }

    public class SvgClosePathSegment : SvgPathSegment
    {
        /// <summary>
        /// A close segment carries no coordinates of its own, so it uses empty points.
        /// </summary>
        public SvgClosePathSegment() : base(PointF.Empty, PointF.Empty)
        {
        }

        internal override IEnumerable<PointF> Points()
        {
            // Adds nothing to the bounds, because closing only returns to a point already counted.
            return new PointF[0];
        }

        public override string ToString()
        {
            return "Z";
        }
    }

    public class SvgArcSegment : SvgPathSegment
    {
        #region Constructors

        public SvgArcSegment(PointF start, float radiusX, float radiusY, float angle, SvgArcSize size, SvgArcSweep sweep, PointF end) : base(start, end)
        {
            RadiusX = radiusX;
            RadiusY = radiusY;
            Angle = angle;
            Size = size;
            Sweep = sweep;
        }

        #endregion

        #region Properties

        public float RadiusX { get; set; }

        public float RadiusY { get; set; }

        public float Angle { get; set; }

        public SvgArcSize Size { get; set; }

        public SvgArcSweep Sweep { get; set; }

        #endregion

        #region Methods

        public override string ToString()
        {
            // Writes radii, rotation, the two flags as 0 or 1, then the end point, for example "A
            // 5 5 0 1 0 10 0".
            return "A " + SvgUnit.Format(RadiusX) + " " + SvgUnit.Format(RadiusY) + " " + SvgUnit.Format(Angle) + " " + (int)Size + " " + (int)Sweep + " " + Format(End);
        }

        // Points along the arc (SVG 1.1 appendix F.6.5, endpoint to center parameterization).
        internal override IEnumerable<PointF> Points()
        {
            // Zero radii or identical endpoints give no ellipse to sample, so only the endpoints
            // are reported.
            if (RadiusX == 0 || RadiusY == 0 || Start == End)
            {
                return new[] { Start, End };
            }
            // The rotation angle is given in degrees and is converted to radians here.
            double phi = Angle * Math.PI / 180, cos = Math.Cos(phi), sin = Math.Sin(phi);
            double dx = (Start.X - End.X) / 2.0, dy = (Start.Y - End.Y) / 2.0;
            // Rotates half the difference between start and end into the ellipse's own axes.
            double x1 = cos * dx + sin * dy, y1 = -sin * dx + cos * dy;
            double rx = Math.Abs(RadiusX), ry = Math.Abs(RadiusY);
            double lambda = x1 * x1 / (rx * rx) + y1 * y1 / (ry * ry);
            // If the radii are too small to reach both endpoints, both are scaled by the same
            // factor until the ellipse passes through them exactly.
            if (lambda > 1)
            {
                rx *= Math.Sqrt(lambda);
                ry *= Math.Sqrt(lambda);
            }
            double num = rx * rx * ry * ry - rx * rx * y1 * y1 - ry * ry * x1 * x1;
            // Math.Max(0, …) prevents the square root of a small negative value caused by
            // rounding. The sign chooses which of the two possible centres is used: it is negative
            // when the large-arc flag and the sweep flag are equal.
            double coef = Math.Sqrt(Math.Max(0, num / (rx * rx * y1 * y1 + ry * ry * x1 * x1))) * ((Size == SvgArcSize.Large) == (Sweep == SvgArcSweep.Positive) ? -1 : 1);
            double cx1 = coef * rx * y1 / ry, cy1 = -coef * ry * x1 / rx;
            // Rotates the centre back and shifts it to the midpoint of the endpoints.
            double cx = cos * cx1 - sin * cy1 + (Start.X + End.X) / 2.0, cy = sin * cx1 + cos * cy1 + (Start.Y + End.Y) / 2.0;
            double theta = Math.Atan2((y1 - cy1) / ry, (x1 - cx1) / rx);
            // delta is the angle swept from start to end. Later it is forced to be positive for a
            // positive sweep and negative for a negative one.
            double delta = Math.Atan2((-y1 - cy1) / ry, (-x1 - cx1) / rx) - theta;
            if (Sweep == SvgArcSweep.Positive && delta < 0)
            {
                delta += 2 * Math.PI;
            }
            else if (Sweep == SvgArcSweep.Negative && delta > 0)
            {
                delta -= 2 * Math.PI;
            }
            // Traced example: start (0,0), end (2,0), rx=ry=1, angle 0, small arc, positive sweep.
            // This gives x1=-1, y1=0 and lambda=1, so the radii stay unchanged. The centre is
            // (1,0), theta=π, and delta=-π becomes π after the adjustment.
            List<PointF> points = new List<PointF> { Start, End };
            // Adds 31 evenly spaced interior points. In the example above they run from angle π
            // toward 2π, which is the half circle with y below 0.
            for (int i = 1; i < 32; i++)
            {
                double t = theta + delta * i / 32;
                double ex = rx * Math.Cos(t), ey = ry * Math.Sin(t);
                points.Add(new PointF((float)(cos * ex - sin * ey + cx), (float)(sin * ex + cos * ey + cy)));
            }
            return points;
        }

        #endregion
    }
}
