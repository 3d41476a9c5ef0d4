/*
 * Draws a pie-chart wedge on the centre and radius inherited from Circle, between two angles in
 * degrees taken from the startangle and endangle attributes or from SetAngles. Draw builds a
 * closed SVG path from the centre out along the arc and back, titled with the wedge's share of a
 * full turn. UnparseToXml writes the geometry and style back as a "slice" element.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using Toolkit.Core.Extensions;
using Toolkit.Drawing.SVG.DOM.Basic_Shapes;
using Toolkit.Drawing.SVG.DOM;
using Toolkit.Drawing.SVG.DOM.DataTypes;
using Toolkit.Drawing.SVG.DOM.Document_Structure;
using Toolkit.Drawing.SVG.DOM.Pathing;
using Toolkit.Drawing.SVG.DOM.Paths;

namespace Toolkit.Charting.Providers.Render
{
    public class Slice : Circle
    {
        private double _StartAngle;
        private double _EndAngle;
     

        public void ParseFromXml(XElement elm)
        {
            base.ParseFromXml(elm);

            _StartAngle = elm.ParseRequiredAttribute_Double(null, "startangle");
            _EndAngle = elm.ParseRequiredAttribute_Double(null, "endangle");
        }

        public void SetAngles(double start, double end)
        {
            _StartAngle = start;
            _EndAngle = end;
        }

        public double GetEndAngle()
        {
            return _EndAngle;
        }

        public override SvgElement Draw()
        {
            var Path = new SvgPath();
            SvgGroup Group = new SvgGroup();

            // Angles are negated before conversion by π/180 because SVG's y axis points down. With
            // centre (50,50) and radius 10, 0° lands at (60,50) and 90° at (50,40), above the
            // centre.
            double degree2radian = 0.017453292519943295769236907684886;
            double startX = _CX + _R * Math.Cos(-_StartAngle * degree2radian);
            double endX = _CX + _R * Math.Cos(-_EndAngle * degree2radian);
            double startY = _CY + _R * Math.Sin(-_StartAngle * degree2radian);
            double endY = _CY + _R * Math.Sin(-_EndAngle * degree2radian);

            // A 90° span gives 90*100/360 = 25, titled "25%".
            Path.Title =  Math.Round((_EndAngle - _StartAngle) * 100 / 360,1) + "%";
            Path.Class = "tooltip";

            Path.PathData.Add(new SvgMoveToSegment(new PointF((float)_CX, (float)_CY)));
            Path.PathData.Add(new SvgLineSegment(Path.PathData.Last.End, new PointF((float)startX, (float)startY))); 
            // Spans over 180° need the large-arc flag, and the negative sweep runs the arc the
            // same way the negated angles turn on screen.
            Path.PathData.Add(new SvgArcSegment(Path.PathData.Last.End, (float)_R, (float)_R, 0, (_EndAngle - _StartAngle) > 180 ? SvgArcSize.Large : SvgArcSize.Small, SvgArcSweep.Negative, new PointF((float)endX, (float)endY)));
            // Ends back at the first segment's end, which is the centre.
            Path.PathData.Add(new SvgLineSegment(new PointF((float)endX, (float)endY), Path.PathData.First().End));
            Path.PathData.Add(new SvgClosePathSegment());

            Draw(Path);
            Group.Children.Add(Path);
            return Group;
        }

        public XElement UnparseToXml()
        {
            return new XElement("slice",
                new XAttribute("cx", _CX),
                new XAttribute("cy", _CY),
                new XAttribute("radius", _R),
                new XAttribute("startangle", _StartAngle),
                new XAttribute("endangle", _EndAngle),
                new XAttribute("stroke", _Stroke.Name),
                new XAttribute("stroke-opacity", _StrokeOpacity),
                new XAttribute("fill", _Fill.Name),
                new XAttribute("fill-opacity", _FillOpacity));
        }
    }
}
