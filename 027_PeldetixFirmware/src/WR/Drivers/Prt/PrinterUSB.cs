/*
 * Builds USB printer reports on top of a library printer base class through one lazily created
 * instance. Each public report opens a print buffer with NewPrint and prints the profile header
 * block and the vector diagrams. It then adds measurement date and serial, result tables or
 * pictures, and closes with EndPrint in a finally block, so the buffer is ended even when an
 * exception is swallowed. Print_ProfilHeader sets the VD_Origin fields that PrintVectorDiagrams
 * reads, so the header must be printed before the diagrams. FormatTemp and PrtResistorFormat turn
 * result values into table cell text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.WR;
using Peldetix.DataAdapter.Diagramm;
using Peldetix.Firmware.WR.MeasurementData;
using Peldetix.Firmware.WR50;
using Peldetix.Firmware.TR.Res;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Drawing;
using Peldetix.Library.CE.Drivers;
using Peldetix.Library.TR.Devices;

using WRHeaderRow = Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow;
using Transformer = Peldetix.DataAdapter.Transformer;
using TrafoProfilStructure = Peldetix.DataAdapter.TrafoProfilStructure;
using MainRes = Peldetix.Firmware.TR.Res.MainRes;

namespace Peldetix.Firmware.WR.Drivers.Prt
{
    public class PrinterUSB : Peldetix.Library.CE.Drivers.PrinterUSB
    {
        private static PrinterUSB _this;
        private static object mutex = new object();

        private Peldetix.Library.TR.Devices.IDevice _dev = null;
        private Peldetix.Firmware.WR50.Config _cfg;

        /// <summary>
        /// Vertical gap added below the current print position when Print_ProfilHeader places the
        /// vector diagram origin.
        /// </summary>
        private const float VD_Sz = 1.5f;

        /// <summary>
        /// These origin defaults are overwritten by Print_ProfilHeader (X 10, dX 2, Y from PosY)
        /// before PrintVectorDiagrams uses them. Diagram n is drawn at X = 10 + 2·n, so the three
        /// slots sit at 10, 12 and 14.
        /// </summary>
        private float VD_Origin_X = 13;
        private float VD_Origin_dX = 2;
        private float VD_Origin_Y = 4;

        /// <summary>
        /// Column layout for the result table, built in PrintResultTable whenever it or TableDef0
        /// is null.
        /// </summary>
        TableStruct   TableDef1 = null;

        const float S1 = 0.6f;
        const float S0 = 0.6f;
        const float W0 = 0.08f;

        TableStruct   TableDef0 = null;


        /// <summary>
        /// The base class receives the shared config and board; the footer strings set here apply
        /// to every report.
        /// </summary>
        private PrinterUSB()
            : base(Peldetix.Firmware.WR50.Config.GetInstance, Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard)
        {
            _cfg = Peldetix.Firmware.WR50.Config.GetInstance;
            _dev = _cfg.TRDevice;

            FooterLineLeft = "Peldetix  " + _cfg.DeviceName;
            FooterLineCenter = Peldetix.Firmware.TR.Res.MainRes.PrtRep_FooterLineCenter;
            FooterLineRight = "{0}";
        }

        /// <summary>
        /// Same lazy singleton pattern as the router. PrtResistorFormat reads the instance through
        /// _this, so that instance must exist before the helper's fallback branch runs.
        /// </summary>
        public static PrinterUSB GetInstance
        {
            get
            {
                if (_this == null)
                {
                    lock (mutex)
                    {
                        _this = new PrinterUSB();
                    }
                }

                return _this;
            }
        }


        /// <summary>
        /// NaN or a value at or below -100 gives an empty cell. Other values get one decimal and a
        /// trailing "°C ", using the current culture's decimal separator: 23.46 becomes "23.5°C ".
        /// </summary>
        public static string FormatTemp(float temp)
        {
            if (float.IsNaN(temp) || temp <= -100) return "";
            return temp.ToString("0.0") + "°C ";
        }

        /// <summary>
        /// A precomputed string wins over the raw numbers. An empty or null string is formatted
        /// from current, resistance and range through the config's Format. A string containing
        /// "--.-" anywhere collapses to exactly "--.-", so "--.- mΩ" prints as "--.-". Any other
        /// string is returned unchanged.
        /// </summary>
        public static string PrtResistorFormat(string Ranz_, float Strom, float Resistor, float Range)
        {
            if (string.IsNullOrEmpty(Ranz_))
            {
                // It seems, this transfomer is not recalculated. This may be because of a DTest
                return _this._cfg.Format.FormatResult(Strom, Resistor, Range);
            }
            else
            {
                // Test if this is bad resistance
                if (Ranz_.IndexOf("--.-") >= 0)
                {
                    return "--.-";
                }
                else return Ranz_;
            }
        }




        private void PrintResultTable(Transformer Transformer, TrafoProfilStructure.WRResultsRow[] Results)
        {
            // The width of the resistance columns starts at 8 characters and grows to the longest
            // Rpre or R string, capped at 13. For example, lengths 6 and 11 give 11, and 20 gives
            // 13. If reading a string throws, the width keeps whatever it had reached.
            int lenr = 8;
            try
            {
                foreach (TrafoProfilStructure.WRResultsRow Result in Results)
                {
                    lenr = Math.Max(lenr, Result.Rpre.Length);
                    lenr = Math.Max(lenr, Result.R.Length);
                }
                lenr = Math.Min(lenr, 13);
            }
            catch
            {
            }

            if (TableDef1 == null || TableDef0 == null)
            {
                TableDef1 = new TableStruct();
                // AutoFormatTable sizes each column from these sample texts and alignments; Rmeas
                // and Rcorr are padded to the computed width.
                TableDef1 = AutoFormatTable(new TableCell[] {
                                                            new TableCell("+00:00:00  ", TextHorAlign.Left),    // Time rel
                                                            new TableCell("WS     ", TextHorAlign.Left),        // WS
                                                            new TableCell("Tap    ", TextHorAlign.Right),       // Tap
                                                            new TableCell("Caption ", TextHorAlign.Right),    // Connection
                                                            new TableCell("Rmeas".PadRight(lenr,' '), TextHorAlign.Right),     // Rmeas
                                                            new TableCell("Rcorr".PadRight(lenr,' '), TextHorAlign.Right),     // Rcorr
                                                            new TableCell("T1 [°C] ", TextHorAlign.Right),   // Temp 1
                                                            new TableCell("T2 [°C] ", TextHorAlign.Right),   // Temp 2
                                                            new TableCell("T3 [°C] ", TextHorAlign.Right),   // Temp 3
                                                            new TableCell("Text [°C]", TextHorAlign.Right),   // Temp Ext
                                                            new TableCell("Itest  ", TextHorAlign.Left)    // Test current excitation
                                                            });
                TableDef1.AddHeigth3 = 0;

            }
            // Headers are set after the layout on every call; the eleven entries must line up with
            // the eleven cells above and the eleven values filled per row.
            TableDef1.Cols[0].Header = "Time";          // Time rel
            TableDef1.Cols[1].Header = "WS";           // WS
            TableDef1.Cols[2].Header = "Tap";          // Tap
            TableDef1.Cols[3].Header = "Caption";      // Connection
            TableDef1.Cols[4].Header = "Rmeas";        // Rmeas
            TableDef1.Cols[5].Header = "Rcorr";        // Rcorr
            TableDef1.Cols[6].Header = "Temp 1";      // Temp1
            TableDef1.Cols[7].Header = "Temp 2";      // Temp2
            TableDef1.Cols[8].Header = "Temp 3";      // Temp3
            TableDef1.Cols[9].Header = "Temp Ext";       // Temp Etx
            TableDef1.Cols[10].Header = "Itest";      // Itest

            {
                List<string[]> Lines = new List<string[]>(Results.Length);
                // Rows print in the order returned by SortWR.Sort_WSCh, not in input order.
                List<TrafoProfilStructure.WRResultsRow> ResultsSorted = SortWR.Sort_WSCh(Results);

                foreach (TrafoProfilStructure.WRResultsRow Result in ResultsSorted)
                {
                    string[] L = new string[TableDef1.Cols.Length];
                    L[0] = string.Format("+{0}", Result.TimeRel);                          // Time rel
                    L[1] = Result.SetupTapsRow.WindingSystemRow.WindingSystemShort;       // WS
                    L[2] = Result.SetupTapsRow.BezeichnungCond;                          // Tap
                    L[3] = Result.Connect;                                              // Connection
                    // The range argument is the larger of test current and current range, so I =
                    // 10 with IRange = 5 passes 10.
                    L[4] = PrtResistorFormat(Result.Rpre, Result.I, Result.RPreValue, Math.Max(Result.I, Result.IRange));     // Rmeas
                    // Rcorr is filled only when the row's header has TCTEnable or LCEnabled;
                    // otherwise the cell stays blank.
                    if (Result.WRHeaderRow.TCTEnable || Result.WRHeaderRow.LCEnabled)
                    {
                        L[5] = PrtResistorFormat(Result.R, Result.I, Result.RValue, Math.Max(Result.I, Result.IRange));         // Rcorr
                    }
                    else
                    {
                        L[5] = string.Empty;
                    }
                    L[6] = FormatTemp(Result.Temp1);                                     // Temp1
                    L[7] = FormatTemp(Result.Temp2);                                     // Temp2
                    L[8] = FormatTemp(Result.Temp3);                                     // Temp3
                    L[9] = FormatTemp(Result.TempExt);                                   // Temp Etx
                    L[10] = Peldetix.Firmware.WR50.Main.FormatCurrent(Result.I);                     // Itest

                    Lines.Add(L);
                }

                if (TableDef0 != null)
                {
                    List<string[]> Lines0 = new List<string[]>();
                    Lines0.Add(new string[0]);
                    PrintTable(TableDef0, Lines0);
                }

                PrintTable(TableDef1, Lines);
            }
        }


        /// <summary>
        /// Prints a label at x 0 and its value at x 4 on the same line, then advances one line.
        /// </summary>
        private void PrintLineTab(string a, string b)
        {
            base.Print_x(0.0, a);
            base.Print_x(4.0, b);
            base.LineFeed(1.0);
        }

        /// <summary>
        /// Prints the report header, title and nameplate block. On the title row it also fixes the
        /// vector diagram origin that PrintVectorDiagrams reads afterwards.
        /// </summary>
        private void Print_ProfilHeader(TrafoProfilStructure.ProfilesRow Profil)
        {
            // First print the report header
            PrintPeldetixHeader();

            base.PrintLine();					// Open new line
            base.SetFont("Arial", 16, true);		// Set font
            this.printce.DrawAlignedText(Peldetix.Firmware.TR.Res.MainRes.PrtRep_TestReport,
            printce.PageWidth / 2.0 - 1.0, 1.0, TextHorAlign.Center, TextVertAlign.Top);  // Print Tittle
            base.LineFeed(16, 2.5);
            base.SetFont(12, true);
            base.Print_x(0, Peldetix.Firmware.TR.Res.MainRes.PrtRep_TitNamePlate);				// Print
            base.Print_x(9, Peldetix.Firmware.TR.Res.MainRes.PrtRep_TitConfig);

            VD_Origin_X = 10;
            // Example: with PosY at 5.0 the origin Y is 5.0 + 1.5 + 0.3 = 6.8.
            VD_Origin_Y = (float)PosY + VD_Sz + 0.3f;
            VD_Origin_dX = 2.0f;

            base.LineFeed(1.0);
            base.SetFont(9, false);						// Set font

            PrintLineTab(Peldetix.Firmware.TR.Res.MainRes.PrtRep_NPName, Profil.CaptionASCII + " " + Profil.Name);
            PrintLineTab(Peldetix.Firmware.TR.Res.MainRes.PrtRep_NpSN, Profil.AddInfoTrafoSN);
            PrintLineTab(Peldetix.Firmware.TR.Res.MainRes.PrtRep_NpType, Profil.AddInfoTrafoType);
            PrintLineTab(Peldetix.Firmware.TR.Res.MainRes.PrtRep_NpManu, Profil.AddInfoTrafoManufacturer);
            PrintLineTab(Peldetix.Firmware.TR.Res.MainRes.PrtRep_NpLoc, Profil.AddInfoTrafoLocation);
            PrintLineTab(Peldetix.Firmware.TR.Res.MainRes.PrtRep_NpRemarks, Profil.AddInfoTrafoRemarks);

            // The reference temperature line appears only for profiles with a nonzero Guid, which
            // is also the condition for drawing vector diagrams.
            if (Profil.Guid != 0)
            {
                PrintLineTab(Peldetix.Firmware.TR.Res.MainRes.PrtRep_NpRefTemp, string.Format("{0:F1}°", Profil.WRTCRef));
            }
            PrintLineTab(Peldetix.Firmware.TR.Res.MainRes.PrtRep_NpStandard, Profil.Standard.ToString());

            base.LineFeed(1.0);
        }

        /// <summary>
        /// Measurement block with a title, formatted date/time and device serial number.
        /// </summary>
        private void Print_WRHeaderDatum(DateTime date, string SnDevice)
        {
            base.PrintLine(12.0, true, Peldetix.Firmware.TR.Res.MainRes.PrtRep_TitMeasurement);	// Condition title
            base.SetFont(9, false);	// Set font

            PrintLineTab(Peldetix.Firmware.TR.Res.MainRes.PrtRep_MeasDate, _config.UserDateTimeFormat.ToStringDateTime(date));  // DateTime
            PrintLineTab(Peldetix.Firmware.TR.Res.MainRes.PrtRep_MeasSn, SnDevice);  // Serial number

            base.PrintLine();
        }

        private void Print_WRHeaderDatum(TrafoProfilStructure.ProfilesRow Profil, TrafoProfilStructure.WRHeaderRow WRHeader)
        {
            // Takes the date and device serial from the measurement header row.
            Print_WRHeaderDatum(WRHeader.Date, WRHeader.DeviceNameSn);
        }


        /// <summary>
        /// Print profile data with selected measure results, diagrams, and temperatures
        /// </summary>
        /// <param name="Header">WRHeaders</param>
        public void Print_ProfilHeader_WRHeaders(Transformer Transformer, TrafoProfilStructure.WRHeaderRow[] Header)
        {
            try
            {
                // Open new printing buffer
                base.NewPrint();

                // Print profile header data
                Print_ProfilHeader(Transformer.Profil);

                // Print vector diagram
                PrintVectorDiagrams(Transformer);

                // With no headers, the profile block and diagrams already buffered are still ended
                // by EndPrint, but no date, table or feed follows.
                if (Header == null || Header.Length == 0) return;

                // Date and Serial number of device header
                DateTime dt = Header[0].Date;
                // A date not after the threshold in the code counts as unset and is replaced by
                // the current time.
                if (dt <= new DateTime(2000,1,2)) dt = DateTime.Now;

                // Only the first header's date and serial appear, even when several headers
                // follow.
                Print_WRHeaderDatum(dt, Header[0].DeviceNameSn);

                // Print measurement results and temperatures
                foreach(WRHeaderRow H in Header)
                {
                    // Each header gets its own result table, followed by a line feed.
                    PrintResultTable(Transformer, H.GetWRResultsRows());
                    base.LineFeed(9.0, 1.0);
                }
                base.NewPage(3.2);
                // Print feed to line
                base.PrintFeedNumeration();

                base.PrintFeed();
            }
            catch 
            { 
            }
            finally
            { 
                // Print and all further Print() up to EndPrint() are not directly printed
                base.EndPrint(); 
            }
        }

        /// <summary>
        /// Print profile data measured results and temperatures
        /// </summary>
        public void Print_ProfilHeader_WRResults(
            Transformer Transformer,
            TrafoProfilStructure.WRResultsRow[] Results)
        {
            // There is no empty check: with an empty Results, Results[0] throws, the catch
            // swallows it, and only the profile block and diagrams are ended by EndPrint.
            try
            {
                // Open new printing buffer
                base.NewPrint();

                // Print profile header data
                Print_ProfilHeader(Transformer.Profil);

                // Print vector diagram
                PrintVectorDiagrams(Transformer);

                // Test if we have selected data
                DateTime dt = Results[0].WRHeaderRow.TrafoCheckRow.Date;
                // Date fallback chain: the check row's date first, then the first result's own
                // date, then the current time.
                if (dt <= new DateTime(2000,1,2)) dt = Results[0].Date;
                if (dt <= new DateTime(2000,1,2)) dt = DateTime.Now;
                Print_WRHeaderDatum(dt, Results[0].WRHeaderRow.DeviceNameSn);

                base.SetFont(9, false);	// Set font
                base.PrintLine();					// Open new line

                // Print measurement results and temperatures
                PrintResultTable(Transformer, Results);

                base.PrintLine();                   // Open new line


                // Print feed to line
                base.PrintFeedNumeration();

                base.PrintFeed();
            }
            catch {}
            finally 
            { 
                // Print and all further Print() up to EndPrint() are not directly printed
                base.EndPrint();
            }
        }

        /// <summary>
        /// Print diagrams
        /// </summary>
        public void Print_ProfilHeader_Diagrams(
                Transformer Transformer,
                TrafoProfilStructure.WRHeaderRow Header, 
                string strHeader,
                string[] strInfo, 
                TrafoProfilStructure.SetupTapsRow   SetupTapRow,
                Bitmap Bmp1, Bitmap Bmp2)
        {
            System.Text.StringBuilder HeaderExpand;
            try
            {
                // A status window is shown while the report is built; it is disposed when the
                // using block ends, before EndPrint runs.
                using(StatusForm _PrintForm = new StatusForm())
                {
                    _PrintForm.Show(
                        MainRes.Printing_StatusTitle, 
                        MainRes.Printing_StatusDiagram, 
                        false);

                    // Open new printing buffer
                    base.NewPrint();

                    // Print profile header data
                    Print_ProfilHeader(Transformer.Profil);

                    // Date and Serial number of device header
                    if (Header != null) Print_WRHeaderDatum(Transformer.Profil, Header);

                    // Print vector diagram
                    PrintVectorDiagrams(Transformer);

                    base.PrintLine(12.0, true, "Diagram Configuration");		// Open new line and print title
                    base.SetFont(10, false);	// Set font

                    base.PrintLine();					// Open new line
                    
                    if (strHeader != null) base.PrintLine(12.0, true, strHeader);

                    // Non-empty entries are joined with trailing spaces, so {"A", null, "B"}
                    // prints "HRT: A B ". Nothing is printed when all entries are null or empty.
                    if (strInfo != null && strInfo.Length > 0)
                    {
                        HeaderExpand = new System.Text.StringBuilder();
                        foreach (string Info in strInfo)
                        {
                            if (!string.IsNullOrEmpty(Info))
                            {
                                HeaderExpand.Append(Info);
                                HeaderExpand.Append(" ");
                            }
                        }

                        if (HeaderExpand.Length > 0) base.PrintLine(10.0, false, "HRT: " + HeaderExpand.ToString()); 
                    }

                    base.PrintLine();					// Open new line

                    // The first bitmap is required; the second is printed only when it is not
                    // null.
                    base.PrintPicture(Bmp1);

                    base.PrintLine(""); // Newline after image

                    if (Bmp2 != null) 
                    { 
                        base.PrintLine(12.0, true, "Diagramm 2"); 
                        base.PrintLine();
                        base.PrintPicture(Bmp2);
                    }
                    
                    base.PrintLine();
                    base.PrintLine();

                    PrintResultTable(Transformer, Header.GetWRResultsRows());

                    // Print feed to line
                    base.LineFeed(9.0, 1.0);
                    base.PrintFeed();
                } // statusform
            }
            catch { }
            finally
            {
                // Print and all further Print() up to EndPrint() are not directly printed
                base.EndPrint();
            }
        }


        public void PrintFCIDDiagrams(
            Transformer Transformer,
            string strSetup1,
            string strSetup2,
            string taptap,
            Bitmap bmp)
        {
            try
            {
                using (StatusForm _PrintForm = new StatusForm())
                {
                    _PrintForm.Show(
                        MainRes.Printing_StatusTitle,
                        MainRes.Printing_StatusDiagram,
                        false);

                    // Open new printing buffer
                    base.NewPrint();

                    // Print profile header data
                    Print_ProfilHeader(Transformer.Profil);

                    // Print vector diagram
                    PrintVectorDiagrams(Transformer);

                    base.PrintLine(12.0, true, "Diagram Configuration");		// Open new line and print title
                    base.SetFont(10, false);	// Set font

                    base.PrintLine(new object[] { "Profil:             ", Transformer.Profil.CaptionASCII });
                    base.PrintLine(new object[] { "TapChanger:         ", taptap });
                    base.PrintLine(new object[] { "Setup:              ", strSetup1 });
                    base.PrintLine(new object[] { "                    ", strSetup2 });
                    base.PrintLine();					// Open new line
                    base.PrintLine();					// Open new line

                    // ConvertBW is given Blue in its first colour list. The converted bitmap is
                    // created here, so it is disposed right after printing while the caller's bmp
                    // is left alone.
                    Bitmap bmp2 = Peldetix.Library.CE.Drawing.Convert.ConvertBW(bmp, new List<Color> { Color.Blue }, new List<Color>());
                    // Prints the converted bitmap with the extra arguments 4 and 300.
                    base.PrintPicture(bmp2, 4, 300);
                    bmp2.Dispose();
                    base.PrintLine(""); // Newline after image

                    // Print feed to line
                    base.PrintFeed();
                } // statusform
            }
            catch { }
            finally
            {
                // Print and all further Print() up to EndPrint() are not directly printed
                base.EndPrint();
            }
        }



        protected override string SetupDevice
        {
            get
            {
                Peldetix.Firmware.WR50.Config cfg = Peldetix.Firmware.WR50.Config.GetInstance;
                // Fills the about text with application version, dashed serial number, device name
                // and an empty fourth argument.
                return string.Format(Peldetix.Firmware.TR.Res.MainRes.Setup_AboutText,
                                     cfg.GetApplicationVersion, cfg.SerialNumberDash, cfg.DeviceName, "");
            }
        }


        public void PrintVectorDiagrams(Transformer Transformer)
        {
            // Profiles with Guid 0, or with no winding systems, get no vector diagram.
            if (Transformer.Profil.Guid == 0) return;

            try
            {
                if (Transformer.WindingSystems.Length == 0) return;
                Peldetix.DataAdapter.Diagramm.VectorDiagrams VD;
                // Create a single winding-system diagram
                if (Transformer.WindingSystems.Length == 1)
                {
                    // With one winding system, only its Schaltgruppe is given and both Kennzahl
                    // arguments are 0.
                    VD = new Peldetix.DataAdapter.Diagramm.VectorDiagrams(
                        Transformer.WindingSystems[0].Schaltgruppe, (string)null, (string)null,
                        0, 0, Transformer.Profil.Standard);
                }
                else
                {
                    // With two or more winding systems, the third Schaltgruppe is passed only when
                    // it exists. The first VectorGroups row must exist, or the exception is
                    // swallowed and nothing is drawn. The second Kennzahl falls back to 0.
                    VD = new Peldetix.DataAdapter.Diagramm.VectorDiagrams(
                        Transformer.WindingSystems[0].Schaltgruppe, Transformer.WindingSystems[1].Schaltgruppe,
                        Transformer.WindingSystems.Length > 2 ? Transformer.WindingSystems[2].Schaltgruppe : null,
                        Transformer.VectorGroups[0].Kennzahl.i, Transformer.VectorGroups.Length > 1 ? Transformer.VectorGroups[1].Kennzahl.i : 0, Transformer.Profil.Standard);
                }

                // Without labels the diagrams are skipped entirely.
                if (VD.VDLabels == null) return;

                printce.FontName = "Arial";
                printce.FontSize = 12;

                // The current line width is saved here and restored after drawing, so the thin
                // 0.08 line does not carry into later output.
                double LWidth = printce.LineWidth;
                printce.LineWidth = 0.08f;
                printce.FontName = "Arial";
                printce.FontSize = 8;

                // Draws three diagram slots, scaling diagram coordinates by 0.6 and shifting each
                // slot up by 0.6·AlignY[n]. Example: a label at (2, -1) in slot 1 with origin X
                // 10, dX 2, Y 6.8 and AlignY 1 lands at x = 1.2 + 12 = 13.2 and y = -0.6 + 6.8 -
                // 0.6 = 5.6.
                for (int n=0; n<3; n++)
                {
                    float yad = VD.AlignY()[n] * 0.6f;
                    float xo = VD_Origin_X + VD_Origin_dX * n;
                    float yo = VD_Origin_Y;

                    double px;
                    double py;
                    
                    // A slot with no label list draws no labels, and labels with empty text are
                    // skipped.
                    if (VD.VDLabels[n] != null)
                    {
                        foreach (Peldetix.DataAdapter.Diagramm.VectorDiagrams.VGLabel label in VD.VDLabels[n])
                        {
                            if (!string.IsNullOrEmpty(label.Text))
                            {
                                px = label.xy.PosX * 0.6f + xo;
                                py = label.xy.PosY * 0.6f + yo;
                                py -= yad;
                                printce.DrawAlignedText(label.Text, px, py, Peldetix.Library.CE.Drivers.TextHorAlign.Center, TextVertAlign.Center);
                            }
                        }
                    }

                    double bx;
                    double by;
                    double ex;
                    double ey;
                    // Each line runs from P1 to P2 using the same scaling, slot offset and
                    // vertical shift as the labels.
                    if (VD.VDLines[n] != null)
                    {
                        foreach (Peldetix.DataAdapter.Diagramm.VectorDiagrams.Linie L in VD.VDLines[n])
                        {
                            Peldetix.DataAdapter.Diagramm.VectorDiagrams.Punkt T3 = L.P1;
                            bx = T3.PosX * 0.6f + xo;
                            Peldetix.DataAdapter.Diagramm.VectorDiagrams.Punkt T4 = L.P1;
                            by = T4.PosY * 0.6f + yo;
                            Peldetix.DataAdapter.Diagramm.VectorDiagrams.Punkt T5 = L.P2;
                            ex = T5.PosX * 0.6f + xo;
                            Peldetix.DataAdapter.Diagramm.VectorDiagrams.Punkt T6 = L.P2;
                            ey = T6.PosY * 0.6f + yo;
                            by -= yad;
                            ey -= yad;
                            printce.DrawLine(bx, by, ex, ey);
                        }
                    }
                }

                printce.LineWidth = LWidth;
            }
            catch 
            { 
            }
        }
    }
}
