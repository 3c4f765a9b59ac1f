/*
 * Copies each pixel of a bitmap once, as 32-bit ARGB, into an array so that later GetPixel calls
 * read memory instead of the bitmap; the bitmap stays locked only while the constructor copies and
 * is unlocked even if copying throws.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Peldetix.Library.CE.Drivers
{
    /// <summary>
    /// Liest die Pixel eines Bitmaps einmal aus (LockBits) und liefert sie schnell per GetPixel.
    /// </summary>
    public class BitmapXlt
    {
        private readonly int[] _argb;
        public readonly int Width;
        public readonly int Height;

        public BitmapXlt(Bitmap bmp)
        {
            Width = bmp.Width;
            Height = bmp.Height;
            _argb = new int[Width * Height];
            Rectangle r = new Rectangle(0, 0, Width, Height);
            BitmapData data = bmp.LockBits(r, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                // Rows are copied one by one because Stride can include padding beyond Width
                // pixels.
                for (int y = 0; y < Height; y++)
                    Marshal.Copy(new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), _argb, y * Width, Width);
            }
            finally
            {
                bmp.UnlockBits(data);
            }
        }

        public Color GetPixel(int x, int y)
        {
            // Row-major index: pixel (2, 1) of a 3-pixel-wide image is element 5.
            return Color.FromArgb(_argb[y * Width + x]);
        }
    }
}
