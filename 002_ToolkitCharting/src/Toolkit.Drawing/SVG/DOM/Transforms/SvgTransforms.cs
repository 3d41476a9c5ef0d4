/*
 * SVG transform list: each transform builds a fresh GDI+ Matrix and prints itself as name(values),
 * while the collection multiplies the matrices in list order for drawing and joins the printed
 * forms with spaces for the transform attribute.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using Toolkit.Drawing.SVG.DOM.DataTypes;

namespace Toolkit.Drawing.SVG.DOM.Transforms
{
    public abstract class SvgTransform
    {
        #region Properties

        /// <summary>
        /// Each read builds a new Matrix that the caller owns and must dispose, as GetMatrix does
        /// with its using block.
        /// </summary>
        public abstract Matrix Matrix { get; }

        protected abstract string Name { get; }

        protected abstract float[] Values { get; }

        #endregion

        #region Methods

        public override string ToString()
        {
            // Values are joined with commas and no spaces, each formatted by SvgUnit.Format.
            return Name + "(" + string.Join(",", Values.Select(SvgUnit.Format)) + ")";
        }

        #endregion
    }

    public class SvgTransformCollection : List<SvgTransform>
    {
        #region Methods

        /// <summary>
        /// An empty list gives the identity matrix; the returned matrix belongs to the caller.
        /// </summary>
        public Matrix GetMatrix()
        {
            Matrix result = new Matrix();
            foreach (SvgTransform transform in this)
            {
                using (Matrix matrix = transform.Matrix)
                {
                    // Multiply prepends by default, so a later transform in the list acts on
                    // points first, as in an SVG transform attribute: [translate(10,0),
                    // scale(2,2)] maps (1,1) to (2,2) and then to (12,2).
                    result.Multiply(matrix);
                }
            }
            return result;
        }

        public override string ToString()
        {
            return string.Join(" ", this);
        }

        #endregion
    }

    public class SvgTranslate : SvgTransform
    {
        private readonly float _X;
        private readonly float _Y;

        /// <summary>
        /// A single value translates along x only, as SVG allows translate(x).
        /// </summary>
        public SvgTranslate(float x, float y = 0)
        {
            _X = x;
            _Y = y;
        }

        /// <summary>
        /// Arguments are m11, m12, m21, m22, dx, dy, so only the offset part is set.
        /// </summary>
        public override Matrix Matrix => new Matrix(1, 0, 0, 1, _X, _Y);

        protected override string Name => "translate";

        protected override float[] Values => new[] { _X, _Y };
    }

    public class SvgScale : SvgTransform
    {
        private readonly float _X;
        private readonly float _Y;

        public SvgScale(float x, float y)
        {
            _X = x;
            _Y = y;
        }

        public override Matrix Matrix => new Matrix(_X, 0, 0, _Y, 0, 0);

        protected override string Name => "scale";

        protected override float[] Values => new[] { _X, _Y };
    }

    public class SvgRotate : SvgTransform
    {
        private readonly float _Angle;
        private readonly float _CenterX;
        private readonly float _CenterY;

        public SvgRotate(float angle, float centerX, float centerY)
        {
            _Angle = angle;
            _CenterX = centerX;
            _CenterY = centerY;
        }

        public override Matrix Matrix
        {
            get
            {
                Matrix matrix = new Matrix();
                // The angle is in degrees and the rotation turns about the given centre rather
                // than the origin.
                matrix.RotateAt(_Angle, new System.Drawing.PointF(_CenterX, _CenterY));
                return matrix;
            }
        }

        protected override string Name => "rotate";

        protected override float[] Values => new[] { _Angle, _CenterX, _CenterY };
    }

    public class SvgMatrix : SvgTransform
    {
        private readonly List<float> _Points;

        /// <summary>
        /// The list must hold at least six values, a b c d e f in SVG order; it is stored as given,
        /// not copied, so later edits to it change this transform.
        /// </summary>
        public SvgMatrix(List<float> points)
        {
            _Points = points;
        }

        public override Matrix Matrix => new Matrix(_Points[0], _Points[1], _Points[2], _Points[3], _Points[4], _Points[5]);

        protected override string Name => "matrix";

        protected override float[] Values => _Points.ToArray();
    }
}
