/*
 * Turns a Bitmap into a printer raster string: a header of ESC 'm' plus a coding digit, then for
 * each printed row ESC 'g', a length byte and that row's encoded bytes. ConvertBitmap maps each
 * output dot back to a source pixel according to Rot and Scale, and sets a bit when that pixel's
 * ARGB value is in ColorToBlack. It packs eight dots per byte and compresses each row with the
 * encoder chosen by EnCoding. Encode_TIFF works on Encode_RunLength's output, and both rewrite the
 * row in place, using _Buf as scratch. All buffers are instance fields reused by every call.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Peldetix.Library.CE.Drawing;

namespace Peldetix.Library.CE.Drivers
{
    /// <summary>
    /// 2010-10-26: UnEncoded coding incl. EOL Cut. TIFF encoding and Rotation.
    /// 2013-02-08: Clean / Scale
    /// 2014-05-23: Support x90 rotation for zebra printers
    /// Requires BitmapXlt
    /// </summary>
    public
            class PrinterGraphicSupport
    {
        public enum eCoding { UnEncoded, RunLength, TIFF};
        public enum eRot { Rot_0, Rot_90, Rot_180, Rot_270 };
        /// <summary>
        /// Output limits in dots: a row is at most 572 dots wide, which rounds up to 576 dots or 72
        /// bytes, and at most 960 rows are produced.
        /// </summary>
        public const int X_Max_Pix = 572;
        private const int X_max = 72;
        private const int X_maxR = 200;
        public const int Y_Max_Pix = 960;
        private const int XY_Res = 3;
        public eCoding EnCoding;
        private byte[] _Buf = new byte[X_maxR];
        private byte[] _cLine = new byte[X_maxR];
        private byte[] _cLines = new byte[X_maxR * Y_Max_Pix + 3];
        /// <summary>
        /// Holds the largest valid source coordinates (Width - 1, Height - 1). ConvertBitmap sets
        /// it on each call and uses it for mirrored axes and the bounds check.
        /// </summary>
        Point _bmpSize = new Point(32, 32);
        private eRot _Rot = eRot.Rot_0;
        private int _Scale = 1;

        /// <summary>
        /// Only exact ARGB matches print as dots; every other colour, near-black shades included,
        /// stays white. The list is static and public, so edits to it affect all instances.
        /// </summary>
        public static List<int> ColorToBlack = new List<int>() 
        {
            Color.Black.ToArgb(),
            Color.Blue.ToArgb(),
            Color.Red.ToArgb(),
            Color.Green.ToArgb(),
            Color.Lime.ToArgb(),
            Color.FromArgb(0, 130, 0).ToArgb(), // darkgreen
            Color.Gray.ToArgb()
        };

        /// <summary>
        /// Printer Rotation
        /// </summary>
        public eRot Rot
        {
            get
            {
                return (_Rot);
            }
            set
            {
                _Rot = value;
            }
        }

        public int Scale
        {
            get
            {
                // Clamped to 1..XY_Res on both get and set, so 0 becomes 1 and 5 becomes 3.
                return (Math.Min(Math.Max(1, _Scale), XY_Res));
            }
            set
            {
                _Scale = Math.Min(Math.Max(1, value), XY_Res);
            }
        }

        /// <summary>
        /// Constructor Default Coding = TIFF
        /// </summary>
        public PrinterGraphicSupport()
        {
            EnCoding = eCoding.TIFF;
        }

        public PrinterGraphicSupport(eCoding x)
        {
            EnCoding = x;
        }

        /// <summary>
        /// Convert a bitmap into a printable format.
        /// Can rotate a print by Rot.
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        /// 2014-05-23: Support 90 degree rotated printing for zebra printer
        public string ConvertBitmap(Bitmap bmp)
        {
            Misc.Zeitmessung Zt = new Misc.Zeitmessung();     // DEBUG LINE
            Point p = new Point();
            Point pb = new Point();

            _bmpSize.X = bmp.Width - 1;
            _bmpSize.Y = bmp.Height - 1;

            Zt.Capture();   // DEBUG

            int i, j, k, c, pxX, pxY, u, v, t, m, n;

            // Das optimiert etwa 50% Rechenzeit!!!!
            // -------------------------------------
            BitmapXlt xBmpIn = new BitmapXlt(bmp);
            Zt.Capture();


            // For 90 and 270 degrees the source width becomes the output height and the source
            // height the output width, each multiplied by Scale and capped. For example, a 100 x
            // 400 bitmap at Rot_90 with Scale 2 gives pxY = min(960, 200) = 200 and pxX = min(572,
            // 800) = 572.
            switch (Rot)
            {
                case eRot.Rot_0:
                case eRot.Rot_180:
                default:
                    pxX = Math.Min(X_Max_Pix, bmp.Width * Scale);
                    pxY = Math.Min(Y_Max_Pix, bmp.Height * Scale); 
                    break;
                case eRot.Rot_90:
                case eRot.Rot_270:
                    pxY = Math.Min(Y_Max_Pix, bmp.Width * Scale);
                    pxX = Math.Min(X_Max_Pix, bmp.Height * Scale); 
                    break;
            }

            // number of bytes per line
            t = ((pxX + 7) >> 3) << 3;

            // header 'ESC m' + Coding
            n = 0;
            // t above is pxX rounded up to whole bytes of dots, so 572 becomes 576 and a row packs
            // 72 bytes. c is the bit mask, starting at the most significant bit, and j collects
            // the current byte.
            c = 128;
            j = 0;
            _cLines[n++] = 27;        // Header !
            _cLines[n++] = 109;       // Header !
            // Header digit: '0' for unencoded, '1' for run-length, and '2' for TIFF, which is also
            // the fallback.
            switch (EnCoding)
            {
                case eCoding.UnEncoded:
                    _cLines[n++] = 48;
                    break;
                case eCoding.RunLength:
                    _cLines[n++] = 49;
                    break;
                case eCoding.TIFF:
                default:
                    _cLines[n++] = 50;
                    break;
            }
            Zt.Capture();   // DEBUG

            // -------------------------------------
            // Convert full size bitmap
            // -------------------------------------
            for (pb.Y = 0; pb.Y < pxY; )
            {
                m = 0;
                for (pb.X = 0; pb.X < t; )
                {
                    // Every eighth dot starts a new byte with the mask back at 128, so the
                    // leftmost dot of each group of eight is the most significant bit.
                    if ((pb.X & 7) == 0)
                    {
                        c = 128;
                        j = 0;

                    }
                    // Maps output dot pb to source pixel p. Rot_90 reads column pb.Y / Scale and
                    // row Height - 1 - pb.X / Scale; Rot_180 mirrors both axes; Rot_270 reads
                    // column Width - 1 - pb.Y / Scale and row pb.X / Scale. For example, a 10 x 20
                    // bitmap at Rot_90 and Scale 1 maps output dot (0, 0) to source (0, 19).
                    // Dividing by Scale repeats each source pixel Scale times.
                    switch (Rot)
                    {
                        case eRot.Rot_0:
                        default:
                            p.X = pb.X / Scale;
                            p.Y = (pb.Y / Scale);
                            break;
                        case eRot.Rot_90:
                            p.X = pb.Y / Scale;
                            p.Y = _bmpSize.Y - (pb.X / Scale);
                            break;
                        case eRot.Rot_180:
                            p.X = _bmpSize.X - (pb.X / Scale);
                            p.Y = _bmpSize.Y - (pb.Y / Scale);
                            break;
                        case eRot.Rot_270:
                            p.X = _bmpSize.X - (pb.Y / Scale);
                            p.Y = (pb.X / Scale);
                            break;
                    }

                    // Dots that fall outside the bitmap, such as the padding up to t or negative
                    // mirrored coordinates, keep their bit clear and print white.
                    if (p.X >= 0 && p.Y >= 0 && p.X <= _bmpSize.X && p.Y <= _bmpSize.Y)
                    {
                        k = xBmpIn.GetPixel(p.X, p.Y).ToArgb();

                        if (ColorToBlack.Contains(k))
                            j |= c;
                    }
                    c >>= 1;

                    if ((pb.X & 7) == 7)
                    {
                        _cLine[m++] = (byte)j;
                    }
                    pb.X++;
                }

                System.Threading.Thread.Sleep(0);       // yield 

                // Each encoder rewrites _cLine in place and returns the new byte count, which is
                // written below as a single length byte.
                switch (EnCoding)
                {
                    case eCoding.UnEncoded:
                        m = Encode_UnEncoded(_cLine, m);
                        break;
                    case eCoding.RunLength:
                        m = Encode_RunLength(_cLine, m);
                        break;
                    case eCoding.TIFF:
                    default:
                        m = Encode_TIFF(_cLine, m);
                        break;
                }

                // Vertical scaling: the encoded row is emitted Scale times, and pb.Y then skips
                // the Scale output rows just covered.
                for (v = 0; v < Scale; v++)
                {
                    _cLines[n++] = 27;      // DATA
                    _cLines[n++] = 103;     // Data
                    _cLines[n++] = (byte)m;

                    for (u = 0; u < m; u++)
                        _cLines[n++] = _cLine[u];
                }
                pb.Y += Scale;
            } // x bytes loop
            Zt.Capture();
            // Each byte becomes a char with the same code from 0 to 255, so the string carries the
            // raw byte sequence.
            char[] cbmp = new char[n];
            for (i = 0; i < n; i++)
                cbmp[i] = ((char)_cLines[i]);
            Zt.Capture();

            return (new string(cbmp));
        }

        /// <summary>
        /// Drops trailing zero bytes but never shortens below two bytes. For example, [FF, 0F, 00,
        /// 00] returns 2, and [00, 00, 00] also returns 2.
        /// </summary>
        private int Encode_UnEncoded(byte[] Lin, int len)
        {
            int i = len;

            for (; i > 2 && Lin[i - 1] == 0; i--)
                ;

            return (i);
        }

        //! RLE encding
        private int Encode_RunLength(byte[] Lin, int cnt)
        {
            // Produces (extra repeats, value) pairs from a copy in _Buf, overwriting Lin from the
            // start. For example, [05, 05, 05, 00] gives (2, 05) and (0, 00). A final zero run is
            // then dropped when another pair precedes it, so the result is [02, 05] with length 2,
            // while a row of only zeros keeps its single pair. Counts fit in a byte because a row
            // holds at most 72 bytes.
            int i = 0;
            byte c = 0;
            int j, k = 0;
            int l = 0;

            Lin.CopyTo(_Buf, 0);
            j = 0;
            i = 0;
            c = _Buf[i];

            while (i < cnt)
            {
                c = _Buf[i];
                for (k = i + 1; k < cnt; k++)
                {
                    if (c != _Buf[k])
                        break;
                    j++;
                }
                Lin[l++] = (byte)(j);
                Lin[l++] = (byte)c;
                i += j + 1;
                j = 0;
            }
            if (c == 0 && l > 2)
            {
                l--;
                l--;
            }

            return (l);
        }

        /// <summary>
        /// Recodes the pairs. A repeated run with r extra copies becomes 256 - r, that is -r as a
        /// signed byte, followed by the value. Consecutive single bytes are gathered into a literal
        /// block led by its count minus one. For example, the pairs (2, 05), (0, 07), (0, 09)
        /// become [FE, 05, 01, 07, 09].
        /// </summary>
        private int Encode_TIFF(byte[] Lin, int cnt)
        {
            int j, k, l, m;
            int i = 0;

            // first make run-length coding
            cnt = Encode_RunLength(Lin, cnt);
            Lin.CopyTo(_Buf, 0);

            j = 0;
            k = cnt;
            i = 0;
            k /= 2;
            while (j < k)
            {
                if (_Buf[j * 2] == 0)
                {
                    // Reserves the literal block's length byte, which is filled in once the run of
                    // single bytes ends.
                    l = i++; // position of number of bytes
                    for (m = j; m < k; m++)
                    {
                        if (_Buf[m * 2] != 0)
                            break;
                        Lin[i++] = _Buf[m * 2 + 1];
                    }
                    Lin[l] = (byte)(m - j - 1);
                    j = m;
                }
                else
                {
                    Lin[i++] = (byte)(256 - _Buf[j * 2]);
                    Lin[i++] = (byte)_Buf[j * 2 + 1];
                    j++;
                }
            }
            return (i);
        }
    }
}
