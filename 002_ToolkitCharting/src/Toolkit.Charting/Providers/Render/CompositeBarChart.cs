/*
 * Renders a System.Data.DataTable as a stacked bar chart inside an SVG document, one stacked
 * column per table row and one coloured segment per non-label column. __GenerateChart reads the
 * options, colours and layout regions, then turns every cell into a double and finds the largest
 * row total. It then draws the title, the legend and a chart group; the chart group holds the axes
 * from Draw_Axis and the bars from Draw_Bars. Draw_Axis and Draw_Bars each work out the same
 * baseline and drawing height from the holder and the X-axis font size, so the Y labels and the
 * bars line up. Segment j of every column, its colour and its legend entry all share the index j
 * of the non-label columns in table order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Toolkit.Core.CodeGen;
using Toolkit.Core.Extensions;
using Toolkit.Core.DataTypes;
using Toolkit.Drawing.SVG.DOM;
using Toolkit.Drawing.SVG.DOM.DataTypes;
using Toolkit.Drawing.SVG.DOM.Basic_Shapes;
using Toolkit.Drawing.SVG.DOM.Document_Structure;
using Toolkit.Drawing.SVG.DOM.Paths;
using Toolkit.Drawing.SVG.DOM.Pathing;
using Toolkit.Drawing.SVG.DOM.Text;

using Toolkit.Charting.Engines;
using Toolkit.Charting.Model;
using System.Drawing;

namespace Toolkit.Charting.Providers.Render
{
    /// <summary>
    /// Options are read from the chart's OptionSet by the key strings below, and the Default
    /// strings are parsed only at use. Layout defaults of "0%" mean that, unless the layout options
    /// are set, neither the title nor the chart is drawn and only an empty document of the
    /// requested size comes back.
    /// </summary>
    public class CompositeBarChart : AChartSVGRenderProvider
    {
        #region Defaults
        /// <summary>
        /// Parsed as a boolean; when true, the title, chart and legend regions are outlined before
        /// anything else is drawn.
        /// </summary>
        private static string DEFAULT_OPTION_LAYOUT_PLACEHOLDERS = "false";
        /// <summary>
        /// Layout percentages scale the render height (title, chart) or width (chart, legends); a
        /// Value of zero skips that region entirely.
        /// </summary>
        private static string DEFAULT_OPTION_LAYOUT_TITLE = "0%";
        private static string DEFAULT_OPTION_LAYOUT_CHART = "0%";
        private static string DEFAULT_OPTION_LAYOUT_CHART_WIDTH = "0%";
        private static string DEFAULT_OPTION_LAYOUT_LEGENDS_WIDTH = "0%";

        private static string DEFAULT_OPTION_TITLE_TEXT = string.Empty;
        private static string DEFAULT_OPTION_TITLE_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_TITLE_FONT_SIZE = "16";
        private static string DEFAULT_OPTION_TITLE_POSITION_X = "center";
        private static string DEFAULT_OPTION_TITLE_FILL = "Black";

        private static string DEFAULT_OPTION_AXISX_LEGEND_FILL = "Black";
        private static string DEFAULT_OPTION_AXISX_LEGEND_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_AXISX_LEGEND_FONT_SIZE = "12";

        private static string DEFAULT_OPTION_AXISY_LEGEND_FILL = "Black";
        private static string DEFAULT_OPTION_AXISY_LEGEND_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_AXISY_LEGEND_FONT_SIZE = "12";
        private static double DEFAULT_OPTION_AXISY_SCALE = 1;
        private static string DEFAULT_OPTION_AXISY_GUIDES_RANGE = "0%";

        private static string DEFAULT_OPTION_LABEL_LEGEND_FILL = "Black";
        private static string DEFAULT_OPTION_LABEL_LEGEND_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_LABEL_LEGEND_FONT_SIZE = "12";
        
        private static string DEFAULT_OPTION_BAR_WIDTH = "0%";
        private static string DEFAULT_OPTION_BAR_DISTANCE = "0%";
        private static double DEFAULT_OPTION_BAR_FILL_OPACITY = 0.7;

        private static string DEFAULT_OPTION_ANIMATION_ENABLED = "true";
        #endregion
        #region OptionsNames
        private static string OPTION_LAYOUT_PLACEHOLDERS = "layout.placeholders";
        private static string OPTION_LAYOUT_TITLE = "layout.title";
        private static string OPTION_LAYOUT_CHART = "layout.chart";
        private static string OPTION_LAYOUT_CHART_WIDTH = "layout.chart.width";
        private static string OPTION_LAYOUT_LEGENDS_WIDTH = "layout.legends.width";

        private static string OPTION_TITLE_TEXT = "title.text";
        private static string OPTION_TITLE_FONT = "title.font";
        private static string OPTION_TITLE_FONT_SIZE = "title.font.size";
        private static string OPTION_TITLE_POSITION_X = "title.position.x";
        private static string OPTION_TITLE_FILL = "title.fill";

        private static string OPTION_AXISX_LEGEND_FILL = "axis.legend.x.fill";
        private static string OPTION_AXISX_LEGEND_FONT = "axis.legend.x.font";
        private static string OPTION_AXISX_LEGEND_FONT_SIZE = "axis.legend.x.font.size";

        private static string OPTION_AXISY_LEGEND_FILL = "axis.legend.y.fill";
        private static string OPTION_AXISY_LEGEND_FONT = "axis.legend.y.font";
        private static string OPTION_AXISY_LEGEND_FONT_SIZE = "axis.legend.y.font.size";
        private static string OPTION_AXISY_SCALE = "axis.legend.y.scale";
        private static string OPTION_AXISY_GUIDES_RANGE = "axis.y.guides.range";

        private static string OPTION_LABEL_LEGEND_FILL = "label.legend.fill";
        private static string OPTION_LABEL_LEGEND_FONT = "label.legend.font";
        private static string OPTION_LABEL_LEGEND_FONT_SIZE = "label.legend.font.size";
        
        private static string OPTION_BAR_WIDTH = "bar.width";
        private static string OPTION_BAR_DISTANCE = "bar.distance";
        /// <summary>
        /// Used as a prefix: the colour of the n-th non-label column is read from this key with n
        /// appended, e.g. "bar.fill.data0", "bar.fill.data1".
        /// </summary>
        private static string OPTION_BAR_FILL = "bar.fill.data";
        private static string OPTION_BAR_FILL_OPACITY = "bar.fill.opacity";

        /// <summary>
        /// Names the table column that holds the row labels; when unset, the first column of the
        /// table is used.
        /// </summary>
        private static string OPTION_LABEL_COLUMN_NAME = "label.column.name";

        private static string OPTION_ANIMATION_ENABLED = "animation.enabled";    
        #endregion
        /// <summary>
        /// Extends the base provider's option list with this chart's keys, so callers can see which
        /// settings the renderer reads.
        /// </summary>
        public override IList<Option> GetAvailableOptions()
        {
            // The list from the base class is added to and returned, so base options come first.
            IList<Option> _Options = base.GetAvailableOptions();

            _Options.Add(new Option(CompositeBarChart.OPTION_LAYOUT_PLACEHOLDERS));
            _Options.Add(new Option(CompositeBarChart.OPTION_LAYOUT_LEGENDS_WIDTH));
            _Options.Add(new Option(CompositeBarChart.OPTION_LAYOUT_CHART_WIDTH));
            _Options.Add(new Option(CompositeBarChart.OPTION_LAYOUT_CHART));
            _Options.Add(new Option(CompositeBarChart.OPTION_LAYOUT_TITLE));

            _Options.Add(new Option(CompositeBarChart.OPTION_TITLE_TEXT));
            _Options.Add(new Option(CompositeBarChart.OPTION_TITLE_FONT_SIZE));
            _Options.Add(new Option(CompositeBarChart.OPTION_TITLE_POSITION_X));
            _Options.Add(new Option(CompositeBarChart.OPTION_TITLE_FILL));
            _Options.Add(new Option(CompositeBarChart.OPTION_TITLE_FONT));

            _Options.Add(new Option(CompositeBarChart.OPTION_AXISX_LEGEND_FONT_SIZE));
            _Options.Add(new Option(CompositeBarChart.OPTION_AXISX_LEGEND_FILL));
            _Options.Add(new Option(CompositeBarChart.OPTION_AXISX_LEGEND_FONT));

            _Options.Add(new Option(CompositeBarChart.OPTION_AXISY_LEGEND_FONT_SIZE));
            _Options.Add(new Option(CompositeBarChart.OPTION_AXISY_LEGEND_FILL));
            _Options.Add(new Option(CompositeBarChart.OPTION_AXISY_LEGEND_FONT));
            _Options.Add(new Option(CompositeBarChart.OPTION_AXISY_GUIDES_RANGE));

            _Options.Add(new Option(CompositeBarChart.OPTION_LABEL_LEGEND_FONT_SIZE));
            _Options.Add(new Option(CompositeBarChart.OPTION_LABEL_LEGEND_FILL));
            _Options.Add(new Option(CompositeBarChart.OPTION_LABEL_LEGEND_FONT));

            _Options.Add(new Option(CompositeBarChart.OPTION_BAR_WIDTH));
            _Options.Add(new Option(CompositeBarChart.OPTION_BAR_DISTANCE));
            _Options.Add(new Option(CompositeBarChart.OPTION_BAR_FILL));
            _Options.Add(new Option(CompositeBarChart.OPTION_BAR_FILL_OPACITY));

            _Options.Add(new Option(CompositeBarChart.OPTION_LABEL_COLUMN_NAME));

            return _Options;
        }
        
        /// <summary>
        /// Adapts the provider entry point: the chart's options and the render size are passed on,
        /// and that size becomes both the SVG size and its viewBox.
        /// </summary>
        public override SvgDocument GenerateSVGChart(Chart chart, object data, RenderOptions render, Context context)
        {
            return this.__GenerateChart(chart.Options, data, render.Width, render.Height, context);
        }

        /// <summary>
        /// Builds the whole chart in order: colours and layout first, then data parsing, then
        /// drawing. Anything other than a DataTable, null included, ends in an exception rather
        /// than a null document.
        /// </summary>
        public SvgDocument __GenerateChart(OptionSet options, object data, int width, int height, Context context = null)
        {
            SvgDocument doc = null;
            if (data != null && data is System.Data.DataTable)
            {
                #region Variables
                // Supplies a fallback colour for any column with no colour option; a new generator
                // per call means unset colours can differ on each render.
                System.Random rnd = new System.Random();
                List<SvgColourServer> RowsColors = new List<SvgColourServer>();

                System.Data.DataTable table = data as System.Data.DataTable;

                Percentage plTitle = options.GetOptionalValue(CompositeBarChart.OPTION_LAYOUT_TITLE, DEFAULT_OPTION_LAYOUT_TITLE).ParseRequiredValue_Percentage();
                Percentage plChart = options.GetOptionalValue(CompositeBarChart.OPTION_LAYOUT_CHART, DEFAULT_OPTION_LAYOUT_CHART).ParseRequiredValue_Percentage();
                Percentage plChartWidth = options.GetOptionalValue(CompositeBarChart.OPTION_LAYOUT_CHART_WIDTH, DEFAULT_OPTION_LAYOUT_CHART_WIDTH).ParseRequiredValue_Percentage();
                Percentage plLegendsWidth = options.GetOptionalValue(CompositeBarChart.OPTION_LAYOUT_LEGENDS_WIDTH, DEFAULT_OPTION_LAYOUT_LEGENDS_WIDTH).ParseRequiredValue_Percentage();

                bool debug = options.GetOptionalValue(CompositeBarChart.OPTION_LAYOUT_PLACEHOLDERS, DEFAULT_OPTION_LAYOUT_PLACEHOLDERS).ParseRequiredValue_Bool();
                // The label column is left out of the colour list, the column labels and the row
                // values, so those lists stay aligned by index.
                string LabelColumnName = options.GetOptionalValue(CompositeBarChart.OPTION_LABEL_COLUMN_NAME, table.Columns[0].ColumnName);
                // Counts only non-label columns, so with the label in column 0 the column at index
                // 1 reads "bar.fill.data0".
                int s = 0;
                foreach (System.Data.DataColumn column in table.Columns)
                {
                    if (column.ColumnName.Equals(LabelColumnName)) continue;
                    
                    // Random.Next(0, 255) excludes its upper bound, so each random channel is 0 to
                    // 254; a set option always wins over the random fallback.
                    System.Drawing.Color c = (System.Drawing.Color)ColourConvert.ConvertFrom(
                        options.GetOptionalValue(OPTION_BAR_FILL+s++,
                        "#" + Color.FromArgb(rnd.Next(0, 255), rnd.Next(0, 255), rnd.Next(0, 255)).Name));

                    RowsColors.Add(new SvgColourServer(c));//colors of bars
                }
                #endregion
                #region CreateDocument
                // Width and height are also used as the viewBox, so user units equal the requested
                // pixel size.
                doc = new SvgDocument()
                {
                    ElementName = "svg",
                    Height = height,
                    Width = width,
                    ViewBox = new SvgViewBox(0, 0, width, height)
                };
                #endregion
                #region BarChartDimensions
                // The title region always spans the full width from X = 0; its height stays 0
                // unless a title percentage is set.
                System.Drawing.RectangleF holder = new System.Drawing.RectangleF(0, 0, width, 0);
                System.Drawing.RectangleF holderChart = new System.Drawing.RectangleF();
                System.Drawing.RectangleF holderChartLegend = new System.Drawing.RectangleF();
                // Running vertical offset: regions are stacked top-down, so the chart starts where
                // the title ends. With height 400 and title Value 0.1, the title takes 0 to 40 and
                // the chart starts at 40.
                float position = 0;
                if (plTitle.Value > 0)
                {
                    holder.Height = (float)(height * plTitle.Value);
                    holder.Y = position;
                    position += holder.Height;
                }
                // The chart and legend regions share the same height and Y; the legend sits
                // directly to the right of the chart, so chart width plus legend width should fit
                // within the render width.
                if (plChart.Value > 0)
                {
                    holderChart.Height = (float)(height * plChart.Value);
                    holderChartLegend.Height = holderChart.Height;
                    holderChart.Width = (float)(width * plChartWidth.Value);
                    holderChartLegend.Width = (float)(width * plLegendsWidth.Value);
                    holderChart.Y = position;
                    holderChartLegend.Y = position;
                    holderChart.X = 0;
                    holderChartLegend.X = holderChart.Width;
                    position += holderChart.Height;
                }
                // Placeholders are added first, so later content is drawn on top of them.
                if (debug)//show placeholders
                {
                    Primitives.AddPlaceHolder(doc, holder);
                    Primitives.AddPlaceHolder(doc, holderChart);
                    Primitives.AddPlaceHolder(doc, holderChartLegend);
                }
                #endregion
                #region RenderProcedure
                // RowsLabels gets one entry per table row and ColumnsLabels one per non-label
                // column. TableRows[r] holds row r's values in column order, leaving out the
                // label.
                List<string> RowsLabels = new List<string>();
                List<string> ColumnsLabels = new List<string>();
                List<double>[] TableRows = new List<double>[table.Rows.Count];
                string cellText = string.Empty;
                for (int k = 0; k < table.Columns.Count; k++)
                {
                    if (table.Columns[k].ColumnName.Equals(LabelColumnName) == false)                    
                        ColumnsLabels.Add(table.Columns[k].ColumnName);
                }

                int row = 0;
                // Largest stacked total over all rows; Draw_Bars scales bars so that this total
                // fills the available height.
                double max = 0;
                foreach (System.Data.DataRow item in table.Rows)
                {
                    TableRows[row] = new List<double>();
                    double total = 0;
                    foreach (System.Data.DataColumn column in table.Columns)
                    {
                        if (column.ColumnName.Equals(LabelColumnName))
                        {
                            // Double quotes are removed from labels and values before use.
                            cellText = item[LabelColumnName].ToString().Replace(@"""", "");
                            RowsLabels.Add(cellText);
                        }
                        else
                        {
                            // A null cell counts as 0. Any other text must parse as a double under
                            // the current culture, or double.Parse throws and the render fails.
                            cellText = item.IsNull(column) ? "0" : item[column.ColumnName].ToString().Replace(@"""", "");
                            TableRows[row].Add(double.Parse(cellText));
                            total += double.Parse(cellText);
                        }
                    }
                    // The row total is the height of the full stacked column. For rows (3, 5) and
                    // (10, 2), max ends as 12.
                    if (total > max) max = total;
                    row++;
                }
                // Drawing order sets paint order in SVG: the title, then the legend, then the
                // chart group, each on top of the one before.
                if (plTitle.Value > 0)
                {
                    Draw_Title(doc, options, holder);
                }
                if (plChart.Value > 0)
                {
                    // The legend and the bar area are each skipped on their own when their width
                    // percentage is zero, even if the chart height is set.
                    if (plLegendsWidth.Value > 0)
                        Draw_Legend(doc, options, context, ColumnsLabels, RowsColors, holderChartLegend);

                    if (plChartWidth.Value > 0)
                    {
                        // Axes go into the group before the bars, so bars paint over the axis
                        // lines.
                        SvgGroup gChart = new SvgGroup();
                        Draw_Axis(gChart, options, context,holderChart);               
                        Draw_Bars(gChart, options, context, TableRows, RowsColors, RowsLabels, holderChart,max);
                        doc.Children.Add(gChart);
                    }
                }                
                #endregion
            }
            else
            {
                // The message uses the concrete type name, so subclasses report themselves.
                throw new Exception(this.GetType().FullName + " requires a valid table value as its input data");
            }
            return doc;
        }
        #region Title
        /// <summary>
        /// Draws the title text centred vertically in the title region; nothing is added when the
        /// title text is empty, though font and colour are still parsed.
        /// </summary>
        private static void Draw_Title(SvgDocument doc, OptionSet options,RectangleF holder)
        {
            string Title = options.GetOptionalValue(CompositeBarChart.OPTION_TITLE_TEXT, DEFAULT_OPTION_TITLE_TEXT);
            string Position = options.GetOptionalValue(CompositeBarChart.OPTION_TITLE_POSITION_X, DEFAULT_OPTION_TITLE_POSITION_X);
            float Size = options.GetOptionalValue(CompositeBarChart.OPTION_TITLE_FONT_SIZE, DEFAULT_OPTION_TITLE_FONT_SIZE).ToFloat();
            SvgColourServer Fill = new SvgColourServer((System.Drawing.Color)ColourConvert.ConvertFrom(options.GetOptionalValue(CompositeBarChart.OPTION_TITLE_FILL, DEFAULT_OPTION_TITLE_FILL)));
            System.Drawing.Font TitleFont = new System.Drawing.Font(options.GetOptionalValue(CompositeBarChart.OPTION_TITLE_FONT, DEFAULT_OPTION_TITLE_FONT), Size);

            // Position "center" anchors the middle at half the width, "left" anchors the start at
            // 0, and any other value anchors the end at the right edge.
            if (!string.IsNullOrEmpty(Title))
            {
                SvgGroup g = new SvgGroup() { ID = "Title" };
                SvgText text = new SvgText()
                {
                    FontSize = Size,
                    Text = Title,
                    X = Position == "center" ? holder.Width / 2 : Position == "left" ? 0 : holder.Width,
                    TextAnchor = Position == "center" ? SvgTextAnchor.Middle : Position == "left" ? SvgTextAnchor.Start : SvgTextAnchor.End,
                    Y = holder.Y + holder.Height / 2,
                    Fill = Fill,
                    FontFamily = TitleFont
                };
                g.Children.Add(text);
                doc.Children.Add(g);
            }
        }
        #endregion
        #region Axis        
        /// <summary>
        /// Draws a horizontal baseline and a vertical axis inside the chart region, plus Y labels
        /// stepping upward from the baseline and optional light grey guides. The span used for the
        /// steps equals Draw_Bars' MaxHeight, because both read the same holder and X-axis font
        /// size.
        /// </summary>
        public static void Draw_Axis(SvgGroup g, OptionSet options, Context context,System.Drawing.RectangleF holder)
        {            
            float XFontSize = options.GetOptionalValue(CompositeBarChart.OPTION_AXISX_LEGEND_FONT_SIZE, DEFAULT_OPTION_AXISX_LEGEND_FONT_SIZE).ToFloat();
            
            // An unset or empty scale falls back to 1 and is parsed with the context's culture.
            string ScaleString = options.GetOptionalValue(OPTION_AXISY_SCALE, string.Empty);
            double Scale = ScaleString.ParseOptionalValue_Double(DEFAULT_OPTION_AXISY_SCALE, context.Lang.Culture);

            Percentage GuidesAt = options.GetOptionalValue(CompositeBarChart.OPTION_AXISY_GUIDES_RANGE, DEFAULT_OPTION_AXISY_GUIDES_RANGE).ParseRequiredValue_Percentage();
            // Leaves two X-axis font sizes below the baseline for column labels. With holder Y 40,
            // Height 300 and font 12, the baseline is at 316.
            float XAxisPosition = holder.Y + holder.Height - 2 * XFontSize;
            // The step between Y labels is the guide fraction of the span from the baseline up to
            // 5% below the region's top. Using the numbers above and a range of 25%, the span is
            // 316 - 55 = 261 and the step is 65.25.
            float distance = (float)(GuidesAt.Value * (XAxisPosition - (holder.Y + holder.Height * 0.05f)));
            float YFontSize = options.GetOptionalValue(CompositeBarChart.OPTION_AXISY_LEGEND_FONT_SIZE, DEFAULT_OPTION_AXISY_LEGEND_FONT_SIZE).ToFloat();            
            System.Drawing.Font YFont = new System.Drawing.Font(options.GetOptionalValue(CompositeBarChart.OPTION_AXISY_LEGEND_FONT, DEFAULT_OPTION_AXISY_LEGEND_FONT), YFontSize);
            SvgColourServer YFill = new SvgColourServer((System.Drawing.Color)ColourConvert.ConvertFrom(options.GetOptionalValue(CompositeBarChart.OPTION_AXISY_LEGEND_FILL, DEFAULT_OPTION_AXISY_LEGEND_FILL)));

            // Despite the names, PathY draws the horizontal baseline and PathX draws the vertical
            // axis.
            SvgPath PathY = new SvgPath();
            SvgPath PathX = new SvgPath();
            PathY.Stroke = new SvgColourServer(System.Drawing.Color.Black);
            // The baseline runs from 5% to 95% of the region width at the baseline height; the 5%
            // inset is also where Draw_Bars starts placing columns.
            PathY.PathData.Add(new SvgMoveToSegment(new PointF(holder.X + holder.Width * 0.05f, XAxisPosition)));

            PathY.PathData.Add(new SvgLineSegment(PathY.PathData.Last.End,
                    new PointF(holder.Width * 0.95f, PathY.PathData.Last.End.Y)));

            PathX.Stroke = new SvgColourServer(System.Drawing.Color.Black);
            // The vertical axis runs from the region's top edge down to the baseline, at the same
            // 5% inset.
            PathX.PathData.Add(new SvgMoveToSegment(new PointF(holder.X + holder.Width * 0.05f, holder.Y)));

            PathX.PathData.Add(new SvgLineSegment(PathX.PathData.Last.End,
                new PointF( PathX.PathData.Last.End.X, XAxisPosition)));
                        
            g.Children.Add(PathX);
            g.Children.Add(PathY);
            // Labels and guides are collected in their own group, which is added after the axis
            // lines.
            SvgGroup g1 = new SvgGroup();
            double YLine = 0.0;
            float YPosition = XAxisPosition;
            // Labels stop once the position reaches the region's top. With a step of 65.25 from
            // 316, labels sit at 316, 250.75, 185.5, 120.25 and 55, reading 0, 0.25, 0.5, 0.75 and
            // 1 times the scale.
            while (YPosition > PathX.PathData[0].End.Y)            
            {
                //text                
                SvgText text = new SvgText()
                {
                    Text = (YLine * Scale).ToString(),
                    TextAnchor = SvgTextAnchor.End,
                    FontSize = YFontSize,
                    FontFamily = YFont,
                    Fill = YFill,
                    X = PathX.PathData.Last.End.X - YFontSize/2,
                    Y = YPosition - YFontSize/2
                };
                // Labels are right-aligned half a font size left of the vertical axis and lifted
                // half a font size above their step.
                g1.Children.Add(text);
                //guides
                if (GuidesAt.Value > 0 && YLine != 0)
                    Draw_Guides(g1, PathX.PathData.Last.End.X - 5, PathY.PathData.Last.End.X, YPosition);

                //with no range there is no step to the next label
                if (distance <= 0)
                    break;
                // YLine goes up by the fraction, not by a data value: the top label is 1 × scale,
                // so the scale option decides what the axis numbers show.
                YLine += GuidesAt.Value;
                YPosition -= distance;
            }
            g.Children.Add(g1); 
        }
        /// <summary>
        /// Draws one horizontal light grey line at height y from x1 to x2; Draw_Axis starts it 5
        /// units left of the vertical axis so it crosses the axis.
        /// </summary>
        public static void Draw_Guides(SvgGroup g, float x1, float x2, float y)
        {
            SvgPath Path = new SvgPath();
            Path.PathData.Add(new SvgMoveToSegment(new PointF(x1, y)));
            Path.PathData.Add(new SvgLineSegment(Path.PathData.Last.End, new PointF(x2, y)));
            Path.Stroke = new SvgColourServer(Color.LightGray);
            g.Children.Add(Path);
        }
        #endregion
        #region Bars
        /// <summary>
        /// Draws one stacked column per table row, left to right, and stacks that row's values
        /// upward from the baseline. Segments are grouped by column index rather than by row, so
        /// each series group holds one segment from every row. The total parameter is the largest
        /// row total, used to fit the tallest column into the drawing height.
        /// </summary>
        public static void Draw_Bars(SvgGroup g, OptionSet options, Context context, List<double>[] TableRows, List<SvgColourServer> RowsColors, List<string> RowsLabels, System.Drawing.RectangleF holder,double total)  
        {
            string OpacityString = options.GetOptionalValue(CompositeBarChart.OPTION_BAR_FILL_OPACITY, string.Empty);            
            // Same opacity option and default as the legend marks, so marks match their bars.
            float Opacity = (float)OpacityString.ParseOptionalValue_Double(DEFAULT_OPTION_BAR_FILL_OPACITY, context.Lang.Culture);
            //BarDistance
            Percentage Distance = options.GetOptionalValue(CompositeBarChart.OPTION_BAR_DISTANCE, DEFAULT_OPTION_BAR_DISTANCE).ParseRequiredValue_Percentage(context.Lang.Culture);
            float DistanceBetweenColumns = 0;
            // Bar distance and width are fractions of 90% of the region width, the space between
            // the 5% insets on each side.
            if (Distance.Value > 0) { DistanceBetweenColumns = (float)(holder.Width * 90 / 100 * Distance.Value); }
            //BarWidth
            Percentage Width = options.GetOptionalValue(CompositeBarChart.OPTION_BAR_WIDTH, DEFAULT_OPTION_BAR_WIDTH).ParseRequiredValue_Percentage(context.Lang.Culture);
            // By default, n rows share 90% of the width as n + 1 slots, minus the gap. With width
            // 500, 4 rows and no gap, each column is 450 / 5 = 90 wide. A set bar width replaces
            // this value.
            float ColumnWidth = (holder.Width * 90 / 100) / (TableRows.Length + 1) - DistanceBetweenColumns;
            if (Width.Value > 0) { ColumnWidth = (float)(holder.Width * 90 / 100 * Width.Value); }
            //Labels
            float FontSize = options.GetOptionalValue(CompositeBarChart.OPTION_AXISX_LEGEND_FONT_SIZE, DEFAULT_OPTION_AXISX_LEGEND_FONT_SIZE).ToFloat();
            //Animation
            bool Animation = options.GetOptionalValue(CompositeBarChart.OPTION_ANIMATION_ENABLED, DEFAULT_OPTION_ANIMATION_ENABLED).ParseRequiredValue_Bool();
            //HorizontalLine
            float XAxisPosition = holder.Y + holder.Height - 2 * FontSize;
            // Same span as Draw_Axis, so a column with the largest total reaches the top Y label.
            // Span 261 with max 130.5 gives 2 units per data unit.
            float MaxHeight = XAxisPosition - (holder.Y + holder.Height * 0.05f);
            double Scale = 1;
            // With no positive total the scale stays 1, so values are drawn in raw units.
            if (total > 0)Scale = MaxHeight/total;

            SvgGroup gBars = new SvgGroup() { ID = "Bars" };
            // Columns start at the 5% inset, where the vertical axis is drawn.
            float position = holder.X + holder.Width * 5 / 100;
            float XAxis = 0;
            // One series group per value column, sized from the first row, since every row holds
            // one value per non-label column. An empty table gives no groups and no bars.
            SvgGroup[] gSeries = new SvgGroup[TableRows.Length == 0 ? 0 : TableRows[0].Count];

            for (int i = 0; i < TableRows.Count(); i++)
            {
                // The gap comes before each column, so the first column also stands off the axis.
                position += DistanceBetweenColumns;
                // Each row's stack restarts one unit above the baseline so bars don't cover the
                // axis line.
                XAxis = XAxisPosition - 1;
                for (int j = 0; j < TableRows[i].Count(); j++)
                {
                    // Series groups are created on the first row and reused for every later row at
                    // the same index j.
                    if (i == 0)
                    {
                        gSeries[j] = new SvgGroup()
                        {
                            ID = "a." + j + ".graph"
                        };
                    }

                    // Each segment height is the raw value times the scale, so 10 with scale 2
                    // becomes 20 units tall.
                    double height = TableRows[i][j] * Scale;

                    // The segment's title carries its raw value, and its colour comes from the
                    // column index, which also indexes the legend.
                    SvgRectangle rect = new SvgRectangle()
                    {
                        Class = "tooltip",
                        Title = TableRows[i][j].ToString(),
                        Fill = RowsColors[j],
                        FillOpacity = Opacity,                      
                        X = position,
                        Y = XAxis - (float)height,
                        Width = ColumnWidth,
                        Height = (float)height
                    };
                    // With animation on, each segment fades in over one second. Its y and height
                    // then grow from the current stack top, one segment after another.
                    if (Animation)
                    {                                    
                        #region animations
                        SvgAnimate opacity = new SvgAnimate()
                        {
                            AttributeName = "opacity",
                            AttributeType = "XML",
                            Begin = "0s",
                            Duration = "1s",
                            From = 0,
                            To = 1,
                            Fill = "freeze"
                        };                        
                        rect.Children.Add(opacity);

                        // Segment j's growth starts at the end of segment j - 1's y animation in
                        // the same row, through the ID "a{row}_{index}", so each column builds
                        // bottom-up.
                        SvgAnimate y = new SvgAnimate()
                        {
                            AttributeName = "y",
                            AttributeType = "XML",
                            Begin = (j == 0 ? "0s" : "a" + i + "_" + (j - 1) + ".end"),
                            ID = "a" + i + "_" + j,
                            Duration = "1s",
                            From = XAxis,
                            To = rect.Y,  
                            Fill = "freeze"
                        };                        
                        rect.Children.Add(y);

                        SvgAnimate height1 = new SvgAnimate()
                        {
                            AttributeName = "height",
                            AttributeType = "XML",
                            Begin = (j == 0 ? "0s" : "a" + i + "_" + (j - 1) + ".end"),
                            ID = "",
                            Duration = "1s",
                            From = 0,
                            To = rect.Height,
                            Fill = "freeze"
                        };                        
                        rect.Children.Add(height1);
                        #endregion                                        
                    }
                    // Segments go into their column's series group, not the row, so all segments
                    // sharing a colour form one group with the ID "a.j.graph".
                    gSeries[j].Children.Add(rect);
                    // Moves the stack top up by this segment, so the next value sits directly
                    // above it.
                    XAxis -= (float)height;
                }
                //Column Label                
                Draw_LabelAxisX(gBars, options, RowsLabels[i], position + ColumnWidth / 2, XAxisPosition - 1);
                position += ColumnWidth;
            }
            // Series groups are appended after all column labels, so they paint over the labels.
            foreach (SvgGroup series in gSeries)
            {
                gBars.Children.Add(series);
            }
            g.Children.Add(gBars);
        }
        #endregion
        #region Labels
        #region LabelAxisX
        /// <summary>
        /// Places one label with its middle at x and its text baseline one font size below y, using
        /// the X-axis font options.
        /// </summary>
        private static void Draw_LabelAxisX(SvgGroup g, OptionSet options, string text, float x, float y)
        {            
            float FontSize = options.GetOptionalValue(CompositeBarChart.OPTION_AXISX_LEGEND_FONT_SIZE, DEFAULT_OPTION_AXISX_LEGEND_FONT_SIZE).ToFloat();
            System.Drawing.Font Font = new System.Drawing.Font(options.GetOptionalValue(CompositeBarChart.OPTION_AXISX_LEGEND_FONT, DEFAULT_OPTION_AXISX_LEGEND_FONT), FontSize);
            SvgColourServer Fill = new SvgColourServer((System.Drawing.Color)ColourConvert.ConvertFrom(options.GetOptionalValue(CompositeBarChart.OPTION_AXISX_LEGEND_FILL, DEFAULT_OPTION_AXISX_LEGEND_FILL)));
            SvgText ColLabel = new SvgText()
            {
                FontSize = FontSize,
                FontFamily = Font,
                Fill = Fill,
                Text = text,
                Y = y + FontSize,
                X = x,
                TextAnchor = SvgTextAnchor.Middle
            };
            g.Children.Add(ColLabel);
        }
        #endregion
        #region LabelAxisYlegend
        /// <summary>
        /// Lists one entry per non-label column: a square mark in the column's colour and its name,
        /// stacked top-down from the legend region's top. ColumnLabels and RowsColors are built in
        /// the same column order, so index i matches bar series i.
        /// </summary>
        private static void Draw_Legend(SvgDocument doc, OptionSet options, Context context, List<string> ColumnLabels, List<SvgColourServer> RowsColors, RectangleF holder) 
        {
            //FontSize
            float FontSize = options.GetOptionalValue(CompositeBarChart.OPTION_LABEL_LEGEND_FONT_SIZE, DEFAULT_OPTION_LABEL_LEGEND_FONT_SIZE).ToFloat();
            System.Drawing.Font LegendFont = new System.Drawing.Font(options.GetOptionalValue(CompositeBarChart.OPTION_LABEL_LEGEND_FONT, DEFAULT_OPTION_LABEL_LEGEND_FONT), FontSize);
            SvgColourServer Fill = new SvgColourServer((System.Drawing.Color)ColourConvert.ConvertFrom(options.GetOptionalValue(CompositeBarChart.OPTION_LABEL_LEGEND_FILL, DEFAULT_OPTION_LABEL_LEGEND_FILL)));
            string OpacityString = options.GetOptionalValue(CompositeBarChart.OPTION_BAR_FILL_OPACITY, string.Empty);
            float Opacity = (float)OpacityString.ParseOptionalValue_Double(DEFAULT_OPTION_BAR_FILL_OPACITY, context.Lang.Culture);

            SvgGroup GLabelY = new SvgGroup();
            // Entries are placed at the region's top with no vertical centring, so a long column
            // list can run past the region.
            float position = holder.Y;
            for (int i = 0; i < ColumnLabels.Count; i++)
            {
                // Text starts 1.5 font sizes from the region's left edge, clearing the square
                // mark. Its baseline is one font size down, level with the bottom of the mark.
                SvgText ColLabelY = new SvgText()
                {
                    Text = ColumnLabels[i],
                    FontSize = FontSize,
                    FontFamily = LegendFont,
                    Fill = Fill,
                    Class = "showInOut",
                    ID = "a." + i + ".text-legend",
                    X = holder.X + FontSize + FontSize/2,
                    Y = position + FontSize
                };
                // The mark is a square one font size wide, with the same fill opacity as the bars.
                SvgRectangle ColMark = new SvgRectangle()
                {
                    Width = ColLabelY.FontSize.Value,
                    Height = ColLabelY.FontSize.Value,
                    Fill = RowsColors[i],
                    FillOpacity = Opacity,
                    X = holder.X,
                    Y = position,
                    Class = "showInOut",
                    ID = "a." + i + ".mark-legend"
                };
                GLabelY.Children.Add(ColMark);
                GLabelY.Children.Add(ColLabelY);
                // Entries are two font sizes apart; with font size 12 they sit at 0, 24, 48 below
                // the region's top.
                position += 2 * ColLabelY.FontSize.Value;
            }
            doc.Children.Add(GLabelY);
        }
        #endregion
        #endregion
        #region Converters
        /// <summary>
        /// One shared converter turns option colour strings into System.Drawing.Color for the
        /// title, axis labels, legend and bar colours.
        /// </summary>
        private static SvgColourConverter ColourConvert = new SvgColourConverter();
        #endregion
    }
}
