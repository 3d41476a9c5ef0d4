/*
 * Renders a list of activity-diagram nodes as an SVG document, with circles for start and finish,
 * rectangles for activities and macro activities, diamonds for decisions, and arrowed flows
 * between nodes. __GenerateChart reads the layout options and stacks a title band and a chart band
 * from the top of the canvas. It then adds optional placeholder outlines and a hover style, and
 * hands the list to Draw_Chart. Draw_Chart copies every node, shifts each non-flow copy down by
 * 24, and draws the copies in list order into one group, styling each shape by its index in the
 * list. Flows and decision branches find their endpoints by id among the shifted copies. They
 * attach to box sides named by a "from-to" connect string such as "MaxY-MinX".
 */
using System;
using System.Drawing;
using System.Linq;
using System.Data;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Toolkit.Core.DataTypes;
using Toolkit.Core.Extensions;
using Toolkit.Core.CodeGen;
using Toolkit.Data;
using Toolkit.Drawing.SVG.DOM;
using Toolkit.Drawing.SVG.DOM.DataTypes;
using Toolkit.Drawing.SVG.DOM.Pathing;
using Toolkit.Drawing.SVG.DOM.Document_Structure;
using Toolkit.Drawing.SVG.DOM.Basic_Shapes;
using Toolkit.Drawing.SVG.DOM.Text;
using Toolkit.Drawing.SVG.DOM.Paths;
using Toolkit.Charting.Engines;
using Toolkit.Charting.Model;
using Toolkit.Drawing;
using Toolkit.Drawing.Drawing.SVG.DOM.Document_Structure;
using Toolkit.Runtime.Values;
namespace Toolkit.Charting.Providers.Render {

    /// <summary>
    /// Chart provider whose drawing helpers are all static and share the ColourConvert instance; no
    /// per-instance state is kept between calls.
    /// </summary>
    public class ActivityChart : AChartSVGRenderProvider {
        /// <summary>
        /// Fallbacks used when an option is absent; the 0% layout defaults mean neither band is
        /// drawn unless the caller sets a positive value.
        /// </summary>
        private static string DEFAULT_OPTION_LAYOUT_PLACEHOLDERS="false";
        private static string DEFAULT_OPTION_LAYOUT_TITLE="0%";
        private static string DEFAULT_OPTION_LAYOUT_CHART="0%";
        private static string DEFAULT_OPTION_TITLE_TEXT=string.Empty;
        private static string DEFAULT_OPTION_TITLE_POSITION_X="center";
        private static string DEFAULT_OPTION_TITLE_FILL="Black";
        private static string DEFAULT_OPTION_TITLE_FONT="Times New Roman";
        private static string DEFAULT_OPTION_TITLE_FONT_SIZE="16";
        /// <summary>
        /// Per-node fill fallback, so a node index with no fill option of its own is drawn
        /// transparent.
        /// </summary>
        private static string DEFAULT_OPTION_ACTIVITY_FILL="Transparent";
        /// <summary>
        /// Written as fill-opacity on every drawn node shape; the hover rule added by Style lifts
        /// shapes of class activity to full opacity.
        /// </summary>
        private static double DEFAULT_OPTION_ACTIVITY_FILL_OPACITY=0.7;
        private static string DEFAULT_OPTION_TEXT_ACTIVITY_FILL="Black";
        private static string DEFAULT_OPTION_TEXT_ACTIVITY_FONT="Times New Roman";
        private static string DEFAULT_OPTION_TEXT_ACTIVITY_FONT_SIZE="12";
        /// <summary>
        /// Branch labels and label colours for decisions, used only when the decision node has no
        /// YesText, NoText, YesColor or NoColor property of its own.
        /// </summary>
        private static string DEFAULT_OPTION_DECISION_YES_TEXT="True";
        private static string DEFAULT_OPTION_DECISION_NO_TEXT="False";
        private static string DEFAULT_OPTION_DECISION_YES_COLOR="Black";
        private static string DEFAULT_OPTION_DECISION_NO_COLOR="Black";

        private static string OPTION_LAYOUT_PLACEHOLDERS="layout.placeholders";
        private static string OPTION_LAYOUT_TITLE="layout.title";
        private static string OPTION_LAYOUT_CHART="layout.chart";
        private static string OPTION_TITLE_TEXT="title.text";
        private static string OPTION_TITLE_POSITION_X="title.position.x";
        private static string OPTION_TITLE_FILL="title.fill";
        private static string OPTION_TITLE_FONT="title.font";
        private static string OPTION_TITLE_FONT_SIZE="title.font.size";
        /// <summary>
        /// Used as a prefix: Draw_Chart appends the node index, so node 0 reads
        /// activity.fill.data0, node 1 reads activity.fill.data1, and so on.
        /// </summary>
        private static string OPTION_ACTIVITY_FILL="activity.fill.data";
        private static string OPTION_ACTIVITY_FILL_OPACITY="activity.fill.opacity";
        private static string OPTION_TEXT_ACTIVITY_FILL="activity.text.fill";
        private static string OPTION_TEXT_ACTIVITY_FONT="activity.text.font";
        private static string OPTION_TEXT_ACTIVITY_FONT_SIZE="activity.text.font.size";
        private static string OPTION_DECISION_YES_TEXT="decision.yes";
        private static string OPTION_DECISION_NO_TEXT="decision.no";
        private static string OPTION_DECISION_YES_COLOR="decision.yes.color";
        private static string OPTION_DECISION_NO_COLOR="decision.no.color";

        /// <summary>
        /// Shared converter that turns colour names such as "Black" or "Transparent" into Color
        /// values for every SvgColourServer built here.
        /// </summary>
        private static SvgColourConverter ColourConvert=new SvgColourConverter();

        /// <summary>
        /// Extends the base option list with the layout, title and activity keys; the per-node fill
        /// is listed only under its prefix.
        /// </summary>
        public override IList<Option> GetAvailableOptions() {
            var options=base.GetAvailableOptions();

            options.Add(new Option(OPTION_LAYOUT_PLACEHOLDERS));
            options.Add(new Option(OPTION_LAYOUT_TITLE));
            options.Add(new Option(OPTION_LAYOUT_CHART));
            options.Add(new Option(OPTION_TITLE_TEXT));
            options.Add(new Option(OPTION_TITLE_FONT_SIZE));
            options.Add(new Option(OPTION_TITLE_POSITION_X));
            options.Add(new Option(OPTION_TITLE_FILL));
            options.Add(new Option(OPTION_TITLE_FONT));
            options.Add(new Option(OPTION_ACTIVITY_FILL));
            options.Add(new Option(OPTION_ACTIVITY_FILL_OPACITY));
            options.Add(new Option(OPTION_TEXT_ACTIVITY_FILL));
            options.Add(new Option(OPTION_TEXT_ACTIVITY_FONT_SIZE));
            options.Add(new Option(OPTION_TEXT_ACTIVITY_FONT));

            return options;
        }

        /// <summary>
        /// Only the chart's option set and the render width and height are passed on to the
        /// builder.
        /// </summary>
        public override SvgDocument GenerateSVGChart(Chart chart,object data,RenderOptions render,Context context) {
            return __GenerateChart(chart.Options,data,render.Width,render.Height,context);
        }

        /// <summary>
        /// Returns a new document for a VList, and throws for any other input. Draw_Chart reads
        /// context.Lang.Culture, so a context is needed whenever the chart band is drawn.
        /// </summary>
        public SvgDocument __GenerateChart(OptionSet options,object data,int width,int height,Context context=null) {
            SvgDocument doc=null;



            // Null and non-list data both fall through to the exception in the else branch.
            if(data!=null && data is VList) {
                //-------------[Options]-------------//
                Percentage titleLayout=options.GetOptionalValue(OPTION_LAYOUT_TITLE,DEFAULT_OPTION_LAYOUT_TITLE).ParseRequiredValue_Percentage();
                // Both band values are multiplied by the full height; a value of 0 or less skips
                // that band entirely.
                Percentage chartLayout=options.GetOptionalValue(OPTION_LAYOUT_CHART,DEFAULT_OPTION_LAYOUT_CHART).ParseRequiredValue_Percentage();
                // When true, both holder outlines are drawn, including a band whose height stayed
                // 0.
                bool showPlaceHolders=options.GetOptionalValue(OPTION_LAYOUT_PLACEHOLDERS,DEFAULT_OPTION_LAYOUT_PLACEHOLDERS).ParseRequiredValue_Bool();
                //-----------------------------------//

                doc=new SvgDocument();
                doc.ElementName="svg";
                doc.Height=height;
                doc.Width=width;
                // The viewBox equals the pixel size, so drawing coordinates use the same units as
                // width and height.
                doc.ViewBox=new SvgViewBox(0,0,width,height);

                // Holders start with full width and zero height; only an enabled band gets a
                // height and a Y offset.
                RectangleF titleHolder=new RectangleF(0,0,width,0);
                RectangleF chartHolder=new RectangleF(0,0,width,0);

                // Running top edge, so each enabled band sits below the previous one. Example:
                // height 500 and a title value of 0.1 give a title band 50 high at Y 0, and the
                // chart band starts at Y 50.
                float startY=0;

                if(titleLayout.Value>0) {
                    titleHolder.Height=(float)(height*titleLayout.Value);
                    titleHolder.Y=startY;
                    startY=startY+titleHolder.Height;
                }
                // chartHolder is used only for its placeholder outline; Draw_Chart places nodes by
                // their own coordinates.
                if(chartLayout.Value>0) {
                    chartHolder.Height=(float)(height*chartLayout.Value);
                    chartHolder.Y=startY;
                    startY=startY+chartHolder.Height;
                }

                if(showPlaceHolders) {
                    Primitives.AddPlaceHolder(doc,titleHolder);
                    Primitives.AddPlaceHolder(doc,chartHolder);
                }

                // The hover rule is added before any shape and is document-wide, so it reaches
                // every element with class activity.
                Style(doc);

                if(titleLayout.Value>0) {
                    Draw_Title(doc,options,titleHolder);
                }
                // The chart band's height only decides whether nodes are drawn at all; it does not
                // offset or scale them.
                if(chartLayout.Value>0) Draw_Chart(doc,options,context,(VList)data);
            } else {
                throw new Exception("data must be a list");
            }
            return doc;
        }
        /// <summary>
        /// Adds a CSS rule that makes shapes of class activity fully opaque while hovered.
        /// </summary>
        private static void Style(SvgDocument doc) {
            Toolkit.Drawing.Drawing.SVG.DOM.Document_Structure.SvgStyle style=new Toolkit.Drawing.Drawing.SVG.DOM.Document_Structure.SvgStyle();
            style.Text=".activity:hover{ fill-opacity: 1; }";
            doc.Children.Add(style);
        }
        /// <summary>
        /// Writes one line of title text, centred vertically in the title band; nothing is added
        /// when the title text is null or empty.
        /// </summary>
        private static void Draw_Title(SvgDocument doc,OptionSet options,RectangleF holder) {
            string title=options.GetOptionalValue(OPTION_TITLE_TEXT,DEFAULT_OPTION_TITLE_TEXT);
            string titlePos=options.GetOptionalValue(OPTION_TITLE_POSITION_X,DEFAULT_OPTION_TITLE_POSITION_X);
            float fontSize=options.GetOptionalValue(OPTION_TITLE_FONT_SIZE,DEFAULT_OPTION_TITLE_FONT_SIZE).ToFloat();
            SvgColourServer titleFill=new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_TITLE_FILL,DEFAULT_OPTION_TITLE_FILL)));
            // The title font option supplies the family name; the same parsed size is used for the
            // Font and for the text's FontSize.
            Font textFont=new Font(options.GetOptionalValue(OPTION_TITLE_FONT,DEFAULT_OPTION_TITLE_FONT),fontSize);


            if(string.IsNullOrEmpty(title)==false) {
                SvgText text=new SvgText();
                text.FontSize=fontSize;
                text.Text=title;

                // Any position other than "center" or "left" is treated as right-aligned at the
                // band's right edge. Example: with width 400, X is 200 for center, 0 for left and
                // 400 otherwise.
                text.X=titlePos=="center" ? holder.Width/2 : titlePos=="left" ? 0 : holder.Width;
                text.TextAnchor=titlePos=="center" ? SvgTextAnchor.Middle : titlePos=="left" ? SvgTextAnchor.Start : SvgTextAnchor.End;
                // Y is the band's vertical midpoint, used as the text baseline.
                text.Y=holder.Y+(holder.Height/2);
                text.Fill=titleFill;
                text.FontFamily=textFont;

                doc.Children.Add(text);
            }
        }
        /// <summary>
        /// Draws every node into one group with id viewport in list order, so later nodes paint
        /// over earlier ones; each element must be a VObject.
        /// </summary>
        private static void Draw_Chart(SvgDocument doc,OptionSet options,Context context,VList dataList) {
            // Holds one fill per node, indexed like dataList, so the drawing loop's counter j
            // picks the colour for the node at the same position.
            List<SvgColourServer> colorList=new List<SvgColourServer>();
            // An empty opacity string falls back to the 0.7 default, and parsing uses the culture
            // of context.Lang for the decimal separator.
            string fillOpacity=options.GetOptionalValue(OPTION_ACTIVITY_FILL_OPACITY,string.Empty);
            float fillOpacityValue=(float)fillOpacity.ParseOptionalValue_Double(DEFAULT_OPTION_ACTIVITY_FILL_OPACITY,context.Lang.Culture);
            for(int i=0;i<dataList.Value.Count;i++) {
                Color colorW=(Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_ACTIVITY_FILL+i,DEFAULT_OPTION_ACTIVITY_FILL));
                colorList.Add(new SvgColourServer(colorW));
            }
            SvgColourServer txtFill=new SvgColourServer((Color)ColourConvert.ConvertFrom(options.GetOptionalValue(OPTION_TEXT_ACTIVITY_FILL,DEFAULT_OPTION_TEXT_ACTIVITY_FILL)));
            // The label size is parsed as an integer and applied to every node label, replacing
            // the fixed 12 set by InstructionText.
            float txtSize=options.GetOptionalValue(OPTION_TEXT_ACTIVITY_FONT_SIZE,DEFAULT_OPTION_TEXT_ACTIVITY_FONT_SIZE).ToInt();
            Font txtFont=new Font(options.GetOptionalValue(OPTION_TEXT_ACTIVITY_FONT,DEFAULT_OPTION_TEXT_ACTIVITY_FONT),txtSize);

            // Wrapped as AValue so they can serve directly as GetOptional defaults for decision
            // nodes.
            var YesTxt=AValue.String(options.GetOptionalValue(OPTION_DECISION_YES_TEXT,DEFAULT_OPTION_DECISION_YES_TEXT));
            var NoTxt=AValue.String(options.GetOptionalValue(OPTION_DECISION_NO_TEXT,DEFAULT_OPTION_DECISION_NO_TEXT));
            var YesColor=AValue.String(options.GetOptionalValue(OPTION_DECISION_YES_COLOR,DEFAULT_OPTION_DECISION_YES_COLOR));
            var NoColor=AValue.String(options.GetOptionalValue(OPTION_DECISION_NO_COLOR,DEFAULT_OPTION_DECISION_NO_COLOR));

            // Size for start and finish nodes activities
            int firstY=(dataList.Value.FirstOrDefault() as VObject)?.Value.GetOptional("y",null)?.Int() ?? 0;
            int firstRadius=(dataList.Value.FirstOrDefault() as VObject)?.Value.GetOptional("radius",null)?.Int() ?? 0;

            // Move copies of the activities, so that the given list keeps its places for the next drawing
            VList copies=new VList();
            // Each copy gets the same key/value pairs in a new VObject, so replacing x and y below
            // changes only the copy's entries and leaves the caller's list unmoved.
            dataList.Value.ToList().ForEach((v) => { VObject copy=new VObject(); (v as VObject).Value.ToList().ForEach((p) => copy.Value.Add(p)); copies.Value.Add(copy); });
            // From here on, every lookup uses the shifted copies, including the endpoint searches
            // in DrawFlow and DrawDecisionFlows, so arrows line up with the moved shapes.
            dataList=copies;

            // Each node needs a "type" key, and every non-flow node also needs "x" and "y".
            // Example: y 100 becomes 124.0 and x 50 becomes 50.0, with both passed through Int()
            // first.
            dataList.Value.ToList().ForEach((v) => {
                // Vertical offset added to every non-flow node before drawing.
                int distAct=24;
                int valAdd;
                string activityType=((v as VObject).Value["type"]).String();
                switch(activityType) {
                    case "flow": break;
                    default: { // ANY ACTIVITY, DECISION, MACRO_ACTIVITY, START, FINISH
                                valAdd=(v as VObject).Value["y"].Int();
                                (v as VObject).Value["y"]=AValue.Float( ( (float)( distAct+valAdd ) ) );
                                valAdd=(v as VObject).Value["x"].Int();
                                (v as VObject).Value["x"]=AValue.Float( ( (float)valAdd ) );
                             } break;
                }
            });


            SvgGroup viewport=new SvgGroup();
            viewport.ID="viewport";
            // j advances for every node, flows and unknown types included, so it stays aligned
            // with colorList.
            int j=0;
            foreach(VObject v in dataList.Value) {
                // A type not matched below draws nothing but still advances j.
                switch(v.Value.GetOptional("type",null).String()) {
                    // A start node is a bare circle centred on x,y, so its fill and opacity are
                    // set on the element itself.
                    case "start": viewport.Children.Add(DrawStart(v.Value.GetOptional("x",null).Float(),v.Value.GetOptional("y",null).Float(),v.Value.GetOptional("radius",null).Int()));
                        (viewport.Children.Last() as SvgVisualElement).Fill=colorList[j];
                        (viewport.Children.Last() as SvgVisualElement).FillOpacity=fillOpacityValue;
                        break;
                    // x and y are the node's centre, and subtracting half the width and height
                    // gives the rectangle's top-left corner. Example: x 100 and width 80 give a
                    // left edge of 60. The group's first child is the rectangle and its last child
                    // is the label.
                    case "activity": viewport.Children.Add(DrawActivity(v.Value.GetOptional("text",null).String(),v.Value.GetOptional("x",null).Float()-(v.Value.GetOptional("width",null).Int()/2),v.Value.GetOptional("y",null).Float()-(v.Value.GetOptional("height",null).Int()/2),v.Value.GetOptional("width",null).Int(),v.Value.GetOptional("height",null).Int()));
                        ((viewport.Children.Last() as SvgGroup).Children.First() as SvgRectangle).Fill=colorList[j];
                        ((viewport.Children.Last() as SvgGroup).Children.First() as SvgRectangle).FillOpacity=fillOpacityValue;
                        (((viewport.Children.Last() as SvgGroup).Children.Last() as SvgText)).Fill=txtFill; //Letter Color
                        (((viewport.Children.Last() as SvgGroup).Children.Last() as SvgText)).FontSize=txtSize; //Letter Font size
                        (((viewport.Children.Last() as SvgGroup).Children.Last() as SvgText)).FontFamily=txtFont; //Letter Size height
                        break;
                    // Here the label sits inside the nested group built by DrawActivity, so it is
                    // reached as the last child of the group's last child.
                    case "macroactivity": viewport.Children.Add(DrawMacroActivity(v.Value.GetOptional("text",null).String(),v.Value.GetOptional("x",null).Float()-(v.Value.GetOptional("width",null).Int()/2),v.Value.GetOptional("y",null).Float()-(v.Value.GetOptional("height",null).Int()/2),v.Value.GetOptional("width",null).Int(),v.Value.GetOptional("height",null).Int()));
                        ((viewport.Children.Last() as SvgGroup).Children.First() as SvgRectangle).Fill=colorList[j];
                        ((viewport.Children.Last() as SvgGroup).Children.First() as SvgRectangle).FillOpacity=fillOpacityValue;
                        ((((viewport.Children.Last() as SvgGroup).Children.Last() as SvgGroup).Children.Last() as SvgText)).Fill=txtFill; //Letter Color
                        ((((viewport.Children.Last() as SvgGroup).Children.Last() as SvgGroup).Children.Last() as SvgText)).FontSize=txtSize; //Letter Font size
                        ((((viewport.Children.Last() as SvgGroup).Children.Last() as SvgGroup).Children.Last() as SvgText)).FontFamily=txtFont; //Letter Size height
                        break;
                    // x is moved to the diamond's left tip but y stays the centre, because
                    // DrawDecision builds its points from the left tip at mid height. "no" and
                    // "yes" name the target ids, and "no-connect" and "yes-connect" name the sides
                    // to join.
                    case "decision": viewport.Children.Add(DrawDecision(v.Value.GetOptional("text",null).String(),v.Value.GetOptional("no-connect",null).String(),v.Value.GetOptional("yes-connect",null).String(),v.Value.GetOptional("YesText",YesTxt).String(),v.Value.GetOptional("NoText",NoTxt).String(),v.Value.GetOptional("YesColor",YesColor).String(),v.Value.GetOptional("NoColor",NoColor).String(),v.Value.GetOptional("x",null).Float()-(v.Value.GetOptional("width",null).Int()/2),v.Value.GetOptional("y",null).Float(),v.Value.GetOptional("width",null).Int(),v.Value.GetOptional("height",null).Int(),v.Value.GetOptional("no",null).String(),v.Value.GetOptional("yes",null).String(),dataList));
                        ((viewport.Children.Last() as SvgGroup).Children.First() as SvgPath).Fill=colorList[j];
                        ((viewport.Children.Last() as SvgGroup).Children.First() as SvgPath).FillOpacity=fillOpacityValue;
                        (((viewport.Children.Last() as SvgGroup).Children.Last() as SvgText)).Fill=txtFill; //Letter Color
                        (((viewport.Children.Last() as SvgGroup).Children.Last() as SvgText)).FontSize=txtSize; //Letter Font size
                        (((viewport.Children.Last() as SvgGroup).Children.Last() as SvgText)).FontFamily=txtFont; //Letter Size height
                        break;
                    // The connect string must contain a dash, because its two halves name the
                    // source side and the target side.
                    case "flow": viewport.Children.Add(DrawFlow(dataList,v.Value.GetOptional("fromid",null).String(),v.Value.GetOptional("toid",null).String(),v.Value.GetOptional("connect",null).String()));
                        break;
                    // The outer circle, the group's first child, takes the first node's fill, and
                    // the inner circle, its last child, takes this node's fill.
                    case "finish": viewport.Children.Add(DrawFinish(v.Value.GetOptional("x",null).Float(),v.Value.GetOptional("y",null).Float(),v.Value.GetOptional("radius",null).Int()));
                        ((viewport.Children.Last() as SvgGroup).Children.Last() as SvgVisualElement).Fill=colorList[j];
                        ((viewport.Children.Last() as SvgGroup).Children.First() as SvgVisualElement).Fill=colorList[0];
                        ((viewport.Children.Last() as SvgGroup).Children.Last() as SvgVisualElement).FillOpacity=fillOpacityValue;
                        ((viewport.Children.Last() as SvgGroup).Children.First() as SvgVisualElement).FillOpacity=fillOpacityValue;
                        break;
                }
                j++;
            }
            // The viewport group is appended after the title text, so it draws above the title.
            doc.Children.Add(viewport);
        }
        /// <summary>
        /// Builds a stroked rectangle at the given top-left corner with a centred label. Draw_Chart
        /// and DrawMacroActivity rely on the rectangle being the first child and the text the last.
        /// </summary>
        private static SvgElement DrawActivity(string text,double x,double y,int w,int h) {
            SvgGroup group=new SvgGroup();//Group with rect and text
            SvgRectangle rect=new SvgRectangle();// Activity Rect
            rect.X=(float)x;
            rect.Y=(float)y;
            rect.Width=w;
            rect.Height=h;
            rect.Stroke=new SvgColourServer((Color)ColourConvert.ConvertFrom("Black"));
            rect.Class="activity";
            group.Children.Add(rect);
            // w/2 and h/2 are integer divisions, so odd sizes round the offset down. Example: w 81
            // gives an offset of 40.
            group.Children.Add(InstructionText(text,x+(w/2),y+(h/2),SvgTextAnchor.Middle));
            return group;
        }
        /// <summary>
        /// Children are added as diamond, yes branch, no branch, label; Draw_Chart styles the first
        /// child as the shape and the last as the label.
        /// </summary>
        private static SvgElement DrawDecision(string text,string noCnn,string yesCnn,string yesText,string noText,string yesColor,string noColor,double x,double y,int w,int h,string NoId,string YesId,VList data) {
            SvgGroup group=new SvgGroup(); // Group for digram to show
            SvgPath shape=new SvgPath();//Decision diagram
            // Points go left tip, top, right tip, bottom. Example: x 0, y 100, w 80, h 40 gives
            // (0,100), (40,80), (80,100), (40,120).
            shape.PathData.Add(new SvgMoveToSegment(new PointF((float)x,(float)y)));
            shape.PathData.Add(new SvgLineSegment(shape.PathData[0].End,new PointF((float)x+(w/2),(float)y-(h/2))));
            shape.PathData.Add(new SvgLineSegment(shape.PathData[1].End,new PointF((float)x+w,(float)y)));
            shape.PathData.Add(new SvgLineSegment(shape.PathData[2].End,new PointF((float)x+(w/2),(float)y+(h/2))));
            shape.PathData.Add(new SvgClosePathSegment());
            shape.Stroke=new SvgColourServer((Color)ColourConvert.ConvertFrom("Black"));
            shape.Class="activity";
            group.Children.Add(shape);
            // DrawDecisionFlows reads the diamond's segment ends to recover its box, so the path
            // must be complete before these calls.
            group.Children.Add(DrawDecisionFlows(shape,yesText,yesColor,YesId,yesCnn,data));
            group.Children.Add(DrawDecisionFlows(shape,noText,noColor,NoId,noCnn,data));
            // The label's X is the diamond's centre, and its Y is the tips' mid height.
            group.Children.Add(InstructionText(text,x+(w/2),y,SvgTextAnchor.Middle));
            return group;
        }
        /// <summary>
        /// Draws an outer rectangle and an inner activity inset 10 on each side horizontally. The
        /// inner rectangle is made transparent and loses the activity class, so only the outer one
        /// takes the node fill and the hover rule.
        /// </summary>
        private static SvgElement DrawMacroActivity(string text,double x,double y,int w,int h) {
            // MacroActivity Diagram
            SvgGroup group=new SvgGroup();
            SvgRectangle rect=new SvgRectangle();
            rect.X=(float)x;
            rect.Y=(float)y;
            rect.Width=w;
            rect.Height=h;
            rect.Stroke=new SvgColourServer((Color)ColourConvert.ConvertFrom("Black"));
            rect.Class="activity";
            group.Children.Add(rect);
            // Example: x 60 and w 80 give an inner rectangle from 70 to 130, 60 wide, with the
            // label centred at 100.
            group.Children.Add(DrawActivity(text,x+10,y,w-20,h));
            ((group.Children.Last() as SvgGroup).Children.First() as SvgRectangle).Fill=new SvgColourServer(Color.Transparent);
            ((group.Children.Last() as SvgGroup).Children.First() as SvgRectangle).Class=null;
            return group;
        }
        /// <summary>
        /// Returned as a single circle, not a group, which is why Draw_Chart styles a start node
        /// directly.
        /// </summary>
        private static SvgElement DrawStart(double x,double y,int radius) {
            SvgCircle start=new SvgCircle();///Start diagram
            start.CenterX=(float)x;
            start.CenterY=(float)y;
            start.Radius=radius;
            start.Stroke=new SvgColourServer((Color)ColourConvert.ConvertFrom("Black"));
            start.Class="activity";
            return start;
        }
        /// <summary>
        /// Groups an outer circle of the full radius with an inner one of half the radius, both
        /// centred on x,y.
        /// </summary>
        private static SvgElement DrawFinish(double x,double y,int radius) {
            SvgGroup group=new SvgGroup();// Group for finish diagram
            SvgCircle finish=new SvgCircle();// Second circle, inside of a circle of  start
            finish.CenterX=(float)x;
            finish.CenterY=(float)y;
            // radius/2 is integer division, so radius 15 gives an inner radius of 7.
            finish.Radius=radius/2;
            finish.Stroke=new SvgColourServer((Color)ColourConvert.ConvertFrom("Black"));
            finish.Class="activity";
            // The outer circle is added first, making it the group's first child and the inner
            // circle the last.
            group.Children.Add(DrawStart(x,y,radius)); // START DIAGRAM DRAW INSIDE OF GROUP
            group.Children.Add(finish);
            return group;
        }
        /// <summary>
        /// Connects two nodes found by id, with connect split on '-' into the source side and the
        /// target side (MaxX, MinX, MaxY or MinY). Points sharing neither x nor y get an elbow;
        /// others get one straight arrow.
        /// </summary>
        private static SvgElement DrawFlow(VList data,string fromID,string toID,string connect) {
            VObject fromAct=SearchActivity(data,fromID);
            VObject toAct=SearchActivity(data,toID);
            SvgPath Flow=new SvgPath();
            SvgPoint p0=GetPoint(fromAct,connect.Split('-')[0]);
            SvgPoint p1=GetPoint(toAct,connect.Split('-')[1]);
            // p2 and p3 are the arrowhead's back corners, 10 units from the target point, and they
            // are used only for a straight flow. Example: p0 (0,50) and p1 (100,50) give p2
            // (90,40) and p3 (90,60).
            SvgPoint p2=p0.X!=p1.X ? (p0.X>p1.X ? new SvgPoint(p1.X+10f,p1.Y-10f) :  new SvgPoint(p1.X-10f,p1.Y-10f)) : !(p0.Y>p1.Y) ? new SvgPoint(p1.X+10f,p1.Y-10f) : new SvgPoint(p1.X+10f,p1.Y+10f);
            SvgPoint p3=p0.X!=p1.X ? (p0.X>p1.X ? new SvgPoint(p1.X+10f,p1.Y+10f) :  new SvgPoint(p1.X-10f,p1.Y+10f)) : !(p0.Y>p1.Y) ? new SvgPoint(p1.X-10f,p1.Y-10f) : new SvgPoint(p1.X-10f,p1.Y+10f);
            // Example: a MaxY source at (50,100) and a MinX target at (150,200) draw a vertical
            // leg from (50,100) to (50,200), then an arrow from (50,200) to (150,200).
            if(p0.X!=p1.X && p0.Y!=p1.Y) {
                // Construir diagrama de flujo como en draw.io con lineas => en << scheme
                SvgGroup groupRect=new SvgGroup();
                groupRect.Children.Add(DrawRectFlow(p0.X,p0.Y,p1.X,p1.Y,connect.Split('-')[0]));
                if(connect.Split('-')[0].Contains("Y")) {
                    groupRect.Children.Add(DrawFlow(p0.X,p1.Y,p1.X,p1.Y));
                } else {
                    groupRect.Children.Add(DrawFlow(p1.X,p0.Y,p1.X,p1.Y));
                }
                return groupRect;
            }
            // The path runs to the tip, out to each back corner and back to the tip, so the filled
            // triangle forms the head.
            Flow.PathData.Add(new SvgMoveToSegment(new PointF(p0.X,p0.Y)));
            Flow.PathData.Add(new SvgLineSegment(Flow.PathData[0].End,new PointF(p1.X,p1.Y)));
            Flow.PathData.Add(new SvgLineSegment(Flow.PathData[1].End,new PointF(p2.X,p2.Y)));
            Flow.PathData.Add(new SvgLineSegment(Flow.PathData[2].End,new PointF(p3.X,p3.Y))); // Cerrar una punta para filtral >
            Flow.PathData.Add(new SvgLineSegment(Flow.PathData[3].End,Flow.PathData[1].End)); // Cerrar una punta para filtral >
            // Stroke and fill both use the fixed default text colour, so the arrowhead is solid
            // and the colour options do not reach flows.
            Flow.Stroke=new SvgColourServer((Color)ColourConvert.ConvertFrom(DEFAULT_OPTION_TEXT_ACTIVITY_FILL));
            Flow.Fill=new SvgColourServer((Color)ColourConvert.ConvertFrom(DEFAULT_OPTION_TEXT_ACTIVITY_FILL));
            return Flow;
        }
        /// <summary>
        /// Every label starts at size 12; Draw_Chart overrides the size and colour for node labels,
        /// and DrawDecisionFlows sets only the colour of branch labels.
        /// </summary>
        private static SvgElement InstructionText(string text,double x,double y,SvgTextAnchor pos) {
            // Text in middle of the these diagrams
            return new SvgText() {
                Text=text,
                TextAnchor=pos,
                X=(float)x,
                Y=(float)y,
                FontSize=12
            };
        }
        /// <summary>
        /// Draws one decision branch to the node with id toID, with its label in the given colour.
        /// The diamond's box is rebuilt from the path as left-tip x, top y, right tip minus left
        /// tip, and bottom minus top.
        /// </summary>
        private static SvgElement DrawDecisionFlows(SvgPath decision,string text,string color,string toID,string cnn,VList data) {
            VObject toAct=SearchActivity(data,toID);
            SvgPoint p1=GetPoint(toAct,cnn.Split('-')[1]);
            string pos=cnn.Split('-')[0];
            // Example: a diamond (0,100), (40,80), (80,100), (40,120) gives box x 0, y 80, w 80, h
            // 40, so "MaxY" yields (40,120).
            SvgPoint flow=GetFlowConnect(pos,(int)decision.PathData[0].End.X,(int)decision.PathData[1].End.Y,(int)(decision.PathData[2].End.X-decision.PathData[0].End.X),(int)(decision.PathData[3].End.Y-decision.PathData[1].End.Y));
            SvgGroup group=new SvgGroup();
            // Aligned points get one straight arrow, with the label at its midpoint moved 2 units
            // right for a vertical line or down for a horizontal one.
            if(flow.X==p1.X || flow.Y==p1.Y) {
                group.Children.Add(DrawFlow(flow.X,flow.Y,p1.X,p1.Y));
                group.Children.Add(InstructionText(text,flow.X==p1.X ? (p1.X+flow.X)/2+2 : (p1.X+flow.X)/2,flow.Y==p1.Y ? (int)(p1.Y+flow.Y)/2+2 : (int)(p1.Y+flow.Y)/2,SvgTextAnchor.Start));
                (group.Children.Last() as SvgText).Fill=new SvgColourServer((Color)ColourConvert.ConvertFrom(color));
            } else {
                // Otherwise an elbow is drawn: the first leg is vertical when the side name
                // contains Y and horizontal otherwise, and the label sits beside the middle of
                // that leg.
                group.Children.Add(DrawRectFlow(flow.X,flow.Y,p1.X,p1.Y,cnn.Split('-')[0]));
                if(cnn.Split('-')[0].Contains("Y")) {
                    group.Children.Add(InstructionText(text,flow.X+2,(flow.Y+p1.Y)/2,SvgTextAnchor.Start));
                    (group.Children.Last() as SvgText).Fill=new SvgColourServer((Color)ColourConvert.ConvertFrom(color));
                    group.Children.Add(DrawFlow(flow.X,p1.Y,p1.X,p1.Y));
                } else {
                    group.Children.Add(InstructionText(text,(flow.X+p1.X)/2,flow.Y+2,SvgTextAnchor.Start));
                    (group.Children.Last() as SvgText).Fill=new SvgColourServer((Color)ColourConvert.ConvertFrom(color));
                    group.Children.Add(DrawFlow(p1.X,flow.Y,p1.X,p1.Y));
                }
            }
            return group;
        }
        /// <summary>
        /// Linear scan that returns the first object whose "id" equals the given string. Objects
        /// without an id are skipped, and null is returned when none matches.
        /// </summary>
        private static VObject SearchActivity(VList data,string pathToSearch) {
            foreach(AValue d in data.Value) {
                VObject v=(VObject)d;
                if(v.Value.Keys.Contains("id")) {
                    string idn=v.Value.GetOptional("id",null).String();
                    if(idn==pathToSearch) {
                        return v;// Found this activity;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the midpoint of one side of the box with top-left (x, y), width w and height h.
        /// Any other side name leaves the default-constructed point.
        /// </summary>
        private static SvgPoint GetFlowConnect(string cnn,double x,double y,int w,int h) {
            SvgPoint p=new SvgPoint();
            switch(cnn) {
                case "MaxX": p=new SvgPoint((float)(x+w),(float)(y+h/2)); break;
                case "MinX": p=new SvgPoint((float)x,(float)(y+h/2)); break;
                case "MaxY": p=new SvgPoint((float)(x+w/2),(float)(y+h)); break;
                case "MinY": p=new SvgPoint((float)(x+w/2),(float)y); break;
            }
            return p;
        }
        /// <summary>
        /// First leg of an elbow, with no arrowhead: from (x0,y0) up or down to y1 when the side
        /// name contains Y, otherwise across to x1.
        /// </summary>
        private static SvgPath DrawRectFlow(float x0,float y0,float x1,float y1,string cnn) {
            SvgPath Flow=new SvgPath();
            Flow.Stroke=new SvgColourServer((Color)ColourConvert.ConvertFrom(DEFAULT_OPTION_TEXT_ACTIVITY_FILL));
            Flow.Fill=new SvgColourServer((Color)ColourConvert.ConvertFrom(DEFAULT_OPTION_TEXT_ACTIVITY_FILL));
            Flow.PathData.Add(new SvgMoveToSegment(new PointF(x0,y0)));
            if(cnn.Contains("Y")) {
                Flow.PathData.Add(new SvgLineSegment(Flow.PathData[0].End,new PointF(x0,y1)));
            } else {
                Flow.PathData.Add(new SvgLineSegment(Flow.PathData[0].End,new PointF(x1,y0)));
            }
            return Flow;
        }
        /// <summary>
        /// Start and finish nodes are treated as squares of side 2*radius centred on x,y, and other
        /// nodes as width-by-height boxes centred on x,y. Example: a start at (100,124) with radius
        /// 10 and "MaxY" gives (100,134).
        /// </summary>
        private static SvgPoint GetPoint(VObject activity,string c) {
            SvgPoint p=new SvgPoint();
            switch(activity.Value.GetOptional("type",null).String()) {
                case "start": p=GetFlowConnect(c,activity.Value.GetOptional("x",null).Float()-activity.Value.GetOptional("radius",null).Int(),activity.Value.GetOptional("y",null).Float()-activity.Value.GetOptional("radius",null).Int(),(2*activity.Value.GetOptional("radius",null).Int()),(2*activity.Value.GetOptional("radius",null).Int())); break;
                case "finish": p=GetFlowConnect(c,activity.Value.GetOptional("x",null).Float()-activity.Value.GetOptional("radius",null).Int(),activity.Value.GetOptional("y",null).Float()-activity.Value.GetOptional("radius",null).Int(),(2*activity.Value.GetOptional("radius",null).Int()),(2*activity.Value.GetOptional("radius",null).Int())); break;
                default: p=GetFlowConnect(c,activity.Value.GetOptional("x",null).Float()-(activity.Value.GetOptional("width",null).Int()/2),activity.Value.GetOptional("y",null).Float()-(activity.Value.GetOptional("height",null).Int()/2),activity.Value.GetOptional("width",null).Int(),activity.Value.GetOptional("height",null).Int()); break;
            }
            return p;
        }
        /// <summary>
        /// Straight arrow from (x0,y0) to (x1,y1), with a triangular head whose back corners sit 10
        /// units from the tip in both axes. Example: (0,50) to (100,50) gives corners (90,40) and
        /// (90,60).
        /// </summary>
        private static SvgElement DrawFlow(float x0,float y0,float x1,float y1) {
            // Flow of task show in all activities with a > 
            SvgPath Flow=new SvgPath();
            Flow.PathData.Add(new SvgMoveToSegment(new PointF(x0,y0)));
            Flow.PathData.Add(new SvgLineSegment(Flow.PathData[0].End,new PointF(x1,y1)));
            // On a vertical line the corners sit 10 above the tip when the arrow points down and
            // 10 below when it points up.
            PointF p2=x0==x1 ? (y0>y1 ? new PointF(x1+10,y1+10) : new PointF(x1+10,y1-10)) : x0>x1 ? new PointF(x1+10,y1-10) : new PointF(x1-10,y1-10);
            PointF p3=x0==x1 ? (y0>y1 ? new PointF(x1-10,y1+10) : new PointF(x1-10,y1-10)) : x0>x1 ? new PointF(x1+10,y1+10) : new PointF(x1-10,y1+10);
            Flow.PathData.Add(new SvgLineSegment(Flow.PathData[1].End,p2));
            Flow.PathData.Add(new SvgLineSegment(Flow.PathData[2].End,p3));
            Flow.PathData.Add(new SvgLineSegment(Flow.PathData[3].End,Flow.PathData[1].End)); // Cerrar una punta para filtral >
            Flow.Stroke=new SvgColourServer((Color)ColourConvert.ConvertFrom(DEFAULT_OPTION_TEXT_ACTIVITY_FILL));
            Flow.Fill=new SvgColourServer((Color)ColourConvert.ConvertFrom(DEFAULT_OPTION_TEXT_ACTIVITY_FILL));
            return Flow;
        }
    }
}
