/*
 * Renders a DataTable as an SVG chart of stacked columns. The first table column supplies the
 * names of the stacked pieces, and each further column becomes one chart column whose values are
 * scaled so its pieces together fill the same plot height. GenerateSVGChart passes the option set
 * and render size to __GenerateChart. That method splits the canvas into title, chart and legend
 * rectangles from percentage options and flattens the table into label lists and per-column value
 * lists. Draw_Title and Draw_Chart then fill the document; Draw_Chart picks one colour per table
 * row and shares it, a common baseline y (VLine) and a running x with Draw_Axis, Draw_Mosaic,
 * Draw_Axis_Legend and Draw_Legend.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using System.Drawing;
using System.Xml.Linq;

//Data
using Toolkit.Data;
using Toolkit.Core.Extensions;

//Chart Engine
using Toolkit.Charting.Engines;
using Toolkit.Drawing.SVG.DOM.Pathing;


using SVG = Toolkit.Drawing.SVG;

namespace Toolkit.Charting.Providers.Render
{
    /// <summary>
    /// MosaicChart is responsible for drawing a Mosaic chart
    /// where the some attribute is represented as rows and some other
    /// attribute is represented as column in a Matrix (table)
    /// </summary>
    public class MosaicChart : AChartSVGRenderProvider
    {
        #region Option Constants/ Default Values

        /// <summary>
        /// Fallback values used when an option key is absent. The layout shares all default to
        /// "0%". The two opacity defaults are doubles because they are passed as fallbacks to
        /// ParseOptionalValue_Double rather than to GetOptionalValue.
        /// </summary>
        private static string DEFAULT_OPTION_LAYOUT_PLACEHOLDERS = "false";
        private static string DEFAULT_OPTION_LAYOUT_TITLE = "0%";
        private static string DEFAULT_OPTION_LAYOUT_CHART = "0%";
        private static string DEFAULT_OPTION_LAYOUT_CHART_WIDTH = "0%";
        private static string DEFAULT_OPTION_LAYOUT_LEGENDS_WIDTH = "0%";
        private static string DEFAULT_OPTION_TITLE_TEXT = string.Empty;
        private static string DEFAULT_OPTION_TITLE_POSITION_X = "center";
        private static string DEFAULT_OPTION_TITLE_FILL = "Black";
        private static string DEFAULT_OPTION_TITLE_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_TITLE_FONT_SIZE = "16";
        private static double DEFAULT_OPTION_MOSAIC_FILL_OPACITY = 0.7;
        private static string DEFAULT_OPTION_MOSAIC_STROKE = "Black";
        private static double DEFAULT_OPTION_MOSAIC_STROKE_OPACITY = 1.0;
        private static string DEFAULT_OPTION_LABEL_AXIS_X_FILL = "Black";
        private static string DEFAULT_OPTION_LABEL_AXIS_X_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_LABEL_AXIS_X_FONT_SIZE = "12";
        private static string DEFAULT_OPTION_LABEL_AXIS_Y_FILL = "Black";
        private static string DEFAULT_OPTION_LABEL_AXIS_Y_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_LABEL_AXIS_Y_FONT_SIZE = "12";
        private static string DEFAULT_OPTION_LABEL_LEGEND_FILL = "Black";
        private static string DEFAULT_OPTION_LABEL_LEGEND_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_LABEL_LEGEND_FONT_SIZE = "12";
        private static string DEFAULT_OPTION_GUIDES_AXIS_Y_RANGE = "0%";

        /// <summary>
        /// Keys looked up in the chart's OptionSet. The mosaic fill key is read with the row index
        /// appended, so the first row's colour comes from "mosaic.fill.data0", the second from
        /// "mosaic.fill.data1", and so on.
        /// </summary>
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
        private static string OPTION_MOSAIC_FILL = "mosaic.fill.data";
        private static string OPTION_MOSAIC_FILL_OPACITY = "mosaic.fill.opacity";
        private static string OPTION_MOSAIC_STROKE = "mosaic.stroke";
        private static string OPTION_MOSAIC_STROKE_OPACITY = "mosaic.stroke.opacity";
        private static string OPTION_LABEL_AXIS_X_FILL = "label.axis.x.fill";
        private static string OPTION_LABEL_AXIS_X_FONT = "label.axis.x.font";
        private static string OPTION_LABEL_AXIS_X_FONT_SIZE = "label.axis.x.font.size";
        private static string OPTION_LABEL_AXIS_Y_FILL = "label.axis.y.fill";
        private static string OPTION_LABEL_AXIS_Y_FONT = "label.axis.y.font";
        private static string OPTION_LABEL_AXIS_Y_FONT_SIZE = "label.axis.y.font.size";
        private static string OPTION_LABEL_LEGEND_FILL = "label.legend.fill";
        private static string OPTION_LABEL_LEGEND_FONT = "label.legend.font";
        private static string OPTION_LABEL_LEGEND_FONT_SIZE = "label.legend.fontsize";
        private static string OPTION_GUIDES_AXIS_Y_RANGE = "guides.axis.y.range";

        #endregion

        /// <summary>
        /// One converter shared by all renders and all helpers; every colour option string,
        /// including the generated random fallback, is turned into a Color through it and then
        /// cast.
        /// </summary>
        private static Toolkit.Drawing.SVG.DOM.Pathing.SvgColourConverter ColourConvert = new Toolkit.Drawing.SVG.DOM.Pathing.SvgColourConverter();
        
        /// <summary>
        /// GetAvailableOptions
        /// </summary>
        /// <returns>The options this chart understands</returns>  
        public override IList<Core.CodeGen.Option> GetAvailableOptions()
        {
            // Starts from the base class's list and appends this chart's keys, so callers see both
            // sets together.
            IList<Core.CodeGen.Option> options = base.GetAvailableOptions();

            options.Add(new Core.CodeGen.Option(OPTION_LAYOUT_PLACEHOLDERS));

            options.Add(new Core.CodeGen.Option(OPTION_LAYOUT_LEGENDS_WIDTH));
            options.Add(new Core.CodeGen.Option(OPTION_LAYOUT_CHART_WIDTH));
            options.Add(new Core.CodeGen.Option(OPTION_LAYOUT_CHART));
            options.Add(new Core.CodeGen.Option(OPTION_LAYOUT_TITLE));

            options.Add(new Core.CodeGen.Option(OPTION_TITLE_TEXT));
            options.Add(new Core.CodeGen.Option(OPTION_TITLE_FONT_SIZE));
            options.Add(new Core.CodeGen.Option(OPTION_TITLE_POSITION_X));
            options.Add(new Core.CodeGen.Option(OPTION_TITLE_FILL));
            options.Add(new Core.CodeGen.Option(OPTION_TITLE_FONT));

            options.Add(new Core.CodeGen.Option(OPTION_LABEL_AXIS_X_FONT_SIZE));
            options.Add(new Core.CodeGen.Option(OPTION_LABEL_AXIS_X_FILL));
            options.Add(new Core.CodeGen.Option(OPTION_LABEL_AXIS_X_FONT));

            options.Add(new Core.CodeGen.Option(OPTION_LABEL_AXIS_Y_FONT_SIZE));
            options.Add(new Core.CodeGen.Option(OPTION_LABEL_AXIS_Y_FILL));
            options.Add(new Core.CodeGen.Option(OPTION_LABEL_AXIS_Y_FONT));

            options.Add(new Core.CodeGen.Option(OPTION_GUIDES_AXIS_Y_RANGE));

            options.Add(new Core.CodeGen.Option(OPTION_LABEL_LEGEND_FONT_SIZE));
            options.Add(new Core.CodeGen.Option(OPTION_LABEL_LEGEND_FILL));
            options.Add(new Core.CodeGen.Option(OPTION_LABEL_LEGEND_FONT));

            // Only the base key is listed; Draw_Chart reads it with a row index suffix.
            options.Add(new Core.CodeGen.Option(OPTION_MOSAIC_FILL));
            options.Add(new Core.CodeGen.Option(OPTION_MOSAIC_FILL_OPACITY));
            options.Add(new Core.CodeGen.Option(OPTION_MOSAIC_STROKE));
            options.Add(new Core.CodeGen.Option(OPTION_MOSAIC_STROKE_OPACITY));

            return options;
        }

        /// <summary>
        /// Generates a SVG Document from a specified Chart object
        /// </summary>
        /// <param name="chart">The charting model to be represented visually</param>
        /// <param name="data">The data to render the chart with</param>
        /// <param name="render">The font and rendering configuration for the chart</param>
        /// <param name="context">The context to render the document within</param>
        /// <returns>An SVG Document</returns>
        public override Toolkit.Drawing.SVG.DOM.SvgDocument GenerateSVGChart(Toolkit.Charting.Model.Chart chart, object data, Toolkit.Charting.Model.RenderOptions render, Toolkit.Core.CodeGen.Context context)
        {
            // Only the option set and the pixel width and height of the render options reach the
            // drawing code.
            return __GenerateChart(chart.Options, data, render.Width, render.Height, context);
        }
        /// <summary>
        /// Builds a new document per call in two phases: layout rectangles from percentage options
        /// first, then the table is flattened into lists and handed to the drawing helpers.
        /// </summary>
        public Toolkit.Drawing.SVG.DOM.SvgDocument __GenerateChart(Toolkit.Core.CodeGen.OptionSet options, object data, int width, int height, Toolkit.Core.CodeGen.Context context)
        {

            // Never returned as null: the else branch throws instead, so callers get either a
            // built document or an exception.
            SVG.DOM.SvgDocument doc = null;

            //Check we have the correct type of data
            if (data != null && data is DataTable)
            {
                // Title and chart shares multiply the canvas height, while chart and legend widths
                // multiply the canvas width; for example a percentage whose Value is 0.2 on a
                // 500-high canvas gives a band 100 high.
                DataTable dataTable = data as DataTable;
                //LayoutPlaceholderOption
                Core.DataTypes.Percentage titleHolder = options.GetOptionalValue(OPTION_LAYOUT_TITLE,
                                                                                DEFAULT_OPTION_LAYOUT_TITLE).ParseRequiredValue_Percentage();
                Core.DataTypes.Percentage chartHolder = options.GetOptionalValue(OPTION_LAYOUT_CHART,
                                                                                DEFAULT_OPTION_LAYOUT_CHART).ParseRequiredValue_Percentage();
                Core.DataTypes.Percentage chartWidth = options.GetOptionalValue(OPTION_LAYOUT_CHART_WIDTH,
                                                                                DEFAULT_OPTION_LAYOUT_CHART_WIDTH).ParseRequiredValue_Percentage();
                Core.DataTypes.Percentage legendHolder = options.GetOptionalValue(OPTION_LAYOUT_LEGENDS_WIDTH,
                                                                                DEFAULT_OPTION_LAYOUT_LEGENDS_WIDTH).ParseRequiredValue_Percentage();


                // When true, outline rectangles for the three layout areas are added to the
                // document.
                bool displayPlaceHolders = options.GetOptionalValue(OPTION_LAYOUT_PLACEHOLDERS, DEFAULT_OPTION_LAYOUT_PLACEHOLDERS).ParseRequiredValue_Bool();

                //Create the main Svg document element
                doc = new SVG.DOM.SvgDocument() { ElementName = "svg" };
                // The view box matches the pixel size, so every coordinate below is in the same
                // units as width and height.
                doc.Height = height;
                doc.Width = width;
                doc.ViewBox = new SVG.DOM.DataTypes.SvgViewBox(0, 0, width, height);

                //Create the bounding box for the title
                RectangleF titleRect = new RectangleF(0, 0, width, 0);
                // These start empty; if the chart share is not positive they keep zero size and no
                // chart is drawn.
                RectangleF chartRect = new RectangleF();
                RectangleF legendRect = new RectangleF();

                //Track the vertical height of material placed on the chart
                float yPosition = 0;

                //Work out the dimensions for each element
                if (titleHolder.Value > 0)
                {
                
                    // Bands are stacked top to bottom through yPosition: on a 500-high canvas a
                    // title Value of 0.1 gives a title band from 0 to 50, and the chart band then
                    // starts at y = 50.
                    titleRect.Height = (float)(height * titleHolder.Value);
                    titleRect.Y = yPosition;
                    yPosition += titleRect.Height;

                }
           
                if (chartHolder.Value > 0)
                {
                   
                    // The legend shares the chart band's top and height and sits directly to its
                    // right. With width 600, chart width Value 0.8 and legend Value 0.2, the chart
                    // spans x 0 to 480 and the legend x 480 to 600.
                    chartRect.Height = (float)(height * chartHolder.Value);
                    legendRect.Height = chartRect.Height;
                    chartRect.Width = (float)(width * chartWidth.Value);
                    legendRect.Width = (float)(width * legendHolder.Value);
                    chartRect.Y = yPosition;
                    legendRect.Y = yPosition;
                    chartRect.X = 0;
                    legendRect.X = chartRect.Width;
                    yPosition += chartRect.Height;

                }


                // Placeholders are added before any drawn content, so in SVG painting order the
                // title, axis, legend and mosaics are painted over them.
                if (displayPlaceHolders)
                {
                    Primitives.AddPlaceHolder(doc, titleRect);
                    Primitives.AddPlaceHolder(doc, chartRect);
                    Primitives.AddPlaceHolder(doc, legendRect);
                }

                //Prepare data
                List<string> ColumnLabels = new List<string>();
                List<string> RowsLabels = new List<string>();
                // One value list per data column after the first, since the first column is
                // reserved for row labels. A table with no columns makes this size -1, and a
                // negative array size throws.
                List<double>[] TableColumn = new List<double>[dataTable.Columns.Count-1];

                for (int iColumn = 1; iColumn < dataTable.Columns.Count; iColumn++)
                {
                    ColumnLabels.Add(dataTable.Columns[iColumn].ColumnName);
                    TableColumn[iColumn - 1] = new List<double>();
                }

                // Every row adds one label and one value to each column list, so every value list
                // ends up the same length as RowsLabels; Draw_Mosaic relies on this when it
                // indexes the row colours.
                for (int iRow = 0; iRow < dataTable.Rows.Count; iRow++)
                {
                    for (int iColumn = 0; iColumn < dataTable.Rows[iRow].ItemArray.Count(); iColumn++)
                    {
                        if (iColumn == 0)
                        {
                            // A row's label is its first cell's text with all double quotes
                            // stripped.
                            RowsLabels.Add(dataTable.Rows[iRow].ItemArray[iColumn].ToString().Replace("\"", ""));
                        }
                        else
                        {
                            // Null cells count as zero. Other cells are converted to text and
                            // parsed with double.Parse, which uses the current culture, so text
                            // that is not a number in that culture throws here.
                            TableColumn[iColumn - 1].Add(dataTable.Rows[iRow].IsNull(iColumn) ? 0 : double.Parse(dataTable.Rows[iRow].ItemArray[iColumn].ToString()));
                        }                       
                    }
                }

                // Title and chart are drawn only when their bands were given a height above.
                if (titleHolder.Value > 0)
                {
                    Draw_Title(doc, options, titleRect);
                }

                if (chartHolder.Value > 0)
                {
                    Draw_Chart(doc, options, context, ColumnLabels, RowsLabels, TableColumn, legendRect, chartRect);
                }

            }
            else
            {
                // Both null data and any input that is not a DataTable end here.
                throw new Exception(this.GetType().FullName + " requires a valid table value as its input data");
            }

            return doc;
        }

        /// <summary>
        /// Places the title text in its band with its baseline at the band's vertical middle.
        /// Nothing is added when the title text is empty, though the font and colour options are
        /// still read.
        /// </summary>
        private static void Draw_Title(SVG.DOM.SvgDocument doc, Toolkit.Core.CodeGen.OptionSet options, RectangleF holder)
        {
            string title = options.GetOptionalValue(OPTION_TITLE_TEXT,
                                                    DEFAULT_OPTION_TITLE_TEXT);
            string titlePos = options.GetOptionalValue(OPTION_TITLE_POSITION_X,
                                                        DEFAULT_OPTION_TITLE_POSITION_X);
            float titleFontSize = options.GetOptionalValue(OPTION_TITLE_FONT_SIZE,
                                                            DEFAULT_OPTION_TITLE_FONT_SIZE).ToFloat();

            Toolkit.Drawing.SVG.DOM.Pathing.SvgColourServer titleFill = new Toolkit.Drawing.SVG.DOM.Pathing.SvgColourServer(
                                                                            (Color)ColourConvert.ConvertFrom(
                                                                            options.GetOptionalValue(OPTION_TITLE_FILL,
                                                                                                    DEFAULT_OPTION_TITLE_FILL))
                                                                            );

            System.Drawing.Font titleFont = new Font(options.GetOptionalValue(OPTION_TITLE_FONT,
                                                                                DEFAULT_OPTION_TITLE_FONT),
                                                                                titleFontSize);

            if (!string.IsNullOrEmpty(title))
            {
                SVG.DOM.Document_Structure.SvgGroup titleGroup = new SVG.DOM.Document_Structure.SvgGroup() { ID = "Title" };

                SVG.DOM.Text.SvgText titleText = new SVG.DOM.Text.SvgText();
                titleText.FontSize = titleFontSize;
                titleText.Text = title;
                //Calculate the X position
                titleText.X = titlePos == "center" ? holder.Width / 2 : titlePos == "left" ? 0 : holder.Width;
                // The x position and anchor are chosen together: "center" uses the band's middle
                // with Middle, "left" uses 0 with Start, and any other value uses the band's right
                // edge with End, so the text ends there.
                titleText.TextAnchor = titlePos == "center" ? SVG.DOM.Text.SvgTextAnchor.Middle
                                                            : titlePos == "left"
                                                            ? SVG.DOM.Text.SvgTextAnchor.Start
                                                            : SVG.DOM.Text.SvgTextAnchor.End;

                //Calculate the Y position
                titleText.Y = holder.Y + holder.Height / 2;
                titleText.Fill = titleFill;
                titleText.FontFamily = titleFont;
                titleGroup.Children.Add(titleText);

                doc.Children.Add(titleGroup);
            }
        }
        /// <summary>
        /// Lays out the plot area. holderC supplies the plot width and bottom, and holderL only the
        /// legend's bottom; the legend's x follows the last mosaic column instead. Row colours are
        /// built once, so a row keeps the same colour in every column and in the legend.
        /// </summary>
        private static void Draw_Chart(SVG.DOM.SvgDocument doc, Toolkit.Core.CodeGen.OptionSet options, Toolkit.Core.CodeGen.Context context,
                                        List<string> ColumnLabels, List<string> RowsLabels, List<double>[] TableColumn, RectangleF holderL, RectangleF holderC)
        {
            Random rnd = new Random();
            List<Toolkit.Drawing.SVG.DOM.Pathing.SvgColourServer> RowsColors = new List<Toolkit.Drawing.SVG.DOM.Pathing.SvgColourServer>();

            float labelsFontSize = options.GetOptionalValue(OPTION_LABEL_AXIS_X_FONT_SIZE,
                                                            DEFAULT_OPTION_LABEL_AXIS_X_FONT_SIZE).ToFloat();
            Font labelsFont = new Font(options.GetOptionalValue(OPTION_LABEL_AXIS_X_FONT,
                                                                DEFAULT_OPTION_LABEL_AXIS_X_FONT),
                                                                labelsFontSize);
            Toolkit.Drawing.SVG.DOM.Pathing.SvgColourServer labelsColor = new Toolkit.Drawing.SVG.DOM.Pathing.SvgColourServer(
                                                                            (Color)ColourConvert.ConvertFrom(
                                                                            options.GetOptionalValue(OPTION_LABEL_AXIS_X_FILL, DEFAULT_OPTION_LABEL_AXIS_X_FILL))
                                                                            );

            float fontYsize = options.GetOptionalValue(OPTION_LABEL_AXIS_Y_FONT_SIZE,
                                                        DEFAULT_OPTION_LABEL_AXIS_Y_FONT_SIZE).ToFloat();
            float legendFontSize = options.GetOptionalValue(OPTION_LABEL_LEGEND_FONT_SIZE,
                                                            DEFAULT_OPTION_LABEL_LEGEND_FONT_SIZE).ToFloat();

            for (int iRows = 0; iRows < RowsLabels.Count; iRows++)
            {

                // A row without a "mosaic.fill.dataN" option gets a random colour, written as "#"
                // plus the hex ARGB name that Color.Name gives for a colour built from components.
                // Next(0, 255) yields channel values 0 to 254, and a new Random per call means
                // unconfigured charts change colours between renders.
                Color CustomColor = (Color)ColourConvert.ConvertFrom(
                                        options.GetOptionalValue(OPTION_MOSAIC_FILL+iRows,
                                                                "#" + Color.FromArgb(rnd.Next(0, 255),rnd.Next(0, 255),rnd.Next(0, 255)).Name)
                                        );
                RowsColors.Add(new SVG.DOM.Pathing.SvgColourServer(CustomColor));

            }
            
            //Height of the labels below the horizontal axis
            float axisY = labelsFontSize;

            //Position of the left extremity Horizontal Line
            float axisX = fontYsize * 5;
            
            //Mosaics width
            float mosaicWidth = holderC.Width / ColumnLabels.Count;

            //Length of the horizontal line
            float hLine = ColumnLabels.Count * mosaicWidth + (ColumnLabels.Count+1);

            // Position of the axis' starting height
            float VLine = holderC.Y + holderC.Height - 2 * axisY; 

            // With default label sizes of 12, the plot's left edge axisX is 60 (five times the
            // y-label size) and VLine sits 24 above the chart band's bottom. For a band at y 50,
            // height 400 and width 400 with four data columns, each column is 100 wide, VLine is
            // 426, and the axis is 4 × 100 + 5 = 405 long, ending at 465. Because mosaicWidth
            // divides the full band width, the columns run from 60 to 460.
            SVG.DOM.Document_Structure.SvgGroup AxisGroup = new SVG.DOM.Document_Structure.SvgGroup();
            Draw_Axis(AxisGroup, axisX, VLine, hLine, mosaicWidth, options, context);

            //Draw Mosaics and Labels
            float startX = axisX;
            SVG.DOM.Document_Structure.SvgGroup MosaicsGroup = new SVG.DOM.Document_Structure.SvgGroup() { ID = "mosaics" };
            // Each column gets its own group named after its header. The group holds the column's
            // stacked pieces and its label, centred under the column one label size below the
            // baseline. startX then advances by one column width.
            for (int iColumns = 0; iColumns < TableColumn.Count(); iColumns++)
            {
                SVG.DOM.Document_Structure.SvgGroup MosaicGroup = new SVG.DOM.Document_Structure.SvgGroup() { ID = ColumnLabels[iColumns] };
                Draw_Mosaic(MosaicGroup, options, context, TableColumn[iColumns], RowsColors, VLine, startX, mosaicWidth);
                Draw_Axis_Legend(MosaicGroup, ColumnLabels[iColumns], labelsFontSize, labelsColor, labelsFont, startX + (mosaicWidth / 2), VLine + labelsFontSize);
                MosaicsGroup.Children.Add(MosaicGroup);
                startX += mosaicWidth;
            }
            // The legend starts two legend-font sizes to the right of the last column and two
            // sizes above the legend band's bottom, then grows upward in Draw_Legend.
            startX += 2 * legendFontSize;
            SVG.DOM.Document_Structure.SvgGroup LegendGroup = new SVG.DOM.Document_Structure.SvgGroup();
            Draw_Legend(LegendGroup, options, context, RowsLabels, RowsColors, startX, holderL.Y + holderL.Height - 2 * legendFontSize);

            // Groups are appended axis, legend, mosaics, so where they overlap the mosaics are
            // painted over the ticks and grid line.
            doc.Children.Add(AxisGroup);
            doc.Children.Add(LegendGroup);
            doc.Children.Add(MosaicsGroup);
        }

        /// <summary>
        /// Draws the baseline from LeftSideLegend across HLine units, a vertical guide at the
        /// plot's left edge, tick marks at column boundaries, and labels 0, 10, 20 and so on up the
        /// guide.
        /// </summary>
        private static void Draw_Axis(SVG.DOM.Document_Structure.SvgGroup g, float LeftSideLegend, float VLine, float HLine, float mosaicWidth, Toolkit.Core.CodeGen.OptionSet options, Toolkit.Core.CodeGen.Context context)
        {
            Core.DataTypes.Percentage yRange = options.GetOptionalValue(OPTION_GUIDES_AXIS_Y_RANGE,
                                                                DEFAULT_OPTION_GUIDES_AXIS_Y_RANGE).ParseRequiredValue_Percentage(context.Lang.Culture);

            float sLine = (float)(VLine * yRange.Value);

            float fontsize = options.GetOptionalValue(OPTION_LABEL_AXIS_Y_FONT_SIZE,
                                                        DEFAULT_OPTION_LABEL_AXIS_Y_FONT_SIZE).ToFloat();
            Font font = new Font(options.GetOptionalValue(OPTION_LABEL_AXIS_Y_FONT,
                                                        DEFAULT_OPTION_LABEL_AXIS_Y_FONT), fontsize);
            Toolkit.Drawing.SVG.DOM.Pathing.SvgColourServer fontColor = new Toolkit.Drawing.SVG.DOM.Pathing.SvgColourServer(
                                                                            (Color)ColourConvert.ConvertFrom(
                                                                            options.GetOptionalValue(OPTION_LABEL_AXIS_Y_FILL,
                                                                                                    DEFAULT_OPTION_LABEL_AXIS_Y_FILL))
                                                                            );


            //Draw base axis 
            SVG.DOM.Paths.SvgPath axis = new SVG.DOM.Paths.SvgPath();
            // The baseline, grid and ticks use a fixed black stroke, not the label colour options.
            axis.Stroke = new SVG.DOM.Pathing.SvgColourServer(Color.Black);
            axis.PathData.Add(new SVG.DOM.Paths.SvgMoveToSegment(new PointF(LeftSideLegend, VLine)));            
            axis.PathData.Add(new SVG.DOM.Paths.SvgLineSegment(axis.PathData[0].End, new PointF(LeftSideLegend + HLine, VLine)));

            //Draw grid
            SVG.DOM.Paths.SvgPath grid = new SVG.DOM.Paths.SvgPath();
            // The vertical guide runs from the fixed y = 50 down to VLine. Draw_Mosaic subtracts
            // the same 50 from VLine, so the scale labels and the stacked pieces share one span.
            grid.Stroke = new SVG.DOM.Pathing.SvgColourServer(Color.Black);
            //Vertical
            grid.PathData.Add(new SVG.DOM.Paths.SvgMoveToSegment(new PointF(axis.PathData[0].End.X, 50f)));
            grid.PathData.Add(new SVG.DOM.Paths.SvgLineSegment(grid.PathData[0].End, new PointF(grid.PathData[0].End.X, VLine)));
            //Horizontals
            for (float axisPos = LeftSideLegend; axisPos < axis.PathData[1].End.X; axisPos+=mosaicWidth)
            {
                // Ticks are 10 units tall, centred on the baseline, one per column boundary
                // starting at the left edge. In the example above, the test axisPos < 465 admits
                // ticks at 60, 160, 260, 360 and 460; the extra length added to HLine lets the
                // last boundary through.
                SVG.DOM.Paths.SvgPath subAxis = new SVG.DOM.Paths.SvgPath();
                subAxis.PathData.Add(new SVG.DOM.Paths.SvgMoveToSegment(new PointF(axisPos, axis.PathData[0].End.Y - 5f)));
                subAxis.PathData.Add(new SVG.DOM.Paths.SvgLineSegment(subAxis.PathData[0].End, new PointF(axisPos, axis.PathData[0].End.Y + 5f)));
                subAxis.Stroke = new SVG.DOM.Pathing.SvgColourServer(Color.Black);
                g.Children.Add(subAxis);

                // Columns without width get only the first mark
                if (mosaicWidth <= 0)
                {
                    // Besides giving only the first mark, this stops the loop for a zero width,
                    // where axisPos would never advance.
                    break;
                }
            }

            //Draw step per 10%
            int numRange = 0;
            //Ite sLine is based on condition of real range and cannot be used
            //for the positioning of the grid in this case
            float step = VLine;
            // Labels are placed every tenth of the span from VLine up to y = 50; with VLine 426
            // the step is 37.6. The loop stops once step is no longer above 50 and draws nothing
            // when VLine is 50 or less.
            for (; step > grid.PathData[0].End.Y; step -= (VLine - grid.PathData[0].End.Y) / 10)
            {
                SVG.DOM.Text.SvgText myLabelHeight = new SVG.DOM.Text.SvgText();
                myLabelHeight.Text = numRange.ToString();
                myLabelHeight.TextAnchor = SVG.DOM.Text.SvgTextAnchor.End;
                myLabelHeight.FontSize = fontsize;
                myLabelHeight.FontFamily = font;
                myLabelHeight.Fill = fontColor;
                // Anchored at End, each label's right edge sits one font size left of the vertical
                // guide, clear of the 5-unit tick.
                myLabelHeight.X = grid.PathData[0].End.X - myLabelHeight.FontSize.Value;
                myLabelHeight.Y = step;

                SVG.DOM.Paths.SvgPath subAxis = new SVG.DOM.Paths.SvgPath();
                subAxis.PathData.Add(new SVG.DOM.Paths.SvgMoveToSegment(new PointF(grid.PathData[0].End.X - 5f, step)));
                subAxis.PathData.Add(new SVG.DOM.Paths.SvgLineSegment(subAxis.PathData[0].End, new PointF(grid.PathData[0].End.X + 5f, step)));
                subAxis.Stroke = new SVG.DOM.Pathing.SvgColourServer(Color.Black);
                g.Children.Add(subAxis);
                g.Children.Add(myLabelHeight);

                numRange += 10;
            }

            // Grid and baseline are appended after the ticks and labels, so they are painted over
            // them.
            g.Children.Add(grid);
            g.Children.Add(axis);
        }
        /// <summary>
        /// Adds one centred text label; the caller passes the column centre as x and a baseline one
        /// label size below VLine as y.
        /// </summary>
        private static void Draw_Axis_Legend(SVG.DOM.Document_Structure.SvgGroup g, string text, float fontSize, Toolkit.Drawing.SVG.DOM.Pathing.SvgColourServer fontColor, Font font, float x, float y)
        {
            SVG.DOM.Text.SvgText legend = new SVG.DOM.Text.SvgText();
            legend.FontSize = fontSize;
            legend.FontFamily = font;
            legend.Fill = fontColor;
            legend.Text = text;
            legend.Y = y;
            legend.X = x;
            legend.TextAnchor = SVG.DOM.Text.SvgTextAnchor.Middle;
            g.Children.Add(legend);
        }
        /// <summary>
        /// Stacks one swatch and label per row, first row at the bottom and each next row two font
        /// sizes higher; with font 12 and a start y of 426, rows sit at 426, 402, 378 and so on.
        /// RowsColors needs at least as many entries as RowsLabels.
        /// </summary>
        private static void Draw_Legend(SVG.DOM.Document_Structure.SvgGroup g, Toolkit.Core.CodeGen.OptionSet options, Toolkit.Core.CodeGen.Context context, List<string> RowsLabels, List<Toolkit.Drawing.SVG.DOM.Pathing.SvgColourServer> RowsColors, float x, float y)
        {
            float legendFontSize = options.GetOptionalValue(OPTION_LABEL_LEGEND_FONT_SIZE,
                                                            DEFAULT_OPTION_LABEL_LEGEND_FONT_SIZE).ToFloat();
            Font legendFont = new Font(options.GetOptionalValue(OPTION_LABEL_LEGEND_FONT,
                                                                DEFAULT_OPTION_LABEL_LEGEND_FONT),
                                                                legendFontSize);

            Toolkit.Drawing.SVG.DOM.Pathing.SvgColourServer legendFontColor = new Toolkit.Drawing.SVG.DOM.Pathing.SvgColourServer(
                                                                            (Color)ColourConvert.ConvertFrom(
                                                                            options.GetOptionalValue(OPTION_LABEL_LEGEND_FILL,
                                                                                                    DEFAULT_OPTION_LABEL_LEGEND_FILL))
                                                                            );

            // An unset option is read as an empty string and parsed with the 0.7 default as
            // fallback in the context's culture. This is the same option the mosaic pieces use, so
            // swatches match the pieces' opacity.
            string legendFillOpacity = options.GetOptionalValue(OPTION_MOSAIC_FILL_OPACITY, string.Empty);
            float real_legendFillOpacity = (float)legendFillOpacity.ParseOptionalValue_Double(DEFAULT_OPTION_MOSAIC_FILL_OPACITY, context.Lang.Culture);

            for (int iRows = 0; iRows < RowsLabels.Count; iRows++)
            {
                SVG.DOM.Text.SvgText RowsLabel = new SVG.DOM.Text.SvgText();
                RowsLabel.FontSize = legendFontSize;
                SVG.DOM.Basic_Shapes.SvgRectangle LegendMark = new SVG.DOM.Basic_Shapes.SvgRectangle();
                // The swatch is a square one font size wide, so its size follows the legend font.
                LegendMark.Width = RowsLabel.FontSize.Value;
                LegendMark.Height = RowsLabel.FontSize.Value;
                LegendMark.Fill = RowsColors[iRows];
                LegendMark.FillOpacity = real_legendFillOpacity;
                LegendMark.X = x;
                LegendMark.Y = y;

                RowsLabel.Text = RowsLabels[iRows];
                RowsLabel.FontFamily = legendFont;
                RowsLabel.Fill = legendFontColor;
                // The text starts one font size past the swatch's right edge. Because SVG text y
                // is the baseline, adding one font size puts the baseline level with the swatch's
                // bottom.
                RowsLabel.X = x + 2 * RowsLabel.FontSize.Value;
                RowsLabel.Y = LegendMark.Y.Value + RowsLabel.FontSize.Value;


                g.Children.Add(LegendMark);
                g.Children.Add(RowsLabel);
                // Moving up by two font sizes leaves a gap of one font size between swatches.
                y -= 2 * RowsLabel.FontSize.Value;
            }
        }
        /// <summary>
        /// Draws one column as stacked pieces, bottom row first; each piece's height is its value's
        /// share of the column total times the span VLine − 50.
        /// </summary>
        private static void Draw_Mosaic(SVG.DOM.Document_Structure.SvgGroup g, Toolkit.Core.CodeGen.OptionSet options, Toolkit.Core.CodeGen.Context context, List<double> TableColumn, List<Toolkit.Drawing.SVG.DOM.Pathing.SvgColourServer> RowsColors, float VLine, float startX, float mosaicWidth)
        {
            string mosaicFillOpacity = options.GetOptionalValue(OPTION_MOSAIC_FILL_OPACITY, string.Empty);
            float real_mosaicFillOpacity = (float)mosaicFillOpacity.ParseOptionalValue_Double(DEFAULT_OPTION_MOSAIC_FILL_OPACITY, context.Lang.Culture);
            
            // Stroke colour and opacity are shared by every piece in the column; stroke opacity
            // falls back to 1.0 through the same empty-string parse as fill opacity.
            Toolkit.Drawing.SVG.DOM.Pathing.SvgColourServer real_mosaicStroke = new Toolkit.Drawing.SVG.DOM.Pathing.SvgColourServer(
                                                                            (Color)ColourConvert.ConvertFrom(
                                                                            options.GetOptionalValue(OPTION_MOSAIC_STROKE,
                                                                                                    DEFAULT_OPTION_MOSAIC_STROKE)));

            string mosaicStrokeOpacity = options.GetOptionalValue(OPTION_MOSAIC_STROKE_OPACITY, string.Empty);
            float real_mosaicStrokeOpacity = (float)mosaicStrokeOpacity.ParseOptionalValue_Double(DEFAULT_OPTION_MOSAIC_STROKE_OPACITY, context.Lang.Culture);


            // A column that sums to zero is not divided by zero, so its zero pieces stay at no height
            double TableColumnTotal = TableColumn.Sum() == 0 ? 1 : TableColumn.Sum();

            // The stack starts one unit above the baseline. For values 2, 3 and 5 with VLine 426
            // the span is 376, so the pieces are 75.2, 112.8 and 188 high and their tops fall at
            // 349.8, 237 and 49. A negative value draws its piece downward.
            float heightPath = VLine - 1;
            for (int iRow = 0; iRow < TableColumn.Count(); iRow++)
            {
                SVG.DOM.Paths.SvgPath Mosaic = new SVG.DOM.Paths.SvgPath();
                // Each piece carries the class "tooltip" and its raw value as Title.
                Mosaic.Class = "tooltip";
                Mosaic.Title = TableColumn[iRow].ToString();
                // RowsColors is indexed by row, matching the legend; it has one entry per table
                // row, which is also this list's length.
                Mosaic.Fill = RowsColors[iRow];
                Mosaic.FillOpacity = real_mosaicFillOpacity;
                Mosaic.Stroke = real_mosaicStroke;
                Mosaic.StrokeOpacity = real_mosaicStrokeOpacity;


                // The outline goes from the piece's bottom-left up to its top-left, across to its
                // top-right, down to its bottom-right, and is then closed.
                Mosaic.PathData.Add(new SVG.DOM.Paths.SvgMoveToSegment(new PointF(startX, heightPath)));
                Mosaic.PathData.Add(new SVG.DOM.Paths.SvgLineSegment(Mosaic.PathData[0].End,
                                                                new PointF(startX, (float)(heightPath - TableColumn[iRow] * (VLine - 50) / TableColumnTotal))));
                Mosaic.PathData.Add(new SVG.DOM.Paths.SvgLineSegment(Mosaic.PathData[1].End,
                                                                new PointF(startX + mosaicWidth, (float)(heightPath - TableColumn[iRow] * (VLine - 50) / TableColumnTotal))));
                Mosaic.PathData.Add(new SVG.DOM.Paths.SvgLineSegment(Mosaic.PathData[2].End, new PointF(startX + mosaicWidth, heightPath)));
                Mosaic.PathData.Add(new SVG.DOM.Paths.SvgClosePathSegment());


                // Raising heightPath by the same amount makes the next row's piece start on top of
                // this one.
                heightPath -= (float)(TableColumn[iRow] * (VLine - 50) / TableColumnTotal);


                g.Children.Add(Mosaic);
            }
        }

    }
}
