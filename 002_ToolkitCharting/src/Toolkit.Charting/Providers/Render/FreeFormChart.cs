/*
 * Renders a free-form 2D chart as an SVG document from a list of shapes read from XML and a
 * DataTable of values. ParseFromXml reads a "shapes" element into shape objects and keeps the
 * element. Each render first re-reads that element, then feeds each data row into the shapes,
 * which store the values as heights, widths, vertical offsets, y points or angles. Each shape then
 * draws itself into the document. A colour legend entry is added for every shape that is not an
 * axis. ParseFromXml must run before rendering, or no shapes are drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Toolkit.Charting.Model;
using Toolkit.Core.CodeGen;
using Toolkit.Core.Extensions;
using Toolkit.Drawing.SVG.DOM;
using Toolkit.Drawing.SVG.DOM.Basic_Shapes;
using Toolkit.Drawing.SVG.DOM.DataTypes;
using Toolkit.Drawing.SVG.DOM.Document_Structure;
using Toolkit.Drawing.SVG.DOM.Pathing;
using Toolkit.Drawing.SVG.DOM.Text;
using System.Data;
using Toolkit.Charting.Providers.Render;

namespace Toolkit.Charting.Providers.Render
{
	/// <summary>
	/// Free-form provider for 2D charts.
	/// </summary>
	public class FreeFormChart : AChartSVGRenderProvider
	{
		/// <summary>
		/// XML namespace that the root "shapes" element must carry; ParseFromXml checks it.
		/// </summary>
		public const string FREEFORM_XML_NAMESPACE = @"http://www.selvalia.pt/toolkit/charting/providers/freeform";
		
		/// <summary>
		/// Column names of the current DataTable, rebuilt on each BuildChart; the legend takes its
		/// captions from here by position.
		/// </summary>
		private IList<string> Labels;
		/// <summary>
		/// Shapes in the order they were read; this order decides which value of a row each shape
		/// takes.
		/// </summary>
		private IList<AShape> Shapes ;
		/// <summary>
		/// The last parsed "shapes" element, kept so BuildChart can rebuild fresh shapes before
		/// applying data.
		/// </summary>
		private XElement ShapesXml;
		public FreeFormChart ()
			: base ()
		{
			Shapes = new List<AShape>();
			Labels = new List<string>();
		}
		
		/// <summary>
		/// Generates the SPECIFIC chart by using the PROVIDED EF XML and resizing using the PROVIDED width and height.
		/// </summary>
		/// <returns>
		/// The SVG document chart.
		/// </returns>
		/// <param name='chart'>
		/// The EF XML
		/// </param>
		/// <param name='render'>
		/// We ignore Controls and Resources, and use just the width and the height.
		/// </param>
		public override SvgDocument GenerateSVGChart	(Chart chart, object data, RenderOptions render, Context context)
		{
			// Passes only the options, width and height on to the builder.
			return __GenerateChart(chart.Options, data, render.Width, render.Height, context);
		}
		
		/// <summary>
		/// Returns null when data is null; otherwise returns an SVG whose viewBox matches the pixel
		/// size, so shape coordinates are read as pixels.
		/// </summary>
		public SvgDocument __GenerateChart(OptionSet options, object data,  int width, int height, Context context)
		{
			SvgDocument root = null;
			if (data != null)
			{
				//
				// Document.
				//
				root = new SvgDocument{ ElementName = "svg" };
				root.Height = height;
				root.Width = width;
				root.ViewBox = new SvgViewBox (0, 0, width, height);
				
				//
				// Build chart from data.
				//
				BuildChart(data as DataTable);
				
				// With no parsed shapes the document is returned empty.
				if (Shapes.Count > 0)
				{
					//
					// Shapes.
					//
					int count = 0;
					SvgRectangle legendBox;
					SvgText legendText;
					foreach (AShape element in Shapes)
					{
						root.Children.Add(element.Draw());
						// Axes are drawn but get neither a tooltip class nor a legend entry, and
						// they do not advance the legend counter.
						if (!(element is Axis))
						{

							(root.Children.Last() as SvgGroup).Children.Last().Class = "tooltip";
							//
							// Add Legends
							//
							legendBox = new SvgRectangle();
							legendBox.Width = 20;
							legendBox.Height = 20;
							// Legend boxes are 20 by 20 and spaced 70 apart, two box heights above
							// the bottom edge. For example, with height 300 the second entry
							// (count 1) has X = 20 + 70 = 90 and Y = 300 - 40 = 260.
							legendBox.X = legendBox.Width+(count*70);
							legendBox.Y = height-(2*legendBox.Height);
							// A shape with a transparent fill uses its stroke colour in the
							// legend, so unfilled lines still show a visible swatch.
							legendBox.Fill = (element.GetFill()==Color.Transparent)?new SvgColourServer(element.GetStroke()):new SvgColourServer(element.GetFill());
							legendBox.FillOpacity = (float)element.GetFillOpacity();
							root.Children.Add(legendBox);
							legendText = new SvgText();
							legendText.FontSize = 12;
							// The caption starts half a font size right of the box and sits one
							// font size below its top. With the box at X 20, Y 260, the text is at
							// X 20 + 20 + 6 = 46 and Y 272.
							legendText.X = legendBox.X+legendBox.Width + legendText.FontSize.Value/2;
							legendText.Y = legendBox.Y+legendText.FontSize.Value;
							legendText.Fill = new SvgColourServer(Color.Black);
							// The n-th non-axis shape takes the n-th column name as its caption.
							legendText.Text = Labels[count];
							root.Children.Add(legendText);
							count++;
						}
					}
				}
			}
			return root;
		}
		
		/// <summary>
		/// Rows are applied in order, each with its zero-based index, and a later row overwrites
		/// values set by an earlier one on the same shape.
		/// </summary>
		public void BuildChart(DataTable data)
		{
			int index = 0;
			Labels.Clear();
			// Each drawing moves the shapes, so start again from the shapes as read
			if (ShapesXml != null)
				ParseFromXml(ShapesXml);
			foreach (DataColumn col in data.Columns)
			{
				Labels.Add(col.ColumnName);
			}
			foreach (DataRow row in data.Rows)
			{
				UpdateChartValues(row.ItemArray.ToList(), index);
				index++;
			}
		}
		
		
		/// <summary>
		/// Goes through the shapes with a value cursor, count. Every shape except the default case
		/// takes values[count] and moves the cursor. The default case (for example Axis) steps the
		/// cursor back first, so it takes no value. lastY is shared: rectangles use it as a
		/// baseline, slices use it as a running start angle.
		/// </summary>
		public void UpdateChartValues(IList<object> values, int index)
		{
			int count = 0;
			double lastY = 0;
			foreach(AShape sp in Shapes)
			{

				switch(sp.GetType().Name.ToLower())
				{
					// Line, polygon and ellipse take a column position but nothing is stored on
					// them.
					case "line" :
						break;
					case "polygon" :
						break;
					case "ellipse" :
						break;
					case "rectangle" :
						// lastY is set only when the rectangle holds cursor position 0. It is then
						// the mean Y of all rectangles; for example, Y values 250 and 250 give
						// 250.
						if (count == 0)
							lastY = Shapes.Where(v => v is Rectangle).Select(v => (v as Rectangle).GetY()).Sum()/Shapes.Where(v => v is Rectangle).Count();
						// A rectangle whose Y equals that mean is treated as a vertical bar and
						// gets the value as its height; any other rectangle gets it as its width.
						if ((sp as Rectangle).GetY()==lastY)
							(sp as Rectangle).SetHeight(Convert.ToDouble(values[count]));
						else
							(sp as Rectangle).SetWidth(Convert.ToDouble(values[count]));
						break;
					case "circle" :
						(sp as Circle).SetCenterY(Convert.ToDouble(values[count]));
						break;
					case "polyline" :
						// A polyline is updated only by the row whose index equals its cursor
						// position, so polyline k plots row k across all columns.
						if (count==index)
						{
							// Keeps the entry before last of the point list and reads the position
							// of the last Axis in the list; an Axis must therefore be present.
							double lastPoint = (sp as Polyline).GetPoints()[(sp as Polyline).GetPoints().Count-2];
							double axis = Shapes.Where(v => v is Axis).Select(v => (v as Axis).GetAxisXpoint()).Last();
							(sp as Polyline).SetYPoints(values.Select(s => axis - Convert.ToDouble(s)).ToList());
							(sp as Polyline).AddPoints(lastPoint,axis);
							if (sp.GetFill() != Color.Transparent)
							{
								double firstPoint = (sp as Polyline).GetPoints()[0];
								(sp as Polyline).AddPoints(firstPoint,axis);
							}
						}
						break;
					case "slice" :
						// Each slice spans value × endAngle / total, starting where the previous
						// slice ended. The last shape in the list must be a Slice that gives the
						// full sweep. For example, with row 1 and 3 and endAngle 360, the slices
						// cover 0–90 and 90–360.
						double total = values.Sum(v => Convert.ToDouble(v));
						double endAngle = (Shapes.Last() as Slice).GetEndAngle();
						(sp as Slice).SetAngles(lastY,lastY+Convert.ToDouble(values[count])*endAngle/total);
						lastY += Convert.ToDouble(values[count])*endAngle/total;
						break;
					default:
						count--;
						break;
				}
				count++;
			}
		}
		
		
		/// <summary>
		/// Throws unless the element is "shapes" in the free-form namespace. It replaces all
		/// current shapes with one shape per child element, in document order.
		/// </summary>
		public override void ParseFromXml(XElement elm, Context context = null)
		{
			elm.VerifyName(FREEFORM_XML_NAMESPACE, "shapes");
			
			ShapesXml = elm;
			Shapes.Clear();
			AShape shape;
			foreach (var e in elm.Elements())
			{
				shape = ParseShape(e, context);
				Shapes.Add(shape);
			}
		}
		
		/// <summary>
		/// Picks the shape class from the element's local name, ignoring case, and throws for any
		/// other name. Each branch calls ParseFromXml on a variable typed as the concrete class,
		/// because those methods hide the base one with new rather than override it.
		/// </summary>
		private AShape ParseShape(XElement elm, object context = null)
		{
			AShape result = null;
			switch(elm.Name.LocalName.ToLower())
			{
			case "axis":
				var axis = new Axis();
				axis.ParseFromXml(elm);
				result = axis;
				break;
			case "line":
				var line = new Line();
				line.ParseFromXml(elm);
				result = line;
				break;
			case "rectangle":
				var rectangle = new Rectangle();
				rectangle.ParseFromXml(elm);
				result = rectangle;
				break;
			case "circle":
				var circle = new Circle();
				circle.ParseFromXml(elm);
				result = circle;
				break;
			case "polygon":
				var polygon = new Polygon();
				polygon.ParseFromXml(elm);
				result = polygon;
				break;
			case "polyline":
				var polyline = new Polyline();
				polyline.ParseFromXml(elm);
				result = polyline;
				break;
			case "ellipse":
				var ellipse = new Ellipse();
				ellipse.ParseFromXml(elm);
				result = ellipse;
				break;
			case "slice":
				var slice = new Slice();
				slice.ParseFromXml(elm);
				result = slice;
				break;
			default:
				throw new Exception("element "+elm.Name.ToString()+" Unknown"); 
			}
			return result;
		}
		
	}
	
	/// <summary>
	/// Base of the drawable shapes, holding the fill, stroke and opacity settings that every shape
	/// shares.
	/// </summary>
	public abstract class AShape : Core.Patterns.IXmlReady
	{
		protected Color _Fill;
		protected Color _Stroke;
		protected double _FillOpacity;
		protected double _StrokeOpacity;
		
		public abstract SvgElement Draw();
		
		public Color GetFill()
		{
			return _Fill;
		}
		
		public double GetFillOpacity()
		{
			return _FillOpacity;
		}
		
		public Color GetStroke()
		{
			return _Stroke;
		}
		
		/// <summary>
		/// Missing attributes default to a transparent fill, a black stroke and opacity 1 for both.
		/// Colours are looked up by name with Color.FromName.
		/// </summary>
		public void ParseFromXml(XElement elm)
		{
			// get fill.
			_Fill = Color.FromName(elm.ParseOptionalAttribute_String(null, "fill", "Transparent"));
			// get stroke.
			_Stroke = Color.FromName(elm.ParseOptionalAttribute_String(null, "stroke", "Black"));
			
			// get fill opacity.
			_FillOpacity = elm.ParseOptionalAttribute_Double(null, "fill-opacity", 1);
			
			// get stroke opacity.
			_StrokeOpacity = elm.ParseOptionalAttribute_Double(null, "stroke-opacity", 1);
		}
		
		/// <summary>
		/// Writes the shared colours and opacities onto the given SVG element and returns that same
		/// element, so subclasses can set geometry first and style it last.
		/// </summary>
		public SvgElement Draw(SvgVisualElement svgElem)
		{
			svgElem.Fill = new SvgColourServer(_Fill);
			svgElem.FillOpacity = (float)_FillOpacity;
			svgElem.Stroke = new SvgColourServer(_Stroke);
			svgElem.StrokeOpacity = (float)_StrokeOpacity;
			return svgElem;
		}
		
		/// <summary>
		/// Only the hiding versions in subclasses build XML; a call through an AShape reference
		/// returns null.
		/// </summary>
		public XElement UnparseToXml()
		{
			return null;
		}
	}
	
	public class Line : AShape
	{
		protected double _X1;
		protected double _Y1;
		protected double _X2;
		protected double _Y2;
				
		public new void ParseFromXml(XElement elm)
		{
			base.ParseFromXml(elm);
			
			_X1 = elm.ParseRequiredAttribute_Double(null, "x1");
			_Y1 = elm.ParseRequiredAttribute_Double(null, "y1");
			_X2 = elm.ParseRequiredAttribute_Double(null, "x2");
			_Y2 = elm.ParseRequiredAttribute_Double(null, "y2");
		}
		
		public override SvgElement Draw()
		{
			var line = new SvgLine();
			var result = new SvgGroup();
			line.StartX = (float)_X1;
			line.StartY = (float)_Y1;
			line.EndX = (float)_X2;
			line.EndY = (float)_Y2;
			
			Draw(line);
			
			result.Children.Add(line);
			return result;
		}
		
		public new XElement UnparseToXml()
		{
			return new XElement("line",
				new XAttribute("x1", _X1),
				new XAttribute("y1", _Y1),
				new XAttribute("x2", _X2),
				new XAttribute("y2", _Y2),
				new XAttribute("stroke",_Stroke.Name),
				new XAttribute("stroke-opacity",_StrokeOpacity));
		}
	}
	
	public class Rectangle : AShape
	{
		private double _X;
		private double _Y;
		private double _Width;
		private double _Height;
		private double _CX;
		private double _CY;
		private string _Title;
		/// <summary>
		/// Upward shift applied when drawing. SetHeight sets it so the bar grows up from its Y
		/// baseline.
		/// </summary>
		private double _Lift;
				
		public new void ParseFromXml(XElement elm)
		{
			base.ParseFromXml(elm);
			
			_X = elm.ParseRequiredAttribute_Double(null, "x");
			_Y = elm.ParseRequiredAttribute_Double(null, "y");
			_Width = elm.ParseRequiredAttribute_Double(null, "width");
			_Height = elm.ParseRequiredAttribute_Double(null, "height");
			_CX = elm.ParseOptionalAttribute_Double(null,"cx",0);
			_CY = elm.ParseOptionalAttribute_Double(null,"cy",0);
		}
		
		public double GetY()
		{
			return _Y;
		}
		
		public double GetHeight()
		{
			return _Height;
		}
		
		public void SetHeight(double h)
		{
			_Height = h;
			_Title = h.ToString();
			// For example, with Y 250 and height 80, Draw places the top at 170, so the bar spans
			// 170 to 250. SetWidth leaves the shift unchanged.
			_Lift = _Height;
		}
		
		public void SetWidth(double w)
		{
			_Width = w;
			_Title = w.ToString();
		}
		
		
		public override SvgElement Draw()
		{
			var rect = new SvgRectangle();
			var result = new SvgGroup();
			rect.Width = (float)_Width;
			rect.Height = (float)_Height;
			rect.Title = _Title;
			rect.X = (float)_X;
			rect.Y = (float)(_Y - _Lift);
			rect.CornerRadiusX = (float)_CX;
			rect.CornerRadiusY = (float)_CY;
			
			Draw(rect);
			
			result.Children.Add(rect);
			return result;
		}
		
		public new XElement UnparseToXml()
		{
			return new XElement("rectangle",
				new XAttribute("x",_X),
				new XAttribute("y",_Y),
				new XAttribute("width",_Width),
				new XAttribute("height",_Height),
				_CX>0?new XAttribute("cx",_CX):null,
				_CY>0?new XAttribute("cy",_CY):null,
				new XAttribute("stroke",_Stroke.Name),
				new XAttribute("stroke-opacity",_StrokeOpacity),
				new XAttribute("fill",_Fill.Name),
				new XAttribute("fill-opacity",_FillOpacity));
		}
	}
	
	public class Circle : AShape
	{
		protected double _CX;
		protected double _CY;
		protected double _R;
		private string _Title;
		/// <summary>
		/// Vertical shift from the data value; the circle is drawn at cy minus it.
		/// </summary>
		private double _Lift;
			
		public new void ParseFromXml(XElement elm)
		{
			base.ParseFromXml(elm);
			
			_CX = elm.ParseRequiredAttribute_Double(null, "cx");
			_CY = elm.ParseRequiredAttribute_Double(null, "cy");
			_R = elm.ParseRequiredAttribute_Double(null, "radius");
		}
		
		public override SvgElement Draw()
		{
			var circle = new SvgCircle();
			var result = new SvgGroup();
			circle.Title = _Title;
			circle.CenterX = (float)_CX;
			circle.CenterY = (float)(_CY - _Lift);
			circle.Radius = (float)_R;

			
			Draw(circle);
			
			result.Children.Add(circle);
			return result;
		}
		
		
		/// <summary>
		/// Does not replace cy; it stores the value as an upward offset and as the title. For
		/// example, cy 250 with value 40 draws the centre at 210.
		/// </summary>
		public void SetCenterY(double y)
		{
			_Lift = y;
			_Title = y.ToString();
		}
		
		public new XElement UnparseToXml()
		{
			return new XElement("circle",
				new XAttribute("cx",_CX),
				new XAttribute("cy",_CY),
				new XAttribute("radius",_R),
				new XAttribute("stroke",_Stroke.Name),
				new XAttribute("stroke-opacity",_StrokeOpacity),
				new XAttribute("fill",_Fill.Name),
				new XAttribute("fill-opacity",_FillOpacity));
		}
	}
	

	public class Polygon : AShape
	{
		private List<double> _POINTS = new List<double>();
		
		/// <summary>
		/// Splits "x,y x,y" on spaces and then commas, reading numbers with the invariant culture,
		/// into a flat list. For example, "0,0 10,5" gives [0, 0, 10, 5].
		/// </summary>
		public new void ParseFromXml(XElement elm)
		{
			var points = elm.ParseRequiredAttribute_String(null,"points");
			foreach(var line in points.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{	
				foreach(var pts in line.Split(','))
				{
					_POINTS.Add(Convert.ToDouble(pts, CultureInfo.InvariantCulture));
				}
			}
			base.ParseFromXml(elm);
		}
		

		public override SvgElement Draw()
		{
			var poly = new SvgPolygon();
			var r = new SvgUnitCollection();
			var result = new SvgGroup();
			
			foreach(var point in _POINTS)
			{
				r.Add((float)point);
			}
			
			poly.Points = r;
			
			Draw(poly);
			
			result.Children.Add(poly);
			
			return result;
		}
		
		public new XElement UnparseToXml()
		{
			var final = string.Empty;

			// Rebuilds the pairs: a comma after each even index and a space after each odd index
			// except the last. For example, [0, 0, 10, 5] gives "0,0 10,5".
			for (int c = 0; c < _POINTS.Count; c++)
			{
				final += _POINTS[c].ToString(CultureInfo.InvariantCulture);

				if ((c%2) == 0)
				{
					final += ",";
				}
				else if (c < (_POINTS.Count-1))
				{
					final += " ";
				}
			}

			return new XElement("polygon",
				new XAttribute("points", final),
				new XAttribute("stroke", _Stroke.Name),
				new XAttribute("stroke-opacity", _StrokeOpacity),
				new XAttribute("fill", _Fill.Name),
				new XAttribute("fill-opacity", _FillOpacity));
		}
	}
}
