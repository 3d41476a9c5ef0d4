/*
 * Lists the option names a Google scatter chart accepts, in the same pattern as the pie chart.
 * Private static strings hold the exact key text, and the AvailableOptions getter appends one new
 * Option per key to the list from the AGoogleChart base. This set covers axes, animation, series
 * styling, point and line sizes and interactivity, none of which the pie chart lists.
 */
namespace Toolkit.Charting.Operators
{
  using System.Collections.Generic;
  using Toolkit.Charting.Model;
  using Toolkit.Core.CodeGen;
  using Toolkit.Core.Extensions;
  using Toolkit.Data;
  using Toolkit.Drawing.SVG.DOM;
  using Toolkit.Runtime;

  public class GoogleScatterChart : AGoogleChart
  {
    #region Options
    /// <summary>
    /// The two animation keys are dotted paths into one animation settings object, so each is
    /// offered as its own option rather than as a single object-valued option.
    /// </summary>
    private static string OPTION_ANIMATION_DURATION = "animation.duration";//Float (number)
    private static string OPTION_ANIMATION_EASING = "animation.easing";//String
    private static string OPTION_AXIS_TITLE_POSITION = "axisTitlesPosition";//"in", "out"
    private static string OPTION_BACKGROUNDCOLOR = "backgroundColor";
    private static string OPTION_CHARTAREA = "chartArea";//Object scope=Chart
    private static string OPTION_COLOR = "colors";//array of keywords or strings containing hex numbers
    private static string OPTION_CURVETYPE = "curveType";//"none" or "function"
    private static string OPTION_ENABLE_INTERACTIVITY = "enableInteractivity";//bool
    private static string OPTION_FOCUS_TARGET = "focusTarget";//"datum" or "category"
    private static string OPTION_FONTSIZE = "fontSize";//Float (number)
    private static string OPTION_FONTNAME = "fontName";//string
    private static string OPTION_HAXIS = "hAxis";
    private static string OPTION_HEIGHT = "height"; //Number of pixels
    private static string OPTION_HTML = "isHtml"; //bool
    private static string OPTION_LEGEND = "legend";//  Object scope=Chart
    private static string OPTION_LINEWIDTH = "lineWidth"; //Number of pixels
    private static string OPTION_POINTSIZE = "pointSize";//Number of pixels 
    private static string OPTION_SERIES = "series";//  Object scope=Chart
    private static string OPTION_THEME = "theme"; // "materialSoft"
    private static string OPTION_TITLE = "title"; //string
    private static string OPTION_TITLE_POSITION = "titlePosition"; //"in" "out"
    private static string OPTION_TITLE_TEXTSTYLE = "titleTextStyle";//  Object scope=Chart
    private static string OPTION_TOOLTIP = "tooltip";//  Object scope=Chart
    private static string OPTION_VAXIS = "vAxis";//  Object scope=Chart
    private static string OPTION_WIDTH = "width"; //Number of pixels
    #endregion
    /// <summary>
    /// Nothing is removed or filtered: the 25 scatter options are appended after the inherited
    /// entries, in the order written, with no check against keys already present.
    /// </summary>
    public override IList<Option> AvailableOptions
    {
      get
      {
        // A fresh set of Option objects is built on each read, so a caller that keeps the result
        // holds a snapshot from that read.
        IList<Option> optionList = base.AvailableOptions;
        optionList.Add(new Option(OPTION_ANIMATION_DURATION));
        optionList.Add(new Option(OPTION_ANIMATION_EASING));
        optionList.Add(new Option(OPTION_AXIS_TITLE_POSITION));
        optionList.Add(new Option(OPTION_BACKGROUNDCOLOR));
        optionList.Add(new Option(OPTION_CHARTAREA));
        optionList.Add(new Option(OPTION_COLOR));
        optionList.Add(new Option(OPTION_CURVETYPE));
        optionList.Add(new Option(OPTION_ENABLE_INTERACTIVITY));
        optionList.Add(new Option(OPTION_FOCUS_TARGET));
        optionList.Add(new Option(OPTION_FONTSIZE));
        optionList.Add(new Option(OPTION_FONTNAME));
        optionList.Add(new Option(OPTION_HAXIS));
        optionList.Add(new Option(OPTION_HEIGHT));
        optionList.Add(new Option(OPTION_HTML));
        optionList.Add(new Option(OPTION_LEGEND));
        optionList.Add(new Option(OPTION_LINEWIDTH));
        optionList.Add(new Option(OPTION_POINTSIZE));
        optionList.Add(new Option(OPTION_SERIES));
        optionList.Add(new Option(OPTION_THEME));
        optionList.Add(new Option(OPTION_TITLE));
        optionList.Add(new Option(OPTION_TITLE_POSITION));
        optionList.Add(new Option(OPTION_TITLE_TEXTSTYLE));
        optionList.Add(new Option(OPTION_TOOLTIP));
        optionList.Add(new Option(OPTION_VAXIS));
        optionList.Add(new Option(OPTION_WIDTH));
        return optionList;
      }
    }
  }
}
