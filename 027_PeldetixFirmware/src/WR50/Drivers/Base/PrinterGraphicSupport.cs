/*
 * Converts a Bitmap into one printer graphics command string. The string starts with ESC 'm' and a
 * coding byte, then holds, for each printed row, ESC 'g', a length byte and the encoded row bytes.
 * Each output pixel is mapped back through the rotation and scale to a source pixel, and it prints
 * when that pixel exactly matches one of seven listed colors. Bits are packed
 * most-significant-first into _cLine, compressed in place by the chosen encoder and appended to
 * _cLines. At the end, each byte of _cLines becomes one char. All the buffers are instance fields
 * reused on every call, so one instance should convert one bitmap at a time.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

using Peldetix.Library.CE.Drawing;
using Peldetix.Library.CE.Misc;

#endregion

namespace Peldetix.Firmware.WR50.Drivers.Base {

    public class PrinterGraphicSupport {

        #region Coding

        // Auflösung von Druckgrafiken: 384 x 960
        public enum eCoding { UnEncoded = 0, RunLength = 1, TIFF = 2 };

        #endregion

        #region Rotation

        public enum eRot { Rot_0 = 0, Rot_90 = 1, Rot_180 = 2, Rot_270 = 3 };

        #endregion

        #region Member

        /// <summary>
        /// 384 dots is 48 bytes (X_max) of 8 dots each. Output wider or taller than these limits is
        /// clipped.
        /// </summary>
        public const int X_Max_Pix = 384;
        public const int Y_Max_Pix = 960;

        private const int X_max = 48;
        private const int X_maxR = 100;
        private const int XY_Res = 3;

        public eCoding EnCoding;

        private byte[] _Buf = new byte[X_maxR];
        private byte[] _cLine = new byte[X_maxR];
        /// <summary>
        /// This holds the 3-byte header plus up to 960 row commands of at most 99 bytes each (3
        /// command bytes plus at most 96 run-length bytes from a 48-byte row).
        /// </summary>
        private byte[] _cLines = new byte[X_maxR * Y_Max_Pix + 3];

        private Point _bmpSize = new Point(32, 32);
        private eRot _Rot = eRot.Rot_0;
        private int _Scale = 1;

        /// <summary>
        /// Colors are compared by exact ARGB value, so any other color, such as white or a
        /// near-black shade, prints as blank.
        /// </summary>
        private int ColBlack = Color.Black.ToArgb();
        private int ColBlue = Color.Blue.ToArgb();
        private int ColRed = Color.Red.ToArgb();
        private int ColGreen = Color.Green.ToArgb();
        private int ColLime = Color.Lime.ToArgb();
        private int ColGreen2 = Color.FromArgb(0, 130, 0).ToArgb();
        private int ColGray = Color.Gray.ToArgb();

        #endregion

        public PrinterGraphicSupport() {
            EnCoding = eCoding.TIFF;
        }

        public PrinterGraphicSupport(eCoding x) {
            EnCoding = x;
        }

        #region Properties

        public eRot Rot {
            get { return _Rot; }
            set { _Rot = value; }
        }

        public int Scale {
            // Scale is clamped to 1..3 on both set and get, so setting 0 gives 1 and setting 5
            // gives 3.
            get { return Math.Min(XY_Res, Math.Max(1, _Scale)); }
            set { _Scale = Math.Min(XY_Res, Math.Max(1, value)); }
        }

        #endregion

        public string ConvertBitmap(Bitmap bmp) {
            Zeitmessung z = new Zeitmessung();
            Point pNull = new Point(0, 0);
            Point p1 = new Point(0, 0);
            // These hold the last valid index rather than the size, so mirrored coordinates such
            // as _bmpSize.X - x stay inside the bitmap.
            _bmpSize.X = bmp.Width - 1;
            _bmpSize.Y = bmp.Height - 1;
            z.Capture();

            int xx, i, k;
            int num, num2, num3, num4, num5, b;
            int argb;
            BitmapXlt bmpx = new BitmapXlt(bmp);
            z.Capture();

            // num4 is the output width in dots and num is the output row count. For example, a
            // 200×100 bitmap at Scale 2 and Rot_0 gives num4 = min(384, 400) = 384 and num = 200.
            // A 90° or 270° rotation swaps which source side feeds each.
            switch (Rot) {
                case eRot.Rot_0:
                case eRot.Rot_180:
                default:
                    num4 = Math.Min(X_Max_Pix, bmp.Width * Scale);
                    num = Math.Min(Y_Max_Pix, bmp.Height * Scale);
                    break;
                case eRot.Rot_90:
                case eRot.Rot_270:
                    num = Math.Min(Y_Max_Pix, bmp.Width * Scale);
                    num4 = Math.Min(X_Max_Pix, bmp.Height * Scale);
                    break;
            }
            // This rounds the width up to whole bytes, so 100 becomes 104. The padding pixels map
            // outside the source and stay blank.
            num2 = ((num4 + 7) >> 3) << 3;
            b = 0;
            num3 = 128;
            num5 = 0;
            // The coding byte 48 is '0', followed by '1' and '2', matching the GPT_GrafikMode
            // constants in Printer.
            _cLines[b++] = (byte)0x1B;
            _cLines[b++] = (byte)0x6D;
            switch (EnCoding) {
                case eCoding.UnEncoded:
                    _cLines[b++] = (byte)X_max;
                    break;
                case eCoding.RunLength:
                    _cLines[b++] = (byte)0x31;
                    break;
                case eCoding.TIFF:
                default:
                    _cLines[b++] = (byte)0x32;
                    break;
            }
            z.Capture();
            // Rows advance by Scale and each encoded row is emitted Scale times below, while
            // columns advance by 1 and divide by Scale, so each source pixel becomes a Scale×Scale
            // block.
            for (pNull.Y = 0; pNull.Y < num; pNull.Y += Scale) {
                k = 0;
                for (pNull.X = 0; pNull.X < num2; pNull.X += 1) {
                    if ((pNull.X & 0x7) == 0) {
                        num3 = 128;    //0x80 
                        num5 = 0;
                    }
                    switch (Rot) {
                        case eRot.Rot_0: p1.X = pNull.X / Scale; p1.Y = pNull.Y / Scale; break;
                        // Rot_90 maps output (x, y) to source (y, H-1-x), where H-1 is _bmpSize.Y.
                        case eRot.Rot_90: p1.X = pNull.Y / Scale; p1.Y = _bmpSize.Y - (pNull.X / Scale); break;
                        case eRot.Rot_180: p1.X = _bmpSize.X - (pNull.X / Scale); p1.Y = _bmpSize.Y - (pNull.Y / Scale); break;
                        case eRot.Rot_270: p1.X = _bmpSize.X - (pNull.Y / Scale); p1.Y = (pNull.X / Scale); break;
                    }
                    if ((p1.X >= 0) && (p1.Y >= 0) && (p1.X <= _bmpSize.X) && (p1.Y <= _bmpSize.Y)) {
                        argb = bmpx.GetPixel(p1.X, p1.Y).ToArgb();
                        if (argb == ColBlack ||
                            argb == ColBlue ||
                            argb == ColRed ||
                            argb == ColGreen ||
                            argb == ColLime ||
                            argb == ColGreen2 ||
                            argb == ColGray) {
                            num5 |= num3;
                        }
                    }
                    num3 = num3 >> 1;
                    // A byte is stored after every eighth pixel, so k ends at num2/8, for example
                    // 104/8 = 13.
                    if ((pNull.X & 0x7) == 7) {
                        _cLine[k++] = (byte)num5;
                    }
                }
                System.Threading.Thread.Sleep(0);
                switch (EnCoding) {
                    case eCoding.UnEncoded:
                        k = Encode_UnEncoded(_cLine, k); break;
                    case eCoding.RunLength:
                        k = Encode_RunLength(_cLine, k); break;
                    case eCoding.TIFF:
                    default:
                        k = Encode_TIFF(_cLine, k); break;
                }
                // The length byte k is at most 96, so it always fits in one byte.
                for (i = 0; i < Scale; i++) {
                    _cLines[b++] = (byte)0x1B;
                    _cLines[b++] = (byte)0x67;
                    _cLines[b++] = (byte)k;
                    for (xx = 0; xx < k; xx++) _cLines[b++] = _cLine[xx];
                }
            }
            z.Capture();
            char[] cc;
            cc = new char[b];
            // Each byte is widened to a char in the range U+0000–U+00FF.
            for (xx = 0; xx < b; xx++) cc[xx] = (char)_cLines[xx];
            z.Capture();
            return (new String(cc));
        }

        #region Encoder

        #region Encode_UnEncoded

        // Zeile von rechts nach links abarbeiten und Zeilenlänge bestimmen
        private int Encode_UnEncoded(byte[] Lin, int len) {
            // Trailing zero bytes are trimmed but at least two are kept, so [5,0,0,0] gives 2.
            // Rows of length 2 or less are returned unchanged.
            int k = len;
            while (k > 2) {
                if (Lin[k - 1] != 0)
                    break;
                k -= 1;
            }
            return k;
        }

        #endregion

        #region Encode_RunLength

        private int Encode_RunLength(byte[] Lin, int cnt) {
            int i;
            int j;
            byte b;
            int k = 0;
            // The input is copied first because the pairs are written back into Lin, where they
            // can overwrite bytes not yet read. For example, [7,7,7,0] first becomes [2,7,0,0].
            Lin.CopyTo(_Buf, 0);
            j = 0;
            i = 0;
            b = _Buf[i];

            while (i < cnt) {
                b = _Buf[i];
                // finde gleiche nachfolger 
                for (int x = i + 1; x < cnt; ++x) {
                    if (b != _Buf[x])
                        break;
                    j++;
                }
                // trage ein 
                Lin[k++] = (byte)j;
                Lin[k++] = b;
                // Each pair is (extra repeats, value), so the scan jumps past the value and its j
                // copies.
                i = i + j + 1;
                j = 0;
            }

            // end zeichen suchen 
            if ((b == 0) && (k > 2)) {
                k--;
                k--;
            }
            return k;
        }

        #endregion

        #region Encode_TIFF 

        /// <summary>
        /// Byte Counter aber gleiche Anzahl 0 ohne Zeichen dazwischen
        /// und Wiederholungen mit Zähler
        /// </summary>
        private int Encode_TIFF(byte[] Lin, int cnt) {
            int i, j, k, x;
            int d = 0;

            // zuerst run Length zurück und in die Buffer sichern 
            cnt = Encode_RunLength(Lin, cnt);
            Lin.CopyTo(_Buf, 0);
            i = 0;
            k = cnt;
            d = 0;
            // The run-length output always holds whole pairs, so halving it gives the pair count.
            k >>= 1;
            while (i < k) {
                // 0 x y Data 
                if (_Buf[i * 2] == 0) {
                    x = d++;
                    j = 0;
                    for (int n = i; n < k; ++n) {
                        if (_Buf[n * 2] != 0) {
                            break;
                        }
                        Lin[d++] = _Buf[n * 2 + 1];
                        j++;
                    }
                    // wert eintragen und x Index zurück
                    Lin[x] = (byte)(j - 1);
                    i += j;
                } else {
                    Lin[d++] = (byte)((256 - (int)(_Buf[i * 2] & 0xFF)) & 0xFF);
                    Lin[d++] = _Buf[i * 2 + 1];
                    i++;
                }
            }
            return d;
        }

        #endregion

        #endregion
    }

}
