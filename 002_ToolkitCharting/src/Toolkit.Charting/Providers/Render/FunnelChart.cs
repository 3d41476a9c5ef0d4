/*
 * Renders a funnel chart as an SVG document from a DataTable, taking labels from its first column
 * and numeric values from its second. GenerateSVGChart hands the render size to __GenerateChart,
 * which splits the canvas into a title band on top and a chart band below it, the chart band
 * holding the funnel area on the left and a legend column on its right. It then reads the rows and
 * calls Draw_Title and Draw_Chart. Draw_Chart stacks one trapezoid per row from the bottom up
 * through Draw_Funnel, adds matching legend entries through Draw_Legend and can chain fade-in
 * animations. Draw_Chart stores the funnel slope in the instance field Tang, and Draw_Funnel reads
 * it, so Tang must be set before any segment is built.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using Toolkit.Charting.Engines;
using Toolkit.Charting.Model;
using Toolkit.Core.CodeGen;
using Toolkit.Core.DataTypes;
using Toolkit.Drawing.SVG.DOM;
using Toolkit.Core.Extensions;
using Toolkit.Drawing.SVG.DOM.Document_Structure;
using Toolkit.Drawing.SVG.DOM.Basic_Shapes;
using Toolkit.Drawing.SVG.DOM.Pathing;
using Toolkit.Drawing.SVG.DOM.Transforms;
using Toolkit.Drawing.SVG.DOM.DataTypes;
using Toolkit.Drawing.SVG.DOM.Text;
using Toolkit.Drawing.SVG.DOM.Paths;


namespace Toolkit.Charting.Providers.Render
{
    public class FunnelChart : AChartSVGRenderProvider
    {

        #region Constant Declarations.     
        private static string DEFAULT_OPTION_LAYOUT_PLACEHOLDERS = "false";
        /// <summary>
        /// Layout defaults are parsed as fractions of the render size. At 0% the title or chart
        /// band gets no height and its drawing step is skipped, so nothing is drawn until
        /// layout.title or layout.chart is given.
        /// </summary>
        private static string DEFAULT_OPTION_LAYOUT_TITLE = "0%";
        private static string DEFAULT_OPTION_LAYOUT_CHART = "0%";
        private static string DEFAULT_OPTION_LAYOUT_CHART_WIDTH = "0%";
        private static string DEFAULT_OPTION_LAYOUT_LEGENDS_WIDTH = "0%";
        private static string DEFAULT_OPTION_TITLE_TEXT = String.Empty;
        private static string DEFAULT_OPTION_TITLE_POSITION_X = "center";
        private static string DEFAULT_OPTION_TITLE_FILL = "Black";
        private static string DEFAULT_OPTION_TITLE_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_TITLE_FONT_SIZE = "16";
        /// <summary>
        /// Funnel sizes are fractions of the chart holder, not of the whole canvas. With the 0%
        /// defaults the funnel has zero height.
        /// </summary>
        private static string DEFAULT_OPTION_FUNNEL_WIDTH = "0%";
        private static string DEFAULT_OPTION_FUNNEL_HEIGHT = "0%";
        private static string DEFAULT_OPTION_FUNNEL_BOTTOM_WIDTH = "0%";
        private static string DEFAULT_OPTION_FUNNEL_STROKE = "Black";
        /// <summary>
        /// Used only when the opacity option string cannot supply a value; it is parsed with the
        /// context culture.
        /// </summary>
        private static double DEFAULT_OPTION_FUNNEL_STROKE_OPACITY = 1;
        private static double DEFAULT_OPTION_FUNNEL_FILL_OPACITY = 0.7;
        private static string DEFAULT_OPTION_LABEL_LEGEND_FILL = "Black";
        private static string DEFAULT_OPTION_LABEL_LEGEND_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_LABEL_LEGEND_FONT_SIZE = "12";
        private static string DEFAULT_OPTION_ANIMATION_ENABLED = "true";
        
        private static string OPTION_LAYOUT_PLACEHOLDERS = "layout.placeholders";
        private static string OPTION_LAYOUT_TITLE = "layout.title";
        private static string OPTION_LAYOUT_CHART = "layout.chart";
        private static string OPTION_LAYOUT_CHART_WIDTH = "layout.chart.width";
        private static string OPTION_LAYOUT_LEGENDS_WIDTH = "layout.legends.width";
        private static string OPTION_TITLE_TEXT = "title.text";
        private static string OPTION_TITLE_POSITION_X = "title.position.x";
        private static string OPTION_TITLE_FILL = "title.fill";
        private static string OPTION_TITLE_FONT = "title.font";
        private static string OPTION_TITLE_FONT_SIZE = "title.font.size";
        private static string OPTION_FUNNEL_WIDTH = "funnel.width";
        private static string OPTION_FUNNEL_HEIGHT = "funnel.height";
        private static string OPTION_FUNNEL_BOTTOM_WIDTH = "funnel.bottom.width";
        private static string OPTION_FUNNEL_STROKE = "funnel.stroke.data";
        private static string OPTION_FUNNEL_STROKE_OPACITY = "funnel.stroke.opacity";
        private static string OPTION_FUNNEL_FILL_OPACITY = "funnel.fill.opacity";
        /// <summary>
        /// Read once per row with the row index appended, e.g. funnel.fill.data0 for the first row.
        /// A missing key gets a random colour.
        /// </summary>
        private static string OPTION_FUNNEL_FILL = "funnel.fill.data";
        private static string OPTION_LABEL_LEGEND_FILL = "label.legend.fill";
        private static string OPTION_LABEL_LEGEND_FONT = "label.legend.font";
        private static string OPTION_LABEL_LEGEND_FONT_SIZE = "label.legend.font.size";        
        private static string OPTION_ANIMATION_ENABLED = "animation.enabled";

        #endregion

        /// <summary>
        /// Extends the base provider's option list with this chart's keys, grouped by layout,
        /// title, funnel and label.
        /// </summary>
        public override IList<Option> GetAvailableOptions()
        {
            // start off with the platform provided options.
            IList<Option> options = base.GetAvailableOptions();

            // A list of known placeholders ids.
            options.Add(new Option(OPTION_LAYOUT_PLACEHOLDERS));

            //TYPE:layout

            options.Add(new Option(OPTION_LAYOUT_LEGENDS_WIDTH));
            options.Add(new Option(OPTION_LAYOUT_CHART_WIDTH));
            options.Add(new Option(OPTION_LAYOUT_CHART));
            options.Add(new Option(OPTION_LAYOUT_TITLE));

            //TYPE:title
            options.Add(new Option(OPTION_TITLE_TEXT));
            options.Add(new Option(OPTION_TITLE_FONT_SIZE));
            options.Add(new Option(OPTION_TITLE_POSITION_X));
            options.Add(new Option(OPTION_TITLE_FILL));
            options.Add(new Option(OPTION_TITLE_FONT));

            //TYPE:funnel
            options.Add(new Option(OPTION_FUNNEL_WIDTH));
            options.Add(new Option(OPTION_FUNNEL_HEIGHT));
            options.Add(new Option(OPTION_FUNNEL_BOTTOM_WIDTH));
            options.Add(new Option(OPTION_FUNNEL_FILL));
            options.Add(new Option(OPTION_FUNNEL_FILL_OPACITY));
            options.Add(new Option(OPTION_FUNNEL_STROKE_OPACITY));
            options.Add(new Option(OPTION_FUNNEL_STROKE));

            //TYPE:label
            options.Add(new Option(OPTION_LABEL_LEGEND_FILL));
            options.Add(new Option(OPTION_LABEL_LEGEND_FONT_SIZE));
            options.Add(new Option(OPTION_LABEL_LEGEND_FONT));

            return options;
        }

        public override IList<string> GetAvailableMimeTypes()
        {
            return new List<string>() { "text/html", "image/svg+xml", "image/png" };
        }

        public override Toolkit.Drawing.SVG.DOM.SvgDocument GenerateSVGChart(Chart chart, object data, RenderOptions render, Context context)
        {
            // The render options supply only the pixel size; everything else comes from the
            // chart's option set.
            return __GenerateChart(chart.Options, data, render.Width, render.Height, context);
        }

        /// <summary>
        /// Any input other than a DataTable throws. The table needs at least two columns, because
        /// both Columns[0] and Columns[1] are read for every row. A null context is accepted here,
        /// but Draw_Chart dereferences it, so a null context works only when the chart band is 0%.
        /// </summary>
        public SvgDocument __GenerateChart(OptionSet options, object data, int width, int height, Context context = null)
        {
            SvgDocument doc = null;
            if (data != null && data is DataTable)
            {
                DataTable dtb = (data as DataTable); /*BUSINESS LOGIC*/

                Percentage titlePercentage = options.GetOptionalValue(OPTION_LAYOUT_TITLE, DEFAULT_OPTION_LAYOUT_TITLE).ParseRequiredValue_Percentage();
                Percentage chartPercentage = options.GetOptionalValue(OPTION_LAYOUT_CHART, DEFAULT_OPTION_LAYOUT_CHART).ParseRequiredValue_Percentage();
                Percentage chartWidthPercentage = options.GetOptionalValue(OPTION_LAYOUT_CHART_WIDTH, DEFAULT_OPTION_LAYOUT_CHART_WIDTH).ParseRequiredValue_Percentage();
                Percentage legendsWidthPercentage = options.GetOptionalValue(OPTION_LAYOUT_LEGENDS_WIDTH, DEFAULT_OPTION_LAYOUT_LEGENDS_WIDTH).ParseRequiredValue_Percentage();
                Boolean placeholderPositioning = options.GetOptionalValue(OPTION_LAYOUT_PLACEHOLDERS, DEFAULT_OPTION_LAYOUT_PLACEHOLDERS).ParseRequiredValue_Bool();

                // The viewBox equals the width and height, so every coordinate below is in pixels.
                doc = new SvgDocument() { ElementName = "svg" }; /*MARK-UP*/
                doc.Height = (SvgUnit)height;
                doc.Width = (SvgUnit)width;
                doc.ViewBox = new SvgViewBox(0, 0, width, height);

                //Definition of the positions for the data values and the chart.
                RectangleF titleHolder = new RectangleF(0, 0, width, 0);
                RectangleF chartHolder = new RectangleF();
                RectangleF legendHolder = new RectangleF();

                // Running Y offset, so each band starts where the previous one ended.
                float positionSolver = 0;

                // Example: height 400 and title 10% give a title band from y 0 to 40. With chart
                // 90%, width 600, chart width 70% and legends 30%, the chart holder is 420 wide
                // and 360 high at y 40, and the legend holder starts at x 420 and is 180 wide.
                if (titlePercentage.Value > 0)
                {
                    titleHolder.Height = (float)(height * titlePercentage.Value);
                    titleHolder.Y = positionSolver;
                    positionSolver += titleHolder.Height;
                }
                if (chartPercentage.Value > 0)
                {
                    chartHolder.Height = (float)(height * chartPercentage.Value);
                    legendHolder.Height = chartHolder.Height;
                    chartHolder.Width = (float)(width * chartWidthPercentage.Value);
                    legendHolder.Width = (float)(width * legendsWidthPercentage.Value);
                    chartHolder.Y = positionSolver;
                    legendHolder.Y = positionSolver;
                    chartHolder.X = 0;
                    // The legend column sits immediately right of the funnel area and shares its Y
                    // and height.
                    legendHolder.X = chartHolder.Width;
                    positionSolver += chartHolder.Height;
                }
                //add placeholders before data
                if (placeholderPositioning)
                {
                    // Added before any chart content, so in SVG paint order the placeholders lie
                    // beneath the data. Holders of zero-size bands are still added.
                    Primitives.AddPlaceHolder(doc, titleHolder);
                    Primitives.AddPlaceHolder(doc, chartHolder);
                    Primitives.AddPlaceHolder(doc, legendHolder);
                }

                //Calculate the Funnel data

                //Labels will be the first column of the Data Table
                List<string> labels = new List<string>();
                List<double> values = new List<double>();

                foreach (DataRow row in dtb.Rows)
                {
                    // Double quotes are stripped. A DBNull label becomes an empty string through
                    // ToString.
                    string label = row[dtb.Columns[0].ColumnName].ToString().Replace("\"", "");
                    // A null value counts as 0. Otherwise Double.Parse uses the current thread
                    // culture and throws on non-numeric text.
                    double value = row.IsNull(dtb.Columns[1]) ? 0 : Double.Parse(row[dtb.Columns[1].ColumnName].ToString().Replace("\"", ""));

                    labels.Add(label);
                    values.Add(value);
                }

                if (titlePercentage.Value > 0)
                {
                    //Title
                    FunnelChart.Draw_Title(doc, options, titleHolder);
                }
                if (chartPercentage.Value > 0)
                {

                    //Chart
                    Draw_Chart(doc, options, context, labels,values, chartHolder,legendHolder);
                }

                
            }
            else
            {
                // The message carries the runtime type name, so subclasses report themselves.
                throw new System.Exception(GetType().FullName + " requires a valid table value as its input data");
            }
            return doc;
        }

        

        /// <summary>
        /// Draws nothing when the title text is empty. Only the holder's width, Y and height are
        /// used; X is assumed to be 0.
        /// </summary>
        private static void Draw_Title(SvgDocument doc, OptionSet options, RectangleF holder)
        {
            string text = options.GetOptionalValue(OPTION_TITLE_TEXT, DEFAULT_OPTION_TITLE_TEXT);
            string posX = options.GetOptionalValue(OPTION_TITLE_POSITION_X, DEFAULT_OPTION_TITLE_POSITION_X);
            float size = options.GetOptionalValue(OPTION_TITLE_FONT_SIZE, DEFAULT_OPTION_TITLE_FONT_SIZE).ToFloat();

            SvgColourServer tFill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_TITLE_FILL, DEFAULT_OPTION_TITLE_FILL)));
            Font tFont = new Font(options.GetOptionalValue(OPTION_TITLE_FONT, DEFAULT_OPTION_TITLE_FONT), size);


            //TITLE (text on SVG Format)
            //OPTIONS: text,size,position,color,font
            if (!String.IsNullOrEmpty(text))
            {
                SvgGroup gData = new SvgGroup();
                gData.ID = "Title";

                SvgText dataText = new SvgText();
                dataText.FontSize = (SvgUnit)size;
                dataText.Text = text;
                // "center" and "left" are matched exactly. Any other value, including "right" or a
                // different case, anchors the text at the holder's right edge with End alignment.
                dataText.X = (posX == "center" ? (SvgUnit)(holder.Width / 2) : (posX == "left" ? (SvgUnit)0 : (SvgUnit)(holder.Width)));
                dataText.TextAnchor = (posX == "center" ? SvgTextAnchor.Middle : (posX == "left" ? SvgTextAnchor.Start : SvgTextAnchor.End));
                // The text baseline, not its middle, sits at the band's vertical centre.
                dataText.Y = (SvgUnit)(holder.Y + (holder.Height / 2));
                dataText.Fill = tFill;
                dataText.FontFamily = tFont;
                gData.Children.Add(dataText);

                doc.Children.Add(gData);
            }
        }
        /// <summary>
        /// Sizes the funnel inside holderC, gives every value a colour, builds one trapezoid per
        /// value from the bottom up, and places the legend in holderL. It then shifts both groups
        /// so the funnel is centred in its holder.
        /// </summary>
        private void Draw_Chart(SvgDocument doc, OptionSet options, Context context, List<string> LabelList, List<double> ValueList, RectangleF holderC, RectangleF holderL)
        {
            // A new Random on each call, so unset fill colours change between renders.
            Random r = new Random();
            //Data of funnel fills
            List<SvgColourServer> funColor = new List<SvgColourServer>();
            //Chart options
            Percentage funWidth = options.GetOptionalValue(OPTION_FUNNEL_WIDTH, DEFAULT_OPTION_FUNNEL_WIDTH).ParseRequiredValue_Percentage();
            Percentage funHeight = options.GetOptionalValue(OPTION_FUNNEL_HEIGHT, DEFAULT_OPTION_FUNNEL_HEIGHT).ParseRequiredValue_Percentage();
            Percentage funBwidth = options.GetOptionalValue(OPTION_FUNNEL_BOTTOM_WIDTH, DEFAULT_OPTION_FUNNEL_BOTTOM_WIDTH).ParseRequiredValue_Percentage();
            
            //Chart dimensions
            float chartWidth = (float)(holderC.Width * funWidth.Value);
            // chartWidth is the top edge of the whole funnel and chartWidthB its bottom edge.
            // chartHeight is shared among the segments in proportion to their values.
            float chartHeight = (float)(holderC.Height * funHeight.Value);
            float chartWidthB = (float)(holderC.Width * funBwidth.Value);

            //Animation parameters
            bool animation = options.GetOptionalValue(OPTION_ANIMATION_ENABLED, DEFAULT_OPTION_ANIMATION_ENABLED).ParseRequiredValue_Bool();

            //Funnel parameters
            string fOpacity = options.GetOptionalValue(OPTION_FUNNEL_FILL_OPACITY, string.Empty);
            // An empty option string falls back to the constant default. Parsing uses the context
            // culture, so context must not be null here.
            float funFillOpacity = (float)fOpacity.ParseOptionalValue_Double(DEFAULT_OPTION_FUNNEL_FILL_OPACITY, context.Lang.Culture);
            SvgColourServer fStroke = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_FUNNEL_STROKE, DEFAULT_OPTION_FUNNEL_STROKE)));
            string fsOpacity = options.GetOptionalValue(OPTION_FUNNEL_STROKE_OPACITY, string.Empty);
            float funStrokeOpacity = (float)fsOpacity.ParseOptionalValue_Double(DEFAULT_OPTION_FUNNEL_STROKE_OPACITY, context.Lang.Culture);

            //Definition of funnel colors
            for (int i = 0; i < ValueList.Count; ++i)
            {
                // Random channels come from Next(0, 255), which yields 0 to 254. The colour's Name
                // is prefixed with '#' and goes through the same converter as user-supplied
                // colours.
                Color auxfunColor = (Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_FUNNEL_FILL + i, "#" + Color.FromArgb(r.Next(0, 255), r.Next(0, 255), r.Next(0, 255)).Name));
                funColor.Add(new SvgColourServer(auxfunColor));
            };

            //Label parameters
            float lSize = options.GetOptionalValue(OPTION_LABEL_LEGEND_FONT_SIZE, DEFAULT_OPTION_LABEL_LEGEND_FONT_SIZE).ToFloat();
            SvgColourServer lFill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LABEL_LEGEND_FILL, DEFAULT_OPTION_LABEL_LEGEND_FILL)));
            Font lFont = new Font(options.GetOptionalValue(OPTION_LABEL_LEGEND_FONT, DEFAULT_OPTION_LABEL_LEGEND_FONT), lSize);

            //Funnel data
            float y0 = holderC.Y + holderC.Height;
            // Total used to turn each value into its share of chartHeight. A zero sum makes every
            // segment flat.
            double sum = ValueList.Sum();

            //Definition of vector graphs and legends

            #region Initial vector graphic definition
            SvgGroup g = new SvgGroup();
            SvgGroup l = new SvgGroup();
                
            

            // Vertical rise per unit of inward slope on each side. Example: top 200, bottom 50 and
            // height 300 give 300 / 75 = 4. Equal top and bottom widths make the float division
            // infinite, so h / Tang is 0 and every segment is a rectangle.
            Tang= chartHeight / ((chartWidth - chartWidthB) / 2); 
            // The first legend row sits one font size above the funnel's bottom edge, and later
            // rows move upward.
            float yPoint = y0 - lSize;
            for (int i = 0; i < ValueList.Count; ++i)
            {
                // The first segment starts at the bottom width on the holder's bottom edge. Each
                // later one takes the previous path's top-right corner (PathData[2]): twice its X
                // is the new bottom width, and its Y is the new base. Because the heights add up
                // to chartHeight, the last top edge equals chartWidth. Example: width 200, base
                // 50, height 300 and values 1 and 2 give segments 50→100 wide over 100 px and
                // 100→200 wide over 200 px.
                g.Children.Add(Draw_Funnel(g.HasChildren() ? 2 * ((g.Children.Last() as SvgPath).PathData[2].End.X) : chartWidthB, g.HasChildren() ? (g.Children.Last() as SvgPath).PathData[2].End.Y : y0, sum == 0 ? 0 : (float)(chartHeight * ValueList[i] / sum), ValueList[i]));
                (g.Children.Last() as SvgPath).Fill = funColor[i];
                (g.Children.Last() as SvgPath).FillOpacity = funFillOpacity;
                (g.Children.Last() as SvgPath).Stroke = fStroke;
                (g.Children.Last() as SvgPath).StrokeOpacity = funStrokeOpacity;
                (g.Children.Last() as SvgPath).ID = "a." + i + ".graph";
                // The legend is built only when a legend column width was set. Rows are spaced 1.5
                // font sizes apart.
                if (holderL.Width > 0)
                {
                    Draw_Legend(l, lSize, yPoint, holderL.X, g.Children.Last() as SvgPath, LabelList[i], lFill, lFont, i);
                    yPoint -= (lSize + lSize / 2);
                }
                // Every element starts fully transparent and fades to opacity 1 over 0.5 s.
                // "freeze" keeps the final value.
                if (animation)
                {
                    SvgAnimate animate = new SvgAnimate();
                    animate.AttributeName = "opacity";
                    animate.AttributeType = "XML";
                    animate.ID = ("a" + i);
                    // Each segment starts when the previous segment's animation ends, so the
                    // segments appear in turn from the bottom up. Three rows fade in at 0–0.5 s,
                    // 0.5–1 s and 1–1.5 s. The begin reference relies on the IDs set just above.
                    animate.Begin = (i == 0 ? "0s" : "a" + (i - 1) + ".end");
                    animate.Duration = "0.5s";
                    animate.From = 0;
                    animate.To = 1;
                    animate.Fill = "freeze";
                    (g.Children.Last() as SvgPath).Opacity = 0;
                    (g.Children.Last() as SvgPath).Children.Add(animate);
                    // Draw_Legend appends the square and then the text, so the last two children
                    // are this row's pair. They reuse the segment's begin time and appear with it.
                    if (l.HasChildren())
                    {
                        (l.Children[l.Children.Count - 2] as SvgVisualElement).Opacity = 0;
                        (l.Children.Last() as SvgVisualElement).Opacity = 0;
                        (l.Children[l.Children.Count - 2] as SvgVisualElement).Children.Add(new SvgAnimate() { AttributeName = "opacity", AttributeType = "XML", Begin = animate.Begin, Duration = "0.5s", From = 0, To = 1, Fill = "freeze" });
                        (l.Children.Last() as SvgVisualElement).Children.Add(new SvgAnimate() { AttributeName = "opacity", AttributeType = "XML", Begin = animate.Begin, Duration = "0.5s", From = 0, To = 1, Fill = "freeze" });
                    }
                }
            }
            g.Transforms = new SvgTransformCollection();
            // Path X coordinates are centred on 0, so the group is moved to the holder's
            // horizontal middle. The upward shift of half the unused height centres the funnel
            // vertically, because it was built up from the holder's bottom edge.
            g.Transforms.Add(new SvgTranslate(holderC.Width / 2, -((holderC.Height - chartHeight) / 2)));
            l.Transforms = new SvgTransformCollection();
            // The legend gets the same vertical shift so its rows stay level with their segments.
            l.Transforms.Add(new SvgTranslate(0, -((holderC.Height - chartHeight) / 2)));

            #endregion

            //Creates document XML for vector graphic

            doc.Children.Add(g);
            doc.Children.Add(l);
        }
        /// <summary>
        /// Builds one closed trapezoid whose bottom edge is w0 wide, centred on x 0, at y0, and
        /// whose top edge lies h higher. Its tooltip class and title carry the raw value as text.
        /// </summary>
        private SvgElement Draw_Funnel(float w0, float y0, float h, double value)
        {
            SvgPath graph = new SvgPath();
            graph.Class = "tooltip";
            graph.Title = value.ToString();

            graph.PathData.Add( new SvgMoveToSegment(new PointF(-w0 / 2, y0)));
            graph.PathData.Add( new SvgLineSegment(graph.PathData.Last.End, new PointF(w0 / 2, y0)));
            // The top-right corner moves out by h / Tang, so the sides keep the slope set in
            // Draw_Chart. Draw_Chart reads this third segment to chain the next trapezoid.
            graph.PathData.Add( new SvgLineSegment(graph.PathData.Last.End, new PointF(graph.PathData.Last.End.X + h / (float)Tang, y0 - h)));
            // The top-left corner mirrors the top-right one across x 0.
            graph.PathData.Add( new SvgLineSegment(graph.PathData.Last.End, new PointF(-graph.PathData.Last.End.X, graph.PathData.Last.End.Y)));
            graph.PathData.Add( new SvgLineSegment(graph.PathData.Last.End, graph.PathData.First().End));
            graph.PathData.Add( new SvgClosePathSegment());

            return graph;
        }
        /// <summary>
        /// Appends a square swatch and its label to the legend group, in that order, which the
        /// animation code in Draw_Chart depends on. The swatch copies the segment's fill, stroke
        /// and opacities so the two match.
        /// </summary>
        private static void Draw_Legend(SvgGroup g, float lSize, float y, float x, SvgPath funnel, string text, SvgColourServer lFill, Font lFont,int i)
        {
            SvgRectangle rect = new SvgRectangle
            {
                Width = (SvgUnit)lSize,
                Height = (SvgUnit)lSize,
                Y = (SvgUnit)y,
                X = (SvgUnit)x,
                Class = "showInOut",
                ID = "a."+i+".mark-legend",
                Fill = funnel.Fill,
                FillOpacity = funnel.FillOpacity,
                Stroke = funnel.Stroke,
                StrokeOpacity=funnel.StrokeOpacity
            };

            // The label starts one font size to the right of the square. Its baseline is at the
            // square's bottom edge.
            SvgText fText = new SvgText
            {
                FontSize = (SvgUnit)lSize,
                X = (SvgUnit)(x + (float)rect.Width + lSize),
                Y = (SvgUnit)(y + lSize),
                TextAnchor = SvgTextAnchor.Start,
                Text = text,
                Fill = lFill,
                Class = "showInOut",
                ID = "a."+i+".text-legend"
            };
            fText.FontFamily = lFont;
            g.Children.Add(rect);
            g.Children.Add(fText);
        }
        /// <summary>
        /// Funnel slope shared between Draw_Chart, which sets it for each chart, and Draw_Funnel,
        /// which reads it.
        /// </summary>
        double Tang = 1;

        #region SERVERS

        /// <summary>
        /// One converter shared by all instances for every option-to-colour conversion in this
        /// class.
        /// </summary>
        private static SvgColourConverter ColourConvert = new SvgColourConverter();
            
        #endregion
    }
}
