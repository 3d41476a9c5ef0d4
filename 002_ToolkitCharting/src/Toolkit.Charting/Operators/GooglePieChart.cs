/*
 * Lists the option names a Google pie chart accepts. Callers of AvailableOptions see the options
 * inherited from AGoogleChart followed by these pie-specific ones. Each name is held in a private
 * static string whose value is the exact key text. The property getter wraps each of them in a new
 * Option and appends it to the list the base property returns. The class adds no other behaviour.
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

  public class GooglePieChart : AGoogleChart
  {
    #region Options
    /// <summary>
    /// Each value below is the literal option key: renaming a constant changes nothing outside the
    /// class, but changing its string changes the key that callers see.
    /// </summary>
    private static string OPTION_BACKGROUNDCOLOR = "backgroundColor";
    private static string OPTION_CHARTAREA = "chartArea";//Object scope=Chart
    private static string OPTION_COLOR = "colors";//array of keywords or strings containing hex numbers
    private static string OPTION_FONTSIZE = "fontSize";//Float (number)
    private static string OPTION_FONTNAME = "fontName";//string
    private static string OPTION_HEIGHT = "height"; //Number of pixels
    private static string OPTION_3D = "is3D"; //bool
    private static string OPTION_LEGEND = "legend";//  Object scope=Chart
    private static string OPTION_SLICES = "slices";//  Object scope=Chart
    private static string OPTION_PIESLICEBORDER_COLOR = "pieSliceBorderColor";
    private static string OPTION_PIESLICETEXT = "pieSliceText"; //"label", "value", "percentage", "none"
    /// <summary>
    /// Unlike the other keys, this one is a dotted path to a single field inside the slice text
    /// style rather than a whole style object.
    /// </summary>
    private static string OPTION_PIESLICETEXTSTYLE = "pieSliceTextStyle.color";
    private static string OPTION_REVERSE_CATEGORIES = "reverseCategories";
    private static string OPTION_SLICEVISIBILITY = "sliceVisibilityThreshold"; //String or number
    private static string OPTION_PIERESIDUESLICE_COLOR = "pieResidueSliceColor";
    private static string OPTION_PIERESIDUESLICE_LABEL = "pieResidueSliceLabel"; //string
    private static string OPTION_TITLE = "title"; //string
    private static string OPTION_TITLE_TEXTSTYLE = "titleTextStyle"; //Object scope=Chart
    private static string OPTION_TOOLTIP = "tooltip";//  Object scope=Chart
    private static string OPTION_WIDTH = "width"; //Number of pixels
    #endregion
    public override IList<Option> AvailableOptions
    {
      get
      {
        // The 20 pie options are appended after whatever the base list already holds. Every read
        // of the property repeats this and creates new Option objects.
        IList<Option> optionList = base.AvailableOptions;
        optionList.Add(new Option(OPTION_BACKGROUNDCOLOR));
        optionList.Add(new Option(OPTION_CHARTAREA));
        optionList.Add(new Option(OPTION_COLOR));
        optionList.Add(new Option(OPTION_FONTSIZE));
        optionList.Add(new Option(OPTION_FONTNAME));
        optionList.Add(new Option(OPTION_HEIGHT));
        optionList.Add(new Option(OPTION_3D));
        optionList.Add(new Option(OPTION_LEGEND));
        optionList.Add(new Option(OPTION_SLICES));
        optionList.Add(new Option(OPTION_PIESLICEBORDER_COLOR));
        optionList.Add(new Option(OPTION_PIESLICETEXT));
        optionList.Add(new Option(OPTION_PIESLICETEXTSTYLE));
        optionList.Add(new Option(OPTION_REVERSE_CATEGORIES));
        optionList.Add(new Option(OPTION_SLICEVISIBILITY));
        optionList.Add(new Option(OPTION_PIERESIDUESLICE_COLOR));
        optionList.Add(new Option(OPTION_TITLE));
        optionList.Add(new Option(OPTION_PIERESIDUESLICE_LABEL));
        optionList.Add(new Option(OPTION_TITLE_TEXTSTYLE));
        optionList.Add(new Option(OPTION_TOOLTIP));
        optionList.Add(new Option(OPTION_WIDTH));
        return optionList;
      }
    }
  }
}
