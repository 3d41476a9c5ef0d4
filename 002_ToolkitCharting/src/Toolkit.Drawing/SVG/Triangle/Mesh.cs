using System.Collections.Generic;
using System.Linq;
using Toolkit.Drawing.SVG.Triangle.Data;
using Toolkit.Drawing.SVG.Triangle.Geometry;

namespace Toolkit.Drawing.SVG.Triangle
{
    // The triangulation of the polygon that the input points form in their order (ear clipping), triangles as triples of point indexes.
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

            // The sign of the outline's area tells which way it turns: an ear turns the same way.
            double area = Enumerable.Range(0, n).Sum(i => Vertices[i].X * Vertices[(i + 1) % n].Y - Vertices[(i + 1) % n].X * Vertices[i].Y);
            List<int> polygon = Enumerable.Range(0, n).ToList();

            while (polygon.Count > 3)
            {
                // A simple outline always has an ear; where none is found (points on one line, a crossing outline) the first corner is taken.
                int ear = Enumerable.Range(0, polygon.Count).FirstOrDefault(i => IsEar(polygon, i, area));
                Triangles.Add(new[] { polygon[(ear + polygon.Count - 1) % polygon.Count], polygon[ear], polygon[(ear + 1) % polygon.Count] });
                polygon.RemoveAt(ear);
            }
            if (polygon.Count == 3)
            {
                Triangles.Add(polygon.ToArray());
            }
        }

        // Whether the corner i of the polygon turns as the outline does and no other point lies inside its triangle.
        private bool IsEar(List<int> polygon, int i, double area)
        {
            Vertex a = Vertices[polygon[(i + polygon.Count - 1) % polygon.Count]], b = Vertices[polygon[i]], c = Vertices[polygon[(i + 1) % polygon.Count]];
            return Turn(a, b, c) * area > 0 && !polygon.Select(k => Vertices[k]).Any(p => p != a && p != b && p != c
                && Turn(a, b, p) * area > 0 && Turn(b, c, p) * area > 0 && Turn(c, a, p) * area > 0);
        }

        // Twice the signed area of the triangle abc: positive when it turns counter-clockwise (in y-up axes).
        private static double Turn(Vertex a, Vertex b, Vertex c)
        {
            return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
        }

        #endregion
    }
}
