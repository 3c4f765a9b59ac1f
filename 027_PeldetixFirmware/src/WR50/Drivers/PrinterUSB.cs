/*
 * Prints test pages, diagnostic text, bitmaps and measurement reports to a USB printer on port
 * LPT1: through a Base.PrintCE engine, with one shared instance returned by getInstance. Each
 * public print method calls newPrint (create the engine, apply the setup, open the document and
 * first page), draws content while moving the vertical cursor y down, and then calls endPrint to
 * close the document and release the engine. addRow moves y forward and, when the next step would
 * pass the footer zone, prints the page number and footer logo and opens a new page. For a
 * measurement report, PrintMeasurementHeader stores temperature-correction flags that
 * PrintMeasurementDetail then reads to fill a DataTable, which PrintTable fits to the page width
 * by shrinking fonts. The printer name, the device ID and the per-printer settings are read from
 * the registry under \Printers\.
 */
namespace Peldetix.Firmware.WR50.Drivers
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Library.CE;
    using Library.CE.Forms;
    using WR50.Drivers.Base;
    using WR50.Migration; using Microsoft.WindowsCE.Forms;

    /// <summary>
    /// Defines all functions for printing via USB
    /// </summary>
    public class PrinterUSB
    {
        // The port for printing
        const string PortName = "LPT1:";

        /// <summary>
        /// Registry key under HKEY_LOCAL_MACHINE that holds the name and device ID of the selected
        /// printer; that printer's own settings are read from a subkey named after it (see
        /// PrinterSettings).
        /// </summary>
        const string REGISTRY_PRINTERS_KEY = "\\Printers\\";

        /// <summary>
        /// Value names read directly from the \Printers\ key.
        /// </summary>
        const string REGISTRY_PRINTERS_VALUE_ActualPrinterDeviceId = "ActualPrinterDeviceId";
        const string REGISTRY_PRINTERS_VALUE_ActualPrinter = "ActualPrinter";
        /// <summary>
        /// Value names read from the subkey of the selected printer.
        /// </summary>
        const string REGISTRY_CurrentPrinter_VALUE_Color = "Color";
        const string REGISTRY_CurrentPrinter_VALUE_DraftQuality = "Draft Quality";
        const string REGISTRY_CurrentPrinter_VALUE_HighQuality = "High Quality";
        const string REGISTRY_CurrentPrinter_VALUE_Driver = "Driver";

        /// <summary>
        /// The height of a the table header (title and header line)
        /// </summary>
        private const double TableHeaderHeight = 0.5;

        /// <summary>
        /// The height of a the table header line
        /// </summary>
        private const double TableHeaderLineHeight = 0.1;

        /// <summary>
        /// The height of a table value
        /// </summary>
        private const double TableValueHeight = 0.4;

        /// <summary>
        /// The height of a the table footer
        /// </summary>
        private const double FooterHeight = 0.8;

        /// <summary>
        /// Shared instance created on the first getInstance call and never replaced afterwards.
        /// </summary>
        private static PrinterUSB _this;

        /// <summary>
        /// Print engine of the current job; newPrint replaces it through Init, and endPrint
        /// uninitialises it.
        /// </summary>
        Base.PrintCE print1;
        /// <summary>
        /// Vertical drawing position in centimetres (newPrint sets MeasureUnit to centimetres),
        /// measured from the top of the page; it is reset to 0 whenever a new page is opened.
        /// </summary>
        double y;
        /// <summary>
        /// Total page count shown in the "Page x of y" footer; newPrint sets it to 1 and
        /// PrintMeasurementDetail replaces it with an estimate.
        /// </summary>
        private int NrOfPages; 
        /// <summary>
        /// Number printed in the next footer; PrintFeedNumeration increments it after each footer
        /// it draws.
        /// </summary>
        private int PageCount;
        /// <summary>
        /// Temperature-correction flags taken from the current header row in PrintMeasurementHeader
        /// and read by PrintMeasurementDetail, so the header must be printed before the detail
        /// table.
        /// </summary>
        private bool _TempCorrected;
        private bool _TempCorrT1;
        private bool _TempCorrT2;
        private bool _TempCorrT3;
        private bool _TempCorrTE;
        /// <summary>
        /// Universal channel count copied from the config at construction; it decides how many of
        /// the R1 to R3 column pairs receive values (1 to 3).
        /// </summary>
        private byte _UChannels;
        Config _config;

        /// <summary>
        /// Returns true if printer is available
        /// </summary>
        public static bool IsAvailable
        {
            get
            {
                try
                {
                    // Any exception from the port check is reported as "not available" instead of
                    // being passed on.
                    return CEPorts.PortIsValid(PortName);
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns the device id of the USB printer
        /// </summary>
        public string DeviceIdBuffer
        {
            get
            {
                try
                {
                    // Any failure while opening the key or reading the value gives an empty
                    // string.
                    int hKey = Registry.OpenKey(Registry.RootKey.LocalMachine, REGISTRY_PRINTERS_KEY);
                    return Registry.QueryValueString(hKey, REGISTRY_PRINTERS_VALUE_ActualPrinterDeviceId);
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns the actual used printer name
        /// </summary>
        public static string PrinterName
        {
            get
            {
                try
                {
                    // Static, so it can be read without an instance; PrinterSettings and the logo
                    // selection read it again on every access.
                    int hKey = Registry.OpenKey(Registry.RootKey.LocalMachine, REGISTRY_PRINTERS_KEY);
                    return Registry.QueryValueString(hKey, REGISTRY_PRINTERS_VALUE_ActualPrinter);
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns the actual used printer definitions
        /// </summary>
        public Printer PrinterSettings
        {
            get
            {
                try
                {
                    Printer P;
                    // Opens the subkey named after the currently selected printer; if anything
                    // throws, the catch returns a default struct whose string fields are null, and
                    // a null Color then fails the "Monochrome" comparisons, so colour logos and
                    // colour mode are chosen.
                    int hKeyPrinter = Registry.OpenKey(Registry.RootKey.LocalMachine, REGISTRY_PRINTERS_KEY + @"\" + PrinterName);

                    // Languages come from the CMD: part of the device ID, not from the printer
                    // subkey.
                    P.CMDLanguages = PrinterCMDLanguagesArray;
                    P.Color = Registry.QueryValueString(hKeyPrinter, REGISTRY_CurrentPrinter_VALUE_Color);
                    P.DraftQuality = Registry.QueryValueString(hKeyPrinter, REGISTRY_CurrentPrinter_VALUE_DraftQuality);
                    P.HighQuality = Registry.QueryValueString(hKeyPrinter, REGISTRY_CurrentPrinter_VALUE_HighQuality);
                    P.Driver = Registry.QueryValueString(hKeyPrinter, REGISTRY_CurrentPrinter_VALUE_Driver);

                    return P;
                }
                catch
                {
                    return new Printer();
                }
            }
        }

        #region Printing Functions
        public void PrintTestPage()
        {
            // When the port check fails, nothing is printed and no job is opened.
            if (IsAvailable)
            {
                try
                {
                    this.newPrint();
                    this.PrintPeldetixHeader();
                    this.PrintLine(14, true, "Test Page");
                    this.PrintLine(14, true, "USB Printer");
                    this.PrintLine(14, false, "Name: " + PrinterName);
                    this.PrintLine(14, false, "Languages: " + PrinterCMDLanguagesString);
                    this.PrintLine(14, false, "ColorSupport: " + PrinterSettings.Color);
                    this.PrintLine(14, true, "WR50");
                    // The version line fills the about-text format resource with the software
                    // version, the device serial number and the configured type name.
                    string version = string.Format(MainRes.Setup_AboutText, Setup.GetInstance().GetCurrentVersion(), DeviceControl.GetInstance().SerialNumber, Config.GetInstance().TypeNameChannels);
                    this.PrintLine(14, false, version);
                    this.PrintFeed();
                }
                catch
                {
                }
                // Called outside the try block, so the document is closed even when a drawing step
                // throws.
                this.endPrint();
            }
        }

        /// <summary>
        /// Prints a measurement header, the option text, a blank line and the bitmap at the left
        /// edge at the current y; y is not advanced for the bitmap, and the footer logo follows.
        /// </summary>
        public void PrintHRT(Bitmap bmp, string opt, string CurrentDBF)
        {
            try
            {
                newPrint();
                PrintMeasurementHeader(CurrentDBF);
                PrintLine(12, false, opt);
                PrintLine();
                print1.DrawPicture(bmp, 0, y, 8, 0, true);
                this.PrintFeed();
            }
            catch
            {
            }
            this.endPrint();
        }

        public void PrintDiagnostics(string txtInfo)
        {
            try
            {
                this.newPrint();
                this.PrintPeldetixHeader();
                PrintLine();
                PrintLine("", 10, true, MainRes.Debug_PrintDiagnosticsTitle);
                PrintLine("", 10, true, DateTime.Now.ToString());
                PrintLine();

                //Clears all "/n" and splits them into lines
                String trimmedText = txtInfo.Replace("\n", String.Empty);
                // Removing "\n" first and then splitting on '\r' turns both CRLF and bare CR
                // endings into line breaks, e.g. "a\r\nb" becomes "a\rb" and then {"a", "b"}; text
                // that uses only "\n" between lines is joined into one line.
                string[] lines = trimmedText.Split(new Char[] { '\r' });

                //Printing each line
                foreach (string line in lines)
                    PrintLineReg("Courir", 10, false, line);
                this.PrintFeed();
            }
            catch
            {
            }
            this.endPrint();
        }

        /// <summary>
        /// Prints every measurement listed in the Header table into one print job, one report per
        /// header row, with a status form that offers abort.
        /// </summary>
        public void PrintMeasurementAll()
        {
            // With no header rows, an error message box is shown instead and no print job is
            // opened.
            if (Result._dataSet.Tables["Header"].Rows.Count > 0)
            {
                int i = 0;
                StatusForm frmStatus = null;

                try
                {
                    int count = Result._dataSet.Tables["Header"].Rows.Count;
                    frmStatus = new StatusForm();
                    frmStatus.Show(MainRes2.Results_Status_Printing_Title, "", true);
                    this.newPrint();
                    i++;

                    bool firstPrint = true;
                    foreach (DataRow row in Result._dataSet.Tables["Header"].Rows)
                    {
                        frmStatus.Update(string.Format(MainRes2.Results_Status_Printing_Msg, i, count));

                        // The first report uses the page that newPrint already opened; each later
                        // report opens its own page.
                        if (!firstPrint)
                            print1.StartPage();
                        // Resetting y and PageCount makes page numbering start at 1 for each
                        // report; PrintMeasurementDetail recomputes NrOfPages for that report.
                        y = 0;
                        PageCount = 1;

                        string dbf = Convert.ToString(row["DBF"]);
                        // Loads the detail rows of this measurement into the Detail table, because
                        // PrintMeasurementDetail selects its rows from that table by DBF.
                        Result.LoadDetails(dbf, Result._dataSet.Tables["Detail"]);
                        this.PrintOneMeasurement(dbf);

                        firstPrint = false;
                        // Abort is checked only after a report has been printed in full, so the
                        // report in progress always finishes.
                        if (frmStatus.Status == StatusForm.DialogStatus.Abort)
                            break;
                    }
                }
                catch
                {
                }
                // The status form is closed even when printing threw, since the exception was
                // swallowed above.
                if (frmStatus != null)
                    frmStatus.Close();
                this.endPrint();
            }
            else
                MessageBox1.Show(MainRes.Result_NoDataAvailable, MainRes.Result_PrintError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Prints a single report for the given DBF; an exception thrown while printing (for
        /// example when no header row matches strDBF) is swallowed, and endPrint still runs.
        /// </summary>
        public void PrintMeasurement(string strDBF)
        {
            if (Result._dataSet.Tables["Header"].Rows.Count > 0)
            {
                try
                {
                    this.newPrint();
                    this.PrintOneMeasurement(strDBF);
                }
                catch
                {
                }
                this.endPrint();
            }
            else
                MessageBox1.Show(MainRes.Result_NoDataAvailable, MainRes.Result_PrintError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }
        #endregion
        /// <summary>
        /// Setup record reused for every job; newPrint overwrites its fields and then reads back
        /// what the engine accepted.
        /// </summary>
        Base.PrintInfo prn_info = new Base.PrintInfo();

        /// <summary>
        /// Private constructor that caches the config and its universal channel count once for the
        /// instance's lifetime.
        /// </summary>
        private PrinterUSB()
        {
            _config = Config.GetInstance();
            _UChannels = _config.UChannels;
        }
        ~PrinterUSB()
        {
            // Exceptions are ignored, which covers the case where print1 was never created.
            try
            {
                print1.UnInit();
            }
            catch
            {
            }
        }

        public static PrinterUSB getInstance()
        {
            // Created lazily on the first call; later calls return the same object.
            if (_this == null)
                _this = new PrinterUSB();
            return _this;
        }

        /// <summary>
        /// Moves y down by ychange when y + ychange still fits above PageHeight - FooterHeight;
        /// otherwise it prints the footer, opens a new page and sets y to 0 without applying
        /// ychange. With a page height of 25 cm and the 0.8 cm footer, y = 24.0 and ychange = 0.5
        /// give 24.5 &gt; 24.2, so a new page starts; the line already drawn at 24.0 remains on the
        /// old page.
        /// </summary>
        private void addRow(double ychange)
        {
            if (y + ychange <= print1.PageHeight - FooterHeight)
                y += ychange;
            else
            {
                this.PrintFeedNumeration();
                this.PrintFeed();
                y = 0;
                print1.StartPage();
            }
        }

        private void addRow(string str)
        {
            // The height is measured with whatever font is currently set on print1, so the font
            // must be set before this call.
            addRow(print1.GetTextHeight(str));
        }

        private void PrintLine()
        {
            // Adds an empty line whose height is that of the sample text in the current font.
            addRow("test");
        }

        private void PrintLine(string str)
        {
            // Draws in 10 pt Arial, not bold.
            PrintLine(10, false, str);
        }

        private void PrintLine(double FontSize, bool FontBold, string str)
        {
            // The font is set on every call because print1 keeps its font settings between draws.
            print1.FontName = "Arial";
            print1.FontSize = FontSize;
            print1.FontBold = FontBold;
            print1.DrawText(str, 0, y);
            addRow(str);
        }

        private void PrintLine(string FontName, double FontSize, bool FontBold, string str)
        {
            // Callers pass "" as the font name here; the engine is given that value unchanged.
            print1.FontName = FontName;
            print1.FontSize = FontSize;
            print1.FontBold = FontBold;
            print1.DrawText(str, 0, y);
            addRow(str);
        }

        /// <summary>
        /// Any call whose arguments match none of the typed overloads, such as two strings or a
        /// string and a DataRow value, resolves to this one. Each non-null item is drawn on the
        /// same line using the current font, and the next x is the previous x plus (length + 1)
        /// widths of "_". For example, "Date       " (11 characters) moves the next item 12
        /// underscore widths to the right. Null items are skipped without moving x.
        /// </summary>
        private void PrintLine(params object[] Parameter)
        {
            double xpos = 0;
            foreach (object o in Parameter)
            {
                if (o != null)
                {
                    print1.DrawText(o.ToString(), xpos, y);
                    xpos = xpos + (o.ToString().Length + 1) * print1.GetTextWidth("_");
                }
            }
            addRow("T");
        }

        /// <summary>
        /// Draws the text one character at a time with a fixed step equal to the width of "W" in
        /// the chosen font, so characters line up in columns like a fixed-pitch font; for example,
        /// "ab" puts 'a' at 0 and 'b' at one W width.
        /// </summary>
        private void PrintLineReg(string FontName, double FontSize, bool FontBold, string str)
        {
            print1.FontName = FontName;
            print1.FontSize = FontSize;
            print1.FontBold = FontBold;
            double xpos = 0;

            //Adding space between characters
            double space = print1.GetTextWidth("W");

            for (int i = 0; i < str.Length; i++)
            {
                print1.DrawText(str.Substring(i, 1), xpos, y);
                xpos += space;
            }
            addRow(str);
        }

        /// <summary>
        /// Measures every column, shrinks the header or value font until each visible column gets
        /// at least 0.25 cm of spare width, and then draws the header and rows, repeating the
        /// header on every new page.
        /// </summary>
        private void PrintTable(DataTable Table)
        {
            double xpos;
            double size_sum = 0;
            double spareSize = 0;
            double size;
            double spacesize;

            double cols;
            double resize;
            double sizeVariance;
            FontDefinition colHeadFont;
            colHeadFont.FontName = "Arial";
            colHeadFont.FontSize = 12;
            colHeadFont.FontBold = true;

            FontDefinition colValueFont;
            colValueFont.FontName = "Arial";
            colValueFont.FontSize = 10;
            colValueFont.FontBold = false;


            double[] size_array = new double[Table.Columns.Count];
            cols = 0;
            resize = 0;
            spareSize = 0;
            sizeVariance = 0;

            // Each pass measures column widths and computes spareSize = (PageWidth - size_sum) /
            // cols. For example, a 19 cm width with 17.5 cm of text in 5 columns gives 0.3 and
            // stops, while 18.5 cm gives 0.1 and causes another pass with a smaller font.
            while ((spareSize < 0.25))   // in cm
            {
                // Skipped on the first pass, when nothing has been measured yet; afterwards at
                // least one of them is non-zero, so some font always shrinks.
                if ((sizeVariance != 0) || (resize != 0))      // else endless loop
                {
                    // When the width added by headers that are wider than their values
                    // (sizeVariance) is at least the remaining width (resize), the header font
                    // shrinks by 0.5 pt; otherwise the value font shrinks by 0.5 pt.
                    if (sizeVariance >= resize)
                        colHeadFont.FontSize = colHeadFont.FontSize - 0.5;
                    else
                        colValueFont.FontSize = colValueFont.FontSize - 0.5;
                }

                sizeVariance = 0;
                size_sum = 0;
                cols = 0;

                // A column's width is the widest of its value texts in the value font, or its
                // header in the header font when that is wider.
                for (int i = 0; i < Table.Columns.Count; i++)
                {
                    size = 0;
                    foreach (DataRow row in Table.Rows)
                    {
                        // Text in einer Spalte
                        print1.FontName = colValueFont.FontName;
                        print1.FontSize = colValueFont.FontSize;
                        print1.FontBold = colValueFont.FontBold;
                        spacesize = print1.GetTextWidth(row[i].ToString());

                        if (size < spacesize)
                            size = spacesize;
                    }

                    // Überschrift in Spalte
                    print1.FontName = colHeadFont.FontName;
                    print1.FontSize = colHeadFont.FontSize;
                    print1.FontBold = colHeadFont.FontBold;
                    spacesize = print1.GetTextWidth(Table.Columns[i].ColumnName);

                    // A column whose widest value measures zero is left out: it is not counted in
                    // cols, it keeps width 0, and both drawing loops skip it. This is how R
                    // columns that were never filled, such as unused channels, disappear.
                    if (size != 0)
                    {
                        if (size < spacesize)
                        {
                            size = spacesize;
                            sizeVariance = sizeVariance + spacesize;
                        }

                        cols = cols + 1;
                    }
                    size_array[i] = size;
                    size_sum = size_sum + size;
                }
                spareSize = (print1.PageWidth - size_sum) / cols;
                // Width contributed by columns whose values, not their headers, set the width; it
                // is compared with sizeVariance on the next pass.
                resize = size_sum - sizeVariance;
            }

            // Measured with the header font, since that was the last font set in the measuring
            // loop; it is used only for the page-break test below.
            double yIncrement = print1.GetTextHeight("T");
            
            #region write table
            for (int j = 0; j < Table.Rows.Count; j++)
            {
                xpos = 0;

                //write column header if
                //a) first time written 
                //b) next will be on next page
                if ((j == 0) || (y + yIncrement > print1.PageHeight - FooterHeight))
                {
                    // allow the page never to become empty
                    if (j != 0)
                    {
                        PrintFeedNumeration();
                        PrintFeed();
                        print1.StartPage();
                        y = 0;
                    }

                    for (int k = 0; k < Table.Columns.Count; k++)
                    {
                        if (size_array[k] > 0)
                        {
                            print1.FontName = colHeadFont.FontName;
                            print1.FontSize = colHeadFont.FontSize;
                            print1.FontBold = colHeadFont.FontBold;
                            print1.DrawAlignedText(Table.Columns[k].ColumnName, xpos, y, TextHorAlign.hLeft, TextVertAlign.vTop);
                            // Each visible column starts at the previous start plus that column's
                            // width plus the common spare width.
                            xpos += spareSize + size_array[k];
                        }
                    }

                    // increase the row counter
                    addRow(0.5);

                    // draw the header-line with the new y
                    print1.DrawLine(0, y, print1.PageWidth, y);
                    // Space below the header rule before the first value row.
                    addRow(TableHeaderLineHeight);
                }

                xpos = 0;
                // ItemArray has one entry per table column, so k matches the indexes of
                // size_array.
                for (int k = 0; k < Table.Rows[j].ItemArray.Length; k++)
                {
                    if (size_array[k] > 0)
                    {
                        print1.FontName = colValueFont.FontName;
                        print1.FontSize = colValueFont.FontSize;
                        print1.FontBold = colValueFont.FontBold;
                        print1.DrawAlignedText(Table.Rows[j].ItemArray.GetValue(k).ToString(), xpos, y, TextHorAlign.hLeft, TextVertAlign.vTop);
                        xpos += spareSize + size_array[k];
                    }
                }
                // Rows advance by a fixed 0.4 cm directly rather than through addRow, so page
                // breaks inside the table come only from the header test above.
                y += TableValueHeight;
            } 
            #endregion
        }

        private string getPeldetixLogoPath()
        {
            // Reads the registry on every call; only the exact value "Monochrome" selects the
            // monochrome image, and any other value, including an empty one, selects the colour
            // image.
            if (PrinterSettings.Color == "Monochrome")
                return @"FFSDISK\WR50_FIRMWARE\Resources\PeldetixLogoMo.jpg";
            else
                return @"FFSDISK\WR50_FIRMWARE\Resources\PeldetixLogoCo.jpg";
        }

        private string getPeldetixLogoTextPath()
        {
            if (PrinterSettings.Color == "Monochrome")
                return @"FFSDISK\WR50_FIRMWARE\Resources\PeldetixLogoTextMo.jpg";
            else
                return @"FFSDISK\WR50_FIRMWARE\Resources\PeldetixLogoTextCo.jpg";
        }

        /// <summary>
        /// Draws the logo-text image at the left edge with its bottom at the page height; y is not
        /// changed.
        /// </summary>
        private void PrintFeed()
        {
            string imgPath = this.getPeldetixLogoTextPath();
            double pictWidth;
            double pictHeight;
            print1.GetPictureSize(imgPath, out pictWidth, out pictHeight);
            print1.DrawPicture(imgPath, 0, print1.PageHeight - pictHeight , 0, 0, true);
        }

        private void PrintFeedNumeration()
        {
            print1.FontName = "Arial";
            print1.FontSize = 10;
            print1.FontBold = false;
            // The page text is centred horizontally and aligned at its bottom to the page height,
            // e.g. "Page 2 of 3"; PageCount then moves on for the next footer.
            print1.DrawAlignedText("Page " + PageCount + " " + "of" + " " + NrOfPages.ToString(), print1.PageWidth / 2, print1.PageHeight, TextHorAlign.hCenter, TextVertAlign.vBottom);
            this.PageCount++;
        }

        /// <summary>
        /// The header must come before the detail because it sets the temperature-correction flags
        /// the detail table depends on; the report ends with a page footer.
        /// </summary>
        private void PrintOneMeasurement(string strDBF)
        {
            this.PrintLine();
            this.PrintMeasurementHeader(strDBF);
            this.PrintMeasurementDetail(strDBF, -1);
            this.PrintFeedNumeration();
            this.PrintFeed();
        }

        /// <summary>
        /// An empty strDBF means the measurement currently held in Result._dataSetMeasurement;
        /// otherwise the first Header row with a matching DBF is used, with quotes doubled for the
        /// DataTable filter syntax (a'b becomes 'a''b'), and a DBF with no match makes dataRows[0]
        /// throw.
        /// </summary>
        private void PrintMeasurementHeader(string strDBF)
        {
            DataRow head;
            String strTempCorrect = String.Empty;

            if (strDBF.Length > 0)
            {
                DataRow[] dataRows = Result._dataSet.Tables["Header"].Select("DBF = '" + strDBF.Replace("'", "''") + "'");
                head = dataRows[0];
            }
            else
            {
                DataTable dtHeader = Result._dataSetMeasurement.Tables["Header"];
                head = dtHeader.Rows[0];
            }
    
            float range = Convert.ToSingle(head["Range"]);
            // A range equal to 10/1000 as a float prints as "10 mA"; any other value prints as the
            // number followed by " A".
            string strRange = ((range != 10.0f/1000.0f)? string.Format("{0} A", range) : "10 mA");
            
            this.PrintLine("", 12, true, "Test Report");
            // Sets the font that the following multi-argument PrintLine calls use, since they do
            // not set a font themselves.
            print1.FontBold = false;
            print1.FontSize = 10;

            this.PrintLine();
            this.PrintLine("Testobject:", "_____________________");
            this.PrintLine();
            this.PrintLine("Location:  ", "_____________________");
            this.PrintLine();
            this.PrintLine("Operator:  ", "_____________________");
            this.PrintLine();
            this.PrintLine("Remarks:   ", "_____________________");
            this.PrintLine();
            this.PrintLine("Date       ", string.Format("{0:d}", Convert.ToDateTime(head["DTM"])));
            this.PrintLine("Time       ", string.Format("{0:t}", Convert.ToDateTime(head["DTM"])));
            string device = head["SN"].ToString();
            // The Device line is printed only when the measurement's serial number equals this
            // device's; the configured channel count 1, 2 or 3 selects the model text, and any
            // other count prints the serial number as the device.
            if (head["SN"].ToString() == DeviceControl.GetInstance().SerialNumber)
            {
                byte universalChannels = _config.UChannels;
                switch (universalChannels)
                {
                    case 1:
                        device = "WR50-11";
                        break;
                    case 2:
                        device = "WR50-12";
                        break;
                    case 3:
                        device = "WR50-13";
                        break;
                }
                this.PrintLine("Device     ", device);
            }
            
            this.PrintLine("SN         ", head["SN"]);
            this.PrintLine("Range      ", strRange);
            
            // These flags stay set after the header is printed and are read by
            // PrintMeasurementDetail for the same report.
            _TempCorrected = false;
            _TempCorrTE = (bool)head["TCTExt"];
            _TempCorrT1 = (bool)head["TCT1"];
            _TempCorrT2 = (bool)head["TCT2"];
            _TempCorrT3 = (bool)head["TCT3"];

            if (_TempCorrTE)
                strTempCorrect = strTempCorrect + MainRes.Config_TempCorrTExt + " ";
            if (_TempCorrT1)
                strTempCorrect = strTempCorrect + MainRes.Config_TempCorrT1 + " ";
            if (_TempCorrT2)
                strTempCorrect = strTempCorrect + MainRes.Config_TempCorrT2 + " ";
            if (_TempCorrT3)
                strTempCorrect = strTempCorrect + MainRes.Config_TempCorrT3 + " ";

            _TempCorrected = (_TempCorrT1 || _TempCorrT2 || _TempCorrT3 || _TempCorrTE);

            this.PrintLine("Mode       ", head["Mode"]);
            if (_TempCorrected)
            {
                // The header columns are unboxed with (float) and (bool) casts, so the stored
                // values must have exactly those types or the cast throws.
                this.PrintLine("Tcor       ", MainRes.Result_HeaderColumnTCCoeff + ": " + prepareCoeffString((float)head["TCCoeff"]));
                this.PrintLine("           ", strTempCorrect + " enabled");
                this.PrintLine("           ", "reference Value: " + string.Format("{0:0.0}°C", (float)head["TCRef"]));
                if ((bool)head["TCTExt"]) this.PrintLine("           ", MainRes.Result_HeaderColumnTCTExt + ": " + string.Format("{0:0.0}°C", (float)head["TCTExtValue"]));
            }
            // The logo is drawn at the top right at y = 0, regardless of where the text cursor is.
            this.PrintPeldetixHeader();
            this.PrintLine();
        }

        private void PrintPeldetixHeader()
        {
            // draw logo and text to the left
            string imgPath = this.getPeldetixLogoPath();
            double pictWidth;
            double pictHeight;
            print1.GetPictureSize(imgPath, out pictWidth, out pictHeight);

            print1.DrawPicture(imgPath, print1.PageWidth - pictWidth, 0, 0, 0, true);
        }

        /// <summary>
        /// Adds a measurement with all details to the printer
        /// </summary>
        /// <param Name="strDBF">Name of XML file describing measurement</param>
        private void PrintMeasurementDetail(string strDBF, int nPosition)
        {
            #region variable definitions
            // Builds a ten-column string table (time, measured and corrected value for R1 to R3,
            // then T1 to T3) from the detail rows of one measurement and prints it with
            // PrintTable; nPosition -1 selects every row, and any other value selects only that
            // row index.
            string[] arrTable;
            string[,] arrMeasurement;
            DataTable Table = new DataTable();
            DataRow head;
            DataRow[] dataRows;
            if (strDBF.Length > 0)
            {
                dataRows = Result._dataSet.Tables["Header"].Select("DBF = '" + strDBF.Replace("'", "''") + "'");
                head = dataRows[0];
            }
            else
            {
                DataTable dtHeader = Result._dataSetMeasurement.Tables["Header"];
                head = dtHeader.Rows[0];
            }

            if (strDBF.Length > 0)
            {
                dataRows = Result._dataSet.Tables["Detail"].Select("DBF = '" + strDBF.Replace("'", "''") + "'");
            }
            else
            {
                // Without a DBF, every detail row of the current measurement is copied into an
                // array, so both sources are handled the same way below.
                dataRows = new DataRow[Result._dataSetMeasurement.Tables["Detail"].Rows.Count];
                Result._dataSetMeasurement.Tables["Detail"].Rows.CopyTo(dataRows, 0);
            }
            #endregion variable definitions

            if (dataRows.Length > 0)
            {
                // Only the length of this array is used, to size arrMeasurement.
                arrTable = new string[7];

                #region define table header
                //Define the headlines of the table
                Table.Columns.Add("Time", Type.GetType("System.String"));

                // Column order is fixed: index 0 is time, 1 and 2 are R1 measured and corrected, 3
                // and 4 are R2, 5 and 6 are R3, and 7 to 9 are T1 to T3; the NewRow index
                // assignments below depend on this order.
                Table.Columns.Add((string)head["R1Caption"] + "meas", Type.GetType("System.String"));
                Table.Columns.Add((string)head["R1Caption"] + "corr", Type.GetType("System.String"));

                Table.Columns.Add((string)head["R2Caption"] + "meas", Type.GetType("System.String"));
                Table.Columns.Add((string)head["R2Caption"] + "corr", Type.GetType("System.String"));

                Table.Columns.Add((string)head["R3Caption"] + "meas", Type.GetType("System.String"));
                Table.Columns.Add((string)head["R3Caption"] + "corr", Type.GetType("System.String"));

                Table.Columns.Add("T1[°C]", Type.GetType("System.String"));
                Table.Columns.Add("T2[°C]", Type.GetType("System.String"));
                Table.Columns.Add("T3[°C]", Type.GetType("System.String"));
                #endregion

                double measHeight = y + dataRows.Length * TableValueHeight;
                // Estimates the page count from the current y plus 0.4 cm per row, divided by the
                // page height minus the footer and header heights. For example, y = 8 with 50 rows
                // gives 28 cm; with a 25 cm page the usable height is 23.6 cm, and Ceiling(1.19) =
                // 2 pages.
                NrOfPages = (int)Math.Ceiling(measHeight / (print1.PageHeight - FooterHeight - TableHeaderHeight - TableHeaderLineHeight));
                arrMeasurement = new string[dataRows.Length, arrTable.GetLength(0)];

                for (int position = 0; position < dataRows.Length; position++)
                {
                    if ((nPosition == -1) || (position == nPosition))
                    {
                        DataRow Measurement = dataRows[position];

                        DataRow NewRow = Table.NewRow();

                        // The time is printed with a leading '+'.
                        string time = string.Format("+{0}", Measurement["Time"]);
                        arrMeasurement[position, 0] = time;
                        NewRow[0] = time;

                        string strT1 = string.Format("{0:0.0}", Measurement["T1"]);
                        string strT2 = string.Format("{0:0.0}", Measurement["T2"]);
                        string strT3 = string.Format("{0:0.0}", Measurement["T3"]);

                        bool calcRestricted = false;
                        // A temperature that formats as -100.0 is shown as "---.-"; when that
                        // sensor is also enabled for temperature correction, the corrected values
                        // of this row cannot be computed and are marked restricted.
                        if (strT1 == "-100.0") 
                        { 
                            strT1 = "---.-";
                            calcRestricted |= _TempCorrT1;
                        }
                        if (strT2 == "-100.0") 
                        { 
                            strT2 = "---.-";
                            calcRestricted |= _TempCorrT2;
                        }
                        if (strT3 == "-100.0") 
                        { 
                            strT3 = "---.-";
                            calcRestricted |= _TempCorrT3;
                        }

                        // The larger of the header range and the row current is passed to the
                        // formatter as the range.
                        float range = Math.Max((float)head["Range"], (float)Measurement["I"]);

                        // In a restricted row, the measured columns use the RxPreValue fields, and
                        // when correction is active the corrected columns show "NA".
                        if (calcRestricted)
                        {
                            // Darstellung anhand von der Anzal der Kanäle am Messgerät
                            if (_UChannels >= 1)
                                NewRow[1] = PrtResistorFormat((string)Measurement["R1"], (float)Measurement["I"], (float)Convert.ToDouble((string)Measurement["R1PreValue"]), range);
                            if (_UChannels >= 2)
                                NewRow[3] = PrtResistorFormat((string)Measurement["R2"], (float)Measurement["I"], (float)Convert.ToDouble((string)Measurement["R2PreValue"]), range);
                            if (_UChannels >= 3)
                                NewRow[5] = PrtResistorFormat((string)Measurement["R3"], (float)Measurement["I"], (float)Convert.ToDouble((string)Measurement["R3PreValue"]), range);

                            if (_TempCorrected)
                            {
                                if (_UChannels >= 1)
                                    NewRow[2] = "NA";

                                if (_UChannels >= 2)
                                    NewRow[4] = "NA";

                                if (_UChannels >= 3)
                                    NewRow[6] = "NA";
                            }

                        }
                        else
                        {
                            // Darstellung anhand von der Anzal der Kanäle am Messgerät
                            if (_UChannels >= 1)
                                NewRow[1] = PrtResistorFormat((string)Measurement["R1"], (float)Measurement["I"], (float)Convert.ToDouble((string)Measurement["R1PreValue"]), range);
                            if (_UChannels >= 2)
                                NewRow[3] = PrtResistorFormat((string)Measurement["R2"], (float)Measurement["I"], (float)Convert.ToDouble((string)Measurement["R2PreValue"]), range);
                            if (_UChannels >= 3)
                                NewRow[5] = PrtResistorFormat((string)Measurement["R3"], (float)Measurement["I"], (float)Convert.ToDouble((string)Measurement["R3PreValue"]), range);

                            // In a normal row, the corrected columns are formatted from the
                            // RxValue fields, but only when some temperature correction is active;
                            // otherwise they stay empty and PrintTable hides them.
                            if (_TempCorrected)
                            {
                                if (_UChannels >= 1)
                                    NewRow[2] = PrtResistorFormat((string)Measurement["R1"], (float)Measurement["I"], (float)Convert.ToDouble((string)Measurement["R1Value"]), range);
                                if (_UChannels >= 2)
                                    NewRow[4] = PrtResistorFormat((string)Measurement["R2"], (float)Measurement["I"], (float)Convert.ToDouble((string)Measurement["R2Value"]), range);
                                if (_UChannels >= 3)
                                    NewRow[6] = PrtResistorFormat((string)Measurement["R3"], (float)Measurement["I"], (float)Convert.ToDouble((string)Measurement["R3Value"]), range);
                            }
                        }

                        NewRow[7] = strT1;
                        NewRow[8] = strT2;
                        NewRow[9] = strT3;
                        Table.Rows.Add(NewRow);
                    }
                }
                this.PrintTable(Table);
            }
            else
                this.PrintLine(MainRes.Result_NoDetailsAvailable);
        }

        /// <summary>
        /// A raw value containing "--.-" prints as "--.-" without calling the formatter; any other
        /// value is formatted from current, resistance and range.
        /// </summary>
        private string PrtResistorFormat(string Ranz_, float Strom, float Resistor, float Range)
        {
            if (Ranz_.IndexOf("--.-") >= 0)
                return "--.-";

            return Format.FormatResult(Strom, Resistor, Range);
        }

        /// <summary>
        /// Formats the measurement data for printing
        /// </summary>
        /// <param name="s1">Value1</param>
        /// <param name="s2">Value2</param>
        /// <param name="s3">Value3</param>
        /// <returns>Formatted measurement data</returns>
        private string PrtMeasLineFormat(string s1, string s2, string s3)
        {
            string s;
            if (!_TempCorrected)
            {
                    if (s1.Length <= 12)
                        s = string.Format("{0} {1}{2}", s1.PadRight(12).Substring(0, 12), s2.PadRight(12).Substring(0, 11), string.Empty);
                    else
                        s = string.Format("{0} {1}{2}", s1.PadRight(20).Substring(0, 16), s2.PadRight(12).Substring(0, 11), string.Empty);
            }
            else
            {
                if (s1.Length <= 8)
                    s = string.Format("{0} {1} {2}", s1.PadRight(8).Substring(0, 8), s2.PadRight(12).Substring(0, 11), s3.PadRight(12).Substring(0, 11));
                else
                    s = string.Format("{0} {1} {2}", s1.PadRight(18).Substring(0, 12), s2.PadRight(12).Substring(0, 11), s3.PadRight(12).Substring(0, 10));
            }

            s = s1 + s2 + s3;

            return s;
        }


        /// <summary>
        /// Formats the measurement data for printing
        /// </summary>
        /// <param name="s2">Value2</param>
        /// <param name="s3">Value3</param>
        /// <returns>Formatted measurement data</returns>
        private string PrtMeasLineFormat(string s2, string s3)
        {
            string s2s3;
            s2s3 = s2 + s3;
            return s2s3;
        }

        /// <summary>
        /// Formats the temperature coefficient string for printing
        /// </summary>
        /// <param name="Coeff">Valus</param>
        /// <returns>Formatted string</returns>
        private static string prepareCoeffString(float Coeff)
        {
            // Both constants are exactly representable as floats, so the equality tests match
            // values stored exactly as 234.5 or 225; any other value prints with one decimal, e.g.
            // 250 gives "250.0°C".
            if (Coeff == 234.5F) 
                return MainRes.Config_TempCorrCu + " (234.5°C)";

            if (Coeff == 225F) 
                return MainRes.Config_TempCorrAl + " (225°C)";

            return Coeff.ToString("0.0") + "°C";
        }

        /// <summary>
        /// Initializes the printer to start new page
        /// </summary>
        /// <returns>True, if the printer init was o.k.</returns>
        private bool Init()
        {
            // Replaces the print engine with a new one and initialises it; on failure it shows the
            // exception message and returns false with print1 left null.
            print1 = null;
            y = 0;
            try
            {
                print1 = new Base.PrintCE();
                print1.Init("");
                
            }
            catch (Exception ex)
            {
                MessageBox1.Show(ex.Message, " Error");
                return false;
            }
            return true;
        }

        private void newPrint()
        {
            this.Init();
            this.y = 0;
            this.NrOfPages = 1;
            this.PageCount = 1;

            // Every coordinate and size in this class, including the table and footer constants,
            // is in centimetres.
            print1.MeasureUnit = Base.MeasureUnit.kCentimeters;
            try
            {
                print1.OUTPUTFile = PortName;

                #region Select the language for the printer
                // Only "en" and "fr" are mapped; every other configured language prints in
                // English.
                switch (_config.Language)
                {
                    case "en":
                        print1.Language = (int)PrintCELanguages.LangEnglish;
                        break;
                    case "fr":
                        print1.Language = (int)PrintCELanguages.LangFrench;
                        break;
                    default:
                        print1.Language = (int)PrintCELanguages.LangEnglish;
                        break;
                }
                #endregion

                this.prn_info.port = 9;

                // The printer emulation type comes from the config.
                this.prn_info.printer = _config.Printer_USB_Emulation;
              
                this.prn_info.draft_mode = false;


                // Monochrome printers get colour mode 0; every other Color value, including an
                // empty one, gets 1.
                if (this.PrinterSettings.Color == "Monochrome")
                    this.prn_info.color_mode = 0;
                else
                    this.prn_info.color_mode = 1;

            }
            catch
            {
            }

            // Every printer type currently maps to paper 0.
            switch (this.prn_info.printer)
            {
                // for external printers: use standard papers
                case 0:
                case 1:
                case 2:
                case 3:
                    this.prn_info.paper = 0;
                    break;

                // for internal printers: use internal paperdefinitions
                default:
                    this.prn_info.paper = 0;
                    break;
            }

            this.prn_info.portrait = true;

            // The setup is applied without a dialog and then read back, so prn_info holds the
            // values the engine actually uses.
            print1.SilentPrintSetup(IntPtr.Zero, prn_info);
            print1.GetCurrentSetup(out prn_info);

            print1.LeftMargin = 1;   // in cm
            print1.RightMargin = 1;  // in cm
            print1.TopMargin = 0.7;    // in cm
            print1.BottomMargin = 2.4;  // in cm

            // Opens the document and its first page so callers can draw at once;
            // PrintMeasurementAll and the page-break code open later pages themselves.
            print1.StartDoc();
            print1.StartPage();
        }

        private void endPrint()
        {
            // Errors while closing the document or uninitialising the engine are ignored.
            try
            {
                // Close the page
                print1.EndDoc();
                print1.UnInit();
            }
            catch
            {
            }
        }

        #region Printer Native Structures Definitions
        /// <summary>
        /// Defines all supported Printer languages
        /// </summary>
        private enum PrintCELanguages
        {
            /// <summary>
            /// Cast to int when assigned to print1.Language; newPrint uses only English and French.
            /// </summary>
            LangEnglish = 0,
            LangRussian = 1,
            LangFrench = 2,
            LangPortuguese = 3,
            LangItalian = 4,
            LangDutch = 5
        }
        #endregion

        /// <summary>
        /// Settings of the selected printer as returned by PrinterSettings; Color is compared
        /// against "Monochrome" to choose logos and colour mode.
        /// </summary>
        public struct Printer
        {
            public string[] CMDLanguages;
            public string Color;
            public string DraftQuality;
            public string HighQuality;
            public string Driver;
        }

        public string[] PrinterCMDLanguagesArray
        {
            get
            {
                // Splits the CMD list on commas; an empty list gives an array with one empty
                // string.
                return PrinterCMDLanguagesString.Split(new char[] { ',' });
            }
        }

        public string PrinterCMDLanguagesString
        {
            get
            {
                try
                {
                    // The device ID is split on ';', and the first item starting with "CMD:"
                    // returns the text after that prefix. For example, "MFG:X;CMD:PCL,PJL;MDL:Y"
                    // gives "PCL,PJL". A non-empty item shorter than four characters makes
                    // Substring throw, which returns an empty string.
                    string[] split = DeviceIdBuffer.Split(new char[] { ';' });
                    foreach (string items in split)
                        if (items != "" && items.Substring(0, 4) == "CMD:")
                            return items.Substring(4, items.Length - 4);

                    return "";
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Font settings kept together by PrintTable so the header and value fonts can be shrunk
        /// separately and reapplied before each measurement or draw.
        /// </summary>
        struct FontDefinition
        {
            public string FontName;
            public double FontSize;
            public bool FontBold;
        }
    }
}
