/*
 * Base for charts drawn in the browser by Google's visualization library. GenerateChart hands the
 * options, pixel size and context to GenerateGoogleChart, which accepts only a Table. It builds an
 * empty div with a fresh id and turns the options and the table into JavaScript literals. It then
 * emits a script that loads Package and draws a chart of class Type into the div. The result is a
 * WebFragment holding the div and two script resources: the library loader, then the drawing code.
 */
using System;
using Toolkit.Core.CodeGen;
using System.Collections.Generic;
using System.Globalization;
using Toolkit.Core.Extensions;
using Toolkit.DAL.Sets;
using System.Linq;
using Toolkit.Resources;
using Toolkit.Runtime.Values;
using System.Web.UI.WebControls;
using Table = Toolkit.DAL.Sets.Table;
using TableRow = Toolkit.DAL.Sets.TableRow;

namespace Toolkit.Charting.Operators
{
    public abstract class AGoogleChart : AChart
    {
        #region Properties

        protected virtual string Package
        {
            get
            {
                return "corechart";
            }
        }

        protected virtual string Type
        {
            get
            {
                // The first six characters of the subclass name are dropped, so GoogleAreaChart
                // gives AreaChart, which becomes google.visualization.AreaChart.
                return GetType().Name.Substring( "Google".Length );
            }
        }

        #endregion

        #region Computation

        public override object GenerateChart( object data )
        {
            // Width and Height are Units, and their Value is truncated to whole pixels.
            return GenerateGoogleChart( data,
                                       Options.Values.ToList(),
                                       (int)Width.Value,
                                       (int)Height.Value,
                                       Context );
        }

        /// <summary>
        /// Each size element is optional. An absent one leaves Width or Height as it was, and a
        /// present one must parse as an integer and becomes a pixel Unit.
        /// </summary>
        public override void ParseWidthAndHeight( System.Xml.Linq.XElement elm )
        {
            System.Xml.Linq.XElement width = elm.GetOptionalChild( XML_NS, XML_ELM_WIDTH );
            if ( width != null )
            {
                Width = Unit.Pixel( width.Value.ParseRequiredValue_Int() );
            }

            System.Xml.Linq.XElement height = elm.GetOptionalChild( XML_NS, XML_ELM_HEIGHT );
            if ( height != null )
            {
                Height = Unit.Pixel( height.Value.ParseRequiredValue_Int() );
            }
        }

        public object GenerateGoogleChart( object data, IEnumerable< Option > options, int width, int height, Context context )
        {
            if ( data is Table )
            {
                string idPrefix = "google";
                // Format N gives 32 hex digits without hyphens, so the id can also end the
                // drawChart_ function name. A new id per call lets several charts share one page.
                string googleTarget = idPrefix + "_chart_" + Guid.NewGuid().ToString("N");
                string googleGraph = "<div id=\"" + googleTarget + "\"" + "style=\"width:" + width + "px; height:" + height + "px;\"></div>";

                // Each option becomes name:value. A value starting with { is emitted as it is, so
                // a nested object such as {title:'Year'} passes through, and any other value goes
                // through VString.
                string gOptions = options.UnparseToString( "{", "}", ", ", o => o.Name + ":" + ( o.Value.StartsWith( "{" ) ? o.Value : new VString( o.Value ).ToString() ) );
                string gData = __ConvertTableToGoogleDataString( data as Table );

                string NL = Environment.NewLine;
                // setOnLoadCallback runs drawChart_<id> once the package has loaded, and that
                // function looks up the target div by id.
                string code =
                    "google.load('visualization', '1', {packages:['" + Package + "']});" + NL +
                    "google.setOnLoadCallback(drawChart_" + googleTarget + ");" + NL +
                    "function drawChart_" + googleTarget + "() {" + NL +
                    "   var options = " + gOptions + ";" + NL +
                    "   var data = new google.visualization.arrayToDataTable(" + gData + ");" + NL +
                    "   var chart = new google.visualization." + Type + "(document.getElementById('" + googleTarget + "'));" + NL +
                    "   chart.draw(data, options);" + NL +
                    "}" + NL;

                WebResource loader = new WebResource();
                loader.Type = ResourceType.SCRIPT;
                loader.Source = SourceType.FILE;
                loader.Value = "https://www.google.com/jsapi";

                // The loader is listed before the inline code because that code calls google.load,
                // which the loader provides.
                WebResource code_resource = new WebResource();
                code_resource.Type = ResourceType.SCRIPT;
                code_resource.Source = SourceType.INLINE;
                code_resource.Value = code;

                return new WebFragment()
                {
                    MimeType = "text/html",
                    Value = googleGraph,
                    Resources =
                            {
                                loader,
                                code_resource
                            }
                };
            }

            throw new Exception(
                string.Format("{0} {1} requires a value of type {2} as its input data", Config.DEFAULT_ERROR_MSG_PREFIX,
                              GetType().FullName, typeof(Table).ToString()));
        }

        /// <summary>
        /// Builds the array-of-arrays literal for arrayToDataTable: a bracketed header row of
        /// column labels, then one bracketed list per row.
        /// </summary>
        protected string __ConvertTableToGoogleDataString( Table table )
        {
            string data = "[";

            //Add Header
            data += table.Header.UnparseToString( "[", "],", ", ",
                                       col => new VString( col.Label ).ToString() );
            for ( int i = 0; i < table.Rows.Count; i++ )
            {
                TableRow row = table.Rows[i];
                string rowString = "[";
                for ( int j = 0; j < row.Count; ++j )
                {
                    object element = row[j];

                    // Strings go through VString, and other values use the invariant culture, so
                    // 1.5 stays 1.5 rather than 1,5 and remains a JavaScript number.
                    string elementText = element is string ? new VString( (string)element ).ToString() : Convert.ToString( element, CultureInfo.InvariantCulture );

                    //Poor man's reconstruction
                    rowString += elementText;
                    
                    //Add object seperator
                    if ( j + 1 < row.Count )
                    {
                        rowString += ", ";
                    }
                }
                // With rows 2004, 1000 and 2005, 1170 the literal is [<header>],[2004, 1000],
                // [2005, 1170] inside the outer brackets.
                rowString += "]";

                //Add row seperator
                if ( i + 1 < table.Rows.Count )
                {
                    rowString += ", ";
                }
                data += rowString;
            }

            data += "]";
            return data;
        }

        #endregion
    }
}
