using System;
using System.Drawing;
using System.Text;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CE.SerialPort;

namespace Peldetix.Library.CE.Drivers
{
    /// <summary>
    /// Massstab einer gedruckten Grafik.
    /// </summary>
    public enum BitmapScale
    {
        OneQuater,
        Half,
        Normal,
        Double,

        Bitmap_1x1 = Normal
    }

    /// <summary>
    /// Drehung einer gedruckten Grafik.
    /// </summary>
    public enum BitmapRotation
    {
        Deg0,
        Deg90,
        Deg180,
        Deg270,

        Rotate90c = Deg90,
        Rotate_r90 = Deg90
    }

    /// <summary>
    /// Schnittstelle der Drucker der Firmware (Thermodrucker am seriellen Port).
    /// </summary>
    public interface IPrinter
    {
        bool IsType();
        void InitPrinter();
        void Close();
        void Write(string Text);
        void WriteLine();
        void WriteLine(string Text);
        void WriteDirect(string Data);
        void WriteEmph(string Text);
        void WriteTitle(string Text);
        void WriteHorizontalLine();
        string GetVerticalLine();
        void PrintLineFeed();
        void PrintLogo();
        void WriteBitmap(Bitmap bmp);
    }

    /// <summary>
    /// Basis der seriellen Thermodrucker: schreibt Text und Steuersequenzen (ESC ...) an den
    /// Druckerport (Config.ComPortPrinter, 19200 Baud, 8N1, XOn/XOff), druckt Tabellen mit festen
    /// Spaltenbreiten und Grafiken über PrinterGraphicSupport.
    /// </summary>
    public class Printer : IPrinter
    {
        /// <summary>Zeichen je Zeile des Thermodruckers.</summary>
        public const int LineWidth = 32;

        protected Config _cfg;
        public SerialPort.WR.SerialPort _portPrinter;
        protected bool _PortOpen;

        public Printer(Config config)
            : this(config, new SerialPortNativeProvider())
        {
        }

        public Printer(Config config, ISerialPortProvider provider)
        {
            _cfg = config;
            _portPrinter = new SerialPort.WR.SerialPort(provider);
            OpenPort();
        }

        private void OpenPort()
        {
            try
            {
                int com = _cfg == null ? 0 : _cfg.ComPortPrinter;
                if (com <= 0)
                    return;
                _portPrinter.BaudRate = 19200;
                _portPrinter.DataBits = 8;
                _portPrinter.Parity = System.IO.Ports.Parity.None;
                _portPrinter.StopBits = System.IO.Ports.StopBits.One;
                _portPrinter.Handshake = System.IO.Ports.Handshake.XOnXOff;
                _PortOpen = _portPrinter.Open(com);
            }
            catch (Exception)
            {
                _PortOpen = false;
            }
        }

        #region Tabellen
        /// <summary>
        /// Eine Spalte: Überschrift, Breite in Zeichen und Ausrichtung.
        /// </summary>
        public class PrintTableColumn
        {
            public string text;
            public int width;
            public TextHorAlign align;

            public PrintTableColumn(string text, int width, TextHorAlign align)
            {
                this.text = text;
                this.width = width;
                this.align = align;
            }

            /// <summary>
            /// Spalte der Breite width ohne Überschrift, linksbündig (z. B. Abstand oder Einzug).
            /// </summary>
            public PrintTableColumn(int width)
                : this(string.Empty, width, TextHorAlign.hLeft)
            {
            }

            /// <summary>Text auf die Spaltenbreite gebracht.</summary>
            public string Format(string s)
            {
                s = s ?? string.Empty;
                if (s.Length >= width)
                    return s.Substring(0, width);
                switch (align)
                {
                    case TextHorAlign.hRight:
                        return s.PadLeft(width);
                    case TextHorAlign.hCenter:
                        return s.PadLeft((width + s.Length) / 2).PadRight(width);
                    default:
                        return s.PadRight(width);
                }
            }
        }

        /// <summary>
        /// Eine Tabelle aus Spalten; Font ist die Steuersequenz vor jeder Zeile.
        /// </summary>
        public class PrintTable
        {
            public PrintTableColumn[] Columns;
            public string Font = string.Empty;

            public PrintTable(PrintTableColumn[] columns)
            {
                Columns = columns;
            }

            /// <summary>Eine Zeile; überzählige Werte werden ohne Spalte angehängt (z. B. Steuersequenzen).</summary>
            public string FormatRow(string[] cells)
            {
                StringBuilder sb = new StringBuilder(Font);
                for (int i = 0; i < Columns.Length; i++)
                    sb.Append(Columns[i].Format(i < cells.Length ? cells[i] : string.Empty));
                for (int i = Columns.Length; i < cells.Length; i++)
                    sb.Append(cells[i]);
                return sb.ToString();
            }

            public string FormatHeader()
            {
                string[] h = new string[Columns.Length];
                for (int i = 0; i < Columns.Length; i++) h[i] = Columns[i].text;
                return FormatRow(h);
            }
        }

        public void WriteTableHeader(PrintTable table)
        {
            WriteLine(table.FormatHeader());
        }

        public void WriteTableRow(PrintTable table, params string[] cells)
        {
            WriteLine(table.FormatRow(cells));
        }
        #endregion

        #region Schreiben
        /// <summary>True, wenn dies ein Drucker dieser Art am Port ist (Port geöffnet).</summary>
        public virtual bool IsType()
        {
            return _PortOpen;
        }

        /// <summary>Drucker zurücksetzen (ESC @).</summary>
        public virtual void InitPrinter()
        {
            WriteDirect("\u001B@");
        }

        public virtual void Close()
        {
            try { _portPrinter.Close(); }
            catch (Exception) { }
            _PortOpen = false;
        }

        /// <summary>Rohdaten an den Drucker; ohne offenen Port geht nichts hinaus.</summary>
        public virtual void WriteDirect(string Data)
        {
            if (!_PortOpen || string.IsNullOrEmpty(Data))
                return;
            try { _portPrinter.Write(Data); }
            catch (Exception) { _PortOpen = false; }
        }

        public virtual void Write(string Text)
        {
            WriteDirect(Text);
        }

        public virtual void WriteLine()
        {
            WriteDirect("\r\n");
        }

        public virtual void WriteLine(string Text)
        {
            Write(Text);
            WriteLine();
        }

        /// <summary>
        /// Zeile "Bezeichnung Wert", z. B. WriteLine("S/N: ", serial).
        /// </summary>
        public virtual void WriteLine(string Label, string Value)
        {
            WriteLine((Label ?? string.Empty) + (Value ?? string.Empty));
        }

        /// <summary>Hervorgehobener Text (ESC E1 ... ESC E0).</summary>
        public virtual void WriteEmph(string Text)
        {
            WriteDirect("\u001BE1");
            Write(Text);
            WriteDirect("\u001BE0");
        }

        /// <summary>Überschrift: hervorgehoben, eigene Zeile.</summary>
        public virtual void WriteTitle(string Text)
        {
            WriteEmph(Text);
            WriteLine();
        }

        public virtual void WriteHorizontalLine()
        {
            WriteLine(new string('-', LineWidth));
        }

        public virtual string GetVerticalLine()
        {
            return "|";
        }

        /// <summary>Papier um fünf Zeilen vorschieben.</summary>
        public virtual void PrintLineFeed()
        {
            for (int i = 0; i < 5; i++)
                WriteLine();
        }

        /// <summary>Gerätename als Kopfzeile.</summary>
        public virtual void PrintLogo()
        {
            PrintLogoDeviceName(string.Empty);
        }

        /// <summary>Logo als Rohdaten (Grafikbefehl des Druckers).</summary>
        public virtual void PrintLogo(byte[] Logo)
        {
            if (Logo == null)
                return;
            StringBuilder sb = new StringBuilder(Logo.Length);
            foreach (byte b in Logo) sb.Append((char)b);
            WriteDirect(sb.ToString());
            WriteLine();
        }

        /// <summary>Gerätename gross und zentriert.</summary>
        public virtual void PrintLogoDeviceName(string DeviceName)
        {
            WriteDirect("\u001BW1");
            WriteLine((DeviceName ?? string.Empty).PadLeft((LineWidth / 2 + (DeviceName ?? string.Empty).Length) / 2));
            WriteDirect("\u001BW0");
        }

        public virtual void WriteBitmap(Bitmap bmp)
        {
            WriteBitmap(bmp, BitmapScale.Normal, BitmapRotation.Deg0);
        }

        /// <summary>Grafik über PrinterGraphicSupport in Druckerdaten gewandelt.</summary>
        public virtual void WriteBitmap(Bitmap bmp, BitmapScale scale, BitmapRotation rotation)
        {
            if (bmp == null)
                return;
            PrinterGraphicSupport pgs = new PrinterGraphicSupport(PrinterGraphicSupport.eCoding.RunLength);
            pgs.Rot = rotation == BitmapRotation.Deg90 ? PrinterGraphicSupport.eRot.Rot_90 :
                      rotation == BitmapRotation.Deg180 ? PrinterGraphicSupport.eRot.Rot_180 :
                      rotation == BitmapRotation.Deg270 ? PrinterGraphicSupport.eRot.Rot_270 : PrinterGraphicSupport.eRot.Rot_0;
            pgs.Scale = scale == BitmapScale.Double ? 2 : 1;
            WriteDirect(pgs.ConvertBitmap(bmp));
        }
        #endregion
    }

    /// <summary>
    /// Martel-Thermodrucker am Druckerport (Standarddrucker der Firmware).
    /// </summary>
    public class PrinterMartel : Printer
    {
        public PrinterMartel(Config config)
            : base(config)
        {
        }
    }
}
