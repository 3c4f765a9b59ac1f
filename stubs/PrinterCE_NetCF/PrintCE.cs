// Stand-in for FieldSoftware PrinterCE (printing SDK for Windows CE: PrintCE, PrintInfo and its enums).
// The code names these types in Peldetix.Library.CE.Drivers, where the SDK's wrapper stood; so does this stand-in.
// The print engine is not rebuilt: text is measured with System.Drawing in the current unit, page calls only
// count pages, and nothing is sent to a printer or written to a PDF file.
using System;
using System.Drawing;

namespace Peldetix.Library.CE.Drivers
{
    public enum MeasureUnit
    {
        kInches = 0,
        kCentimeters = 1,
        kMillimeters = 2,
        kPoints = 3
    }

    /// <summary>Printer emulation numbers as stored in the settings (PDF is 9).</summary>
    public enum Emulation
    {
        HPPCL = 0,
        EscP2 = 1,
        EpsStylus = 2,
        PocketJetII = 3,
        PocketJet200 = 4,
        BJ300 = 5,
        BJ360 = 6,
        Amtech = 7,
        LX300 = 8,
        PDF = 9,
        BJ600 = 10,
        MtePrinter = 11,
        CanonIP90 = 12,
        Posprinter = 13
    }

    public enum Printer_Interface_Type
    {
        PDF = 9
    }

    public enum PrinterType
    {
        HP_LaserJet_6L = 0
    }

    public enum PrinterPaperTray
    {
        Upper = 1
    }

    /// <summary>Printer setup handed to SilentPrintSetup and read back by GetCurrentSetup.</summary>
    public class PrintInfo
    {
        public int port;
        public int printer;
        public int paper;
        public int color_mode;
        public bool draft_mode;
        public bool portrait;
    }

    public class PrintCE
    {
        private PrintInfo _setup = new PrintInfo();
        private bool _initialized;

        public MeasureUnit MeasureUnit { get; set; }
        public string OUTPUTFile { get; set; }
        public string PDFFile { get; set; }
        public int Language { get; set; }
        public string FontName { get; set; }
        public double FontSize { get; set; }
        public bool FontBold { get; set; }
        public bool FontItalic { get; set; }
        public bool FontUnderline { get; set; }
        public double LineWidth { get; set; }
        public double LeftMargin { get; set; }
        public double RightMargin { get; set; }
        public double TopMargin { get; set; }
        public double BottomMargin { get; set; }

        /// <summary>Number of pages started in the current document.</summary>
        public int PageNumber { get; private set; }

        public PrintCE()
        {
            FontName = "Arial";
            FontSize = 10;
            MeasureUnit = MeasureUnit.kInches;
        }

        public void Init(string key)
        {
            _initialized = true;
        }

        public void UnInit()
        {
            _initialized = false;
        }

        public void SilentPrintSetup(IntPtr hwnd, PrintInfo info)
        {
            _setup = info;
        }

        public void GetCurrentSetup(out PrintInfo info)
        {
            info = _setup;
        }

        public void StartDoc()
        {
            if (!_initialized)
                throw new InvalidOperationException("PrintCE not initialized");
            PageNumber = 0;
        }

        public void StartPage()
        {
            PageNumber++;
        }

        public void EndDoc()
        {
        }

        /// <summary>A4 in the current unit.</summary>
        public double PageWidth
        {
            get { return FromInches(8.27) - LeftMargin - RightMargin; }
        }

        public double PageHeight
        {
            get { return FromInches(11.69) - TopMargin - BottomMargin; }
        }

        public double GetTextWidth(string text)
        {
            return Measure(text).Width;
        }

        public double GetTextHeight(string text)
        {
            return Measure(text).Height;
        }

        public void GetPictureSize(string file, out double width, out double height)
        {
            using (Image img = Image.FromFile(file))
            {
                width = FromInches(img.Width / (double)img.HorizontalResolution);
                height = FromInches(img.Height / (double)img.VerticalResolution);
            }
        }

        public void DrawText(string text, double x, double y)
        {
        }

        /// <summary>h and v are the caller's horizontal and vertical alignment values.</summary>
        public void DrawAlignedText(string text, double x, double y, Enum h, Enum v)
        {
        }

        public void DrawLine(double x1, double y1, double x2, double y2)
        {
        }

        public void DrawPicture(Bitmap bmp, double x, double y, double width, double height, bool keepAspect)
        {
        }

        public void DrawPicture(string file, double x, double y, double width, double height, bool keepAspect)
        {
        }

        private SizeF Measure(string text)
        {
            FontStyle style = FontStyle.Regular;
            if (FontBold) style |= FontStyle.Bold;
            if (FontItalic) style |= FontStyle.Italic;
            if (FontUnderline) style |= FontStyle.Underline;
            using (Bitmap b = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(b))
            using (Font f = new Font(FontName ?? "Arial", (float)(FontSize > 0 ? FontSize : 10), style, GraphicsUnit.Point))
            {
                g.PageUnit = GraphicsUnit.Inch;
                SizeF s = g.MeasureString(text ?? string.Empty, f);
                return new SizeF((float)FromInches(s.Width), (float)FromInches(s.Height));
            }
        }

        private double FromInches(double inches)
        {
            switch (MeasureUnit)
            {
                case MeasureUnit.kCentimeters: return inches * 2.54;
                case MeasureUnit.kMillimeters: return inches * 25.4;
                case MeasureUnit.kPoints: return inches * 72.0;
                default: return inches;
            }
        }
    }
}
