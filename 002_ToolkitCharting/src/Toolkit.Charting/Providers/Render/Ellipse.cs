/*
 * Holds an ellipse's centre and radii, read from the required cx, cy, rx and ry attributes after
 * the base shape attributes. Draw renders it as an SVG ellipse inside a new group, and
 * UnparseToXml writes it back as an "ellipse" element with the same geometry names plus stroke and
 * fill.
 */
using System.Xml.Linq;
using Toolkit.Core.Extensions;
using Toolkit.Drawing.SVG.DOM.Basic_Shapes;
using Toolkit.Drawing.SVG.DOM;
using Toolkit.Drawing.SVG.DOM.DataTypes;
using Toolkit.Drawing.SVG.DOM.Document_Structure;

namespace Toolkit.Charting.Providers.Render
{
    public class Ellipse : AShape
    {
        /// <summary>
        /// Centre (_CX, _CY) and radii (_RX, _RY) are kept as doubles and narrowed to float only in
        /// Draw.
        /// </summary>
        private double _CX;
        private double _CY;
        private double _RX;
        private double _RY;

        public void ParseFromXml(XElement elm)
        {
            base.ParseFromXml(elm);

            _CX = elm.ParseRequiredAttribute_Double(null, "cx");
            _CY = elm.ParseRequiredAttribute_Double(null, "cy");
            _RX = elm.ParseRequiredAttribute_Double(null, "rx");
            _RY = elm.ParseRequiredAttribute_Double(null, "ry");
        }

        public override SvgElement Draw()
        {
            SvgEllipse svgEllipse = new SvgEllipse();
            SvgGroup Group = new SvgGroup();
            svgEllipse.CenterX = (float)_CX;
            svgEllipse.CenterY = (float)_CY;
            svgEllipse.RadiusX = (float)_RX;
            svgEllipse.RadiusY = (float)_RY;

            // The inherited Draw overload receives the SVG element before it is added to the
            // group, so the ellipse is the group's only child.
            Draw(svgEllipse);
            Group.Children.Add(svgEllipse);
            return Group;
        }

        public XElement UnparseToXml()
        {
            return new XElement("ellipse",
                new XAttribute("cx", _CX),
                new XAttribute("cy", _CY),
                new XAttribute("rx", _RX),
                new XAttribute("ry", _RY),
                new XAttribute("stroke", _Stroke.Name),
                new XAttribute("stroke-opacity", _StrokeOpacity),
                new XAttribute("fill", _Fill.Name),
                new XAttribute("fill-opacity", _FillOpacity));
        }


    }
}
