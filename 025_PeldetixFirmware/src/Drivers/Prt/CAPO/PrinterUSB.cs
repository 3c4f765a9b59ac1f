/*
 * Prints report pages through the base USB printer class, using one shared instance. The pages
 * hold measurement result tables with time, Cxp, tanδ or PF, test voltage, frequency, temperature,
 * current and power columns. PrintMeasurement and PrintDiagrams each open a print with NewPrint
 * and write the profile header. They then add a date block and a result table from
 * PrintResultTable for each measurement header. Both end the print with EndPrint in a finally
 * block, so the print is closed even when an exception is swallowed. Print_ProfilHeader also sets
 * the vector-diagram origin from the current print position. PrintVectorDiagrams reads that origin
 * and draws on the current page without opening a print of its own.
 */
using System;
using System.Collections.Generic;
using Peldetix.Library.CE.Drivers;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Library.CE.Res;
using Peldetix.Library.CE.Helper.String;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.Devices;
using Peldetix.DataAdapter.Diagramm;
using System.Drawing;

namespace Peldetix.Firmware.Drivers.Prt.CAPO
{
    public class PrinterUSB : Library.CE.Drivers.PrinterUSB
    {
        #region Constructor

        private const char DELTA = '\u0394';
        private const char delta = '\u03B4';

        private const string TAND = "tanδ";
        private const string PF = "PF";

        /// <summary>
        /// Lock object for the double-checked creation in GetInstance.
        /// </summary>
        private static Object mutex = new Object();
        private static PrinterUSB _this;
        private Library.CTD.Devices.IDevice _dev;
        private Config _cfg;
        private TableStruct TableDef1;
        private TableStruct TableDef0;

        // Print Vector Group settings.
        private const float VD_Sz = 1.5f;
        /// <summary>
        /// These start values are overwritten by Print_ProfilHeader on each profile header, which
        /// places the diagrams relative to the nameplate title.
        /// </summary>
        private float VD_Origin_X = 13;
        private float VD_Origin_dX = 2f;
        private float VD_Origin_Y = 4;

        /// <summary>
        /// S1 and S0 scale diagram coordinates in x and y for the print area. W0 is the pen width
        /// while diagrams are drawn.
        /// </summary>
        private const float S1 = 0.6f;
        private const float S0 = 0.6f;
        private const float W0 = 0.08f;

        private PrinterUSB() : base(Config.GetInstance, Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard)
        {
            // The device object supplies every number format used in the result table and for
            // temperature.
            _cfg = Config.GetInstance;
            _dev = _cfg.Device;

            FooterLineLeft = "Peldetix  " + _cfg.DeviceName;
            FooterLineCenter = Firmware.Res.MainRes.PrtRep_FooterLineCenter;
            // The right footer holds only a "{0}" format placeholder.
            FooterLineRight = "{0}";
        }

        #endregion

        #region Member variables

        public static PrinterUSB GetInstance
        {
            get
            {
                // The outer null check skips the lock once the instance exists. The inner check
                // stops a second thread that waited on the lock from creating another instance.
                if (_this == null)
                {
                    lock (mutex)
                    {
                        if (_this == null)
                            _this = new PrinterUSB();
                    }
                }
                return _this;
            }
        }

        #endregion

        #region Private Functions
        public string FormatTemp(DataAdapter.TrafoProfilStructure.CAPOResultRow res)
        {
            // NaN and values below -25 print as an empty cell. Otherwise the device's temperature
            // format is used, and "M" is appended when bTempUser is set. For example, a
            // user-entered 20.5 prints the formatted value followed by "M".
            if (float.IsNaN(res.Temp) || res.Temp < -25)
                return "";
            return _dev.FormatTemp.Format(res.Temp, "{0} {1}") + (res.bTempUser ? "M" : "");
        }
        void PrintResultTable(DataAdapter.Transformer Transformer, DataAdapter.TrafoProfilStructure.CAPOResultRow[] Results)
        {
            // The block runs whenever either definition is null.
            if (TableDef1 == null || TableDef0 == null)
            {
                TableDef1 = new TableStruct();
                var _tableCells = new[]{
                    new TableCell("+00:00 ", TextHorAlign.Left),
                    new TableCell("Config   ", TextHorAlign.Left),
                    new TableCell("Caption  ", TextHorAlign.Left),
                    new TableCell("Cxp            ", TextHorAlign.Left),
                    new TableCell("Tand      ", TextHorAlign.Left),
                    new TableCell("Utest   ", TextHorAlign.Left),
                    new TableCell("Freq    ", TextHorAlign.Left),
                    new TableCell("Temp "+Library.Object.Math.MathHelper.sDegree+"C", TextHorAlign.Right),
                    new TableCell("Itx    ", TextHorAlign.Left),
                    new TableCell("Itx@10k", TextHorAlign.Left),
                    new TableCell("P      ", TextHorAlign.Left),
                    new TableCell("P@10kV ", TextHorAlign.Left),
                };
                // Column widths come from these sample strings; the shorter headers set below
                // reuse those widths.
                TableDef1 = AutoFormatTable(_tableCells, 0.2);
                TableDef1.AddHeigth = TableDef1.FontHeight*0.25;
                TableDef1.AddHeigth3 = 0;
            }
            int n = 0;
            // The header order must match the order in which each row is filled below: twelve
            // columns, indexed by the running counter n.
            TableDef1.Cols[n++].Header = "Time ";
            TableDef1.Cols[n++].Header = "Config ";
            TableDef1.Cols[n++].Header = "Caption ";
            TableDef1.Cols[n++].Header = "Cxp   ";
            TableDef1.Cols[n++].Header = _cfg.bShow_PF ? PF : TAND;
            TableDef1.Cols[n++].Header = "Utest  ";
            TableDef1.Cols[n++].Header = "Freq   ";
            TableDef1.Cols[n++].Header = "Temp "+Library.Object.Math.MathHelper.sDegree + "C";
            TableDef1.Cols[n++].Header = "Itx  ";
            TableDef1.Cols[n++].Header = "Itx@10k";
            TableDef1.Cols[n++].Header = "P    ";
            TableDef1.Cols[n++].Header = "P@10kV";

            List<string[]> list = new List<string[]>(Results.Length);
            string[] strings;
            foreach (var tstres in Results)
            {
                strings = new string[TableDef1.Cols.Length];
                n = 0;
                // A TimeRel of 0 leaves the cell blank. A TimeRel of 1.5 prints as "+1.5s".
                strings[n++] = tstres.TimeRel == 0 ? "" : String.Format("+{0:F1}s", tstres.TimeRel);
                strings[n++] = tstres.Config;
                strings[n++] = tstres.Caption;
                strings[n++] = _dev.FormatCxLx_auto(tstres);
                // This column follows the same bShow_PF switch as its header, so the values are PF
                // when the header is "PF" and tanδ otherwise.
                strings[n++] = _cfg.bShow_PF ? _dev.FormatPF.Format(Library.CTD.DeviceControl.GotResultEventArgs.Calc_PF(tstres), "{0}") : _dev.FormatTand_TandPercent.Format(tstres.ftand, "{0}");
                strings[n++] = tstres.UtestRange;
                strings[n++] = tstres.FreqRange;
                strings[n++] = FormatTemp(tstres);
                strings[n++] = _dev.FormatIx.Format(tstres.Ix);
                strings[n++] = _dev.FormatIx.Format(Library.CTD.DeviceControl.GotResultEventArgs.Calc_I_at10k(tstres.Utest, tstres.Ix));
                strings[n++] = _dev.FormatPwr.Format(Library.CTD.DeviceControl.GotResultEventArgs.Calc_P(tstres), "{0}{1}").SkipEnd('W');
                strings[n++] = _dev.FormatPwr10kV.Format(Library.CTD.DeviceControl.GotResultEventArgs.Calc_P_at10kV(tstres), "{0}{1}").SkipEnd('W');
                list.Add(strings);

                // A result with oil-temperature correction gets a second row. That row holds only
                // the corrected PF or tanδ, the word "Corr" in the temperature column, and the
                // corrected power values. Each result therefore fills one or two rows.
                if (tstres.bOilTempCorr)
                {
                    strings = new string[TableDef1.Cols.Length];
                    n = 0;
                    strings[n++] = "";
                    strings[n++] = "";
                    strings[n++] = "";
                    strings[n++] = "";
                    strings[n++] = _cfg.bShow_PF ? _dev.FormatPF.Format(Library.CTD.DeviceControl.GotResultEventArgs.Calc_PFco(tstres), "{0}") : _dev.FormatTand_TandPercent.Format(Library.CTD.DeviceControl.GotResultEventArgs.Calc_Tandco(tstres), "{0}");
                    strings[n++] = "";
                    strings[n++] = "";
                    strings[n++] = "Corr";
                    strings[n++] = "";
                    strings[n++] = "";
                    strings[n++] = _dev.FormatPwr.Format(Library.CTD.DeviceControl.GotResultEventArgs.Calc_Pco(tstres), "{0}{1}").SkipEnd('W');
                    strings[n++] = _dev.FormatPwr10kV.Format(Library.CTD.DeviceControl.GotResultEventArgs.Calc_Pco_at10kV(tstres), "{0}{1}").SkipEnd('W');
                    list.Add(strings);
                }
            }
            // When TableDef0 exists, it is printed with a single empty row before the result
            // table.
            if (TableDef0 != null)
            {
                var _table = new List<string[]>();
                _table.Add(new string[0]);
                PrintTable(TableDef0, _table);
            }
            PrintTable(TableDef1, list);
        }

        private void PrintLineTab(string a, string b)
        {
            // The label goes at tab 0 and the value at tab 4, then the line is advanced.
            Print_x(0, a);
            Print_x(4, b);
            LineFeed();
        }

        private void Print_ProfilHeader(DataAdapter.TrafoProfilStructure.ProfilesRow Profil, string SnDevice)
        {
            PrintPeldetixHeader();
            PrintLine();
            SetFont("Arial", 16, true);

            /* DrawAlignedText(text, x, y, horAlign, vertAlign)
             * text: Text to be printed
             * x: X-offset, measured from the left border of the current page. Defines the horizontal mid-position of the text.
             * y: Y-offset, measured from the upper border of the current page, defines the vertical mid-position of the text.
             * horAlign: Text alignment Horizontal HorAlign.Left, Right, Center, Right
             * vertAlign  Text alignment Vertical HorAlign.Top, Bottom, Center                       */
            printce.DrawAlignedText(Firmware.Res.MainRes.PrtRep_TestReport, printce.PageWidth / 2 - 1, 1, TextHorAlign.Center, TextVertAlign.Top);
            // Moves below the centred title before the nameplate block starts.
            LineFeed(16, 2.5);

            SetFont(12, true);
            Print_x(0, Firmware.Res.MainRes.PrtRep_TitNamePlate);

            // The origin is taken just below the current line, so the vector diagrams sit beside
            // the nameplate fields printed next. PrintVectorDiagrams must run after this call to
            // use it.
            VD_Origin_X = 10;
            VD_Origin_Y = ((float)PosY + VD_Sz + 0.3f);
            VD_Origin_dX = 2;


            LineFeed();
            SetFont(9, false);
            PrintLineTab(Firmware.Res.MainRes.PrtRep_NPName, Profil.Name);
            PrintLineTab(Firmware.Res.MainRes.PrtRep_NpSN, Profil.AddInfoTrafoSN);
            PrintLineTab(Firmware.Res.MainRes.PrtRep_NpType, Profil.AddInfoTrafoType);
            PrintLineTab(Firmware.Res.MainRes.PrtRep_NpManu, Profil.AddInfoTrafoManufacturer);
            PrintLineTab(Firmware.Res.MainRes.PrtRep_NpLoc, Profil.AddInfoTrafoLocation);
            PrintLineTab(Firmware.Res.MainRes.PrtRep_NpRemarks, Profil.AddInfoTrafoRemarks);
            // The measuring device's serial line is printed only when one is given.
            if (!string.IsNullOrEmpty(SnDevice))
                PrintLineTab(Firmware.Res.MainRes.PrtRep_MeasSn, SnDevice);

            LineFeed();
        }

        private void Print_HeaderDatum(DateTime date, string SnDevice)
        {
            PrintLine(12, true, Firmware.Res.MainRes.PrtRep_TitMeasurement);
            SetFont(9, false);
            PrintLineTab(Firmware.Res.MainRes.PrtRep_MeasDate, _config.UserDateTimeFormat.ToStringDateTime(date));
        }

        #endregion

        #region Public Functions
        /// <summary>
        /// print the testresults 
        /// </summary>
        /// <param name="Transformer">transformer of connected test results</param>
        public void PrintMeasurement(DataAdapter.Transformer Transformer, DataAdapter.TrafoProfilStructure.CAPOHeaderRow[] headers)
        {
            // An empty header array returns before NewPrint, so no print is opened and EndPrint is
            // not called.
            if (headers.Length == 0) return;
            try
            {
                NewPrint();
                // The first header's device serial is used for the shared profile header.
                Print_ProfilHeader(Transformer.Profil, headers[0].DeviceNameSn);

                DateTime _dateTime;
                foreach (var header in headers)
                {
                    // When NewPage reports true, a spacer line is printed before the next
                    // measurement block.
                    if (NewPage(2.5))
                    {
                        PrintLine(36, false, "");
                    }
                    _dateTime = header.Date;
                    // A stored date on or before the fixed cutoff is treated as unset and replaced
                    // by today's date.
                    if (_dateTime <= new DateTime(2000, 1, 2)) _dateTime = DateTime.Now.Date;
                    Print_HeaderDatum(_dateTime, header.DeviceNameSn);
                    if (!string.IsNullOrEmpty(header.OilCorrTable))
                        PrintLineTab("Corr: ", header.OilCorrTable);

                    PrintLine(6, false, "");
                    SetFont(9, false);
                    PrintResultTable(Transformer, header.GetCAPOResultRows());

                    PrintLine(12, false, "");
                }
                // Numbers the pages and feeds the paper once every measurement block is printed.
                PrintFeedNumeration();
                PrintFeed();
            }
            catch { }
            finally
            {
                EndPrint();
            }
        }

        protected override string SetupDevice
        {
            get
            {
                var cfg = Config.GetInstance;
                // The fourth format argument is passed as an empty string.
                return String.Format(Firmware.Res.MainRes.Setup_AboutText,
                    cfg.GetApplicationVersion,
                    cfg.SerialNumberDash,
                    cfg.DeviceName,
                    "");
            }
        }

        public void PrintVectorDiagrams(DataAdapter.Transformer Transformer)
        {
            // A third winding system and a second vector group are optional. When missing, null
            // and 0 are passed.
            var vd = new DataAdapter.Diagramm.VectorDiagrams(Transformer.WindingSystems[0].Schaltgruppe, Transformer.WindingSystems[1].Schaltgruppe, Transformer.WindingSystems.Length > 2 ? Transformer.WindingSystems[2].Schaltgruppe : null,
                Transformer.VectorGroups[0].Kennzahl.i, Transformer.VectorGroups.Length > 1 ? Transformer.VectorGroups[1].Kennzahl.i : 0, Transformer.Profil.Standard);

            // Without labels nothing is drawn, and the line width is left unchanged.
            if (vd.VDLabels == null)
                return;

            const float sx = S1;  // print size factor, because of the small print field
            const float sy = S0;  // print size factor, because of the small print field

            double xx, yy;

            printce.FontName = "Arial";
            printce.FontSize = 12;
            double lw = printce.LineWidth;
            // The pen width is swapped to W0 for the diagrams and restored at the end.
            printce.LineWidth = W0;

            printce.FontName = "Arial";
            printce.FontSize = 8;
            for (int i = 0; i < 3; i++)
            {
                // Each of the three diagrams is shifted up by its scaled alignment value. The loop
                // expects AlignY, VDLabels and VDLines to hold at least three entries, while null
                // inner lists are skipped.
                float y0 = sy * vd.AlignY()[i];

                // Diagrams are placed side by side. With origin X 10 and step 2, a label at x 2 in
                // diagram 1 lands at 2*0.6+10+2*1 = 13.2.
                float ix0 = VD_Origin_X + VD_Origin_dX * i;
                float iy0 = VD_Origin_Y;

                if (vd.VDLabels[i] != null)
                {
                    foreach (VectorDiagrams.VGLabel VDLabel in vd.VDLabels[i])
                    {
                        if (String.IsNullOrEmpty(VDLabel.Text)) continue;
                        xx = VDLabel.xy.PosX * sx + ix0;
                        yy = VDLabel.xy.PosY * sy + iy0;
                        yy = yy - y0;
                        printce.DrawAlignedText(VDLabel.Text, xx, yy, TextHorAlign.Center, TextVertAlign.Center);
                    }
                }

                float x1, y1, x2, y2;

                if (vd.VDLines[i] != null)
                {
                    foreach (VectorDiagrams.Linie VectorLine in vd.VDLines[i])
                    {
                        x1 = VectorLine.P1.PosX * sx + ix0;
                        y1 = VectorLine.P1.PosY * sy + iy0;
                        x2 = VectorLine.P2.PosX * sx + ix0;
                        y2 = VectorLine.P2.PosY * sy + iy0;

                        y1 = y1 - y0;
                        y2 = y2 - y0;
                        printce.DrawLine(x1, y1, x2, y2);
                    }
                }
            }
            // Restores the caller's pen width.
            printce.LineWidth = lw;
        }

        public void PrintDiagrams(DataAdapter.Transformer Transformer, DataAdapter.TrafoProfilStructure.CAPOHeaderRow Header, Bitmap ChartCx, Bitmap ChartPF, Firmware.Capo.MeasurementData.Chart.ShowChart.FormatAxis XAxis, Firmware.Capo.MeasurementData.Chart.ShowChart.FormatAxis YAxisCx, Firmware.Capo.MeasurementData.Chart.ShowChart.FormatAxis YAxisPF)
        {
            try
            {
                // The status form is shown while the page is built and is disposed before EndPrint
                // runs in the outer finally.
                using (var frm = new StatusForm())
                {
                    frm.Show(Firmware.Res.MainRes.Printing_StatusTitle, Firmware.Res.MainRes.Printing_StatusDiagram, false);

                    NewPrint();
                    PrintPeldetixHeader();
                    Print_ProfilHeader(Transformer.Profil, Header.DeviceNameSn);
                    PrintLine(12, true, "");
                    // The two chart captions go at tabs 0 and 9, and the charts below them are 8
                    // units wide each, so they print side by side.
                    Print_x(0, string.Format(Firmware.Res.MainRes.ShowChart_ChartX, YAxisCx.Name));
                    Print_x(9, string.Format(Firmware.Res.MainRes.ShowChart_ChartX, YAxisPF.Name));
                    PrintLine();
                    PrintLine();
                    PrintPicture_x_width(ChartCx, 0, 8);
                    PrintPicture_x_width(ChartPF, 9, 8);
                    PrintLine("");

                    // These blank lines move the print position past the chart pictures before the
                    // measurement block.
                    PrintLine();
                    PrintLine();
                    PrintLine();
                    PrintLine();
                    PrintLine();
                    PrintLine();
                    PrintLine();
                    PrintLine();
                    PrintLine();
                    PrintLine();
                    DateTime _dateTime = Header.Date;
                    // As in PrintMeasurement, a date on or before the cutoff is replaced by
                    // today's date.
                    if (_dateTime <= new DateTime(2000, 1, 2)) _dateTime = DateTime.Now.Date;
                    Print_HeaderDatum(_dateTime, Header.DeviceNameSn);
                    PrintLine(6, false, "");
                    SetFont(9, false);
                    PrintResultTable(Transformer, Header.GetCAPOResultRows());
                    PrintFeed();
                }
            }
            catch { }
            finally
            {
                EndPrint();
            }
        }

        #endregion
    }
}
