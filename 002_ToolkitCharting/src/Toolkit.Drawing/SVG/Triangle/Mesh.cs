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
                Triangles.Add(Corner(polygon, ear));
                polygon.RemoveAt(ear);
            }
            if (polygon.Count == 3)
            {
                Triangles.Add(polygon.ToArray());
            }
        }

        // The corner i of the polygon between its two neighbours, as point indexes.
        private static int[] Corner(List<int> polygon, int i)
        {
            return new[] { polygon[(i + polygon.Count - 1) % polygon.Count], polygon[i], polygon[(i + 1) % polygon.Count] };
        }

        // Whether the corner i of the polygon turns as the outline does and no other point lies inside its triangle.
        private bool IsEar(List<int> polygon, int i, double area)
        {
            int[] corner = Corner(polygon, i);
            Vertex a = Vertices[corner[0]], b = Vertices[corner[1]], c = Vertices[corner[2]];
            return Turn(a, b, c) * area > 0 && !polygon.Except(corner).Select(k => Vertices[k])
                .Any(p => Turn(a, b, p) * area > 0 && Turn(b, c, p) * area > 0 && Turn(c, a, p) * area > 0);
        }

        // Twice the signed area of the triangle abc: positive when it turns counter-clockwise (in y-up axes).
        private static double Turn(Vertex a, Vertex b, Vertex c)
        {
            return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
        }

        #endregion
    }
}
