/*
 * Holds the printer's command constants and opens the printer's serial link when it is
 * constructed, taking the COM number from the shared Config. If no port is configured, the open
 * fails or an exception is raised, _PortOpen stays false and the Write, WriteLine and WriteBitmap
 * methods send nothing. Text is mapped by ConvertCharSet and then sent through WriteDirect.
 * Bitmaps are turned into a command string by PrinterGraphicSupport and wrapped in X-offset
 * commands. Callers can also build sequences from the constants and send them raw through
 * WriteDirect.
 */
using System;
using System.Drawing;

using Peldetix.Library.CE.SerialPort;
using Peldetix.Firmware.WR50;

namespace Peldetix.Firmware.WR50.Drivers.Base {

    public class Printer {

        #region Enums

        /// <summary>
        /// Enumeration for size of print bitmap.
        /// </summary>
        public enum BitmapScale { None = 0, Scale1 = 1, Scale2 = 2, Scale3 = 3 };

        /// <summary>
        /// Enumeration for rotation of print bitmap.
        /// </summary>
        public enum BitmapRotation { Rotation0 = 0, Rotation90 = 1, Rotation180 = 2, Rotation270 = 3 };


        #endregion

        #region Members

        /// <summary>
        /// Every command constant except GPT_FormFeed starts with ESC. Constants whose names end in
        /// argument letters (nh_nl, ph_pl, _n, _d, x8, n_xxxx) hold only the command prefix, so
        /// callers must append the argument bytes themselves.
        /// </summary>
        public const string ESC = "\u001B";
        public const string GPT_Reset = ESC + "\u0040";
        public const string GPT_ClearData = ESC + "\u0041";
        public const string GPT_SerInterface_b_m = ESC + "\u005D";
        public const string GPT_LED_Controll_On = ESC + "\u0079\u0030";
        public const string GPT_LED_Controll_Blink = ESC + "\u0079\u0031";
        public const string GPT_LED_Controll_Off = ESC + "\u0079\u0032";
        public const string GPT_Sync_X = ESC + "\u0056";

        public const string GPT_DruckDynamik_default = ESC + "\u005B\u0040\u0018";
        public const string GPT_DruckDynamik_gleichmassig = ESC + "\u005B\u0020\u0004";
        public const string GPT_DruckDynamik_MaxDynamik = ESC + "\u005B\u0020\u0030";

        public const string GPT_TextMode = ESC + "\u0044\u0030";
        public const string GPT_DatenMode = ESC + "\u0044\u0031";

        public const string GPT_PrintDensity_10 = ESC + "\u0059\u000A";
        public const string GPT_PrintDensity_30 = ESC + "\u0059\u001E";
        public const string GPT_PrintDensity_50 = ESC + "\u0059\u0032";
        public const string GPT_PrintDensity_80 = ESC + "\u0059\u0050";
        public const string GPT_PrintDensity_90 = ESC + "\u0059\u005A";
        public const string GPT_PrintDensity_100 = ESC + "\u0059\u0064";
        /// <summary>
        /// Unlike the fixed density constants above, which carry one value byte after the command
        /// letter, this one has no value byte, so exactly one must follow it.
        /// </summary>
        public const string GPT_PrintDensity_d = ESC + "\u0059";

        public const string GPT_PaperFeed_forward_nh_nl = ESC + "\u0046";
        public const string GPT_PaperFeed_forward_8 = ESC + "\u0046\u0000\u0008";
        public const string GPT_PaperFeed_forward_16 = ESC + "\u0046\u0000\u0010";
        public const string GPT_PaperFeed_forward_24 = ESC + "\u0046\u0000\u0018";

        public const string GPT_FormFeed = "\u000C";

        public const string GPT_PaperFeed_reverse_nh_nl = ESC + "\u005C";

        public const string GPT_PosHead_abs_ph_pl = ESC + "\u004E";
        public const string GPT_PosHead_rel_ph_pl = ESC + "\u0052";

        public const string GPT_FontSelect_n = ESC + "\u0050";

        public const string GPT_Font_16_24 = ESC + "\u0050\u0031";
        public const string GPT_Font_9_22 = ESC + "\u0050\u0032";
        public const string GPT_Font_7_16 = ESC + "\u0050\u0033";
        public const string GPT_Font_12_24 = ESC + "\u0050\u0034";

        public const string GPT_Font_High_Normal = ESC + "\u0048\u0030";
        public const string GPT_Font_High_Double = ESC + "\u0048\u0031";
        public const string GPT_Font_High_3x = ESC + "\u0048\u0032";
        public const string GPT_Font_High_4x = ESC + "\u0048\u0033";

        public const string GPT_Font_Width_Normal = ESC + "\u0057\u0030";
        public const string GPT_Font_Width_Double = ESC + "\u0057\u0031";

        public const string GPT_Black_on_White = ESC + "\u0049\u0030";
        public const string GPT_White_on_Black = ESC + "\u0049\u0031";

        public const string GPT_Underline_off = ESC + "\u004C\u0030";
        public const string GPT_Underline_on = ESC + "\u004C\u0031";

        public const string GPT_Print_Black = ESC + "\u004D\u0030";
        public const string GPT_Print_Grey = ESC + "\u004D\u0031";

        public const string GPT_Char_Spacing_default = ESC + "\u0053\u0030";
        public const string GPT_Char_Spacing_1 = ESC + "\u0053\u0031";
        public const string GPT_Char_Spacing_5 = ESC + "\u0053\u0035";
        public const string GPT_Char_Spacing_10 = ESC + "\u0053\u003A";
        public const string GPT_Char_Spacing_15 = ESC + "\u0053\u003F";

        public const string GPT_GrafikMode_Unenc = ESC + "m0";
        public const string GPT_GrafikMode_LenEnc = ESC + "m1";
        public const string GPT_GrafikMode_TIFF = ESC + "m2";
        public const string GPT_GrafikMode_DeltaRowEnc = ESC + "m3";

        /// <summary>
        /// Each of these is ESC "m4" plus one byte. Going by the names, that byte is the offset
        /// divided by 8 (0x0C for 96, 0x08 for 64px).
        /// </summary>
        public const string GPT_GrafikMode_XOffset_0 = ESC + "m4" + "\u0000";
        public const string GPT_GrafikMode_XOffset_8 = ESC + "m4" + "\u0001";
        public const string GPT_GrafikMode_XOffset_16 = ESC + "m4" + "\u0002";
        public const string GPT_GrafikMode_XOffset_96 = ESC + "m4" + "\u000C";
        public const string GPT_GrafikMode_XOffset_192 = ESC + "m4" + "\u0018";
        public const string GPT_GrafikMode_XOffset_288 = ESC + "m4" + "\u0024";
        public const string GPT_GrafikMode_XOffset_x8 = ESC + "m4";
        public const string GPT_GrafikMode_XOffset_64px = ESC + "m4" + "\u0008";
        public const string GPT_GrafikMode_XOffset_0px = ESC + "m4" + "\u0000";

        /// <summary>
        /// These are the same two bytes (0x1B, 0x67) that ConvertBitmap writes before every row. A
        /// length byte follows them, then that many data bytes.
        /// </summary>
        public const string GPT_GrafikDaten_n_xxxx = ESC + "\u0067";
        public const string GPT_GrafikDaten_48_xxxx = ESC + "\u0067\u0033";

        #endregion

        #region Constructor

        /// <summary>
        /// The port is opened here and failures are swallowed, so a constructed Printer may be
        /// unable to print; IsPortOpen tells which.
        /// </summary>
        public Printer() {
            InitializeSerialPort();
        }

        /// <summary>
        /// Beim Printer ist es ein serieller Port. Es ist aber ein USB Port der als RS232 gemuxed wird.
        /// </summary>
        private void InitializeSerialPort() {
            try {
                System.IO.Ports.SerialPort portPrinter = new System.IO.Ports.SerialPort();
                Config cfg = Config.GetInstance();
                int iUART = cfg.ComPortPrinter;

                // A COM number of 0 means no printer is configured: the open is skipped and
                // _portPrinter stays null.
                _PortOpen = (iUART != 0);

                if (_PortOpen) {
                    // For example, ComPortPrinter 3 gives "COM3". The framework port object only
                    // carries the name here; it is handed to the mux provider and opened through
                    // the wrapper.
                    portPrinter.PortName = "COM" + iUART.ToString();
                    this._portPrinter = new SerialPort(
                       new Peldetix.Library.CE.SerialPort.SerialPortWRMUXProvider(
                         portPrinter
                       )
                    );

                    // Open reports failure with its return value rather than an exception, so the
                    // flag must be cleared here as well.
                    if (!this._portPrinter.Open()) {
                        _PortOpen = false;
                    }
                    // The 10-second timeout is set even when Open failed, but no write uses the
                    // port in that case because _PortOpen is false.
                    this._portPrinter.Timeout = 10 * 1000;
                }
            } catch (Exception) {
                // Any exception during setup leaves the printer marked closed instead of failing
                // the constructor.
                _PortOpen = false;
            }
        }

        #endregion

        #region Write

        /// <summary>
        /// Textzeichen werden zurückübersetzt danach wird in den Drucker geschrieben.
        /// </summary>
        public void Write(string Data) {
            // Data must not be null, since ConvertCharSet calls Replace on it.
            if (_PortOpen) {
                WriteDirect(ConvertCharSet(Data));
            }
        }

        /// <summary>
        /// Directer Schreibzugriff auf die Drucker Schnittstelle
        /// </summary>
        public void WriteDirect(string Data) {
            if (_PortOpen) {
                // No character mapping happens here, so escape sequences and binary graphics data
                // pass through unchanged.
                _portPrinter.Write(Data);
            }
        }

        public void Write(params object[] Parameter) {
            if (this._PortOpen) {
                string sData = string.Empty;
                // Null items are skipped and every item is followed by a space. For example,
                // Write(1, null, "A") sends "1 A " with a trailing space.
                foreach (object x in Parameter) {
                    if (x != null) {
                        sData += x.ToString() + " ";
                    }
                }
                WriteDirect(ConvertCharSet(sData));
            }
        }

        #endregion

        #region WriteLine

        public void WriteLine() {
            if (_PortOpen) {
                // Lines end with CR LF.
                WriteDirect("\r\n");
            }
        }

        public void WriteLine(string Data) {
            if (_PortOpen) {
                WriteDirect(ConvertCharSet(Data) + "\r\n");
            }
        }

        public void WriteLine(params object[] Parameter) {
            if (_PortOpen) {
                string sData = string.Empty;
                foreach (object x in Parameter) {
                    if (x != null) {
                        sData += x.ToString() + " ";
                    }
                }
                // WriteLine(string) runs ConvertCharSet a second time. That pass changes nothing,
                // because none of the replacement characters are among the ones being replaced.
                WriteLine(ConvertCharSet(sData));
            }
        }

        #endregion

        #region WriteBitmap

        public void WriteBitmap(Bitmap bmp) {
            // The default is Scale1 with no rotation, so every bitmap pixel becomes one printer
            // dot.
            WriteBitmap(bmp, BitmapScale.Scale1, BitmapRotation.Rotation0);
        }

        public void WriteBitmap(Bitmap bmp, BitmapScale scale, BitmapRotation rotation) {
            PrinterGraphicSupport pgs = new PrinterGraphicSupport();
            // PrinterGraphicSupport clamps Scale to 1..3, so BitmapScale.None (0) prints like
            // Scale1.
            pgs.Scale = (int)scale;

            // A rotation value outside the enum matches no case and leaves the default Rot_0.
            switch (rotation) {
                case BitmapRotation.Rotation0:
                    pgs.Rot = PrinterGraphicSupport.eRot.Rot_0;
                    break;
                case BitmapRotation.Rotation90:
                    pgs.Rot = PrinterGraphicSupport.eRot.Rot_90;
                    break;
                case BitmapRotation.Rotation180:
                    pgs.Rot = PrinterGraphicSupport.eRot.Rot_180;
                    break;
                case BitmapRotation.Rotation270:
                    pgs.Rot = PrinterGraphicSupport.eRot.Rot_270;
                    break;
            }
            // The data is shifted 64 px right by the leading offset command, and the trailing ESC
            // "m4" 0x00 sets the offset back to 0 for later output. The bitmap is converted even
            // when the port is closed; only the send is skipped.
            string sData = GPT_GrafikMode_XOffset_64px + pgs.ConvertBitmap(bmp) + ESC + "m4" + (char)0x00;
            WriteDirect(sData);
        }


        #endregion

        #region WriteByte

        /// <summary>
        /// Unlike the other writers, this does not check _PortOpen, and _portPrinter is null when
        /// no COM port is configured, so callers must check IsPortOpen first.
        /// </summary>
        protected void WriteByte(byte Data) {
            _portPrinter.Write(Data);
        }

        #endregion

        #region Port open?

        /// <summary>
        /// Returns true if there is a port to printer. Otherwise false.
        /// </summary>
        protected bool IsPortOpen() {
            return _PortOpen;
        }

        #endregion

        #region ClearBuffer

        /// <summary>
        /// Clears port buffer. 
        /// </summary>
        protected void ClearBuffer() {
            if (_PortOpen) {
                _portPrinter.ClearBuffers();
            }
        }

        #endregion

        #region Convert

        /// <summary>
        /// Konvertiert die Textzeichen so, dass mit der Engineersnotation wieder die richtigen Textzeichen erstellt werdorden (Griechisches Alphabet).
        /// </summary>
        private string ConvertCharSet(string Data) {

            // Each wanted glyph is swapped for the character the printer's set shows in its place,
            // for example "5 μA" becomes "5 æA". The order of the three replacements does not
            // matter, because no output character is also an input.
            Data = Data.Replace("μ", "æ");
            Data = Data.Replace("Ω", "ê");
            Data = Data.Replace("°", "ø");
            return Data;
        }


        #endregion

        #region Variables

        /// <summary>
        /// This is false when no port is configured, when Open failed or when setup threw.
        /// </summary>
        bool _PortOpen;
        /// <summary>
        /// This stays null when ComPortPrinter is 0.
        /// </summary>
        public SerialPort _portPrinter;

        #endregion

    }
}
