/*
 * Renders a list of dated events as an SVG timeline: a straight line with one pointer and one
 * rounded text box per event, plus an optional title band above it. GenerateSVGChart passes the
 * chart's options and the render size to __GenerateChart. That method checks the data, stacks a
 * title band and a chart band by percentage options, and orders the events by date. It then calls
 * Style, Draw_Title and Draw_Chart. Draw_Chart gets the line from Draw_TimeLine, spaces the events
 * evenly along it on alternating sides, and calls DrawFlowPointer and DrawMessageBox for each,
 * with WrappingMessage breaking long text into lines. DrawMessageBox shares a per-thread flag with
 * its one recursive call, which redraws the box taller when the text wraps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

using Toolkit.Core.CodeGen;
using Toolkit.Core.Extensions;
using Toolkit.Core.DataTypes;



using Toolkit.Runtime;
using Toolkit.Runtime.Values;

using Toolkit.Drawing.Drawing.SVG.DOM.Document_Structure;
using Toolkit.Drawing.SVG.DOM;
using Toolkit.Drawing.SVG.DOM.DataTypes;
using Toolkit.Drawing.SVG.DOM.Document_Structure;
using Toolkit.Drawing.SVG.DOM.Paths;
using Toolkit.Drawing.SVG.DOM.Basic_Shapes;
using Toolkit.Drawing.SVG.DOM.Pathing;
using Toolkit.Drawing.SVG.DOM.Text;

using Toolkit.Charting.Model;
using Toolkit.Scripting;
using Toolkit.Charting.Engines;

namespace Toolkit.Charting.Providers.Render
{
    /// <summary>
    /// Option keys and defaults below are read from the chart's OptionSet. Each default is used
    /// only when its key is not set.
    /// </summary>
    public class TimelineChart : AChartSVGRenderProvider
    {

        private static string DEFAULT_OPTION_LAYOUT_PLACEHOLDERS = "false";

        /// <summary>
        /// With a 0% default the title band has zero height and Draw_Title is not called unless
        /// layout.title is set.
        /// </summary>
        private static string DEFAULT_OPTION_LAYOUT_TITLE = "0%";

        /// <summary>
        /// Likewise, nothing but the style sheet is drawn unless layout.chart is given a positive
        /// percentage.
        /// </summary>
        private static string DEFAULT_OPTION_LAYOUT_CHART = "0%";

        private static string DEFAULT_OPTION_TITLE_TEXT = String.Empty;

        private static string DEFAULT_OPTION_TITLE_POSITION_X = "center";

        private static string DEFAULT_OPTION_TITLE_FILL = "Black";

        private static string DEFAULT_OPTION_TITLE_FONT = "Times New Roman";

        private static string DEFAULT_OPTION_TITLE_FONT_SIZE = "16";


        private static string DEFAULT_OPTION_TIMELINE_DISPLAY = "horizontal";

        /// <summary>
        /// The value "CO" sorts events by ascending date. Any other value reverses the order.
        /// </summary>
        private static string DEFAULT_OPTION_TIMELINE_ORDER = "CO";

        private static string DEFAULT_OPTION_TIMELINE_STROKE = "Black";

        /// <summary>
        /// Kept as a number because it is passed to the parse call as its fallback, not to the
        /// string lookup.
        /// </summary>
        private static double DEFAULT_OPTION_TIMELINE_STROKE_WIDTH = 1;

        private static string DEFAULT_OPTION_BOX_FILL = "White";

        private static double DEFAULT_OPTION_BOX_FILL_OPACITY = 0.7;

        private static string DEFAULT_OPTION_BOX_STROKE = "Black";


        private static string OPTION_LAYOUT_PLACEHOLDERS = "layout.placeholders";

        private static string OPTION_LAYOUT_TITLE = "layout.title";

        private static string OPTION_LAYOUT_CHART = "layout.chart";

        private static string OPTION_TITLE_TEXT = "title.text";

        private static string OPTION_TITLE_FONT_SIZE = "title.font.size";

        private static string OPTION_TITLE_POSITION_X = "title.position.x";

        private static string OPTION_TITLE_FILL = "title.fill";

        private static string OPTION_TITLE_FONT = "title.font";


        private static string OPTION_TIMELINE_DISPLAY = "timeline.display";

        private static string OPTION_TIMELINE_ORDER = "timeline.order";

        private static string OPTION_TIMELINE_STROKE = "timeline.stroke";

        private static string OPTION_TIMELINE_STROKE_WIDTH = "timeline.stroke.width";

        private static string OPTION_BOX_FILL = "box.fill";

        private static string OPTION_BOX_FILL_OPACITY = "box.fill.opacity";

        private static string OPTION_BOX_STROKE = "box.stroke";
        
        /////////////////////////
        ///  Renders          ///
        /////////////////////////

        public override IList<Option> GetAvailableOptions()
        {
            // Extends the base provider's list with every key this renderer reads, so callers can
            // discover them.
            var options = base.GetAvailableOptions();

            //Layout
            options.Add(new Option(OPTION_LAYOUT_PLACEHOLDERS));
            options.Add(new Option(OPTION_LAYOUT_TITLE));
            options.Add(new Option(OPTION_LAYOUT_CHART));
            options.Add(new Option(OPTION_TIMELINE_DISPLAY));

            //Title details
            options.Add(new Option(OPTION_TITLE_TEXT));
            options.Add(new Option(OPTION_TITLE_FONT_SIZE));
            options.Add(new Option(OPTION_TITLE_POSITION_X));
            options.Add(new Option(OPTION_TITLE_FILL));
            options.Add(new Option(OPTION_TITLE_FONT));
            //TimeLine
             options.Add(new Option(OPTION_TIMELINE_ORDER));
            options.Add(new Option(OPTION_TIMELINE_STROKE));
            options.Add(new Option(OPTION_TIMELINE_STROKE_WIDTH));
            options.Add(new Option(OPTION_BOX_FILL));
            options.Add(new Option(OPTION_BOX_FILL_OPACITY));
            options.Add(new Option(OPTION_BOX_STROKE));


            return options;
        }

        public override SvgDocument GenerateSVGChart(Chart chart, object data, RenderOptions render, Context context)
        {
            // Only the chart's options and the render width and height are passed on; the rest of
            // RenderOptions is not used here.
            return __GenerateChart(
                chart.Options,
                data,
                render.Width,
                render.Height,
                context
                );
        }

        /// <summary>
        /// Builds the document in a fixed order: style sheet, title group, then the viewport group
        /// holding the timeline. Every item in the data must be an object with a date under "data"
        /// and a string under "text".
        /// </summary>
        public SvgDocument __GenerateChart(OptionSet options, object data, int width, int height, Context context)
        {
            //Initilize enviroment
            SvgDocument doc = null;
            // Null data and data that is neither a VList nor a VTable both end in the same
            // exception.
            if (data != null)
            {
                if (data is VList || data is VTable)
                {
                    VList table = data as VList;

                    Percentage layoutTitle = options.GetOptionalValue(OPTION_LAYOUT_TITLE, DEFAULT_OPTION_LAYOUT_TITLE).ParseRequiredValue_Percentage();
                    Percentage layoutChart = options.GetOptionalValue(OPTION_LAYOUT_CHART, DEFAULT_OPTION_LAYOUT_CHART).ParseRequiredValue_Percentage();
                    bool layoutDisplayHolders = options.GetOptionalValue(OPTION_LAYOUT_PLACEHOLDERS, DEFAULT_OPTION_LAYOUT_PLACEHOLDERS).ParseRequiredValue_Bool();
                    string Order = options.GetOptionalValue(OPTION_TIMELINE_ORDER, DEFAULT_OPTION_TIMELINE_ORDER);
                    doc = new SvgDocument() { ElementName = "svg" };

                    doc.Height = height;
                    doc.Width = width;
                    doc.ViewBox = new SvgViewBox(0, 0, width, height);

                    // Both bands start at full width and zero height. Only a positive percentage
                    // gives a band height and a Y offset.
                    RectangleF titleHolder = new RectangleF(0, 0, width, 0);
                    RectangleF chartHolder = new RectangleF(0, 0, width, 0);

                    float curHeight = 0;

                    // Bands stack top-down through curHeight. With a height of 600, a 10% title
                    // and a 90% chart, the title covers 0 to 60 and the chart covers 60 to 600.
                    if (layoutTitle.Value > 0)
                    {
                        titleHolder.Height = (float)(height * layoutTitle.Value);
                        titleHolder.Y = curHeight;
                        curHeight += titleHolder.Height;
                    }

                    if (layoutChart.Value > 0)
                    {
                        chartHolder.Height = (float)(height * layoutChart.Value);
                        chartHolder.Y = curHeight;
                        curHeight += chartHolder.Height;
                    }

                    // Display section holders
                    if (layoutDisplayHolders)
                    {
                        // Placeholder outlines are drawn for both bands, including one whose
                        // height stayed zero.
                        Primitives.AddPlaceHolder(doc, titleHolder);
                        Primitives.AddPlaceHolder(doc, chartHolder);
                    }



                    //Final group     
                    SvgGroup viewPort = new SvgGroup()
                    {
                        ID = "viewport"
                    };
                    // Date and text pairs in drawing order. Draw_Chart places them along the line
                    // in exactly this sequence.
                    List<KeyValuePair<DateTime, string>> events = new List<KeyValuePair<DateTime, string>>();
                    
                    if(Order=="CO")
                    {
                    // Each list entry is read as a VObject, and its "data" value is converted with
                    // Date() both for sorting and for storing.
                    foreach (var item in (from v in table.Value select v as VObject).OrderBy(v => v.Value.GetRequired("data", null).Date()))
                    {
                        events.Add(new KeyValuePair<DateTime, string>(item.Value.GetRequired("data", null).Date(), item.Value.GetRequired("text", null).String()));
                    }
                    }
                else
                {
                    // The same ascending sort followed by Reverse, so the latest date comes first.
                    foreach (var item in (from v in table.Value select v as VObject).OrderBy(v => v.Value.GetRequired("data", null).Date()).Reverse())
                        {
                        events.Add(new KeyValuePair<DateTime, string>(item.Value.GetRequired("data", null).Date(), item.Value.GetRequired("text", null).String()));
                        }
                }
                    // The style sheet is added before the title and viewport groups, and its hover
                    // rules rely on the "group", "box", "point", "pointer" and "message" class
                    // names set later.
                    Style(doc);
              
                    if (layoutTitle.Value > 0)
                    {
                        Draw_Title(doc, options, titleHolder);
                    }
                    if (layoutChart.Value > 0)
                    {
                        Draw_Chart(viewPort, options, context, events, chartHolder);
                        // The viewport is attached only when the chart band exists, so a
                        // title-only layout has no timeline.
                        doc.Children.Add(viewPort);
                    }
                }
                else
                {
                    throw new Exception("data must be a table or a list for timeline");
                }
            }
            else
            {
                throw new Exception("data must be a table or a list for timeline");
            }

            return doc;
        }

        ///////////////////////////
        ///  Style               //
        ///////////////////////////

        [ThreadStatic]
        static bool isTextWrapped = false;

        /// <summary>
        /// Hovering a "group" highlights its box and pointer triangle in red with full fill opacity
        /// and a thicker stroke, enlarges its message text to 14px and fills its pointer circle
        /// red.
        /// </summary>
        private static void Style(SvgDocument doc) {

            SvgStyle style = new SvgStyle();
            style.Text = @".group{} .group:hover .box{ stroke: Red; fill-opacity: 1; stroke-width: 2;}" +
                         @".group:hover .message {font-size:14px;}" +
                          @".group:hover .point{ stroke: Red; fill-opacity: 1; stroke-width: 2;}" +
                          @".group:hover .pointer{ fill: Red;}";
            doc.Children.Add(style);
        }

        //////////////////////////
        ///  Draw Title        ///
        //////////////////////////
        static SvgColourConverter ColourConvert = new SvgColourConverter();

        /// <summary>
        /// The font, fill and size are resolved even when the title text is empty. Then nothing is
        /// added.
        /// </summary>
        private static void Draw_Title(SvgDocument doc, OptionSet options, RectangleF holder)
        {
            String titleValue = options.GetOptionalValue(OPTION_TITLE_TEXT, DEFAULT_OPTION_TITLE_TEXT);
            String titlePos = options.GetOptionalValue(OPTION_TITLE_POSITION_X, DEFAULT_OPTION_TITLE_POSITION_X);

            float titleSize = options.GetOptionalValue(OPTION_TITLE_FONT_SIZE, DEFAULT_OPTION_TITLE_FONT_SIZE).ToFloat();
            // The fill option is converted from a colour string through the shared
            // SvgColourConverter.
            SvgColourServer titleFill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_TITLE_FILL, DEFAULT_OPTION_TITLE_FILL)));
            Font titleFont = new Font(options.GetOptionalValue(OPTION_TITLE_FONT, DEFAULT_OPTION_TITLE_FONT), titleSize);

            if (!String.IsNullOrEmpty(titleValue))
            {
                SvgGroup header = new SvgGroup()
                {
                    ID = "Title"
                };

                // "center" anchors the middle at half width and "left" anchors the start at 0. Any
                // other value anchors the end at the full width. Y is the vertical middle of the
                // band.
                SvgText textTitle = new SvgText()
                {
                    FontSize = titleSize,
                    Text = titleValue,
                    X = titlePos == "center" ? holder.Width / 2 : titlePos == "left" ? 0 : holder.Width,
                    TextAnchor = titlePos == "center" ? Toolkit.Drawing.SVG.DOM.Text.SvgTextAnchor.Middle : titlePos == "left" ? Toolkit.Drawing.SVG.DOM.Text.SvgTextAnchor.Start : Toolkit.Drawing.SVG.DOM.Text.SvgTextAnchor.End,
                    Y = holder.Y + holder.Height / 2,
                    Fill = titleFill,
                    FontFamily = titleFont
                };

                header.Children.Add(textTitle);
                doc.Children.Add(header);
            }
        }


        /// <summary>
        /// Returns a line spanning the middle 80% of the holder, centred on the other axis. Its
        /// coordinates come from the holder's width and height only.
        /// </summary>
        private static SvgLine Draw_TimeLine(OptionSet options, Context context, RectangleF holder)
        {
            string timeLineDisplay = options.GetOptionalValue(OPTION_TIMELINE_DISPLAY, DEFAULT_OPTION_TIMELINE_DISPLAY);
            SvgColourServer timeLineStroke = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_TIMELINE_STROKE, DEFAULT_OPTION_TIMELINE_STROKE)));
            string strokeWidth = options.GetOptionalValue(OPTION_TIMELINE_STROKE_WIDTH, String.Empty);
            // The width option is looked up with an empty fallback and parsed with the context's
            // culture, so the numeric default is supplied by the parse call.
            float timeLineStrokeWidth = (float)strokeWidth.ParseOptionalValue_Double(DEFAULT_OPTION_TIMELINE_STROKE_WIDTH, context.Lang.Culture);
            SvgLine timeLine = new SvgLine();
            // Only the exact value "vertical" gives a vertical line; any other value is
            // horizontal. A 1000 by 400 holder gives a horizontal line from x 100 to 900 at y 200.
            if (timeLineDisplay == "vertical")
            {
                timeLine.StartX = holder.Width / 2;
                timeLine.StartY = (float)(holder.Height * 0.1);
                timeLine.EndX = timeLine.StartX;
                timeLine.EndY = (float)(holder.Height * 0.9);

            }
            else
            {
                timeLine.StartX = (float)(holder.Width * 0.1);
                timeLine.StartY = holder.Height / 2;
                timeLine.EndX = (float)(holder.Width * 0.9);
                timeLine.EndY = timeLine.StartY;
            }

            timeLine.Stroke = timeLineStroke;
            timeLine.StrokeWidth = timeLineStrokeWidth;
            return timeLine;

        }

        /// <summary>
        /// Box styling options are read once and applied to every event. The line's endpoints and
        /// stroke width then drive all event positions.
        /// </summary>
        private static void Draw_Chart(SvgGroup g, OptionSet options, Context context, List<KeyValuePair<DateTime, string>> events, RectangleF holder)
        {

            string timeLineDisplay = options.GetOptionalValue(OPTION_TIMELINE_DISPLAY, DEFAULT_OPTION_TIMELINE_DISPLAY);
            string Order = options.GetOptionalValue(OPTION_TIMELINE_ORDER, DEFAULT_OPTION_TIMELINE_ORDER);

            SvgColourServer bFill = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_BOX_FILL, DEFAULT_OPTION_BOX_FILL)));
            string OPACITY = options.GetOptionalValue(OPTION_BOX_FILL_OPACITY, String.Empty);
            float bFillOpacity = (float)OPACITY.ParseOptionalValue_Double(DEFAULT_OPTION_BOX_FILL_OPACITY, context.Lang.Culture);
            SvgColourServer bStroke = new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_BOX_STROKE, DEFAULT_OPTION_BOX_STROKE)));
            float BHeight,BWidth;
            int count = 1;
            SvgLine line = Draw_TimeLine(options, context, holder);
            g.Children.Add(line);
            // Dividing by the event count plus one leaves an equal gap at both ends. Three events
            // on an 800-long horizontal line give a step of 200, placing points at 300, 500 and
            // 700.
            int div = events.Count+1;

             // Along the line each box gets one step. Across it the box uses a share of the line's
             // offset from the holder edge: 70% of StartY when horizontal, 80% of StartX when
             // vertical. With StartY at 200, boxes are 140 high.
             BHeight = timeLineDisplay == "vertical" ? (float)(((float)line.EndY - (float)line.StartY) / div) : (float)((float)line.StartY * 0.7);
            BWidth = timeLineDisplay == "vertical" ? (float)((float)line.StartX * 0.8) : (float)(((float)line.EndX - (float)line.StartX) / div);
            float BX, BY;
            string position = String.Empty;
            foreach (var item in events)
            {
                SvgGroup group = new SvgGroup()
                {
                    Class = "group"
                };
                if (timeLineDisplay == "vertical")
                {
                    BX = line.StartX.Value;
                    BY = (float)line.StartY + count * BHeight;
                    // The counter starts at 1, so the first event goes left (vertical) or below
                    // (horizontal), and sides then alternate.
                    if (count % 2 == 0)
                       position = "right";
                    else
                        position = "left";
                }
                else
                {
                    BX = (float)line.StartX + count * BWidth;
                    BY = line.StartY.Value;
                    if (count % 2 == 0)
                       position = "top";
                    else
                        position = "bottom";
                }
                SvgGroup FlowPointer = new SvgGroup();
                // The pointer circle's radius is the line's stroke width plus 3, so it stays
                // visible over thicker lines.
                DrawFlowPointer(FlowPointer, BX, BY, line.StrokeWidth.Value, position);
                (FlowPointer.Children.First() as SvgVisualElement).Fill = bFill;
                (FlowPointer.Children.First() as SvgVisualElement).FillOpacity = bFillOpacity;
                (FlowPointer.Children.First() as SvgVisualElement).Stroke = bStroke;
                // The fill, opacity and stroke just set land on the first child, which is the
                // triangle path; the circle is coloured only by the style sheet.
                group.Children.Add(FlowPointer);
                SvgGroup m_Bg = new SvgGroup();
                // Box width and height are the shared step sizes from above, so neighbouring boxes
                // on the same side do not overlap along the line.
                DrawMessageBox(m_Bg, item.Key, item.Value, BWidth, BHeight, BX, BY, position);
                (m_Bg.Children.First() as SvgVisualElement).Fill = bFill;
                (m_Bg.Children.First() as SvgVisualElement).FillOpacity = bFillOpacity;
                (m_Bg.Children.First() as SvgVisualElement).Stroke = bStroke;
                group.Children.Add(m_Bg);
                count++;
                g.Children.Add(group);

            }
        }
        /// <summary>
        /// Places a rounded box 30 units from the point on the given side, centred on the point
        /// along the other axis. The date baseline sits 20 below the box top and 10 inside its left
        /// edge. The message starts two font sizes below the date.
        /// </summary>
        private static void DrawMessageBox(SvgGroup g, DateTime date, string TextMessage, float BWidth, float BHeight, float BX, float BY, string position)
        { 
            
            SvgRectangle r = new SvgRectangle();
            SvgText dateText = new SvgText();
            dateText.Text = date.Date.ToString("d");
            dateText.FontSize = 12;
            // The date uses the "d" short date format of the current culture.
            dateText.X = position == "right" ? BX + 40 : position == "left" ? BX - 20 - BWidth : BX - BWidth / 2 + 10;
            dateText.Y = position == "top" ? BY - 10 - BHeight : position == "bottom" ? BY + 50 : BY - BHeight / 2 + 20;
            dateText.Class = "message";
            r.Width = BWidth;
            r.Height = BHeight;
            r.Class = "box";
            r.CornerRadiusX = (float)(BWidth * 0.05);
            r.CornerRadiusY = (float)(BHeight * 0.05);
            // A "bottom" box at BY 200 with height 140 spans y 230 to 370, leaving 10 units
            // between it and the pointer triangle's base at y 220.
            r.X = position == "right" ? BX + 30 : position == "left" ? BX - 30 - BWidth : BX - BWidth / 2;
            r.Y = position == "top" ? BY - 30 - r.Height.Value : position == "bottom" ? BY + 30 : BY - r.Height.Value/ 2;
            // Text is wrapped to 95% of the box width, leaving a small margin.
            SvgText textMessage = WrappingMessage(TextMessage, (float)dateText.X, (float)dateText.Y + 2 * dateText.FontSize.Value, BWidth * 0.95f);
            // When the text wrapped into tspans, the box is redrawn once with a height that fits.
            // The per-thread isTextWrapped flag stops the recursive call from repeating this and
            // keeps concurrent renders on other threads apart.
            if (textMessage.HasChildren() && textMessage.Children.First().ElementName == "tspan" &&  ! isTextWrapped)
            {
               
                // The height becomes the larger of the current height and three font sizes plus
                // one font size per line. Ten wrapped lines at size 12 give 36 + 120 = 156, which
                // replaces a height of 140.
                BHeight = 3* dateText.FontSize.Value + textMessage.Children.Count * (textMessage.Children.First()as SvgTextSpan).FontSize.Value > BHeight ? 3* dateText.FontSize.Value + textMessage.Children.Count * (textMessage.Children.First() as SvgTextSpan).FontSize.Value : BHeight;
                 isTextWrapped = true;
                    DrawMessageBox(g, date, TextMessage, BWidth, BHeight, BX, BY, position);
                    return;
               
                
               
            }

           
                    g.Children.Add(r);
                    g.Children.Add(dateText);
                    g.Children.Add(textMessage);
                    // Only the pass that adds elements resets the flag, so the next box starts
                    // with wrapping checks enabled.
                    isTextWrapped = false;

            


        }


        /// <summary>
        /// Draws a triangle with its tip 10 from the point and a 20-wide base 20 from it on the
        /// given side, plus a circle on the point itself.
        /// </summary>
        private static void DrawFlowPointer(SvgGroup g, float x, float y, float radius, string position)
        {

            SvgPath path = new SvgPath();
            SvgCircle pointer = new SvgCircle();
            pointer.CenterX = x;
            pointer.CenterY = y;
            pointer.Radius = radius + 3;
            pointer.Class = "pointer";
            path.Class = "point";
            // For "bottom" at (x, y), the path runs (x, y+10) to (x-10, y+20) to (x+10, y+20) and
            // back to the start. "right" gives (x+10, y), (x+20, y-10), (x+20, y+10).
            path.PathData.Add(new SvgMoveToSegment(new PointF(position == "right" ? (float)(x + 10) : position == "left" ? (float)(x - 10) : x, position == "top" ? (float)(y - 10) : position == "bottom" ? (float)(y + 10) : y)));
            path.PathData.Add(new SvgLineSegment(path.PathData.Last.End, new PointF(position == "right" ? path.PathData.Last.End.X + 10 : path.PathData.Last.End.X - 10, position == "bottom" ? path.PathData.Last.End.Y + 10 : path.PathData.Last.End.Y - 10)));
            path.PathData.Add(new SvgLineSegment(path.PathData.Last.End, new PointF(position == "top" || position == "bottom" ? path.PathData.Last.End.X + 20 : path.PathData.Last.End.X, position == "right" || position == "left" ? path.PathData.Last.End.Y + 20 : path.PathData.Last.End.Y)));
            // Returns to the first segment's end point before closing, so the outline is an
            // explicit triangle.
            path.PathData.Add(new SvgLineSegment(path.PathData.Last.End, path.PathData.First().End));
            path.PathData.Add(new SvgClosePathSegment());
            // The path is added before the circle because Draw_Chart styles whichever child is
            // first.
            g.Children.Add(path);
            g.Children.Add(pointer);

        }

        /// <summary>
        /// Splits the message into 12-point tspans that fit the width, using an estimated text
        /// width rather than measured glyphs. Text that fits on one line is set on the SvgText
        /// itself with no spans.
        /// </summary>
        private static SvgText WrappingMessage(string message, float posX, float posY, float width)
        {
            SvgText messageBox = new SvgText()
            {
                FontSize = 12,
                X = posX,
                Y= posY
                
            };

            int i = 0;
            while (true)
            {
                
                SvgTextSpan M = new SvgTextSpan
                {
                    Class="message",
                    X = posX,
                    Y = messageBox.FontSize.Value*i,
                    FontSize = 12,
                    
                };

                // Uppercase characters are estimated at half the font size (6) and others at half
                // of one less (5.5).
                int countBigChar = message.Count(c => char.IsUpper(c));
                // "Project kickoff meeting held" has 28 characters with one capital: 6 + 27 * 5.5
                // = 154.5, about 5.52 per character.
                float calcString = (countBigChar * messageBox.FontSize.Value / 2 + (message.Length - countBigChar) * ((float)messageBox.FontSize - 1) / 2);
                float calcCharSize = calcString / message.Length;
                if (calcString > width)
                {

                    // With a width of 95, 95 / 5.52 rounds to 17 characters, and the last space
                    // within them is at index 15. The first line is "Project kickoff". With no
                    // space in range, the text is cut hard at the character count.
                    int splitAt = (message.Substring(0, Convert.ToInt32(width / calcCharSize)).LastIndexOf(' '));
                    if (splitAt < 0)
                        splitAt = Convert.ToInt32(width / calcCharSize);
                    M.Text = message.Substring(0, splitAt);
                    // Each span's Y is absolute: posY plus one font size per line already emitted.
                    M.Y = (float)(M.Y + posY);
                    message = message.ChopStart(splitAt);
                    message = message.Trim();
                    messageBox.Children.Add(M);
                }
                else if( i == 0)
                {
                    // Reached only on the first pass, so a message that never needed splitting
                    // carries the message class on the text element itself.
                    messageBox.Text = message;
                    messageBox.Class = "message";
                    break;
                }
                else
                {
                    // The trimmed remainder that now fits becomes the last span, one line below
                    // the previous one.
                    M.Text = message;
                    M.Y = (float)(M.Y + posY);
                    messageBox.Children.Add(M);
                    break;
                }
                i++;
            }


            return messageBox;
        }


    }
}
