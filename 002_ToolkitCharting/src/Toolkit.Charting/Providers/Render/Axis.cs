/*
 * Represents a chart axis as a Line. Parsing is left to the base class, and Draw copies the two
 * endpoints into an SVG line wrapped in its own group. UnparseToXml writes an "axis" element that
 * carries the endpoints and the stroke only.
 */
using System.Xml.Linq;
using Toolkit.Core.Extensions;
using Toolkit.Drawing.SVG.DOM.Basic_Shapes;
using Toolkit.Drawing.SVG.DOM;
using Toolkit.Drawing.SVG.DOM.DataTypes;
using Toolkit.Drawing.SVG.DOM.Document_Structure;

namespace Toolkit.Charting.Providers.Render
{
    public class Axis : Line
    {

        public void ParseFromXml(XElement elm)
        {
            base.ParseFromXml(elm);
           
        }

        public override SvgElement Draw()
        {
            SvgLine svgLine = new SvgLine();
            SvgGroup Group = new SvgGroup();

            // Coordinates are held as doubles and narrowed to float for the SVG DOM.
            svgLine.StartX = (float)_X1;
            svgLine.StartY = (float)_Y1;
            svgLine.EndX = (float)_X2;
            svgLine.EndY = (float)_Y2;

            Draw(svgLine);
            Group.Children.Add(svgLine);

            return Group;
        }

        public XElement UnparseToXml()
        {
        
            return new XElement("axis",
               new XAttribute("x1", _X1),
               new XAttribute("y1", _Y1),
               new XAttribute("x2", _X2),
               new XAttribute("y2", _Y2),
               new XAttribute("stroke", _Stroke.Name),
               new XAttribute("stroke-opacity", _StrokeOpacity));
        }

        /// <summary>
        /// Returns the end point's y coordinate, _Y2.
        /// </summary>
        public double GetAxisXpoint()
        {
            return _Y2;
        }


    }
}
