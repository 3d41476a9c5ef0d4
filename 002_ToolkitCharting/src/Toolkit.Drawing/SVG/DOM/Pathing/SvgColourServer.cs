/*
 * Represents SVG paint as a colour and parses SVG colour text into a Color. The parser accepts
 * short and long hex forms, rgb(r, g, b), "none", and names that the base ColorConverter knows.
 * Output writes the colour as six-digit hex, or "transparent" when alpha is zero.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace Toolkit.Drawing.SVG.DOM.Pathing
{
    public abstract class SvgPaintServer
    {
    }

    public class SvgColourServer : SvgPaintServer
    {
        #region Constructors

        public SvgColourServer(Color colour)
        {
            Colour = colour;
        }

        #endregion

        #region Properties

        public Color Colour { get; set; }

        #endregion

        #region Methods

        public override string ToString()
        {
            // A colour whose alpha is 0 is written as "transparent". Every other alpha is dropped
            // from the output; only red, green and blue are written.
            return Colour.A == 0 ? "transparent" : string.Format("#{0:x2}{1:x2}{2:x2}", Colour.R, Colour.G, Colour.B);
        }

        #endregion
    }

    public class SvgColourConverter : ColorConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string colour = ((string)value).Trim();
            if (colour.StartsWith("#") && colour.Length == 4)
            {
                // Each hex digit is doubled, so "#f80" becomes "#ff8800".
                colour = new string(new[] { '#', colour[1], colour[1], colour[2], colour[2], colour[3], colour[3] });
            }
            if (colour.StartsWith("#"))
            {
                // Six hex digits fill only the low three bytes, so the alpha would be 0. It is
                // forced to 255 so that parsed colours are opaque.
                return Color.FromArgb(255, Color.FromArgb(Convert.ToInt32(colour.Substring(1), 16)));
            }
            if (colour.StartsWith("rgb(", StringComparison.OrdinalIgnoreCase))
            {
                string[] parts = colour.Substring(4).TrimEnd(')').Split(',');
                // Each part is parsed as a plain integer. For example, "rgb(255, 0, 10)" gives an
                // opaque colour with red 255 and blue 10.
                return Color.FromArgb(int.Parse(parts[0].Trim()), int.Parse(parts[1].Trim()), int.Parse(parts[2].Trim()));
            }
            if (colour.Equals("none", StringComparison.OrdinalIgnoreCase))
            {
                return Color.Transparent;
            }
            // Named colours such as "red" are left to the base converter and read with the
            // invariant culture.
            return base.ConvertFrom(context, CultureInfo.InvariantCulture, colour);
        }
    }
}
