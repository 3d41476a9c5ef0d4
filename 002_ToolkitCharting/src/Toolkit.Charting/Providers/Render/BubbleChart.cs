/*
 * Renders a DataTable as an SVG bubble chart, with one circle per row placed by an X and a Y
 * column and sized by a value column. __GenerateChart reads the options, splits the canvas into a
 * title band and a chart band, and splits the chart band into a plot area and a legend column to
 * its right. It then copies the table into parallel per-row lists and hands them to Draw_Title,
 * Draw_Chart and Draw_Legends. Draw_Chart runs Draw_Guides, which draws the Y labels and then the
 * guide lines, and then Draw_Bubbles, which draws the X labels. Later steps read earlier output
 * back from the shared SvgDocument, through doc.Children.Last() or the group IDs "Axis_X" and
 * "Axis_Y", so these calls must keep their order.
 */
using System;
using System.Collections.Generic;


using System.Data;
using System.Drawing;
using System.Linq;

using Toolkit.Charting;
using Toolkit.Charting.Model;
using Toolkit.Charting.Engines;

using Toolkit.Core.CodeGen;
using Toolkit.Core.DataTypes;
using Toolkit.Core.Extensions;

using Toolkit.Drawing.SVG.DOM;
using Toolkit.Drawing.SVG.DOM.Document_Structure;
using Toolkit.Drawing.SVG.DOM.DataTypes;
using Toolkit.Drawing.SVG.DOM.Basic_Shapes;
using Toolkit.Drawing.SVG.DOM.Pathing;
using Toolkit.Drawing.SVG.DOM.Text;
using Toolkit.Drawing.SVG.DOM.Transforms;

namespace Toolkit.Charting.Providers.Render
{
    public class BubbleChart : AChartSVGRenderProvider
    {
        #region Options

        /// <summary>
        /// Every layout percentage defaults to "0%", so the title band and chart band get no height
        /// and are not drawn unless the caller sets their options.
        /// </summary>
        private static string DEFAULT_OPTION_LAYOUT_PLACEHOLDERS = "false";
        private static string DEFAULT_OPTION_LAYOUT_TITLE = "0%";
        private static string DEFAULT_OPTION_LAYOUT_CHART = "0%";
        private static string DEFAULT_OPTION_LAYOUT_LEGENDS_WIDTH = "0%";
        private static string DEFAULT_OPTION_LAYOUT_CHART_WIDTH = "0%";

        /// <summary>
        /// Defaults are strings so they can go through the same option lookup and parsers as caller
        /// values; the opacity and stroke defaults are doubles because they are passed as fallbacks
        /// to ParseOptionalValue_Double.
        /// </summary>
        private static string DEFAULT_OPTION_TITLE_TEXT = string.Empty;
        private static string DEFAULT_OPTION_TITLE_FILL = "Black";
        private static string DEFAULT_OPTION_TITLE_POSITION_X = "center";
        private static string DEFAULT_OPTION_TITLE_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_TITLE_FONT_SIZE = "16";

        private static string DEFAULT_OPTION_LABEL_AXIS_LEGEND_X_TEXT = string.Empty;
        private static string DEFAULT_OPTION_LABEL_AXIS_LEGEND_Y_TEXT = string.Empty;
        private static string DEFAULT_OPTION_LABEL_AXIS_LEGEND_FILL = "Black";
        private static string DEFAULT_OPTION_LABEL_AXIS_LEGEND_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_LABEL_AXIS_LEGEND_FONT_SIZE = "14";

        private static string DEFAULT_OPTION_LABEL_AXIS_FILL = "Black";
        private static string DEFAULT_OPTION_LABEL_AXIS_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_LABEL_AXIS_FONT_SIZE = "12";

        private static string DEFAULT_OPTION_LABEL_LEGENDS_FILL = "Black";
        private static string DEFAULT_OPTION_LABEL_LEGENDS_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_LABEL_LEGENDS_FONT_SIZE = "12";

        private static string DEFAULT_OPTION_GUIDES_FILL = "LightGray";
        private static double DEFAULT_OPTION_GUIDES_FILL_OPACITY = 0.7;

        private static double DEFAULT_OPTION_BUBBLE_FILL_OPACITY = 0.7;
        private static string DEFAULT_OPTION_BUBBLE_STROKE_FILL = "Black";
        private static double DEFAULT_OPTION_BUBBLE_STROKE_FILL_OPACITY = 1;
        private static double DEFAULT_OPTION_BUBBLE_STROKE_WIDTH = 1;

        private static string DEFAULT_OPTION_ANIMATION_SUPPORT = "true";

        /// <summary>
        /// Option keys accepted in the chart's OptionSet. GetAvailableOptions advertises them, and
        /// the Draw_* methods look them up.
        /// </summary>
        private static string OPTION_LAYOUT_PLACEHOLDERS = "layout.placeholders";
        private static string OPTION_LAYOUT_TITLE = "layout.title";
        private static string OPTION_LAYOUT_CHART = "layout.chart";
        private static string OPTION_LAYOUT_LEGENDS_WIDTH = "layout.legends.width";
        private static string OPTION_LAYOUT_CHART_WIDTH = "layout.chart.width";

        private static string OPTION_TITLE_TEXT = "title.text";
        private static string OPTION_TITLE_FILL = "title.fill";
        private static string OPTION_TITLE_POSITION_X = "title.position.x";
        private static string OPTION_TITLE_FONT = "title.font";
        private static string OPTION_TITLE_FONT_SIZE = "title.font.size";

        private static string OPTION_AXIS_X_COLUMN_NAME = "axis.x.column.name";
        private static string OPTION_AXIS_Y_COLUMN_NAME = "axis.y.column.name";
        private static string OPTION_LEGEND_COLUMN_NAME = "legend.column.name";
        private static string OPTION_VALUE_COLUMN_NAME = "value.column.name";

        /// <summary>
        /// This key is used as a prefix. Each row i is read from "bubble.fill.data" followed by i,
        /// so row 0 uses "bubble.fill.data0".
        /// </summary>
        private static string OPTION_BUBBLE_FILL = "bubble.fill.data";
        private static string OPTION_BUBBLE_FILL_OPACITY = "bubble.fill.opacity";
        private static string OPTION_BUBBLE_STROKE_FILL = "bubble.stroke.fill";
        private static string OPTION_BUBBLE_STROKE_FILL_OPACITY = "bubble.stroke.fill.opacity";
        private static string OPTION_BUBBLE_STROKE_WIDTH = "bubble.stroke.width";

        private static string OPTION_LABEL_AXIS_LEGEND_X_TEXT = "label.axis.legend.x.text";
        private static string OPTION_LABEL_AXIS_LEGEND_Y_TEXT = "label.axis.legend.y.text";
        private static string OPTION_LABEL_AXIS_LEGEND_FILL = "label.axis.legend.fill";
        private static string OPTION_LABEL_AXIS_LEGEND_FONT = "label.axis.legend.font";
        private static string OPTION_LABEL_AXIS_LEGEND_FONT_SIZE = "label.axis.legend.font.size";

        private static string OPTION_LABEL_AXIS_FILL = "label.axis.fill";
        private static string OPTION_LABEL_AXIS_FONT = "label.axis.font";
        private static string OPTION_LABEL_AXIS_FONT_SIZE = "label.axis.font.size";

        private static string OPTION_LABEL_LEGENDS_FILL = "label.legends.fill";
        private static string OPTION_LABEL_LEGENDS_FONT = "label.legends.font";
        private static string OPTION_LABEL_LEGENDS_FONT_SIZE = "label.legends.font.size";

        private static string OPTION_GUIDES_FILL = "guides.fill";
        private static string OPTION_GUIDES_FILL_OPACITY = "guides.fill.opacity";

        private static string OPTION_ANIMATION_SUPPORT = "animation.support";
        #endregion

        #region Fields

        /// <summary>
        /// One converter shared by every render. It turns option strings such as "Black" or "#..."
        /// into Color values.
        /// </summary>
        private static SvgColourConverter ColourConvert = new SvgColourConverter();
        #endregion
        #region Constructors
        #endregion

        #region Methods

        /// <summary>
        /// Starts from the base provider's list and appends this chart's keys. The per-row fill
        /// keys appear only under their shared prefix.
        /// </summary>
        public override IList<Option> GetAvailableOptions()
        {
            IList<Option> ao = base.GetAvailableOptions();
            ao.Add(new Option(OPTION_LAYOUT_PLACEHOLDERS));
            ao.Add(new Option(OPTION_LAYOUT_TITLE));
            ao.Add(new Option(OPTION_LAYOUT_CHART));
            ao.Add(new Option(OPTION_LAYOUT_LEGENDS_WIDTH));
            ao.Add(new Option(OPTION_LAYOUT_CHART_WIDTH));
            ao.Add(new Option(OPTION_TITLE_TEXT));
            ao.Add(new Option(OPTION_TITLE_FILL));
            ao.Add(new Option(OPTION_TITLE_POSITION_X));
            ao.Add(new Option(OPTION_TITLE_FONT));
            ao.Add(new Option(OPTION_TITLE_FONT_SIZE));
            ao.Add(new Option(OPTION_AXIS_X_COLUMN_NAME));
            ao.Add(new Option(OPTION_AXIS_Y_COLUMN_NAME));
            ao.Add(new Option(OPTION_LEGEND_COLUMN_NAME));
            ao.Add(new Option(OPTION_VALUE_COLUMN_NAME));
            ao.Add(new Option(OPTION_BUBBLE_FILL));
            ao.Add(new Option(OPTION_BUBBLE_FILL_OPACITY));
            ao.Add(new Option(OPTION_BUBBLE_STROKE_FILL));
            ao.Add(new Option(OPTION_BUBBLE_STROKE_FILL_OPACITY));
            ao.Add(new Option(OPTION_BUBBLE_STROKE_WIDTH));
            ao.Add(new Option(OPTION_LABEL_AXIS_LEGEND_X_TEXT));
            ao.Add(new Option(OPTION_LABEL_AXIS_LEGEND_Y_TEXT));
            ao.Add(new Option(OPTION_LABEL_AXIS_LEGEND_FILL));
            ao.Add(new Option(OPTION_LABEL_AXIS_LEGEND_FONT));
            ao.Add(new Option(OPTION_LABEL_AXIS_LEGEND_FONT_SIZE));
            ao.Add(new Option(OPTION_LABEL_AXIS_FILL));
            ao.Add(new Option(OPTION_LABEL_AXIS_FONT));
            ao.Add(new Option(OPTION_LABEL_AXIS_FONT_SIZE));
            ao.Add(new Option(OPTION_LABEL_LEGENDS_FILL));
            ao.Add(new Option(OPTION_LABEL_LEGENDS_FONT));
            ao.Add(new Option(OPTION_LABEL_LEGENDS_FONT_SIZE));
            ao.Add(new Option(OPTION_GUIDES_FILL));
            ao.Add(new Option(OPTION_GUIDES_FILL_OPACITY));
            ao.Add(new Option(OPTION_ANIMATION_SUPPORT));

            return ao;
        }

        public override SvgDocument GenerateSVGChart(Chart chart, Object data, RenderOptions render, Context context)
        {
            // Takes only the pixel size from the render options and passes the chart's own option
            // set to the worker.
            return __GenerateChart(chart.Options, data, render.Width, render.Height, context);
        }

        /// <summary>
        /// Returns null unless data is a DataTable. The context may default to null, but the guide,
        /// bubble and legend steps read context.Lang.Culture, so a context is needed whenever the
        /// chart band is drawn.
        /// </summary>
        public SvgDocument __GenerateChart(OptionSet options, Object data, int width, int height, Context context = null)
        {
            SvgDocument doc = null;
            if (data != null && data is DataTable)
            {

                // Unseeded, so unconfigured bubble colours differ from one render to the next.
                Random rand = new Random();
                List<SvgColourServer> DOMColoursBubbles = new List<SvgColourServer>();

                DataTable datatable = data as DataTable;

                Percentage LayoutTitle = options.GetOptionalValue(OPTION_LAYOUT_TITLE, DEFAULT_OPTION_LAYOUT_TITLE).ParseRequiredValue_Percentage();
                Percentage LayoutChart = options.GetOptionalValue(OPTION_LAYOUT_CHART, DEFAULT_OPTION_LAYOUT_CHART).ParseRequiredValue_Percentage();
                Percentage LayoutLegendsWidth = options.GetOptionalValue(OPTION_LAYOUT_LEGENDS_WIDTH, DEFAULT_OPTION_LAYOUT_LEGENDS_WIDTH).ParseRequiredValue_Percentage();
                Percentage LayoutChartWidth = options.GetOptionalValue(OPTION_LAYOUT_CHART_WIDTH, DEFAULT_OPTION_LAYOUT_CHART_WIDTH).ParseRequiredValue_Percentage();
                bool LayoutPlaceholders = options.GetOptionalValue(OPTION_LAYOUT_PLACEHOLDERS, DEFAULT_OPTION_LAYOUT_PLACEHOLDERS).ParseRequiredValue_Bool();

                // The defaults index columns 0, 1 and 2 even when the options name the columns, so
                // the table needs at least three columns. The value column defaults to the same
                // column as Y, which makes bubble size follow the Y value unless
                // "value.column.name" is set.
                String LegendColumnName = options.GetOptionalValue(OPTION_LEGEND_COLUMN_NAME, datatable.Columns[0].ColumnName);
                String AxisXColumnName = options.GetOptionalValue(OPTION_AXIS_X_COLUMN_NAME, datatable.Columns[1].ColumnName);
                String AxisYColumnName = options.GetOptionalValue(OPTION_AXIS_Y_COLUMN_NAME, datatable.Columns[2].ColumnName);
                String ValueColumnName = options.GetOptionalValue(OPTION_VALUE_COLUMN_NAME, datatable.Columns[2].ColumnName);
                // One colour per row, built before any drawing. A bubble and its legend entry
                // share index i, so they get the same colour. With no option for a row, a random
                // RGB colour with each channel in 0..254 is formatted and then parsed back through
                // the converter.
                for (int i = 0; i < datatable.Rows.Count; i++)
                {
                    Color btc = (Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_BUBBLE_FILL + i, "#" + Color.FromArgb(rand.Next(0, 255), rand.Next(0, 255), rand.Next(0, 255)).Name));

                    DOMColoursBubbles.Add(new SvgColourServer(btc));
                }
                doc = new SvgDocument
                {
                    ElementName = "svg"
                };
                // The view box matches the pixel size, so every coordinate below is in pixels.
                doc.Height = height;
                doc.Width = width;
                doc.ViewBox = new SvgViewBox(0, 0, width, height);


                //CHART LAYOUT
                RectangleF Holder_Title = new RectangleF(0.0f, 0.0f, width, 0.0f), Holder_Chart = new RectangleF(), Holder_Legends = new RectangleF();

                // Running top edge. Bands are stacked downward in order: title first, then chart.
                float YCoord = 0f;

                // The multiplication treats Percentage.Value as a fraction. For example, a Value
                // of 0.2 on a 500-pixel canvas gives an 100-pixel title band starting at Y 0.
                if (LayoutTitle.Value > 0f)
                {
                    Holder_Title.Height = (float)(height * LayoutTitle.Value);
                    Holder_Title.Y = YCoord;
                    YCoord += Holder_Title.Height;
                }

                // The chart band keeps X at 0. Its width comes from "layout.chart.width" and its
                // height from "layout.chart", and it starts directly below the title band.
                if (LayoutChart.Value > 0)
                {
                    Holder_Chart.Width = (float)(width * LayoutChartWidth.Value);
                    Holder_Chart.Height = (float)(height * LayoutChart.Value);

                    Holder_Chart.Y = YCoord;

                    // The legend column starts where the plot area ends and has the same top and
                    // height. Its width is a separate fraction of the full width, so the two
                    // widths are not forced to add up to the canvas width.
                    Holder_Legends.X = Holder_Chart.Width;
                    Holder_Legends.Y = Holder_Chart.Y;
                    Holder_Legends.Height = Holder_Chart.Height;
                    Holder_Legends.Width = (float)(width * LayoutLegendsWidth.Value);

                    YCoord += Holder_Chart.Height;
                }

                // A placeholder is added for each of the three rectangles, including any left at
                // zero size.
                if (LayoutPlaceholders)
                {
                    Primitives.AddPlaceHolder(doc, Holder_Title);
                    Primitives.AddPlaceHolder(doc, Holder_Chart);
                    Primitives.AddPlaceHolder(doc, Holder_Legends);
                }
                List<String> LList = new List<string>();
                List<Double> AXList = new List<Double>();
                List<Double> AYList = new List<Double>();
                List<Double> VList = new List<Double>();
                // Copies the named columns into parallel lists, one entry per row. A name that
                // matches no column leaves its list empty, while the drawing code indexes all
                // lists by the same i.
                foreach (DataRow dr in datatable.Rows)
                {

                    foreach (DataColumn dc in datatable.Columns)
                    {
                        if (dc.ColumnName.Equals(LegendColumnName))
                        {
                            // Double quotes are removed from legend text before it is used.
                            LList.Add(dr[LegendColumnName].ToString().Replace("\"", ""));
                        }
                        if (dc.ColumnName.Equals(AxisXColumnName))
                        {
                            AXList.Add(dr.IsNull(AxisXColumnName) ? 0 : Convert.ToDouble(dr[AxisXColumnName]));
                        }
                        if (dc.ColumnName.Equals(AxisYColumnName))
                        {
                            AYList.Add(dr.IsNull(AxisYColumnName) ? 0 : Convert.ToDouble(dr[AxisYColumnName]));
                        }
                        if (dc.ColumnName.Equals(ValueColumnName))
                        {
                            VList.Add(dr.IsNull(ValueColumnName) ? 0 : Convert.ToDouble(dr[ValueColumnName]));
                        }
                    }
                }


                if (LayoutTitle.Value > 0)
                {
                    Draw_Title(doc, options, Holder_Title);
                }
                // A table without rows has no axes to scale nor bubbles to draw
                if (LayoutChart.Value > 0 && VList.Count > 0)
                {
                    // Draw_Chart must run first, because Draw_Legends appends after the chart
                    // groups and the chart code reads the last child of the document while
                    // drawing.
                    Draw_Chart(doc, options, context, AYList, AXList, VList, DOMColoursBubbles, Holder_Chart);
                    Draw_Legends(doc, options, context, LList, DOMColoursBubbles, Holder_Legends);
                }

            }


            return doc;


        }

        private static void Draw_Title(SvgDocument doc, OptionSet options, RectangleF holder)
        {
            // An empty title text skips the title, even when a title band exists.
            String p_Title_Text = options.GetOptionalValue(OPTION_TITLE_TEXT, DEFAULT_OPTION_TITLE_TEXT);
            String p_Title_Horizontal_Alignment = options.GetOptionalValue(OPTION_TITLE_POSITION_X, DEFAULT_OPTION_TITLE_POSITION_X);

            float p_Title_Font_Size = options.GetOptionalValue(OPTION_TITLE_FONT_SIZE, DEFAULT_OPTION_TITLE_FONT_SIZE).ToFloat();

            SvgColourServer p_Title_Fill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_TITLE_FILL, DEFAULT_OPTION_TITLE_FILL)));

            Font p_Title_Font = new Font(options.GetOptionalValue(OPTION_TITLE_FONT, DEFAULT_OPTION_TITLE_FONT), p_Title_Font_Size);

            if (!String.IsNullOrEmpty(p_Title_Text))
            {
                SvgGroup title = new SvgGroup();
                title.ID = "Title";

                SvgText SvgTitle = new SvgText();
                SvgTitle.FontSize = p_Title_Font_Size;
                SvgTitle.Text = p_Title_Text;
                // "center" and "left" are recognised. Any other value right-aligns the title at
                // the band's right edge.
                SvgTitle.X = p_Title_Horizontal_Alignment == "center" ? (holder.Width / 2) : p_Title_Horizontal_Alignment == "left" ? 0.0f : holder.Width;
                SvgTitle.TextAnchor = p_Title_Horizontal_Alignment == "center" ? SvgTextAnchor.Middle : p_Title_Horizontal_Alignment == "left" ? SvgTextAnchor.Start : SvgTextAnchor.End;
                // The title's baseline is placed at the vertical middle of the title band.
                SvgTitle.Y = holder.Y + holder.Height / 2;
                SvgTitle.Fill = p_Title_Fill;
                SvgTitle.FontFamily = p_Title_Font;
                title.Children.Add(SvgTitle);

                doc.Children.Add(title);
            }

        }
        private static void Draw_Chart(SvgDocument doc, OptionSet options, Context context, List<Double> AYList, List<Double> AXList, List<Double> VList, List<SvgColourServer> CList, RectangleF holder)
        {
            // The Y range comes from the data, not from the band. Draw_Guides widens it to
            // multiples of 10.
            Double YMax = AYList.Max();
            Double YMin = AYList.Min();
            Draw_Guides(doc, YMax, YMin, options, context, holder);
            // Draw_Guides appends its group last, and that group's last line is the lowest guide.
            // Its Y becomes the X-axis baseline, and its start X becomes the left edge of the X
            // labels.
            float BottomGuide = ((doc.Children.Last() as SvgGroup).Children.Last() as SvgLine).EndY.Value;
            float StartX = ((doc.Children.Last() as SvgGroup).Children.Last() as SvgLine).StartX.Value;
            Draw_Bubbles(doc, options, context, AXList, VList, CList, AYList, BottomGuide, StartX, holder);

        }

        private static void Draw_Guides(SvgDocument document, Double MaxValue, Double MinValue, OptionSet options, Context context, RectangleF holder)
        {
            float p_AxisY_Label_Font_Size = options.GetOptionalValue(OPTION_LABEL_AXIS_FONT_SIZE, DEFAULT_OPTION_LABEL_AXIS_FONT_SIZE).ToFloat();
            // An empty string falls back to the default opacity of 0.7 when parsed with the
            // context's culture.
            String GuidesFillOpacity = options.GetOptionalValue(OPTION_GUIDES_FILL_OPACITY, String.Empty);
            float p_Guides_Fill_Opacity = (float)GuidesFillOpacity.ParseOptionalValue_Double(DEFAULT_OPTION_GUIDES_FILL_OPACITY, context.Lang.Culture);
            SvgColourServer p_Guides_Fill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_GUIDES_FILL, DEFAULT_OPTION_GUIDES_FILL)));

            SvgGroup guides = new SvgGroup();
            guides.ID = "Guides";


            // The range is widened outward to whole multiples of 10. For example, a minimum of 3.2
            // and a maximum of 47.5 become 3 and 48, and the loop then moves them to 0 and 50.
            double YMax = Math.Ceiling(MaxValue);
            double YMin = Math.Floor(MinValue);

            // Both bounds move in the same pass until both divide by 10. A negative value also
            // moves down: -3 % 10 is -3, so -3 becomes -10.
            do
            {
                if (YMin % 10 != 0)
                {
                    YMin--;
                }
                if (YMax % 10 != 0)
                {
                    YMax++;
                }
            } while (YMin % 10 != 0 || YMax % 10 != 0);

            // When all Y values round to the same multiple of 10, such as all 20, the top is
            // raised to 30, so the step is never zero.
            if (YMax == YMin)
            {
                YMax += 10;
            }

            // The guides span the middle 80% of the band, from 10% to 90% of its height, in 10
            // equal gaps. For a 400-pixel band starting at 100, the first guide is at 140 and the
            // spacing is 32.
            float StartY = holder.Y + holder.Height * 0.1f;

            float IncY = (holder.Height - holder.Height * 0.2f) / 10.0f;

            // The labels are drawn first because the guides start to the right of the label
            // column. The step (YMax - YMin) / 10 is a whole number, because both bounds are
            // multiples of 10.
            Draw_AxisLabelY(document, options, StartY, (YMax - YMin) / 10.0f, IncY, YMax, YMin, holder);


            // Reads the last child of the Axis_Y group just added, which is the bottom label. All
            // labels share its right edge, and the guides begin half a font size past it.
            float StartX = ((document.Children.Last() as SvgGroup).Children.Last() as SvgText).Bounds.Right + p_AxisY_Label_Font_Size / 2;

            // Because the step is a whole number, the loop runs exactly 11 times, drawing one line
            // for each label from YMax down to YMin.
            for (double g = YMax; g >= YMin; g -= (YMax - YMin) / 10)
            {
                SvgLine guide = new SvgLine();
                guide.Stroke = p_Guides_Fill;
                guide.StrokeOpacity = p_Guides_Fill_Opacity;
                guide.StartX = StartX;
                // Label Y values are text baselines. Raising each line by half a font size puts it
                // roughly level with the middle of its label.
                guide.StartY = StartY - p_AxisY_Label_Font_Size / 2;
                // The guides end at 99% of the band width. The plot area starts at X 0, so this
                // leaves a 1% margin on the right.
                guide.EndX = holder.Width * 0.99f;
                guide.EndY = StartY - p_AxisY_Label_Font_Size / 2;
                StartY += IncY;

                guides.Children.Add(guide);
            }
            document.Children.Add(guides);
        }

        /// <summary>
        /// Called by Draw_Bubbles with y set to the lowest guide's Y and x set to the guides' start
        /// X. It appends the "Axis_X" group, whose labels Draw_Bubbles later reads to place circles
        /// horizontally.
        /// </summary>
        private static void Draw_AxisLabelX(SvgDocument doc, OptionSet options, List<Double> AXList, float y, float x, RectangleF holder)
        {
            float p_AxisX_Font_Size = options.GetOptionalValue(OPTION_LABEL_AXIS_FONT_SIZE, DEFAULT_OPTION_LABEL_AXIS_FONT_SIZE).ToFloat();

            Font p_AxisX_Font = new Font(options.GetOptionalValue(OPTION_LABEL_AXIS_FONT, DEFAULT_OPTION_LABEL_AXIS_FONT), p_AxisX_Font_Size);

            SvgColourServer p_AxisX_Fill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LABEL_AXIS_FILL, DEFAULT_OPTION_LABEL_AXIS_FILL)));

            float p_AxisX_Leg_Font_Size = options.GetOptionalValue(OPTION_LABEL_AXIS_LEGEND_FONT_SIZE, DEFAULT_OPTION_LABEL_AXIS_LEGEND_FONT_SIZE).ToFloat();

            Font p_AxisX_Leg_Font = new Font(options.GetOptionalValue(OPTION_LABEL_AXIS_LEGEND_FONT, DEFAULT_OPTION_LABEL_AXIS_LEGEND_FONT), p_AxisX_Leg_Font_Size);

            SvgColourServer p_AxisX_Leg_Fill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LABEL_AXIS_LEGEND_FILL, DEFAULT_OPTION_LABEL_AXIS_LEGEND_FILL)));

            string p_AxisX_Leg_Text = options.GetOptionalValue(OPTION_LABEL_AXIS_LEGEND_X_TEXT, DEFAULT_OPTION_LABEL_AXIS_LEGEND_X_TEXT);

            SvgGroup ax = new SvgGroup();
            ax.ID = "Axis_X";

            if (!String.IsNullOrEmpty(p_AxisX_Leg_Text))
            {

                SvgText legend = new SvgText();

                legend.Text = p_AxisX_Leg_Text;
                legend.FontSize = p_AxisX_Leg_Font_Size;
                legend.FontFamily = p_AxisX_Leg_Font;
                legend.Fill = p_AxisX_Leg_Fill;
                legend.TextAnchor = SvgTextAnchor.Middle;

                // The optional X legend is centred across the band and sits half its font size
                // above the band's bottom edge.
                legend.X = holder.Width / 2;
                legend.Y = holder.Y + holder.Height - legend.FontSize.Value / 2;

                ax.Children.Add(legend);
            }

            // The same widening to multiples of 10 as the Y range is applied here, so there are 11
            // labels at whole-number steps.
            double max = Math.Ceiling(AXList.Max());
            double min = Math.Floor(AXList.Min());

            do
            {
                if (min % 10 != 0)
                {
                    min--;
                }
                if (max % 10 != 0)
                {
                    max++;
                }
            } while (min % 10 != 0 || max % 10 != 0);

            if (max == min)
            {
                max += 10;
            }

            // The spacing is computed before the indent below. The ten gaps fill the width to the
            // right of the guide start, minus a 10% margin.
            float IncX = (holder.Width - x - holder.Width * 0.1f) / 10.0f;
            // The first label is indented by one font size from the guide start.
            x += p_AxisX_Font_Size;
            for (double u = min; u <= max; u += (max - min) / 10)
            {

                SvgText label = new SvgText();
                label.Text = u.ToString();
                // The labels hang one and a half font sizes below the bottom guide.
                label.Y = y + p_AxisX_Font_Size + p_AxisX_Font_Size / 2;
                label.FontSize = p_AxisX_Font_Size;
                label.FontFamily = p_AxisX_Font;
                label.Fill = p_AxisX_Fill;
                label.X = x;
                label.TextAnchor = SvgTextAnchor.Start;
                x += IncX;
                ax.Children.Add(label);
            }
            doc.Children.Add(ax);
        }

        /// <summary>
        /// Fills "Axis_Y" with the rotated legend, if there is one, followed by one label per guide
        /// from max down to min. Draw_Bubbles relies on consecutive children being adjacent labels
        /// spaced IncY apart.
        /// </summary>
        private static void Draw_AxisLabelY(SvgDocument doc, OptionSet options, float InitY, double IncLabel, float IncY, double max, double min, RectangleF holder)
        {
            float p_AxisY_Font_Size = options.GetOptionalValue(OPTION_LABEL_AXIS_FONT_SIZE, DEFAULT_OPTION_LABEL_AXIS_FONT_SIZE).ToFloat();

            Font p_AxisY_Font = new Font(options.GetOptionalValue(OPTION_LABEL_AXIS_FONT, DEFAULT_OPTION_LABEL_AXIS_FONT), p_AxisY_Font_Size);

            SvgColourServer p_AxisY_Fill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LABEL_AXIS_FILL, DEFAULT_OPTION_LABEL_AXIS_FILL)));

            float p_AxisY_Leg_Font_Size = options.GetOptionalValue(OPTION_LABEL_AXIS_LEGEND_FONT_SIZE, DEFAULT_OPTION_LABEL_AXIS_LEGEND_FONT_SIZE).ToFloat();

            Font p_AxisY_Leg_Font = new Font(options.GetOptionalValue(OPTION_LABEL_AXIS_LEGEND_FONT, DEFAULT_OPTION_LABEL_AXIS_LEGEND_FONT), p_AxisY_Leg_Font_Size);

            SvgColourServer p_AxisY_Leg_Fill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LABEL_AXIS_LEGEND_FILL, DEFAULT_OPTION_LABEL_AXIS_LEGEND_FILL)));

            string p_AxisY_Leg_Text = options.GetOptionalValue(OPTION_LABEL_AXIS_LEGEND_Y_TEXT, DEFAULT_OPTION_LABEL_AXIS_LEGEND_Y_TEXT);

            SvgGroup ay = new SvgGroup();
            ay.ID = "Axis_Y";
            // Left offset for the label column. It becomes the legend's font size when a Y legend
            // is drawn, leaving room for the rotated text.
            float x = 0.0f;

            if (!String.IsNullOrEmpty(p_AxisY_Leg_Text))
            {
                SvgText legend = new SvgText();

                legend.Text = p_AxisY_Leg_Text;
                legend.FontSize = p_AxisY_Leg_Font_Size;
                legend.FontFamily = p_AxisY_Leg_Font;
                legend.Fill = p_AxisY_Leg_Fill;
                legend.TextAnchor = SvgTextAnchor.Middle;
                legend.X = p_AxisY_Leg_Font_Size;
                legend.Y = holder.Height / 2;
                // The legend is rotated -90 degrees about its own anchor point, so it reads from
                // bottom to top.
                legend.Transforms = new SvgTransformCollection
                {
                    new SvgRotate(-90, legend.X.Value, legend.Y.Value)
                };
                x = legend.FontSize.Value;
                ay.Children.Add(legend);
            }

            // The same 11 steps as the guide loop, because Draw_Guides passes the same
            // whole-number step.
            for (double g = max; g >= min; g -= IncLabel)
            {

                SvgText label = new SvgText();
                label.Text = g.ToString();
                label.Y = InitY;
                label.FontSize = p_AxisY_Font_Size;
                label.FontFamily = p_AxisY_Font;
                label.Fill = p_AxisY_Fill;
                // The first label (max) sets the X position from its own measured width plus half
                // a font size. Every later label copies the previous label's X, and with End
                // anchoring the whole column is right-aligned on that X.
                label.X = !ay.HasChildren() || g == max ? x + label.Bounds.Width + p_AxisY_Font_Size / 2 : (ay.Children.Last() as SvgText).X.Value;
                label.TextAnchor = SvgTextAnchor.End;
                ay.Children.Add(label);

                InitY += IncY;
            }

            doc.Children.Add(ay);
        }

        /// <summary>
        /// Needs Draw_AxisLabelY to have run already. Lists are indexed in parallel by row, and
        /// each row becomes one circle, placed by interpolating between the axis labels that
        /// bracket its X and Y values.
        /// </summary>
        public static void Draw_Bubbles(SvgDocument doc, OptionSet options, Context context, List<Double> AXList, List<Double> VList, List<SvgColourServer> CList, List<Double> AYList, float BottomGuide, float StartX, RectangleF holder)
        {


            float p_AxisY_Font_Size = options.GetOptionalValue(OPTION_LABEL_AXIS_FONT_SIZE, DEFAULT_OPTION_LABEL_AXIS_FONT_SIZE).ToFloat();

            String BubbleFillOpacity = options.GetOptionalValue(OPTION_BUBBLE_FILL_OPACITY, string.Empty);
            float p_Bubble_Fill_Opacity = (float)BubbleFillOpacity.ParseOptionalValue_Double(DEFAULT_OPTION_BUBBLE_FILL_OPACITY, context.Lang.Culture);
            SvgColourServer p_Bubble_Stroke_Fill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_BUBBLE_STROKE_FILL, DEFAULT_OPTION_BUBBLE_STROKE_FILL)));
            String BubbleStrokeFillOpacity = options.GetOptionalValue(OPTION_BUBBLE_STROKE_FILL_OPACITY, string.Empty);
            float p_Bubble_Stroke_Fill_Opacity = (float)BubbleStrokeFillOpacity.ParseOptionalValue_Double(DEFAULT_OPTION_BUBBLE_STROKE_FILL_OPACITY, context.Lang.Culture);
            String BubbleStrokeWidth = options.GetOptionalValue(OPTION_BUBBLE_STROKE_WIDTH, string.Empty);
            float p_Bubble_Stroke_Width = (float)BubbleStrokeWidth.ParseOptionalValue_Double(DEFAULT_OPTION_BUBBLE_STROKE_WIDTH, context.Lang.Culture);
            bool p_Use_Animation = options.GetOptionalValue(OPTION_ANIMATION_SUPPORT, DEFAULT_OPTION_ANIMATION_SUPPORT).ParseRequiredValue_Bool();

            SvgGroup bubbles = new SvgGroup();
            bubbles.ID = "Bubbles";

            // Radii scale against the mean value, so a row at the average gets a radius of half
            // the Y label spacing.
            double average = VList.Average();

            // The X labels are drawn here, before the axis groups are looked up, because the loop
            // below needs to find "Axis_X".
            Draw_AxisLabelX(doc, options, AXList, BottomGuide, StartX, holder);
            SvgGroup xaxis = new SvgGroup();
            SvgGroup yaxis = new SvgGroup();
            // Finds both axis groups by ID among the top-level elements. The groups created above
            // are placeholders that are replaced when found.
            foreach (SvgElement elem in doc.Children)
            {
                if (elem.ID != null)
                {
                    if (elem.ID.Equals("Axis_X"))
                    {
                        xaxis = elem as SvgGroup;
                    }
                    else if (elem.ID.Equals("Axis_Y"))
                    {
                        yaxis = elem as SvgGroup;
                    }
                }
            }
            // The Y gap between two consecutive children equals IncY, whether or not a legend
            // occupies child 0. At least three children are required.
            float RelY = (float)(Convert.ToDouble(((yaxis.Children[2] as SvgText).Y).Value) - Convert.ToDouble(((yaxis.Children[1] as SvgText).Y).Value));
            // RelX is the spacing between X labels. It is used to scale the distance covered by
            // one label step.
            float RelX = (float)(Convert.ToDouble(((xaxis.Children[2] as SvgText).X).Value) - Convert.ToDouble(((xaxis.Children[1] as SvgText).X).Value));
            for (int i = 0; i < VList.Count(); i++)
            {
                // The tooltip shows both values with their axis legend texts. For example: "Sales:
                // 47 - Year: 2.5".
                String tlt = options.GetOptionalValue(OPTION_LABEL_AXIS_LEGEND_Y_TEXT, DEFAULT_OPTION_LABEL_AXIS_LEGEND_Y_TEXT) + ": " + (AYList[i]) + " - " + options.GetOptionalValue(OPTION_LABEL_AXIS_LEGEND_X_TEXT, DEFAULT_OPTION_LABEL_AXIS_LEGEND_X_TEXT) + ": " + (AXList[i]);

                SvgCircle bubble = new SvgCircle();


                bubble.Fill = CList[i];
                bubble.FillOpacity = p_Bubble_Fill_Opacity;
                bubble.Stroke = p_Bubble_Stroke_Fill;
                bubble.StrokeOpacity = p_Bubble_Stroke_Fill_Opacity;
                bubble.StrokeWidth = p_Bubble_Stroke_Width;
                bubble.Title = tlt;
                // Example: RelY 40, average 20 and value 30 give a radius of 40 / 2 × 1.5 = 30. An
                // average of 0 gives radius 0 for every row.
                bubble.Radius = average == 0 ? 0 : (float)(RelY / 2 * (VList[i] / average));


                // The row index in the ID matches the "a.i.mark-legend" and "a.i.text-legend" IDs
                // of the same row in Draw_Legends.
                bubble.ID = "a." + i + ".graph";
                bubble.Class = "tooltip";


                // Finds the first label at or above the X value. An exact match centres the circle
                // on that label. Otherwise the circle is placed between that label and the
                // previous one.
                for (int j = 1; j < xaxis.Children.Count; j++)
                {
                    SvgText label = xaxis.Children[j] as SvgText;
                    if (AXList[i] <= Convert.ToDouble(label.Text))
                    {
                        if (AXList[i] == Convert.ToDouble(label.Text))
                        {
                            // Labels are start-anchored, so adding half the label's width gives
                            // its visual centre.
                            bubble.CenterX = label.X.Value + label.Bounds.Width / 2;
                            break;
                        }
                        else
                        {
                            // Linear interpolation from the previous label's centre. For example,
                            // labels 0 and 10 with RelX 40 put the value 2.5 ten pixels right of
                            // the centre of label 0.
                            bubble.CenterX = (float)(Convert.ToDouble(((xaxis.Children[j - 1] as SvgText).X).Value) + Convert.ToDouble((((xaxis.Children[j - 1] as SvgText).Bounds.Width) / 2)) + (AXList[i] - Convert.ToDouble((xaxis.Children[j - 1] as SvgText).Text)) * RelX / (Convert.ToDouble(label.Text) - Convert.ToDouble((xaxis.Children[j - 1] as SvgText).Text)));
                            break;
                        }
                    }
                }

                // The scan goes down the Y labels from the top and stops at the first label whose
                // value is at or below the row's Y value. It then measures upward from that label
                // by the value difference.
                for (int j = 1; j < yaxis.Children.Count; j++)
                {
                    SvgText label = yaxis.Children[j] as SvgText;
                    if (j > 1 && AYList[i] >= Convert.ToDouble(label.Text))
                    {
                        // Example: labels 50 and 45 with RelY 40 and font size 12, where label
                        // 45's baseline is at 100. A value of 47 gives 100 - 6 - 2 × 40 / 5 = 78.
                        // Skipping j = 1 still gives the right position for values at the top,
                        // because the formula extrapolates upward.
                        bubble.CenterY = (float)(((yaxis.Children[j] as SvgText).Y).Value - p_AxisY_Font_Size / 2) - (float)((AYList[i] - Convert.ToDouble(label.Text)) * RelY / (Convert.ToDouble((yaxis.Children[j - 1] as SvgText).Text) - Convert.ToDouble(label.Text)));
                        break;
                    }
                }
                // Each circle starts invisible and fades in over half a second. Each animation
                // begins when the one for the previous row ends, so n bubbles take 0.5 × n seconds
                // to appear. "freeze" keeps the final opacity of 1.
                if (p_Use_Animation)
                {
                    bubble.Opacity = 0f;
                    SvgAnimate anim = new SvgAnimate
                    {
                        ID = "anim" + i,
                        AttributeName = "opacity",
                        AttributeType = "XML",
                        From = 0,
                        To = 1,
                        Duration = "0.5s",
                        Begin = i == 0 ? "0s" : ("anim" + (i - 1) + ".end"),
                        Fill = "freeze"
                    };
                    bubble.Children.Add(anim);
                }
                bubbles.Children.Add(bubble);

            }
            doc.Children.Add(bubbles);
        }

        /// <summary>
        /// One entry per legend value, stacked down the legend column. Each entry is a dot with the
        /// row's bubble colour and fill opacity, followed by the legend text.
        /// </summary>
        private static void Draw_Legends(SvgDocument doc, OptionSet options, Context context, List<String> LList, List<SvgColourServer> CList, RectangleF holder)
        {


            float p_Legends_Font_Size = options.GetOptionalValue(OPTION_LABEL_LEGENDS_FONT_SIZE, DEFAULT_OPTION_LABEL_LEGENDS_FONT_SIZE).ToFloat();

            Font p_Legends_Font = new Font(options.GetOptionalValue(OPTION_LABEL_LEGENDS_FONT, DEFAULT_OPTION_LABEL_LEGENDS_FONT), p_Legends_Font_Size);

            SvgColourServer p_Legends_Fill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LABEL_LEGENDS_FILL, DEFAULT_OPTION_LABEL_LEGENDS_FILL)));


            String BubbleFillOpacity = options.GetOptionalValue(OPTION_BUBBLE_FILL_OPACITY, string.Empty);
            float p_Bubble_Fill_Opacity = (float)BubbleFillOpacity.ParseOptionalValue_Double(DEFAULT_OPTION_BUBBLE_FILL_OPACITY, context.Lang.Culture);


            SvgGroup legends = new SvgGroup();
            legends.ID = "Legends";

            // The first dot's centre sits half a font size below the top of the column.
            float TextY = holder.Y + p_Legends_Font_Size / 2;
            for (int i = 0; i < LList.Count; i++)
            {
                SvgGroup Arch = new SvgGroup();
                // The dot group and the text share the row index with the bubble "a.i.graph", so
                // all three can be matched by ID.
                Arch.ID = "a." + i + ".mark-legend";
                Arch.Class = "showInOut";

                SvgCircle ball = new SvgCircle();
                // The dot is inset one font size from the column's left edge, and its diameter
                // equals the font size.
                ball.CenterX = holder.X + p_Legends_Font_Size;
                ball.CenterY = TextY;
                ball.Fill = CList[i];
                ball.FillOpacity = p_Bubble_Fill_Opacity;
                ball.Radius = p_Legends_Font_Size / 2;
                Arch.Children.Add(ball);
                legends.Children.Add(Arch);

                // The text starts half a font size past the dot's right edge. Its baseline is half
                // a font size below the dot's centre, so the text sits level with the dot.
                SvgText Legend = new SvgText
                {
                    Text = LList[i],
                    Fill = p_Legends_Fill,
                    FontFamily = p_Legends_Font,
                    FontSize = p_Legends_Font_Size,
                    ID = "a." + i + ".text-legend",
                    Class = "showInOut",
                    X = ball.Bounds.Right + p_Legends_Font_Size / 2,
                    Y = TextY + p_Legends_Font_Size / 2
                };

                legends.Children.Add(Legend);
                // Entries are spaced two font sizes apart. For example, the default size of 12
                // gives 24-pixel rows.
                TextY += 2 * p_Legends_Font_Size;
            }
            doc.Children.Add(legends);
        }
        #endregion
    }
}
