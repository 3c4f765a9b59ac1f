/*
 * Factory helpers that build Resco SmartGrid columns and styles so grids share style names,
 * alignment and the Tahoma fonts. NewColumn gives one style name to normal, alternating and
 * selected cells, and NewStyle falls back to FntNorm. StylePassed builds a centred style meant for
 * cells that show an image.
 */
using Peldetix.DataAdapter;
using System.Drawing;

namespace Peldetix.Firmware.MeasurementData.CAPO
{
    public static class SmartGridHelper
    {
        public static Resco.Controls.SmartGrid.Column NewColumn(string HeaderText, string Name, int Width, string style)
        {
            var col = new Resco.Controls.SmartGrid.Column();
            // The same style is used for normal, alternating and selected cells, so a row does not
            // change look when selected.
            col.AlternatingStyle = style;
            col.CustomizeCells = true;
            col.HeaderText = HeaderText;
            col.Name = Name;
            col.SelectionStyle = style;
            col.Style = style;
            col.Width = Width;
            col.CustomizeCells = true;

            return col;
        }
        public static Resco.Controls.SmartGrid.Style NewStyle(string Name, Resco.Controls.SmartGrid.Alignment align, Font fnt)
        {
            var sty = new Resco.Controls.SmartGrid.Style();
            sty.TextAlignment = align;
            // A null font gives the shared regular font.
            sty.Font = fnt != null ? fnt : FntNorm;
            sty.Name = Name;
            return sty;
        }

        public static Resco.Controls.SmartGrid.Style StylePassed(string name)
        {
            var sty = NewStyle(name,
                            Resco.Controls.SmartGrid.Alignment.MiddleCenter, 
                            null);

            // The image is centred over the text, and white pixels are drawn as transparent.
            sty.ImageAlignment = Resco.Controls.SmartGrid.Alignment.MiddleCenter;
            sty.ImagePosition = Resco.Controls.SmartGrid.ImagePosition.Overlap;
            sty.TransparentColor = System.Drawing.Color.White;

            return sty;
        }
        /// <summary>
        /// These font objects are shared by every style that uses them.
        /// </summary>
        public static Font FntNorm = new Font("Tahoma", 8.25f, FontStyle.Regular);
        public static Font FntBold = new Font("Tahoma", 8.25f, FontStyle.Bold);
    }
}
