/*
 * Collects the input for Mesh.Triangulate: points are numbered in the order they are added, and
 * segments refer to those numbers.
 */
using System.Collections.Generic;
using Toolkit.Drawing.SVG.Triangle.Data;

namespace Toolkit.Drawing.SVG.Triangle.Geometry
{
    // The points to triangulate and the segments (pairs of point indexes) drawn with them.
    public class InputGeometry
    {
        #region Fields

        private readonly List<Vertex> _Points = new List<Vertex>();
        private readonly List<int[]> _Segments = new List<int[]>();

        #endregion

        #region Properties

        public IEnumerable<Vertex> Points => _Points;

        public int Count => _Points.Count;

        internal IEnumerable<int[]> Segments => _Segments;

        #endregion

        #region Methods

        /// <summary>
        /// The order of calls is the outline order that Mesh.Triangulate follows, so points must be
        /// added walking around the shape.
        /// </summary>
        public void AddPoint(double x, double y)
        {
            _Points.Add(new Vertex(x, y));
        }

        public void AddSegment(int p0, int p1)
        {
            // Indexes are stored without a range check.
            _Segments.Add(new[] { p0, p1 });
        }

        #endregion
    }
}
