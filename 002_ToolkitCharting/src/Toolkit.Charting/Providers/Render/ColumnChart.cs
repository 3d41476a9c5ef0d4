/*
 * Renders a DataTable as an SVG column chart with a title band and a chart band stacked from the
 * top of the canvas. GenerateSVGChart hands the chart's options and the render size to
 * __GenerateChart. That method reads one label and one numeric value per row, picks a fill colour
 * per row and sizes the two bands. It then draws the title, then the chart: the Y-axis labels, the
 * horizontal guides, the columns and the X-axis labels, in that order. Later steps find earlier
 * output by reading the document's last child or the group whose ID is "Axis_Y", so the drawing
 * order must stay as it is.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Toolkit.Core;
using Toolkit.Core.CodeGen;
using Toolkit.Core.DataTypes;
using Toolkit.Core.Extensions;
using Toolkit.Drawing.SVG.DOM;
using Toolkit.Charting.Model;
using Toolkit.Drawing.SVG.DOM.Basic_Shapes;
using Toolkit.Drawing.SVG.DOM.DataTypes;
using Toolkit.Drawing.SVG.DOM.Document_Structure;
using Toolkit.Drawing.SVG.DOM.Pathing;
using Toolkit.Drawing.SVG.DOM.Text;
using System.Data;
using Toolkit.Charting.Engines;

namespace Toolkit.Charting.Providers.Render
{
    /// <summary>
    /// Each option is read from the chart's OptionSet by its dotted key, and the matching DEFAULT_
    /// value is used when the key is absent.
    /// </summary>
    public class ColumnChart : AChartSVGRenderProvider
    {
        /// <summary>
        /// Both layout bands default to 0%, so neither the title nor the chart is drawn unless
        /// layout.title or layout.chart is set.
        /// </summary>
        static String DEFAULT_OPTION_LAYOUT_PLACEHOLDERS = "false";
        static String DEFAULT_OPTION_LAYOUT_TITLE = "0%";
        static String DEFAULT_OPTION_LAYOUT_CHART = "0%";

        static String DEFAULT_OPTION_TITLE_TEXT = String.Empty;
        static String DEFAULT_OPTION_TITLE_FILL = "Black";
        static String DEFAULT_OPTION_TITLE_POSITION_X = "center";
        static String DEFAULT_OPTION_TITLE_FONT = "Times New Roman";
        static String DEFAULT_OPTION_TITLE_FONT_SIZE = "16";

        /// <summary>
        /// The numeric defaults are used when the option string is empty. The column width defaults
        /// to 0%, which gives zero-width columns unless column.width is set.
        /// </summary>
        static double DEFAULT_OPTION_COLUMN_FILL_OPACITY = 0.7;
        static String DEFAULT_OPTION_COLUMN_STROKE_FILL = "Transparent";
        static double DEFAULT_OPTION_COLUMN_STROKE_FILL_OPACITY = 1;
        static double DEFAULT_OPTION_COLUMN_STROKE_WIDTH = 1;
        static String DEFAULT_OPTION_COLUMN_WIDTH = "0%";

        static String DEFAULT_OPTION_LABEL_AXIS_X_FILL = "Black";
        static String DEFAULT_OPTION_LABEL_AXIS_X_FONT = "Times New Roman";
        static String DEFAULT_OPTION_LABEL_AXIS_X_FONT_SIZE = "12";

        static String DEFAULT_OPTION_LABEL_AXIS_Y_FILL = "Black";
        static String DEFAULT_OPTION_LABEL_AXIS_Y_FONT = "Times New Roman";
        static String DEFAULT_OPTION_LABEL_AXIS_Y_FONT_SIZE = "12";

        static String DEFAULT_OPTION_GUIDES_FILL = "LightGray";
        static double DEFAULT_OPTION_GUIDES_FILL_OPACITY = 0.7;

        static String DEFAULT_OPTION_ANIMATION_SUPPORT = "true";

        /// <summary>
        /// The keys are matched exactly by the OptionSet lookups below. The column fill key gets
        /// the row index appended when it is read, as in column.fill.data0 for the first row.
        /// </summary>
        static String OPTION_LAYOUT_PLACEHOLDERS = "layout.placeholders";
        static String OPTION_LAYOUT_TITLE = "layout.title";
        static String OPTION_LAYOUT_CHART = "layout.chart";

        static String OPTION_TITLE_TEXT = "title.text";
        static String OPTION_TITLE_FILL = "title.fill";
        static String OPTION_TITLE_POSITION_X = "title.position.x";
        static String OPTION_TITLE_FONT = "title.font";
        static String OPTION_TITLE_FONT_SIZE = "title.font.size";

        static String OPTION_LABEL_COLUMN_NAME = "label.column.name";
        static String OPTION_VALUE_COLUMN_NAME = "value.column.name";

        /// <summary>
        /// Holds the key prefix for per-row fills, so every row can have its own colour option.
        /// </summary>
        static String OPTION_COLUMN_FILL = "column.fill.data";
        static String OPTION_COLUMN_FILL_OPACITY = "column.fill.opacity";
        static String OPTION_COLUMN_STROKE_FILL = "column.stroke.fill";
        static String OPTION_COLUMN_STROKE_FILL_OPACITY = "column.stroke.fill.opacity";
        static String OPTION_COLUMN_STROKE_WIDTH = "column.stroke.width";
        static String OPTION_COLUMN_WIDTH = "column.width";

        static String OPTION_LABEL_AXIS_X_FILL = "label.axis.x.fill";
        static String OPTION_LABEL_AXIS_X_FONT = "label.axis.x.font";
        static String OPTION_LABEL_AXIS_X_FONT_SIZE = "label.axis.x.font.size";

        static String OPTION_LABEL_AXIS_Y_FILL = "label.axis.y.fill";
        static String OPTION_LABEL_AXIS_Y_FONT = "label.axis.y.font";
        static String OPTION_LABEL_AXIS_Y_FONT_SIZE = "label.axis.y.font.size";
        
        static String OPTION_GUIDES_FILL = "guides.fill";
        static String OPTION_GUIDES_FILL_OPACITY = "guides.fill.opacity";

        static String OPTION_ANIMATION_SUPPORT = "animation.support";

        /// <summary>
        /// Turns colour strings from the options, such as named colours or "#" plus hex, into
        /// System.Drawing.Color. The same instance is shared by every drawing method.
        /// </summary>
        static SvgColourConverter ColourConvert = new SvgColourConverter();

        #region "Availability"

        /// <summary>
        /// Appends this chart's option keys to whatever the base provider reports. The fill option
        /// is listed only under its bare prefix, without any row index.
        /// </summary>
        public override IList<Option> GetAvailableOptions()
        {
            IList<Option> available_options = base.GetAvailableOptions();

            available_options.Add(new Option(OPTION_LAYOUT_CHART));
            available_options.Add(new Option(OPTION_LAYOUT_PLACEHOLDERS));
            available_options.Add(new Option(OPTION_LAYOUT_TITLE));

            available_options.Add(new Option(OPTION_LABEL_COLUMN_NAME));
            available_options.Add(new Option(OPTION_VALUE_COLUMN_NAME));

            available_options.Add(new Option(OPTION_COLUMN_FILL));
            available_options.Add(new Option(OPTION_COLUMN_FILL_OPACITY));
            available_options.Add(new Option(OPTION_COLUMN_STROKE_FILL));
            available_options.Add(new Option(OPTION_COLUMN_STROKE_FILL_OPACITY));
            available_options.Add(new Option(OPTION_COLUMN_STROKE_WIDTH));
            available_options.Add(new Option(OPTION_COLUMN_WIDTH));

            available_options.Add(new Option(OPTION_TITLE_TEXT));
            available_options.Add(new Option(OPTION_TITLE_POSITION_X));
            available_options.Add(new Option(OPTION_TITLE_FILL));
            available_options.Add(new Option(OPTION_TITLE_FONT));
            available_options.Add(new Option(OPTION_TITLE_FONT_SIZE));

            available_options.Add(new Option(OPTION_LABEL_AXIS_X_FILL));
            available_options.Add(new Option(OPTION_LABEL_AXIS_X_FONT));
            available_options.Add(new Option(OPTION_LABEL_AXIS_X_FONT_SIZE));

            available_options.Add(new Option(OPTION_LABEL_AXIS_Y_FILL));
            available_options.Add(new Option(OPTION_LABEL_AXIS_Y_FONT));
            available_options.Add(new Option(OPTION_LABEL_AXIS_Y_FONT_SIZE));

            available_options.Add(new Option(OPTION_GUIDES_FILL));
            available_options.Add(new Option(OPTION_GUIDES_FILL_OPACITY));

            available_options.Add(new Option(OPTION_ANIMATION_SUPPORT));

            return available_options;
        }

        #endregion

        #region "Generate"

        /// <summary>
        /// Passes on only the option set and the render width and height. The chart's other
        /// properties are not used here.
        /// </summary>
        public override SvgDocument GenerateSVGChart(Chart chart, object data, RenderOptions render, Context context)
        {
            return __GenerateChart(chart.Options, data, render.Width, render.Height, context);
		}

        #endregion

        #region "Constructor"

        public ColumnChart()
		{

		}
				
		#endregion

        #region "Main"

        /// <summary>
        /// Returns null when data is not a DataTable. Otherwise returns a document sized width by
        /// height, with a viewBox of the same size, so SVG units equal render units.
        /// </summary>
        public SvgDocument __GenerateChart(OptionSet options, object data, int width, int height, Context context = null)
        {
            SvgDocument nDoc = null;

            // Because of the is-check, a null or non-table input yields a null document instead of
            // an exception.
            if (data != null && data is DataTable)
            {
                // The Random is used only to make fallback colours for rows that have no fill
                // option.
                Random oRandom = new Random();
                List<SvgColourServer> listColour = new List<SvgColourServer>();
                DataTable dtData = data as DataTable;

                // Percentage.Value is multiplied directly by the height further down, so it acts
                // as a fraction of the canvas.
                Percentage title_space = StringExtensions.ParseRequiredValue_Percentage(options.GetOptionalValue(OPTION_LAYOUT_TITLE, DEFAULT_OPTION_LAYOUT_TITLE));
                Percentage chart_space = StringExtensions.ParseRequiredValue_Percentage(options.GetOptionalValue(OPTION_LAYOUT_CHART, DEFAULT_OPTION_LAYOUT_CHART));
                Boolean showPlaceholders = StringExtensions.ParseRequiredValue_Bool(options.GetOptionalValue(OPTION_LAYOUT_PLACEHOLDERS, DEFAULT_OPTION_LAYOUT_PLACEHOLDERS));

                // The fallbacks read Columns[0] and Columns[1] even when the options are set, so
                // the table must have at least two columns.
                String dataLabel = options.GetOptionalValue(OPTION_LABEL_COLUMN_NAME, dtData.Columns[0].ColumnName);
                String dataValue = options.GetOptionalValue(OPTION_VALUE_COLUMN_NAME, dtData.Columns[1].ColumnName);

                // Builds one colour per row, in row order. Draw_Columns pairs column x with colour
                // x.
                for (int i = 0; i < dtData.Rows.Count; i++)
                {
                    // The fallback argument is built before the lookup runs, so a random colour is
                    // made even when column.fill.data<i> exists. Random.Next's upper bound is
                    // exclusive, so each random channel lies between 0 and 254.
                    Color dtColumnFill = (Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_COLUMN_FILL + i, "#" + Color.FromArgb(oRandom.Next(0, 255), oRandom.Next(0, 255), oRandom.Next(0, 255)).Name));
                    listColour.Add(new SvgColourServer(dtColumnFill));
                }

                nDoc = new SvgDocument { ElementName = "svg" };
                nDoc.Height = height;
                nDoc.Width = width;
                nDoc.ViewBox = new SvgViewBox(0f, 0f, width, height);

                // The bands span the full width and are stacked top to bottom by position. For
                // example, with a height of 400, a title Value of 0.1 and a chart Value of 0.8,
                // the title covers Y 0 to 40 and the chart covers Y 40 to 360.
                RectangleF rTitle = new RectangleF(0, 0, width, 0);
                RectangleF rChart = new RectangleF(0, 0, width, 0);
                float position = 0f;
                // A band with a zero share keeps height 0 and does not advance position, so the
                // next band moves up to take its place.
                if (title_space.Value > 0)
                {
                    rTitle.Height = (float)(height * title_space.Value);
                    rTitle.Y = position;
                    position += rTitle.Height;
                }

                if (chart_space.Value > 0)
                {
                    rChart.Height = (float)(height * chart_space.Value);
                    rChart.Y = position;
                    position += rChart.Height;
                }

                // Placeholders are added for both bands, even for a band whose height stayed 0.
                if (showPlaceholders)
                {
                    Primitives.AddPlaceHolder(nDoc, rTitle);
                    Primitives.AddPlaceHolder(nDoc, rChart);
                }

                List<String> dataList_Labels = new List<String>();
                List<Double> dataList_Value = new List<Double>();
                // Builds parallel lists in row order. A row adds a label only if the label column
                // exists, and a value only if the value column exists.
                foreach (DataRow dr in dtData.Rows)
                {
                    foreach (DataColumn dc in dtData.Columns)
                    {
                        // When the label and value options name the same column, this branch takes
                        // it, and no value is recorded for that row.
                        if (dc.ColumnName.Equals(dataLabel))
                        {
                            // Double quotes are removed from the label text before it is used.
                            dataList_Labels.Add(dr[dataLabel].ToString().Replace("\"", ""));
                        }
                        else
                        {
                            if (dc.ColumnName.Equals(dataValue))
                            {
                                // A DBNull value counts as 0, so it still takes part in the axis
                                // range and gets a column.
                                dataList_Value.Add(dr.IsNull(dataValue) ? 0 : Convert.ToDouble(dr[dataValue]));

                            }
                        }
                    }

                }

                // The title is drawn before the chart. This keeps the guides group as the
                // document's last child when Draw_Chart reads it back.
                if (title_space.Value > 0)
                {
                    Draw_Title(nDoc, options, rTitle);
                }
                if (chart_space.Value > 0)
                {
                    Draw_Chart(nDoc, options, context, dataList_Labels, dataList_Value, listColour, rChart);
                }
            }

            return nDoc;

        }

        #endregion

        #region "Elements"

        /// <summary>
        /// Adds a "Title" group holding a single text element, but only when title.text is
        /// non-empty. The fill, font and size are read before that check.
        /// </summary>
        static void Draw_Title(SvgDocument doc, OptionSet options, RectangleF holder)
        {
            String dTitle = options.GetOptionalValue(OPTION_TITLE_TEXT, DEFAULT_OPTION_TITLE_TEXT);
            String dTitlePosX = options.GetOptionalValue(OPTION_TITLE_POSITION_X, DEFAULT_OPTION_TITLE_POSITION_X);
            Single dTitleFontSize = StringExtensions.ToFloat(options.GetOptionalValue(OPTION_TITLE_FONT_SIZE, DEFAULT_OPTION_TITLE_FONT_SIZE));
            SvgColourServer dTitleFill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_TITLE_FILL, DEFAULT_OPTION_TITLE_FILL)));
            Font dTitleFont = new Font(options.GetOptionalValue(OPTION_TITLE_FONT, DEFAULT_OPTION_TITLE_FONT), dTitleFontSize);

            // An empty title adds nothing, not even the empty group.
            if (!String.IsNullOrEmpty(dTitle))
            {

                //Create a new group
                SvgGroup gTitle = new SvgGroup { ID = "Title" };

                //Create a label for the group
                SvgText oTitle = new SvgText { FontSize = dTitleFontSize, Text = dTitle };
                // "center" places the text at half the band width, anchored in the middle. "left"
                // places it at 0, anchored at the start. Any other value places it at the band's
                // right edge, anchored at the end.
                oTitle.X = dTitlePosX == "center" ? holder.Width / 2f : dTitlePosX == "left" ? 0f : holder.Width;
                oTitle.TextAnchor = dTitlePosX == "center" ? SvgTextAnchor.Middle : dTitlePosX == "left" ? SvgTextAnchor.Start : SvgTextAnchor.End;
                // The text baseline sits at the vertical middle of the title band.
                oTitle.Y = holder.Y + holder.Height / 2;
                oTitle.Fill = dTitleFill;
                oTitle.FontFamily = dTitleFont;

                gTitle.Children.Add(oTitle);
                doc.Children.Add(gTitle);
            }
        }
        
        /// <summary>
        /// Draws the guides and their Y labels, then the columns and X labels. The baseline,
        /// GuideY, is read back as the EndY of the last line in the last document child, which is
        /// the bottom guide Draw_Guides has just added. Any element appended between the two calls
        /// would break that cast.
        /// </summary>
        static void Draw_Chart(SvgDocument doc, OptionSet options, Context context, List<String> LList, List<double> VList, List<SvgColourServer> CList, RectangleF holder)
        {
            // Starts at the opposite extremes, so that the first value sets both the minimum and
            // the maximum.
            double max = double.MinValue;
            double min = double.MaxValue;
            foreach (double lValue in VList)
            {
                //Obtains the max value in the list
                if (max < lValue)
                    max = lValue;

                //Obtains the min value in the list
                if (min > lValue)
                    min = lValue;
            }

            //With no values the axis starts at zero
            if (VList.Count == 0)
                max = min = 0;

            //Draw the Guides
            Draw_Guides(doc, max, min, options, context, holder);

            //Obtains where the guides ended
            float GuideY = (float)((SvgLine)((SvgGroup)doc.Children.Last()).Children.Last()).EndY;

            //Draw the columns
            Draw_Columns(doc, options, context, VList, LList, CList, GuideY, holder);

        }

        #endregion

        #region "Secundary Elements"

        /// <summary>
        /// Widens the value range to multiples of 10 and splits it into ten equal steps. It first
        /// adds the Y labels as an "Axis_Y" group and then adds one horizontal line per label as a
        /// "Guides" group. Guides span the middle 80% of the band height, leaving 10% above and 10%
        /// below.
        /// </summary>
        static void Draw_Guides(SvgDocument document, double MaxValue, double MinValue, OptionSet options, Context context, RectangleF holder)
        {
            //Obtains the font size for the Axis of the Y
            Single fAxis_Font_Size = StringExtensions.ToFloat(options.GetOptionalValue(OPTION_LABEL_AXIS_Y_FONT_SIZE, DEFAULT_OPTION_LABEL_AXIS_Y_FONT_SIZE));

            // An empty string is passed as the missing value, so the parse falls back to the
            // default opacity. Parsing uses the context's culture, so the context must not be null
            // here.
            String dFillOpacity = options.GetOptionalValue(OPTION_GUIDES_FILL_OPACITY, String.Empty);
            float opacity = (float)StringExtensions.ParseOptionalValue_Double(dFillOpacity, DEFAULT_OPTION_GUIDES_FILL_OPACITY, context.Lang.Culture);

            SvgColourServer dStroke = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_GUIDES_FILL, DEFAULT_OPTION_GUIDES_FILL)));

            //Create a new group
            SvgGroup gGuides = new SvgGroup { ID = "Guides" };

            // Rounds outward to whole numbers before snapping to tens.
            double AxisMax = Math.Ceiling(MaxValue);
            double AxisMin = Math.Floor(MinValue);

            //locks on possible guystyle values
            do
            {
                // Steps each bound outward one unit at a time until both are multiples of 10. For
                // example, a maximum of 47.3 becomes 48 and then 50, and a minimum of -3 becomes
                // -10, because C# % keeps the sign and -3 % 10 is -3.
                if (AxisMin % 10 != 0) AxisMin--;
                if (AxisMax % 10 != 0) AxisMax++;
            } while (AxisMin % 10 != 0 || AxisMax % 10 != 0);

            // An empty range, such as all values 0, becomes 0 to 10, so the step below is never 0.
            if (AxisMax == AxisMin)
                AxisMax += 10;

            // The top guide is placed 10% of the band height below the band's top.
            float YSpace = holder.Y + holder.Height * 0.1f;

            // There are ten gaps over 80% of the height. A 300-high band gives gaps of 24.
            float SpaceBetweenGuides = (holder.Height - (holder.Height * 0.2f)) / 10;

            //Draw the axis label on the left
            Draw_AxisLabelY(document, options, YSpace, (AxisMax - AxisMin) / 10, SpaceBetweenGuides, AxisMax, AxisMin);

            //Obtains the width of the Biggest label in the left
            float Right_Axis_Labels = ((SvgText)((SvgGroup)document.Children.Last()).Children.Last()).Bounds.Right + fAxis_Font_Size / 2f;

            //Create the lines that will be used to guide the chart and put them in the svg
            for (double x = AxisMax; x >= AxisMin; x -= (AxisMax - AxisMin) / 10)
            {

                // The range is a multiple of 10, so the step is a whole number, and the loop gives
                // the same 11 values as the labels loop: 50, 45, …, 0 for a 0 to 50 range. Each
                // line runs from just right of the Y labels to 99% of the band width. It is raised
                // by half the font size so it lines up with the middle of its label rather than
                // its baseline.
                SvgLine uGuideLine = new SvgLine
                {
                    Stroke = dStroke,
                    StrokeOpacity = opacity,
                    StartX = Right_Axis_Labels,
                    StartY = YSpace - fAxis_Font_Size / 2f,
                    EndX = holder.Width * 0.99f,
                    EndY = YSpace - fAxis_Font_Size / 2f
                };
                // Lines are spaced exactly like the labels, so guide i lines up with label i.
                YSpace += SpaceBetweenGuides;
                gGuides.Children.Add(uGuideLine);
            }


            // The Guides group must be the document's last child when this returns, because
            // Draw_Chart reads the baseline from it.
            document.Children.Add(gGuides);
        }

        /// <summary>
        /// Adds an "Axis_X" group with one centred label under each column. The label x is read
        /// from the bounds of column x in gCols, so gCols must already hold at least as many
        /// columns as there are labels.
        /// </summary>
        static void Draw_AxisLabelX(SvgDocument doc, OptionSet options, List<String> AList, float y, SvgGroup gCols)
        {
            Single dFont_Size = StringExtensions.ToFloat(options.GetOptionalValue(OPTION_LABEL_AXIS_X_FONT_SIZE, DEFAULT_OPTION_LABEL_AXIS_X_FONT_SIZE));
            Font dFont = new Font(options.GetOptionalValue(OPTION_LABEL_AXIS_X_FONT, DEFAULT_OPTION_LABEL_AXIS_X_FONT), dFont_Size);

            SvgColourServer dFill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LABEL_AXIS_X_FILL, DEFAULT_OPTION_LABEL_AXIS_X_FILL)));

            //Create a new group
            SvgGroup gAxis_X = new SvgGroup { ID = "Axis_X" };

            // The label index pairs with the column index. That is why the IDs "a.x.text-legend"
            // and "a.x.graph" share the same x.
            for (int x = 0; x < AList.Count; x++)
            {
                //Calculates the Middle Spot of the Bar
                float midBar = (gCols.Children[x] as SvgVisualElement).Bounds.Left + (gCols.Children[x] as SvgVisualElement).Bounds.Width / 2f;

                // All labels share the same baseline y, which the caller sets at 1.5 font sizes
                // below the bottom guide.
                SvgText oAxisLabel = new SvgText();
                oAxisLabel.Text = AList[x];
                oAxisLabel.Y = y;
                oAxisLabel.FontSize = dFont_Size;
                oAxisLabel.FontFamily = dFont;
                oAxisLabel.Fill = dFill;
                oAxisLabel.X = midBar;
                oAxisLabel.Class = "showInOut";
                oAxisLabel.ID = "a." + x + ".text-legend";
                oAxisLabel.TextAnchor = SvgTextAnchor.Middle;
                gAxis_X.Children.Add(oAxisLabel);

            }
            // This group is added before the Columns group, so the columns come later in document
            // order.
            doc.Children.Add(gAxis_X);

        }

        /// <summary>
        /// Writes one right-aligned label per step, from max down to min, with each label IncY
        /// further down than the last. Draw_Guides and Draw_Columns both rely on the labels being
        /// in this top-to-bottom order.
        /// </summary>
        static void Draw_AxisLabelY(SvgDocument doc, OptionSet options, float InitY, double IncLabel, float IncY, double max, double min)
        {
            Single dFont_Size = StringExtensions.ToFloat(options.GetOptionalValue(OPTION_LABEL_AXIS_Y_FONT_SIZE, DEFAULT_OPTION_LABEL_AXIS_Y_FONT_SIZE));
            Font dFont = new Font(options.GetOptionalValue(OPTION_LABEL_AXIS_Y_FONT, DEFAULT_OPTION_LABEL_AXIS_Y_FONT), dFont_Size);

            SvgColourServer dFill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LABEL_AXIS_Y_FILL, DEFAULT_OPTION_LABEL_AXIS_Y_FILL)));

            //Create a new group
            SvgGroup gAxis_Y = new SvgGroup { ID = "Axis_Y" };

            //Creates the guides labels
            for (double x = max; x >= min; x = x - IncLabel)
            {

                SvgText oAxisLabel = new SvgText();
                oAxisLabel.Text = x.ToString();
                oAxisLabel.Y = InitY;
                oAxisLabel.FontSize = dFont_Size;
                oAxisLabel.FontFamily = dFont;
                oAxisLabel.Fill = dFill;

                //if there no childs in the axis it will be the spot to be put in witch it will align the others
                oAxisLabel.X = (gAxis_Y.HasChildren()) ? (gAxis_Y.Children.Last() as SvgText).X.Value : oAxisLabel.Bounds.Width + dFont_Size / 2f;

                // The first label's X is its own width plus half the font size, and every later
                // label reuses that X. Anchored at the end, all labels share one right edge.
                oAxisLabel.TextAnchor = SvgTextAnchor.End;

                gAxis_Y.Children.Add(oAxisLabel);
                InitY += IncY;
            }

            doc.Children.Add(gAxis_Y);
        }

        /// <summary>
        /// Adds the "Columns" group with one rectangle per value, then the X labels. It places each
        /// column by interpolating its value between the Y labels. The guide gap, diffGauge, is the
        /// Y distance between the first two labels. The plot area starts half a font size right of
        /// the first label. The free width is split into VList.Count + 1 gaps, so with a width of
        /// 500, a start of 40, column widths of 50 and three values, each gap is (500 - 40 - 150) /
        /// 4 = 77.5.
        /// </summary>
        static void Draw_Columns(SvgDocument doc, OptionSet options, Context context, List<double> VList, List<String> AList, List<SvgColourServer> CList, float GuideY, RectangleF holder)
        {
            //Get information from all parameters

            Single dFont_Size = StringExtensions.ToFloat(options.GetOptionalValue(OPTION_LABEL_AXIS_Y_FONT_SIZE, DEFAULT_OPTION_LABEL_AXIS_Y_FONT_SIZE));

            // Empty strings make each parse below fall back to its DEFAULT_ value.
            String dFill_Opacity = options.GetOptionalValue(OPTION_COLUMN_FILL_OPACITY, String.Empty);
            String dStroke_Opacity = options.GetOptionalValue(OPTION_COLUMN_STROKE_FILL_OPACITY, String.Empty);
            String dStroke_Width = options.GetOptionalValue(OPTION_COLUMN_STROKE_WIDTH, String.Empty);

            float fill_Opacity = (float)StringExtensions.ParseOptionalValue_Double(dFill_Opacity, DEFAULT_OPTION_COLUMN_FILL_OPACITY, context.Lang.Culture);
            float stroke_Opacity = (float)StringExtensions.ParseOptionalValue_Double(dStroke_Opacity, DEFAULT_OPTION_COLUMN_STROKE_FILL_OPACITY, context.Lang.Culture);
            float stroke_Width = (float)StringExtensions.ParseOptionalValue_Double(dStroke_Width, DEFAULT_OPTION_COLUMN_STROKE_WIDTH, context.Lang.Culture);

            SvgColourServer dColumnStroke = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_COLUMN_STROKE_FILL, DEFAULT_OPTION_COLUMN_STROKE_FILL)));

            Percentage dColumnSpace = StringExtensions.ParseRequiredValue_Percentage(options.GetOptionalValue(OPTION_COLUMN_WIDTH, DEFAULT_OPTION_COLUMN_WIDTH));

            // The column width is a share of the full band width, not of the plot area.
            float columnwidth = (float)(holder.Width * dColumnSpace.Value);

            // Animation is on unless animation.support parses as false.
            Boolean doAnimation = StringExtensions.ParseRequiredValue_Bool(options.GetOptionalValue(OPTION_ANIMATION_SUPPORT, DEFAULT_OPTION_ANIMATION_SUPPORT));

            //Create a new group
            SvgGroup gColumns = new SvgGroup { ID = "Columns" };

            // Finds the Y-axis group by its ID. If several match, the last one in the document
            // wins.
            SvgGroup gAxis = new SvgGroup();
            foreach (SvgElement group in doc.Children)
            {
                if (group.ID != null && group.ID.Equals("Axis_Y"))
                {
                    gAxis = group as SvgGroup;
                }
            }


            //Value in Y that the column will be relative
            float Init_Y = 0;

            //difference betwen two numbers in the gauge
            float diffGauge = (float)(Convert.ToDouble((float)(((SvgText)gAxis.Children[1]).Y)) -
            Convert.ToDouble((float)(((SvgText)gAxis.Children[0]).Y)));

            //Gets the Spot where the Gauge ended in the X-Space
            float EndOfGauge = ((SvgVisualElement)gAxis.Children[0]).Bounds.Right + dFont_Size / 2f;

            //The space betwen two columns
            float diffCol = (float)(holder.Width - EndOfGauge - columnwidth * VList.Count) / (VList.Count + 1);

            // The first column starts half a gap after the plot area begins, and each later column
            // starts one gap after the right edge of the one before it.
            for (int x = 0; x < VList.Count; x++)
            {
                //Defining the column
                SvgRectangle uColumn = new SvgRectangle
                {
                    Fill = CList[x],
                    FillOpacity = fill_Opacity,
                    Stroke = dColumnStroke,
                    StrokeOpacity = stroke_Opacity,
                    StrokeWidth = stroke_Width,
                    ID = "a." + x + ".graph",
                    Class = "tooltip",
                    Title = Convert.ToString(VList[x])
                };

                //Finding the place of the column in the gauge
                for (int y = 0; y < gAxis.Children.Count; y++)
                {
                    // Scans the labels from top to bottom, skipping the first one, because
                    // interpolation needs a label above.
                    SvgText aux = gAxis.Children[y] as SvgText;
                    // The first label whose value is at or below the column value marks the guide
                    // just beneath the column's top. Values are never below AxisMin, so the bottom
                    // label always matches.
                    if (y > 0 && VList[x] >= Convert.ToDouble(aux.Text))
                    {
                        // Moves up from that guide by the column value's share of the gap to the
                        // label above. For example, with labels 50 and 45 and a value of 47, the
                        // top sits two fifths of diffGauge above the 45 guide. The half-font
                        // offset matches the way guides are raised from their labels.
                        Init_Y = (float)aux.Y - (dFont_Size / 2f) - (float)((VList[x] - Convert.ToDouble(aux.Text)) * diffGauge / (Convert.ToDouble((gAxis.Children[y - 1] as SvgText).Text) - Convert.ToDouble(aux.Text)));
                        break;
                    }
                }
                

                //Define the coords in the X-space
                uColumn.X = gColumns.HasChildren() ?
                    ((SvgVisualElement)gColumns.Children.Last()).Bounds.Right + diffCol :
                    EndOfGauge + diffCol / 2;

                // Init_Y is shared across iterations, but it is always set by the scan above
                // before it is used here.
                uColumn.Y = Init_Y;
                // Columns grow from the bottom guide, which is the axis minimum, not zero. A
                // column at the minimum has height 0.
                uColumn.Height = GuideY - Init_Y;
                uColumn.Width = columnwidth;

                // All three animations start at 0s, last one second and use freeze, so the final
                // values stay after they finish.
                if (doAnimation)
                {
                    // The column starts fully transparent, so it does not appear at full size
                    // before the animation starts.
                    uColumn.Opacity = 0;

                    //Defining the animation
                    SvgAnimate uAnimation = new SvgAnimate
                    {
                        AttributeName = "opacity",
                        AttributeType = "XML",
                        Begin = "0s", 
                        Duration = "1s", 
                        From = 0, 
                        To = 1, 
                        Fill = "freeze"
                    };

                    // The y animation runs from the baseline to the column's top, so together with
                    // the height animation the column seems to rise from the baseline.
                    uColumn.Children.Add(uAnimation);

                    //Defining the animation
                    uAnimation = new SvgAnimate
                    {
                        AttributeName = "y",
                        AttributeType = "XML",
                        Begin = "0s",
                        Duration = "1s",
                        From = GuideY,
                        To = uColumn.Y,
                        Fill = "freeze"
                    };

                    // The height grows from 0 to its full value over the same second, so the
                    // bottom edge stays on the baseline throughout.
                    uColumn.Children.Add(uAnimation);

                    //Defining the animation
                    uAnimation = new SvgAnimate
                    {
                        AttributeName = "height",
                        AttributeType = "XML",
                        Begin = "0s",
                        Duration = "1s",
                        From = 0,
                        To = uColumn.Height,
                        Fill = "freeze"
                    };

                    // The columns must already be in the group when Draw_AxisLabelX runs next,
                    // because it reads their bounds to centre the labels.
                    uColumn.Children.Add(uAnimation);
                }
                //Put the Column in the group
                gColumns.Children.Add(uColumn);

                
            }



            //Setup the axis labels for each column
            Draw_AxisLabelX(doc, options, AList, GuideY + dFont_Size + dFont_Size / 2, gColumns);

            //put the group
            doc.Children.Add(gColumns);
        }
        #endregion

    }

}
