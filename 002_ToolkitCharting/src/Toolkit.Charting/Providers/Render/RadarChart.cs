/*
 * Renders a DataTable as an SVG radar chart: each row becomes one axis, labelled from the label
 * column, and every other column becomes one filled polygon. __GenerateChart reads the layout
 * options and splits the canvas height into a title band and a chart band, stacked top to bottom.
 * It transposes the table into per-column value lists, then calls Style, Draw_Title, Draw_Guides
 * and Draw_Radar in that order. Guides and polygons share one centre, radius and angular step, so
 * axis label j and value j of every polygon land in the same direction.
 */
using System;
using System.Data;
using System.Linq;

using System.Drawing;
using Toolkit.Charting.Model;
using Toolkit.Core.CodeGen;
using Toolkit.Core.DataTypes;
using System.Collections.Generic;
using Toolkit.Core.Extensions;
using Toolkit.Drawing.SVG.DOM;
using Toolkit.Drawing.SVG.DOM.Document_Structure;
using Toolkit.Drawing.SVG.DOM.Basic_Shapes;
using Toolkit.Drawing.SVG.DOM.DataTypes;
using Toolkit.Drawing.SVG.DOM.Pathing;
using Toolkit.Drawing.SVG.DOM.Text;
using Toolkit.Drawing.SVG.DOM.Transforms;
using Toolkit.Drawing.SVG.DOM.Paths;
using Toolkit.Charting.Engines;
using Toolkit.Drawing.Drawing.SVG.DOM.Document_Structure;

namespace Toolkit.Charting.Providers.Render
{
    public class RadarChart : AChartSVGRenderProvider
    {

        // System
        private static string DEFAULT_OPTION_LAYOUT_PLACEHOLDERS = "false";
        /// <summary>
        /// Both layout sections default to 0%, so neither the title nor the chart is drawn unless
        /// layout.title or layout.chart is set; each percentage is applied to the total canvas
        /// height.
        /// </summary>
        private static string DEFAULT_OPTION_LAYOUT_TITLE = "0%";
        private static string DEFAULT_OPTION_LAYOUT_CHART = "0%";

        // Title 
        private static string DEFAULT_OPTION_TITLE_TEXT = string.Empty;
        private static string DEFAULT_OPTION_TITLE_POSITION_X = "center"; // left, center, right
        private static string DEFAULT_OPTION_TITLE_FILL = "Black";
        private static string DEFAULT_OPTION_TITLE_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_TITLE_FONT_SIZE = "16";

        // Label Max Values
        private static string DEFAULT_OPTION_LABEL_VALUES_MAX_FILL = "Black";
        private static string DEFAULT_OPTION_LABEL_VALUES_MAX_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_LABEL_VALUES_MAX_FONT_SIZE = "12";

        // Label Values
        private static string DEFAULT_OPTION_LABEL_VALUES_FILL = "Black";
        private static string DEFAULT_OPTION_LABEL_VALUES_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_LABEL_VALUES_FONT_SIZE = "12";
        private static string DEFAULT_OPTION_LABEL_VALUES_VISIBLE = "true";

        // Guides 
        private static string DEFAULT_OPTION_GUIDES_MAXIMUM_STROKE_FILL = "Gray";
        private static double DEFAULT_OPTION_GUIDES_MAXIMUM_STROKE_WIDTH = 1.0;
        private static double DEFAULT_OPTION_GUIDES_MAXIMUM_STROKE_OPACITY = 1.0;

        private static string DEFAULT_OPTION_GUIDES_STROKE_FILL = "LightGray";
        private static double DEFAULT_OPTION_GUIDES_STROKE_WIDTH = 0.5;
        private static double DEFAULT_OPTION_GUIDES_STROKE_OPACITY = 0.4;
        /// <summary>
        /// Spacing between guide rings as a fraction of the outer radius; the 0% default draws only
        /// the outermost ring.
        /// </summary>
        private static string DEFAULT_OPTION_GUIDES_SPACES = "0%";

        // Data
        private static string DEFAULT_OPTION_RADAR_STROKE_FILL = "Black";
        private static double DEFAULT_OPTION_RADAR_STROKE_WIDTH = 1.0;
        private static double DEFAULT_OPTION_RADAR_STROKE_OPACITY = 1.0;
        /// <summary>
        /// Polygons are half transparent by default; the hover rule added in Style raises the
        /// hovered one to full opacity.
        /// </summary>
        private static double DEFAULT_OPTION_RADAR_FILL_OPACITY = 0.5;

        // System
        private static string OPTION_LAYOUT_PLACEHOLDERS = "layout.placeholders";
        private static string OPTION_LAYOUT_TITLE = "layout.title";
        private static string OPTION_LAYOUT_CHART = "layout.chart";

        // Title 
        private static string OPTION_TITLE_TEXT = "title.text";
        private static string OPTION_TITLE_POSITION_X = "title.position.x";
        private static string OPTION_TITLE_FILL = "title.fill";
        private static string OPTION_TITLE_FONT = "title.font";
        private static string OPTION_TITLE_FONT_SIZE = "title.font.size";

        // Label Max Values
        private static string OPTION_LABEL_VALUES_MAX_FILL = "label.values.max.fill";
        private static string OPTION_LABEL_VALUES_MAX_FONT = "label.values.max.font";
        private static string OPTION_LABEL_VALUES_MAX_FONT_SIZE = "label.values.max.font.size";

        // Label Values
        private static string OPTION_LABEL_VALUES_FILL = "label.values.fill";
        private static string OPTION_LABEL_VALUES_FONT = "label.values.font";
        private static string OPTION_LABEL_VALUES_FONT_SIZE = "label.values.font.size";
        private static string OPTION_LABEL_VALUES_VISIBLE = "label.values.visible";

        // Guides 
        private static string OPTION_GUIDES_MAXIMUM_STROKE_FILL = "guides.max.stroke.fill";
        private static string OPTION_GUIDES_MAXIMUM_STROKE_WIDTH = "guides.max.stroke.width";
        private static string OPTION_GUIDES_MAXIMUM_STROKE_OPACITY = "guides.max.stroke.opacity";

        private static string OPTION_GUIDES_STROKE_FILL = "guides.stroke.fill";
        private static string OPTION_GUIDES_STROKE_WIDTH = "guides.stroke.width";
        private static string OPTION_GUIDES_STROKE_OPACITY = "guides.stroke.opacity";
        private static string OPTION_GUIDES_SPACES = "guides.spaces";

        // Data
        private static string OPTION_RADAR_STROKE_FILL = "radar.stroke.fill";
        private static string OPTION_RADAR_STROKE_WIDTH = "radar.stroke.width";
        private static string OPTION_RADAR_STROKE_OPACITY = "radar.stroke.opacity";
        /// <summary>
        /// Read with the zero-based series index appended, e.g. radar.fill.data0 for the first
        /// value column; a series without such an option gets a random colour.
        /// </summary>
        private static string OPTION_RADAR_FILL = "radar.fill.data";
        private static string OPTION_RADAR_FILL_OPACITY = "radar.fill.opacity";

        // Label Column Name
        private static string OPTION_LABEL_COLUMN_NAME = "label.column.name";

        // Colour converter
        private static SvgColourConverter ColourConvert = new SvgColourConverter();

        /// <summary>
        /// Extends the base provider's option list with the keys read below; radar.fill.data
        /// appears once here although Draw_Radar reads it once per series with an index suffix.
        /// </summary>
        public override IList<Option> GetAvailableOptions()
        {
            IList<Option> lstOptions = base.GetAvailableOptions();

            lstOptions.Add(new Option(OPTION_LAYOUT_PLACEHOLDERS));
            lstOptions.Add(new Option(OPTION_LAYOUT_TITLE));
            lstOptions.Add(new Option(OPTION_LAYOUT_CHART));

            // Title
            lstOptions.Add(new Option(OPTION_TITLE_TEXT));
            lstOptions.Add(new Option(OPTION_TITLE_FONT_SIZE));
            lstOptions.Add(new Option(OPTION_TITLE_POSITION_X));
            lstOptions.Add(new Option(OPTION_TITLE_FILL));
            lstOptions.Add(new Option(OPTION_TITLE_FONT));

            // Label Values Max
            lstOptions.Add(new Option(OPTION_LABEL_VALUES_MAX_FONT_SIZE));
            lstOptions.Add(new Option(OPTION_LABEL_VALUES_MAX_FILL));
            lstOptions.Add(new Option(OPTION_LABEL_VALUES_MAX_FONT));

            // Label Values
            lstOptions.Add(new Option(OPTION_LABEL_VALUES_FONT_SIZE));
            lstOptions.Add(new Option(OPTION_LABEL_VALUES_FILL));
            lstOptions.Add(new Option(OPTION_LABEL_VALUES_FONT));
            lstOptions.Add(new Option(OPTION_LABEL_VALUES_VISIBLE));

            // Guides
            lstOptions.Add(new Option(OPTION_GUIDES_STROKE_FILL));
            lstOptions.Add(new Option(OPTION_GUIDES_STROKE_WIDTH));
            lstOptions.Add(new Option(OPTION_GUIDES_STROKE_OPACITY));

            lstOptions.Add(new Option(OPTION_GUIDES_MAXIMUM_STROKE_FILL));
            lstOptions.Add(new Option(OPTION_GUIDES_MAXIMUM_STROKE_WIDTH));
            lstOptions.Add(new Option(OPTION_GUIDES_MAXIMUM_STROKE_OPACITY));

            // Radar
            lstOptions.Add(new Option(OPTION_RADAR_STROKE_FILL));
            lstOptions.Add(new Option(OPTION_RADAR_STROKE_WIDTH));
            lstOptions.Add(new Option(OPTION_RADAR_STROKE_OPACITY));

            lstOptions.Add(new Option(OPTION_RADAR_FILL));
            lstOptions.Add(new Option(OPTION_RADAR_FILL_OPACITY));

            // Guides Space
            lstOptions.Add(new Option(OPTION_GUIDES_SPACES));

            return lstOptions;
        }

        public override SvgDocument GenerateSVGChart(Chart chart, object data, RenderOptions render, Context context)
        {
            // Only the chart's option set and the requested pixel size reach the renderer.
            return __GenerateChart(chart.Options, data, render.Width, render.Height, context);
        }

        /// <summary>
        /// Builds the whole document in one pass; data must be a DataTable, otherwise an Exception
        /// is thrown instead of returning null.
        /// </summary>
        public SvgDocument __GenerateChart(OptionSet options, Object data, int width, int height, Context context = null)
        {
            SvgDocument svgChartOutput = null;

            if (data != null && data is DataTable)
            {
                DataTable dataTable = data as DataTable;

                // Process Chart Options
                Percentage percentageTitle = options.GetOptionalValue(OPTION_LAYOUT_TITLE, DEFAULT_OPTION_LAYOUT_TITLE).ParseRequiredValue_Percentage();
                Percentage percentageChart = options.GetOptionalValue(OPTION_LAYOUT_CHART, DEFAULT_OPTION_LAYOUT_CHART).ParseRequiredValue_Percentage();
                bool placeholders = options.GetOptionalValue(OPTION_LAYOUT_PLACEHOLDERS, DEFAULT_OPTION_LAYOUT_PLACEHOLDERS).ParseRequiredValue_Bool();

                // When label.column.name is unset, the first column supplies the axis labels and
                // every other column is treated as a numeric series.
                string labelColumnName = options.GetOptionalValue(OPTION_LABEL_COLUMN_NAME, dataTable.Columns[0].ColumnName);

                // Create SVG Chart canvas (size and view box)
                svgChartOutput = new SvgDocument() { ElementName = "svg", Height = height, Width = width, ViewBox = new SvgViewBox(0, 0, width, height) };

                // Check sizer for sections
                RectangleF rectTitle = new RectangleF(0, 0, width, 0);
                // Both sections span the full width; their heights stay 0 until the matching
                // percentage is positive, and a zero-height chart band leads to a zero radius
                // below.
                RectangleF rectChart = new RectangleF(0, 0, width, 0);

                float hCount = 0; // Height counter for each chart section

                // Send use a new section, if require
                if (percentageTitle.Value > 0)
                {
                    // Sections are stacked title first, then chart: height 400 with a title Value
                    // of 0.1 and a chart Value of 0.9 gives the title Y 0 and height 40, and the
                    // chart Y 40 and height 360.
                    rectTitle.Height = (float)(height * percentageTitle.Value);
                    rectTitle.Y = hCount;
                    hCount += rectTitle.Height;
                }
                if (percentageChart.Value > 0)
                {
                    rectChart.Height = (float)(height * percentageChart.Value);
                    rectChart.Y = hCount;
                    hCount += rectChart.Height;
                }

                // Add place holders
                if (placeholders)
                {
                    // Placeholders are drawn for both bands even when a band has zero height.
                    Primitives.AddPlaceHolder(svgChartOutput, rectTitle);
                    Primitives.AddPlaceHolder(svgChartOutput, rectChart);
                }

                // Grouping all elements
                SvgGroup viewport = new SvgGroup();
                // Guides, polygons and their labels go into this group, so a single translate can
                // move them into the chart band.
                viewport.ID = "viewport";

                // convert our data into our list
                List<string> Labels = new List<string>();
                // One list per non-label column, indexed by position among the value columns; the
                // size assumes exactly one label column.
                List<double>[] ValuesList = new List<double>[dataTable.Columns.Count - 1];

                // Center & Distance
                float Xcentro = rectChart.Width * 0.95f / 2;
                float Ycentro = rectChart.Height * 0.95f / 2;
                float Distancia = Xcentro < Ycentro ? Xcentro : Ycentro;

                // Extract columns and data
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    // j counts only the value columns met so far in this row, so ValuesList[j]
                    // collects column j's cells and the table is transposed to
                    // ValuesList[series][row].
                    int j = 0;

                    foreach (DataColumn Columna in dataTable.Columns)
                    {
                        // INIT
                        if (i == 0 && j < dataTable.Columns.Count - 1)
                        {
                            ValuesList[j] = new List<double>();
                        }

                        if (Columna.ColumnName.Equals(labelColumnName))
                        {
                            // Each row adds one label with its double quotes stripped, so
                            // Labels.Count equals the row count.
                            Labels.Add(dataTable.Rows[i][Columna.ColumnName].ToString().Replace("\"", ""));
                        }
                        else
                        {
                            double value = dataTable.Rows[i].IsNull(Columna) ? 0 : Convert.ToDouble(dataTable.Rows[i][Columna.ColumnName]);
                            ValuesList[j].Add(value);
                            j++;
                        }
                    }
                }

                // Styles
                Style(svgChartOutput);

                // Area for Title
                if (percentageTitle.Value > 0)
                {
                    // The title is added straight to the document, outside the translated
                    // viewport, so it uses absolute coordinates.
                    Draw_Title(svgChartOutput, options, rectTitle);
                }

                // Area for Chart (a table without rows has neither axes nor values to draw)
                if (percentageChart.Value > 0 && dataTable.Rows.Count > 0)
                {

                    // Draw Guides
                    Draw_Guides(viewport, options, context, Distancia, Xcentro, Ycentro, Labels);

                    // Draw Polys
                    Draw_Radar(viewport, options, context, Distancia, Xcentro, Ycentro, ValuesList);

                    // Guides and polygons were drawn around a centre local to the chart band;
                    // translating by the band's Y moves them below the title.
                    viewport.Transforms = new SvgTransformCollection();
                    viewport.Transforms.Add(new SvgTranslate(0, rectChart.Y));
                }

                // Insert our graph
                svgChartOutput.Children.Add(viewport);
            }
            else
            {
                // Null input and non-table input both end here.
                throw new Exception(this.GetType().FullName + " requires a valid table value as its input data");
            }
            return svgChartOutput;
        }

        private static void Style(SvgDocument doc)
        {
            SvgStyle style = new SvgStyle();
            // Every polygon carries class radar, so hovering one makes its fill fully opaque.
            style.Text = ".radar:hover{ fill-opacity: 1; }";
            doc.Children.Add(style);
        }

        private static void Draw_Title(SvgDocument doc, OptionSet options, RectangleF holder)
        {
            string _TextName = options.GetOptionalValue(OPTION_TITLE_TEXT, DEFAULT_OPTION_TITLE_TEXT);
            // Any value other than center or left is treated as right alignment.
            String _TextPosition = options.GetOptionalValue(OPTION_TITLE_POSITION_X, DEFAULT_OPTION_TITLE_POSITION_X);

            float _Size = options.GetOptionalValue(OPTION_TITLE_FONT_SIZE, DEFAULT_OPTION_TITLE_FONT_SIZE).ToFloat();

            SvgColourServer _Color = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_TITLE_FILL, DEFAULT_OPTION_TITLE_FILL)));
            Font _font = new Font(options.GetOptionalValue(OPTION_TITLE_FONT, DEFAULT_OPTION_TITLE_FONT), _Size);

            // An empty title text draws nothing, although the colour and font above have already
            // been parsed.
            if (!String.IsNullOrEmpty(_TextName))
            {
                // Grouping all elements
                SvgGroup _label = new SvgGroup();
                _label.ID = "Title";

                // X and TextAnchor are chosen together: center gives X = width / 2 with a middle
                // anchor, left gives 0 with a start anchor, and anything else gives the full width
                // with an end anchor. Y is the band's vertical middle in document coordinates.
                SvgText _textTitle = new SvgText()
                {
                    FontSize = _Size,
                    Text = _TextName,
                    X = _TextPosition == "center" ? holder.Width / 2 :
                        _TextPosition == "left" ? 0 : holder.Width,
                    TextAnchor = _TextPosition == "center" ? SvgTextAnchor.Middle :
                        _TextPosition == "left" ? SvgTextAnchor.Start : SvgTextAnchor.End,
                    Y = holder.Y + holder.Height / 2,
                    Fill = _Color,
                    FontFamily = _font
                };

                _label.Children.Add(_textTitle);

                doc.Children.Add(_label);
            }

        }

        /// <summary>
        /// Draws concentric polygons around (rx, ry), with one vertex per label, and places the
        /// axis labels on the outermost ring.
        /// </summary>
        private static void Draw_Guides(SvgGroup g, OptionSet options, Context context, float r, float rx, float ry, List<string> Labels)
        {
            Percentage percentage = options.GetOptionalValue(OPTION_GUIDES_SPACES, DEFAULT_OPTION_GUIDES_SPACES).ParseRequiredValue_Percentage();
            // With radius 171 and guides.spaces at a Value of 0.25, rings are 42.75 px apart.
            var r_space = (float)(percentage.Value * r);

            SvgColourServer _strokeMaxFill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_GUIDES_MAXIMUM_STROKE_FILL, DEFAULT_OPTION_GUIDES_MAXIMUM_STROKE_FILL)));
            String _strokeMaxWidth = options.GetOptionalValue(OPTION_GUIDES_MAXIMUM_STROKE_WIDTH, string.Empty);
            // An unset option yields an empty string, which is parsed with the context's culture
            // together with the numeric default.
            float _strokeMaxWidthV = (float)_strokeMaxWidth.ParseOptionalValue_Double(DEFAULT_OPTION_GUIDES_MAXIMUM_STROKE_WIDTH, context.Lang.Culture);
            String _strokeMaxOpacity = options.GetOptionalValue(OPTION_GUIDES_MAXIMUM_STROKE_OPACITY, string.Empty);
            float _strokeMaxOpacityV = (float)_strokeMaxOpacity.ParseOptionalValue_Double(DEFAULT_OPTION_GUIDES_MAXIMUM_STROKE_OPACITY, context.Lang.Culture);

            SvgColourServer _strokeFill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_GUIDES_STROKE_FILL, DEFAULT_OPTION_GUIDES_STROKE_FILL)));
            String _strokeWidth = options.GetOptionalValue(OPTION_GUIDES_STROKE_WIDTH, string.Empty);
            float _strokeWidthV = (float)_strokeWidth.ParseOptionalValue_Double(DEFAULT_OPTION_GUIDES_STROKE_WIDTH, context.Lang.Culture);
            string _strokeOpacity = options.GetOptionalValue(OPTION_GUIDES_STROKE_OPACITY, string.Empty);
            float _strokeOpacityV = (float)_strokeOpacity.ParseOptionalValue_Double(DEFAULT_OPTION_GUIDES_STROKE_OPACITY, context.Lang.Culture);

            // Angular step between axes; 4 labels give 90 degrees.
            float anguloCompletoEnGrados = 360f / Labels.Count;
            // The running angle starts one step past zero and is not reset between rings; a full
            // ring advances it by Labels.Count steps, which is 360 degrees, so every ring starts
            // in the same direction.
            float anguloRangoUnidad = anguloCompletoEnGrados;
            float anguloRangoUnidadSuma = 0;
            float degreesToRadians = (float)(System.Math.PI / 180);


            // Rings shrink by r_space while they stay larger than r_space: radius 171 with spacing
            // 42.75 draws rings at 171, 128.25 and 85.5, but not at 42.75.
            for (float range = r; range > r_space; range -= r_space)
            {
                var path = new SvgPath();

                for (var i = 0; i < Labels.Count; i++)
                {
                    // Each edge runs from the current angle to the next one.
                    anguloRangoUnidadSuma = anguloCompletoEnGrados + anguloRangoUnidad;

                    // Angles are negated before Cos and Sin, which flips the sine; because SVG's Y
                    // axis points down, angles then grow counter-clockwise on screen. With 4
                    // labels the first vertex, at 90 degrees, lies straight above the centre.
                    float x = (float)(rx + (range * System.Math.Cos(-anguloRangoUnidad * degreesToRadians)));
                    float x2 = (float)(rx + (range * System.Math.Cos(-anguloRangoUnidadSuma * degreesToRadians)));
                    float y = (float)(ry + (range * System.Math.Sin(-anguloRangoUnidad * degreesToRadians)));
                    float y2 = (float)(ry + (range * System.Math.Sin(-anguloRangoUnidadSuma * degreesToRadians)));

                    if (i == 0)
                    {
                        // The path starts at the first edge's start; each later edge begins where
                        // the previous one ended.
                        path.PathData.Add(new SvgMoveToSegment(new PointF(x, y)));
                    }

                    path.PathData.Add(new SvgLineSegment(new PointF(x, y), new PointF(x2, y2)));


                    // Labels go only on the outer ring, at each edge's end vertex, so label i sits
                    // at (i + 2) steps; with 4 labels, label 0 is at 180 degrees, left of the
                    // centre. Draw_Radar places value i at the same angle. The exact comparison
                    // holds because the first ring's range is r itself.
                    if (range == r)
                    {
                        Draw_MaximumLabels(g, options, x2, y2, Labels[i]);
                    }

                    anguloRangoUnidad = anguloRangoUnidadSuma;
                }

                // The outermost ring gets the separate guides.max styling; inner rings share the
                // plain guide style.
                if (range == r)
                {
                    path.Stroke = _strokeMaxFill;
                    path.StrokeWidth = _strokeMaxWidthV;
                    path.StrokeOpacity = _strokeMaxOpacityV;
                }
                else
                {
                    path.Stroke = _strokeFill;
                    path.StrokeWidth = _strokeWidthV;
                    path.StrokeOpacity = _strokeOpacityV;
                }
                // A transparent fill keeps inner rings and the polygons drawn later visible
                // through each ring.
                path.Fill = new SvgColourServer(Color.Transparent);

                g.Children.Add(path);

                // Without a positive spacing only the outer guide is drawn
                if (r_space <= 0)
                {
                    // A zero r_space would leave range unchanged on every pass, and a negative one
                    // would make it grow, so the loop stops after the outer ring.
                    break;
                }
            }
        }

        /// <summary>
        /// The text is centred horizontally on the given vertex, with its baseline at the vertex Y;
        /// the font and colour are re-read from options on every call.
        /// </summary>
        private static void Draw_MaximumLabels(SvgGroup g, OptionSet options, float x, float y, string text)
        {
            float _Size = options.GetOptionalValue(OPTION_LABEL_VALUES_MAX_FONT_SIZE, DEFAULT_OPTION_LABEL_VALUES_MAX_FONT_SIZE).ToFloat();

            SvgColourServer _Color = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LABEL_VALUES_MAX_FILL, DEFAULT_OPTION_LABEL_VALUES_MAX_FILL)));
            Font _font = new Font(options.GetOptionalValue(OPTION_LABEL_VALUES_MAX_FONT, DEFAULT_OPTION_LABEL_VALUES_MAX_FONT), _Size);

            SvgText _textLabel = new SvgText()
            {
                Text = text,
                TextAnchor = SvgTextAnchor.Middle,
                X = x,
                Y = y,
                FontSize = _Size,
                Fill = _Color,
                FontFamily = _font
            };

            g.Children.Add(_textLabel);
        }

        /// <summary>
        /// Draws one closed, filled polygon per series around the same centre and radius as the
        /// guides, optionally with a value label at each vertex.
        /// </summary>
        private static void Draw_Radar(SvgGroup g, OptionSet options, Context context, float r, float rx, float ry, List<double>[] ValuesList)
        {
            // A new Random on each call, so series without an explicit fill get different colours
            // on every render.
            var _random = new Random();
            List<SvgColourServer> _fill = new List<SvgColourServer>();

            SvgColourServer _strokeFill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_RADAR_STROKE_FILL, DEFAULT_OPTION_RADAR_STROKE_FILL)));
            String _strokeWidth = options.GetOptionalValue(OPTION_RADAR_STROKE_WIDTH, string.Empty);
            float _strokeWidthV = (float)_strokeWidth.ParseOptionalValue_Double(DEFAULT_OPTION_RADAR_STROKE_WIDTH, context.Lang.Culture);
            string _strokeOpacity = options.GetOptionalValue(OPTION_RADAR_STROKE_OPACITY, string.Empty);
            float _strokeOpacityV = (float)_strokeOpacity.ParseOptionalValue_Double(DEFAULT_OPTION_RADAR_STROKE_OPACITY, context.Lang.Culture);

            // Fill
            string _fillOpacity = options.GetOptionalValue(OPTION_RADAR_FILL_OPACITY, string.Empty);
            float _fillOpacityV = (float)_fillOpacity.ParseOptionalValue_Double(DEFAULT_OPTION_RADAR_FILL_OPACITY, context.Lang.Culture);

            // Colors
            for (int i = 0; i < ValuesList.Length; i++)
            {
                // Next(0, 255) yields 0 to 254 per channel; the colour's Name becomes the hex
                // default string, so an explicit radar.fill.dataN option takes precedence.
                Color random_color = Color.FromArgb(_random.Next(0, 255), _random.Next(0, 255), _random.Next(0, 255));
                _fill.Add(new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_RADAR_FILL + i, "#" + random_color.Name))));
            }

            float _Size = options.GetOptionalValue(OPTION_LABEL_VALUES_FONT_SIZE, DEFAULT_OPTION_LABEL_VALUES_FONT_SIZE).ToFloat();
            SvgColourServer _Color = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LABEL_VALUES_FILL, DEFAULT_OPTION_LABEL_VALUES_FILL)));
            Font _font = new Font(options.GetOptionalValue(OPTION_LABEL_VALUES_FONT, DEFAULT_OPTION_LABEL_VALUES_FONT), _Size);

            // When false, only the polygons are drawn, without per-point text.
            bool _visible = options.GetOptionalValue(OPTION_LABEL_VALUES_VISIBLE, DEFAULT_OPTION_LABEL_VALUES_VISIBLE).ParseRequiredValue_Bool();

            // The step uses the length of the first series; every value column receives one entry
            // per row, so all series have that length.
            float anguloCompletoEnGrados = 360f / ValuesList[0].Count;
            float anguloRangoUnidad = anguloCompletoEnGrados;
            float anguloRangoUnidadSuma = 0;
            float degreesToRadians = (float)(System.Math.PI / 180);

            // maxV starts at 0, so negative values never raise it; if every value is 0 or
            // negative, all points collapse onto the centre.
            double maxV = 0;
            foreach (var item in ValuesList)
            {
                if (maxV < item.Max())
                {
                    maxV = item.Max();
                }
            }
            // Calculate distances
            float r_group = r;
            // Values are shrunk to fit only when they exceed the radius: with r 171, maxV 200 maps
            // a value of 100 to 85.5 px. maxV 50 makes r_group 50, so each value is drawn at its
            // raw size in pixels and the polygon does not reach the outer ring.
            if (maxV < r)
            {
                r_group = (float)maxV;
            }

            for (int i = 0; i < ValuesList.Length; i++)
            {
                var path = new SvgPath();
                // Reset for each series, so every polygon starts from the same direction as the
                // guides.
                anguloRangoUnidad = anguloCompletoEnGrados;

                float x = 0.0f;
                float y = 0.0f;

                float x2 = 0.0f;
                float y2 = 0.0f;

                for (int j = 0; j < ValuesList[i].Count; j++)
                {

                    // The largest value across all series maps to r_group, so polygons can be
                    // compared on one scale.
                    double value = maxV > 0 ? (ValuesList[i][j] * r_group) / maxV : 0;
                    // Negative values are clamped to the centre instead of flipping to the
                    // opposite side.
                    value = value < 0 ? 0 : value;

                    anguloRangoUnidadSuma = anguloRangoUnidad + anguloCompletoEnGrados;

                    // Line by line
                    if (j == 0)
                    {
                        // The first value lands at 2 steps, matching label 0. The last value is
                        // placed at 1 step, which equals n + 1 steps, and becomes the path start,
                        // so the first segment joins the last point to the first.
                        x = (float)(rx + (value * System.Math.Cos(-anguloRangoUnidadSuma * degreesToRadians)));
                        y = (float)(ry + (value * System.Math.Sin(-anguloRangoUnidadSuma * degreesToRadians)));

                        value = maxV > 0 ? (ValuesList[i][ValuesList[i].Count - 1] * r_group) / maxV : 0;
                        value = value < 0 ? 0 : value;

                        x2 = (float)(rx + (value * System.Math.Cos(-anguloRangoUnidad * degreesToRadians)));
                        y2 = (float)(ry + (value * System.Math.Sin(-anguloRangoUnidad * degreesToRadians)));

                        path.PathData.Add(new SvgMoveToSegment(new PointF(x2, y2)));
                    }
                    else
                    {
                        // Each later value moves the previous point into (x2, y2) and is placed at
                        // j + 2 steps, where its axis label sits.
                        x2 = x;
                        y2 = y;

                        x = (float)(rx + (value * System.Math.Cos(-anguloRangoUnidadSuma * degreesToRadians)));
                        y = (float)(ry + (value * System.Math.Sin(-anguloRangoUnidadSuma * degreesToRadians)));

                    }

                    // Label values 
                    if (_visible)
                    {
                        // Labels show the unscaled cell value at the point; they are added before
                        // this series' polygon, which is therefore painted over them.
                        Draw_ValueLabels(g, ValuesList[i][j].ToString(), x, y, _Size, _Color, _font);
                    }

                    // For the final j this segment ends on the last value's point, the same spot
                    // as the move-to, so the outline is already closed before the close-path
                    // segment.
                    path.PathData.Add(new SvgLineSegment(new PointF(x2, y2), new PointF(x, y)));

                    anguloRangoUnidad = anguloRangoUnidadSuma;
                }

                path.Stroke = _strokeFill;
                path.StrokeWidth = _strokeWidthV;
                path.StrokeOpacity = _strokeOpacityV;
                // _fill has exactly one colour per series, built above in the same index order.
                path.Fill = _fill[i];
                path.FillOpacity = _fillOpacityV;
                // Ties each polygon to the hover rule that Style adds.
                path.Class = "radar";

                path.PathData.Add(new SvgClosePathSegment());

                g.Children.Add(path);
            }
        }

        /// <summary>
        /// Takes the style already parsed by Draw_Radar, so the many per-point labels do not
        /// re-read the options.
        /// </summary>
        private static void Draw_ValueLabels(SvgGroup g, string text, float x, float y, float size, SvgColourServer color, Font font)
        {
            SvgText _textLabel = new SvgText()
            {
                Text = text,
                TextAnchor = SvgTextAnchor.Middle,
                X = x,
                Y = y,
                FontSize = size,
                Fill = color,
                FontFamily = font
            };

            g.Children.Add(_textLabel);
        }

    }
}
