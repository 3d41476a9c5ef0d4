using System.Collections.Generic;
using System.Linq;
using Toolkit.Drawing.SVG.Triangle.Data;
using Toolkit.Drawing.SVG.Triangle.Geometry;

namespace Toolkit.Drawing.SVG.Triangle
{
    // The Delaunay triangulation of the input points (Bowyer-Watson), triangles as triples of point indexes.
    public class Mesh
    {
        #region Properties

        internal IList<Vertex> Vertices { get; private set; } = new List<Vertex>();

        internal IList<int[]> Triangles { get; private set; } = new List<int[]>();

        internal IList<int[]> Segments { get; private set; } = new List<int[]>();

        #endregion

        #region Methods

        public void Triangulate(InputGeometry input)
        {
            Vertices = input.Points.ToList();
            Segments = input.Segments.ToList();
            Triangles = new List<int[]>();
            int n = Vertices.Count;
            if (n < 3)
            {
                return;
            }

            // A triangle far around all the points (so that the thin triangles along their hull are kept); its corners are removed at the end.
            double minX = Vertices.Min(v => v.X), minY = Vertices.Min(v => v.Y);
            double size = (System.Math.Max(Vertices.Max(v => v.X) - minX, Vertices.Max(v => v.Y) - minY) + 1) * 1e6;
            List<Vertex> points = new List<Vertex>(Vertices)
            {
                new Vertex(minX - size, minY - size),
                new Vertex(minX + 2 * size, minY - size),
                new Vertex(minX - size, minY + 2 * size)
            };
            List<int[]> triangles = new List<int[]> { new[] { n, n + 1, n + 2 } };

            for (int i = 0; i < n; i++)
            {
                Vertex p = points[i];
                if (Vertices.Take(i).Any(v => v.X == p.X && v.Y == p.Y))
                {
                    continue;
                }
                // The triangles whose circumcircle holds the point leave a hole; its rim is joined to the point.
                List<int[]> bad = triangles.Where(t => InCircle(points[t[0]], points[t[1]], points[t[2]], p)).ToList();
                List<int[]> edges = bad.SelectMany(t => new[] { new[] { t[0], t[1] }, new[] { t[1], t[2] }, new[] { t[2], t[0] } }).ToList();
                triangles.RemoveAll(bad.Contains);
                triangles.AddRange(edges.Where(e => !edges.Any(o => o[0] == e[1] && o[1] == e[0])).Select(e => new[] { e[0], e[1], i }));
            }

            Triangles = triangles.Where(t => t.All(k => k < n)).ToList();
        }

        // Whether d lies inside the circumcircle of the triangle abc (of either orientation).
        private static bool InCircle(Vertex a, Vertex b, Vertex c, Vertex d)
        {
            double ax = a.X - d.X, ay = a.Y - d.Y, bx = b.X - d.X, by = b.Y - d.Y, cx = c.X - d.X, cy = c.Y - d.Y;
            double det = (ax * ax + ay * ay) * (bx * cy - cx * by) - (bx * bx + by * by) * (ax * cy - cx * ay) + (cx * cx + cy * cy) * (ax * by - bx * ay);
            double orientation = (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
            return orientation > 0 ? det > 0 : det < 0;
        }

        #endregion
    }
}
