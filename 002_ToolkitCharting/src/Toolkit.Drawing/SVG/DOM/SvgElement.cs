/*
 * Holds an SVG element tree in memory. Each element keeps its attributes in one dictionary under
 * their SVG names, and each typed property reads and writes through Get and Set. Visual elements
 * add paint, stroke and opacity properties and an abstract Bounds. TransformedBounds maps those
 * bounds through the element's transform matrix. Union merges the transformed bounds of a set of
 * elements and skips non-visual elements and empty rectangles.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Toolkit.Drawing.SVG.DOM.DataTypes;
using Toolkit.Drawing.SVG.DOM.Pathing;
using Toolkit.Drawing.SVG.DOM.Transforms;

namespace Toolkit.Drawing.SVG.DOM
{
    public abstract class SvgElement
    {
        #region Constructors

        protected SvgElement(string elementName)
        {
            ElementName = elementName;
            Children = new List<SvgElement>();
        }

        #endregion

        #region Properties

        public string ElementName { get; set; }

        public IList<SvgElement> Children { get; private set; }

        /// <summary>
        /// Every property below is a view on this dictionary: setting one replaces its entry, and a
        /// missing entry reads as the type's default.
        /// </summary>
        internal IDictionary<string, object> Attributes { get; } = new Dictionary<string, object>();

        internal string Content { get; set; }

        public string ID
        {
            get { return Get<string>("id"); }
            set { Set("id", value); }
        }

        public string Class
        {
            get { return Get<string>("class"); }
            set { Set("class", value); }
        }

        /// <summary>
        /// The first read creates an empty collection and stores it, so callers can add to it at
        /// once. That read also leaves a "transform" entry behind even if nothing is added, which
        /// is why TransformedBounds reads the raw entry and treats null and empty alike.
        /// </summary>
        public SvgTransformCollection Transforms
        {
            get
            {
                if (Get<SvgTransformCollection>("transform") == null)
                {
                    Set("transform", new SvgTransformCollection());
                }
                return Get<SvgTransformCollection>("transform");
            }
            set { Set("transform", value); }
        }

        #endregion

        #region Methods

        public bool HasChildren()
        {
            return Children.Count > 0;
        }

        /// <summary>
        /// Gives default(T) when the name is absent or its value is of another type. For example,
        /// Get&lt;float&gt;("opacity") on an unset element gives 0, and so does a boxed double
        /// stored there, because a boxed double is not a float.
        /// </summary>
        protected T Get<T>(string name)
        {
            object value;
            return Attributes.TryGetValue(name, out value) && value is T ? (T)value : default(T);
        }

        /// <summary>
        /// A null value is stored as an entry rather than removed, and it then reads back as
        /// default(T).
        /// </summary>
        protected void Set(string name, object value)
        {
            Attributes[name] = value;
        }

        #endregion
    }

    public abstract class SvgVisualElement : SvgElement
    {
        #region Constructors

        protected SvgVisualElement(string elementName) : base(elementName)
        {
        }

        #endregion

        #region Properties

        public string Title
        {
            get { return Get<string>("title"); }
            set { Set("title", value); }
        }

        public SvgPaintServer Fill
        {
            get { return Get<SvgPaintServer>("fill"); }
            set { Set("fill", value); }
        }

        /// <summary>
        /// When unset this reads 0, as StrokeOpacity and Opacity do, because Get falls back to
        /// default(float).
        /// </summary>
        public float FillOpacity
        {
            get { return Get<float>("fill-opacity"); }
            set { Set("fill-opacity", value); }
        }

        public SvgPaintServer Stroke
        {
            get { return Get<SvgPaintServer>("stroke"); }
            set { Set("stroke", value); }
        }

        public SvgUnit StrokeWidth
        {
            get { return Get<SvgUnit>("stroke-width"); }
            set { Set("stroke-width", value); }
        }

        public float StrokeOpacity
        {
            get { return Get<float>("stroke-opacity"); }
            set { Set("stroke-opacity", value); }
        }

        public SvgUnitCollection StrokeDashArray
        {
            get { return Get<SvgUnitCollection>("stroke-dasharray"); }
            set { Set("stroke-dasharray", value); }
        }

        public float Opacity
        {
            get { return Get<float>("opacity"); }
            set { Set("opacity", value); }
        }

        /// <summary>
        /// Bounds are in the element's own coordinates, before its transforms; TransformedBounds
        /// and Union build on them.
        /// </summary>
        public abstract RectangleF Bounds { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Maps all four corners, not just two, so a rotation still gives a box that covers the
        /// shape. Example: with a matrix mapping (x, y) to (−y, x), the rectangle (0, 0, 10, 5) has
        /// corners (0,0), (0,10), (−5,10), (−5,0), whose box is (−5, 0, 5, 10).
        /// </summary>
        internal RectangleF TransformedBounds()
        {
            RectangleF bounds = Bounds;
            SvgTransformCollection transforms = Get<SvgTransformCollection>("transform");
            // Only the all-zero rectangle equals Empty; a zero-size rectangle away from the origin
            // still goes through the matrix.
            if (transforms == null || transforms.Count == 0 || bounds == RectangleF.Empty)
            {
                return bounds;
            }
            PointF[] corners = { bounds.Location, new PointF(bounds.Right, bounds.Top), new PointF(bounds.Right, bounds.Bottom), new PointF(bounds.Left, bounds.Bottom) };
            // Matrix wraps a GDI+ object and is IDisposable, so the using block frees it once the
            // points are mapped.
            using (Matrix matrix = transforms.GetMatrix())
            {
                matrix.TransformPoints(corners);
            }
            return BoundsOf(corners);
        }

        internal static RectangleF BoundsOf(IEnumerable<PointF> points)
        {
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach (PointF p in points)
            {
                minX = System.Math.Min(minX, p.X);
                minY = System.Math.Min(minY, p.Y);
                maxX = System.Math.Max(maxX, p.X);
                maxY = System.Math.Max(maxY, p.Y);
            }
            // With no points the minimums stay above the maximums, so Empty is returned. Otherwise
            // the corners (2,1), (4,6) and (3,0) give FromLTRB(2, 0, 4, 6).
            return minX > maxX ? RectangleF.Empty : RectangleF.FromLTRB(minX, minY, maxX, maxY);
        }

        internal static RectangleF Union(IEnumerable<SvgElement> elements)
        {
            RectangleF result = RectangleF.Empty;
            foreach (SvgElement child in elements)
            {
                SvgVisualElement visual = child as SvgVisualElement;
                RectangleF bounds = visual == null ? RectangleF.Empty : visual.TransformedBounds();
                if (bounds != RectangleF.Empty)
                {
                    // The first non-empty box becomes the seed, because a union with Empty
                    // (0,0,0,0) would stretch the result to the origin.
                    result = result == RectangleF.Empty ? bounds : RectangleF.Union(result, bounds);
                }
            }
            return result;
        }

        #endregion
    }

    /// <summary>
    /// Derives from SvgElement, not SvgVisualElement, so Union always skips it. Its Fill is a plain
    /// string stored under the same "fill" key that visual elements use for paint.
    /// </summary>
    public class SvgAnimate : SvgElement
    {
        #region Constructors

        public SvgAnimate() : base("animate")
        {
        }

        #endregion

        #region Properties

        public string AttributeName
        {
            get { return Get<string>("attributeName"); }
            set { Set("attributeName", value); }
        }

        public string AttributeType
        {
            get { return Get<string>("attributeType"); }
            set { Set("attributeType", value); }
        }

        public string Begin
        {
            get { return Get<string>("begin"); }
            set { Set("begin", value); }
        }

        public string Duration
        {
            get { return Get<string>("dur"); }
            set { Set("dur", value); }
        }

        public float From
        {
            get { return Get<float>("from"); }
            set { Set("from", value); }
        }

        public float To
        {
            get { return Get<float>("to"); }
            set { Set("to", value); }
        }

        public string Fill
        {
            get { return Get<string>("fill"); }
            set { Set("fill", value); }
        }

        #endregion
    }
}
