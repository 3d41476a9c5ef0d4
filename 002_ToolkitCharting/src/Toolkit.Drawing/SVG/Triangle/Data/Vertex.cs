/*
 * An immutable point in double precision for the triangulation code; its coordinates are set only
 * by the constructor.
 */
namespace Toolkit.Drawing.SVG.Triangle.Data
{
    public class Vertex
    {
        #region Constructors

        public Vertex(double x, double y)
        {
            X = x;
            Y = y;
        }

        #endregion

        #region Properties

        public double X { get; private set; }

        public double Y { get; private set; }

        #endregion
    }
}
