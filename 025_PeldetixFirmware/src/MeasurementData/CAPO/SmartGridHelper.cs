/*
 * Builds Resco SmartGrid columns and styles that share two Tahoma 8.25 fonts. A column refers to
 * its style by name only, so the name passed to NewColumn must match the Name of a Style made with
 * NewStyle or StylePassed.
 */
using Resco.Controls.SmartGrid;
using System.Drawing;

namespace Peldetix.Firmware.MeasurementData.CAPO
{
    public static class SmartGridHelper
    {
        public static Font  FntNorm { get; set; }
        public static Font FntBold { get; set; }

        /// <summary>
        /// Fonts are created once. Because the setters are public, NewStyle uses whatever FntNorm
        /// holds at the time of the call.
        /// </summary>
        static SmartGridHelper()
        {
            FntNorm = new Font ("Tahoma", 8.25F, FontStyle.Regular );
            FntBold = new Font ("Tahoma", 8.25F, FontStyle.Bold  );
        }

        public static Column NewColumn(string HeaderText, string Name, int Width, string style)
        {
            Column c = new Column();
            // Normal, alternating and selected cells all use the same style, so neither row
            // alternation nor selection changes how a cell looks.
            c.AlternatingStyle = style;
            c.CustomizeCells = true;
            c.HeaderText = HeaderText;
            c.Name = Name;
            c.SelectionStyle = style;
            c.Style = style;
            c.Width = Width;
            c.CustomizeCells = true;
            return c;
        }

        public static Style NewStyle(string Name, Alignment align, Font fnt = null)
        {
            Style s = new Style();
            s.TextAlignment = align;
            // A null font falls back to the shared regular font.
            s.Font = fnt != null ? fnt : FntNorm;
            s.Name = Name;
            return s;
        }

        public static Style StylePassed(string name)
        {
            // Centres the image over the text, and white pixels in the image are drawn
            // transparent.
            Style s = NewStyle(name, Alignment.Center,null );
            s.ImageAlignment = Alignment.Center;
            s.ImagePosition = ImagePosition.Over;
            s.TransparentColor = Color.White;
            return s;
        }
    }
}
