/*
 * Prints transformer ratio test reports through a single shared USB printer object, using the
 * drawing and table helpers of its base class. PrintMeasurement, PrintResults and PrintDiagrams
 * each open a print job with NewPrint and close it with EndPrint in a finally block, so any
 * exception is swallowed but the job is always ended. Each job first prints the measurement
 * header, then the vector diagrams. The header sets the diagram origin fields that
 * PrintVectorDiagrams reads, so that order matters. Result tables are built from TR result rows,
 * with column layouts created on first use and cached in TableDef0 and TableDef1.
 */
using System;
using System.Text;

using System.Drawing.Printing;
using System.Drawing;

using Peldetix.Library.CE.Drivers;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Library.TR.Devices;

using Peldetix.Firmware.TR;
using Peldetix.DataAdapter;

using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.TR.Drivers.Prt
{
    public class PrinterUSB : Peldetix.Library.CE.Drivers.PrinterUSB
    {
        /// <summary>
        /// VD_Sz offsets the diagram origin below the configuration title. S0 scales diagram
        /// coordinates, S1 scales each diagram's vertical alignment shift, and W0 is the stroke
        /// width used while drawing diagrams.
        /// </summary>
        private const float VD_Sz = 1.5f;
        private const float S1 = 0.6f; private const float S0 = 0.6f; private const float W0 = 0.08f;
        private static PrinterUSB _this = null;
        IDevice _dev;
        Config _cfg;
        /// <summary>
        /// Starting origin for the vector diagrams. PrintMeasurementHeader overwrites all three
        /// values on every report, placing the diagrams beside the nameplate block.
        /// </summary>
        private float VD_Origin_X = 13f;
        private float VD_Origin_dX = 2f;
        private float VD_Origin_Y = 4f;

        private PrinterUSB()
            : base(Config.GetInstance, Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard)
        {
            // The TR device supplies every number formatter and the ABC phase check used in the
            // result table.
            _dev = Main.GetInstance().DC.Device.TRDevice;
            _cfg = Config.GetInstance;
            // Footer texts are handed to the base printer; the right footer is a format
            // placeholder.
            FooterLineCenter = Res.MainRes.PrtRep_FooterLineCenter;
            FooterLineLeft = "Peldetix TR-MARK III";
            FooterLineRight = "{0}";
        }

        public static PrinterUSB GetInstance
        {
            get
            {
                // The instance is created lazily on first access, and every later access returns
                // the same object along with its cached table layouts.
                if (_this == null) { _this = new PrinterUSB(); }
                return _this;
            }
        }
        TableStruct TableDef1;
        TableStruct TableDef0;
        /// <summary>
        /// Builds two stacked tables. TableDef0 is a header-only row of group titles spanning the
        /// columns of TableDef1. TableDef1 holds one data row per result. Results must hold at
        /// least one row, because the winding systems and unit mode are read from Results[0].
        /// </summary>
        private void PrintResultTable(Transformer Transformer, DataAdapter.TrafoProfilStructure.TRResultsRow[] Results)
        {
            DataAdapter.TrafoProfilStructure.WindingSystemRow wsp = Results[0].VectorGroupsRow.WSPrimary;
            DataAdapter.TrafoProfilStructure.WindingSystemRow wss = Results[0].VectorGroupsRow.WSSecondary;

            DataAdapter.DataAdapter.Standards std = wsp.ProfilesRow.Standard;
            bool _p1 = Transformer.GetTaps(wsp).Length == 1;
            bool _p2 = Transformer.GetTaps(wss).Length == 1;
            string ws1 = clStandard.Get(std).GetNameWs(wsp.WindingSystem);
            string ws2 = clStandard.Get(std).GetNameWs(wss.WindingSystem);


            bool UofI =
                (Results[0].VectorGroupsRow.WindingCombi.TypPrim.Unit == DataAdapter.ProfilTypes.eUnit.Volt);

            TableCell[] defaults;
            // The layouts are built only once and reused on later calls. Headers are reassigned
            // below on every call because they depend on the winding names and the unit mode.
            if (TableDef1 == null || TableDef0 == null)
            {
                TableDef1 = new TableStruct();
                defaults = new TableCell[]{
                /*0*/   new TableCell("Tap 1  ", TextHorAlign.Center),
                /*1*/   new TableCell("Tap 2  ", TextHorAlign.Center),
                /*2*/   new TableCell("Phase", TextHorAlign.Left),

                /*3*/   new TableCell("110.000  ", TextHorAlign.Center),
                /*4*/   new TableCell("110.000  ", TextHorAlign.Center),

                /*5*/   new TableCell("1.1111   ", TextHorAlign.Center),
                /*6*/   new TableCell("1.1111   ", TextHorAlign.Center),
                /*7*/   new TableCell(">-100%   ", TextHorAlign.Center),

                /*8*/   new TableCell("ITest[mA]", TextHorAlign.Center),
                /*9*/   new TableCell("Angle [°]", TextHorAlign.Center),
                
                /*10*/  new TableCell("Pass  ", TextHorAlign.Right),
            };
                // The placeholder texts in defaults are passed to AutoFormatTable to produce
                // TableDef1. TableDef0 below uses pairs of these same cells as the start and end
                // of each group title, and copies TableDef1's font and spacing so both tables line
                // up.
                TableDef1 = AutoFormatTable(defaults);

                TableCell[] cells2 = new TableCell[]{               
                /*0.1*/   new TableCell("Tap Changer", TextHorAlign.Left,  defaults[0], defaults[1]),
                /*2*/    new TableCell("Phase", TextHorAlign.Left,  defaults[2], defaults[2]),
                /*3.4*/  new TableCell("Urated [kV]", TextHorAlign.Left,  defaults[3],defaults[4]),
                /*5.6.7*/new TableCell("Ratio", TextHorAlign.Left, defaults[5],defaults[7]),
                /*8*/    new TableCell("Itest[mA]", TextHorAlign.Center,  defaults[8],defaults[8]),
                /*9*/    new TableCell("Angle [°]", TextHorAlign.Center,  defaults[9],defaults[9]),
                /*10*/   new TableCell("Pass ", TextHorAlign.Right, defaults[10],defaults[10])};
                TableDef0 = new TableStruct();
                TableDef0.Cols = cells2;
                TableDef0.AddHeigth = TableDef1.AddHeigth;
                TableDef0.AddHeigth3 = TableDef1.AddHeigth3;
                TableDef0.FontHeight = TableDef1.FontHeight;
                TableDef0.FontSize = TableDef1.FontSize;
                TableDef0.PageWidth = TableDef1.PageWidth;
            }
            // TableDef0 columns map to groups: 0 is tap changer, 1 is phase (left untitled), 2 is
            // rated value, 3 is ratio, then Itest, angle and pass.
            TableDef0.Cols[0].Header = Peldetix.Firmware.TR.Res.MainRes.PrtRep_ColTitle_TapChanger;
            TableDef0.Cols[1].Header = "";
            TableDef0.Cols[2].Header = UofI ? Res.MainRes.PrtRep_ColTitle_Urated : Res.MainRes.PrtRep_ColTitle_Irated;
            TableDef0.Cols[3].Header = _cfg.DisplayVoltageRatio ? (UofI ? Res.MainRes.Ratio_VoltageRatio : Res.MainRes.Ratio_CurrentRatio) : Res.MainRes.Ratio_TurnRatio;
            TableDef0.Cols[4].Header = "";
            TableDef0.Cols[5].Header = "";
            TableDef0.Cols[6].Header = "";


            TableDef1.Cols[0].Header = string.Format(Peldetix.Firmware.TR.Res.MainRes.PrtRep_ColTitle_Tap, ws1);
            TableDef1.Cols[1].Header = string.Format(Peldetix.Firmware.TR.Res.MainRes.PrtRep_ColTitle_Tap, ws2);
            TableDef1.Cols[2].Header = Res.MainRes.PrtRep_ColTitle_Phase;
            TableDef1.Cols[3].Header = string.Format("{0} {1}", UofI ? "U" : "I", ws1, UofI ? "kV" : "A");
            TableDef1.Cols[4].Header = string.Format("{0} {1}", UofI ? "U" : "I", ws2, UofI ? "kV" : "A");
            TableDef1.Cols[5].Header = Res.MainRes.PrtRep_ColTitle_Rated;
            TableDef1.Cols[6].Header = Res.MainRes.PrtRep_ColTitle_Actual;
            TableDef1.Cols[7].Header = Res.MainRes.PrtRep_ColTitle_Dev;
            TableDef1.Cols[8].Header = Res.MainRes.PrtRep_ColTitle_Itest;
            TableDef1.Cols[9].Header = Res.MainRes.PrtRep_ColTitle_Angle;
            TableDef1.Cols[10].Header = Res.MainRes.PrtRep_ColTitle_Pass;
            // One row per result and one column per TableDef1 cell. Cells that are never assigned
            // stay null.
            string[,] Tab = new string[Results.Length, TableDef1.Cols.Length];
            string PhasesABC = string.Empty;
            // The phase cross-check needs three results and uses only the first three ratios. With
            // fewer results, PhasesABC stays empty and no row is marked failed by it.
            if (Results.Length >= 3)
            {
                PhasesABC = _dev.CheckPhasesABC(Results[0].RatioMeasValue, Results[1].RatioMeasValue, Results[2].RatioMeasValue, Transformer.Profil.MaxRatioDev, DataAdapter.ProfilTypes.VoltageType.GetVoltageType(Results[0].UTestNom));
            }

            for (int nv = 0; nv < Results.Length; nv++)
            {
                DataAdapter.TrafoProfilStructure.TRResultsRow result = Results[nv];

                // A ratio of exactly zero counts as not measured. The measured-value cells of that
                // row are then printed as a single blank.
                bool ValValid = result.RatioMeasValue != 0;

                // A tap column is filled only when its winding has more than one tap.
                if (!_p1) Tab[nv, 0] = result.SetupTapPrim.Bezeichnung.PadLeft(3);
                if (!_p2) Tab[nv, 1] = result.SetupTapSec.Bezeichnung.PadLeft(3);

                Tab[nv, 2] = result.Phase.ToString();


                Tab[nv, 8] = (ValValid) ? _dev.FormatCurrent(result.CurrentValue) : " ";
                Tab[nv, 9] = (ValValid) ? _dev.FormatAngle(result.AngleValue) : " ";

                if (_cfg.DisplayVoltageRatio)
                {
                    // In voltage-ratio mode the measured turn ratio is multiplied by the vector
                    // group factor FakVRTR. For example, a ratio of 2.0 with a factor of 1.5
                    // prints as 3.0.
                    Tab[nv, 6] = ValValid ? _dev.FormatVoltageRatio(result.RatioMeasValue * result.VectorGroupsRow.FakVRTR, DataAdapter.ProfilTypes.VoltageType.GetVoltageType(result.VectorGroupsRow.TRUtest)) : " ";
                }
                else
                {
                    Tab[nv, 6] = (ValValid) ? _dev.FormatTurnRatio(result.RatioMeasValue, DataAdapter.ProfilTypes.VoltageType.GetVoltageType(result.VectorGroupsRow.TRUtest)) : " ";
                }
                // GetResultCalcTR fills these values through ref. If the deviation stays NaN, no
                // rated ratio could be derived for this row.
                float n_rated = float.NaN, n_dev = float.NaN;
                bool _pass = false;
                Transformer.GetResultCalcTR(result, ref n_rated, ref n_dev, ref _pass);
                // Without a deviation, the row keeps only its taps, phase, ratio, current and
                // angle. Pass is set to False only when the row's phase name occurs in the phase
                // check string; otherwise it stays empty.
                if (Single.IsNaN(n_dev))
                {
                    if (!string.IsNullOrEmpty(PhasesABC))
                    {
                        if (PhasesABC.Contains(result.Phase.ToString()))
                        {
                            Tab[nv, 10] = false.ToString();
                        }
                    }
                    continue;
                }

                // A nominal value below 0.01 on either side blanks both rated cells.
                if (result.SetupTapPrim.Unom < 0.01f || result.SetupTapSec.Unom < 0.01f)
                {
                    Tab[nv, 3] = ""; Tab[nv, 4] = "";
                }
                else
                {
                    // In volt mode nominal values are multiplied by 0.001, so 110000 prints as
                    // 110. Current values print unscaled.
                    Tab[nv, 3] = _dev.FormatNomVoltage(UofI ? result.SetupTapPrim.Unom * 0.001F : result.SetupTapPrim.Unom);
                    Tab[nv, 4] = _dev.FormatNomVoltage(UofI ? result.SetupTapSec.Unom * 0.001F : result.SetupTapSec.Unom);
                }
                // rated
                Tab[nv, 5] = _dev.FormatTurnRatio(n_rated, DataAdapter.ProfilTypes.VoltageType.GetVoltageType(result.VectorGroupsRow.TRUtest));
                //deviation
                Tab[nv, 7] = (ValValid) ? _dev.FormatDeviation(n_dev) : " ";

                //pass
                Tab[nv, 10] = (ValValid) ? _pass.ToString() : " ";
            }

            // An array with zero columns prints only TableDef0's header line. The bracket lines
            // are then drawn at the same PosY under the tap changer, rated and ratio group titles
            // before the data table follows.
            base.PrintTable(TableDef0, new string[1, 0]);
            printce.LineWidth = 0.025;
            DrawYYLine(TableDef0, 0);
            DrawYYLine(TableDef0, 2);
            DrawYYLine(TableDef0, 3);
            base.PrintTable(TableDef1, Tab);

        }

        /// <summary>
        /// Draws a bracket under group cell N. Two vertical ticks of plus and minus one font height
        /// sit at the cell's left edge x1 and at x1 + xs + 0.25, joined by a horizontal line at the
        /// current PosY.
        /// </summary>
        private void DrawYYLine(TableStruct cells, int N)
        {
            TableCell _cell = cells.Cols[N];
            double FH = cells.FontHeight;
            printce.DrawLine(_cell.x1, PosY - FH, _cell.x1, PosY + FH);
            printce.DrawLine(_cell.x1 + _cell.xs + 0.25, PosY - FH, _cell.x1 + _cell.xs + 0.25, PosY + FH);
            printce.DrawLine(_cell.x1, PosY, _cell.x1 + _cell.xs + 0.25, PosY);
        }
        private void DrawXLine(TableCell cell)
        {
            printce.DrawLine(cell.x1, PosY, cell.x1 + cell.xs, PosY);
        }

        /// <summary>
        /// Prints a label at column position 0 and its value at position 4, then advances one line.
        /// </summary>
        private void PrintLineTab(string a, string b)
        {
            Print_x(0, a);
            Print_x(4, b);
            LineFeed(1);

        }
        /// <summary>
        /// Prints the logo header and the report title, then the nameplate and configuration titles
        /// side by side. It then fixes the vector diagram origin just below the configuration title
        /// at X 10, one VD_Sz plus 0.3 under the current PosY, with diagrams spaced 2 apart.
        /// </summary>
        private void PrintMeasurementHeader(DataAdapter.TrafoProfilStructure.TRHeaderRow Header)
        {
            PrintPeldetixHeader();
            PrintLine();

            SetFont("Arial", 16d, true);
            // The title's left edge is placed one unit left of the page centre, with left
            // alignment.
            printce.DrawAlignedText(Res.MainRes.PrtRep_TestReport, printce.PageWidth / 2 - 1, 1, TextHorAlign.Left, TextVertAlign.Top);
            LineFeed(16, 2.5);

            DataAdapter.TrafoProfilStructure.ProfilesRow _p = Header.TrafoCheckRow.ProfilesRow;
            SetFont(12, true);
            Print_x(0, Res.MainRes.PrtRep_TitNamePlate);
            Print_x(9, Res.MainRes.PrtRep_TitConfig);
            VD_Origin_X = 10;
            VD_Origin_Y = (float)PosY + VD_Sz + 0.3f;
            VD_Origin_dX = 2;
            LineFeed(1);



            SetFont(9, false);
            PrintLineTab(Res.MainRes.PrtRep_NPName, _p.Name);
            PrintLineTab(Res.MainRes.PrtRep_NpSN, _p.AddInfoTrafoSN);
            PrintLineTab(Res.MainRes.PrtRep_NpType, _p.AddInfoTrafoType);
            PrintLineTab(Res.MainRes.PrtRep_NpManu, _p.AddInfoTrafoManufacturer);
            PrintLineTab(Res.MainRes.PrtRep_NpLoc, _p.AddInfoTrafoLocation);
            PrintLineTab(Res.MainRes.PrtRep_NpRemarks, _p.AddInfoTrafoRemarks);
            PrintLineTab(Res.MainRes.PrtRep_NpMaxRatDev, string.Format("{0}%", _p.MaxRatioDev));
            PrintLineTab(Res.MainRes.PrtRep_NpStandard, _p.Standard.ToString());


            LineFeed(1);

            PrintLine(12, true, Res.MainRes.PrtRep_TitMeasurement);
            SetFont(9, false);
            // The measurement date is formatted with the user's configured date-time format.
            PrintLineTab(Res.MainRes.PrtRep_MeasDate, _config.UserDateTimeFormat.ToStringDateTime(Header.Date));
            PrintLineTab(Res.MainRes.PrtRep_MeasSn, string.Format("{0} {1}", Header.DeviceName, Header.DeviceSerial));
            PrintLineTab(Res.MainRes.TransformerInfo_NamePlateOperator, Header.TrafoCheckRow.OperatorFirstName + " " + Header.TrafoCheckRow.OperatorSurName);
            PrintLine();

        }

        /// <summary>
        /// Prints one result block per vector group, each preceded by NewPage(3.2). Groups without
        /// measured results get the page call but print nothing.
        /// </summary>
        public void PrintMeasurement(Transformer Transformer, DataAdapter.TrafoProfilStructure.TRHeaderRow Header)
        {

            try
            {
                NewPrint();
                PrintMeasurementHeader(Header);
                PrintVectorDiagrams(Transformer);

                foreach (DataAdapter.TrafoProfilStructure.VectorGroupsRow vg in Transformer.VectorGroups)
                {
                    NewPage(3.2);
                    DataAdapter.TrafoProfilStructure.TRResultsRow[] trresults = Transformer.GetResultsTR(Header, vg);
                    if (Peldetix.Firmware.Drivers.Prt.UniversalPrinter.Check4MeasuredResults(Transformer, Header, vg))
                    {
                        PrintTRHeaderString(Transformer, trresults);
                        PrintLine();
                        PrintResultTable(Transformer, trresults);
                        LineFeed(1.2);
                    }
                }
                // Page numbering and the final feed run only when no exception occurred earlier.
                // EndPrint runs in every case.
                PrintFeedNumeration();
                PrintFeed();
            }
            catch { }
            finally { EndPrint(); }

        }
        public void PrintResults(Transformer Transformer, DataAdapter.TrafoProfilStructure.TRResultsRow[] Results)
        {
            try
            {
                NewPrint();

                // The header row is taken from the first result, so an empty array throws here and
                // the job ends through the catch and finally blocks.
                PrintMeasurementHeader(Results[0].TRHeaderRow);
                PrintVectorDiagrams(Transformer);

                PrintTRHeaderString(Transformer, Results);
                PrintLine();
                PrintResultTable(Transformer, Results);
                PrintLine();

                PrintFeedNumeration();
                PrintFeed();
            }
            catch { }
            finally { EndPrint(); }
        }

        /// <summary>
        /// Prints the header, the vector diagrams, and the ratio and deviation bitmaps, keeping a
        /// status form updated. The form is disposed when the using block ends, before EndPrint
        /// runs.
        /// </summary>
        public void PrintDiagrams(Transformer Transformer,
                                    DataAdapter.TrafoProfilStructure.TRHeaderRow Header,
                                    DataAdapter.TrafoProfilStructure.VectorGroupsRow Vector, DataAdapter.DataAdapter.WS TCSide,
                                    System.Drawing.Bitmap BDiagramRatio, System.Drawing.Bitmap BDiagramDeviation)
        {
            try
            {
                using (StatusForm stForm = new StatusForm())
                {
                    stForm.Show(Res.MainRes.Printing_StatusTitle, Res.MainRes.Printing_StatusDiagram, false);
                    NewPrint();
                    PrintMeasurementHeader(Header);
                    PrintVectorDiagrams(Transformer);

                    // The setup and tap changer lines appear only when there are several vector
                    // groups, or when both windings of this group have more than one tap.
                    if (Transformer.VectorGroups.Length > 1 || (Transformer.GetTaps(Vector.WSPrimary).Length > 1 && Transformer.GetTaps(Vector.WSSecondary).Length > 1))
                    {
                        PrintLine(12, true, "Diagram Configuration");
                        SetFont(10, false);
                        PrintLine("Setup:              ", Vector.CaptionLong);
                        PrintLine("Tapchanger:         ", TCSide.ToString());
                        PrintLine();
                    }

                    stForm.UpdateShow(Res.MainRes.Printing_DiagramTurnRatio);
                    PrintLine(12, true, Res.MainRes.ShowChart_ChartRatio);
                    PrintLine();
                    PrintPicture(BDiagramRatio);
                    PrintLine("");

                    stForm.UpdateShow(Res.MainRes.Printing_DiagramDeviation);
                    PrintLine(12, true, Res.MainRes.ShowChart_ChartDeviation + " [%]");
                    PrintLine();
                    PrintPicture(BDiagramDeviation);

                    PrintFeed();
                }
            }
            catch { }
            finally { EndPrint(); }
        }

        /// <summary>
        /// Prints the vector group caption, then one line holding the nominal test voltage followed
        /// by each relay row as phase:config, indented to column position 4.
        /// </summary>
        private void PrintTRHeaderString(Transformer trafo, DataAdapter.TrafoProfilStructure.TRResultsRow[] Results)
        {
            DataAdapter.TrafoProfilStructure.VectorGroupsRow vector
                = Results[0].VectorGroupsRow;
            DataAdapter.TrafoProfilStructure.VGRelaisConfsRow[] relais = trafo.GetVectorGroupRelais(vector);
            SetFont(12, true);
            Print_x(0, vector.CaptionShortNumNum);
            LineFeed(3, 1);

            SetFont(9, false);
            StringBuilder s = new StringBuilder();
            s.AppendFormat("Utest: {0}  /  ", Transformer.GetResultTRUNomVG(Results));
            foreach (DataAdapter.TrafoProfilStructure.VGRelaisConfsRow rel in relais)
            {
                s.AppendFormat("{0}:{1}  ", rel.Phase, rel.RelaisConfig);
            }
            Print_x(4, s.ToString());

            LineFeed(9, 1);
        }

        /// <summary>
        /// Fills the about text with the application version, serial number and device name. The
        /// fourth format argument is an empty string.
        /// </summary>
        protected override string SetupDevice
        {
            get
            {
                return string.Format(Res.MainRes.Setup_AboutText,
                    _config.GetApplicationVersion, _config.SerialNumber,
                    Main.GetInstance().DC.Device.Equip.DeviceName, "");
            }
        }




        /// <summary>
        /// Draws up to three vector diagrams from the first two winding systems, the optional
        /// third, and the first one or two vector group numbers. The caller's line width is saved
        /// and restored around the drawing.
        /// </summary>
        public void PrintVectorDiagrams(Transformer Transformer)
        {            
            DataAdapter.Diagramm.VectorDiagrams VDs = new DataAdapter.Diagramm.VectorDiagrams(
                       Transformer.WindingSystems[0].Schaltgruppe,
                       Transformer.WindingSystems[1].Schaltgruppe,
                       (Transformer.WindingSystems.Length > 2) ? Transformer.WindingSystems[2].Schaltgruppe : null,
                       Transformer.VectorGroups[0].Kennzahl.i,
                       (Transformer.VectorGroups.Length > 1) ? Transformer.VectorGroups[1].Kennzahl.i : 0,
                       Transformer.Profil.Standard);

            // Nothing is drawn when the diagram object produced no labels.
            if (VDs.VDLabels == null) return;
           
            printce.FontName = "Arial"; printce.FontSize = 12;
            double olWidth = printce.LineWidth;
            printce.LineWidth = W0;
            printce.FontName = "Arial"; printce.FontSize = 8;
            
            // Each diagram is shifted right by dX per index and raised by its AlignY value times
            // S1. With X = 10 and dX = 2, diagram 1 starts at 12. A label at PosX 1.5 then lands
            // at 1.5 × 0.6 + 12 = 12.9, and an AlignY of 0.5 lifts it by 0.3.
            for (int N = 0; N < 3; N++)
            {
                float Delta_Y = VDs.AlignY()[N] * S1;
                float DX = VD_Origin_X + (VD_Origin_dX * N);
                float DY = VD_Origin_Y;

                if (VDs.VDLabels[N] != null)
                {
                    foreach (DataAdapter.Diagramm.VectorDiagrams.VGLabel L in VDs.VDLabels[N])
                    {
                        // Labels with empty text are skipped so no empty text call is made.
                        if (String.IsNullOrEmpty(L.Text)) { continue; }
                        double crX = L.xy.PosX * S0 + DX;
                        double crY = L.xy.PosY * S0 + DY;
                        crY -= Delta_Y;

                        printce.DrawAlignedText(L.Text, crX, crY, TextHorAlign.Left, TextVertAlign.Center);
                    }
                }
                // Line end points get the same scaling, offset and vertical shift as the labels,
                // so lines and labels stay aligned.
                if (VDs.VDLines[N] != null)
                {
                    foreach (DataAdapter.Diagramm.VectorDiagrams.Linie L in VDs.VDLines[N])
                    {
                        double P1X = L.P1.PosX * S0 + DX;
                        double P1Y = L.P1.PosY * S0 + DY;
                        double P2X = L.P2.PosX * S0 + DX;
                        double P2Y = L.P2.PosY * S0 + DY;
                        P1Y -= Delta_Y;
                        P2Y -= Delta_Y;
                        printce.DrawLine(P1X, P1Y, P2X, P2Y);
                    }
                }
            }
            printce.LineWidth = olWidth;
        }
        
    }
}
