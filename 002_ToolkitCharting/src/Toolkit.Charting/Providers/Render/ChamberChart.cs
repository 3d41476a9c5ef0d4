/*
 * Renders a DataTable of label and integer value rows as an SVG seat chart: small figures laid out
 * on concentric half-arcs, one figure per unit of value, coloured by category. GenerateSVGChart
 * hands the chart options and render size to __GenerateChart. That method reads the layout
 * percentages, stacks title, chamber, total and legend bands down the height, collects the label
 * and value columns into parallel lists, then calls Draw_Title and Draw_Chart. Draw_Chart first
 * builds every figure row by row from the outermost arc inwards, then walks the categories in
 * order, painting each unit's figure through PaintChamber and tracing a hidden path over its
 * figures. All option keys and defaults are static strings shared by these methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Drawing;
using Toolkit.Charting.Model;
using Toolkit.Charting.Engines;
using Toolkit.Charting.Providers.Render;

using Toolkit.Core.CodeGen;
using Toolkit.Core.Extensions;
using Toolkit.Core.DataTypes;

using Toolkit.Drawing.SVG.DOM;
using Toolkit.Drawing.SVG.DOM.Basic_Shapes;
using Toolkit.Drawing.SVG.DOM.Document_Structure;
using Toolkit.Drawing.SVG.DOM.Paths;
using Toolkit.Drawing.SVG.DOM.Pathing;
using Toolkit.Drawing.SVG.DOM.Text;
using Toolkit.Drawing.SVG.DOM.Transforms;

namespace Toolkit.Charting.Providers.Render
{
    /// <summary>
    /// CHAMBER
    /// </summary>
    public class ChamberChart : AChartSVGRenderProvider
    {
        /// <summary>
        /// Fallback option values kept as strings and parsed with the same helpers as supplied
        /// values; the layout percentages default to 0%, which leaves their bands empty and
        /// undrawn.
        /// </summary>
        private static string DEFAULT_OPTION_LAYOUT_PLACEHOLDERS = "false";
        private static string DEFAULT_OPTION_LAYOUT_TITLE = "0%";
        private static string DEFAULT_OPTION_LAYOUT_CHAMBER = "0%";
        private static string DEFAULT_OPTION_LAYOUT_TOTAL = "0%";
        private static string DEFAULT_OPTION_LAYOUT_LEGENDS = "0%";
        private static string DEFAULT_OPTION_CHAMBER_INTERNAL_RADIUS = "0%";
        private static string DEFAULT_OPTION_CHAMBER_FILL = "Black";
        private static string DEFAULT_OPTION_CHAMBER_SPACE_BETWEEN = "0%";
        private static string DEFAULT_OPTION_CHAMBER_FIRST_ROW = "8";
        private static string DEFAULT_OPTION_TITLE_TEXT = String.Empty;
        private static string DEFAULT_OPTION_TITLE_POSITION_X = "center";
        private static string DEFAULT_OPTION_TITLE_FILL = "Black";
        private static string DEFAULT_OPTION_TITLE_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_TITLE_FONT_SIZE = "16";
        private static string DEFAULT_OPTION_LABEL_LEGEND_FONT_SIZE = "12";
        private static string DEFAULT_OPTION_LABEL_LEGEND_FILL = "Black";
        private static string DEFAULT_OPTION_LABEL_LEGEND_FONT = "Times New Roman";

        /// <summary>
        /// Option keys read from the chart's OptionSet. The chamber fill key is used as a prefix
        /// with the category index appended, so the first category reads chamber.fill.data0 and the
        /// second chamber.fill.data1.
        /// </summary>
        private static string OPTION_LAYOUT_PLACEHOLDERS = "layout.placeholders";                // true or false
        private static string OPTION_LAYOUT_TITLE = "layout.title";                              // percent, "0% , 100%"
        private static string OPTION_LAYOUT_CHAMBER = "layout.chamber";                          // percent, "0% , 100%"
        private static string OPTION_LAYOUT_TOTAL = "layout.total";
        private static string OPTION_LAYOUT_LEGENDS = "layout.legends";
        private static string OPTION_CHAMBER_INTERNAL_RADIUS = "chamber.rin";    // percent
        private static string OPTION_CHAMBER_FILL = "chamber.fill.data";                        // color
        private static string OPTION_CHAMBER_SPACE_BETWEEN = "chambers.space";
        private static string OPTION_CHAMBER_FIRST_ROW = "chamber.first.row";
        private static string OPTION_TITLE_TEXT = "title.text";                                  // text
        private static string OPTION_TITLE_POSITION_X = "title.position.x";                     // left, right, center
        private static string OPTION_TITLE_FILL = "title.fill";                                  // color
        private static string OPTION_TITLE_FONT = "title.font";                                  // font
        private static string OPTION_TITLE_FONT_SIZE = "title.font.size";                        // int
        private static string OPTION_LABEL_LEGEND_FONT_SIZE = "label.legend.font.size";
        private static string OPTION_LABEL_LEGEND_FILL = "label.legend.fill";
        private static string OPTION_LABEL_LEGEND_FONT = "label.legend.font";
        private static string OPTION_LABEL_COLUMN_NAME = "label.column.name";                   // string
        private static string OPTION_VALUE_COLUMN_NAME = "value.column.name";                   // string
        private static string DATACOUNT = "count";

        #region ADataProvider<SvgDocument> Members

        /// <summary>
        /// Extends the base option list with this chart's layout, chamber, title, legend and row
        /// keys so callers can discover them.
        /// </summary>
        public override IList<Option> GetAvailableOptions()
        {
            IList<Option> options = base.GetAvailableOptions();

            // Layout
            options.Add(new Option(OPTION_LAYOUT_PLACEHOLDERS));
            options.Add(new Option(OPTION_LAYOUT_TITLE));
            options.Add(new Option(OPTION_LAYOUT_CHAMBER));
            options.Add(new Option(OPTION_LAYOUT_LEGENDS));
            options.Add(new Option(OPTION_LAYOUT_TOTAL));

            //Chamber
            options.Add(new Option(OPTION_CHAMBER_INTERNAL_RADIUS));
            //Title
            options.Add(new Option(OPTION_TITLE_TEXT));
            options.Add(new Option(OPTION_TITLE_FONT_SIZE));
            options.Add(new Option(OPTION_TITLE_POSITION_X));
            options.Add(new Option(OPTION_TITLE_FILL));
            options.Add(new Option(OPTION_TITLE_FONT));

            options.Add(new Option(OPTION_CHAMBER_FILL));

            // Label legend
            options.Add(new Option(OPTION_LABEL_LEGEND_FONT_SIZE));
            options.Add(new Option(OPTION_LABEL_LEGEND_FILL));
            options.Add(new Option(OPTION_LABEL_LEGEND_FONT));

            options.Add(new Option(OPTION_CHAMBER_FIRST_ROW));
            options.Add(new Option(DATACOUNT));
            return options;
        }

        #endregion

        #region ISVGProvider<object> Members

        /// <summary>
        /// Entry point from the chart pipeline; only the chart options and the render width and
        /// height are passed on.
        /// </summary>
        public override SvgDocument GenerateSVGChart(Chart chart, object data, RenderOptions render, Context context)
        {
            return __GenerateChart(chart.Options, data, render.Width, render.Height, context);
        }

        #endregion
        /// <summary>
        /// Shared converter that turns colour strings, such as the Black default, into
        /// System.Drawing.Color for the title, legend and per-category fills.
        /// </summary>
        private static readonly SvgColourConverter ColourConvert = new SvgColourConverter();
        
        /// <summary>
        /// Builds the whole document and throws if data is null or not a DataTable. If the label
        /// and value column options are not set, the table needs at least two columns, because
        /// their defaults come from Columns[0] and Columns[1].
        /// </summary>
        public SvgDocument __GenerateChart(OptionSet options, object data, int width, int height, Context context)
        {
            SvgDocument doc = null;

            if ((data != null) && (data is DataTable))
            {
                DataTable table = (data as DataTable);

                // These Values are multiplied by the render height below, so they act as
                // fractions: 25% gives a quarter of the height.
                Percentage OptionLayoutTitle = options.GetOptionalValue(OPTION_LAYOUT_TITLE, DEFAULT_OPTION_LAYOUT_TITLE).ParseRequiredValue_Percentage();
                Percentage OptionLayoutChamber = options.GetOptionalValue(OPTION_LAYOUT_CHAMBER, DEFAULT_OPTION_LAYOUT_CHAMBER).ParseRequiredValue_Percentage();
                Percentage OptionLayoutTotal = options.GetOptionalValue(OPTION_LAYOUT_TOTAL, DEFAULT_OPTION_LAYOUT_TOTAL).ParseRequiredValue_Percentage();
                Percentage OptionLayoutLegends = options.GetOptionalValue(OPTION_LAYOUT_LEGENDS, DEFAULT_OPTION_LAYOUT_LEGENDS).ParseRequiredValue_Percentage();
                bool OptionLayoutPlaceholders = options.GetOptionalValue(OPTION_LAYOUT_PLACEHOLDERS, DEFAULT_OPTION_LAYOUT_PLACEHOLDERS).ParseRequiredValue_Bool();

                // Column names default to the table's first and second columns; an explicit option
                // overrides either one.
                string NameLabelColumn = options.GetOptionalValue(OPTION_LABEL_COLUMN_NAME, table.Columns[0].ColumnName);
                string NameDataColumn = options.GetOptionalValue(OPTION_VALUE_COLUMN_NAME, table.Columns[1].ColumnName);
                // The viewBox matches the pixel size, so all coordinates below are pixels measured
                // from the top-left corner.
                doc = new SvgDocument() { 
                    ElementName = "svg",
                    Height = height,
                    Width = width,
                    ViewBox = new Drawing.SVG.DOM.DataTypes.SvgViewBox(0, 0, width, height)
                };
                
                // Each band spans the full width; its height and Y stay 0 unless its layout
                // percentage is positive.
                RectangleF holderTitle = new RectangleF(0, 0, width , 0);
                RectangleF holderChamber = new RectangleF(0, 0, width, 0);
                RectangleF holderTotal = new RectangleF(0, 0, width, 0);
                RectangleF holderLegend = new RectangleF(0, 0, width, 0);
                // Running top edge for the next band. Bands stack in the fixed order title,
                // chamber, total, legends and skip any with a zero percentage. With a 400 px
                // height, title 10% and chamber 70%, the title gets Y 0 and height 40, the chamber
                // Y 40 and height 280, and the pointer ends at 320. Percentages are not checked
                // against each other, so a sum above 100% pushes later bands past the bottom.
                float pointerVertical = 0;

                // Calcular layout vs height
                if (OptionLayoutTitle.Value > 0)
                {
                    holderTitle.Height = (float)(height * OptionLayoutTitle.Value);
                    holderTitle.Y = pointerVertical;
                    pointerVertical += holderTitle.Height;
                }

                if (OptionLayoutChamber.Value > 0)
                {
                    holderChamber.Height = (float)(height * OptionLayoutChamber.Value);
                    holderChamber.Y = pointerVertical;
                    pointerVertical += holderChamber.Height;
                }

                if (OptionLayoutTotal.Value > 0)
                {
                    holderTotal.Height = (float)(height * OptionLayoutTotal.Value);
                    holderTotal.Y = pointerVertical;
                    pointerVertical += holderTotal.Height;
                }

                if (OptionLayoutLegends.Value > 0)
                {
                    holderLegend.Height = (float)(height * OptionLayoutLegends.Value);
                    holderLegend.Y = pointerVertical;
                    pointerVertical += holderLegend.Height;
                }

                // Outlines are added for all four bands, including zero-height ones left at the
                // top.
                if (OptionLayoutPlaceholders)
                {
                    Primitives.AddPlaceHolder(doc, holderTitle);
                    Primitives.AddPlaceHolder(doc, holderChamber);
                    Primitives.AddPlaceHolder(doc, holderTotal);
                    Primitives.AddPlaceHolder(doc, holderLegend);
                }

                // Each row's columns are scanned so that a row's label and value are appended in
                // the same pass. This keeps both lists index-aligned as long as both named columns
                // exist. If the two names are equal, the else-if sends that column only to the
                // labels.
                List<String> LabelList = new List<string>();
                List<int> ValueList = new List<int>();
                foreach (DataRow row in table.Rows) 
                { 
                    foreach (DataColumn column in table.Columns) 
                    { 
                        if (column.ColumnName.Equals(NameLabelColumn))
                        {
                            // Double quotes are stripped; the label is later used as the path's
                            // class and inside its ID.
                            string label = row[NameLabelColumn].ToString().Replace("\"","");
                            LabelList.Add(label);
                        }
                        else if (column.ColumnName.Equals(NameDataColumn))
                        {
                            // Null cells count as 0. Other cells go through their string form into
                            // Convert.ToInt32, so a value such as 3.5 or an empty string throws a
                            // FormatException.
                            int value = row.IsNull(NameDataColumn) ? 0 : Convert.ToInt32(row[NameDataColumn].ToString());
                            ValueList.Add(value);
                        }
                    }
                }
                
                // Only the title and chamber bands are drawn here; the total and legend bands
                // receive at most their placeholders.
                if (OptionLayoutTitle.Value > 0)
                {
                    Draw_Title(doc, options, holderTitle);
                }
                
                if (OptionLayoutChamber.Value > 0) 
                {
                    Draw_Chart(doc, options, context, LabelList, ValueList, holderChamber);
                }

            }
            else throw new Exception(GetType().FullName + " requires a valid table value as its input data");

            return doc;
        }

        /// <summary>
        /// Places a single text element in the title band, and an empty title text adds nothing.
        /// The font size option is read as a float and reused for the Font object.
        /// </summary>
        private static void Draw_Title(SvgDocument doc, OptionSet options, RectangleF holder) {
            string OptionTitleText = options.GetOptionalValue(OPTION_TITLE_TEXT, DEFAULT_OPTION_TITLE_TEXT);
            string OptionTitlePositionX = options.GetOptionalValue(OPTION_TITLE_POSITION_X, DEFAULT_OPTION_TITLE_POSITION_X);
            float OptionTitleFontSize = options.GetOptionalValue(OPTION_TITLE_FONT_SIZE, DEFAULT_OPTION_TITLE_FONT_SIZE).ToFloat();
            SvgColourServer OptionTitleFill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_TITLE_FILL, DEFAULT_OPTION_TITLE_FILL)));
            Font OptionTitleFont = new Font(options.GetOptionalValue(OPTION_TITLE_FONT, DEFAULT_OPTION_TITLE_FONT), OptionTitleFontSize);

            if (!String.IsNullOrEmpty(OptionTitleText))
            {
                // TITLE
                SvgGroup GroupTitle = new SvgGroup() { ID = "Title"};
                // Horizontal placement: center puts the anchor at mid-width with middle anchoring,
                // left puts it at 0 with start anchoring, and any other value puts it at the right
                // edge anchored at the end. Y is the band's vertical middle, used as the text
                // baseline.
                SvgText title = new SvgText() {
                    FontSize = OptionTitleFontSize,
                    Text = OptionTitleText,
                    X = OptionTitlePositionX == "center" ? holder.Width / 2 :
                        OptionTitlePositionX == "left" ? 0 : holder.Width,
                    TextAnchor = OptionTitlePositionX == "center" ? SvgTextAnchor.Middle :
                        OptionTitlePositionX == "left" ? SvgTextAnchor.Start : SvgTextAnchor.End,
                    Y = holder.Y + (holder.Height/2),
                    Fill = OptionTitleFill,
                    FontFamily = OptionTitleFont
                };

                GroupTitle.Children.Add(title);
                doc.Children.Add(GroupTitle);
            }
        }
        /// <summary>
        /// Draws the seat figures inside the chamber band. Coordinates are computed relative to the
        /// band with the arc baseline at its bottom, and the finished group is shifted down by
        /// holder.Y at the end.
        /// </summary>
        private static void Draw_Chart(SvgDocument doc, OptionSet options, Context context, List<String> LabelList, List<int> ValueList, RectangleF holder)
        {
            List<SvgColourServer> ColorList = new List<SvgColourServer>();


            // Unlike the layout percentages, these chamber percentages are parsed with the
            // context's culture.
            Percentage OptionChamberInternalRadius = options.GetOptionalValue(OPTION_CHAMBER_INTERNAL_RADIUS, DEFAULT_OPTION_CHAMBER_INTERNAL_RADIUS).ParseRequiredValue_Percentage(context.Lang.Culture);
            // The largest radius is half the band width, and the inner radius and row spacing are
            // fractions of it. With the 0% defaults for both, every row has radius 0 and all
            // figures sit on the point (outerRadius, holder.Height).
            float outerRadius = (holder.Width / 2);
            double innerRadius = outerRadius * OptionChamberInternalRadius.Value;

            int firstRowLength = options.GetOptionalValue(OPTION_CHAMBER_FIRST_ROW, DEFAULT_OPTION_CHAMBER_FIRST_ROW).ToInt();

            Percentage OptionChamberSpaceRowBetween = options.GetOptionalValue(OPTION_CHAMBER_SPACE_BETWEEN, DEFAULT_OPTION_CHAMBER_SPACE_BETWEEN).ParseRequiredValue_Percentage(context.Lang.Culture);
            // Example: a width of 400 gives outerRadius 200. chamber.rin 30% and chambers.space
            // 10% then give innerRadius 60 and a 20 px step, so row index 2 lies on radius 100.
            float SizeRowBetween = (float)(outerRadius * OptionChamberSpaceRowBetween.Value);


            //Tamaño de la fuente de las etiquetas de las leyendas
            // Label legend
            float OptionLabelLegendFontSize = options.GetOptionalValue(OPTION_LABEL_LEGEND_FONT_SIZE, DEFAULT_OPTION_LABEL_LEGEND_FONT_SIZE).ToInt();
            SvgColourServer OptionLabelLegendFill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LABEL_LEGEND_FILL, DEFAULT_OPTION_LABEL_LEGEND_FILL)));
            using Font OptionLabelLegendFont = new Font(options.GetOptionalValue(OPTION_LABEL_LEGEND_FONT, DEFAULT_OPTION_LABEL_LEGEND_FONT), OptionLabelLegendFontSize);
            
            // One fill per category, read from the chamber fill key with the category index
            // appended and defaulting to Black; ColorList is indexed in step with LabelList.
            for (int col = 0; col < LabelList.Count; col++)
            {
                Color actualcolor = (Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_CHAMBER_FILL + col, DEFAULT_OPTION_CHAMBER_FILL));
                ColorList.Add(new SvgColourServer(actualcolor));
            }

            // Arc baseline: the bottom edge of the band in band-local coordinates.
            float YPos = holder.Height;
            float DegreesToRadians = (float)(Math.PI / 180);

            // Total number of figures the categories need, since each unit of value maps to one
            // figure.
            int ValueTotal = ValueList.Sum();

            // Counts rows: row k holds firstRowLength + 3k figures, plus 2 more when k is above 6,
            // and rows are added until their capacity covers the total. With firstRowLength 8 and
            // a total of 30, rows of 8, 11 and 14 leave TrueLengthRow at -3, so numRow is 3. The
            // loop always runs at least once, so a zero total still yields one row.
            int TrueLengthRow = ValueTotal;
            int onetemprow = 0;
            do
            {
                TrueLengthRow -= onetemprow > 6 ? firstRowLength + 3 * onetemprow + 2 : firstRowLength + 3 * onetemprow;
                onetemprow++;
            } while (TrueLengthRow > 0);
            int numRow = onetemprow;

            // positionInRow counts from 1 to LengthRow within the current row. grouprow holds one
            // group per row, indexed from the innermost row 0 to the outermost.
            int positionInRow = 1;
            SvgGroup group = new SvgGroup();
            SvgGroup[] grouprow = new SvgGroup[numRow];
            grouprow[numRow - 1] = new SvgGroup();
            // Places ValueTotal - TrueLengthRow figures, which is the full capacity of all rows
            // (33 in the example above), so every row is filled completely even when the total is
            // smaller. Rows are filled from the outermost index inwards, and numRow is decremented
            // as each row fills.
            for(int i = 0; i < (ValueTotal - TrueLengthRow); i++) {

                        // Capacity of the row being filled, using the same formula as the row
                        // count above.
                        int LengthRow = firstRowLength + 3 * (numRow - 1);
                        if (numRow - 1 > 6)
                        {
                            LengthRow = LengthRow + 2;
                        }

                        // The angle step splits 180 degrees into LengthRow + 1 gaps, so figures
                        // sit strictly between the two ends of the arc; a 14-figure row has a 12
                        // degree step, running from 12 to 168 degrees.
                        double relacion = (180.0 / (LengthRow + 1))* positionInRow;

                        double radioinnerDistance = innerRadius + (numRow - 1) * SizeRowBetween;

                        // The angle is negated because SVG y grows downwards, which puts the
                        // points above the baseline. Position 1 is nearest the right end of the
                        // arc, and later positions move leftwards.
                        double XPos = outerRadius + radioinnerDistance * Math.Cos((-relacion) * DegreesToRadians);
                        double ChamberY = YPos + radioinnerDistance * Math.Sin((-relacion) * DegreesToRadians);

                        // Figure size comes from integer division of 180 by firstRowLength: with
                        // 8, the body is 22 wide and 11 high, whatever the band size.
                        grouprow[numRow - 1].Children.Add(ChamberMan(180 / firstRowLength, 180 / firstRowLength / 2, (float)XPos, (float)ChamberY));
                        positionInRow++;
                        // When a row is full, filling moves to the next inner row. Its group is
                        // created only if more figures remain, so no index below 0 is touched
                        // after the innermost row.
                        if (positionInRow > LengthRow)
                        {
                            numRow--;
                            positionInRow = 1;

                            if ((i + 1) < (ValueTotal - TrueLengthRow))
                            {
                                grouprow[numRow - 1] = new SvgGroup();
                            }
                        }
            }

            // Colouring state: recorridor is the current category and contador the row that
            // supplies the next figure, starting at the outermost. iterator[r] counts the figures
            // of row r already taken, and rowfirst is a third of firstRowLength (2 for 8).
            int recorridor = 0;
            int contador = grouprow.Length - 1;
            int rowfirst = firstRowLength / 3;
            int[] iterator = new int[grouprow.Length];
            bool AutoIncrement = true;

            for (int s = 0; s < iterator.Count(); s++)
            {
                iterator[s] = 0;
            }

            // Categories are painted in list order. Each unit of value takes the next unused
            // figure of row contador, then contador steps one row inward, wrapping from row 0 back
            // to the outermost. A category therefore spreads across all rows rather than filling
            // one row.
            for (int i = 0; i < ValueList.Count; i++)
            { 
                // An invisible path per category, traced through its figures, carries the label as
                // its class and the value in its ID. For example, the ID is ID_Red_12p when there
                // are several categories and ID_Red_12 when there is only one.
                SvgPath path = new SvgPath();

                path.Opacity = 0;

                //Asignacion de la categoria y labels
                path.Class = LabelList[i];
                string valueText;
                if (ValueList.Count <= 1)
                {
                    valueText = ValueList[i].ToString();
                }
                else
                {
                    valueText = ValueList[i].ToString() + "p";
                }
                path.ID = "ID_" + LabelList[i] + "_" + valueText;

                // b counts the figures painted for this category. A row that is already full is
                // passed over without painting, but contador still advances.
                int b = 0;
                while (b < ValueList[i])
                {
                    int count = 0;
                    if (iterator[contador] < grouprow[contador].Children.Count)
                    {
                        // Once the innermost row has used at least rowfirst figures, extra figures
                        // are taken from the current row at three values of iterator[0]: rowfirst,
                        // half the innermost row's size, and firstRowLength - rowfirst. The inner
                        // loop then paints count + 1 figures. count is contador - 1 when enough
                        // value remains, plus 1 at the first and last of those values for rows
                        // above index 6. With 3 rows and contador 2, this gives 2 figures from the
                        // outer row in one step.
                        if (iterator[0] >= rowfirst)
                        {
                            if (iterator[0] == rowfirst && AutoIncrement != false || iterator[0] == grouprow[0].Children.Count / 2 && AutoIncrement != false ||
                                iterator[0] == firstRowLength - rowfirst && AutoIncrement != false)
                            {
                                if (b + contador < ValueList[i])
                                {
                                    count = contador - 1;
                                    // Reaching row 0 at one of those values clears AutoIncrement,
                                    // so the same value does not add extra figures again.
                                    if (contador == 0) AutoIncrement = false;
                                }


                                if (iterator[0] == rowfirst || iterator[0] == firstRowLength - rowfirst)
                                {
                                    if (contador > 6) count = count + 1;
                                }
                            }

                            // AutoIncrement is set back to true once iterator[0] lies strictly
                            // between those values.
                            if (iterator[0] > rowfirst && iterator[0] < grouprow[0].Children.Count / 2 || iterator[0] > grouprow[0].Children.Count / 2 && iterator[0] < firstRowLength - rowfirst)
                            {
                                AutoIncrement = true;
                            }
                        }

                        // Each figure is painted, and its body's top-left corner is added to the
                        // category path: the first figure starts the path with a move, and later
                        // ones extend it with a line from the previous end point.
                        for (int j = 0; j <= count; j++)
                        {
                            // ChamberMan stores the head first and the body last; First(), Last()
                            // and the SvgRectangle casts depend on that order.
                            PaintChamber(grouprow[contador].Children[iterator[contador]].Children.First() as SvgVisualElement,
                            grouprow[contador].Children[iterator[contador]].Children.Last() as SvgVisualElement, ColorList[recorridor]);

                            if (b == 0)
                            {//moveto              
                                path.PathData.Add(new SvgMoveToSegment(new PointF(((grouprow[contador].Children[iterator[contador]].Children.Last()) as SvgRectangle).X, (grouprow[contador].Children[iterator[contador]].Children.Last() as SvgRectangle).Y)));
                            }
                            else
                            {//lineto
                                path.PathData.Add(new SvgLineSegment(path.PathData.Last.End, new PointF((grouprow[contador].Children[iterator[contador]].Children.Last() as SvgRectangle).X, (grouprow[contador].Children[iterator[contador]].Children.Last() as SvgRectangle).Y)));
                            }
                            iterator[contador]++;
                            b++;

                        }
                    }

                    // Moves to the next inner row, wrapping to the outermost after row 0.
                    contador--;
                    if (contador <= -1) contador = grouprow.Length - 1;
                }


                // The closed path is added to the document root, outside the group translated
                // below, so its points stay in band-local coordinates.
                path.PathData.Add(new SvgClosePathSegment());
                doc.Children.Add(path);
                recorridor++;
            }

            // Rows are added innermost first, and the translate moves the whole figure set down
            // into the chamber band.
            foreach(SvgGroup g in grouprow)
            {
                group.Children.Add(g);
            }
            group.Transforms = new SvgTransformCollection();
            group.Transforms.Add(new SvgTranslate(0,  holder.Y));
            doc.Children.Add(group);
        }

        /// <summary>
        /// Appends one text element to a caller-supplied group at the given position, using the
        /// style the caller passes in.
        /// </summary>
        private static void Draw_Legend(SvgGroup Labels, float FontSize, SvgColourServer Fill, Font FontFamily, string text, float x, float y)
        {
            SvgText label = new SvgText()
            {
                FontSize = FontSize,
                Fill = Fill,
                FontFamily = FontFamily,
                Text = text,
                X = x,
                Y = y
            };
            Labels.Children.Add(label);
        }

        /// <summary>
        /// Adds a text element directly to the document using the legend font options. y is treated
        /// as the top of the text, so the baseline is moved down by the font size: y 100 with size
        /// 12 gives a baseline at 112.
        /// </summary>
        private static void Draw_TotalLabel(SvgDocument doc, OptionSet options, float x, float y, string text)
        {
            // Label legend
            float OptionLabelLegendFontSize = options.GetOptionalValue(OPTION_LABEL_LEGEND_FONT_SIZE, DEFAULT_OPTION_LABEL_LEGEND_FONT_SIZE).ToInt();
            SvgColourServer OptionLabelLegendFill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LABEL_LEGEND_FILL, DEFAULT_OPTION_LABEL_LEGEND_FILL)));
            Font OptionLabelLegendFont = new Font(options.GetOptionalValue(OPTION_LABEL_LEGEND_FONT, DEFAULT_OPTION_LABEL_LEGEND_FONT), OptionLabelLegendFontSize);
            
            SvgText label = new SvgText() {
                FontSize = OptionLabelLegendFontSize,
                Fill = OptionLabelLegendFill,
                FontFamily = OptionLabelLegendFont,
                Text = text,
                X = x,
                Y = (y + OptionLabelLegendFontSize) 
            };

            doc.Children.Add(label);
        }

        /// <summary>
        /// Builds one seat figure. The body is a rounded rectangle with corner radii of 20% of its
        /// size. The head is a circle of radius height/2, centred horizontally on the body with its
        /// centre one radius above y, so it rests on the body's top edge; a 22 by 11 body gets
        /// radius 5.5. The head is added before the body.
        /// </summary>
        private static SvgElement ChamberMan(float width, float height, float x, float y)
        {
            SvgGroup group = new SvgGroup();
            SvgRectangle body = new SvgRectangle()
            {
                X = x,
                Y = y,
                Width = width,
                Height = height,
                CornerRadiusX = width * (float).2,
                CornerRadiusY = height * (float).2
            };

            SvgCircle head = new SvgCircle()
            {
                CenterX = x + (width / 2),
                Radius = (height / 2)
            };
            head.CenterY = y - head.Radius.Value;
            group.Children.Add(head);
            group.Children.Add(body);
            return group;
        }

        /// <summary>
        /// The head and the body both get the same category fill.
        /// </summary>
        private static void PaintChamber(SvgVisualElement head, SvgVisualElement body, SvgColourServer color)
        {
            head.Fill = color;
            body.Fill = color;
        }

    }
}
