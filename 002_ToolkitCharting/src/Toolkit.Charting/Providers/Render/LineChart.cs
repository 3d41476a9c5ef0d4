/*
 * Renders a DataTable as an SVG line chart: one column supplies the X-axis labels and every other
 * column becomes a series of numeric points. __GenerateChart reads layout options and assigns one
 * colour per series. It splits the canvas vertically into a title band and a chart band, with a
 * legend strip to the right of the chart, and copies the rows into per-series value lists. Drawing
 * then runs title, Y labels, X labels, guide lines, series lines with markers, then legends. Later
 * steps read geometry back from elements earlier steps added (the last Y label's bounds, the
 * lowest guide line, the Axis_X and Axis_Y groups found by ID), so this drawing order must be
 * kept.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using Toolkit.Charting.Engines;
using Toolkit.Charting.Model;
using Toolkit.Core;
using Toolkit.Core.CodeGen;
using Toolkit.Core.DataTypes;
using Toolkit.Core.Extensions;
using Toolkit.Drawing.SVG.DOM;
using Toolkit.Drawing.SVG.DOM.Basic_Shapes;
using Toolkit.Drawing.SVG.DOM.DataTypes;
using Toolkit.Drawing.SVG.DOM.Document_Structure;
using Toolkit.Drawing.SVG.DOM.Pathing;
using Toolkit.Drawing.SVG.DOM.Text;

namespace Toolkit.Charting.Providers.Render
{
    /// <summary>
    /// SVG line chart provider whose settings come from an OptionSet through the string keys below,
    /// each falling back to its matching default when the option is absent.
    /// </summary>
    public class LineChart : AChartSVGRenderProvider
    {

        #region Статические параметры

        /// <summary>
        /// Defaults used when an option is missing. The layout defaults of "0%" give zero-size
        /// bands, so the title and the chart are drawn only when layout.title and layout.chart are
        /// set above zero.
        /// </summary>
        private static string DEFAULT_OPTION_LAYOUT_PLACEHOLDERS = "false";
        private static string DEFAULT_OPTION_LAYOUT_TITLE = "0%";
        private static string DEFAULT_OPTION_LAYOUT_CHART = "0%";
        private static string DEFAULT_OPTION_LAYOUT_LEGENDS_WIDTH = "0%";
        private static string DEFAULT_OPTION_LAYOUT_CHART_WIDTH = "0%";
        private static string DEFAULT_OPTION_TITLE_TEXT = string.Empty;
        private static string DEFAULT_OPTION_TITLE_FILL = "Black";
        private static string DEFAULT_OPTION_TITLE_POSITION_X = "center"; //left,center,right
        private static string DEFAULT_OPTION_TITLE_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_TITLE_FONT_SIZE = "16";
        private static string DEFAULT_OPTION_GUIDES_FILL = "LightGray";
        private static double DEFAULT_OPTION_GUIDES_FILL_OPACITY = 0.7;
        private static string DEFAULT_OPTION_LABEL_AXIS_FILL = "Black";
        private static string DEFAULT_OPTION_LABEL_AXIS_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_LABEL_AXIS_FONT_SIZE = "12";
        private static string DEFAULT_OPTION_LABEL_LEGENDS_FILL = "Black";
        private static string DEFAULT_OPTION_LABEL_LEGENDS_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_LABEL_LEGENDS_FONT_SIZE = "12";
        private static double DEFAULT_OPTION_LINE_FILL_OPACITY = 0.7;
        private static double DEFAULT_OPTION_LINE_WIDTH=1.0;
        private static string DEFAULT_OPTION_ANIMATION_SUPPORT = "true"; //true,false

        /// <summary>
        /// Option keys looked up in the chart's OptionSet and advertised by GetAvailableOptions.
        /// </summary>
        private static string OPTION_LAYOUT_PLACEHOLDERS = "layout.placeholders";
        private static string OPTION_LAYOUT_TITLE="layout.title";
        private static string OPTION_LAYOUT_CHART="layout.chart";
        private static string OPTION_LAYOUT_LEGENDS_WIDTH="layout.legends.width";
        private static string OPTION_LAYOUT_CHART_WIDTH="layout.chart.width";
        private static string OPTION_AXIS_COLUMN_NAME = "axis.column.name";
        private static string OPTION_TITLE_TEXT = "title.text";
        private static string OPTION_TITLE_FILL="title.fill";
        private static string OPTION_TITLE_POSITION_X="title.position.x";
        private static string OPTION_TITLE_FONT="title.font";
        private static string OPTION_TITLE_FONT_SIZE="title.font.size";
        private static string OPTION_GUIDES_FILL="guides.fill";
        private static string OPTION_GUIDES_FILL_OPACITY="guides.fill.opacity";
        private static string OPTION_LABEL_AXIS_FILL="label.axis.fill";
        private static string OPTION_LABEL_AXIS_FONT="label.axis.font";
        private static string OPTION_LABEL_AXIS_FONT_SIZE="label.axis.font.size";
        private static string OPTION_LABEL_LEGENDS_FILL="label.legends.fill";
        private static string OPTION_LABEL_LEGENDS_FONT="label.legends.font";
        private static string OPTION_LABEL_LEGENDS_FONT_SIZE="label.legends.font.size";
        /// <summary>
        /// Used as a prefix: the series index is appended, so the first series' colour is read from
        /// "line.fill.data0" and the second from "line.fill.data1".
        /// </summary>
        private static string OPTION_LINE_FILL="line.fill.data";
        private static string OPTION_LINE_FILL_OPACITY="line.fill.opacity";
        private static string OPTION_LINE_WIDTH="line.width";
        private static string OPTION_ANIMATION_SUPPORT="animation.support";

        /// <summary>
        /// Shared converter that turns colour strings from options into System.Drawing.Color values
        /// for SvgColourServer.
        /// </summary>
        private static SvgColourConverter ColourConvert = new SvgColourConverter();

        #endregion
        #region Инициализация и запись их.

        /// <summary>
        /// Extends the base provider's option list with every key this renderer reads, so callers
        /// can discover them; the order of additions has no effect on rendering.
        /// </summary>
        public override IList<Option> GetAvailableOptions()
        {
            IList<Option> items = base.GetAvailableOptions();

            items.Add(new Option(OPTION_LAYOUT_CHART));
            items.Add(new Option(OPTION_LAYOUT_PLACEHOLDERS));
            items.Add(new Option(OPTION_LAYOUT_TITLE));
            items.Add(new Option(OPTION_LAYOUT_LEGENDS_WIDTH));
            items.Add(new Option(OPTION_LAYOUT_CHART_WIDTH));
            items.Add(new Option(OPTION_AXIS_COLUMN_NAME));
            items.Add(new Option(OPTION_TITLE_TEXT));
            items.Add(new Option(OPTION_TITLE_POSITION_X));
            items.Add(new Option(OPTION_TITLE_FILL));
            items.Add(new Option(OPTION_TITLE_FONT));
            items.Add(new Option(OPTION_TITLE_FONT_SIZE));
            items.Add(new Option(OPTION_GUIDES_FILL));
            items.Add(new Option(OPTION_GUIDES_FILL_OPACITY));
            items.Add(new Option(OPTION_LABEL_AXIS_FILL));
            items.Add(new Option(OPTION_LABEL_AXIS_FONT));
            items.Add(new Option(OPTION_LABEL_AXIS_FONT_SIZE));
            items.Add(new Option(OPTION_LABEL_LEGENDS_FILL));
            items.Add(new Option(OPTION_LABEL_LEGENDS_FONT));
            items.Add(new Option(OPTION_LABEL_LEGENDS_FONT_SIZE));
            items.Add(new Option(OPTION_LINE_FILL));
            items.Add(new Option(OPTION_LINE_FILL_OPACITY));
            items.Add(new Option(OPTION_LINE_WIDTH));
            items.Add(new Option(OPTION_ANIMATION_SUPPORT));

            return items;
        }

        /// <summary>
        /// Only the chart's option set and the render width and height are used; all drawing
        /// happens in __GenerateChart.
        /// </summary>
        public override SvgDocument GenerateSVGChart(Chart chart, object data, RenderOptions render, Context context)
        {
            return __GenerateChart(chart.Options, data, render.Width, render.Height, context);
        }
        /// <summary>
        /// Returns null when data is null or not a DataTable. Otherwise it returns a document of
        /// width by height whose viewBox matches, so SVG coordinates equal output units.
        /// </summary>
        public SvgDocument __GenerateChart(OptionSet options, object data, int width, int height, Context context = null)
        {
            SvgDocument doc = null;

            if (data != null && data is DataTable)
            {
                Random rnd = new Random();
                DataTable dt = data as DataTable;
                List<SvgColourServer> CList = new List<SvgColourServer>();
                Percentage usedLayoutTitle = options.GetOptionalValue(OPTION_LAYOUT_TITLE, DEFAULT_OPTION_LAYOUT_TITLE).ParseRequiredValue_Percentage();
                Percentage usedLayoutChart = options.GetOptionalValue(OPTION_LAYOUT_CHART, DEFAULT_OPTION_LAYOUT_CHART).ParseRequiredValue_Percentage();
                Percentage usedLayoutLegends = options.GetOptionalValue(OPTION_LAYOUT_LEGENDS_WIDTH, DEFAULT_OPTION_LAYOUT_LEGENDS_WIDTH).ParseRequiredValue_Percentage();
                Percentage usedLayoutChartWidth = options.GetOptionalValue(OPTION_LAYOUT_CHART_WIDTH, DEFAULT_OPTION_LAYOUT_CHART_WIDTH).ParseRequiredValue_Percentage();
                bool usedLayoutPlaceHolders = options.GetOptionalValue(OPTION_LAYOUT_PLACEHOLDERS, DEFAULT_OPTION_LAYOUT_PLACEHOLDERS).ParseRequiredValue_Bool();
                // The axis column defaults to the first column's name, so the table needs at least
                // one column.
                string usedAxisColumnName = options.GetOptionalValue(OPTION_AXIS_COLUMN_NAME, dt.Columns[0].ColumnName);
                int curCol = 0;

                // Builds one colour per non-axis column in column order, so CList[n] pairs with
                // the nth entry of LList and VList. A configured option wins; otherwise a random
                // RGB colour is formatted as a hex string, so unconfigured charts change colour on
                // every render.
                foreach (DataColumn dc in dt.Columns)
                {
                    if (!dc.ColumnName.Equals(usedAxisColumnName))
                    {
                        System.Drawing.Color color = (System.Drawing.Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LINE_FILL + CList.Count, "#" + System.Drawing.Color.FromArgb(rnd.Next(0, 255), rnd.Next(0, 255), rnd.Next(0, 255)).Name));
                        CList.Add(new SvgColourServer(color));
                    }
                    curCol++;
                }
                if (true)
                {
                    doc = new SvgDocument();
                    doc.ElementName = "svg";
                    doc.Height = height;
                    doc.Width = width;
                    doc.ViewBox = new SvgViewBox(0, 0, width, height);
                    // Bands stack downward from offsetY, title first and then the chart band. The
                    // parsed Percentage value multiplies the height directly: with height 400, a
                    // title value of 0.1 and a chart value of 0.8, the title covers 0..40 and the
                    // chart 40..360. The title spans the full width.
                    RectangleF TitleHolder = new RectangleF(0, 0, width, 0);
                    RectangleF ChartHolder = new RectangleF();
                    RectangleF LegendsHolder = new RectangleF();
                    float offsetY = 0;

                    if (usedLayoutTitle.Value > 0)
                    {
                        TitleHolder.Height = (float)(height * usedLayoutTitle.Value);
                        TitleHolder.Y = offsetY;
                        offsetY += TitleHolder.Height;
                    }
                    // The chart band takes its chart.width share from the left edge. The legend
                    // band starts at the chart's right edge with the same Y and height, and is
                    // sized only here, so it stays empty when the chart band is disabled.
                    if (usedLayoutChart.Value > 0)
                    {
                        ChartHolder.Width = (float)(width * usedLayoutChartWidth.Value);
                        ChartHolder.Height = (float)(height * usedLayoutChart.Value);
                        ChartHolder.Y = offsetY;
                        LegendsHolder.X = ChartHolder.Width;
                        LegendsHolder.Y = ChartHolder.Y;
                        LegendsHolder.Height = ChartHolder.Height;
                        LegendsHolder.Width = (float)(width * usedLayoutLegends.Value);
                        offsetY += ChartHolder.Height;
                    }
                    // When layout.placeholders is true, all three band rectangles are drawn
                    // through Primitives, including any that have zero size.
                    if (usedLayoutPlaceHolders)
                    {
                        Primitives.AddPlaceHolder(doc, TitleHolder);
                        Primitives.AddPlaceHolder(doc, ChartHolder);
                        Primitives.AddPlaceHolder(doc, LegendsHolder);
                    }

                    List<string> LList = new List<string>();
                    List<string> AList = new List<string>();
                    // One value list per non-axis column. The length Columns.Count - 1 assumes
                    // exactly one column matches the axis name.
                    List<double>[] VList = Enumerable.Range(0, dt.Columns.Count - 1).Select(c => new List<double>()).ToArray();

                    foreach (DataColumn dc in dt.Columns)
                    {
                        if (!dc.ColumnName.Equals(usedAxisColumnName))
                            LList.Add(dc.ColumnName);
                    }
                    foreach (DataRow dr in dt.Rows)
                    {
                        curCol = 0;

                        foreach (DataColumn dc in dt.Columns)
                        {
                            if (dc.ColumnName.Equals(usedAxisColumnName))
                            {
                                string text = dr[usedAxisColumnName].ToString();
                                // Double quotes are stripped from axis labels. Draw_Lines later
                                // matches points to X labels by comparing against this stripped
                                // text.
                                text = text.Replace("\"", "");
                                AList.Add(text);
                            }
                            else
                            {
                                if (VList[curCol] == null)
                                    VList[curCol] = new List<double>();
                                VList[curCol].Add(dr.IsNull(LList[curCol]) ? 0 : Convert.ToDouble(dr[LList[curCol]]));
                                curCol++;
                            }
                        }
                    }

                    // The title and the chart are drawn only when their bands have positive
                    // height; the legends are drawn together with the chart.
                    if (usedLayoutTitle.Value > 0)
                    {
                        Draw_Title(doc, options, TitleHolder);
                    }
                    if (usedLayoutChart.Value > 0)
                    {
                        Draw_Chart(doc, LList, VList, AList, CList, options, context, ChartHolder);
                        Draw_Legends(doc, options, context, LList, CList, LegendsHolder);
                    }
                }
            }

            return doc;
        }

        /// <summary>
        /// Draws the title centred vertically in its band. A title.position.x of "center" places it
        /// at half the band width with a middle anchor and "left" places it at 0 with a start
        /// anchor. Any other value places it at the band's right edge with an end anchor. Nothing
        /// is added for an empty title, though the options are still parsed.
        /// </summary>
        private static void Draw_Title(SvgDocument doc, OptionSet options, RectangleF holder)
        {
            string usedTitle = options.GetOptionalValue(OPTION_TITLE_TEXT, DEFAULT_OPTION_TITLE_TEXT);
            string usedTitlePositionX= options.GetOptionalValue(OPTION_TITLE_POSITION_X, DEFAULT_OPTION_TITLE_POSITION_X);
            float usedTitleFontSize= options.GetOptionalValue(OPTION_TITLE_FONT_SIZE, DEFAULT_OPTION_TITLE_FONT_SIZE).ToFloat();
            SvgColourServer usedTitleFill= new SvgColourServer((System.Drawing.Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_TITLE_FILL, DEFAULT_OPTION_TITLE_FILL)));
            System.Drawing.Font usedTitleFont = new System.Drawing.Font(options.GetOptionalValue(OPTION_TITLE_FONT, DEFAULT_OPTION_TITLE_FONT), usedTitleFontSize);

            if (!string.IsNullOrEmpty(usedTitle))
            {
                SvgGroup TitleGroup = new SvgGroup();
                TitleGroup.ID = "Title";
                SvgText TitleText = new SvgText();
                TitleText.FontSize = usedTitleFontSize;
                TitleText.Text = usedTitle;
                TitleText.X = usedTitlePositionX == "center" ? holder.Width / 2 : usedTitlePositionX == "left" ? 0 : holder.Width;
                TitleText.TextAnchor = usedTitlePositionX == "center" ? SvgTextAnchor.Middle : usedTitlePositionX == "left" ? SvgTextAnchor.Start : SvgTextAnchor.End;
                TitleText.Y = holder.Y + holder.Height / 2;
                TitleText.Fill = usedTitleFill;
                TitleText.FontFamily = usedTitleFont;

                TitleGroup.Children.Add(TitleText);
                doc.Children.Add(TitleGroup);
            }
        }
        /// <summary>
        /// Finds the smallest and largest values across all series. Guides go first because they
        /// also add both axis label groups, which Draw_Lines locates in the document by ID.
        /// </summary>
        private static void Draw_Chart(SvgDocument document, List<string> LList, List<double>[] VList, List<string> AList, List<SvgColourServer> CList, OptionSet options, Context context, RectangleF holder)
        {
            double MaxValue = double.MinValue;
            double MinValue = double.MaxValue;

            foreach (List<double> list in VList)
            {
                foreach (double curVal in list)
                {
                    if (MaxValue < curVal)
                        MaxValue = curVal;
                    if (MinValue > curVal)
                        MinValue = curVal;
                }
            }

            // With no rows the extremes would stay at double.MinValue and double.MaxValue.
            // Resetting both to 0 gives a 0..10 axis after Draw_Guides widens the range.
            if (AList.Count == 0)
                MaxValue = MinValue = 0;

            Draw_Guides(document, MaxValue, MinValue, AList, options, context, holder);
            Draw_Lines(document, options, context, VList, AList, CList);
        }
        /// <summary>
        /// Builds the Y scale and the horizontal guide lines, then places the X labels under the
        /// lowest guide.
        /// </summary>
        private static void Draw_Guides(SvgDocument document, double MaxValue, double MinValue, List<string> AList, OptionSet options, Context context, RectangleF holder)
        {
            float usedAxisFontSize = options.GetOptionalValue(OPTION_LABEL_AXIS_FONT_SIZE, DEFAULT_OPTION_LABEL_AXIS_FONT_SIZE).ToFloat();
            string str = options.GetOptionalValue(OPTION_GUIDES_FILL_OPACITY, string.Empty);
            // An empty option string makes ParseOptionalValue_Double fall back to the default of
            // 0.7; numbers are parsed with the context's culture, so context.Lang must be set.
            float usedGuidesFillOpacity = (float)str.ParseOptionalValue_Double(DEFAULT_OPTION_GUIDES_FILL_OPACITY, context.Lang.Culture);
            SvgColourServer usedGuidesFill = new SvgColourServer((System.Drawing.Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_GUIDES_FILL, DEFAULT_OPTION_GUIDES_FILL)));
            SvgGroup Division = new SvgGroup();
            Division.ID = "Guides";
            // The extremes are widened outward to multiples of 10. Example: min 3.5 and max 37.2
            // become 3 and 38, then step to 0 and 40. A min of -3 steps down to -10, because -3 %
            // 10 is -3 in C#.
            double max = Math.Ceiling(MaxValue);
            double min = Math.Floor(MinValue);

            while (true)
            {
                if (min % 10 != 0)
                    min--;
                if (max % 10 != 0)
                    max++;
                if (min % 10 == 0 && max % 10 == 0)
                    break;
            }

            // Equal bounds, such as every value being 20, would give a zero label step, so the
            // range is forced to at least 10.
            if (max == min)
                max += 10;

            // Ten equal steps fill the middle 80% of the band, leaving 10% at the top and bottom.
            // Example: a band at Y 40 with height 300 puts the first label at 70, steps by 24 and
            // ends at 310. The value step is (max - min) / 10, so a 0..40 range gives eleven
            // labels: 40, 36, ..., 0.
            float curY = holder.Y + holder.Height * 0.1f;
            float plusY = (holder.Height - holder.Height * 0.2f) / 10;
            Draw_AxisLabelY(document, options, curY, (max - min) / 10, plusY, max, min);

            // The last element in the document is the Axis_Y group, and its last child is the
            // lowest label. That label's right edge plus half a font size is where the guide lines
            // start, just right of the right-aligned labels.
            RectangleF size = ((document.Children.Last() as SvgGroup).Children.Last() as SvgText).Bounds;
            float startX = size.Right + usedAxisFontSize / 2;
            double curVal = max;

            // Adds one line per label value, placed half a font size above each label's Y so it
            // lines up with the text's middle, and running to holder.Width.
            while (curVal >= min)
            {
                SvgLine line = new SvgLine();
                line.Stroke = usedGuidesFill;
                line.StrokeOpacity = usedGuidesFillOpacity;
                line.StartX = startX;
                line.StartY = curY - usedAxisFontSize / 2;
                line.EndX = holder.Width;
                line.EndY = curY - usedAxisFontSize / 2;
                curY += plusY;

                Division.Children.Add(line);
                curVal -= (max - min) / 10;
            }

            // The last guide is the lowest (min) line. The X labels go 1.5 font sizes below it and
            // spread across its horizontal extent. Division is added after Axis_X, so the document
            // order is Axis_Y, Axis_X, Guides.
            size = (Division.Children.Last() as SvgLine).Bounds;
            curY = size.Y + usedAxisFontSize + usedAxisFontSize / 2;
            Draw_AxisLabelX(document, options, AList, size.Width, curY, size.X);
            document.Children.Add(Division);
        }
        /// <summary>
        /// Draws one legend row per series: a sample line, a dot and the series name, with rows 2
        /// font sizes apart. Example with font size 12: rows sit at Y+6, Y+30, Y+54. The sample
        /// line is 24 long and starts 6 right of holder.X, with the dot at its midpoint. The text
        /// starts 6 past the line end and 6 below the row. The dot radius is lineWidth + 1,
        /// matching the chart markers.
        /// </summary>
        private static void Draw_Legends(SvgDocument doc, OptionSet options, Context context, List<string> LList, List<SvgColourServer> CList, RectangleF holder)
        {
            float usedLabelLegendsFontSize = options.GetOptionalValue(OPTION_LABEL_LEGENDS_FONT_SIZE, DEFAULT_OPTION_LABEL_LEGENDS_FONT_SIZE).ToFloat();
            System.Drawing.Font usedLabelLegendsFont = new System.Drawing.Font(options.GetOptionalValue(OPTION_LABEL_LEGENDS_FONT, DEFAULT_OPTION_LABEL_LEGENDS_FONT), usedLabelLegendsFontSize);
            SvgColourServer usedLabelLegendsFill = new SvgColourServer((System.Drawing.Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LABEL_LEGENDS_FILL, DEFAULT_OPTION_LABEL_LEGENDS_FILL)));
            string str = options.GetOptionalValue(OPTION_LINE_WIDTH, string.Empty);
            float usedLineWidth = (float)(str.ParseOptionalValue_Double(DEFAULT_OPTION_LINE_WIDTH, context.Lang.Culture));
            str = options.GetOptionalValue(OPTION_LINE_FILL_OPACITY, string.Empty);
            float usedLineFillOpacity = (float)(str.ParseOptionalValue_Double(DEFAULT_OPTION_LINE_FILL_OPACITY, context.Lang.Culture));
            SvgGroup LegendsGroup = new SvgGroup();
            LegendsGroup.ID = "Legends";
            float curY = holder.Y + usedLabelLegendsFontSize / 2;

            for (int i = 0; i < LList.Count; i++)
            {
                SvgGroup curGroup = new SvgGroup();
                // These IDs share the index i with the "a.{i}.graph" group from Draw_Lines, so a
                // legend row and its series can be matched by id.
                curGroup.ID = "a." + i + ".mark-legend";
                curGroup.Class = "showInOut";

                SvgLine CurMarkLine = new SvgLine();
                CurMarkLine.Stroke = CList[i];
                CurMarkLine.StrokeOpacity = usedLineFillOpacity;
                CurMarkLine.StrokeWidth = usedLineWidth;
                CurMarkLine.StartX = holder.X + usedLabelLegendsFontSize / 2;
                CurMarkLine.StartY = curY;
                CurMarkLine.EndX = (float)CurMarkLine.StartX + 2 * usedLabelLegendsFontSize;
                CurMarkLine.EndY = curY;

                SvgCircle datapoint = new SvgCircle();
                datapoint.CenterX = (float)CurMarkLine.StartX + ((float)CurMarkLine.EndX - (float)CurMarkLine.StartX) / 2;
                datapoint.CenterY = curY;
                datapoint.Fill = CList[i];
                datapoint.FillOpacity = usedLineFillOpacity;
                datapoint.Radius = usedLineWidth + 1;

                curGroup.Children.Add(CurMarkLine);
                curGroup.Children.Add(datapoint);
                LegendsGroup.Children.Add(curGroup);

                SvgText CurLegend = new SvgText();
                CurLegend.Text = LList[i];
                CurLegend.Fill = usedLabelLegendsFill;
                CurLegend.FontFamily = usedLabelLegendsFont;
                CurLegend.FontSize = usedLabelLegendsFontSize;
                CurLegend.ID = "a."+i+".text-legend";
                CurLegend.Class = "showInOut";
                CurLegend.X = (float)CurMarkLine.EndX + usedLabelLegendsFontSize / 2;
                CurLegend.Y = curY + usedLabelLegendsFontSize / 2;

                LegendsGroup.Children.Add(CurLegend);

                curY += 2 * usedLabelLegendsFontSize;
            }

            doc.Children.Add(LegendsGroup);
        }

        /// <summary>
        /// Gives each label a slot of width/count. The first label ends at the centre of the first
        /// slot and each next one ends InitX further right; the end anchor makes the text finish at
        /// that X. Example: width 400, x 30 and four labels give label ends at 80, 180, 280 and
        /// 380.
        /// </summary>
        private static void Draw_AxisLabelX(SvgDocument doc, OptionSet options, List<string> AList, float width, float y, float x)
        {
            float usedLabelAxisFontSize = options.GetOptionalValue(OPTION_LABEL_AXIS_FONT_SIZE, DEFAULT_OPTION_LABEL_AXIS_FONT_SIZE).ToFloat();
            System.Drawing.Font usedLabelAxisFont = new System.Drawing.Font(options.GetOptionalValue(OPTION_LABEL_AXIS_FONT, DEFAULT_OPTION_LABEL_AXIS_FONT), usedLabelAxisFontSize);
            SvgColourServer usedLabelAxisFill = new SvgColourServer((System.Drawing.Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LABEL_AXIS_FILL, DEFAULT_OPTION_LABEL_AXIS_FILL)));
            SvgGroup AxisGroup = new SvgGroup();
            AxisGroup.ID = "Axis_X";

            float InitX = width / AList.Count;

            for (int i = 0; i < AList.Count; i++)
            {
                SvgText CurLabel = new SvgText();
                CurLabel.Text = AList[i];
                CurLabel.Y = y;
                CurLabel.FontSize = usedLabelAxisFontSize;
                CurLabel.FontFamily = usedLabelAxisFont;
                CurLabel.Fill = usedLabelAxisFill;
                CurLabel.X = AxisGroup.HasChildren() ? (AxisGroup.Children.Last() as SvgText).X.Value + InitX : x + InitX / 2;
                CurLabel.TextAnchor = SvgTextAnchor.End;

                AxisGroup.Children.Add(CurLabel);
            }

            doc.Children.Add(AxisGroup);
        }
        private static void Draw_AxisLabelY(SvgDocument doc, OptionSet options, float InitY, double IncLabel, float IncY, double max, double min)
        {
            float usedLabelAxisFontSize = options.GetOptionalValue(OPTION_LABEL_AXIS_FONT_SIZE, DEFAULT_OPTION_LABEL_AXIS_FONT_SIZE).ToFloat();
            System.Drawing.Font usedLabelAxisFont = new System.Drawing.Font(options.GetOptionalValue(OPTION_LABEL_AXIS_FONT, DEFAULT_OPTION_LABEL_AXIS_FONT), usedLabelAxisFontSize);
            SvgColourServer usedLabelAxisFill = new SvgColourServer((System.Drawing.Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LABEL_AXIS_FILL, DEFAULT_OPTION_LABEL_AXIS_FILL)));

            SvgGroup AxisGroup = new SvgGroup();
            AxisGroup.ID = "Axis_Y";

            for (double curY = max; curY >= min; curY -= IncLabel)
            {
                SvgText CurLabel = new SvgText();
                CurLabel.Text = curY.ToString();
                CurLabel.Y = InitY;
                CurLabel.FontSize = usedLabelAxisFontSize;
                CurLabel.FontFamily = usedLabelAxisFont;
                CurLabel.Fill = usedLabelAxisFill;
                CurLabel.X = AxisGroup.HasChildren() ? (AxisGroup.Children.Last() as SvgText).X.Value : CurLabel.Bounds.Width + usedLabelAxisFontSize / 2;
                CurLabel.TextAnchor = SvgTextAnchor.End;

                AxisGroup.Children.Add(CurLabel);
                InitY += IncY;
            }

            doc.Children.Add(AxisGroup);
        }
        /// <summary>
        /// Draws each series as segments joining consecutive points, plus a marker at every point,
        /// using the pixel positions of the axis labels already in the document.
        /// </summary>
        private static void Draw_Lines(SvgDocument doc, OptionSet options, Context context, List<double>[] VList, List<string> AList, List<SvgColourServer> CList)
        {
            float usedLabelAxisFontSize = options.GetOptionalValue(OPTION_LABEL_AXIS_FONT_SIZE, DEFAULT_OPTION_LABEL_AXIS_FONT_SIZE).ToFloat();
            string str = options.GetOptionalValue(OPTION_LINE_WIDTH, string.Empty);
            float usedLineWidth = (float)(str.ParseOptionalValue_Double(DEFAULT_OPTION_LINE_WIDTH, context.Lang.Culture));
            str = options.GetOptionalValue(OPTION_LINE_FILL_OPACITY, string.Empty);
            float usedLineFillOpacity = (float)(str.ParseOptionalValue_Double(DEFAULT_OPTION_LINE_FILL_OPACITY, context.Lang.Culture));                        
            bool usedAnimationSupport = options.GetOptionalValue(OPTION_ANIMATION_SUPPORT, DEFAULT_OPTION_ANIMATION_SUPPORT).ParseRequiredValue_Bool();
            SvgGroup Lines = new SvgGroup();
            Lines.ID = "Lines";

            float curXAxis = 0;
            float curYAxis = 0;
            SvgGroup AxisX = new SvgGroup();
            SvgGroup AxisY = new SvgGroup();

            // Locates the axis label groups that Draw_Guides added, so Draw_Guides must already
            // have run on this document.
            foreach (SvgElement e in doc.Children)
            {
                if (e.ID != null)
                {
                    if (e.ID.Equals("Axis_X"))
                        AxisX = e as SvgGroup;
                    else if (e.ID.Equals("Axis_Y"))
                        AxisY = e as SvgGroup;
                }
            }

            // Gives the pixel distance between the first two Y labels, which is one label step
            // (plusY in Draw_Guides). At least two labels exist because Draw_Guides keeps the
            // range at 10 or more.
            float PointsPerValue = (float)(Convert.ToDouble(((float)(AxisY.Children[1] as SvgText).Y)) - Convert.ToDouble(((float)(AxisY.Children[0] as SvgText).Y)));

            for (int i = 0; i < VList.Count(); i++)
            {
                SvgGroup CurLine = new SvgGroup();
                CurLine.ID = "a."+i+".graph";
                // curXAxis and curYAxis hold the previous point, so each segment starts where the
                // last one ended. They carry over between series, but the segment built for j == 0
                // is never added.
                for (int j = 0; j < VList[i].Count; j++)
                {
                    SvgLine Line = new SvgLine();
                    Line.Stroke = CList[i];
                    Line.StrokeOpacity = usedLineFillOpacity;
                    Line.StrokeWidth = usedLineWidth;
                    Line.Fill = new SvgColourServer(System.Drawing.Color.Transparent);
                    Line.StartX = curXAxis;
                    Line.StartY = curYAxis;

                    // Takes the X of the first label, starting at index j, whose text equals
                    // AList[j]. With unique labels this is label j itself.
                    foreach (SvgText t in AxisX.Children.Skip(j))
                    {
                        if (t.Text.Equals(AList[j]))
                        {
                            curXAxis = (float)t.X;
                            break;
                        }
                    }
                    // Walks the labels from the top, skipping the first, and stops at the first
                    // one whose value is at or below the point. It then interpolates up toward the
                    // label above. Example: labels 40, 36, 32 with a 24-unit step and a point of
                    // 34: k is 2 (label 32) and the offset is (34-32)*24/(36-32) = 12, so y sits
                    // 12 above the 32 guide. A value of 40 resolves at k = 1 to a full step above
                    // 36, which lands on the 40 guide.
                    for (int k = 0; k < AxisY.Children.Count; k++)
                    {
                        SvgText valor = AxisY.Children[k] as SvgText;
                        if (k > 0 && VList[i][j] >= Convert.ToDouble(valor.Text))
                        {
                            curYAxis = (float)valor.Y - usedLabelAxisFontSize / 2 - ((float)((VList[i][j] - Convert.ToDouble(valor.Text)) * PointsPerValue / (Convert.ToDouble((AxisY.Children[k - 1] as SvgText).Text) - Convert.ToDouble(valor.Text))));
                            break;
                        }
                    }

                    Line.EndX = curXAxis;
                    Line.EndY = curYAxis;

                    // Each series plays a chained animation. Segment j fades in over 0.5s after
                    // marker j-1 finishes its radius pulse ("xr"). Its x2 slides from the start X
                    // to the end X after segment j-1's fade ("o") ends. Marker j appears after
                    // segment j's slide ("x") ends. For j == 1, both segment animations begin at
                    // 0s.
                    if (usedAnimationSupport && j>0)
                    {
                        Line.Opacity = 0;

                        SvgAnimate anim = new SvgAnimate();
                        anim.ID = "anim" + i + "_" + j + "o";
                        anim.AttributeName = "opacity";
                        anim.AttributeType = "XML";
                        anim.From = 0;
                        anim.To = 1;
                        anim.Duration = "0.5s";
                        anim.Begin = j == 1 ? "0s" : "anim" + i + "_" + (j - 1) + "xr.end";
                        anim.Fill = "freeze";

                        SvgAnimate anim2 = new SvgAnimate();
                        anim2.ID = "anim" + i + "_" + j + "x";
                        anim2.AttributeName = "x2";
                        anim2.AttributeType = "XML";
                        anim2.From = Line.StartX;
                        anim2.To = Line.EndX;
                        anim2.Duration = "0.5s";
                        anim2.Begin = j == 1 ? "0s" : "anim" + i + "_" + (j - 1) + "o.end";
                        anim2.Fill = "freeze";

                        Line.Children.Add(anim);
                        Line.Children.Add(anim2);
                    }
                    // Every point gets a marker. The j == 0 marker has no animation id, so its
                    // fade begins at 0s.
                    Draw_LinesMarkers(CurLine, curXAxis, curYAxis, CList[i], usedLineFillOpacity, usedLineWidth + 1, VList[i][j].ToString(), usedAnimationSupport, j>0? "anim" + i + "_" + j + "x" : null);

                    if (j > 0)
                        CurLine.Children.Add(Line);
                }

                Lines.Children.Add(CurLine);
            }

            doc.Children.Add(Lines);
        }

        /// <summary>
        /// Adds a circle for one point, with the value as its title and the class "tooltip". When
        /// animation is on, the circle starts invisible, fades in over 0.1s when AnimateId's
        /// animation ends (or at 0s with no id), and then grows its radius by 1 over 0.3s. The next
        /// segment's fade waits on that radius animation, whose ID is AnimateId + "r".
        /// </summary>
        private static void Draw_LinesMarkers(SvgGroup g, float x, float y, SvgColourServer Fill, float FillOpacity, float radius, string title, bool HasAnimation, string AnimateId = null)
        {
            SvgCircle markLine = new SvgCircle();
            markLine.CenterX = x;
            markLine.CenterY = y;
            markLine.Fill = Fill;
            markLine.FillOpacity = FillOpacity;
            markLine.Radius = radius;
            markLine.Title = title;
            markLine.Class = "tooltip";

            if (HasAnimation)
            {
                markLine.Opacity = 0;

                SvgAnimate o = new SvgAnimate();
                o.ID = AnimateId + "o";
                o.AttributeName = "opacity";
                o.AttributeType = "XML";
                o.From = 0;
                o.To = 1;
                o.Duration = "0.1s";
                o.Begin = AnimateId != null ? AnimateId + ".end" : "0s";
                o.Fill = "freeze";

                SvgAnimate r = new SvgAnimate();
                r.ID = AnimateId + "r";
                r.AttributeName = "r";
                r.AttributeType = "XML";
                r.From = radius;
                r.To = radius + 1;
                r.Duration = "0.3s";
                r.Begin = o.ID + ".end";

                markLine.Children.Add(o);
                markLine.Children.Add(r);
            }
            g.Children.Add(markLine);
        }
        #endregion

    }
}
