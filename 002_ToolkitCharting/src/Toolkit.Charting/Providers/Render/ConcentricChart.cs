/*
 * Renders a DataTable as an SVG chart of concentric rings. The first column supplies row names for
 * a legend, and each further column becomes one ring whose sectors split 360 degrees in proportion
 * to that column's row values. GenerateSVGChart passes the chart options and render size to
 * __GenerateChart. That method checks the data, stacks a title band above a chart band, reads the
 * table into label and value lists, then calls Draw_Title and Draw_Chart. Draw_Chart walks the
 * rings from the outside in, shrinking both radii after each ring, and its drawing helpers append
 * elements straight to the document; ring-label paths gather in a definitions list added last.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web.UI;
using System.Collections.Generic;

using Toolkit.Core;
using Toolkit.Core.Extensions;
using Toolkit.Core.CodeGen;
using Toolkit.Core.DataTypes;
using Toolkit.Drawing.SVG.DOM;
using Toolkit.Drawing.SVG.DOM.Basic_Shapes;
using Toolkit.Drawing.SVG.DOM.DataTypes;
using Toolkit.Drawing.SVG.DOM.Document_Structure;
using Toolkit.Drawing.SVG.DOM.Paths;
using Toolkit.Drawing.SVG.DOM.Pathing;
using Toolkit.Drawing.SVG.DOM.Text;
using Toolkit.Charting;
using Toolkit.Charting.Model;
using Toolkit.Charting.Engines;

namespace Toolkit.Charting.Providers.Render {
    /// <summary>
    /// Each option key below is looked up in the chart's OptionSet, and most have a matching
    /// DEFAULT_ field that is used when the key is absent.
    /// </summary>
    public class ConcentricChart : AChartSVGRenderProvider {

        #region Defaults
        /// <summary>
        /// One shared converter turns the colour option text into a Color for every fill and
        /// stroke, for example the default "Black" or the "#"-prefixed fallback built for sector
        /// colours.
        /// </summary>
        private static Toolkit.Drawing.SVG.DOM.Pathing.SvgColourConverter ColourConvert = new Toolkit.Drawing.SVG.DOM.Pathing.SvgColourConverter();
        private static string DEFAULT_OPTION_LAYOUT_PLACEHOLDERS = "false";
        
        /// <summary>
        /// Layout values are fractions of the render size. With these 0% defaults the title and
        /// chart bands get no height and are skipped, so nothing but an empty SVG appears until
        /// layout.title or layout.chart is set.
        /// </summary>
        private static string DEFAULT_OPTION_LAYOUT_TITLE = "0%";
        private static string DEFAULT_OPTION_LAYOUT_CHART = "0%";
        private static string DEFAULT_OPTION_LAYOUT_CHART_WIDTH = "0%";
        private static string DEFAULT_OPTION_LAYOUT_LEGENDS_WIDTH = "0%";
        /// <summary>
        /// Outer and inner radius of the outermost ring, in the same units as the render size;
        /// Draw_Chart reads them with ToInt.
        /// </summary>
        private static string DEFAULT_OPTION_EXTERNAL_RADIUS = "0%";
        private static string DEFAULT_OPTION_INTERNAL_RADIUS = "0%";

        private static string DEFAULT_OPTION_TITLE_TEXT = string.Empty;
        private static string DEFAULT_OPTION_TITLE_FONT_SIZE = "16";
        private static string DEFAULT_OPTION_TITLE_POSITION_X = "center";
        private static string DEFAULT_OPTION_TITLE_FILL = "Black";
        private static string DEFAULT_OPTION_TITLE_FONT = "Times New Roman";

        /// <summary>
        /// The sector stroke and opacity defaults are Doubles, not text, because Draw_Chart passes
        /// them as the fallback values of a culture-aware parse.
        /// </summary>
        private static Double DEFAULT_OPTION_SECTOR_STROKE_WIDTH = 1;
        private static Double DEFAULT_OPTION_SECTOR_STROKE_OPACITY = 1.0;
        private static string DEFAULT_OPTION_SECTOR_STROKE_FILL = "Black";
        private static Double DEFAULT_OPTION_SECTOR_FILL_OPACITY = 0.7;

        private static string DEFAULT_OPTION_LABEL_LEGEND_FONT_SIZE = "12";
        private static string DEFAULT_OPTION_LABEL_LEGEND_FILL = "Black";
        private static string DEFAULT_OPTION_LABEL_LEGEND_FONT = "Times New Roman";

        private static string DEFAULT_OPTION_LABEL_VALUE_FONT_SIZE = "12";
        private static string DEFAULT_OPTION_LABEL_VALUE_FILL = "Black";
        private static string DEFAULT_OPTION_LABEL_VALUE_FONT = "Times New Roman";
        
        #endregion

        #region Options
        // General options
        private static string OPTION_LAYOUT_PLACEHOLDERS = "layout.placeholders";
        private static string OPTION_LAYOUT_TITLE = "layout.title";
        private static string OPTION_LAYOUT_CHART = "layout.chart";
        private static string OPTION_LAYOUT_CHART_WIDTH = "layout.chart.width";
        private static string OPTION_LAYOUT_LEGENDS_WIDTH = "layout.legends.width";
        /// <summary>
        /// Short keys for the outermost ring's outer ("r") and inner ("rin") radius.
        /// </summary>
        private static string OPTION_EXTERNAL_RADIUS = "r";
        private static string OPTION_INTERNAL_RADIUS = "rin";
        private static string OPTION_TITLE_TEXT = "title.text";
        private static string OPTION_TITLE_FONT_SIZE = "title.font.size";
        private static string OPTION_TITLE_POSITION_X = "title.position.x";
        private static string OPTION_TITLE_FILL = "title.fill";
        private static string OPTION_TITLE_FONT = "title.font";

        private static string OPTION_SECTOR_STROKE_FILL = "sector.stroke.fill.data";
        private static string OPTION_SECTOR_STROKE_WIDTH = "sector.stroke.width";
        private static string OPTION_SECTOR_STROKE_OPACITY = "sector.stroke.opacity";
        /// <summary>
        /// Works as a prefix: Draw_Chart appends the row index, so row 0 reads "sector.fill0" and
        /// row 1 reads "sector.fill1", while the bare key is only advertised here.
        /// </summary>
        private static string OPTION_SECTOR_FILL = "sector.fill";
        private static string OPTION_SECTOR_FILL_OPACITY = "sector.fill.opacity";

        private static string OPTION_LABEL_LEGEND_FONT_SIZE = "label.legend.font.size";
        private static string OPTION_LABEL_LEGEND_FILL = "label.legend.fill";
        private static string OPTION_LABEL_LEGEND_FONT = "label.legend.font";

        private static string OPTION_LABEL_VALUE_FONT_SIZE = "label.value.font.size";
        private static string OPTION_LABEL_VALUE_FILL = "label.value.fill";
        private static string OPTION_LABEL_VALUE_FONT = "label.value.font";
        #endregion





        /// <summary>
        /// Adds every key this renderer reads to the base provider's list. The list only names the
        /// keys; their defaults live in the fields above.
        /// </summary>
        public override IList<Option> GetAvailableOptions() {
            IList<Option> options = base.GetAvailableOptions();
            //Misc
            ///// General
            options.Add(new Option(OPTION_LAYOUT_PLACEHOLDERS));

            options.Add(new Option(OPTION_LAYOUT_LEGENDS_WIDTH));
            options.Add(new Option(OPTION_LAYOUT_CHART_WIDTH));
            options.Add(new Option(OPTION_LAYOUT_CHART));
            options.Add(new Option(OPTION_LAYOUT_TITLE));
            options.Add(new Option(OPTION_EXTERNAL_RADIUS));
            options.Add(new Option(OPTION_INTERNAL_RADIUS));
            options.Add(new Option(OPTION_TITLE_TEXT));
            options.Add(new Option(OPTION_TITLE_FONT_SIZE));
            options.Add(new Option(OPTION_TITLE_POSITION_X));
            options.Add(new Option(OPTION_TITLE_FILL));
            options.Add(new Option(OPTION_TITLE_FONT));

            options.Add(new Option(OPTION_SECTOR_STROKE_FILL));
            options.Add(new Option(OPTION_SECTOR_STROKE_WIDTH));
            options.Add(new Option(OPTION_SECTOR_STROKE_OPACITY));
            options.Add(new Option(OPTION_SECTOR_FILL));
            options.Add(new Option(OPTION_SECTOR_FILL_OPACITY));

            // LABEL
            options.Add(new Option(OPTION_LABEL_LEGEND_FONT_SIZE));
            options.Add(new Option(OPTION_LABEL_LEGEND_FILL));
            options.Add(new Option(OPTION_LABEL_LEGEND_FONT));

            options.Add(new Option(OPTION_LABEL_VALUE_FILL));
            options.Add(new Option(OPTION_LABEL_VALUE_FONT));
            options.Add(new Option(OPTION_LABEL_VALUE_FONT_SIZE));

            return options;
        }

        /// <summary>
        /// Of the render settings, only the width and height are passed on, along with the chart's
        /// option set.
        /// </summary>
        public override SvgDocument GenerateSVGChart(Chart chart, object data, RenderOptions render, Context context) {
            return __GenerateChart(chart.Options, data, render.Width, render.Height, context);
        }

        #region Load
        /// <summary>
        /// Throws unless data is a DataTable. Example layout: height 400 with title 10% and chart
        /// 90% gives a title band at Y 0 of height 40 and a chart band at Y 40 of height 360. Width
        /// 600 with chart.width 60% and legends.width 40% gives a chart area over X 0..360 and a
        /// legend area starting at X 360.
        /// </summary>
        public SvgDocument __GenerateChart(OptionSet options, object data, int width, int height, Context context) {
            SvgDocument doc = null;
            //Procesar la data enviada...
            if (data != null && data is System.Data.DataTable) { //Validar que la data dataTable...
                DataTable dt = data as DataTable;

                //Necesito calcular Llenar ambos espacios...
                Percentage tPer = options.GetOptionalValue(OPTION_LAYOUT_TITLE, DEFAULT_OPTION_LAYOUT_TITLE).ParseRequiredValue_Percentage();
                Percentage cPer = options.GetOptionalValue(OPTION_LAYOUT_CHART, DEFAULT_OPTION_LAYOUT_CHART).ParseRequiredValue_Percentage();
                Percentage cWidth = options.GetOptionalValue(OPTION_LAYOUT_CHART_WIDTH, DEFAULT_OPTION_LAYOUT_CHART_WIDTH).ParseRequiredValue_Percentage();
                Percentage lWidth = options.GetOptionalValue(OPTION_LAYOUT_LEGENDS_WIDTH, DEFAULT_OPTION_LAYOUT_LEGENDS_WIDTH).ParseRequiredValue_Percentage();
                bool showPlaceholders = options.GetOptionalValue(OPTION_LAYOUT_PLACEHOLDERS, DEFAULT_OPTION_LAYOUT_PLACEHOLDERS).ParseRequiredValue_Bool();
                //Empezar a crear el doc...
                doc = new SvgDocument() { ElementName = "svg" };
                doc.Height = (float)height;
                doc.Width = (float)width;
                // The view box equals the pixel size, so every coordinate computed below is in
                // pixels.
                doc.ViewBox = new SvgViewBox(0, 0, width, height);
                //Crear Contenedores
                RectangleF holder = new RectangleF(0, 0, width, 0);
                RectangleF holderC = new RectangleF();
                RectangleF holderL = new RectangleF();
                float acumHeight = 0;
                // Bands are stacked top-down in this order, and acumHeight tracks the top of the
                // next band.
                if (tPer.Value > 0) {
                    holder.Height = (float)(height * tPer.Value);
                    holder.Y = (acumHeight);
                    acumHeight += holder.Height;
                }
                if (cPer.Value > 0) {
                    holderC.Height = (float)(height * cPer.Value);
                    holderL.Height = holderC.Height;
                    holderC.Width = (float)(width * cWidth.Value);
                    holderL.Width = (float)(width * lWidth.Value);
                    holderC.Y = (acumHeight);
                    holderL.Y = (acumHeight);
                    holderC.X = 0;
                    // The legend column starts exactly where the chart area ends.
                    holderL.X = holderC.Width;
                    acumHeight += holderC.Height;
                }
                // Outlines are added before any content, so they are painted beneath it.
                if (showPlaceholders) {
                    Primitives.AddPlaceHolder(doc, holder);
                    Primitives.AddPlaceHolder(doc, holderC);
                    Primitives.AddPlaceHolder(doc, holderL);
                }
                List<string> labels_x_list = new List<string>();
                List<string> labels_y_list = new List<string>();
                // Info holds one list per row, each with the values of columns 1..n in order, so
                // Info[row][column - 1] is a single cell.
                List<double>[] Info = new List<double>[dt.Rows.Count];
                int k = 0;
                foreach (DataRow r in dt.Rows) {
                    // Column 0 is the row label; double quotes are stripped from its text.
                    string labelx = r[dt.Columns[0].ColumnName].ToString().Replace("\"", "");
                    labels_x_list.Add(labelx);
                    Info[k] = new List<double>();
                    for (int y = 1; y < dt.Columns.Count; y++) {
                        // A null cell counts as 0. Any other cell is parsed from its ToString text
                        // with Double.Parse under the current thread culture, so non-numeric text
                        // throws FormatException.
                        double infoy = r.IsNull(dt.Columns[y]) ? 0 : Double.Parse(r[dt.Columns[y].ColumnName].ToString());
                        Info[k].Add(infoy);
                    }
                    k++;
                }

                // Ring names are every column name except the first; ring k uses labels_y_list[k -
                // 1].
                for (int i = 1; i < dt.Columns.Count; i++)
                {
                    labels_y_list.Add(dt.Columns[i].ColumnName);
                }
                if (tPer.Value > 0) {
                    Draw_Title(doc, options, holder);
                }
                if (cPer.Value > 0) {
                    Draw_Chart(doc, options, context, labels_x_list, Info, labels_y_list, holderL, holderC);
                }
            }
            else {
                // Reached for null data or data of any type other than DataTable.
                throw new Exception(this.GetType().FullName + " requires a valid table value as its input data");
            }
            return doc;
        }

        /// <summary>
        /// Adds nothing when the title text is empty. The font, fill and size are still parsed
        /// first, so a bad title option fails even without a title.
        /// </summary>
        private static void Draw_Title(SvgDocument doc, OptionSet options, RectangleF holder) {
            string text = options.GetOptionalValue(OPTION_TITLE_TEXT, DEFAULT_OPTION_TITLE_TEXT);
            string positionX = options.GetOptionalValue(OPTION_TITLE_POSITION_X, DEFAULT_OPTION_TITLE_POSITION_X);
            float tSize = options.GetOptionalValue(OPTION_TITLE_FONT_SIZE, DEFAULT_OPTION_TITLE_FONT_SIZE).ToFloat();
            SvgColourServer t_Fill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_TITLE_FILL, DEFAULT_OPTION_TITLE_FILL)));
            // A System.Drawing.Font is built from the family name and size and assigned as the SVG
            // font family.
            Font t_Font = new Font(options.GetOptionalValue(OPTION_TITLE_FONT, DEFAULT_OPTION_TITLE_FONT), tSize);
            //Agregar title
            if (!string.IsNullOrEmpty(text)) {
                SvgGroup title = new SvgGroup() { ID = "Title" };
                SvgText title_text = new SvgText();
                title_text.FontSize = tSize;
                title_text.Text = text;
                // "center" anchors the text's middle at half the band width, "left" anchors its
                // start at 0, and any other value anchors its end at the full width. X ignores
                // holder.X, which is 0 for the title band.
                title_text.X = positionX == "center" ? holder.Width / 2 : positionX == "left" ? 0 : holder.Width;
                title_text.TextAnchor = (positionX == "center" ? SvgTextAnchor.Middle : positionX == "left" ? SvgTextAnchor.Start : SvgTextAnchor.End);
                // Y is the vertical middle of the band, and this is the text baseline, so the
                // glyphs sit slightly above the centre line.
                title_text.Y = holder.Y + (holder.Height / 2);
                title_text.Fill = t_Fill;
                title_text.FontFamily = t_Font;
                title.Children.Add(title_text);
                doc.Children.Add(title);
            }
        }

        /// <summary>
        /// Draws one ring per value column, outermost first. Each row is one sector in every ring
        /// with one colour throughout, so a row keeps the same colour across rings and in its
        /// legend swatch.
        /// </summary>
        private static void Draw_Chart(SvgDocument doc, OptionSet options, Context context, List<string> LabelList, List<double>[] ValueList, List<string> ColumnLabel, RectangleF holderL, RectangleF holderC) {
            // A new Random is made on each call, so rows with no sector.fill option get different
            // colours on every render.
            Random random = new Random();
            List<SvgColourServer> Colour = new List<SvgColourServer>();
            int eradio = options.GetOptionalValue(OPTION_EXTERNAL_RADIUS, DEFAULT_OPTION_EXTERNAL_RADIUS).ToInt();
            int intradio = options.GetOptionalValue(OPTION_INTERNAL_RADIUS, DEFAULT_OPTION_INTERNAL_RADIUS).ToInt();
            
            //Label Value
            float LV_FontSize = options.GetOptionalValue(OPTION_LABEL_VALUE_FONT_SIZE, DEFAULT_OPTION_LABEL_VALUE_FONT_SIZE).ToFloat();
            SvgColourServer LV_Fill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LABEL_VALUE_FILL, DEFAULT_OPTION_LABEL_VALUE_FILL)));
            System.Drawing.Font LV_Font = new System.Drawing.Font(options.GetOptionalValue(OPTION_LABEL_VALUE_FONT, DEFAULT_OPTION_LABEL_VALUE_FONT), LV_FontSize);

            //Label Legend
            float LL_FontSize = options.GetOptionalValue(OPTION_LABEL_LEGEND_FONT_SIZE, DEFAULT_OPTION_LABEL_LEGEND_FONT_SIZE).ToFloat();
            SvgColourServer LL_Fill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LABEL_LEGEND_FILL, DEFAULT_OPTION_LABEL_LEGEND_FILL)));
            System.Drawing.Font LL_Font = new System.Drawing.Font(options.GetOptionalValue(OPTION_LABEL_LEGEND_FONT, DEFAULT_OPTION_LABEL_LEGEND_FONT), LL_FontSize);

            //Sector
            SvgColourServer S_Stroke_Fill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_SECTOR_STROKE_FILL, DEFAULT_OPTION_SECTOR_STROKE_FILL)));
            string S_Stroke_Width_Text = options.GetOptionalValue(OPTION_SECTOR_STROKE_WIDTH, string.Empty);
            float S_Stroke_Width = (float)S_Stroke_Width_Text.ParseOptionalValue_Double(DEFAULT_OPTION_SECTOR_STROKE_WIDTH, context.Lang.Culture);
            string S_Stroke_Opacity_Text = options.GetOptionalValue(OPTION_SECTOR_STROKE_OPACITY, string.Empty);
            float S_Stroke_Opacity = (float)S_Stroke_Opacity_Text.ParseOptionalValue_Double(DEFAULT_OPTION_SECTOR_STROKE_OPACITY, context.Lang.Culture);
            string S_Fill_Opacity_Text = options.GetOptionalValue(OPTION_SECTOR_FILL_OPACITY, string.Empty);
            float S_Fill_Opacity = (float)S_Fill_Opacity_Text.ParseOptionalValue_Double(DEFAULT_OPTION_SECTOR_FILL_OPACITY, context.Lang.Culture);

            for (int i = 0; i < ValueList.Length; i++)
            {
                Color RandomColor = Color.FromArgb(random.Next(0, 255), random.Next(0, 255), random.Next(0, 255));
                // random.Next(0, 255) gives 0 to 254 per channel. The fallback text is "#" plus
                // the colour's Name, which for a colour built with FromArgb is its hex ARGB value.
                Colour.Add(new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_SECTOR_FILL + i, "#" + RandomColor.Name))));
            }

            SvgDefinitionList defs = new SvgDefinitionList();

            //calculos
            int paneldegree = 360;
            // cx leaves the outer radius plus 5% of the chart width from the left edge; eradio 150
            // and width 360 give cx 168. cy is the vertical middle of the chart band.
            float cx = eradio + (holderC.Width*0.05f);
            float cy = holderC.Y + holderC.Height / 2;
            // Degrees to radians, that is π/180.
            float degToRad = (float)0.017453292;

            // k is 1-based, so ring k reads column k - 1 of each row's values and ring name k - 1.
            for (int k = 1; k <= ColumnLabel.Count; k++)
            {
                double Summa = 0;
                float w = 0;
                float w2 = 0;


                
                for (int i = 0; i < ValueList.Length; i++)
                {
                    // The column total is what each sector's share of 360 degrees is measured
                    // against.
                    Summa += ValueList[i][k - 1];
                }

                ////PATHS
                float xPath = (float)(cx + ((eradio + LL_FontSize) * Math.Cos(-180 * degToRad)));
                float xxPath = (float)(cx + ((eradio + LL_FontSize) * Math.Cos(-270 * degToRad)));
                float yPath = (float)(cy + ((eradio + LL_FontSize) * Math.Sin(-180 * degToRad)));
                float yyPath = (float)(cy + ((eradio + LL_FontSize) * Math.Sin(-270 * degToRad)));

                // Path ids run "path1", "path2" and so on, one per ring; the text on each path
                // names the ring's column.
                Draw_CircularLabel(doc, defs, "path" + k, xPath, xxPath, yPath, yyPath, eradio, ColumnLabel[k - 1], LL_FontSize, LL_Font, LL_Fill);

                for (int i = 0; i < ValueList.Length; i++)
                {
                    // Legend entries are drawn only while the first ring is built, so each row
                    // gets exactly one, stacked every two font sizes down the legend column.
                    if (k == 1) //Pintar Legends
                    {
                        Draw_Legend(doc, LabelList[i], LL_FontSize, LL_Fill, LL_Font, (holderL.X), (holderL.Y + (i * (LL_FontSize * 2))), S_Stroke_Fill, S_Stroke_Opacity, S_Stroke_Width, Colour[i], S_Fill_Opacity);
                    }
                    // w2 is the running end angle. For values 30 and 10 (Summa 40), the first
                    // sector ends at 270 and the second at 360. A column that sums to zero leaves
                    // every sector zero degrees wide.
                    w2 += Summa == 0 ? 0 : (float)((paneldegree * ValueList[i][k - 1]) / Summa);
                    // A sector of the whole ring ends just short of where it starts, as an arc that ends where it starts draws nothing
                    w2 = Math.Min(w2, w + paneldegree - 0.01f);
                    // Angles are negated, so with SVG's downward y axis the sectors run
                    // counterclockwise on screen from the 3 o'clock point. The x1/y1 and x2/y2
                    // points lie on the outer circle; the xx and yy points lie on the inner one.
                    float x1 = (float)(cx + (eradio * Math.Cos(-w * degToRad)));
                    float x2 = (float)(cx + (eradio * Math.Cos(-w2 * degToRad)));
                    float y1 = (float)(cy + (eradio * Math.Sin(-w * degToRad)));
                    float y2 = (float)(cy + (eradio * Math.Sin(-w2 * degToRad)));
                    float xx1 = (float)(cx + (intradio * Math.Cos(-w * degToRad)));
                    float xx2 = (float)(cx + (intradio * Math.Cos(-w2 * degToRad)));
                    float yy1 = (float)(cy + (intradio * Math.Sin(-w * degToRad)));
                    float yy2 = (float)(cy + (intradio * Math.Sin(-w2 * degToRad)));
                    // The large-arc flag is needed once a sector spans over 180 degrees; the
                    // 270-degree sector in the example above is Large and the 90-degree one is
                    // Small.
                    Draw_Sector(doc, x1, x2, y1, y2, xx1, xx2, yy1, yy2, eradio, intradio, (w2 - w > 180 ? SvgArcSize.Large : SvgArcSize.Small), S_Stroke_Fill, S_Stroke_Width, S_Stroke_Opacity, Colour[i], S_Fill_Opacity);
                    //Labels
                    if (ValueList[i][k - 1] > 0)
                    {
                        // The label sits at the sector's middle angle, halfway through the band;
                        // values of zero or less get no label. (eradio - intradio) / 2 is integer
                        // division, so radii 100 and 71 give 71 + 14 = 85.
                        float ang = (w + w2) / 2;
                        double rad = (intradio + ((eradio - intradio) / 2));
                        float x = (float)(cx + (rad * Math.Cos(-ang * degToRad)));
                        float y = (float)(cy + (rad * Math.Sin(-ang * degToRad)));
                        Draw_LabelValue(doc, (ValueList[i][k - 1].ToString()), LV_FontSize, LV_Fill, LV_Font, x, y);
                    }
                    // The next row's sector starts where this one ended.
                    w = w2;
                }

                // Each inner ring keeps the same thickness and sits one font size plus 5 inside
                // the previous ring, leaving room for its circular label. Outer 100, inner 70 and
                // font 12 give a next ring of outer 53 and inner 23.
                int temp = eradio - intradio;
                eradio = intradio - Convert.ToInt32(LL_FontSize + 5);//+ extra space between xPath...
                intradio = ((intradio - (temp + Convert.ToInt32(LL_FontSize + 5))));

            }
            // Definitions go last. textPath references find their paths by id wherever those paths
            // sit in the document.
            doc.Children.Add(defs);
        }

        /// <summary>
        /// Draws a square swatch with a side of one font size at (x, y), stroked and filled like
        /// the sectors. The text starts two font sizes to the right, with its baseline at y + size
        /// so it lines up with the swatch bottom.
        /// </summary>
        private static void Draw_Legend(SvgDocument doc, string text, float lSize, SvgColourServer lFill, Font lFont, float x, float y, SvgColourServer sFill, float SO, float SW, SvgColourServer rFill, float FO) {
            SvgText lText = new SvgText();
            lText.Text = text;
            lText.FontSize = lSize;
            lText.Fill = lFill;
            lText.FontFamily = lFont;
            lText.X = x + (2 * lSize);
            lText.Y = y + lSize;
            lText.Class = "tooltip";

            SvgRectangle rectangle = new SvgRectangle();
            rectangle.Width = lText.FontSize.Value;
            rectangle.Height = lText.FontSize.Value;
            rectangle.Stroke = sFill;
            rectangle.StrokeWidth = SW;
            rectangle.StrokeOpacity = SO;
            rectangle.Fill = rFill;
            rectangle.FillOpacity = FO;
            rectangle.X = x;
            rectangle.Y = y;
            doc.Children.Add(rectangle);
            doc.Children.Add(lText);
        }

        /// <summary>
        /// The text is centred horizontally on (x, y), and y is its baseline, so the number sits
        /// slightly above the point.
        /// </summary>
        private static void Draw_LabelValue(SvgDocument doc, string text, float FontSize, SvgColourServer Fill, Font FontFamily, float x, float y) {
            SvgText lText = new SvgText();
            lText.TextAnchor = SvgTextAnchor.Middle;
            lText.Text = text;
            lText.FontSize = FontSize;
            lText.Fill = Fill;
            lText.FontFamily = FontFamily;
            lText.Class = "tooltip";
            lText.X = x;
            lText.Y = y;
            doc.Children.Add(lText);
        }

        /// <summary>
        /// The path runs from (px2, py2) along a large arc of radius r + FontSize to (px1, py1) and
        /// is then closed. That radius matches the distance Draw_Chart used for both endpoints, so
        /// the arc passes through them. The path is only stored in defs; the visible text follows
        /// it through a textPath that points to "#id".
        /// </summary>
        private static void Draw_CircularLabel(SvgDocument doc, SvgDefinitionList defs, string id, float px1, float px2, float py1, float py2, float r, string text, float FontSize, Font cFont, SvgColourServer cFill) {
            SvgText Label = new SvgText();
            SvgPath path = new SvgPath() { ID = id };
            path.PathData.Add(new SvgMoveToSegment(new PointF(px2, py2)));
            path.PathData.Add(new SvgArcSegment(path.PathData.Last.End, r + FontSize, r + FontSize, 0, SvgArcSize.Large, SvgArcSweep.Negative, new PointF(px1, py1)));
            path.PathData.Add(new SvgClosePathSegment());
            
            defs.Children.Add(path);

            Label.FontSize = FontSize;
            Label.Fill = cFill;
            Label.FontFamily = cFont;
            Label.Class = "tooltip";

            SvgTextPath tPath = new SvgTextPath();
            tPath.ReferencedElement = ("#" + id);
            tPath.FontSize = FontSize;
            tPath.Text = text;

            Label.Children.Add(tPath);
            doc.Children.Add(Label);
        }

        /// <summary>
        /// Outlines one band segment: it moves to the inner start, draws a line out to the outer
        /// start, follows the outer arc to the outer end, draws a line in to the inner end, and
        /// returns along the inner arc with the opposite sweep before closing. Both arcs use the
        /// same size flag because they span the same angle. With rin 0 both inner points fall on
        /// the centre and the shape becomes a pie wedge.
        /// </summary>
        private static void Draw_Sector(SvgDocument doc, float x1, float x2, float y1, float y2, float xx1, float xx2, float yy1, float yy2, float r, float rin, SvgArcSize size, SvgColourServer SF, float SW, float SO, SvgColourServer F, float FO) {
            SvgPath MyFigure = new SvgPath();
            MyFigure.PathData.Add(new SvgMoveToSegment(new PointF(xx1, yy1)));
            MyFigure.PathData.Add(new SvgLineSegment(new PointF(xx1, yy1), new PointF(x1, y1)));
            MyFigure.PathData.Add(new SvgArcSegment(new PointF(x1, y1), r, r, 0, size, SvgArcSweep.Negative, new PointF(x2, y2)));
            MyFigure.PathData.Add(new SvgLineSegment(new PointF(x2, y2), new PointF(xx2, yy2)));
            MyFigure.PathData.Add(new SvgArcSegment(new PointF(xx2, yy2), rin, rin, 0, size, SvgArcSweep.Positive, new PointF(xx1, yy1)));
            MyFigure.PathData.Add(new SvgClosePathSegment());

            MyFigure.Stroke = SF;
            MyFigure.StrokeWidth = SW;
            MyFigure.StrokeOpacity = SO;
            MyFigure.Fill = F;
            MyFigure.FillOpacity = FO;
            MyFigure.Class = "tooltip";

            doc.Children.Add(MyFigure);
        }
        #endregion

    }
}
