/*
 * Declares a tree map built on the base chart class, naming its package "treemap" and its type
 * "TreeMap" and listing the keys it accepts. Most keys set colors for the minimum, middle, maximum
 * and no-value cases, each with a highlight variant, plus header, depth, scale, tooltip and font
 * settings. AvailableOptions appends them to the base options on each read, in alphabetical order
 * of field name rather than declaration order.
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

  public class GoogleTreeMapChart : AGoogleChart
  {
    /// <summary>
    /// Replaces the base package name; together with Type it selects the tree map in place of
    /// whatever the base class loads.
    /// </summary>
    protected override string Package
    {
      get { return "treemap"; }
    }

    protected override string Type
    {
      get { return "TreeMap"; }
    }

    #region Options
    private static string OPTION_HEADER_COLOR = "headerColor";
    private static string OPTION_HEADER_HEIGHT = "headerHeight";//Number of pixels
    private static string OPTION_HEADER_HIGHLIGHT_COLOR = "headerHighlightColor";// Colors.red
    private static string OPTION_MAX_COLOR = "maxColor"; //Colors.red
    private static string OPTION_MAX_DEPTH = "maxDepth"; //Pos number
    private static string OPTION_MAX_HIGHLIGHT_COLOR = "maxHighlightColor"; // Colors.red
    private static string OPTION_MAX_POST_DEPTH = "maxPostDepth";
    /// <summary>
    /// maxColorValue and minColorValue take numbers, per their notes, while maxColor and minColor
    /// take colors; the field names differ only in the _VALUE suffix.
    /// </summary>
    private static string OPTION_MAX_COLOR_VALUE = "maxColorValue"; //float
    private static string OPTION_MID_COLOR = "midColor"; //Colors.red
    private static string OPTION_MID_HIGHLIGHT_COLOR = "midHighlightColor"; // Colors.red
    private static string OPTION_MIN_COLOR = "minColor";// Colors.red
    private static string OPTION_MIN_HIGHLIGHT_COLOR = "minHighlightColor"; // Colors.red
    private static string OPTION_MIN_COLOR_VALUE = "minColorValue"; // number
    private static string OPTION_NO_COLOR = "noColor";// Colors.red
    private static string OPTION_NO_HIGHLIGHT_COLOR = "noHighlightColor"; // Colors.red
    private static string OPTION_SHOW_SCALE = "showScale"; //boolean
    private static string OPTION_SHOW_TOOLTIPS = "showTooltips"; //boolean
    /// <summary>
    /// The font keys here are fontColor and fontFamily, not the fontName used by the line and
    /// stepped charts, so fontName is not among this chart's keys.
    /// </summary>
    private static string OPTION_FONTCOLOR = "fontColor"; //color
    private static string OPTION_FONTFAMILY = "fontFamily"; //string
    private static string OPTION_FONTSIZE = "fontSize";
    #endregion
    public override IList<Option> AvailableOptions
    {
      get
      {
        // Base options come first, then each of the 20 keys declared above, once.
        IList<Option> optionList = base.AvailableOptions;
        optionList.Add(new Option(OPTION_FONTCOLOR));
        optionList.Add(new Option(OPTION_FONTFAMILY));
        optionList.Add(new Option(OPTION_FONTSIZE));
        optionList.Add(new Option(OPTION_HEADER_COLOR));
        optionList.Add(new Option(OPTION_HEADER_HEIGHT));
        optionList.Add(new Option(OPTION_HEADER_HIGHLIGHT_COLOR));
        optionList.Add(new Option(OPTION_MAX_COLOR));
        optionList.Add(new Option(OPTION_MAX_COLOR_VALUE));
        optionList.Add(new Option(OPTION_MAX_DEPTH));
        optionList.Add(new Option(OPTION_MAX_HIGHLIGHT_COLOR));
        optionList.Add(new Option(OPTION_MAX_POST_DEPTH));
        optionList.Add(new Option(OPTION_MID_COLOR));
        optionList.Add(new Option(OPTION_MID_HIGHLIGHT_COLOR));
        optionList.Add(new Option(OPTION_MIN_COLOR));
        optionList.Add(new Option(OPTION_MIN_COLOR_VALUE));
        optionList.Add(new Option(OPTION_MIN_HIGHLIGHT_COLOR));
        optionList.Add(new Option(OPTION_NO_COLOR));
        optionList.Add(new Option(OPTION_NO_HIGHLIGHT_COLOR));
        optionList.Add(new Option(OPTION_SHOW_SCALE));
        optionList.Add(new Option(OPTION_SHOW_TOOLTIPS));
        return optionList;
      }
    }
  }
}
