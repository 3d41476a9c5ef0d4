/*
 * Turns a DataTable into an SVG pie, semicircle or ring chart, with an optional title and legend.
 * __GenerateChart reads the layout options and splits the document height into title, chart and
 * legend bands stacked from the top. It then builds three row-aligned lists: one colour, one value
 * and one label per table row. Draw_Title, Draw_Chart and Draw_Legends each add their own group to
 * the shared SvgDocument. Draw_Chart calls Draw_Sector once per row to build each slice path.
 * Because the colour list is shared, legend mark i takes the same fill as sector i.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Web;
using Toolkit.Charting.Engines;
using Toolkit.Charting.Model;
using Toolkit.Core.CodeGen;
using Toolkit.Core.DataTypes;
using Toolkit.Core.Extensions;
using Toolkit.Drawing.SVG;
using Toolkit.Drawing.SVG.DOM.Basic_Shapes;
using Toolkit.Drawing.SVG.DOM;
using Toolkit.Drawing.SVG.DOM.Pathing;
using Toolkit.Drawing.SVG.DOM.Paths;
using Toolkit.Drawing.SVG.DOM.Document_Structure;
using Toolkit.Drawing.SVG.DOM.DataTypes;
using Toolkit.Drawing.SVG.DOM.Text;
using Toolkit.Drawing.SVG.DOM.Transforms;

namespace Toolkit.Charting.Providers.Render {
    /// <summary>
    ///  This chart supports a wide range of customizations through options.
    /// </summary>
     
    public class CircularChart : AChartSVGRenderProvider {
        /// <summary>
        /// Defaults are strings or numbers that are parsed when used. All three layout shares
        /// default to "0%", so a chart with no layout options comes out as an empty SVG of the
        /// requested size.
        /// </summary>
        private static string DEFAULT_OPTION_LAYOUT_PLACEHOLDERS = "false";
        private static string DEFAULT_OPTION_LAYOUT_TITLE = "0%";
        private static string DEFAULT_OPTION_LAYOUT_CIRCLE = "0%";
        private static string DEFAULT_OPTION_LAYOUT_LEGENDS = "0%";
        private static string DEFAULT_OPTION_CHART_TOTAL_ANGLE = "180";
        private static string DEFAULT_OPTION_CHART_INTERNAL_RADIUS = "0%";
        private static string DEFAULT_OPTION_TITLE_TEXT = string.Empty;
        private static string DEFAULT_OPTION_TITLE_POSITION_X = "center";
        private static string DEFAULT_OPTION_TITLE_FILL = "Black";
        private static string DEFAULT_OPTION_TITLE_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_TITLE_FONT_SIZE = "16";

        private static string DEFAULT_OPTION_SECTOR_STROKE_FILL = "Black";
        private static double DEFAULT_OPTION_SECTOR_STROKE_WIDTH = 1;
        private static double DEFAULT_OPTION_SECTOR_STROKE_FILL_OPACITY = 1.0;
        private static double DEFAULT_OPTION_SECTOR_FILL_OPACITY = 0.7;
        private static string DEFAULT_OPTION_MARK_TYPE = "rectangle";
        private static string DEFAULT_OPTION_LABEL_POSITION_X = "left";
        private static string DEFAULT_OPTION_LABEL_FILL = "Black";
        private static string DEFAULT_OPTION_LABEL_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_LABEL_FONT_SIZE = "12";
        private static string DEFAULT_OPTION_LABEL_POSITION_DISPLAY = "vertical";
        private static string DEFAULT_OPTION_ARC_COMPATIBILITY = "true";
        
        /// <summary>
        /// Option keys are looked up in the chart's OptionSet exactly as written, so renaming a key
        /// breaks charts that are already configured.
        /// </summary>
        private static string OPTION_LAYOUT_PLACEHOLDERS = "layout.placeholders";
        private static string OPTION_LAYOUT_TITLE = "layout.title";
        private static string OPTION_LAYOUT_CIRCLE = "layout.circle";
        private static string OPTION_LAYOUT_LEGENDS = "layout.legends";
        private static string OPTION_CHART_TOTAL_ANGLE = "chart.total.angle";
        private static string OPTION_CHART_INTERNAL_RADIUS = "chart.internal.radious";
        private static string OPTION_TITLE_TEXT = "title.text";
        private static string OPTION_TITLE_POSITION_X = "title.position.x";
        private static string OPTION_TITLE_FILL = "title.fill";
        private static string OPTION_TITLE_FONT = "title.font";
        private static string OPTION_TITLE_FONT_SIZE = "title.font.size";
        private static string OPTION_SECTOR_STROKE_FILL = "sector.stroke.fill";
        private static string OPTION_SECTOR_STROKE_WIDTH = "sector.stroke.width";
        private static string OPTION_SECTOR_STROKE_FILL_OPACITY = "sector.stroke.fill.opacity";
        private static string OPTION_SECTOR_FILL_OPACITY = "sector.fill.opacity";
      
        /// <summary>
        /// Only this base key is advertised. Lookups append the row index, so row 0 reads
        /// "sector.fill.data0" and row 1 reads "sector.fill.data1".
        /// </summary>
        private static string OPTION_SECTOR_FILL = "sector.fill.data";
        private static string OPTION_MARK_TYPE = "mark.type";
        private static string OPTION_LABEL_POSITION_X = "label.position.x";
        private static string OPTION_LABEL_FILL = "label.fill";
        private static string OPTION_LABEL_FONT = "label.font";
        private static string OPTION_LABEL_FONT_SIZE = "label.font.size";
        private static string OPTION_LABEL_POSITION_DISPLAY = "label.position.display";
        private static string OPTION_LABEL_COLUMN_NAME = "label.column.name";
        private static string OPTION_ARC_COMPATIBILITY = "arc.compatibility";
        private static string OPTION_VALUE_COLUMN_ROW = "value.column.row";
       
        /// <summary>
        /// Shared converter that turns option strings such as "Black" into System.Drawing.Color.
        /// Every colour read below casts its result to Color.
        /// </summary>
        private static SvgColourConverter ColourConvert = new SvgColourConverter();

        /// <summary>
        /// Adds this renderer's keys to whatever the base provider offers and returns the same list
        /// instance.
        /// </summary>
        public override IList<Option> GetAvailableOptions(){
          
            IList<Option> options = base.GetAvailableOptions();
            options.Add(new Option(OPTION_LAYOUT_TITLE));
            options.Add(new Option(OPTION_LAYOUT_CIRCLE));
            options.Add(new Option(OPTION_LAYOUT_LEGENDS));
            options.Add(new Option(OPTION_LAYOUT_PLACEHOLDERS));
            options.Add(new Option(OPTION_CHART_TOTAL_ANGLE));
            options.Add(new Option(OPTION_CHART_INTERNAL_RADIUS));
            options.Add(new Option(OPTION_TITLE_TEXT));
            options.Add(new Option(OPTION_TITLE_FONT_SIZE));
            options.Add(new Option(OPTION_TITLE_POSITION_X));
            options.Add(new Option(OPTION_TITLE_FILL));
            options.Add(new Option(OPTION_TITLE_FONT));
            options.Add(new Option(OPTION_SECTOR_STROKE_FILL));
            options.Add(new Option(OPTION_SECTOR_STROKE_WIDTH));
            options.Add(new Option(OPTION_SECTOR_STROKE_FILL_OPACITY));
            options.Add(new Option(OPTION_SECTOR_FILL));
            options.Add(new Option(OPTION_SECTOR_FILL_OPACITY));
            options.Add(new Option(OPTION_MARK_TYPE));
            options.Add(new Option(OPTION_LABEL_POSITION_X));
            options.Add(new Option(OPTION_LABEL_POSITION_DISPLAY));
            options.Add(new Option(OPTION_LABEL_FONT_SIZE));
            options.Add(new Option(OPTION_LABEL_FILL));
            options.Add(new Option(OPTION_LABEL_FONT));
            options.Add(new Option(OPTION_ARC_COMPATIBILITY));
            options.Add(new Option(OPTION_VALUE_COLUMN_ROW));
            options.Add(new Option(OPTION_LABEL_COLUMN_NAME));
            return options;
        }

        /// <summary>
        /// Passes only the chart's options and the render width and height on; the rest of the
        /// Chart and RenderOptions is not read here.
        /// </summary>
        public override SvgDocument GenerateSVGChart(Chart chart, object data, RenderOptions render, Context context) {
            return __GenerateChart(chart.Options, data, render.Width, render.Height, context);
           }

        /// <summary>
        /// Builds the document in a fixed order: options, colours, layout boxes, placeholders, data
        /// lists, then title, chart and legends. Any other input type, including null, raises the
        /// exception at the end.
        /// </summary>
        public SvgDocument __GenerateChart(OptionSet options, object data, int width,
            int height, Context context) {
            SvgDocument doc = null;
            if (data != null && data is DataTable) {
                // A new Random is made on each call, so rows without a colour option get different
                // colours on every render.
                Random R = new Random();
                List<SvgColourServer> ColourList = new List<SvgColourServer>();
                DataTable table = data as DataTable;
                
                
                //Computing the parts of the chart
                Percentage TitlePercentage = options.GetOptionalValue(OPTION_LAYOUT_TITLE, DEFAULT_OPTION_LAYOUT_TITLE).ParseRequiredValue_Percentage();
                // Each percentage becomes a fraction of the document height in the layout code
                // below; a value of zero skips that band entirely.
                Percentage ChartPercentage = options.GetOptionalValue(OPTION_LAYOUT_CIRCLE, DEFAULT_OPTION_LAYOUT_CIRCLE).ParseRequiredValue_Percentage();
                Percentage LabelsPercentage = options.GetOptionalValue(OPTION_LAYOUT_LEGENDS, DEFAULT_OPTION_LAYOUT_LEGENDS).ParseRequiredValue_Percentage();
                bool Placeholders = options.GetOptionalValue(OPTION_LAYOUT_PLACEHOLDERS, DEFAULT_OPTION_LAYOUT_PLACEHOLDERS).ParseRequiredValue_Bool();
                // The default column names are read eagerly, even when the option is set, so the
                // table needs at least two columns. By default labels come from column 0 and
                // values from column 1.
                string ValueColumn = options.GetOptionalValue(OPTION_VALUE_COLUMN_ROW, table.Columns[1].ColumnName);
                string LabelColumn = options.GetOptionalValue(OPTION_LABEL_COLUMN_NAME, table.Columns[0].ColumnName);

                //Create the array of random or specified colors
                for(int i=0;i<table.Rows.Count;i++){ 
                    // Adds one colour per row, in row order, so colour i belongs to value i and
                    // label i.
                    if (!string.IsNullOrEmpty(ValueColumn)){
                	// The random default is built and consumed even when the option is present.
                	// R.Next(0,255) yields 0 to 254 for each channel.
                	Color SectorColor = (Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_SECTOR_FILL+i, "#"+Color.FromArgb(R.Next(0,255), R.Next(0,255), R.Next(0,255)).Name));
                    ColourList.Add(new SvgColourServer(SectorColor));
                    }
                }
                // The document is created only after the colour options have converted, so a bad
                // colour string throws before any SVG exists.
                doc = new SvgDocument();
                doc.ElementName = "svg";
                //Define and adjust the main dimensions of the chart
                doc.Height = (float)height;
                doc.Width = (float)width;
                // The viewBox matches the pixel size, so every coordinate below is in pixels.
                doc.ViewBox = new SvgViewBox(0, 0, width, height);
                
                //Computing the subdivision of the chart
                RectangleF titleBox = new RectangleF(0, 0, width, 0);
                RectangleF chartBox = new RectangleF(0, 0, width, 0);
                RectangleF labelsBox = new RectangleF(0, 0, width, 0);
                // Startpoint is the running top edge. For height 400 with title 10%, circle 60%
                // and legends 30%, the bands cover 0–40, 40–280 and 280–400. A band with 0% keeps
                // Y 0 and height 0. The shares are not capped, so a total above 100% pushes later
                // bands past the document height.
                float Startpoint=0f;
                if (TitlePercentage.Value > 0) {
                    titleBox.Height=(float)(height * TitlePercentage.Value);
                    titleBox.Y = Startpoint;
                    Startpoint += titleBox.Height;
                }
                if (ChartPercentage.Value > 0) {
                    chartBox.Height = (float)(height * ChartPercentage.Value);
                    chartBox.Y = Startpoint;
                    Startpoint += chartBox.Height;
                }
                if (LabelsPercentage.Value > 0) {
                    labelsBox.Height=(float)(height * LabelsPercentage.Value);
                    labelsBox.Y = Startpoint;
                    Startpoint += labelsBox.Height;
                }
                // Placeholders are added before any content, so in SVG paint order they lie
                // underneath the title, chart and legend.
                if (Placeholders) {
                    Primitives.AddPlaceHolder(doc, titleBox);
                    Primitives.AddPlaceHolder(doc, chartBox);
                    Primitives.AddPlaceHolder(doc, labelsBox);
                }
                String valor=String.Empty;
                // These lists are filled per row and indexed in parallel with ColourList by
                // Draw_Chart and Draw_Legends.
                List<double>ValueList=new List<double>();
                List<string>LabelList=new List<string>();
                foreach (DataRow row in table.Rows){
                    if (!string.IsNullOrEmpty(ValueColumn)){
                        // Double quotes are stripped before parsing. double.Parse uses the current
                        // thread culture here, not context.Lang.Culture, and a non-numeric cell
                        // throws FormatException.
                        valor = row[ValueColumn].ToString().Replace("\"", "");
                        // A null cell counts as 0, so its sector gets zero angle but still gets a
                        // path, colour and tooltip.
                        ValueList.Add(row.IsNull(ValueColumn) ? 0 : double.Parse(valor));
                    }
                    // Labels are kept as text exactly as they appear after quote removal; an empty
                    // cell gives an empty legend entry.
                    if (!string.IsNullOrEmpty(LabelColumn)){
                        valor = row[LabelColumn].ToString().Replace("\"", "");
                        LabelList.Add(valor);
                    }
                }
                    

                //Crear el titulo
                
                if (TitlePercentage.Value > 0) {
                    // Each band is drawn only when its share is above zero, but the colour and
                    // value lists are built regardless.
                    Draw_Title(doc, options, titleBox);
                }
                //Dibujar el grafico circular 
                if (ChartPercentage.Value > 0) {
                    // The chart is added after the title, so it paints over the title band if the
                    // two overlap.
                    Draw_Chart(doc, options, ValueList, ColourList, LabelList,context,chartBox);
                }
                //Crear las etiquetas
                if (LabelsPercentage.Value > 0) {
                    // The legend gets the same ColourList as the chart, so mark colours match
                    // sector colours by row index.
                    Draw_Legends(doc, options, LabelList, ColourList, context, labelsBox);
                }
            }
            else {
                // The message includes the concrete renderer type name to show which provider
                // rejected the input.
                throw new System.Exception(GetType().FullName+ " requires a valid table value as its input data");
            }
            return doc;
        }

        /// <summary>
        /// Draw the chart title
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="options"></param>
        private static void Draw_Title(SvgDocument doc,OptionSet options, RectangleF holder) {
            // All title options are parsed before the empty-text check, so an invalid colour or
            // font size throws even when no title is drawn.
            string TitleText = options.GetOptionalValue(OPTION_TITLE_TEXT, DEFAULT_OPTION_TITLE_TEXT);
            string TitlePosition = options.GetOptionalValue(OPTION_TITLE_POSITION_X, DEFAULT_OPTION_TITLE_POSITION_X);
            float titlefontsize = options.GetOptionalValue(OPTION_TITLE_FONT_SIZE, DEFAULT_OPTION_TITLE_FONT_SIZE).ToFloat();
            SvgColourServer titleColor = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_TITLE_FILL, DEFAULT_OPTION_TITLE_FILL)));
            Font titlefont = new Font(options.GetOptionalValue(OPTION_TITLE_FONT, DEFAULT_OPTION_TITLE_FONT), titlefontsize);
            // An empty title text adds nothing, not even the "Title" group.
            if (!string.IsNullOrEmpty(TitleText)){
                SvgGroup grp=new SvgGroup {ID="Title"}; 
                // "center" anchors at mid-width and "left" at x 0. Any other value, such as
                // "right", anchors the end of the text at the holder's right edge. Y is the
                // vertical middle of the band, used as the text baseline.
                SvgText TitleChart = new SvgText {
                    FontSize=titlefontsize,
                    Text = TitleText,
                    X=TitlePosition=="center"?holder.Width/2:TitlePosition=="left"? 0:holder.Width,
                    TextAnchor = TitlePosition=="center"? SvgTextAnchor.Middle: TitlePosition=="left"?SvgTextAnchor.Start:SvgTextAnchor.End,
                    Y = holder.Y + holder.Height / 2,
                    Fill = titleColor,
                    FontFamily = titlefont
                };
                grp.Children.Add(TitleChart);
                doc.Children.Add(grp);
            }
}
      
        /// <summary>
        /// Draw the Circular/Semicircular chart
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="options"></param>
        private static void Draw_Chart(SvgDocument doc, OptionSet options, List<double>ValueList, List<SvgColourServer>ColorList,List<string>LabelList , Context context, RectangleF holder) {
            // Angles are whole degrees; 180 gives a half disc and any value above 180 centres a
            // full disc in the band.
            int TotalAngle = options.GetOptionalValue(OPTION_CHART_TOTAL_ANGLE, DEFAULT_OPTION_CHART_TOTAL_ANGLE).ToInt();
            // For a 400×240 band at 180 degrees, StartX is 200 and StartY is 240, so the radius is
            // min(200, 240) × 0.95 = 190. The centre sits on the band's bottom edge, because the
            // semicircle opens upward.
            float StartX = holder.Width / 2; //StartX is the proportional width of the chart
            //If the angle is greater than 180 degrees, angle is initialized in the center, if it is less than 180 degrees angle is initialized far below and must deduce the height to calculate the center
            float StartY = TotalAngle>180 ? holder.Height/2: holder.Height;//StartY is the proportional height of the chart
            //Calculate the radius of the chart
            float Radius = StartX<StartY?StartX*0.95f:StartY*0.95f;
            //To calculate the actual centre add the height above the holder, whatever the angle.
            StartY += holder.Y;
            // The inner radius is a share of the outer radius. Zero collapses the inner edge to
            // the centre, which gives solid pie slices; a larger share gives a ring.
            Percentage InternalRadius = options.GetOptionalValue(OPTION_CHART_INTERNAL_RADIUS, DEFAULT_OPTION_CHART_INTERNAL_RADIUS).ParseRequiredValue_Percentage();
            // Convert.ToInt32 rounds to the nearest integer, with ties going to the even number.
            // For radius 190 at 40%, 76.0 becomes 76.
            int InRadius =  Convert.ToInt32(Radius * InternalRadius.Value);
            // True draws each curved edge as a single SVG arc. False approximates it with straight
            // segments one degree apart in Draw_Sector.
            bool ArcCompatibility = options.GetOptionalValue(OPTION_ARC_COMPATIBILITY, DEFAULT_OPTION_ARC_COMPATIBILITY).ParseRequiredValue_Bool();
            
            SvgColourServer SectorColorBorder = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_SECTOR_STROKE_FILL, DEFAULT_OPTION_SECTOR_STROKE_FILL)));
            string SectorStrokeWidthString = options.GetOptionalValue(OPTION_SECTOR_STROKE_WIDTH, string.Empty);
            // Unset options give an empty string, which is passed with the numeric default to
            // ParseOptionalValue_Double using the context's culture.
            float SectorStrokeWidth = (float)SectorStrokeWidthString.ParseOptionalValue_Double(DEFAULT_OPTION_SECTOR_STROKE_WIDTH, context.Lang.Culture);
      
            string SectorStrokeFillOpacityString = options.GetOptionalValue(OPTION_SECTOR_STROKE_FILL_OPACITY, string.Empty);
            float SectorStrokeFillOpacity = (float)SectorStrokeFillOpacityString.ParseOptionalValue_Double(DEFAULT_OPTION_SECTOR_STROKE_FILL_OPACITY, context.Lang.Culture);
     
            string SectorFillOpacityString = options.GetOptionalValue(OPTION_SECTOR_FILL_OPACITY, string.Empty);
            float SectorFillOpacity = (float)SectorFillOpacityString.ParseOptionalValue_Double(DEFAULT_OPTION_SECTOR_FILL_OPACITY, context.Lang.Culture);

            // One group holds every sector so that a single translate moves the whole chart.
            SvgGroup ChartGroup = new SvgGroup();
            //Each sector are formed by two arcs and two radios, the radios are to close the sector
            float StartAngle = 0;
            float EndAngle = 0;
            // The sum decides each sector's share of TotalAngle; a zero sum makes every sector
            // zero degrees wide instead of dividing by zero.
            double SumValue = ValueList.Sum();
            // End angles accumulate. For values 1, 1 and 2 over 180 degrees, the sectors span
            // 0–45, 45–90 and 90–180.
            for (int i=0;i<ValueList.Count;i++){
                //Computing the angles of every sector
                EndAngle +=  SumValue == 0 ? 0 : (float)(TotalAngle * ValueList[i] / SumValue);
                //generate the SvgPath for each sector
                SvgPath PathChart = new SvgPath();
                PathChart.Stroke = SectorColorBorder;
                PathChart.StrokeWidth = SectorStrokeWidth;
                PathChart.StrokeOpacity = SectorStrokeFillOpacity;
                // ColorList and LabelList are indexed by the same i, so both must hold at least as
                // many entries as ValueList.
                PathChart.Fill = ColorList[i];
                PathChart.FillOpacity = SectorFillOpacity;
                // IDs of the form "a.<i>.graph" share the row index with the legend's
                // "a.<i>.text-legend" and "a.<i>.mark-legend" IDs.
                PathChart.ID = "a." + i + ".graph";
                PathChart.Class = "tooltip";
                PathChart.Title = LabelList[i] + ": " + ValueList[i];
                // The next sector starts exactly where this one ended, so the sectors tile the
                // total angle without gaps.
                ChartGroup.Children.Add(Draw_Sector(PathChart, StartX, StartY, Radius, InRadius, StartAngle, EndAngle, ArcCompatibility));
                StartAngle = EndAngle;
            }
            //Verifying if the chart fit on the holder and adjusting its position
            float yc =(holder.Height - (TotalAngle > 180 ? 2 * Radius: Radius)) / 2;
            // With the 400×240 semicircle, yc = (240 − 190) / 2 = 25. The group moves up 25, so
            // the arc spans y 25 to 215 within the band. Above 180 degrees, the group moves down
            // by yc instead. At 360 degrees in the same band, the radius is 114 and the shift is
            // 6.
            ChartGroup.Transforms = new SvgTransformCollection {new SvgTranslate(0, TotalAngle > 180 ? yc: -yc)};
            doc.Children.Add(ChartGroup);
        }
        /// <summary>
        /// Lays out one mark and one text per label, either stacked in a column or in a single row.
        /// A row that runs past the band width is then wrapped onto later lines.
        /// </summary>
        private static void Draw_Legends(SvgDocument doc, OptionSet options, List<string>LabelsList, List<SvgColourServer>ColorList, Context context, RectangleF holder) {
            string LabelPositionDisplay = options.GetOptionalValue(OPTION_LABEL_POSITION_DISPLAY, DEFAULT_OPTION_LABEL_POSITION_DISPLAY);
            string LabelPositionX = options.GetOptionalValue(OPTION_LABEL_POSITION_X, DEFAULT_OPTION_LABEL_POSITION_X);
            string MarkType = options.GetOptionalValue(OPTION_MARK_TYPE, DEFAULT_OPTION_MARK_TYPE);
            float labelfontsize = options.GetOptionalValue(OPTION_LABEL_FONT_SIZE, DEFAULT_OPTION_LABEL_FONT_SIZE).ToFloat();
            SvgColourServer labelColor = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LABEL_FILL, DEFAULT_OPTION_LABEL_FILL)));
            Font labelfont = new Font(options.GetOptionalValue(OPTION_LABEL_FONT, DEFAULT_OPTION_LABEL_FONT), labelfontsize);
            SvgColourServer SectorColorBorder = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_SECTOR_STROKE_FILL, DEFAULT_OPTION_SECTOR_STROKE_FILL)));
            string SectorStrokeWidthString = options.GetOptionalValue(OPTION_SECTOR_STROKE_WIDTH, string.Empty);
            // The legend marks reuse the sector stroke and opacity options, so they look like the
            // slices.
            float LegendsStrokeWidth = (float)SectorStrokeWidthString.ParseOptionalValue_Double(DEFAULT_OPTION_SECTOR_STROKE_WIDTH, context.Lang.Culture);
         
            string SectorStrokeFillOpacityString = options.GetOptionalValue(OPTION_SECTOR_STROKE_FILL_OPACITY, string.Empty);
            float LegendsStrokeFillOpacity = (float)SectorStrokeFillOpacityString.ParseOptionalValue_Double(DEFAULT_OPTION_SECTOR_STROKE_FILL_OPACITY, context.Lang.Culture);
       
            string SectorFillOpacityString = options.GetOptionalValue(OPTION_SECTOR_FILL_OPACITY, string.Empty);
            float LegendsFillOpacity = (float)SectorFillOpacityString.ParseOptionalValue_Double(DEFAULT_OPTION_SECTOR_FILL_OPACITY, context.Lang.Culture);
            
            // Children are added in pairs, mark then text, so even indices hold marks and odd
            // indices hold texts. The wrapping code below depends on this order.
            SvgGroup LabelsGroup= new SvgGroup();
            float MaxWidth=0f;
            // The first baseline is one font size below the band top, so the first line of text
            // sits inside the band.
            float StartY=holder.Y+labelfontsize;
            SvgText LabelText;
            SvgRectangle BorderRectangle;
            SvgCircle BorderCircle;
            // Every label needs a colour at the same index in ColorList.
            for (int i=0;i<LabelsList.Count;i++){ 
                //Generate the legend Text
                LabelText = new SvgText();
                LabelText.Text = LabelsList[i];
                LabelText.FontSize = labelfontsize;
                LabelText.Fill = labelColor;
                LabelText.FontFamily = labelfont;
                LabelText.Class = "showInOut";
                LabelText.ID = "a." + i + ".text-legend";
                //Generate the mark rectangle or circle
                BorderRectangle = new SvgRectangle();
                BorderCircle = new SvgCircle();
                //Adjust the position of the legend to be horizontal or vertical
                if (LabelPositionDisplay.Equals("horizontal")) {
                    // In horizontal mode StartY never changes, so every entry starts on the same
                    // line.
                    LabelText.TextAnchor = SvgTextAnchor.Start;
                    // At this point the last child is the previous row's text, because this row's
                    // mark has not been added yet. Each entry starts two font sizes after that
                    // text's right edge; the first starts at 2 × font size.
                    LabelText.X = !LabelsGroup.HasChildren() ? 2 * labelfontsize : ((SvgVisualElement)LabelsGroup.Children.Last()).Bounds.Right + 2 * labelfontsize;
                    LabelText.Y = StartY;
                   
                } else {
                    // Vertical mode moves each following baseline down one font size; with size
                    // 12, baselines fall at Y+12, Y+24 and so on.
                    LabelText.Y = StartY;
                    LabelText.X = 2 * labelfontsize;
                    LabelText.TextAnchor = SvgTextAnchor.Start;
                    StartY += labelfontsize;
                }
                // Both marks sit to the left of the text. A rectangle starts 1.5 font sizes before
                // the text's left edge. A circle is centred one font size before it, and both are
                // raised to sit around the text's height.
                BorderRectangle.X = LabelText.Bounds.Left- labelfontsize - labelfontsize / 2;
                BorderCircle.CenterX = LabelText.Bounds.Left- labelfontsize;
                BorderRectangle.Y = (float)LabelText.Y - (float)LabelText.FontSize;
                BorderCircle.CenterY = (float)LabelText.Y - (float)LabelText.FontSize / 2;
                //Convert the mark into rectangle or circle
                if (MarkType.Equals("rectangle")) {
                    BorderRectangle.Width = LabelText.FontSize;
                    BorderRectangle.Height = LabelText.FontSize;
                    BorderRectangle.Stroke = SectorColorBorder;
                    BorderRectangle.StrokeWidth = LegendsStrokeWidth;
                    BorderRectangle.StrokeOpacity = LegendsStrokeFillOpacity;
                    BorderRectangle.Fill = ColorList[i];
                    BorderRectangle.FillOpacity = LegendsFillOpacity;
                    // The top edge is pushed down by the stroke width, so the mark's border stays
                    // level with the text line.
                    BorderRectangle.Y = (float)BorderRectangle.Y + (float)BorderRectangle.StrokeWidth;
                    BorderRectangle.Class = "showInOut";
                    BorderRectangle.ID = "a." + i + ".mark-legend";
                    LabelsGroup.Children.Add(BorderRectangle);
                }else {
                    BorderCircle.Radius = (float)LabelText.FontSize / 2;
                    BorderCircle.Stroke = SectorColorBorder;
                    BorderCircle.StrokeWidth = LegendsStrokeWidth;
                    BorderCircle.StrokeOpacity = LegendsStrokeFillOpacity;
                    BorderCircle.Fill = ColorList[i];
                    BorderCircle.FillOpacity = LegendsFillOpacity;
                    BorderCircle.CenterY = (float)BorderCircle.CenterY + (float)BorderCircle.StrokeWidth;
                    BorderCircle.ID = "a." + i + ".mark-legend";
                    BorderCircle.Class = "showInOut";
                    LabelsGroup.Children.Add(BorderCircle);
                }
                // MaxWidth tracks the widest text right edge; only the vertical alignment below
                // uses it.
                MaxWidth = MaxWidth > LabelText.Bounds.Right ? MaxWidth : LabelText.Bounds.Right;
                // The text is added after its mark, which keeps the mark–text pairing that the
                // wrapping loop relies on.
                LabelsGroup.Children.Add(LabelText);
              
            }
            // Vertical legends are shifted as one block. "center" splits the spare width evenly,
            // "right" leaves half a font size of margin, and any other value stays at the left.
            if (LabelPositionDisplay.Equals("vertical")) {
                LabelsGroup.Transforms = new SvgTransformCollection();
                if (LabelPositionX.Equals("center")){
                    // For a band 400 wide with MaxWidth 120, the block moves right by 140.
                    LabelsGroup.Transforms.Add(new SvgTranslate((holder.Width- MaxWidth) / 2));
                }else if (LabelPositionX.Equals("right")){
                    // For the same sizes at font 12, the block moves right by 400 − 120 − 6 = 274.
                    LabelsGroup.Transforms.Add(new SvgTranslate(holder.Width- MaxWidth - labelfontsize/2));
                }
                
            }else if (LabelsGroup.HasChildren() && ((SvgVisualElement)LabelsGroup.Children.Last()).Bounds.Right > holder.Width){
                //If for some reason the legend do not fit in the holder it is realigned and repositioned to fit
                float currentwidth;
                currentwidth =0;
                // Only text children update currentwidth, so the overflow test runs against the
                // most recent text's right edge.
                for (int j=0;j<LabelsGroup.Children.Count;j++){
                    if (LabelsGroup.Children[j] is SvgText) {
                        currentwidth = (LabelsGroup.Children[j] as SvgText)
                            .Bounds.Right;
                    }
                    // Index j is a text at this point, and j − 1 is its mark. Wrapping starts from
                    // that mark so the pair stays together.
                    if (currentwidth > holder.Width) {
                        // Every element from the overflowing pair to the end moves down one font
                        // size. Texts are re-placed half a font size after the preceding element;
                        // marks are placed one font size after it.
                        for (int i = j - 1; i < LabelsGroup.Children.Count; i++) {
                            if (LabelsGroup.Children[i] is SvgText) {
                                ((LabelsGroup.Children[i] as SvgText)).Y = (float)((LabelsGroup.Children[i] as SvgText)).Y + labelfontsize;
                                ((LabelsGroup.Children[i] as SvgText)).X = 
                                    (((SvgVisualElement)LabelsGroup.Children[i - 1])
                                        .Bounds.Right + labelfontsize / 2);
                            }else if (MarkType.Equals("rectangle")){
                                (LabelsGroup.Children[i] as SvgRectangle).Y =
                                    (float)(LabelsGroup.Children[i] as SvgRectangle).Y + labelfontsize;
                                // The mark that starts the new line takes the X of the first mark
                                // in the group, so every wrapped line lines up with the first
                                // entry.
                                if (i == j - 1) {
                                    (LabelsGroup.Children[i] as SvgRectangle).X =
                                        (LabelsGroup.Children.First() as SvgRectangle).X;
                                }else {
                                    (LabelsGroup.Children[i] as SvgRectangle).X =
                                        ((SvgVisualElement)LabelsGroup.Children[i - 1])
                                            .Bounds.Right + labelfontsize;
                                }
                            }else {
                                (LabelsGroup.Children[i] as SvgCircle).CenterY =
                                    (float)(LabelsGroup.Children[i] as SvgCircle).CenterY + labelfontsize;
                                if (i == j - 1) {
                                    (LabelsGroup.Children[i] as SvgCircle).CenterX =
                                        (LabelsGroup.Children.First() as SvgCircle).CenterX;
                                } else {
                                    (LabelsGroup.Children[i] as SvgCircle).CenterX = 
                                        ((SvgVisualElement)
                                            LabelsGroup.Children[i - 1])
                                        .Bounds.Right + labelfontsize;
                                }
                            }
                        }
                        // Resetting currentwidth lets the next text's bound decide again, so
                        // entries later in the row can wrap once more.
                        currentwidth = 0;
                    }
                }
            }
            // The legend is added last, so it paints over the chart if their bands overlap.
            doc.Children.Add(LabelsGroup);
        }
        /// <summary>
        /// Builds a closed ring-sector outline between radii rin and r, from startAngle to endAngle
        /// in degrees, centred on (cx, cy). With rin 0, every inner point is the centre, which
        /// gives a pie slice.
        /// </summary>
        private static SvgPath Draw_Sector(SvgPath Sector, float cx, float cy, float r, float rin,float startAngle, float endAngle, bool IsArcCompatibility) {
            //Convert to radians
            const float DEG_TO_RAD = 0.017453292F;
            // DEG_TO_RAD is π/180. Angles are negated because SVG y grows downward, so increasing
            // angles turn counter-clockwise on screen: 0 points right, 90 up and 180 left. This is
            // why a 180-degree chart is the upper half of a disc.
            float startX = (float)(cx + r * Math.Cos(-startAngle * DEG_TO_RAD));
            float endX = (float)(cx + r * Math.Cos(-endAngle * DEG_TO_RAD));
            float startY = (float)(cy + r * Math.Sin(-startAngle * DEG_TO_RAD));
            float endY = (float)(cy + r * Math.Sin(-endAngle * DEG_TO_RAD));

            // The inner points use the same angles at the inner radius, so the sector's straight
            // sides lie along radii.
            float startXin = (float)(cx + rin * Math.Cos(-startAngle * DEG_TO_RAD));
            float endXin = (float)(cx + rin * Math.Cos(-endAngle * DEG_TO_RAD));
            float startYin = (float)(cy + rin * Math.Sin(-startAngle * DEG_TO_RAD));
            float endYin = (float)(cy + rin * Math.Sin(-endAngle * DEG_TO_RAD));
            // The path runs from the inner start out to the outer start, along the outer edge to
            // the end angle, in to the inner end, back along the inner edge, and then closes.
            Sector.PathData.Add(new SvgMoveToSegment(new PointF(startXin, startYin)));
            Sector.PathData.Add(new SvgLineSegment(Sector.PathData.Last.End, new PointF(startX, startY)));
            if (IsArcCompatibility) {
                // The large-arc flag is needed for spans over 180 degrees; otherwise an arc
                // between the same two points would take the short way round.
                SvgArcSize largearc = endAngle - startAngle > 180 ? SvgArcSize.Large : SvgArcSize.Small;
                // An arc that ends where it starts draws nothing. A sector of 360 degrees or more
                // therefore first arcs to the diametrically opposite point, (2cx − x, 2cy − y),
                // and the second arc completes the circle.
                if (endAngle - startAngle >= 360) {
                    //An arc that ends where it starts draws nothing, so a whole circle goes by the opposite point first
                    Sector.PathData.Add(new SvgArcSegment(Sector.PathData.Last.End, r, r, 0, largearc, SvgArcSweep.Negative, new PointF(2 * cx - startX, 2 * cy - startY)));
                }
                // The negative sweep follows the counter-clockwise screen direction that the
                // negated angles produce, so the outer arc runs from the start angle to the end
                // angle.
                Sector.PathData.Add(new SvgArcSegment (Sector.PathData.Last.End, r, r, 0, largearc,
                    SvgArcSweep.Negative, new PointF(endX, endY)));
                Sector.PathData.Add(new SvgLineSegment( Sector.PathData.Last.End, new PointF(endXin, endYin)));
                if (endAngle - startAngle >= 360) {
                    // The inner edge is traversed in the opposite direction with a positive sweep,
                    // and is also split in two for a full circle.
                    Sector.PathData.Add(new SvgArcSegment(Sector.PathData.Last.End, rin, rin, 0, largearc, SvgArcSweep.Positive, new PointF(2 * cx - startXin, 2 * cy - startYin)));
                }
                Sector.PathData.Add(new SvgArcSegment(Sector.PathData.Last.End, rin, rin, 0, largearc,
                    SvgArcSweep.Positive, new PointF(startXin, startYin)));
            }else {
                // One straight segment per degree along the outer edge from the start angle. A
                // final segment to the exact end point covers any fractional remainder.
                for (float A = startAngle; A < endAngle; A++) {
                    float currentX = (float)(cx + r * Math.Cos(-A * DEG_TO_RAD));
                    float currentY = (float)(cy + r * Math.Sin(-A * DEG_TO_RAD));
                    Sector.PathData.Add(new SvgLineSegment(Sector.PathData.Last.End, new PointF(currentX, currentY)));
                }
                Sector.PathData.Add(new SvgLineSegment(Sector.PathData.Last.End, new PointF(endX, endY)));
                Sector.PathData.Add(new SvgLineSegment(Sector.PathData.Last.End, new PointF(endXin, endYin)));
                // The inner edge is walked back from the end angle to the start in one-degree
                // steps, mirroring the outer loop.
                for (float A = endAngle; A > startAngle; A--) {
                    float currentX = (float)(cx + rin * Math.Cos(-A * DEG_TO_RAD));
                    float currentY = (float)(cy + rin * Math.Sin(-A * DEG_TO_RAD));
                    Sector.PathData.Add(new SvgLineSegment(Sector.PathData.Last.End, new PointF(currentX, currentY)));
                }
                Sector.PathData.Add(new SvgLineSegment(Sector.PathData.Last.End, new PointF(startXin, startYin)));
            }
            // Closing the path joins the last inner point back to the first move, so the fill
            // covers the whole sector.
            Sector.PathData.Add(new SvgClosePathSegment());
            return Sector;
        }
    }
}
