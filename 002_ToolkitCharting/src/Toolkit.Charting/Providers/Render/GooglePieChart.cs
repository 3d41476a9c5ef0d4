/*
 * Builds the list of configuration keys offered by the pie chart render provider. The key strings
 * live in static fields. GetAvailableOptions takes the base provider's options and appends one
 * Option for each of the 20 pie keys. The result is the base options followed by the pie-specific
 * ones.
 */
using System.Collections.Generic;
using Toolkit.Core.CodeGen;

namespace Toolkit.Charting.Providers.Render
{
    /// <summary>
    /// PieChart will render types as a Google Pie Chart
    /// </summary>
    public class GooglePieChart : AChartGoogleRenderProvider, IChartRenderProvider, IChartProvider
    {
        #region [ Options ]
        
        private static string OPTION_BACKGROUNDCOLOR = "backgroundColor";
        private static string OPTION_CHARTAREA = "chartArea";
        private static string OPTION_COLOR = "colors";
        private static string OPTION_FONTSIZE = "fontSize";
        private static string OPTION_FONTNAME = "fontName";
        private static string OPTION_HEIGHT = "height";
        private static string OPTION_3D = "is3D";
        private static string OPTION_LEGEND = "legend";
        private static string OPTION_SLICES = "slices";
        private static string OPTION_PIESLICEBORDER_COLOR = "pieSliceBorderColor";
        private static string OPTION_PIESLICETEXT = "pieSliceText";
        /// <summary>
        /// Unlike the other keys here, this one names only the color inside the slice text style.
        /// Slice text styling is therefore exposed as that single nested field, not as a whole
        /// style object.
        /// </summary>
        private static string OPTION_PIESLICETEXTSTYLE = "pieSliceTextStyle.color";
        private static string OPTION_REVERSE_CATEGORIES = "reverseCategories";
        private static string OPTION_SLICEVISIBILITY = "sliceVisibilityThreshold";
        private static string OPTION_PIERESIDUESLICE_COLOR = "pieResidueSliceColor";
        private static string OPTION_PIERESIDUESLICE_LABEL = "pieResidueSliceLabel";
        private static string OPTION_TITLE = "title";
        private static string OPTION_TITLE_TEXTSTYLE = "titleTextStyle";
        private static string OPTION_TOOLTIP = "tooltip";
        private static string OPTION_WIDTH = "width";
        /// <summary>
        /// Gets the available options.
        /// </summary>
        /// <returns></returns>
        public override IList<Option> GetAvailableOptions()
        {
            // As in GoogleAreaChart, this starts from the base list and adds to it in place, so
            // the base options always come before the pie keys.
            IList<Option> options = base.GetAvailableOptions();
            options.Add(new Option(OPTION_BACKGROUNDCOLOR));
            options.Add(new Option(OPTION_CHARTAREA));
            options.Add(new Option(OPTION_COLOR));
            options.Add(new Option(OPTION_FONTSIZE));
            options.Add(new Option(OPTION_FONTNAME));
            options.Add(new Option(OPTION_HEIGHT));
            options.Add(new Option(OPTION_3D));
            options.Add(new Option(OPTION_LEGEND));
            options.Add(new Option(OPTION_SLICES));
            options.Add(new Option(OPTION_PIESLICEBORDER_COLOR));
            options.Add(new Option(OPTION_PIESLICETEXT));
            options.Add(new Option(OPTION_PIESLICETEXTSTYLE));
            options.Add(new Option(OPTION_REVERSE_CATEGORIES));
            options.Add(new Option(OPTION_SLICEVISIBILITY));
            options.Add(new Option(OPTION_PIERESIDUESLICE_COLOR));
            // These additions do not follow the field declaration order. Title is added between
            // the residue-slice color and the residue-slice label, so the returned list places it
            // there.
            options.Add(new Option(OPTION_TITLE));
            options.Add(new Option(OPTION_PIERESIDUESLICE_LABEL));
            options.Add(new Option(OPTION_TITLE_TEXTSTYLE));
            options.Add(new Option(OPTION_TOOLTIP));
            options.Add(new Option(OPTION_WIDTH)); 
            return options;
        }

        #endregion
    }
}
