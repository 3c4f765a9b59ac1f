/*
 * Formats measurement reports, diagnostics, diagrams, free text and logos as text, printer escape
 * sequences and bitmaps, and sends them through the inherited Write, WriteLine, WriteDirect and
 * WriteBitmap calls to the printer serial port. One shared instance comes from GetInstance; its
 * constructor opens the port through a WR-MUX provider and builds nine PrintTable layouts once.
 * The result printers depend on those tables and work as pairs: Print_WRResultsHeaderT prints the
 * header rows of the Interval or Messung tables, and Print_WRResultsT(header) then prints rows
 * into the same tables. Print_WRResultsT(rows) prints its own MultiMeas headers, and
 * Print_WRResultsTemp builds fixed-width lines without tables.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Drivers;
using Peldetix.Library.CE.SerialPort;
using Peldetix.Library.CE.SerialPort.WR;
using Peldetix.Firmware;
using Peldetix.Firmware.WR50;
using Peldetix.DataAdapter;
using Peldetix.Firmware.WR;
using Peldetix.Firmware.WR.MeasurementData;
using Peldetix.Firmware.TR;
using Peldetix.Firmware.TR.Res;
using Peldetix.Firmware.BaseBoards;
using System.Windows.Forms;
using MainRes = Peldetix.Firmware.TR.Res.MainRes;
using ResWR = Peldetix.Firmware.WR50.ResWR;


namespace Peldetix.Firmware.WR.Drivers.Prt
{
    /// <summary>
    /// Driver for the WR printer, built on the library Printer base. The private constructor and
    /// the GetInstance property keep it to one instance per process, so the table layouts built in
    /// SetupTables are shared by all callers.
    /// </summary>
    public class Printer : Peldetix.Library.CE.Drivers.Printer
    {
        /// <summary>
        /// Configuration singleton, taken once in the constructor; used for the user date format
        /// when printing result dates.
        /// </summary>
        public Config _cfg;
        /// <summary>
        /// The single instance, created lazily by GetInstance.
        /// </summary>
        private static Printer _this;
        /// <summary>
        /// Lock object for GetInstance, so that two threads asking at the same time create only one
        /// Printer.
        /// </summary>
        private static object mutex = new object();

        /// <summary>
        /// Three table layouts per report kind (Interval, Messung, MultiMeas). The first table of
        /// each kind holds a group line, the second one line per measurement, and the third the
        /// temperatures. They stay null until SetupTables runs in the constructor.
        /// </summary>
        private PrintTable Tbl_Interval1;
        private PrintTable Tbl_Interval2;
        private PrintTable Tbl_Interval3;
        private PrintTable Tbl_MultiMeas1;
        private PrintTable Tbl_MultiMeas2;
        private PrintTable Tbl_MultiMeas3;
        private PrintTable Tbl_Messung1;
        private PrintTable Tbl_Messung2;
        private PrintTable Tbl_Messung3;

        /// <summary>
        /// Column widths come from the length of a sample text rather than from a number. For
        /// example, "00:00:00  " gives 10 and "+99 " gives 4. Time plus Tap is therefore 14 wide,
        /// the same as tbl14, so the temperature row lines up under the Rmeas column.
        /// </summary>
        PrintTableColumn tblTime = new PrintTableColumn("Time", "00:00:00  ".Length, TextHorAlign.left);
        PrintTableColumn tblWS = new PrintTableColumn("WS", "1 ".Length, TextHorAlign.left);
        PrintTableColumn tblTap = new PrintTableColumn("Tap", "+99 ".Length, TextHorAlign.right);
        PrintTableColumn tblWSw = new PrintTableColumn("WS", "1  ".Length, TextHorAlign.left);
        PrintTableColumn tblTapw = new PrintTableColumn("Tap", "+99  ".Length, TextHorAlign.left);
        /// <summary>
        /// Width 11 from "a: H1-H2   ". The Rmeas column below is 10 wide ("234.4 uO  ") and the
        /// Rcorr column is 15 wide ("234.4 uO/100m  ").
        /// </summary>
        PrintTableColumn tblPhw = new PrintTableColumn("Connect", "a: H1-H2   ".Length, TextHorAlign.left);
        PrintTableColumn tblCap = new PrintTableColumn("[Caption] ", "X1-X2    ".Length, TextHorAlign.left);
        PrintTableColumn tblRm = new PrintTableColumn("Rmeas", "234.4 uO  ".Length, TextHorAlign.center);
        PrintTableColumn tblRc = new PrintTableColumn("Rcorr", "234.4 uO/100m  ".Length, TextHorAlign.center);
        /// <summary>
        /// Each temperature column is 7 wide (" 99.9°C"). The four of them follow the 14-wide blank
        /// column in every third table.
        /// </summary>
        PrintTableColumn tblT1 = new PrintTableColumn(" Temp1", " 99.9°C".Length, TextHorAlign.left);
        PrintTableColumn tblT2 = new PrintTableColumn(" Temp2", " 99.9°C".Length, TextHorAlign.left);
        PrintTableColumn tblT3 = new PrintTableColumn(" Temp3", " 99.9°C".Length, TextHorAlign.left);
        PrintTableColumn tblTE = new PrintTableColumn(" TempE", " 99.9°C".Length, TextHorAlign.left);
        /// <summary>
        /// Captionless spacer columns. tbl4 fills the tap position in the Interval measurement row,
        /// and tbl14 indents the temperature rows.
        /// </summary>
        PrintTableColumn tbl4 = new PrintTableColumn(4);
        PrintTableColumn tbl14 = new PrintTableColumn(14);

        /// <summary>
        /// Runs once, before the first use of Printer. It adds LightGreen's ARGB value to the
        /// shared PrinterGraphicSupport.ColorToBlack collection, which PrintLogo then uses through
        /// ConvertBitmap.
        /// </summary>
        static Printer()
        {
            PrinterGraphicSupport.ColorToBlack.Add(Color.LightGreen.ToArgb());
        }

        /// <summary>
        /// The base class receives the configuration and a WR-MUX serial provider on the configured
        /// printer COM port. SetupTables has to run here, because every table-based print method
        /// uses the tables it creates.
        /// </summary>
        private Printer()
            : base(Config.GetInstance, new SerialPortWRMUXProvider(Config.GetInstance.ComPortPrinter))
        {
            _cfg = Config.GetInstance;
            // The WR-MUX provider opens its port itself (and starts its spooler); the port counts
            // as open then, even if opening it again by number was refused.
            if (!_PortOpen && _portPrinter._provider.Enabled)
                _PortOpen = true;
            SetupTables();
        }

        /// <summary>
        /// Double-checked lazy creation. The outer test skips the lock once the instance exists,
        /// and the inner test stops a second thread that waited on the lock from constructing a
        /// second Printer.
        /// </summary>
        public static Printer GetInstance
        {
            get
            {
                if (_this == null)
                {
                    lock (mutex)
                    {
                        if (_this == null)
                            _this = new Printer();
                    }
                }

                return _this;
            }
        }

        /// <summary>
        /// Prints the logo in one of two ways. First it tries to load Resources\PrtLogo.bmp from
        /// the board firmware path and convert it to a printer string. If any step throws (for
        /// example, the file is missing), the catch prints the built-in byte-table logos instead.
        /// </summary>
        public void PrintLogo()
        {
            try
            {
                // Logo als write_bitmap: 

                Bitmap b = new Bitmap(Path.Combine(ActualBoard.GetBoard.PathFirmware, @"Resources\PrtLogo.bmp"));
                // ConvertBitmap turns the bitmap into a string that WriteDirect sends as it is,
                // framed by empty lines.
                PrinterGraphicSupport p = new PrinterGraphicSupport();
                string s = p.ConvertBitmap(b);
                WriteLine();
                WriteDirect(s);
                WriteLine();
                // The bitmap is disposed only on the success path, after it has been converted and
                // sent.
                b.Dispose();
            }
            catch
            {
                // Logo als write

                WriteLine();
                // Fallback: the generic logo table comes first, then a model table chosen by
                // Config.Type. A type not listed in the switch gets only the generic one.
                PrintLogo(LOGO_Peldetix);

                switch (Config.GetInstance.Type)
                {
                    case Config.WRTypes.WR50_12: PrintLogo(LOGO_WR50_12); break;
                    case Config.WRTypes.WR50_2: PrintLogo(LOGO_WR50_2); break;
                    case Config.WRTypes.WR100: PrintLogo(LOGO_WR100); break;
                    case Config.WRTypes.WR14: PrintLogo(LOGO_WR14); break;
                }
                WriteLine();
            }
        }


        /// <summary>
        /// Prints the logo, a title with the current date and time, then txtInfo one line at a
        /// time. The body is printed between the P2 and P1 escape selections, and five empty lines
        /// follow at the end.
        /// </summary>
        public void PrintDiagnostics(string txtInfo)
        {

            PrintLogo();

            WriteLine(MainRes.Debug_PrintDiagnosticsTitle);
            WriteLine(DateTime.Now.ToString());
            WriteLine(MainRes.Debug_PrintDiagnosticsTitleSeparator);


            // Selects P2 for the body; P1 is selected again after it.
            Write("\x1B" + "P2");
            WriteLine();
            // Removes every '\n' and then splits on '\r', so "a\r\nb\r\n" gives "a", "b" and a
            // trailing empty string, which prints as one blank line. Text that uses only '\n'
            // becomes a single line.
            string[] parts = txtInfo.Replace("\n", string.Empty).Split(new char[] { '\r' });
            foreach (string s in parts)
            {
                WriteLine(s);
                // Waits 50 ms after each line, so a 100-line report takes at least 5 seconds.
                System.Threading.Thread.Sleep(50);
            }

            WriteLine();

            // Selects P1 again before the closing line feeds, so later output does not continue in
            // P2.
            Write("\x1B" + "P1");
            WriteLine();
            WriteLine();
            WriteLine();
            WriteLine();
            WriteLine();
        }

        /// <summary>
        /// Prints the configuration block and the ratio diagram while a status form is shown. The
        /// using block closes that form when printing ends, including when an exception occurs.
        /// </summary>
        public void PrintDiagrams(Transformer Transformer,
                                    string strHeader, string[] strInfo, TrafoProfilStructure.SetupTapsRow SetupTapRow,
                                    Bitmap BDiagramRatio, Bitmap BDiagramDeviation)
        {
            using (Peldetix.Library.CE.Forms.StatusForm f = new Peldetix.Library.CE.Forms.StatusForm())
            {
                f.Show(MainRes.Printing_StatusTitle, MainRes.Printing_StatusDiagram, false);
                WriteLine();

                // Without a winding system on the tap row, nothing is printed except the empty
                // lines at the end.
                if (SetupTapRow.WindingSystemRow != null)
                {
                    Write("\x1B" + "P1");
                    WriteLine("Diagram Configuration");

                    Write("\x1B" + "P4");
                    // The tap changer line is printed only if BezeichnungCond has text; the line
                    // shows Bezeichnung.
                    if (!string.IsNullOrEmpty(SetupTapRow.BezeichnungCond))
                        WriteLine("TapChanger:", SetupTapRow.Bezeichnung);
                    if (strHeader != null)
                        WriteLine("Setup:    ", strHeader);
                    // Only non-empty entries are printed, and only the first printed entry gets
                    // the "HRT:" label, padded to 10. Empty entries do not advance NLine, so {"",
                    // "a", "b"} prints "HRT:      a" and then "b" indented by 10 spaces.
                    if (strInfo != null && strInfo.Length > 0)
                    {
                        int NLine = 0;
                        for (int ii = 0; ii < strInfo.Length; ii++)
                        {
                            if (!string.IsNullOrEmpty(strInfo[ii]))
                            {
                                Write((NLine++ == 0 ? "HRT:" : "").PadRight(10));
                                WriteLine(strInfo[ii]);
                            }
                        }
                    }
                    WriteLine();

                    // The diagram is printed at a quarter of its scale and rotated by 90 degrees,
                    // after the text block in P4.
                    WriteBitmap(BDiagramRatio, BitmapScale.OneQuater, BitmapRotation.Deg90);
                }

                WriteLine();
                WriteLine();

                WriteLine();
                WriteLine();
                WriteLine();
                WriteLine();
                WriteLine();
            }
        }

        /// <summary>
        /// Same layout as PrintDiagrams, but it always prints: profile caption, tap changer label,
        /// two setup lines, then the bitmap at a quarter of its scale and rotated 90 degrees. It
        /// has no winding-system check.
        /// </summary>
        public void PrintFCIDDiagrams(Transformer Transformer, string strSetup1, string strSetup2, string taptap, Bitmap bmp)
        {
            using (Peldetix.Library.CE.Forms.StatusForm f = new Peldetix.Library.CE.Forms.StatusForm())
            {
                f.Show(MainRes.Printing_StatusTitle, MainRes.Printing_StatusDiagram, false);
                WriteLine();

                Write("\x1B" + "P1");
                WriteLine(" Configuration");

                Write("\x1B" + "P4");
                // Uses the two-argument WriteLine, with a fixed-width label followed by its value.
                WriteLine(" Profil:    ", Transformer.Profil.CaptionASCII);
                WriteLine(" TapChanger:", taptap);
                WriteLine(" Setup:     ", strSetup1);
                WriteLine("      :     ", strSetup2);
                WriteLine();

                WriteBitmap(bmp, BitmapScale.OneQuater, BitmapRotation.Deg90);

                WriteLine();
                WriteLine();

                WriteLine();
                WriteLine();
                WriteLine();
                WriteLine();
                WriteLine();
            }
        }

        /// <summary>
        /// Builds the three tables for each report kind. Interval uses WS, tap and caption in its
        /// group line and a blank tbl4 cell in place of the tap in its measurement line. Messung
        /// and MultiMeas use WS, connection and caption, and then time, tap, Rmeas and Rcorr. All
        /// three kinds share the same column objects.
        /// </summary>
        private void SetupTables()
        {
            // The first table of each kind gets the font string ending in I1; the second and third
            // get the string ending in I0, with P2 and W0 otherwise the same.
            Tbl_Interval1 = new PrintTable(new PrintTableColumn[] { tblWSw, tblTapw, tblCap });
            Tbl_Interval2 = new PrintTable(new PrintTableColumn[] { tblTime, tbl4, tblRm, tblRc });
            Tbl_Interval3 = new PrintTable(new PrintTableColumn[] { tbl14, tblT1, tblT2, tblT3, tblTE });
            Tbl_Interval1.Font = "\x1B" + "P2\x1B" + "W0" + "\x1B" + "I1";

            Tbl_Interval2.Font = "\x1B" + "P2\x1B" + "W0" + "\x1B" + "I0";
            Tbl_Interval3.Font = "\x1B" + "P2\x1B" + "W0" + "\x1B" + "I0";

            // Messung and MultiMeas have the same columns and fonts. They are kept as separate
            // table objects.
            Tbl_Messung1 = new PrintTable(new PrintTableColumn[] { tblWSw, tblPhw, tblCap });
            Tbl_Messung2 = new PrintTable(new PrintTableColumn[] { tblTime, tblTap, tblRm, tblRc });
            Tbl_Messung3 = new PrintTable(new PrintTableColumn[] { tbl14, tblT1, tblT2, tblT3, tblTE });
            Tbl_Messung1.Font = "\x1B" + "P2\x1B" + "W0" + "\x1B" + "I1";

            Tbl_Messung2.Font = "\x1B" + "P2\x1B" + "W0" + "\x1B" + "I0";
            Tbl_Messung3.Font = "\x1B" + "P2\x1B" + "W0" + "\x1B" + "I0";

            Tbl_MultiMeas1 = new PrintTable(new PrintTableColumn[] { tblWSw, tblPhw, tblCap });
            Tbl_MultiMeas2 = new PrintTable(new PrintTableColumn[] { tblTime, tblTap, tblRm, tblRc });
            Tbl_MultiMeas3 = new PrintTable(new PrintTableColumn[] { tbl14, tblT1, tblT2, tblT3, tblTE });
            Tbl_MultiMeas1.Font = "\x1B" + "P2\x1B" + "W0" + "\x1B" + "I1";

            Tbl_MultiMeas2.Font = "\x1B" + "P2\x1B" + "W0" + "\x1B" + "I0";
            Tbl_MultiMeas3.Font = "\x1B" + "P2\x1B" + "W0" + "\x1B" + "I0";
        }

        /// <summary>
        /// Prints the date, operator, device and range lines in P4, then the header rows of the
        /// three tables that Print_WRResultsT(header) fills for the same mode. A null header prints
        /// nothing.
        /// </summary>
        public void Print_WRResultsHeaderT(Transformer Transformer, TrafoProfilStructure.WRHeaderRow WrResultHeader)
        {
            if (WrResultHeader == null) return;

            Write("\x1B" + "I0" + "\x1B" + "P4");
            // The date is formatted with the user date format from the configuration.
            WriteLine(string.Format("Date  :{0}", _cfg.UserDateTimeFormat.ToStringDateTime(WrResultHeader.Date)));
            WriteLine(string.Format("Oper  :{0}", WrResultHeader.TrafoCheckRow.Operator));
            WriteLine(string.Format("Device:{0}", WrResultHeader.DeviceNameSn));

            float irange = WrResultHeader.IRange;
            // Only an exact 0.01f range is shown as "10 mA"; any other value is printed in
            // amperes, so 2 gives "2 A".
            string current = irange == 0.01f ? "10 mA" : string.Format("{0} A", irange);
            WriteLine(string.Format("Range: {0}, Mode {1}", current, WrResultHeader.ModeLong));

            // Mode "I" selects the Interval tables; any other mode, including null, selects the
            // Messung tables. Print_WRResultsT(header) makes the same choice.
            if (WrResultHeader.Mode == "I")
            {
                WriteTableHeader(Tbl_Interval1);
                WriteTableHeader(Tbl_Interval2);
                WriteTableHeader(Tbl_Interval3);
            }
            else
            {
                WriteTableHeader(Tbl_Messung1);
                WriteTableHeader(Tbl_Messung2);
                WriteTableHeader(Tbl_Messung3);
            }
        }
        /// <summary>
        /// Adds one temperature row under a measurement row, with a blank first cell for the
        /// 14-wide indent. The row is printed only if FormatTemp gives text for at least one of the
        /// four sensors; when all are empty, no line is printed.
        /// </summary>
        private void Print_WRResult_Temp(PrintTable table, TrafoProfilStructure.WRResultsRow WrResultRow)
        {
            string s1 = PrinterUSB.FormatTemp(WrResultRow.Temp1);
            string s2 = PrinterUSB.FormatTemp(WrResultRow.Temp2);
            string s3 = PrinterUSB.FormatTemp(WrResultRow.Temp3);
            string s4 = PrinterUSB.FormatTemp(WrResultRow.TempExt);

            if (s1.Length + s2.Length + s3.Length + s4.Length > 0)
                WriteTableRow(table, new string[] { "", s1, s2, s3, s4 });
        }

        /// <summary>
        /// Prints every result row of one header, grouped by SortWR.Sort_WSCh_Split. Each non-empty
        /// group gets a group line built from its first row, then one measurement row and possibly
        /// one temperature row per result, and a raw escape sequence after the group.
        /// </summary>
        public void Print_WRResultsT(Transformer Transformer, TrafoProfilStructure.WRHeaderRow ResultHeader)
        {
            if (ResultHeader == null) return;

            TrafoProfilStructure.WRResultsRow[] DataRows = ResultHeader.GetWRResultsRows();

            if (ResultHeader.Mode == "I")
            {
                var data_Transf_WS_Ch = SortWR.Sort_WSCh_Split(DataRows);
                foreach (var data_WS in data_Transf_WS_Ch)
                {
                    // Empty groups print nothing, not even the closing sequence, and reading
                    // data_WS[0] below relies on this check.
                    if (data_WS.Count == 0)
                        continue;

                    // The group line takes WS, the tap label and the connection from the first row
                    // of the group only.
                    short ws = data_WS[0].SetupTapsRow.WindingSystemRow.WS;
                    string s_ws = ws.ToString();
                    string taptap = data_WS[0].SetupTapsRow.BezeichnungCond;
                    string conn = data_WS[0].Connect;
                    WriteTableRow(Tbl_Interval1, new string[] { s_ws, taptap, conn });                                 //WS

                    foreach (TrafoProfilStructure.WRResultsRow resultRow in data_WS)
                    {
                        // Per-row try/catch: a row that throws while being formatted or printed is
                        // skipped, and the rest of the group still prints.
                        try
                        {
                            // TimeRel is padded and then cut to exactly 8 characters, so "12:03"
                            // becomes "12:03   " and "00:01:02.5" becomes "00:01:02". PadRight
                            // first means Substring cannot run past the end.
                            string s1 = resultRow.TimeRel.PadRight(8).Substring(0, 8);
                            string s2 = "";
                            string phase = resultRow.Phase;
                            string s4 = resultRow.Rpre;
                            string s5 = "";

                            // The corrected resistance is filled in only if the header enables TCT
                            // or LC. PrtResistorFormat gets the larger of the measured current and
                            // the range, so I = 0.5 with IRange = 1 passes 1.
                            if (resultRow.WRHeaderRow.TCTEnable || resultRow.WRHeaderRow.LCEnabled)
                                s5 = PrinterUSB.PrtResistorFormat(resultRow.R, resultRow.I, resultRow.RValue, Math.Max(resultRow.I, resultRow.IRange));

                            // The second cell stays empty and falls into the blank tbl4 column of
                            // the Interval layout.
                            WriteTableRow(Tbl_Interval2, new string[] { s1, s2, s4, s5 });
                            Print_WRResult_Temp(Tbl_Interval3, resultRow);
                        }
                        catch { }
                    }
                    // Written raw after each non-empty group, with no line end added.
                    WriteDirect("\x1BF\x00\x08");
                }
            }
            else
            {
                var data_Transf_WS_Ch = SortWR.Sort_WSCh_Split(DataRows);
                foreach (var data_WS in data_Transf_WS_Ch)
                {
                    if (data_WS.Count == 0)
                        continue;

                    // Profile Guid 0 selects the channel layout: "Ch" plus the channel number with
                    // an empty second cell. Any other Guid prints WS and phase.
                    string s_ws = data_WS[0].SetupTapsRow.WindingSystemRow.WS.ToString();
                    string conn = data_WS[0].Connect;
                    string phase = data_WS[0].Phase;
                    if (Transformer.Profil.Guid == 0)
                        WriteTableRow(Tbl_Messung1, new string[] { "Ch" + data_WS[0].Ch, "", conn });                 //Ch & Conn
                    else
                        WriteTableRow(Tbl_Messung1, new string[] { s_ws, phase, conn });                 //Ch & Conn

                    foreach (TrafoProfilStructure.WRResultsRow resultRow in data_WS)
                    {
                        try
                        {
                            // The cell order is time, tap label, Rpre, corrected value. The
                            // corrected value is empty unless TCT or LC is enabled, as in the
                            // Interval branch.
                            string s1 = resultRow.TimeRel.PadRight(8).Substring(0, 8);
                            string s2 = resultRow.SetupTapsRow.BezeichnungCond;
                            string s5 = resultRow.Rpre;
                            string s4 = "";

                            if (resultRow.WRHeaderRow.TCTEnable || resultRow.WRHeaderRow.LCEnabled)
                                s4 = PrinterUSB.PrtResistorFormat(resultRow.R, resultRow.I, resultRow.RValue, Math.Max(resultRow.I, resultRow.IRange));

                            WriteTableRow(Tbl_Messung2, new string[] { s1, s2, s5, s4 });
                            Print_WRResult_Temp(Tbl_Messung3, resultRow);
                        }
                        catch { }
                    }
                    // Same closing sequence as in the Interval branch.
                    WriteDirect("\x1BF\x00\x08");
                }
            }
            WriteLine();
        }

        /// <summary>
        /// Prints rows that may come from several measurements. It writes its own date line (from
        /// the first row) and MultiMeas headers, then groups with SortWR.Sort_WS_Ph_Tap_split. A
        /// null or empty array prints nothing.
        /// </summary>
        public void Print_WRResultsT(Transformer Transformer, TrafoProfilStructure.WRResultsRow[] WRResult)
        {
            if (WRResult == null || WRResult.Length == 0) return;

            WriteLine(String.Format("Date  :{0}", _cfg.UserDateTimeFormat.ToStringDateTime(WRResult[0].Date)));

            // The rows are copied into a new List before sorting, and the sort receives that list.
            var data_Transf_WS_ph_Tap = SortWR.Sort_WS_Ph_Tap_split(new List<TrafoProfilStructure.WRResultsRow>(WRResult));
            WriteTableHeader(Tbl_MultiMeas1);
            WriteTableHeader(Tbl_MultiMeas2);
            WriteTableHeader(Tbl_MultiMeas3);
            foreach (var data_WS in data_Transf_WS_ph_Tap)
            {
                // Here the try/catch wraps the whole group, so an exception in one row drops the
                // rest of that group, unlike the per-row catch in the other overload.
                try
                {
                    if (data_WS.Count == 0)
                        continue;

                    string s_ws = data_WS[0].SetupTapsRow.WindingSystemRow.WS.ToString();
                    string phase = data_WS[0].Phase;
                    // The connection is put in square brackets, matching the "[Caption]" column
                    // title.
                    string conn = "[" + data_WS[0].Connect + "]";
                    if (Transformer.Profil.Guid == 0)
                        WriteTableRow(Tbl_MultiMeas1, new string[] { "Ch" + data_WS[0].Ch, "", conn });             //Ch & Conn
                    else
                        WriteTableRow(Tbl_MultiMeas1, new string[] { s_ws, phase, conn });             //Ws & Conn
                    // Ticks 0 marks "no row seen yet", so no sequence is written before the first
                    // row. After that, the sequence is written each time HeaderId changes. Rows
                    // with headers A, A, B get one sequence before the B row, plus the one after
                    // the group.
                    DateTime oldHeaderID = new DateTime(0);
                    foreach (TrafoProfilStructure.WRResultsRow resultRow in data_WS)
                    {
                        if (oldHeaderID.Ticks != 0 && oldHeaderID != resultRow.HeaderId)
                            WriteDirect("\x1BF\x00\x08");
                        oldHeaderID = resultRow.HeaderId;
                        string s1 = resultRow.TimeRel.PadRight(8).Substring(0, 8);
                        // The tap label is cut or padded to exactly 3 characters, so "12A" stays
                        // as it is and "N" becomes "N  ".
                        string s2 = resultRow.SetupTapsRow.BezeichnungCond.PadRight(3).Substring(0, 3);
                        string s5 = resultRow.Rpre;
                        string s4 = "";

                        if (resultRow.WRHeaderRow.TCTEnable || resultRow.WRHeaderRow.LCEnabled)
                            s4 = PrinterUSB.PrtResistorFormat(resultRow.R, resultRow.I, resultRow.RValue, Math.Max(resultRow.I, resultRow.IRange));

                        WriteTableRow(Tbl_MultiMeas2, new string[] { s1, s2, s5, s4 });
                        Print_WRResult_Temp(Tbl_MultiMeas3, resultRow);
                    }
                    // Closes every non-empty group, as in the other overload.
                    WriteDirect("\x1BF\x00\x08");
                }
                catch { }
            }
        }

        /// <summary>
        /// Prints the transformer identification block in P4: the title with W1, then the fields
        /// with W0. The caption line is left out when the caption is empty.
        /// </summary>
        public void Print_ProfilHeader(Transformer Transformer, TrafoProfilStructure.WRHeaderRow[] Headers)
        {
            Write("\x1B" + "P4");

            Write("\x1B" + "W1");
            WriteLine("Transformer");

            Write("\x1B" + "W0");
            string cap = Transformer.Profil.CaptionASCII;
            if (!string.IsNullOrEmpty(cap))
                WriteLine("      ", cap);
            WriteLine("Name: ", Transformer.Profil.Name);
            WriteLine("Type: ", Transformer.Profil.AddInfoTrafoType);
            WriteLine("S/N:  ", Transformer.Profil.AddInfoTrafoSN);
            WriteLine("Loc:  ", Transformer.Profil.AddInfoTrafoLocation);
            WriteLine("Rem:  ", Transformer.Profil.AddInfoTrafoRemarks);
            // The reference temperature is printed only for profiles with a non-zero Guid, with
            // one decimal, so 75 gives "75.0°".
            if (Transformer.Profil.Guid != 0)
                WriteLine("Tref: ", string.Format("{0:F1}°", Transformer.Profil.WRTCRef));
            WriteLine("Std:  ", Transformer.Profil.Standard.ToString());
            WriteLine();
        }

        /// <summary>
        /// Prints free text after the logo, one printer line per '\n'. Any '\r' stays in the text,
        /// and three empty lines follow at the end.
        /// </summary>
        public void PrintSomeText(string Text)
        {
            PrintLogo();
            WriteLine();

            foreach (var s in Text.Split('\n'))
            {
                string l = s;

                // Tags are replaced one line at a time with escape sequences, L1 for <b> and L0
                // for </b>. A <b> on one line and </b> on a later line still work, because the
                // printer keeps its state between lines.
                l = l.Replace("<b>", "\x1B" + "L1");
                l = l.Replace("</b>", "\x1B" + "L0");
                // <tab> becomes exactly 8 spaces, not a jump to a tab stop.
                l = l.Replace("<tab>", "        ");
                WriteLine(l);
            }

            WriteLine();
            WriteLine();
            WriteLine();
        }

        /// <summary>
        /// Feeds five empty lines.
        /// </summary>
        public void PrintLineFeed()
        {
            WriteLine();
            WriteLine();
            WriteLine();
            WriteLine();
            WriteLine();
        }

        /// <summary>
        /// Builds one fixed-width result line from up to three cells, selecting printer modes
        /// inside the line. The length tests use the untrimmed s1, and the cells are trimmed
        /// afterwards. PadRight(12) before Substring(0, 11) means the cut never runs past the end.
        /// </summary>
        private string PrtMeasLineFormat(bool Rcorrected, string s1, string s2, string s3)
        {
            string s;
            // Without correction, s1 of up to 12 characters takes 12 columns and s2 takes 11. A
            // longer s1 is cut to 16, so a 20-character name keeps its first 16.
            if (!Rcorrected)
            {
                if (s1.Length <= 12)
                    s = string.Format("{4}{0} {4}{1}", s1.Trim().PadRight(12).Substring(0, 12), s2.Trim().PadRight(12).Substring(0, 11), string.Empty, "\x1B" + "P4", "\x1B" + "P1");
                else
                    s = string.Format("{3}{0} {4}{1}", s1.Trim().PadRight(20).Substring(0, 16), s2.Trim().PadRight(12).Substring(0, 11), string.Empty, "\x1B" + "P4", "\x1B" + "P1");
            }
            else
            {
                // With correction, s1 of up to 8 characters gives the same 8/11/11 layout as
                // FormatLine_AutoPrint. A longer s1 is cut to 12, s3 to 10, and other escape
                // selections are used.
                if (s1.Length <= 8)
                    s = string.Format("{3}{0} {1} {2}{4}", s1.Trim().PadRight(8).Substring(0, 8), s2.Trim().PadRight(12).Substring(0, 11), s3.Trim().PadRight(12).Substring(0, 11), "\x1B" + "P4", "\x1B" + "P1");
                else
                    s = string.Format("{3}{0} {5}{1} {2}{4}", s1.Trim().PadRight(18).Substring(0, 12), s2.Trim().PadRight(12).Substring(0, 11), s3.Trim().PadRight(12).Substring(0, 10), "\x1B" + "P2", "\x1B" + "P1", "\x1B" + "P4");
            }
            return s;
        }

        /// <summary>
        /// Formats one temperature for Print_WRResultsTemp. NaN or any value at or below -100
        /// counts as no reading: str is empty and the method returns TempCorrEn. A valid value sets
        /// NotEmpty, is formatted with one decimal in the current culture (23.456 gives "23.5") and
        /// returns false.
        /// </summary>
        public static bool subFormatTemp(out string str, float t, bool TempCorrEn, ref bool NotEmpty)
        {
            bool r = false;
            if (float.IsNaN(t) ||
                t <= -100.0f)
            {
                str = "";
                // The method returns true only when the sensor's correction is enabled but the
                // sensor has no reading.
                r |= TempCorrEn;
            }
            else
            {
                // NotEmpty is only ever set to true, never reset, so the caller must start it at
                // false. One valid sensor out of four is enough to print the temperature line.
                NotEmpty = true;
                str = string.Format("{0:0.0}", t);
            }

            return r;
        }

        /// <summary>
        /// Prints one auto-print block: an optional header, the time and current of the first row,
        /// one line per row sorted by SortWR.Sort_WSCh, and a temperature line. The time, current
        /// and temperatures come from the first row only, and all rows are taken to share its
        /// header. An empty array prints nothing.
        /// </summary>
        public void Print_WRResultsTemp(TrafoProfilStructure.WRResultsRow[] DataRows, bool ShowHeader)
        {
            if (DataRows.Length == 0) return;
            TrafoProfilStructure.WRResultsRow dataRow = DataRows[0];
            TrafoProfilStructure.WRHeaderRow ResultHeader = DataRows[0].WRHeaderRow;
            // The Rcorr column and values are shown when LC or TCT is enabled in the first row's
            // header.
            bool rDisp = ResultHeader.LCEnabled | ResultHeader.TCTEnable;

            if (ShowHeader)
            {
                WriteLine(FormatLine_AutoPrint("Cap", "Rmeas", rDisp ? "Rcorr" : ""));
            }
            // The time is cut at the first '.', so "00:12:34.5" becomes "00:12:34". A '.' at
            // position 0 is kept, because pos must be greater than 0.
            string tim = dataRow.TimeRel;
            int pos = tim.IndexOf('.');
            if (pos > 0)
                tim = tim.Substring(0, pos);

            // The time line starts with the P4 escape and ends with the current formatted by
            // Main.FormatCurrent.
            WriteLine(string.Format("{1}Time {0}   {2}", tim, "\x1B" + "P4", Main.FormatCurrent(dataRow.I)));

            string s1, s2, s3, s4;
            //Print temperatures
            bool TempCorrEn = false;
            bool NotEmpty = false;
            // Each sensor is formatted and may set NotEmpty. The temperature line after the rows
            // is printed only if at least one sensor gave a valid reading, and an empty sensor
            // shows just "°C" in its place.
            TempCorrEn |= subFormatTemp(out s1, dataRow.Temp1, ResultHeader.TCT1Enable, ref NotEmpty);
            TempCorrEn |= subFormatTemp(out s2, dataRow.Temp2, ResultHeader.TCT2Enable, ref NotEmpty);
            TempCorrEn |= subFormatTemp(out s3, dataRow.Temp3, ResultHeader.TCT3Enable, ref NotEmpty);
            TempCorrEn |= subFormatTemp(out s4, dataRow.TempExt, ResultHeader.TCTExtEnable, ref NotEmpty);

            //Print WS Channel
            List<TrafoProfilStructure.WRResultsRow> PrintRows = SortWR.Sort_WSCh(DataRows);
            // Each sorted row gets a line with its connection, Rpre and, when correction is on, R;
            // when it is off, the third cell is blank.
            foreach (TrafoProfilStructure.WRResultsRow row in PrintRows)
            {
                string s = FormatLine_AutoPrint(row.Connect, row.Rpre, rDisp ? row.R : "");
                WriteLine(s);
            }

            //Print temperatures
            if (NotEmpty)
                WriteLine(string.Format("T   {3}{0}{6} °C{3}  {1}{6} °C{3}  {2}{6} °C{3}  {7}{6} °C{4}",
                                    s1, s2, s3, "\x1B" + "P4", "\x1B" + "P1",
                                    "\x1B" + "P3", "\x1B" + "P2", s4));

            WriteLine();
        }

        /// <summary>
        /// Fixed-width line in P4 with P1 selected again at the end: s1 takes 8 characters, s2 and
        /// s3 take 11 each, separated by spaces. Cells are trimmed first, so "  a: H1-H2" is
        /// treated as "a: H1-H2" and fills all 8 columns exactly.
        /// </summary>
        public string FormatLine_AutoPrint(string s1, string s2, string s3)
        {
            return string.Format("{3}{0} {1} {2}{4}", s1.Trim().PadRight(8).Substring(0, 8), s2.Trim().PadRight(12).Substring(0, 11), s3.Trim().PadRight(12).Substring(0, 11), "\x1B" + "P4", "\x1B" + "P1");
        }

        /// <summary>
        /// Turns a temperature coefficient into display text. Only exact float equality with 234.5
        /// or 225 selects the Config_TempCorrCu or Config_TempCorrAl resource text with the value
        /// in brackets. Any other value is shown with one decimal, so 230 gives "230.0°C".
        /// </summary>
        private string prepareCoeffString(float Coeff)
        {
            if (Coeff == 234.5f)
                return ResWR.MainRes.Config_TempCorrCu + " (234.5°C)";
            else if (Coeff == 225f)
                return ResWR.MainRes.Config_TempCorrAl + " (225°C)";
            else
                return Coeff.ToString("0.0") + "°C";
        }

        #region LOGOs
        /// <summary>
        /// Fixed printer byte sequence, passed whole to the inherited PrintLogo overload in the
        /// fallback branch; it is printed first, before the model table.
        /// </summary>
        static readonly byte[] LOGO_Peldetix = {
                                                27,109,2,
                                                27,103,8,238,0,0,8,254,0,0,4,
                                                27,103,8,238,0,0,28,254,0,0,14,
                                                27,103,8,238,0,0,28,254,0,0,14,
                                                27,103,8,238,0,0,62,254,0,0,15,
                                                27,103,8,238,0,0,62,254,0,0,31,
                                                27,103,9,238,0,0,126,254,0,1,31,128,
                                                27,103,9,238,0,0,126,254,0,1,31,128,
                                                27,103,9,238,0,0,127,254,0,1,63,128,
                                                27,103,10,238,0,1,127,128,255,0,1,63,128,
                                                27,103,10,238,0,1,127,128,255,0,1,127,128,
                                                27,103,10,238,0,1,127,192,255,0,1,255,128,
                                                27,103,9,238,0,5,127,224,0,1,255,128,
                                                27,103,9,238,0,5,127,240,0,1,255,128,
                                                27,103,9,238,0,5,127,248,0,7,255,128,
                                                27,103,30,255,255,0,128,253,0,0,7,254,0,0,31,249,255,2,254,0,31,249,255,4,254,0,1,255,240,247,0,0,28,
                                                27,103,28,255,255,0,128,253,0,0,7,254,0,0,63,248,255,1,128,127,248,255,3,0,1,255,252,247,0,0,28,
                                                27,103,24,255,255,0,128,253,0,0,7,254,0,0,31,238,255,4,254,0,1,255,254,247,0,0,28,
                                                27,103,25,2,225,195,128,253,0,0,7,250,0,0,127,245,255,0,128,252,0,1,56,30,247,0,0,28,
                                                27,103,23,2,225,195,128,253,0,0,7,253,0,238,255,0,192,255,0,1,56,7,247,0,0,28,
                                                27,103,43,8,225,195,128,254,0,31,152,63,255,254,0,0,15,251,255,4,224,15,255,252,1,251,255,0,254,254,0,13,56,7,0,254,15,223,192,3,248,3,241,224,255,252,
                                                27,103,43,8,225,195,131,255,128,127,248,63,255,251,0,0,7,254,255,4,224,1,255,224,1,254,255,0,248,251,0,13,56,7,3,255,143,255,240,15,254,3,243,248,255,252,
                                                27,103,43,8,225,195,135,255,192,255,248,63,255,253,0,0,63,252,255,4,192,0,127,128,0,251,255,0,128,254,0,13,56,15,7,255,207,255,248,31,255,3,247,248,255,252,
                                                27,103,41,7,1,192,15,131,224,240,56,7,252,0,0,15,252,255,4,224,0,30,0,1,252,255,0,254,253,0,12,56,62,15,131,225,248,124,62,15,128,127,56,28,
                                                27,103,41,7,1,192,14,0,240,224,24,7,249,0,0,127,255,255,4,224,0,12,0,1,254,255,0,128,251,0,12,63,254,14,0,241,224,28,56,3,128,124,0,28,
                                                27,103,39,7,1,192,28,0,112,255,0,7,251,0,252,255,4,240,60,12,15,3,252,255,0,192,253,0,12,63,248,28,0,113,224,30,112,1,192,120,0,28,
                                                27,103,40,7,1,192,31,255,240,127,240,7,251,0,0,63,253,255,0,240,255,127,1,191,131,252,255,252,0,12,63,248,31,255,241,192,14,112,1,192,112,0,28,
                                                27,103,41,7,1,192,31,255,240,31,248,7,249,0,0,15,255,255,0,248,254,255,0,199,255,255,0,254,250,0,12,56,60,31,255,241,192,14,112,1,192,112,0,28,
                                                27,103,41,2,1,192,28,254,0,1,124,7,251,0,0,15,253,255,4,252,231,255,249,207,253,255,0,252,252,0,12,56,30,28,0,1,192,14,112,1,192,112,0,28,
                                                27,103,33,7,1,192,30,0,1,192,28,7,251,0,0,3,244,255,0,240,252,0,12,56,15,30,0,1,224,30,56,3,192,112,0,28,
                                                27,103,36,9,1,192,15,128,241,224,60,7,1,192,251,0,0,7,248,255,0,252,250,0,13,56,7,15,128,241,248,124,62,15,128,112,0,28,7,
                                                27,103,37,9,31,252,7,255,241,255,248,7,255,192,253,0,0,1,244,255,0,224,253,0,14,1,255,7,231,255,241,255,248,31,255,7,255,224,31,255,
                                                27,103,37,9,31,252,3,255,225,255,240,3,255,128,253,0,0,1,244,255,0,224,253,0,14,1,255,3,227,255,225,223,240,15,254,7,255,224,15,254,
                                                27,103,34,8,31,252,0,255,1,223,192,0,252,251,0,244,255,0,192,253,0,14,1,255,1,224,255,1,207,192,3,248,7,255,224,3,240,
                                                27,103,11,237,0,2,15,255,254,242,0,1,1,192,
                                                27,103,10,236,0,1,127,128,242,0,1,1,192,
                                                27,103,5,219,0,1,1,192,
                                                27,103,5,219,0,1,1,192,
                                                27,103,5,219,0,1,1,192,
                                                27,103,5,219,0,1,1,192,
                                                27,103,5,219,0,1,7,240,
                                                27,103,5,219,0,1,7,240
                                            };


        /// <summary>
        /// Fixed printer byte sequence for Config.WRTypes.WR50_2, printed in the fallback branch
        /// after the first logo table.
        /// </summary>
        static readonly byte[] LOGO_WR50_2 = {
                                                27,109,2,
                                                27,103,2,209,0,27,103,8,244,0,0,32,249,0,0,32,
                                                27,103,19,244,0,3,224,0,3,254,252,0,8,224,0,124,99,255,195,241,224,31,
                                                27,103,25,244,0,0,96,255,0,0,199,255,0,0,4,255,0,9,96,0,48,97,24,227,243,96,51,128,
                                                27,103,25,244,0,0,96,255,0,0,195,255,0,0,12,255,0,9,96,0,56,225,24,98,6,48,33,128,
                                                27,103,25,244,0,0,96,255,0,0,195,255,0,0,12,255,0,9,96,0,56,242,24,98,6,48,33,128,
                                                27,103,22,244,0,18,110,121,192,198,7,60,255,28,60,110,0,25,50,24,195,230,48,1,128,
                                                27,103,21,244,0,17,119,48,128,216,9,152,76,102,68,115,0,25,50,27,2,118,48,3,
                                                27,103,22,244,0,4,99,25,0,204,1,255,140,10,102,196,99,0,26,52,25,128,54,48,2,
                                                27,103,22,244,0,4,99,25,0,198,7,255,140,10,126,192,99,0,30,28,24,192,54,55,196,
                                                27,103,22,244,0,10,99,30,0,198,25,143,12,96,192,99,0,255,28,4,24,196,54,48,8,
                                                27,103,23,244,0,11,102,14,0,195,25,135,12,112,224,99,0,12,255,24,4,102,99,96,31,128,
                                                27,103,23,244,0,10,120,14,3,243,223,199,15,60,124,243,128,255,8,5,126,123,193,192,63,128,

                                                27,103,8,243,0,0,4,254,0,0,2,
                                                27,103,8,243,0,0,4,254,0,0,2,
                                                27,103,8,243,0,0,72,254,0,0,4,
                                                27,103,9,243,0,1,112,3,255,255,0,248,
                                                27,103,2,209,0
                                            };

        /// <summary>
        /// Fixed printer byte sequence for Config.WRTypes.WR50_12, printed in the fallback branch
        /// after the first logo table.
        /// </summary>
        static readonly byte[] LOGO_WR50_12 = {
                                                27,109,2,
                                                27,103,2,209,0,27,103,8,244,0,0,32,249,0,0,32,
                                                27,103,21,244,0,3,224,0,3,254,252,0,10,224,0,124,99,255,195,241,224,7,15,128,
                                                27,103,26,244,0,0,96,255,0,0,199,255,0,0,4,255,0,10,96,0,48,97,24,227,243,96,15,25,192,
                                                27,103,26,244,0,0,96,255,0,0,195,255,0,0,12,255,0,10,96,0,56,225,24,98,6,48,11,16,192,
                                                27,103,26,244,0,0,96,255,0,0,195,255,0,0,12,255,0,10,96,0,56,242,24,98,6,48,3,16,192,
                                                27,103,23,244,0,19,110,121,192,198,7,60,255,28,60,110,0,25,50,24,195,230,48,3,0,192,
                                                27,103,23,244,0,19,119,48,128,216,9,152,76,102,68,115,0,25,50,27,2,118,48,3,1,128,
                                                27,103,23,244,0,4,99,25,0,204,1,255,140,11,102,196,99,0,26,52,25,128,54,48,3,1,
                                                27,103,23,244,0,4,99,25,0,198,7,255,140,11,126,192,99,0,30,28,24,192,54,55,195,2,
                                                27,103,23,244,0,10,99,30,0,198,25,143,12,96,192,99,0,255,28,5,24,196,54,48,3,4,
                                                27,103,24,244,0,11,102,14,0,195,25,135,12,112,224,99,0,12,255,24,5,102,99,96,7,207,192,
                                                27,103,24,244,0,10,120,14,3,243,223,199,15,60,124,243,128,255,8,6,126,123,193,192,15,223,192,

                                                27,103,8,243,0,0,4,254,0,0,2,
                                                27,103,8,243,0,0,4,254,0,0,2,
                                                27,103,8,243,0,0,72,254,0,0,4,
                                                27,103,9,243,0,1,112,3,255,255,0,248,
                                                27,103,2,209,0
                                            };

        /// <summary>
        /// Fixed printer byte sequence for Config.WRTypes.WR14, printed in the fallback branch
        /// after the first logo table.
        /// </summary>
        static readonly byte[] LOGO_WR14 = {
                                                27,109,2,
                                                27,103,2,209,0,27,103,8,243,0,0,32,249,0,0,32,
                                                27,103,18,243,0,3,224,0,3,254,252,0,7,224,0,121,231,255,135,128,64,
                                                27,103,23,243,0,0,96,255,0,0,199,255,0,0,4,255,0,7,96,0,48,194,48,193,128,192,
                                                27,103,23,243,0,0,96,255,0,0,195,255,0,0,12,255,0,7,96,0,48,194,48,193,129,192,
                                                27,103,23,243,0,0,96,255,0,0,195,255,0,0,12,255,0,7,96,0,24,226,48,193,129,192,
                                                27,103,20,243,0,16,110,121,192,198,7,60,255,28,60,110,0,25,100,48,193,130,192,
                                                27,103,20,243,0,16,119,48,128,216,9,152,76,102,68,115,0,25,100,63,129,132,192,
                                                27,103,21,243,0,4,99,25,0,204,1,255,140,9,102,196,99,0,13,52,51,1,136,192,
                                                27,103,21,243,0,4,99,25,0,198,7,255,140,9,126,192,99,0,14,52,49,129,143,224,
                                                27,103,20,243,0,16,99,30,0,198,25,143,12,96,192,99,0,6,24,49,129,143,224,
                                                27,103,20,243,0,16,102,14,0,195,25,135,12,112,224,99,0,6,24,48,193,128,192,
                                                27,103,20,243,0,16,120,14,3,243,223,199,15,60,124,243,128,6,24,252,247,224,192,

                                                27,103,8,242,0,0,4,254,0,0,2,
                                                27,103,8,242,0,0,4,254,0,0,2,
                                                27,103,8,242,0,0,72,254,0,0,4,
                                                27,103,9,242,0,1,112,3,255,255,0,248,
                                                27,103,2,209,0
                                            };

        /// <summary>
        /// Fixed printer byte sequence for Config.WRTypes.WR100, printed in the fallback branch
        /// after the first logo table.
        /// </summary>
        static readonly byte[] LOGO_WR100 = {
                                                27,109,2,
                                                27,103,2,209,0,27,103,8,243,0,0,32,249,0,0,32,
                                                27,103,20,243,0,3,224,0,3,254,252,0,5,224,0,121,231,255,135,255,131,0,128,
                                                27,103,24,243,0,0,96,255,0,0,199,255,0,0,4,255,0,8,96,0,48,194,48,193,134,198,192,
                                                27,103,24,243,0,0,96,255,0,0,195,255,0,0,12,255,0,8,96,0,48,194,48,193,140,108,96,
                                                27,103,24,243,0,0,96,255,0,0,195,255,0,0,12,255,0,8,96,0,24,226,48,193,140,108,96,
                                                27,103,21,243,0,17,110,121,192,198,7,60,255,28,60,110,0,25,100,48,193,140,108,96,
                                                27,103,21,243,0,17,119,48,128,216,9,152,76,102,68,115,0,25,100,63,129,140,108,96,
                                                27,103,22,243,0,4,99,25,0,204,1,255,140,10,102,196,99,0,13,52,51,1,140,108,96,
                                                27,103,22,243,0,4,99,25,0,198,7,255,140,10,126,192,99,0,14,52,49,129,140,108,96,
                                                27,103,21,243,0,17,99,30,0,198,25,143,12,96,192,99,0,6,24,49,129,140,108,96,
                                                27,103,21,243,0,17,102,14,0,195,25,135,12,112,224,99,0,6,24,48,193,134,198,192,
                                                27,103,21,243,0,17,120,14,3,243,223,199,15,60,124,243,128,6,24,252,247,227,131,128,

                                                27,103,8,242,0,0,4,254,0,0,2,
                                                27,103,8,242,0,0,4,254,0,0,2,
                                                27,103,8,242,0,0,72,254,0,0,4,
                                                27,103,9,242,0,1,112,3,255,255,0,248,
                                                27,103,2,209,0
                                            };
        #endregion

    }//Printer

}//namespace
