/*
 * Abstract base for chart operators that run as execution units. ParseFromXml reads Width, Height
 * and a list of named Option elements from the operator namespace. Execute then passes the first
 * item of Input to the subclass's GenerateChart and appends the result to Output. Width and Height
 * start at 640x480 pixels and keep those values when the XML omits them.
 */
using System.Collections.Generic;
using Toolkit.Core.CodeGen;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using Toolkit.Core.Extensions;

namespace Toolkit.Charting.Operators
{
    public abstract class AChart : AExecutionUnit, IExecutionUnit
    {
        #region Constants

        public const int DEFAULT_WIDTH = 640;
        public const int DEFAULT_HEIGHT = 480;

        public const string XML_NS = "http://www.vendor.example/toolkit/charting/operators";
        public const string XML_ELM_OPTIONS = "Options";
        public const string XML_ELM_OPTION = "Option";

        public const string XML_ELM_WIDTH = "Width";
        public const string XML_ELM_HEIGHT = "Height";

        #endregion

        #region Properties

        public Unit Width { get; set; }
        public Unit Height { get; set; }

        public IDictionary< string, Option > Options { get; set; }

        #endregion

        #region Facilities

        /// <summary>
        /// The base returns a new empty list on every call. Subclasses override it to list the
        /// options they support.
        /// </summary>
        public virtual IList< Option > AvailableOptions
        {
            get
            {
                return new List< Option >();
            }
        }

        #endregion

        #region Constructor

        public AChart()
        {
            Width = Unit.Pixel( DEFAULT_WIDTH );
            Height = Unit.Pixel( DEFAULT_HEIGHT );
            Options = new Dictionary< string, Option >();
        }

        #endregion

        #region Chart generation

        /// <summary>
        /// Subclasses turn one input object into the chart object that Execute adds to Output.
        /// </summary>
        public abstract object GenerateChart( object data );

        #endregion

        #region Operation

        public override void Execute()
        {
            // Input and Output must be List<object>. Any other type makes the cast null and
            // throws. An empty Input throws on index 0, and items after the first are ignored.
            object data = ( Input as List< object > )[0];
            (Output as List<object>).Add( GenerateChart( data ) );
        }

        public virtual void ParseWidthAndHeight( XElement elm )
        {
            XElement width = elm.GetOptionalChild( XML_NS, XML_ELM_WIDTH );
            if ( width != null )
            {
                // Unit.Parse takes strings such as "300px" or "50%"; a bare number like "300" is
                // taken as pixels.
                Width = Unit.Parse( width.Value );
            }

            XElement height = elm.GetOptionalChild( XML_NS, XML_ELM_HEIGHT );
            if ( height != null )
            {
                Height = Unit.Parse( height.Value );
            }
        }

        public override void ParseFromXml( XElement elm )
        {
            // Size is parsed before the options. The options go into the existing dictionary, so
            // earlier entries are kept.
            ParseWidthAndHeight( elm );

            XElement options = elm.GetOptionalChild( XML_NS, XML_ELM_OPTIONS );
            if ( options != null )
            {
                IEnumerable< XElement > optionElms = options.Elements( (XNamespace)XML_NS + XML_ELM_OPTION );
                optionElms.Apply( e =>
                                      {
                                          Option option = new Option();
                                          option.ParseFromXml( e, XML_NS, XML_ELM_OPTION );
                                          // Dictionary.Add throws if two options share a Name,
                                          // including one already added by an earlier call.
                                          Options.Add( option.Name, option );
                                      } );

            }
        }

        #endregion
    }
}
