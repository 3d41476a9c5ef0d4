/*
 * Draws helper shapes straight into an SVG document: a dashed red outline around a rectangle, and
 * a timestamp label in a half-transparent black box. Each method appends new elements to
 * doc.Children and returns nothing, so elements added later paint over earlier ones.
 */
using System;
using Toolkit.Drawing.SVG.DOM;
using Toolkit.Drawing.SVG.DOM.Basic_Shapes;
using System.Drawing;
using Toolkit.Drawing.SVG.DOM.Text;
using Toolkit.Drawing.SVG.DOM.Pathing;
using System.Globalization;
using Toolkit.Drawing.SVG.DOM.DataTypes;

namespace Toolkit.Charting.Engines
{
    public static class Primitives
    {
        public static void AddPlaceHolder(SvgDocument doc, RectangleF rect)
        {
            // An area with zero or negative width or height draws nothing.
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }
            float strokeWidth = 3;
            float dashOn = 4;
            float dashOff = 2;

            // The shape is inset by half the stroke so the stroke stays inside rect. For
            // (0,0,100,50) with stroke 3 the shape sits at (1.5,1.5) and measures 97×47. Fill
            // opacity 0 leaves only the outline, dashed 4 on and 2 off.
            doc.Children.Add(new SvgRectangle()
            {
                X = rect.X + strokeWidth / 2,
                Y = rect.Y + strokeWidth / 2,
                Width = rect.Width - strokeWidth,
                Height = rect.Height - strokeWidth,
                StrokeDashArray = new SvgUnitCollection(){dashOn, dashOff},
                Stroke = new SvgColourServer(Color.Red),
                StrokeWidth = strokeWidth,
                StrokeOpacity = 1f,
                FillOpacity = 0f
            });
        }

        public static void AddTimeStampTop(SvgDocument doc, CultureInfo culture)
        {
            AddTimeStamp(doc, 0, 0, DateTime.Now, culture);
        }

        public static void AddTimeStamp(SvgDocument doc, int x, int y, CultureInfo culture)
        {
            AddTimeStamp(doc, x, y, DateTime.Now, culture);
        }

        public static void AddTimeStamp(SvgDocument doc, int x, int y, DateTime date, CultureInfo culture)
        {
            SvgText txt = new SvgText();
            // The culture's DateTimeFormat acts as format provider, so the result follows that
            // culture's general date and time pattern.
            txt.Text = date.ToString(culture.DateTimeFormat);
            txt.FontSize = 14;
            txt.Fill = new SvgColourServer(Color.White);

            // The box is sized from the text: its measured width plus 4, and font size 14 plus 4,
            // which gives a height of 18.
            SvgRectangle rect = new SvgRectangle()
            {
                X = (float)x,
                Y = (float)y,
                Width = txt.Bounds.Width + 4,
                Height = txt.FontSize.Value + 4,
                Fill = new SvgColourServer(Color.Black),
                FillOpacity = 0.5f,
                Stroke = new SvgColourServer(Color.White),
                StrokeWidth = 1
            };

            txt.TextAnchor = SvgTextAnchor.Middle;
            // The middle anchor centres the text horizontally in the box. Y is the centre plus 4,
            // so for y 0 the baseline is at 13.
            txt.X = (float)rect.X + ((float)rect.Width / 2) + 0.5f;
            txt.Y = (float)rect.Y + ((float)rect.Height / 2) + 4;

            // The box goes in before the text so that the text is painted over it.
            doc.Children.Add(rect);
            doc.Children.Add(txt);
        }
    }
}
