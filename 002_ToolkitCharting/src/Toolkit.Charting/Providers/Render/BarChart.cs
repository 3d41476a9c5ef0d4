/*
 * Renders a DataTable as a horizontal bar chart in an SVG document, with one bar per row and an
 * optional title band above and total band below the bar band. __GenerateChart reads the layout
 * percentages and splits the canvas height into those bands. It then collects one value and one
 * legend label per row and runs three stages, Draw_Title, Draw_Chart and Draw_TotalLabel, each
 * only when its band is larger than zero. Within the bar band, Draw_Chart calls Draw_Legends first
 * to measure the label column, then fills a single group with each row's bar, optional image and
 * value label, and finally calls Draw_Guides for the vertical lines. Every setting is looked up in
 * the OptionSet by an OPTION_ key and falls back to the matching DEFAULT_ value.
 */
using System;
using System.Data;
using System.Linq;
using Toolkit.Core.CodeGen;
using System.Drawing;
using System.Collections.Generic;
using Toolkit.Core.Extensions;
using Toolkit.Drawing.SVG.DOM;
using Toolkit.Drawing.SVG.DOM.DataTypes;
using Toolkit.Drawing.SVG.DOM.Basic_Shapes;
using Toolkit.Drawing.SVG.DOM.Document_Structure;
using Toolkit.Drawing.Drawing.SVG.DOM.Image;
using Toolkit.Drawing.SVG.DOM.Paths;
using Toolkit.Drawing.SVG.DOM.Pathing;
using Toolkit.Drawing.SVG.DOM.Text;
using Toolkit.Drawing.SVG.DOM.Transforms;
using Toolkit.Charting.Engines;
using Toolkit.Charting.Model;
using Toolkit.Core.DataTypes;
using Toolkit.Drawing;
using Toolkit.Core.Utils;

namespace Toolkit.Charting.Providers.Render
{
    /// <summary>
    /// The drawing helpers are all static and get the document, options and target rectangle as
    /// arguments; the only field they share is the static ColourConvert.
    /// </summary>
    public class BarChart : AChartSVGRenderProvider
    {
        #region DEFAULT_VALUES

        //- DEFAULT_VALUES ------------------------------------------------------

        private static string DEFAULT_OPTION_LAYOUT_PLACEHOLDERS = "false"; // this one is special

        /// <summary>
        /// Layout bands are fractions of the canvas height; with all three defaults at "0%" no band
        /// gets any height, and nothing is drawn unless the caller sets them.
        /// </summary>
        private static string DEFAULT_OPTION_LAYOUT_TITLE = "0%";
        private static string DEFAULT_OPTION_LAYOUT_BARS = "0%";
        private static string DEFAULT_OPTION_LAYOUT_TOTAL_LABEL = "0%";

        private static string DEFAULT_OPTION_TITLE_TEXT = string.Empty;
        private static string DEFAULT_OPTION_TITLE_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_TITLE_FONT_SIZE = "16";
        /// <summary>
        /// Draw_Title recognises "center" and "left"; any other string, such as "right", places the
        /// title at the right edge with an end anchor.
        /// </summary>
        private static string DEFAULT_OPTION_TITLE_POSITION_X = "center";
        private static string DEFAULT_OPTION_TITLE_FILL = "Black";

        private static string DEFAULT_OPTION_LABEL_LEGEND_FILL = "Black";
        private static string DEFAULT_OPTION_LABEL_LEGEND_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_LABEL_LEGEND_FONT_SIZE = "12";
        private static string DEFAULT_OPTION_LABEL_LEGEND_TEMPLATE = string.Empty;

        private static string DEFAULT_OPTION_LABEL_VALUES_FILL = "Black";
        private static string DEFAULT_OPTION_LABEL_VALUES_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_LABEL_VALUES_FONT_SIZE = "12";

        /// <summary>
        /// Prefix for the total label; the sum is appended directly after it, so with this empty
        /// default the label shows only the number.
        /// </summary>
        private static string DEFAULT_OPTION_LABEL_TOTAL_TEXT = string.Empty;
        private static string DEFAULT_OPTION_LABEL_TOTAL_FILL = "Black";
        private static string DEFAULT_OPTION_LABEL_TOTAL_FONT = "Times New Roman";
        private static string DEFAULT_OPTION_LABEL_TOTAL_FONT_SIZE = "12";

        private static string DEFAULT_OPTION_GUIDES_STROKE_FILL = "LightGray";
        /// <summary>
        /// The numeric defaults are passed as fallbacks to ParseOptionalValue_Double, while the
        /// option itself is read with an empty-string default.
        /// </summary>
        private static double DEFAULT_OPTION_GUIDES_STROKE_WIDTH = 0.5D;
        private static double DEFAULT_OPTION_GUIDES_STROKE_OPACITY = 0.7D;
        /// <summary>
        /// With "0%" spacing, distanceLine in Draw_Guides is zero and no guide lines are drawn.
        /// </summary>
        private static string DEFAULT_OPTION_GUIDES_SPACE = "0%";

        private static string DEFAULT_OPTION_BAR_STROKE_FILL = "Black";
        private static double DEFAULT_OPTION_BAR_STROKE_WIDTH = 1D;
        private static double DEFAULT_OPTION_BAR_STROKE_OPACITY = 1D;
        /// <summary>
        /// Applies to every bar; the bar colours themselves come from the per-row keys built from
        /// OPTION_BAR_FILL.
        /// </summary>
        private static double DEFAULT_OPTION_BAR_FILL_OPACITY = 0.7D;

        private static string DEFAULT_OPTION_IMAGES_VISIBLE = "false";
        /// <summary>
        /// Switches the fade-in of bars, value labels and total label, and the growing width of the
        /// bars.
        /// </summary>
        private static string DEFAULT_OPTION_ANIMATION_ENABLED = "true";

        /// <summary>
        /// Placeholders for debugging propuses
        /// The values must be "true" or "false"
        /// Default value: "false"
        /// </summary>
        private static string OPTION_LAYOUT_PLACEHOLDERS = "layout.placeholders";

        private static string OPTION_LAYOUT_TITLE = "layout.title";
        private static string OPTION_LAYOUT_BARS = "layout.bars";
        private static string OPTION_LAYOUT_TOTAL_LABEL = "layout.total.label";

        private static string OPTION_TITLE_TEXT = "title.text";
        private static string OPTION_TITLE_FONT = "title.font";
        private static string OPTION_TITLE_FONT_SIZE = "title.font.size";
        private static string OPTION_TITLE_POSITION_X = "title.position.x";
        private static string OPTION_TITLE_FILL = "title.fill";

        private static string OPTION_LABEL_LEGEND_FILL = "label.legend.fill";
        private static string OPTION_LABEL_LEGEND_FONT = "label.legend.font";
        private static string OPTION_LABEL_LEGEND_FONT_SIZE = "label.legend.font.size";
        private static string OPTION_LABEL_LEGEND_TEMPLATE = "label.legend.template";

        private static string OPTION_LABEL_VALUES_FILL = "label.values.fill";
        private static string OPTION_LABEL_VALUES_FONT = "label.values.font";
        private static string OPTION_LABEL_VALUES_FONT_SIZE = "label.values.font.size";

        private static string OPTION_LABEL_TOTAL_TEXT = "label.total.text";
        private static string OPTION_LABEL_TOTAL_FILL = "label.total.fill";
        private static string OPTION_LABEL_TOTAL_FONT = "label.total.font";
        private static string OPTION_LABEL_TOTAL_FONT_SIZE = "label.total.font.size";

        private static string OPTION_GUIDES_STROKE_FILL = "guides.stroke.fill";
        private static string OPTION_GUIDES_STROKE_WIDTH = "guides.stroke.width";
        private static string OPTION_GUIDES_STROKE_OPACITY = "guides.stroke.opacity";
        /// <summary>
        /// The key text is "guides.spaces", so callers must set exactly that string.
        /// </summary>
        private static string OPTION_GUIDES_SPACE = "guides.spaces";

        private static string OPTION_BAR_STROKE_FILL = "bar.stroke.fill";
        private static string OPTION_BAR_STROKE_WIDTH = "bar.stroke.width";
        private static string OPTION_BAR_STROKE_OPACITY = "bar.stroke.opacity";
        /// <summary>
        /// Used as a prefix: Draw_Chart appends the row index, so row 0 reads "bar.fill.data0" and
        /// row 1 reads "bar.fill.data1", and rows without a key get a random colour.
        /// </summary>
        private static string OPTION_BAR_FILL = "bar.fill.data";
        private static string OPTION_BAR_FILL_OPACITY = "bar.fill.opacity";

        private static string OPTION_IMAGES_VISIBLE = "images.visible";
        /// <summary>
        /// Names the numeric column; when unset, __GenerateChart falls back to the table's first
        /// column.
        /// </summary>
        private static string OPTION_VALUES_COLUMN_NAME = "values.column.name";
        private static string OPTION_ANIMATION_ENABLED = "animation.enabled";

        #endregion//- DEFAULT_VALUES -------------------------------------------------------

        /// <summary>
        /// Turns colour option strings into System.Drawing.Color for every drawing method before
        /// they are wrapped in SvgColourServer.
        /// </summary>
        private static SvgColourConverter ColourConvert = new SvgColourConverter();
        //- BarChart -------------------------------------------------------------
        #region BarChart

        #region GetAvailableOptions

        public override IList<Option> GetAvailableOptions()
        {
            // Adds to the base provider's list all 32 keys this renderer reads, so each OPTION_
            // constant declared above appears exactly once.
            var options = base.GetAvailableOptions();
            options.Add(new Option(OPTION_LAYOUT_TITLE));
            options.Add(new Option(OPTION_LAYOUT_BARS));
            options.Add(new Option(OPTION_LAYOUT_TOTAL_LABEL));
            options.Add(new Option(OPTION_LAYOUT_PLACEHOLDERS));
            options.Add(new Option(OPTION_TITLE_TEXT));
            options.Add(new Option(OPTION_TITLE_FONT_SIZE));
            options.Add(new Option(OPTION_TITLE_POSITION_X));
            options.Add(new Option(OPTION_TITLE_FILL));
            options.Add(new Option(OPTION_TITLE_FONT));
            options.Add(new Option(OPTION_LABEL_LEGEND_FONT_SIZE));
            options.Add(new Option(OPTION_LABEL_LEGEND_FILL));
            options.Add(new Option(OPTION_LABEL_LEGEND_FONT));
            options.Add(new Option(OPTION_LABEL_VALUES_FONT_SIZE));
            options.Add(new Option(OPTION_LABEL_VALUES_FILL));
            options.Add(new Option(OPTION_LABEL_VALUES_FONT));
            options.Add(new Option(OPTION_GUIDES_STROKE_FILL));
            options.Add(new Option(OPTION_GUIDES_STROKE_WIDTH));
            options.Add(new Option(OPTION_GUIDES_STROKE_OPACITY));
            options.Add(new Option(OPTION_GUIDES_SPACE));
            options.Add(new Option(OPTION_IMAGES_VISIBLE));
            options.Add(new Option(OPTION_BAR_STROKE_FILL));
            options.Add(new Option(OPTION_BAR_STROKE_WIDTH));
            options.Add(new Option(OPTION_BAR_STROKE_OPACITY));
            options.Add(new Option(OPTION_BAR_FILL));
            options.Add(new Option(OPTION_BAR_FILL_OPACITY));
            options.Add(new Option(OPTION_LABEL_TOTAL_TEXT));
            options.Add(new Option(OPTION_LABEL_TOTAL_FILL));
            options.Add(new Option(OPTION_LABEL_TOTAL_FONT_SIZE));
            options.Add(new Option(OPTION_LABEL_TOTAL_FONT));
            options.Add(new Option(OPTION_LABEL_LEGEND_TEMPLATE));
            options.Add(new Option(OPTION_VALUES_COLUMN_NAME));
            options.Add(new Option(OPTION_ANIMATION_ENABLED));

            return options;
        }//method

        #endregion//GetAvailableOptions

        /// <summary>
        /// Generate the chart
        /// </summary>
        public override SvgDocument GenerateSVGChart(Chart chart, object data, RenderOptions render, Context context)
        {
            // Only the chart's options and the render width and height are forwarded; the Chart
            // and RenderOptions objects go no further.
            return __GenerateChart(chart.Options, data, render.Width, render.Height, context);
        }//method

        /// <summary>
        /// Generate the chart
        /// </summary>
        public SvgDocument __GenerateChart(OptionSet options, object data, int width, int height, Context context = null)
        {
            SvgDocument myDoc = null;

            // Null input and input of any other type both fall into the else branch and throw.
            if (data != null && data is DataTable)
            {
                DataTable results = data as DataTable;

                #region Read the layout options

                // Parsed with ParseRequiredValue_Percentage; the result's Value is later
                // multiplied by the canvas height.
                Percentage titleHolder = options.GetOptionalValue(OPTION_LAYOUT_TITLE, DEFAULT_OPTION_LAYOUT_TITLE).ParseRequiredValue_Percentage();
                Percentage graphHolder = options.GetOptionalValue(OPTION_LAYOUT_BARS, DEFAULT_OPTION_LAYOUT_BARS).ParseRequiredValue_Percentage();
                Percentage labelHolder = options.GetOptionalValue(OPTION_LAYOUT_TOTAL_LABEL, DEFAULT_OPTION_LAYOUT_TOTAL_LABEL).ParseRequiredValue_Percentage();

                // When true, outlines of all three layout areas are drawn, including areas of zero
                // height.
                bool debugMode = options.GetOptionalValue(OPTION_LAYOUT_PLACEHOLDERS, DEFAULT_OPTION_LAYOUT_PLACEHOLDERS).ParseRequiredValue_Bool();

                #endregion//Read the layout options

                #region Read the options
                // Columns[0] is evaluated for the fallback even when the option is set, so a table
                // without columns throws here.
                string optValuesColumnName = options.GetOptionalValue(OPTION_VALUES_COLUMN_NAME, results.Columns[0].ColumnName);
                string optLegendTemplate = options.GetOptionalValue(OPTION_LABEL_LEGEND_TEMPLATE, DEFAULT_OPTION_LABEL_LEGEND_TEMPLATE);

                #endregion//Read the options

                #region Create the structure of the SVG document

                //Set the structure of the xml
                myDoc = new SvgDocument { ElementName = "svg" };

                // The viewBox matches width and height, so the coordinates computed below map one
                // to one onto the declared size.
                myDoc.Height = height;
                myDoc.Width = width;
                myDoc.ViewBox = new SvgViewBox(0, 0, width, height);

                //Create the layout area
                RectangleF titleArea = new RectangleF(0, 0, width, 0);

                // Each area starts with zero height at Y 0 and only gets a position and size if
                // its percentage is positive.
                RectangleF graphArea = new RectangleF(0, 0, width, 0);

                RectangleF labelArea = new RectangleF(0, 0, width, 0);

                float actualHeight = 0;

                // Bands stack top-down as title, bars, total label, and a zero band does not push
                // the next one down. With height 400 and Values 0.1, 0.8 and 0.1, the title gets Y
                // 0 and height 40, the bars Y 40 and height 320, and the label Y 360 and height
                // 40; with a zero title, the bars start at Y 0.
                if (titleHolder.Value > 0)
                {
                    titleArea.Height = (float)(height * titleHolder.Value);
                    titleArea.Y = actualHeight;
                    actualHeight += titleArea.Height;
                }

                if (graphHolder.Value > 0)
                {
                    graphArea.Height = (float)(height * graphHolder.Value);
                    graphArea.Y = actualHeight;
                    actualHeight += graphArea.Height;
                }

                if (labelHolder.Value > 0)
                {
                    labelArea.Height = (float)(height * labelHolder.Value);
                    labelArea.Y = actualHeight;
                    actualHeight += labelArea.Height;
                }

                if (debugMode)
                {
                    Primitives.AddPlaceHolder(myDoc, titleArea);
                    Primitives.AddPlaceHolder(myDoc, graphArea);
                    Primitives.AddPlaceHolder(myDoc, labelArea);
                }

                //Calculate the total value from the datatable and reads the labels for the legend from it
                double total = 0;
                // Each row adds exactly one entry to values and one to labels, in row order, so
                // index i in both lists refers to the same row; Draw_Chart relies on this pairing.
                List<double> values = new List<double>();
                List<string> labels = new List<string>();

                foreach (DataRow item in results.Rows)
                {
                    // Null cells count as 0. Other cells go through ToString and double.Parse with
                    // the current culture, so non-numeric text throws a FormatException and aborts
                    // the whole render.
                    double value = item.IsNull(optValuesColumnName) ? 0 : double.Parse(item[optValuesColumnName].ToString());
                    values.Add(value);

                    // The legend always comes from column 0, whichever column holds the values; an
                    // empty cell there gives an empty label even when a template is set.
                    if (!string.IsNullOrEmpty(item.ItemArray[0].ToString()))
                    {
                        if (string.IsNullOrEmpty(optLegendTemplate))
                        {
                            labels.Add(item.ItemArray[0].ToString().Replace("\"", ""));
                        }
                        else
                        {
                            // A fresh parser is built for each row because Replace is applied to
                            // the parser itself, and each row must start from the raw template.
                            FastStringReplace templateParser = new FastStringReplace("{@", "}", true);
                            templateParser.Append(optLegendTemplate);

                            // Only placeholders that name a column of the table are replaced; for
                            // example, template "{@Name} ({@Qty})" with Name Tea and Qty 3 yields
                            // "Tea (3)".
                            foreach (DataColumn column in results.Columns)
                            {
                                if (templateParser.Contains("{@" + column.ColumnName + "}"))
                                {
                                    templateParser.Replace("{@" + column.ColumnName + "}", item[column].ToString());
                                }
                            }

                            string label = templateParser.ToString();

                            labels.Add(label);
                        }
                    }
                    else
                    {
                        labels.Add(string.Empty);
                    }
                }

                // Sum of all parsed values, with null cells as 0; it only feeds the total label,
                // because Draw_Chart computes its own sum from the same list.
                total = values.Sum();

                #endregion Create the structure of the SVG documen

                #region STAGE 1: Create the main title

                // Each stage runs only if its band got height, matching the area sizing above.
                if (titleHolder.Value > 0)
                {
                    Draw_Title(myDoc, options, titleArea);
                }

                #endregion End of STAGE 1

                #region STAGE 2: Draw the "Guides" and create the bar chart

                if (graphHolder.Value > 0)
                {
                    // context must be non-null here, because Draw_Chart and Draw_Guides read
                    // context.Lang.Culture.
                    Draw_Chart(myDoc, options, values, labels, context, graphArea);
                }

                #endregion STAGE 2

                #region STAGE 3: Create the total label

                if (labelHolder.Value > 0)
                {
                    Draw_TotalLabel(myDoc, options, total, labelArea);
                }

                #endregion STAGE 3

            }
            else
            {
                // The message carries the runtime type name, so subclasses report their own name.
                throw new Exception(GetType().FullName + " requires a valid table value as its input data");
            }

            return myDoc;
        }//method

        private static void Draw_Title(SvgDocument doc, OptionSet options, RectangleF holder)
        {
            //Values(from user) for the title
            string titleText = options.GetOptionalValue(OPTION_TITLE_TEXT, DEFAULT_OPTION_TITLE_TEXT);
            // Horizontal placement is one of three cases; see the X and TextAnchor choices below.
            string titleX = options.GetOptionalValue(OPTION_TITLE_POSITION_X, DEFAULT_OPTION_TITLE_POSITION_X);
            float titleFSize = options.GetOptionalValue(OPTION_TITLE_FONT_SIZE, DEFAULT_OPTION_TITLE_FONT_SIZE).ToFloat();
            SvgColourServer titleFill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_TITLE_FILL, DEFAULT_OPTION_TITLE_FILL)));
            Font titleFont = new Font(options.GetOptionalValue(OPTION_TITLE_FONT, DEFAULT_OPTION_TITLE_FONT), titleFSize);

            // Empty text adds nothing, which leaves the title band blank even though its space
            // stays reserved.
            if (!string.IsNullOrEmpty(titleText))
            {
                //Creates a group for the title of the chart
                SvgGroup gTitle = new SvgGroup { ID = "Title" };

                //Creates the text to be shown in the title
                SvgText title = new SvgText
                {
                    FontSize = titleFSize,
                    Text = titleText,
                    X = new SvgUnit(titleX == "center" ? holder.Width / 2 : titleX == "left" ? 0 : holder.Width),
                    TextAnchor = titleX == "center" ? SvgTextAnchor.Middle : titleX == "left" ? SvgTextAnchor.Start : SvgTextAnchor.End,
                    Y = new SvgUnit(holder.Y + (holder.Height / 2)),
                    Fill = titleFill,
                    FontFamily = titleFont
                };

                //Creates the title in SVG
                gTitle.Children.Add(title);
                // The title group is appended directly to the document root with the ID "Title".
                doc.Children.Add(gTitle);
            }
        }//method

        /// <summary>
        /// Writes one text element per label in a column on the left of the band and returns the x
        /// at which bars and guides must start.
        /// </summary>
        private static float Draw_Legends(SvgDocument doc, OptionSet options, List<string> fLabelList, RectangleF holder)
        {
            SvgColourServer fontFill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LABEL_LEGEND_FILL, DEFAULT_OPTION_LABEL_LEGEND_FILL)));
            float fontSize = options.GetOptionalValue(OPTION_LABEL_LEGEND_FONT_SIZE, DEFAULT_OPTION_LABEL_LEGEND_FONT_SIZE).ToFloat();
            Font fontType = new Font(options.GetOptionalValue(OPTION_LABEL_LEGEND_FONT, DEFAULT_OPTION_LABEL_LEGEND_FONT), fontSize);

            float limit = 0;

            SvgGroup gText = new SvgGroup();

            // The first baseline sits one font size below the band top so the first label stays
            // inside the band. Each later label moves down by height / count, the same step
            // Draw_Chart uses for bars, so label i lines up with bar i. With band Y 40, height
            // 320, 4 labels and font size 12, the baselines are 52, 132, 212 and 292.
            float start_Y = holder.Y + fontSize;
            // The left margin is 1% of the band width, for example 5 for a width of 500.
            float start_X = holder.Width * 0.01f;

            //Calculates the distance between the bars
            float height_graph = holder.Height / fLabelList.Count();

            // The IDs "a.<i>.text-legend" share the index with the "a.<i>.graph" IDs that
            // Draw_Chart gives the bars.
            int id = 0;

            //Create the text within its parent
            foreach (string label in fLabelList)
            {
                //Sets the value for the text to be created
                SvgText text = new SvgText
                {
                    Fill = fontFill,
                    FontSize = fontSize,
                    FontFamily = fontType,
                    TextAnchor = SvgTextAnchor.Start,
                    X = start_X,
                    Y = start_Y,
                    Text = label,
                    ID = "a." + id + ".text-legend",
                    Class = "showInOut"
                };

                // Tracks the rightmost edge of any label, as reported by Bounds.
                if (limit < text.Bounds.Right)
                {
                    limit = text.Bounds.Right;
                }

                start_Y += height_graph;

                gText.Children.Add(text);
                id++;
            }
            // Bounds.Right already includes the left margin, so adding 2 * start_X leaves a gap of
            // 2% of the width. With width 500, start_X 5 and the widest label ending at 85, the
            // result is 95, and bars start 10 units after that label.
            limit += 2 * start_X;
            //Draw all of the text in the svg document
            doc.Children.Add(gText);

            return limit;
        }//method

        private static void Draw_Guides(SvgDocument doc, float BoundLimit, RectangleF holder, float limit, OptionSet options, Context context)
        {
            //Variables
            Percentage spaceLine = options.GetOptionalValue(OPTION_GUIDES_SPACE, DEFAULT_OPTION_GUIDES_SPACE).ParseRequiredValue_Percentage();

            // Spacing is a fraction of the width that is left of the legend column. With width
            // 500, legend edge 95 and Value 0.25, distanceLine is 101.25 and lines fall at 95,
            // 196.25, 297.5 and 398.75, but not at 500, because the loop test is strict.
            float distanceLine = (float)((holder.Width - BoundLimit) * spaceLine.Value);

            //Reads the graephic options from the user
            SvgColourServer strokeGuide = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_GUIDES_STROKE_FILL, DEFAULT_OPTION_GUIDES_STROKE_FILL)));
            string guideStrokeWidthConfig = options.GetOptionalValue(OPTION_GUIDES_STROKE_WIDTH, string.Empty);
            float strokeWidthGuide = (float)guideStrokeWidthConfig.ParseOptionalValue_Double(DEFAULT_OPTION_GUIDES_STROKE_WIDTH, context.Lang.Culture);
            string guideStrokeOpacityConfig = options.GetOptionalValue(OPTION_GUIDES_STROKE_OPACITY, string.Empty);
            float strokeGuidesOpacity = (float)guideStrokeOpacityConfig.ParseOptionalValue_Double(DEFAULT_OPTION_GUIDES_STROKE_OPACITY, context.Lang.Culture);


            //Draw the vertical lines throughout the chart to define some distance
            SvgGroup gLine = new SvgGroup();
            // The distanceLine > 0 test keeps the loop from running forever on a zero or negative
            // spacing; a legend edge at or past the width also gives no lines.
            for (float i = BoundLimit; distanceLine > 0 && i < holder.Width; i += distanceLine)
            {
                SvgPath line = new SvgPath()
                {
                    Stroke = strokeGuide,
                    StrokeWidth = strokeWidthGuide,
                    StrokeOpacity = strokeGuidesOpacity
                };
                //Creates the vertical lines
                line.PathData.Add(new SvgMoveToSegment(new PointF(i, holder.Y)));
                // Each line moves to the band top and runs straight down to the band bottom at the
                // same x.
                line.PathData.Add(new SvgLineSegment(new PointF(i, holder.Y), new PointF(i, holder.Y + holder.Height)));
                //Create all of the lines in SVG
                gLine.Children.Add(line);
            }

            // When the value labels reach past the band, the guides are squeezed horizontally by
            // width / limit; for example, limit 600 and width 500 give a factor of about 0.833.
            if (limit > holder.Width)
            {
                gLine.Transforms = new SvgTransformCollection();
                gLine.Transforms.Add(new SvgScale(holder.Width / limit, 1));
            }

            //Draw in the svg document all of the created lines
            doc.Children.Add(gLine);
        }//method

        /// <summary>
        /// Draws the total as right-aligned text, vertically centred in its band.
        /// </summary>
        private static void Draw_TotalLabel(SvgDocument doc, OptionSet options, double total, RectangleF holder)
        {
            //- Reads the values from options - Label -----------------------------
            bool hasAnimation = options.GetOptionalValue(OPTION_ANIMATION_ENABLED, DEFAULT_OPTION_ANIMATION_ENABLED).ParseRequiredValue_Bool();

            // The total is appended with double's default string form in the current culture; for
            // example, prefix "Total: " and a total of 100 give "Total: 100".
            string labelText = options.GetOptionalValue(OPTION_LABEL_TOTAL_TEXT, DEFAULT_OPTION_LABEL_TOTAL_TEXT) + total;
            SvgColourServer labelFill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LABEL_TOTAL_FILL, DEFAULT_OPTION_LABEL_TOTAL_FILL)));
            float labelFSize = options.GetOptionalValue(OPTION_LABEL_TOTAL_FONT_SIZE, DEFAULT_OPTION_LABEL_TOTAL_FONT_SIZE).ToFloat();
            Font labelFont = new Font(options.GetOptionalValue(OPTION_LABEL_TOTAL_FONT, DEFAULT_OPTION_LABEL_TOTAL_FONT), labelFSize);

            //Sets the value for the text to be created
            SvgText label = new SvgText
            {
                Text = labelText,
                Fill = labelFill,
                FontSize = labelFSize,
                FontFamily = labelFont,
                TextAnchor = SvgTextAnchor.End,
                X = holder.Width * 0.995f,
                Y = holder.Y + (holder.Height / 2)
            };
            // The label starts hidden and fades in from 2s, after the bars (0s to 1s) and the
            // value labels (1s to 2s); freeze keeps it at full opacity afterwards.
            if (hasAnimation)
            {
                label.Opacity = 0;
                SvgAnimate animate = new SvgAnimate { AttributeName = "opacity", AttributeType = "XML", Begin = "2s", Duration = "1s", From = 0, To = 1, Fill = "freeze" };
                label.Children.Add(animate);
            }

            doc.Children.Add(label);
        }//method

        /// <summary>
        /// Builds the bar band: legend column, one bar per value scaled to the share of the total,
        /// an optional image, the value text and the guide lines, shrinking horizontally when
        /// labels overflow.
        /// </summary>
        private static void Draw_Chart(SvgDocument doc, OptionSet options, List<double> ValueList, List<string> fLabelList, Context context, RectangleF holder)
        {
            // A new Random on each call means unconfigured bar colours differ from one render to
            // the next.
            Random random = new Random();
            List<SvgColourServer> barColorList = new List<SvgColourServer>();

            // Converted with ToBool, while the other flags use ParseRequiredValue_Bool.
            bool areImageActive = (options.GetOptionalValue(OPTION_IMAGES_VISIBLE, DEFAULT_OPTION_IMAGES_VISIBLE)).ToBool();
            float fontSize = options.GetOptionalValue(OPTION_LABEL_LEGEND_FONT_SIZE, DEFAULT_OPTION_LABEL_LEGEND_FONT_SIZE).ToFloat();


            SvgColourServer labelFill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_LABEL_VALUES_FILL, DEFAULT_OPTION_LABEL_VALUES_FILL)));
            float labelFSize = options.GetOptionalValue(OPTION_LABEL_VALUES_FONT_SIZE, DEFAULT_OPTION_LABEL_VALUES_FONT_SIZE).ToFloat();
            Font labelFont = new Font(options.GetOptionalValue(OPTION_LABEL_VALUES_FONT, DEFAULT_OPTION_LABEL_VALUES_FONT), labelFSize);

            bool hasAnimation = options.GetOptionalValue(OPTION_ANIMATION_ENABLED, DEFAULT_OPTION_ANIMATION_ENABLED).ParseRequiredValue_Bool();


            string barOpacityConfig = options.GetOptionalValue(OPTION_BAR_FILL_OPACITY, string.Empty);
            float barFillOpacity = (float)barOpacityConfig.ParseOptionalValue_Double(DEFAULT_OPTION_BAR_FILL_OPACITY, context.Lang.Culture);

            SvgColourServer strokeBar = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_BAR_STROKE_FILL, DEFAULT_OPTION_BAR_STROKE_FILL)));
            string barStrokeWidthConfig = options.GetOptionalValue(OPTION_BAR_STROKE_WIDTH, string.Empty);
            float barStrokeWidth = (float)barStrokeWidthConfig.ParseOptionalValue_Double(DEFAULT_OPTION_BAR_STROKE_WIDTH, context.Lang.Culture);
            string barStrokeOpacityConfig = options.GetOptionalValue(OPTION_BAR_STROKE_OPACITY, string.Empty);
            float barStrokeOpacity = (float)barStrokeOpacityConfig.ParseOptionalValue_Double(DEFAULT_OPTION_BAR_STROKE_OPACITY, context.Lang.Culture);

            // Picks one colour per value, from "bar.fill.data<i>" or at random, so barColorList
            // has the same length as ValueList.
            for (int i = 0; i < ValueList.Count; i++)
            {
                // Each random channel lies in 0 to 254 because Next's upper bound is exclusive,
                // and Color.Name of such a colour is its hex ARGB string, prefixed here with "#".
                // The random default is built even when the option is set.
                Color newColor = (Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_BAR_FILL + i, "#" + Color.FromArgb(random.Next(0, 255), random.Next(0, 255), random.Next(0, 255)).Name));
                barColorList.Add(new SvgColourServer(newColor));
            }

            float start_X = 0;
            //Store the width of the longest label
            float limit = 0;

            //Create the different bars for the graph
            int distance_Eje = 10;
            // Bar thickness is the per-row step minus a fixed gap of 10; height 320 with 4 rows
            // gives a step of 80 and bars 70 thick.
            float dimensionBar = (holder.Height / ValueList.Count) - distance_Eje;

            float start_Y = holder.Y;

            //Calculates the distance between the bars
            float height_graph = holder.Height / fLabelList.Count();

            double total = ValueList.Sum();

            // The legend must be drawn before the bars because its returned width is the left edge
            // of every bar.
            float legends = Draw_Legends(doc, options, fLabelList, holder);

            SvgGroup gRoot = new SvgGroup();

            for (int i = 0; i < ValueList.Count; i++)
            {
                // Each bar gets its share of the width to the right of the legend. With width 500,
                // legend edge 95 and values 30 and 70, the widths are 121.5 and 283.5. A zero
                // total makes every width 0, which avoids a division by zero.
                float w_Bar = total == 0 ? 0 : (float)(ValueList[i] * (holder.Width - legends) / total);
                // Right after Draw_Bars the rectangle is gRoot's last child, so the next two
                // statements give it the tooltip title "label: value" and the ID; they must run
                // before the image or value label is appended.
                Draw_Bars(gRoot, barColorList[i], barFillOpacity, strokeBar, barStrokeWidth, barStrokeOpacity, legends, start_Y, w_Bar, dimensionBar, hasAnimation);

                (gRoot.Children.Last() as SvgVisualElement).Title = fLabelList[i] + ": " + ValueList[i];
                (gRoot.Children.Last() as SvgVisualElement).ID = "a." + i + ".graph";

                if (areImageActive)
                {
                    // The image is 10 units narrower than the bar is thick, placed 2 units right
                    // of the bar end at the bar's top.
                    Get_Image(gRoot, dimensionBar - 10, dimensionBar, (gRoot.Children.Last() as SvgVisualElement).Bounds.Right + 2, start_Y, new Uri("Toolkit.Library/Source/Chart/img/Fan_Favorite_16.#C5C5C5.png", UriKind.Relative));

                    // With an image, the value label starts 2 units right of the image instead of
                    // the bar.
                    start_X = (gRoot.Children.Last() as SvgVisualElement).Bounds.Right + 2;
                }
                else
                {
                    // Without images, the value label starts 2 units after the bar's end.
                    start_X = legends + w_Bar + 2;
                }

                // The baseline is half the bar thickness plus half the font size below the bar
                // top; bar top 40, thickness 70 and font size 12 give 81.
                Draw_LabelValue(gRoot, ValueList[i].ToString(), labelFill, SvgTextAnchor.Start, labelFSize, labelFont, start_X, start_Y + ((dimensionBar + labelFSize) / 2), hasAnimation);

                // Moves to the next row's top using the same step as the legends.
                start_Y += height_graph;


                // The last child is now the value label, so limit ends up as the rightmost edge of
                // any value label.
                if (limit < (gRoot.Children.Last() as SvgVisualElement).Bounds.Right)
                {
                    limit = (gRoot.Children.Last() as SvgVisualElement).Bounds.Right;
                }
            }

            // Guides are added to the document before gRoot, so they are painted beneath the bars.
            Draw_Guides(doc, legends, holder, limit, options, context);

            // doc.Children.Last() is the guide group just added. Giving it a new collection
            // replaces the scale Draw_Guides set, so it is scaled only once, and the bar group
            // gets the same factor while the legend column keeps its size.
            if (limit > holder.Width)
            {
                (doc.Children.Last() as SvgGroup).Transforms = new SvgTransformCollection();
                (doc.Children.Last() as SvgGroup).Transforms.Add(new SvgScale(holder.Width / limit, 1));
                gRoot.Transforms = new SvgTransformCollection();
                gRoot.Transforms.Add(new SvgScale(holder.Width / limit, 1));
            }

            doc.Children.Add(gRoot);
        }//method

        /// <summary>
        /// Adds an image of the given size and position to the group, referring to the given
        /// relative URI.
        /// </summary>
        private static void Get_Image(SvgGroup g, float w, float h, float x, float y, Uri refer)
        {
            SvgImage image = new SvgImage() { Width = w, Height = h, X = x, ReferencedElement = refer, Y = y };

            g.Children.Add(image);
        }//method

        /// <summary>
        /// Appends one text element to the group, optionally fading it in.
        /// </summary>
        private static void Draw_LabelValue(SvgGroup g, string text, SvgColourServer color, SvgTextAnchor ta, float size, Font f, float x, float y, bool HasAnimation)
        {
            //Sets the value for the text to be created
            SvgText label = new SvgText
            {
                Text = text,
                Fill = color,
                FontSize = size,
                FontFamily = f,
                TextAnchor = ta,
                X = x,
                Y = y
            };
            // Value labels fade in from 1s, once the bar animation has finished.
            if (HasAnimation)
            {
                label.Opacity = 0;
                SvgAnimate animate = new SvgAnimate { AttributeName = "opacity", AttributeType = "XML", Begin = "1s", Duration = "1s", From = 0, To = 1, Fill = "freeze" };
                label.Children.Add(animate);
            }

            g.Children.Add(label);
        }//method

        /// <summary>
        /// Appends one rectangle to the group with the given fill, stroke and geometry, classed
        /// "tooltip".
        /// </summary>
        private static void Draw_Bars(SvgGroup gBar, SvgColourServer barFill, float barFOpacity, SvgColourServer barStroke, float barSWidth,
                            float barSOpacity, float x, float y, float w, float h, bool HasAnimation)
        {
            //Sets the value for the rectangle to be created
            SvgRectangle bar = new SvgRectangle
            {
                Fill = barFill,
                FillOpacity = barFOpacity,
                Stroke = barStroke,
                StrokeWidth = barSWidth,
                StrokeOpacity = barSOpacity,
                Class = "tooltip",
                Width = w,
                Height = h,
                X = x,
                Y = y,
            };

            // Opacity and width animate together during the first second, from 0 to full and from
            // 0 to the final width w, and freeze keeps the end values.
            if (HasAnimation)
            {
                bar.Opacity = 0;
                SvgAnimate animateOpacity = new SvgAnimate { AttributeName = "opacity", AttributeType = "XML", Begin = "0s", Duration = "1s", From = 0, To = 1, Fill = "freeze" };
                bar.Children.Add(animateOpacity);
                SvgAnimate animateWidth = new SvgAnimate { AttributeName = "width", AttributeType = "XML", Begin = "0s", Duration = "1s", From = 0, To = w, Fill = "freeze" };
                bar.Children.Add(animateWidth);
            }

            //Draw in the svg document the bar
            gBar.Children.Add(bar);
        }//method

        #endregion//- BarChart ----------------------------------------------------------
    }//class
}//namespace
