/*
 * Maps a bitmap pixel by pixel into a new bitmap of the same size. Pixels whose ARGB value appears
 * in ToBlack become black, and those in ToWhite become white. All other pixels are copied
 * unchanged, and a null or empty list disables its check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Peldetix.Library.CE.Drawing
{
    public class Convert
    {
        public static Bitmap ConvertBW(Bitmap bmp, List<Color> ToBlack, List<Color> ToWhite)
        {
            bool checkBlack = ToBlack != null && ToBlack.Count > 0;
            bool checkWhite = ToWhite != null && ToWhite.Count > 0;
            Bitmap result = new Bitmap(bmp.Width, bmp.Height);
            for (int x = 0; x < bmp.Width; x++)
            {
                for (int y = 0; y < bmp.Height; y++)
                {
                    Color pixel = bmp.GetPixel(x, y);
                    if (checkBlack && ContainsArgb(ToBlack, pixel)) pixel = Color.Black;
                    // This check runs on the pixel after the black replacement. A color listed in
                    // both lists therefore ends black, unless ToWhite also contains black's ARGB
                    // value.
                    if (checkWhite && ContainsArgb(ToWhite, pixel)) pixel = Color.White;
                    result.SetPixel(x, y, pixel);
                }
            }
            return result;
        }

        private static bool ContainsArgb(List<Color> colors, Color pixel)
        {
            int argb = pixel.ToArgb();
            foreach (Color c in colors)
            {
                // Matching uses ToArgb rather than Color equality, so a named color and an unnamed
                // color with the same ARGB components count as equal.
                if (c.ToArgb() == argb) return true;
            }
            return false;
        }
    }
}
