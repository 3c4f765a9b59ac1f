/*
 * Formats and prints measurement reports, diagnostics and a test page through one printer driver
 * held by a lazily created singleton. PrintMeasurement stores the header row, starts a background
 * thread and blocks on a modal message box. The thread prints the header and profile. It then
 * prints either one combined graph and a summary per winding series, or, for each series, a
 * summary, a graph and detail tables. Closing the box sets Abort, which the thread checks between
 * series and between sections, and the thread closes the box itself when it finishes. Table rows
 * use fixed-width columns built by PrintImpLine.
 */
using Peldetix.Controls.CT1;
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.Device.Driver.CTxx;
using Peldetix.Firmware.CT1.Filehandling;
using Peldetix.Firmware.CT1.Filehandling.Model;
using Peldetix.Library.CE;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CE.Drivers;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CT1;
using Peldetix.Library.CT1.Devices;
using Peldetix.Library.CT1.DeviceControl;
using Peldetix.Library.CT1.MeasurementData;
using Resco.Controls.SmartGrid;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Res = Peldetix.Firmware.CT1.Res;

namespace Peldetix.Firmware.Drivers.Prt
{
    public class Printer
    {
    
        /// <summary>
        /// Driver replaced on each detection; every print method goes through it.
        /// </summary>
        private IPrinter _prt;
        private static Config _config;
        private static IDeviceControl _dc;
        private static Printer _this;
        private Library.CT1.Devices.IDevice _dev;

        /// <summary>
        /// Graph bitmap sizes, chosen in PrintGraph by the configured graph size: Normal uses the
        /// 572x640 size and any other value uses 572x660.
        /// </summary>
        public static Size SizeGraphPrinterFull = new Size(572, 640);
        public static Size SizeGraphPrinterRedu = new Size(572, 660);
        private bool _PortOpen;
        /// <summary>
        /// Set by PrintMeasurement once its message box closes and read by the print thread between
        /// sections; reset to false when a new print starts.
        /// </summary>
        private bool Abort;

        /// <summary>
        /// Header row of the current print job; PrintMeasurementSummary reads its profile for the
        /// turns-ratio text, so it must be set before the thread runs.
        /// </summary>
        private CTHeaderRow ctheader;
        private Thread thread;

        /// <summary>
        /// Width that table labels are padded to before the ":  " separator.
        /// </summary>
        private int lengthDesc = 11;

        /// <summary>
        /// Private so that instances are only created through GetInstance. It needs Main's device
        /// control to exist already.
        /// </summary>
        private Printer()
        {
            _config = Config.GetInstance;
            _dev = Peldetix.Firmware.CT1.Main.GetInstance().DC.Device.CTDevice;
            _dc = Peldetix.Firmware.CT1.Main.GetInstance().DC;
            DetectPrinter();
        }

        void _options_ActionDetectPrinter(object sender, EventArgs e)
        {
            DetectPrinter();
        }

        /// <summary>
        /// Records whether a printer COM port is configured (0 means none), closes any previous
        /// driver and creates a new one from the current settings.
        /// </summary>
        private void DetectPrinter()
        {
            _PortOpen = !(_config.ComPortPrinter == 0);
            if (_prt != null)
            {
                _prt.Close();
            }
            _prt = null;
            _prt = new Peldetix.Library.CE.Drivers.PrinterMartel(Peldetix.Library.CE.Settings.Config.GetInstance);
            _prt.IsType();

        }

        static object mutex = new object();

        /// <summary>
        /// Creation runs under the lock, so concurrent first calls still produce a single instance.
        /// </summary>
        public static Printer GetInstance
        {
            get
            {
                lock (mutex)
                {
                    if (_this == null)
                        _this = new Printer();
                }
                return _this;
            }
        }

        public void initPrinter()
        {
            _prt.InitPrinter();
        }

        /// <summary>
        /// to Test the Printer without Connenction to the Peldetix-Equipment
        /// </summary>
        public void PrinterTest()
        {
            initPrinter();
            PrintLogo();
        }

        public void PrintLogo()
        {
            _prt.PrintLogo();
        }


        public void PrintDiagnostics(string txtInfo)
        {
            initPrinter();
            PrintLogo();

            _prt.WriteLine(Peldetix.Firmware.CT1.Res.MainResCT.Debug_PrintDiagnosticsTitle);
            _prt.WriteLine(DateTime.Now.ToString());
            _prt.WriteLine(Peldetix.Firmware.CT1.Res.MainResCT.Debug_PrintDiagnosticsTitleSeparator);
            _prt.WriteLine();

            // Line feeds are removed and the text is split on carriage returns, so "a\r\nb" and
            // "a\rb" both print as two lines.
            string[] linesDiag = txtInfo.Replace("\n", String.Empty).Split('\r');
            // Written straight to the printer, ahead of the diagnostic lines, without line
            // formatting.
            _prt.WriteDirect("\u001B!\u0002");

            foreach (string lineinfo in linesDiag)
            {
                _prt.WriteLine(lineinfo);
                // Pauses 50 ms after each line, so a long diagnostic text slows the whole call
                // down in proportion.
                System.Threading.Thread.Sleep(50);
            }

            _prt.PrintLineFeed();

        }

        /// <summary>
        /// Prints the logo, a title with the device name and serial number, a divider, then the
        /// nameplate profile table.
        /// </summary>
        public void PrintMeasurementHeader(Result result)
        {
            PrintLogo();
            _prt.WriteLine(String.Format("      Results  {0}  {1}", result.DeviceName, result.DeviceSN));
            _prt.WriteLine();
            _prt.WriteHorizontalLine();
            _prt.WriteLine();

            PrintMeasurementProfile(result);

        }

        public void PrintMeasurementProfile(Result result)
        {
            PrintMeasurementTableLine(lengthDesc, Res.MainResCT.SetCT_Date_Default, result.GetDateTime().ToString("dd.MM.yyyy  HH:mm"));
            PrintMeasurementTableLine(lengthDesc, Res.MainRes.TransformerInfo_NamePlateName, result.Name);
            PrintMeasurementTableLine(lengthDesc, Res.MainRes.TransformerInfo_NamePlateSN, result.SerialNumber);
            PrintMeasurementTableLine(lengthDesc, Res.MainRes.TransformerInfo_NamePlateType, result.Type);
            PrintMeasurementTableLine(lengthDesc, Res.MainResCT.SetCT_Manufacturer_Short, result.Manufacturer);
            PrintMeasurementTableLine(lengthDesc, Res.MainRes.TransformerInfo_NamePlateLocation, result.Station);
            PrintMeasurementTableLine(lengthDesc, Res.MainRes.TransformerInfo_NamePlateRemarks, result.Notes);
            PrintMeasurementTableLine(lengthDesc, Res.MainResCT.SetCT_Operator_Default, result.Operator);
        }

        

        /// <summary>
        /// Pads the label to the given width and never cuts it. With width 11, "Name" becomes "Name
        /// :  " followed by the value in emphasized print and a line end.
        /// </summary>
        public void PrintMeasurementTableLine(int descriptionLength, string description, string value)
        {
            StringBuilder sb = new StringBuilder(description.PadRight(descriptionLength));
            sb.Append(":  ");
            _prt.Write(sb.ToString());
            _prt.WriteEmph(value);
            _prt.WriteLine();
        }

        /// <summary>
        /// Prints the ACT, turns-ratio and impedance tables in that order. Each one needs its print
        /// option enabled and data present, and Abort is checked before each. A
        /// NullReferenceException ends the remaining tables, but the closing blank line is still
        /// printed.
        /// </summary>
        public void PrintMeasurementResult(MeasurementResultValuesSerie serie)
        {
            try
            {
                if (this.Abort)
                    return;

                if (_config.PrintACT.Value && serie.ValuesAvailable(Library.CT1.MeasurementData.MeasurementState.ACT))
                    PrintACTVals(serie);

                if (this.Abort)
                    return;

                if (_config.PrintTR.Value && serie.ValuesAvailable(Library.CT1.MeasurementData.MeasurementState.Turnsratio))
                    PrintTRVals(serie);

                if (this.Abort)
                    return;

                if (_config.PrintImp.Value && serie.ValuesAvailable(Library.CT1.MeasurementData.MeasurementState.Impedance))
                    PrintImpVals(serie);
            }
            catch (NullReferenceException)
            {
                
            }

            _prt.WriteLine();

        }

        /// <summary>
        /// Prints a divider, the winding title, a knee point for each selected standard that has
        /// one, and the optimal turns ratio and rated value when turns ratio is selected. Any
        /// exception ends the summary silently.
        /// </summary>
        private void PrintMeasurementSummary(MeasurementResultValuesSerie serie)
        {
            try
            {
                _prt.WriteLine();
                _prt.WriteHorizontalLine();
                _prt.WriteTitle(serie._Winding.ToString());

                if (serie.GetKneepoint(MeasurementState.ResultASA1050) != null && _config.isMeasurementTypeSelected(Config.eMeasurementType.ASA1050))
                    PrintMeasurementTableLine(lengthDesc, Res.MainResCT.Res_KP_ASA1050,
                    CreateKneepointString(serie, MeasurementState.ResultASA1050));
                if (serie.GetKneepoint(MeasurementState.ResultIEEE30) != null && _config.isMeasurementTypeSelected(Config.eMeasurementType.IEEE30))
                    PrintMeasurementTableLine(lengthDesc, Res.MainResCT.Res_KP_IEEE30,
                    CreateKneepointString(serie, MeasurementState.ResultIEEE30));
                if (serie.GetKneepoint(MeasurementState.ResultIEEE45) != null && _config.isMeasurementTypeSelected(Config.eMeasurementType.IEEE45))
                    PrintMeasurementTableLine(lengthDesc, Res.MainResCT.Res_KP_IEEE45,
                    CreateKneepointString(serie, MeasurementState.ResultIEEE45));

                MeasurementResultValuesAsTurnsratio optimal;
                optimal = serie.GetTurnsratioOptimal(false);
                if (optimal != null && _config.isMeasurementTypeSelected(Config.eMeasurementType.TurnsRatio))
                {
                    string TtlUx = "";
                    string TtlPhase = "";
                    Peldetix.Firmware.CT1.frmMeasurementLive.TRErrToString(optimal, ctheader.TrafoCheckRow.ProfilesRow, ref TtlUx, ref TtlPhase, false);
                    // When no voltage text is returned, only the phase text goes on the TR line.
                    // Otherwise the voltage text goes on the TR line and the phase text on a
                    // second line with a blank label.
                    if (string.IsNullOrEmpty(TtlUx))
                    {
                        PrintMeasurementTableLine(lengthDesc, Res.MainResCT.Res_TR, TtlPhase.Trim());
                    }
                    else
                    {
                        PrintMeasurementTableLine(lengthDesc, Res.MainResCT.Res_TR, TtlUx.Trim());
                        PrintMeasurementTableLine(lengthDesc, "", TtlPhase.Trim());
                    }
                }

                if (!string.IsNullOrEmpty(serie._Winding.Inom) && _config.isMeasurementTypeSelected(Config.eMeasurementType.TurnsRatio))
                {

                    PrintMeasurementTableLine(lengthDesc, Res.MainResCT.TransformerInfo_TitRatedTR, serie._Winding.Inom);
                }

            }
            catch
            {
            }

        }

        /// <summary>
        /// Renders the series into an off-screen graph of the configured size, copies it to a
        /// Bitmap for the driver and disposes all three afterwards.
        /// </summary>
        private void PrintGraph(MeasurementResultValuesSeries series)
        {
            Size si = _config.ExciGraphSize.Value == (Int32)Config.Graphsize.Normal ?
                    SizeGraphPrinterFull : SizeGraphPrinterRedu;

            using (ExcGraph graph = new ExcGraph(si, true, _config.ExciGraphSize.Value))
            {
                graph.bShowKP45 = _config.isMeasurementTypeSelected(Config.eMeasurementType.IEEE45);
                graph.bShowKP30 = _config.isMeasurementTypeSelected(Config.eMeasurementType.IEEE30);
                graph.bShowKP11 = _config.isMeasurementTypeSelected(Config.eMeasurementType.ASA1050);
                // bShowKP is static, so setting it here affects every ExcGraph.
                ExcGraph.bShowKP = true; ;
                graph.SetResult(series);
                using (Image image = graph.getGraph())
                {
                    using (Bitmap s = new Bitmap(image))
                    {
                        _prt.WriteBitmap(s);
                    }
                }
            }
        }

       

        /// <summary>
        /// Callers must check that GetKneepoint returns non-null for this state; a null knee point
        /// would throw here.
        /// </summary>
        private string CreateKneepointString(MeasurementResultValuesSerie measurementrow, MeasurementState state)
        {
            MeasurementResultValuesAsExcitation exc = measurementrow.GetKneepoint(state);
            return exc.ToString("{0}/{1}", "{0} {1}", 4);

        }


        /// <summary>
        /// Prints ACT values in two column pairs. The first half gets the extra item on odd counts:
        /// with 5 values, rows pair 0–3, 1–4 and 2 alone, with blank right columns on the last row.
        /// </summary>
        public void PrintACTVals(MeasurementResultValuesSerie measurementrow)
        {
            List<MeasurementResultValues> PrintVals = measurementrow.FindAll(x => x.MeasurementResultMode.Equals(MeasurementState.ACT));
            if (PrintVals == null || PrintVals.Count == 0) return;


            List<MeasurementResultValues> list1 = PrintVals.GetRange(0, (PrintVals.Count + 1) / 2);
            List<MeasurementResultValues> list2 = PrintVals.GetRange(list1.Count, PrintVals.Count - list1.Count);

            _prt.WriteLine();
            _prt.WriteHorizontalLine();
            _prt.WriteLine();

            this.PrintImpLine("Ix [A]", "Ux [V]", true, "Ix [A]", "Ux [V]");
            this.PrintImpLine("", "", true, "", "");
            for (int i = 0; i < list1.Count; i++)
            {
                MeasurementResultValuesAsExcitation item = null;
                MeasurementResultValuesAsExcitation item2 = null;
                item = list1[i] as MeasurementResultValuesAsExcitation;
                // Items that are not excitation values are skipped, and the row goes with them.
                if (item != null)
                {
                    if (i < list2.Count) item2 = list2[i] as MeasurementResultValuesAsExcitation;

                    string C1;
                    string C2;
                    string C3="";
                    string C4="";

                    C1 = item.MeasurementResultIx.Format("{0}{2}");
                    C2 = ((MeasurementResultValues)item).MeasurementResultUx.Format("{0}{2}");
                    if (item2 != null)
                    {
                        C3 = ((MeasurementResultValuesAsExcitation)item2).MeasurementResultIx.Format("{0}{2}");
                        C4 = ((MeasurementResultValues)item2).MeasurementResultUx.Format("{0}{2}");
                    }                    

                    this.PrintImpLine(C1, C2, true, C3, C4);
                }
            }
        }


        /// <summary>
        /// Prints four columns, each padded or cut to exactly 7 characters, for example "123.4567"
        /// prints as "123.456". An optional vertical line separates the two column pairs.
        /// </summary>
        private void PrintImpLine(string C1, string C2, bool VertLine, string C3, string C4)
        {

            _prt.Write(" ");
            _prt.WriteEmph(C1.PadRight(7).Substring(0, 7));
            _prt.Write(" ");
            _prt.WriteEmph(C2.PadRight(7).Substring(0, 7));
            if (VertLine) _prt.Write(_prt.GetVerticalLine());
            _prt.Write(" ");
            _prt.WriteEmph(C3.PadRight(7).Substring(0, 7));
            _prt.Write(" ");
            _prt.WriteEmph(C4.PadRight(7).Substring(0, 7));
            _prt.WriteLine();
        }

        /// <summary>
        /// Prints impedance rows after sorting them with the elements' own comparison. Items that
        /// are not impedance values are skipped.
        /// </summary>
        public void PrintImpVals(MeasurementResultValuesSerie measurementrow)
        {
            List<MeasurementResultValues> PrintVals = measurementrow.FindAll(x => x.MeasurementResultMode.Equals(MeasurementState.Impedance));

            if (PrintVals == null || PrintVals.Count == 0) return;

            _prt.WriteLine();
            _prt.WriteHorizontalLine();
            _prt.WriteLine();

            this.PrintImpLine("Ix [A]", "Ux [V]", false, "Z[Ohm]", "cosB");
            this.PrintImpLine("", "", false, "", "");

            PrintVals.Sort();
            for (int i = 0; i < PrintVals.Count; i++)
            {
                MeasurementResultValuesAsImpedance v = PrintVals[i] as MeasurementResultValuesAsImpedance;
                if (v != null)
                {
                    this.PrintImpLine(v.MeasurementResultIx.Format("{0}{2}"),
                        v.MeasurementResultUx.Format("{0}{2}"), false, v.MeasurementResultRx.Format("{0}{2}"),
                        v.MeasurementResultCosB.Format("{0}"));
                }
            }
        }

        /// <summary>
        /// The table is skipped unless there are at least two turns-ratio values.
        /// </summary>
        public void PrintTRVals(MeasurementResultValuesSerie measurementrow)
        {

            List<MeasurementResultValues> PrintVals = measurementrow.FindAll(x => x.MeasurementResultMode.Equals(MeasurementState.Turnsratio));

            if (PrintVals == null || PrintVals.Count <= 1) return;

            _prt.WriteLine();
            _prt.WriteHorizontalLine();
            _prt.WriteLine();

            this.PrintImpLine("Ux [V]", "TR", false, "Angle°", "diff");


            this.PrintImpLine("", "", false, "", "");

            for (int i = 0; i < PrintVals.Count; i++)
            {
                MeasurementResultValuesAsTurnsratio x = PrintVals[i] as MeasurementResultValuesAsTurnsratio;
                if (x != null)
                {
                    // Columns are voltage, ratio, angle and error, with the ratio and the angle
                    // taken from the same value through two format strings.
                    this.PrintImpLine(x.MeasurementResultUx.Format("{0}"), x.ToString_TRAngle("{0}"),
                        false, x.ToString_TRAngle("{1}"), x.ToStringErr());
                }
            }
        }


        /// <summary>
        /// NaN gives width blanks. Otherwise the formatted value is followed by spaces so that it
        /// can be cut to exactly width characters.
        /// </summary>
        private string FmtUx(double value, int width)
        {
            if (double.IsNaN(value))
                return new string(' ', width);
            return DeviceControlDev.GetInstance().Device.CTDevice.FormatUx_V.Format(value, "{0}            ").Substring(0, width);
        }
        private string FmtIx(double value, int width)
        {
            if (double.IsNaN(value))
                return new string(' ', width);
            return DeviceControlDev.GetInstance().Device.CTDevice.FormatIx_A.Format(value, "{0}            ").Substring(0, width);
        }



        /// <summary>
        /// Runs on the print thread. Summary mode prints one graph for all series, then a summary
        /// per series. Otherwise each series gets a summary, its own graph and its detail tables.
        /// Any exception ends the print silently.
        /// </summary>
        private void PrintMeasurementThread(bool summary, Result result)
        {

            try
            {

                initPrinter();
                PrintMeasurementHeader(result);
                if (summary)
                {
                    if (_config.PrintGraph.Value)
                    {
                        MeasurementResultValuesSeries series = result.GetData();
                        if (series.ValuesAvailable(MeasurementState.Excitation) ||
                                series.ValuesAvailable(MeasurementState.Impedance))
                        {
                            _prt.WriteLine();
                            PrintGraph(series);
                        }

                    }

                    // Abort is checked only after each series, so an abort still finishes the
                    // series being printed.
                    foreach (MeasurementResultValuesSerie serie in result.GetData())
                    {
                        PrintMeasurementSummary(serie);
                        if (Abort) break;
                    }
                }
                else
                {
                    foreach (MeasurementResultValuesSerie serie in result.GetData())
                    {
                        PrintMeasurementSummary(serie);
                        if (_config.PrintGraph.Value)
                        {
                            if (serie.ValuesAvailable(MeasurementState.Excitation) ||
                                serie.ValuesAvailable(MeasurementState.Impedance))
                            {
                                _prt.WriteLine();
                                PrintGraph(new MeasurementResultValuesSeries(serie));
                            }

                        }

                        PrintMeasurementResult(serie);

                        if (Abort) break;
                    }
                }


                _prt.PrintLineFeed();
            }
            catch
            { }
        }


        /// <summary>
        /// Blocks the caller until the box closes, either by the user pressing Ok or by the thread
        /// cancelling it. Abort is then set in both cases, which only matters if the thread is
        /// still running.
        /// </summary>
        public void PrintMeasurement(CTHeaderRow ctheader, Result result, bool summary)
        {
            Abort = false;

            this.ctheader = ctheader;

            // On finishing, the thread clears its own reference and closes the box so that this
            // call returns.
            thread = new Thread(new ThreadStart(delegate()
            {
                PrintMeasurementThread(summary, result);
                thread = null;
                MessageBox2.Cancel();
            }
            ));
            // Runs below normal priority while the UI thread waits on the message box.
            thread.Priority = ThreadPriority.BelowNormal;
            thread.Start();

            MessageBox2.Show("Printing", "Press Ok to abort printing", MessageBoxButtons.OK);
            Abort = true;
            
        }

        public void WriteLine()
        {
            _prt.WriteLine();
        }



    }
}
