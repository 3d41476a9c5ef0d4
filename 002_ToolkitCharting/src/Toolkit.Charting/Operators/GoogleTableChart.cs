/*
 * Declares a table view built on the base chart class. It names the package and type it loads as
 * "table" and "Table" and lists the table-specific option keys. AvailableOptions appends those
 * keys after the base options on each read.
 */
namespace Toolkit.Charting.Operators
{
  using System.Collections.Generic;  
  using Toolkit.Core.CodeGen;

  public class GoogleTableChart : AGoogleChart
  {
    /// <summary>
    /// Replaces the base class's package name with the one for tables; it pairs with Type below.
    /// </summary>
    protected override string Package
    {
      get { return "table"; }
    }

    protected override string Type
    {
      get { return "Table"; }
    }

    #region Options
    private static string OPTION_ALLOW_HTML = "allowHtml"; //bool
    /// <summary>
    /// alternatingRowStyle is held in a field named OPTION_ROW_STYLE, and firstRowNumber in
    /// OPTION_FIRST_ROW; go by the string when matching keys.
    /// </summary>
    private static string OPTION_ROW_STYLE = "alternatingRowStyle";//bool
    private static string OPTION_CSS_CLASS = "cssClassNames";
    private static string OPTION_FIRST_ROW = "firstRowNumber";
    private static string OPTION_HEIGHT = "height"; //Number of pixels
    private static string OPTION_PAGE = "page";
    private static string OPTION_PAGE_SIZE = "pageSize";
    private static string OPTION_RTL_TABLE = "rtlTable";//bool
    private static string OPTION_SCROLL_LEFT = "scrollLeftStartPosition"; //Number of pixels
    private static string OPTION_SHOW_ROW_NUMBER = "showRowNumber";
    private static string OPTION_SORT = "sort";
    private static string OPTION_SORT_ASCENDING = "sortAscending";
    private static string OPTION_SORT_COLUMN = "sortColumn";
    private static string OPTION_START_PAGE = "startPage";
    private static string OPTION_WIDTH = "width";
    #endregion
    public override IList<Option> AvailableOptions
    {
      get
      {
        // Base options come first. Height and width are appended last here, though they are
        // declared in the middle of the key list, and the order of these calls is the order
        // callers see.
        IList<Option> optionList = base.AvailableOptions;
        optionList.Add(new Option(OPTION_ALLOW_HTML));
        optionList.Add(new Option(OPTION_CSS_CLASS));
        optionList.Add(new Option(OPTION_FIRST_ROW));
        optionList.Add(new Option(OPTION_PAGE));
        optionList.Add(new Option(OPTION_PAGE_SIZE));
        optionList.Add(new Option(OPTION_ROW_STYLE));
        optionList.Add(new Option(OPTION_RTL_TABLE));
        optionList.Add(new Option(OPTION_SCROLL_LEFT));
        optionList.Add(new Option(OPTION_SHOW_ROW_NUMBER));
        optionList.Add(new Option(OPTION_SORT));
        optionList.Add(new Option(OPTION_SORT_ASCENDING));
        optionList.Add(new Option(OPTION_SORT_COLUMN));
        optionList.Add(new Option(OPTION_START_PAGE));
        optionList.Add(new Option(OPTION_HEIGHT));
        optionList.Add(new Option(OPTION_WIDTH));
        return optionList;
      }
    }
  }
}
