/*
 * Turns a triangulated Mesh into SVG paths for drawing: each index array becomes one path that
 * moves to its first point and draws lines through the rest, closed for triangles and left open
 * for segments, all collected in a new group.
 */
using System.Collections.Generic;
using System.Drawing;
using Toolkit.Drawing.SVG.DOM.Document_Structure;
using Toolkit.Drawing.SVG.DOM.Paths;

namespace Toolkit.Drawing.SVG.Triangle.IO
{
    // Writes a mesh as SVG: a path per triangle or per segment, in a group.
    public class Triangulate
    {
        #region Methods

        public SvgGroup DrawTriangles(Mesh mesh)
        {
            return Draw(mesh, mesh.Triangles, true);
        }

        public SvgGroup DrawSegments(Mesh mesh)
        {
            return Draw(mesh, mesh.Segments, false);
        }

        private static SvgGroup Draw(Mesh mesh, IEnumerable<int[]> shapes, bool closed)
        {
            SvgGroup group = new SvgGroup();
            foreach (int[] shape in shapes)
            {
                SvgPath path = new SvgPath();
                path.PathData.Add(new SvgMoveToSegment(Point(mesh, shape[0])));
                for (int i = 1; i < shape.Length; i++)
                {
                    // Each line starts at the end of the previous path segment, so the lines chain
                    // through the points in their array order.
                    path.PathData.Add(new SvgLineSegment(path.PathData.Last.End, Point(mesh, shape[i])));
                }
                if (closed)
                {
                    path.PathData.Add(new SvgClosePathSegment());
                }
                group.Children.Add(path);
            }
            return group;
        }

        private static PointF Point(Mesh mesh, int index)
        {
            // Coordinates are narrowed from double to float for System.Drawing, which keeps about
            // seven significant digits.
            return new PointF((float)mesh.Vertices[index].X, (float)mesh.Vertices[index].Y);
        }

        #endregion
    }
}
