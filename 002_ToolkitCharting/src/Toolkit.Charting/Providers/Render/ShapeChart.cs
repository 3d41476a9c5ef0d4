/*
 * Builds an SVG shape chart from a DataTable whose cells hold nested tables of x, y, z points.
 * GenerateSVGChart passes the chart options and render size to __GenerateChart. That method splits
 * the height into a title band stacked above a chart band, adds a hover stylesheet and draws the
 * title. It then fills a chart group that Get_Isometric gives an isometric matrix transform and
 * Draw_Chart fills with meshes. Draw_Chart scales each point from a 640 by 480 reference space
 * into the chart band, builds a top and a bottom point layer, triangulates both and joins matching
 * points with vertical lines. All settings come from string options with static defaults, and one
 * shared colour converter turns colour names into fills.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Data;
using System.Linq;
using System.Xml.Linq;

using Toolkit.Charting.Engines;
using Toolkit.Charting.Model;
using Toolkit.Core;
using Toolkit.Core.CodeGen;
using Toolkit.Core.DataTypes;
using Toolkit.Core.Extensions;
using Toolkit.Drawing;
using Toolkit.Drawing.SVG.DOM.DataTypes;
using Toolkit.Drawing.SVG.DOM.Document_Structure;
using Toolkit.Drawing.SVG.DOM.Basic_Shapes;
using Toolkit.Drawing.SVG.DOM.Paths;
using Toolkit.Drawing.SVG.DOM.Pathing;
using Toolkit.Drawing.SVG.DOM.Text;
using Toolkit.Drawing.SVG.DOM.Transforms;
using Toolkit.Drawing.SVG.DOM;
using Toolkit.Drawing.SVG.Triangle.IO;
using Toolkit.Drawing.SVG.Triangle.Data;
using Toolkit.Drawing.SVG.Triangle.Geometry;

using Toolkit.Drawing.SVG.Triangle;

namespace Toolkit.Charting.Providers.Render
{
	/// <summary>
	/// Provides a Chart Render Provider Implementation using SVG as its Format
	/// </summary>
	
	public class ShapeChart : AChartSVGRenderProvider
	{
				
		/// <summary>
		/// Placeholder outlines are off unless "layout.placeholders" parses as true.
		/// </summary>
		private static String DEFAULT_OPTION_LAYOUT_PLACEHOLDERS	= "false";
		/// <summary>
		/// Both layout defaults of "0%" give the title and chart bands zero height, so neither is
		/// drawn unless its layout option is set.
		/// </summary>
		private static String DEFAULT_OPTION_LAYOUT_TITLE				        = "0%";
		private static String DEFAULT_OPTION_LAYOUT_CHART				        = "0%";

		/// <summary>
		/// An empty title text makes Draw_Title add nothing, even when the title band has height.
		/// </summary>
		private static String DEFAULT_OPTION_TITLE_TEXT									= String.Empty;
		private static String DEFAULT_OPTION_TITLE_FONT_SIZE						= "16";
		/// <summary>
		/// Draw_Title treats any value other than "center" and "left" as right-aligned.
		/// </summary>
		private static String DEFAULT_OPTION_TITLE_POSITION_X					= "center";
		private static String DEFAULT_OPTION_TITLE_FILL					= "Black";
		private static String DEFAULT_OPTION_TITLE_FONT				= "Times New Roman";
		
		private static String DEFAULT_OPTION_SHAPE_FILL					= "Black";
        /// <summary>
        /// Fill opacity for the triangles drawn from the bottom layer. These numeric defaults are
        /// passed to ParseOptionalValue_Double along with option strings that default to empty.
        /// </summary>
        private static double DEFAULT_OPTION_SHAPE_FILL_OPACITY	        = 0.7d;
		private static String DEFAULT_OPTION_SHAPE_STROKE_FILL			= "Black";
		private static double DEFAULT_OPTION_SHAPE_STROKE_WIDTH		    = 1;
		private static double DEFAULT_OPTION_SHAPE_STROKE_OPACITY		= 1;

        /// <summary>
        /// With "0%" the computed grid step is zero, so every segment-chaining loop in Draw_Chart
        /// is skipped and the meshes are triangulated from bare points.
        /// </summary>
        private static String DEFAULT_OPTION_GRID_DISTANCE              = "0%";

        /// <summary>
        /// When false, the segments drawn from the top-layer mesh keep the attributes DrawSegments
        /// gave them.
        /// </summary>
        private static String DEFAULT_OPTION_INTERLINES_VISIBLE         = "false";

        /// <summary>
        /// Option keys read from the OptionSet; GetAvailableOptions publishes these same keys.
        /// </summary>
        private static String OPTION_LAYOUT_PLACEHOLDERS                = "layout.placeholders";
        private static String OPTION_LAYOUT_TITLE                       = "layout.title";
        private static String OPTION_LAYOUT_CHART                       = "layout.chart";
        
        private static String OPTION_TITLE_TEXT                         = "title.text";
        private static String OPTION_TITLE_FONT_SIZE                    = "title.font.size";
        private static String OPTION_TITLE_POSITION_X                   = "title.position.x";
        private static String OPTION_TITLE_FILL                         = "title.fill";
        private static String OPTION_TITLE_FONT                         = "title.font";

        /// <summary>
        /// Used as a prefix with a running index appended, giving "shape.fill.data0",
        /// "shape.fill.data1" and so on, one per nested data row.
        /// </summary>
        private static String OPTION_SHAPE_FILL                         = "shape.fill.data";
        private static String OPTION_SHAPE_FILL_OPACITY                 = "shape.fill.opacity";
        private static String OPTION_SHAPE_STROKE_FILL                  = "shape.stroke.fill";
        private static String OPTION_SHAPE_STROKE_WIDTH                 = "shape.stroke.width";
        private static String OPTION_SHAPE_STROKE_OPACITY               = "shape.stroke.opacity";

        private static String OPTION_GRID_DISTANCE                      = "grid.distance";

        private static String OPTION_INTERLINES_VISIBLE                 = "interlines.visible";        

        /// <summary>
        /// Shared by every call to turn option strings into colours; its result is cast to Color at
        /// each use.
        /// </summary>
        private static SvgColourConverter ColourConvert = new SvgColourConverter();
		
		/// <summary>
		/// Returns exhaustive list of options
		/// </summary>
		/// <returns>List of Options</returns>
		public override IList<Option> GetAvailableOptions()
		{
			// Starts from the base provider's list, so these keys are added to the inherited ones.
			var o = base.GetAvailableOptions();
			
			o.Add(new Option(OPTION_LAYOUT_PLACEHOLDERS));
			o.Add(new Option(OPTION_LAYOUT_TITLE));
			o.Add(new Option(OPTION_LAYOUT_CHART));
                        
			o.Add(new Option(OPTION_TITLE_TEXT));
			o.Add(new Option(OPTION_TITLE_FONT_SIZE));
			o.Add(new Option(OPTION_TITLE_POSITION_X));
			o.Add(new Option(OPTION_TITLE_FILL));
			o.Add(new Option(OPTION_TITLE_FONT));
			
			o.Add(new Option(OPTION_SHAPE_FILL));
			o.Add(new Option(OPTION_SHAPE_FILL_OPACITY));
            o.Add(new Option(OPTION_SHAPE_STROKE_FILL));
			o.Add(new Option(OPTION_SHAPE_STROKE_WIDTH));
			o.Add(new Option(OPTION_SHAPE_STROKE_OPACITY));

            o.Add(new Option(OPTION_GRID_DISTANCE));

            o.Add(new Option(OPTION_INTERLINES_VISIBLE));

            return o;
		}

        /// <summary>
        /// Runs main body of code
        /// </summary>
        /// <param name="chart">Chart instance</param>
        /// <param name="data">Dataset instance</param>
        /// <param name="render">Renderer instance</param>
        /// <param name="context">Execution context</param>
        public override SvgDocument GenerateSVGChart(Chart chart, Object data, RenderOptions render, Context context)
        {
            // Only the option set and the render width and height are passed on; the chart object
            // is not used further.
            return __GenerateChart(chart.Options, data, render.Width, render.Height, context);
        }

        /// <summary>
        /// Runs main body of code
        /// </summary>
        /// <param name="options">Options instance</param>
        /// <param name="data">Dataset instance</param>
        /// <param name="width">Total width of the Chart</param>
        /// <param name="height">Total height of the Chart</param>
        /// <param name="context">Execution context</param>
        public SvgDocument __GenerateChart(OptionSet options, Object data, int width, int height, Context context)
        {
            // Stays null only on the throw path, so any returned document has been built.
            SvgDocument doc = null;
            
            // Any input that is not a DataTable, including null, ends in the exception below.
            if(data != null && data is DataTable)
            {
                /*
                 * 	Initialisation 
                 */
                
                DataTable table = data as DataTable;
                
                // Layout percentages are fractions of the total height. For example, "10%" and
                // "90%" of a 600 pixel chart give a 60 pixel title band and a 540 pixel chart
                // band.
                Percentage layout_title = options.GetOptionalValue(OPTION_LAYOUT_TITLE, DEFAULT_OPTION_LAYOUT_TITLE).ParseRequiredValue_Percentage();
                Percentage layout_chart = options.GetOptionalValue(OPTION_LAYOUT_CHART, DEFAULT_OPTION_LAYOUT_CHART).ParseRequiredValue_Percentage();
                
                // When true, outlines for both bands are added straight to the document before any
                // other content.
                Boolean layout_placeholders = options.GetOptionalValue(OPTION_LAYOUT_PLACEHOLDERS, DEFAULT_OPTION_LAYOUT_PLACEHOLDERS).ParseRequiredValue_Bool();
                
                /*
                 * 	Draw Chart
                 */
                doc			 			        =  new SvgDocument { ElementName = "svg" };
                // The view box matches the pixel size, so drawing coordinates equal pixels.
                doc.Height                      = height;
                doc.Width                       = width;
                doc.ViewBox                     = new SvgViewBox(0,0,width,height);
                // Both bands span the full width and start with zero height; each gains height
                // only when its layout percentage is positive.
                RectangleF plotAreaTitle        = new RectangleF(0,0,width,0);
                RectangleF plotAreaChart        = new RectangleF(0,0,width,0);

                // Running top edge, so the bands stack with the title above the chart.
                float plotAreaY = 0;

                // With height 600 and title 10%, the title band covers Y 0 to 60 and plotAreaY
                // moves to 60.
                if (layout_title.Value > 0)
                {
                    plotAreaTitle.Height = (float)(height * layout_title.Value);

                    plotAreaTitle.Y = plotAreaY;
                    plotAreaY += plotAreaTitle.Height;
                }

                // Continuing the example, a 90% chart band gets Y 60 and height 540, ending at
                // 600.
                if (layout_chart.Value > 0)
                {
                    plotAreaChart.Height = (float)(height * layout_chart.Value);

                    plotAreaChart.Y = plotAreaY;
                    plotAreaY += plotAreaChart.Height;
                }

                if(layout_placeholders) {
                    /*
                     *  Layout
                     */
                    
                    Primitives.AddPlaceHolder(doc, plotAreaTitle);
                    // Called for the chart band even when its height is zero.
                    Primitives.AddPlaceHolder(doc, plotAreaChart);
                }
            
                /*
                 * 	Create overall Chart Group
                 */
                
                 SvgGroup cgRender			    = new SvgGroup();

                /* 
                 *  Render Stylesheet
                 */

                 Style(doc);

                /* 
                 *  Title
                 */

                 if (layout_title.Value > 0)
                 {
                     // The title goes directly into the document, outside the transformed chart
                     // group, so the isometric matrix does not tilt it.
                     Draw_Title(doc, options, plotAreaTitle);
                 }

                /* 
                 *  Chart
                 */

                 if (layout_chart.Value > 0)
                 {
                     // Sets the isometric matrix on the chart group; it applies to everything
                     // Draw_Chart adds to that group.
                     Get_Isometric(cgRender, plotAreaChart);
                     // Receives the same group, so the shapes of every outer table row are
                     // appended into it.
                     Draw_Chart(cgRender, options, context, table, plotAreaChart);
                 }
                 
                /* 
                 *  Toolbox
                 */

                SvgGroup cgToolboxContainer = new SvgGroup();
                // The chart group is wrapped in a container with ID "viewport". The container is
                // added after the stylesheet and title, so it paints above them.
                cgToolboxContainer.ID = "viewport";
                
                cgToolboxContainer.Children.Add(cgRender);

                doc.Children.Add(cgToolboxContainer);

            }
            else
            {
                // The message names the concrete provider type.
                throw new Exception(this.GetType().FullName + " requires a valid table value as its input data");
            }

            return doc;
            
        }

        /// <summary>
        /// Adds a CSS rule that sets fill opacity to 1 on hover for elements of class "room";
        /// Draw_Chart gives that class to the filled triangles.
        /// </summary>
        private static void Style(SvgDocument doc)
        {
            Toolkit.Drawing.Drawing.SVG.DOM.Document_Structure.SvgStyle style  = new Toolkit.Drawing.Drawing.SVG.DOM.Document_Structure.SvgStyle();
            style.Text      = ".room:hover{ fill-opacity: 1; }";
            doc.Children.Add(style);
        }

        /// <summary>
        /// Draws the title text with its baseline at the band's vertical middle and its horizontal
        /// placement taken from the position option.
        /// </summary>
        private static void Draw_Title(SvgDocument doc, OptionSet options, RectangleF holder)
		{
            String title        = options.GetOptionalValue(OPTION_TITLE_TEXT, DEFAULT_OPTION_TITLE_TEXT);
            String title_pos_x  = options.GetOptionalValue(OPTION_TITLE_POSITION_X, DEFAULT_OPTION_TITLE_POSITION_X);
            // Defaults to "16", and the same size is used for the text and the font object.
            float title_font_size   = options.GetOptionalValue(OPTION_TITLE_FONT_SIZE, DEFAULT_OPTION_TITLE_FONT_SIZE).ToFloat();
            
            SvgColourServer title_color  = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_TITLE_FILL, DEFAULT_OPTION_TITLE_FILL)));
            
            // The font is built from the option's family name before the empty-title check, so it
            // is created even when no title is drawn.
            Font title_font =   new Font(options.GetOptionalValue(OPTION_TITLE_FONT, DEFAULT_OPTION_TITLE_FONT), title_font_size);


            // Null or empty text adds no title group.
            if(!String.IsNullOrEmpty(title))
            {
                /*
                 * Group 
                 */

                SvgGroup Title = new SvgGroup();
                Title.ID = "Title";

                /*
                 * Text
                 */
                
                SvgText SvgTitle = new SvgText();

                SvgTitle.FontSize   =   title_font_size;
                SvgTitle.Text       =   title;
                // For an 800 wide band, "center" gives X 400 with a middle anchor and "left" gives
                // 0 with a start anchor. Any other value gives 800 with an end anchor. X and
                // anchor are chosen together so the text stays inside the band.
                SvgTitle.X  =   (title_pos_x == "center" ? (holder.Width / 2) : (title_pos_x == "left" ? 0 : (holder.Width)));
                SvgTitle.TextAnchor = title_pos_x == "center" ? SvgTextAnchor.Middle : title_pos_x == "left" ? SvgTextAnchor.Start : SvgTextAnchor.End;
                // SVG text Y is the baseline. With band Y 0 and height 60, the baseline sits at
                // 30.
                SvgTitle.Y  =   holder.Y + (holder.Height / 2);
                SvgTitle.Fill   =   title_color;
                SvgTitle.FontFamily =   title_font;

                
                 /* 
                  * Result
                  */
            
                Title.Children.Add(SvgTitle);

                doc.Children.Add(Title);
            }
		}

        /// <summary>
        /// For each outer table row, builds one solid-looking shape from its nested point tables.
        /// It makes a top layer at (x, y) and a bottom layer at (x, z), triangulates both and joins
        /// matching points with vertical lines. Everything is added to the group passed in.
        /// </summary>
        private static void Draw_Chart(SvgGroup Isometric, OptionSet options, Context context, DataTable dataTable, RectangleF holder)
        {

            /* 
             *Parameterise
             */

            Percentage gridDistanceRatio = options.GetOptionalValue(OPTION_GRID_DISTANCE, DEFAULT_OPTION_GRID_DISTANCE).ParseRequiredValue_Percentage(context.Lang.Culture); ;
            // The grid step is a fraction of the band width and is used along both axes; "5%" of
            // 800 gives 40.
            float gridDistance = (float)(holder.Width * gridDistanceRatio.Value);

            Boolean interlinesVisible = options.GetOptionalValue(OPTION_INTERLINES_VISIBLE, DEFAULT_OPTION_INTERLINES_VISIBLE).ParseRequiredValue_Bool();

            SvgColourServer shapeStrokeColor = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_SHAPE_STROKE_FILL, DEFAULT_OPTION_SHAPE_STROKE_FILL)));
            // The empty default lets the numeric default passed to ParseOptionalValue_Double
            // apply. Parsing is given the context culture, so decimal separators follow that
            // culture.
            String strokeWidth = options.GetOptionalValue(OPTION_SHAPE_STROKE_WIDTH, String.Empty);
            float strokeWidthValue = (float)strokeWidth.ParseOptionalValue_Double(DEFAULT_OPTION_SHAPE_STROKE_WIDTH, context.Lang.Culture);
            String strokeOpacity = options.GetOptionalValue(OPTION_SHAPE_STROKE_OPACITY, String.Empty);
            float strokeOpacityValue = (float)strokeOpacity.ParseOptionalValue_Double(DEFAULT_OPTION_SHAPE_STROKE_OPACITY, context.Lang.Culture);

            String fillOpacity = options.GetOptionalValue(OPTION_SHAPE_FILL_OPACITY, String.Empty);
            float fillOpacityValue = (float)fillOpacity.ParseOptionalValue_Double(DEFAULT_OPTION_SHAPE_FILL_OPACITY, context.Lang.Culture);

            /*
             *  Build Shapes & Forger Color Namin & Color Collection
             */
            int l = 0;

            // Holds one colour per nested data row, gathered across every outer row and cell in
            // order. The index is never reset, so triangle fi of any shape later takes the fi-th
            // colour from this whole list.
            var dataColors = new List<SvgColourServer>();

            foreach (DataRow dr in dataTable.Rows)
            {
                foreach (var dc in dr.ItemArray)
                {
                    if (dc is DataTable)
                    {
                        foreach (DataRow m in (dc as DataTable).Rows)
                        {
                            /*
                            *  Separate and sizes according to current table dimension
                            */

                            dataColors.Add(new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_SHAPE_FILL + l, DEFAULT_OPTION_SHAPE_FILL))));

                            l++;
                        }
                    }
                }
            }



            /*
            * 
            * Build
            * 
           */

            Triangulate tri = new Triangulate();
            
            // Reference space of the input coordinates. X is scaled by band width over 640, and y
            // and z by band height over 480. With an 800 by 540 band, the point (320, 240, 120)
            // becomes x 400, y 270, z 135.
            float vSelfScaleX   = 640;
            float vSelfScaleY   = 480;
            // Declared outside the row loop, so a nested row that lacks a column keeps that
            // coordinate from the previous row.
            double vScaleX      = 0;
            double vScaleY      = 0;
            double vZ           = 0;

            foreach(DataRow r in dataTable.Rows)
            {
                // Top layer (x, y) and bottom layer (x, z) for this outer row. Each nested row
                // adds one point to each layer, so index i in both refers to the same data row,
                // which the vertical lines below rely on.
                InputGeometry MeshVertex = new InputGeometry();
                InputGeometry MeshVolume = new InputGeometry();
                
                foreach (var cell in r.ItemArray)
                {
                    // Reset for each cell, so each nested table sets its own offset from its first
                    // row.
                    double lastMeshScale = -1;

                    // Every cell of an outer row must be a nested table; any other value throws.
                    if (cell is DataTable)
                    {
                        foreach (DataRow dr in (cell as DataTable).Rows)
                        {
                            for (int k = 0; k < dr.ItemArray.Count(); k++)
                            {
                                // Double quotes are removed before parsing, so a quoted number
                                // still counts. Parsing uses the current culture.
                                String dataPoint = dr.ItemArray[k].ToString().Replace("\"", "");
                                double parsedValue;
                                Boolean isScalarDouble = double.TryParse(dataPoint, out parsedValue);

                               
                                // A non-numeric value in any column throws, so columns beyond z
                                // must still be numbers.
                                if (isScalarDouble)
                                {
                                    // Column 0 is x, column 1 is y and column 2 is z; later
                                    // columns are checked but not used.
                                    if (k == 0)
                                    {
                                        vScaleX = (Double.Parse(dataPoint) * (holder.Width / vSelfScaleX));
                                    }
                                    else if (k == 1)
                                    {
                                        vScaleY = (Double.Parse(dataPoint) * (holder.Height / vSelfScaleY));
                                    }
                                    else if (k == 2)
                                    {
                                        vZ = (Double.Parse(dataPoint) * (holder.Height / vSelfScaleY));
                                    }

                                    // Points are added only after the last column has been read,
                                    // so the row's x, y and z are all current.
                                    if ((k + 1) == dr.ItemArray.Count())
                                    {
                                        // Let d = |y - z| and L be the first row's d for this
                                        // table. The top point sits at x + L and the bottom at x +
                                        // L - d, so the horizontal gap in a pair is always d.
                                        // Example: x 100, y 200, z 150 gives d 50, top (150, 200)
                                        // and bottom (100, 150). A next row with x 300, y 220, z
                                        // 150 gives d 70, top (350, 220) and bottom (280, 150).
                                        double meshX = lastMeshScale != -1 && lastMeshScale != Math.Abs(vScaleY - vZ)
                                        ? vScaleX + lastMeshScale
                                        : vScaleX + (Math.Abs(vScaleY - vZ));
                                        MeshVertex.AddPoint(meshX, vScaleY);

                                        meshX = lastMeshScale != -1 && lastMeshScale != Math.Abs(vScaleY - vZ)
                                        ? vScaleX - (Math.Abs(vScaleY - vZ) - lastMeshScale)
                                        : vScaleX;
                                        MeshVolume.AddPoint(meshX, vZ);

                                        // Once the first row sets L, it never changes for the rest
                                        // of the nested table, because both branches keep it once
                                        // it is not -1.
                                        lastMeshScale = lastMeshScale != -1 && lastMeshScale != Math.Abs(vScaleY - vZ)
                                            ? lastMeshScale
                                            : Math.Abs(vScaleY - vZ);
                                    }
                                }
                                else
                                {
                                    throw new Exception("data value must be a float value");
                                }
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("data for shape chart must be a table with x, y, z points");
                    }
                }

                /*
                 * Border
                 */

                int previousSegmentPoint = -1;

                // Column pass: walks the band in grid cells, column by column and top to bottom,
                // chaining each point found to the previous one with a segment. The chain restarts
                // at each new column. Points outside the band, such as a bottom point with
                // negative x, are never chained.
                for (float PX1 = 0; gridDistance > 0 && PX1 < holder.Width; PX1 += gridDistance)
                {
                    // The filter is built once per column but captures PX1 and PX2 as variables,
                    // so each evaluation tests the cell for the current PX2.
                    Func<Vertex, bool> Px1 = null;

                    for (float PX2 = 0; PX2 < holder.Height; PX2 += gridDistance)
                    {
                        foreach (var p in MeshVertex.Points.Where(Px1 ?? (Px1 = item => item.X >= PX1 && item.X < (PX1 + gridDistance) && item.Y >= PX2 && item.Y < (PX2 + gridDistance))))
                        {

                            if (previousSegmentPoint >= 0)
                            {
                                // Segments take point indices; IndexOf searches a fresh list copy
                                // for the point's position.
                                MeshVertex.AddSegment(previousSegmentPoint, MeshVertex.Points.ToList().IndexOf(p));
                            }

                            previousSegmentPoint = MeshVertex.Points.ToList().IndexOf(p);

                        }
                    }

                    // Resetting stops the last point of one column from linking to the first point
                    // of the next.
                    previousSegmentPoint = -1;
                }

                // Row pass: the same chaining across each horizontal strip from left to right, so
                // points get both vertical and horizontal neighbours.
                for (float PY1 = 0; gridDistance > 0 && PY1 < holder.Height; PY1 += gridDistance)
                {

                    Func<Vertex, bool> Py1 = null;

                    for (float PY2 = 0; PY2 < holder.Width; PY2 += gridDistance)
                    {
                        foreach (var p in MeshVertex.Points.Where(Py1 ?? (Py1 = item => item.X >= PY2 && item.X < (PY2 + gridDistance) && item.Y >= PY1 && item.Y < (PY1 + gridDistance))))
                        {

                            if (previousSegmentPoint >= 0)
                            {
                                MeshVertex.AddSegment(previousSegmentPoint, MeshVertex.Points.ToList().IndexOf(p));
                            }

                            previousSegmentPoint = MeshVertex.Points.ToList().IndexOf(p);

                        }
                    }
                    previousSegmentPoint = -1;
                }

                Mesh mesh = new Mesh();
                // Triangulates the top layer together with any segments added above.
                mesh.Triangulate(MeshVertex);

                /*
                 * 
                 * Draw outer Mesh Shape
                 * 
                */

                /*
                 * Exterior Area
                 */
                /* Forward */
                SvgGroup exteriorhost = tri.DrawSegments(mesh);

                // Interline styling is applied only when enabled; otherwise the segment paths keep
                // their attributes from DrawSegments.
                for(int fi = 0; fi < exteriorhost.Children.Count; fi++)
                {
                    if(interlinesVisible) {
                        (exteriorhost.Children[fi] as SvgPath).Stroke   = shapeStrokeColor;
                        (exteriorhost.Children[fi] as SvgPath).StrokeWidth  = strokeWidthValue;
                        (exteriorhost.Children[fi] as SvgPath).StrokeOpacity = strokeOpacityValue;
                    }
                }

                // Added first, so the top-layer lines paint beneath this shape's later groups.
                Isometric.Children.Add(exteriorhost);

                /*
                 * Interior Area
                 */

                /* Grid */

                previousSegmentPoint = -1;

                // The bottom layer gets the same column and row chaining as the top layer, with
                // the same grid step.
                for (float PX1 = 0; gridDistance > 0 && PX1 < holder.Width; PX1 += gridDistance)
                {
                    Func<Vertex, bool> Px1 = null;

                    for (float PX2 = 0; PX2 < holder.Height; PX2 += gridDistance)
                    {
                        foreach (var p in MeshVolume.Points.Where(Px1 ?? (Px1 = item => item.X >= PX1 && item.X < (PX1 + gridDistance) && item.Y >= PX2 && item.Y < (PX2 + gridDistance))))
                        {

                            if (previousSegmentPoint >= 0)
                            {
                                MeshVolume.AddSegment(previousSegmentPoint, MeshVolume.Points.ToList().IndexOf(p));
                            }

                            previousSegmentPoint = MeshVolume.Points.ToList().IndexOf(p);

                        }
                    }

                    previousSegmentPoint = -1;
                }

                for (float PY1 = 0; gridDistance > 0 && PY1 < holder.Height; PY1 += gridDistance)
                {

                    Func<Vertex, bool> Py1 = null;

                    for (float PY2 = 0; PY2 < holder.Width; PY2 += gridDistance)
                    {
                        foreach (var p in MeshVolume.Points.Where(Py1 ?? (Py1 = item => item.X >= PY2 && item.X < (PY2 + gridDistance) && item.Y >= PY1 && item.Y < (PY1 + gridDistance))))
                        {

                            if (previousSegmentPoint >= 0)
                            {
                                MeshVolume.AddSegment(previousSegmentPoint, MeshVolume.Points.ToList().IndexOf(p));
                            }

                            previousSegmentPoint = MeshVolume.Points.ToList().IndexOf(p);

                        }
                    }
                    previousSegmentPoint = -1;
                }

                /* Triangles */

                Mesh meshMag = new Mesh();
                // The triangles of this mesh become the filled, hoverable faces of the shape.
                meshMag.Triangulate(MeshVolume);

                SvgGroup trianglehost = tri.DrawTriangles(meshMag);

                // Triangle fi takes dataColors[fi], and the class "room" ties each face to the
                // hover rule added by Style.
                for(int fi = 0; fi < trianglehost.Children.Count; fi++)
                {
                    (trianglehost.Children[fi] as SvgPath).Class = "room";
                    (trianglehost.Children[fi] as SvgPath).Fill = dataColors[fi];
                    (trianglehost.Children[fi] as SvgPath).FillOpacity = fillOpacityValue;
                    (trianglehost.Children[fi] as SvgPath).Stroke   = shapeStrokeColor;                        
                    (trianglehost.Children[fi] as SvgPath).StrokeWidth  = strokeWidthValue;
                    (trianglehost.Children[fi] as SvgPath).StrokeOpacity = strokeOpacityValue;
                }

                /*
                * outer volume
                */

                SvgGroup rimhost = tri.DrawSegments(meshMag);

                // Outline of the bottom mesh, always stroked with the shape settings.
                for(int fi = 0; fi < rimhost.Children.Count; fi++)
                {
                    (rimhost.Children[fi] as SvgPath).Stroke   = shapeStrokeColor;                        
                    (rimhost.Children[fi] as SvgPath).StrokeWidth  = strokeWidthValue;
                    (rimhost.Children[fi] as SvgPath).StrokeOpacity = strokeOpacityValue;
                }

                /*
                 * Renderer Volume
                 */

                 SvgGroup Volume = new SvgGroup();
                 
                 // Draws one line per point index, from the top point to the bottom point with the
                 // same index, forming the side edges. This depends on both layers holding the
                 // same number of points in the same order.
                 for(int fi = 0; fi < MeshVertex.Count; fi++)
                 {
                    SvgPath _SegmentPath = new SvgPath();

                    _SegmentPath.PathData.Add(new SvgMoveToSegment(
                        new PointF((float)MeshVertex.Points.ElementAt(fi).X, (float)MeshVertex.Points.ElementAt(fi).Y)
                    ));

                    _SegmentPath.PathData.Add(new SvgLineSegment(
                        new PointF((float)MeshVertex.Points.ElementAt(fi).X, (float)MeshVertex.Points.ElementAt(fi).Y),
                        new PointF((float)MeshVolume.Points.ElementAt(fi).X, (float)MeshVolume.Points.ElementAt(fi).Y)
                    ));

                    Volume.Children.Add(_SegmentPath);
                 }

                 // A separate loop applies the shape stroke to every side edge.
                 for(int fi = 0; fi < Volume.Children.Count; fi++)
                 {
                    (Volume.Children[fi] as SvgPath).Stroke   = shapeStrokeColor;                        
                    (Volume.Children[fi] as SvgPath).StrokeWidth  = strokeWidthValue;
                    (Volume.Children[fi] as SvgPath).StrokeOpacity = strokeOpacityValue;
                 }
                 

                /* Add to DOM Composition */
                
                Isometric.Children.Add(Volume);
                // Paint order within each shape is top-layer lines, side edges, filled faces, then
                // rim lines on top.
                Isometric.Children.Add(trianglehost);
                Isometric.Children.Add(rimhost);
            }
        }

        /// <summary>
        /// Sets a matrix transform on the group that rotates by 45 degrees and flattens vertically
        /// by cos 54.7 degrees, pivoting about the band's centre.
        /// </summary>
        private static void Get_Isometric(SvgGroup Isometric, RectangleF holder)
        {

            /*
            *  Graphical Apparatus
            */
           
            double A = 54.7 * (Math.PI / 180);
            // A at 54.7 degrees gives cosA of about 0.578, the vertical squash. B at 45 degrees is
            // the rotation, with cosB and sinB both about 0.707.
            double B = 45 * (Math.PI / 180);
            
            float cosA  =   (float)Math.Cos(A);
            float cosB   =   (float)Math.Cos(B);
            
            float sinB  =   (float)Math.Sin(B);

            // The centre is taken from the band's width and height only, not its Y offset.
            float centerX = (holder.Width / 2);
            float centerY = (holder.Height / 2);

            
            /*
            * Matrix Parameterization
            */

            var components = new List<float>();

            // The components follow the SVG matrix(a, b, c, d, e, f) layout, mapping x' = a x + c
            // y + e and y' = b x + d y + f. Here a is about 0.707, b about 0.409, c about -0.707
            // and d about 0.409.
            components.Add(cosB);
            components.Add(cosA * sinB);
            components.Add(-sinB);
            components.Add(cosA * cosB);
            // The translations e and f map the centre (centerX, centerY) onto itself, since
            // substituting it gives x' = centerX and y' = centerY. The shape therefore tilts in
            // place.
            components.Add(
                (-centerX * cosB) + (centerY * sinB) + centerX
            );
            components.Add(
            (-centerX * (cosA * sinB)) - (centerY * (cosA * cosB)) + centerY);

            /*
            * Graphical Application
            */

           Isometric.Transforms = new SvgTransformCollection();

           // Replaces any existing transforms on the group with this single matrix.
           Isometric.Transforms.Add(new SvgMatrix(components));

        }

    }

}
