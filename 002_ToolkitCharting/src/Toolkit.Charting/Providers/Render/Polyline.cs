/*
 * Stores a polyline as one flat list of alternating x and y values, filled from a points string or
 * by AddPoints, with the y values rewritable through SetYPoints. Draw turns the list into an SVG
 * polyline plus one transparent 10 by 10 tooltip square per point. UnparseToXml rebuilds the
 * points string in the "x,y x,y" form that ParseFromXml reads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Toolkit.Core.Extensions;
using Toolkit.Drawing.SVG.DOM.Basic_Shapes;
using Toolkit.Drawing.SVG.DOM;
using Toolkit.Drawing.SVG.DOM.DataTypes;
using Toolkit.Drawing.SVG.DOM.Document_Structure;
using Toolkit.Drawing.SVG.DOM.Pathing;

namespace Toolkit.Charting.Providers.Render
{
    public class Polyline : AShape
    {
        /// <summary>
        /// Even indexes hold x values and odd indexes hold y values. GetPoints hands out this same
        /// list, so callers can change it in place.
        /// </summary>
        private List<double> _POINTS = new List<double>();

        public void ParseFromXml(XElement elm)
        {
            string points = elm.ParseRequiredAttribute_String(null, "points");
            // Pairs are split on spaces and each pair on commas, using invariant culture so "1.5"
            // parses the same everywhere. Values are appended to the list rather than replacing
            // earlier ones.
            foreach (var pair in points.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                foreach (var value in pair.Split(','))
                    _POINTS.Add(Convert.ToDouble(value, CultureInfo.InvariantCulture));

            base.ParseFromXml(elm);
        }

        public void SetYPoints(List<double> pointsY)
        {
            int j = 0;
            for (int i = 0; i < _POINTS.Count; i++)
                if (i % 2 == 1) //Only for Y pairs.
                {
                    // Each odd index takes the next pointsY value in order, e.g. [0,5,10,7] with
                    // [1,2] becomes [0,1,10,2]; pointsY needs at least Count/2 entries.
                    _POINTS[i] = pointsY[j];
                    j++;
                }
        }

        public override SvgElement Draw()
        {
            SvgPolyline svgPolyline = new SvgPolyline();

            SvgUnitCollection svgUnitCollection = new SvgUnitCollection();

            SvgGroup Group = new SvgGroup();
            double ptX = 0, ptY = 0;
            int i = 0;

            foreach (var pt in _POINTS)
            {
                float floatValue = (float)pt;
                svgUnitCollection.Add(floatValue);

                if (i % 2 == 0)
                {
                    ptX = floatValue;
                }
                else
                {
                    ptY = floatValue;

                    // The tooltip shows the final list value minus this y, e.g. 100 - 40 gives
                    // "60". The square is centred on the point by offsetting it by half its size.
                    var rect = new SvgRectangle { Title = (_POINTS.Last() - ptY).ToString(), Class = "tooltip", Width = 10, Height = 10, Fill = new SvgColourServer(Color.Transparent) };
                    rect.X = (float)(ptX - (float)rect.Width / 2);
                    rect.Y = (float)(ptY - (float)rect.Height / 2);
                    Group.Children.Add(rect);
                }
                i++;
            }

            svgPolyline.Points = svgUnitCollection;
            Draw(svgPolyline);
            // The polyline is added after the squares, so SVG paints it above them.
            Group.Children.Add(svgPolyline);

            return Group;
        }

        public XElement UnparseToXml()
        {
            var points = String.Empty;

            for (int i = 0; i < _POINTS.Count; i++)
            {
                points += _POINTS[i].ToString(CultureInfo.InvariantCulture);

                // A comma follows each x and a space follows each y except the last, so [0,5,10,7]
                // gives "0,5 10,7".
                if (i % 2 == 0)
                    points += ",";
                else if (i < _POINTS.Count - 1)
                    points += " ";
            }

            return new XElement("polyline",
                new XAttribute("points", points),
                new XAttribute("stroke", _Stroke.Name),
                new XAttribute("stroke-opacity", _StrokeOpacity),
                new XAttribute("fill", _Fill.Name),
                new XAttribute("fill-opacity", _FillOpacity));
        }

        public List<double> GetPoints()
        {
            return _POINTS;
        }

        public void AddPoints(double px, double py)
        {
            _POINTS.Add(px);
            _POINTS.Add(py);
        }
    }
}
