/*
 * Lays out CT1 measurement printouts by calling the printing primitives inherited from the library
 * printer driver: text at column positions, line feeds, tables, drawn lines and pictures.
 * PrintMeasurementDetails and PrintMeasurementSummary open a print job, print the nameplate block,
 * then walk the result's series; Config flags decide which graphs and value sections appear. The
 * ctheader field is set by both entry points and read later by PrintResultSummary, so it must be
 * assigned before any summary line prints. A separate table printer formats transformer ratio
 * results under a two-row header whose table layouts are built once and kept in fields.
 */
using System;

using MessageBox = System.Windows.Forms.MessageBox;
using Button = System.Windows.Forms.Button;
using System.Drawing;

using Peldetix.Firmware.CT1.Filehandling.Model;

using Peldetix.Library.CE.BaseBoards;
using Peldetix.Library.CE.Misc;

using Peldetix.Library.CT1.Devices;
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.DataAdapter;
using Peldetix.Library.CT1.MeasurementData;
using Peldetix.Library.CE.Drivers;
using Peldetix.Library.CT1;

namespace Peldetix.Firmware.CT1.Drivers.Prt
{
    /// <summary>
    /// CT1 portable printer driver.
    /// </summary>
    public class PrinterUSB : Peldetix.Library.CE.Drivers.PrinterUSB
    {
        //The only one. Singleton
        private static PrinterUSB _this;

        /// <summary>
        /// CT device taken from the main instance when the singleton is built; it formats currents,
        /// ratios and rated voltages for the ratio table.
        /// </summary>
        private IDevice _dev;

        /// <summary>
        /// Config singleton captured once; its Print* flags and measurement type selection decide
        /// which sections print.
        /// </summary>
        private Config _cfg;

        /// <summary>
        /// Lower header row and data layout of the ratio table, built on first use in
        /// PrintResultTable and reused afterwards.
        /// </summary>
        private TableStruct TableDef1;
        /// <summary>
        /// Upper group header row of the ratio table; its columns span ranges of TableDef1 columns
        /// and share TableDef1's font and page metrics.
        /// </summary>
        private TableStruct TableDef0;
        /// <summary>
        /// Header row stored by the public print methods; PrintResultSummary reads its
        /// TrafoCheckRow profile to format the turns ratio error.
        /// </summary>
        private Peldetix.DataAdapter.TrafoProfilStructure.CTHeaderRow ctheader;

        /// <summary>
        /// CT1 Printer driver private constructor!
        /// </summary>
        private PrinterUSB()
            : base(Config.GetInstance, Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard)
        {
            // The constructor reads Main and Config, so both must be ready before GetInstance is
            // first accessed.
            _dev = Main.GetInstance().DC.Device.CTDevice;
            _cfg = Config.GetInstance;

            //Text printed at the bottom of every printout
            FooterLineCenter = Res.MainResCT.PrtRep_FooterLineCenter;
            FooterLineLeft = "Peldetix CT-T1";
            // The right footer is kept as a bare format item rather than fixed text.
            FooterLineRight = "{0}";
        }

        /// <summary>
        /// Returns the only Instance from CT1 printer driver! (Singleton)
        /// </summary>
        public static PrinterUSB GetInstance
        {
            get
            {
                // Created on first access and returned unchanged on every later access.
                if (_this == null)
                    _this = new PrinterUSB();
                return _this;
            }
        }

        private void PrintResultTable(
           Peldetix.DataAdapter.Transformer Transformer,
           Peldetix.DataAdapter.TrafoProfilStructure.TRResultsRow[] Results)
        {
            // Every row is assumed to share the winding systems, standard and unit of the first
            // result, so Results must not be empty.
            var wsPrim = Results[0].VectorGroupsRow.WSPrimary;
            var wsSec = Results[0].VectorGroupsRow.WSSecondary;
            var standard = wsPrim.ProfilesRow.Standard;
            // A winding system with only one tap leaves its tap column blank in every row, because
            // the tap would be the same throughout.
            var commonsetupprim = (Transformer.GetTaps(wsPrim).Length == 1);
            var commonsetupsec = (Transformer.GetTaps(wsSec).Length == 1);
            var tapsNamePrim = Peldetix.DataAdapter.clStandard.Get(standard).GetNameWs(wsPrim.WindingSystem);
            var tapsNameSec = Peldetix.DataAdapter.clStandard.Get(standard).GetNameWs(wsSec.WindingSystem);
            var isvoltage = (Results[0].VectorGroupsRow.WindingCombi.TypPrim.Unit == ProfilTypes.eUnit.V); // ... work with volt settings
            // Layouts are computed only once; later calls just rewrite the headers below, which
            // depend on the winding systems and unit of each call.
            if (TableDef1 == null || TableDef0 == null)
            {
                TableDef1 = new TableStruct();
                // Every header set here is reassigned below on each call; the texts given here
                // feed AutoFormatTable.
                var colsT1 = new TableCell[] {
                    new TableCell("Tap 1  ", TextHorAlign.thaLeft),
                    new TableCell("Tap 2  ", TextHorAlign.thaLeft),
                    new TableCell("Phase", TextHorAlign.thaCenter),
                    new TableCell("110.000  ", TextHorAlign.thaLeft),
                    new TableCell("110.000  ", TextHorAlign.thaLeft),
                    new TableCell("1.1111   ", TextHorAlign.thaLeft),
                    new TableCell("1.1111   ", TextHorAlign.thaLeft),
                    new TableCell(">-100%   ", TextHorAlign.thaLeft),
                    new TableCell("ITest[mA]", TextHorAlign.thaLeft),
                    new TableCell("Angle [°]", TextHorAlign.thaLeft),
                    new TableCell("Pass  ", TextHorAlign.thaRight)
                };
                TableDef1 = this.AutoFormatTable(colsT1);

                // Each group header is built over a first and last TableDef1 column, for example
                // Ratio over columns 5 to 7 (rated, actual, deviation).
                var colsT0 = new TableCell[] { 
                    new TableCell("Tap Changer", TextHorAlign.thaCenter, colsT1[0], colsT1[1]), 
                    new TableCell("Phase", TextHorAlign.thaCenter, colsT1[2], colsT1[2]), 
                    new TableCell("Urated [kV]", TextHorAlign.thaCenter, colsT1[3], colsT1[4]), 
                    new TableCell("Ratio", TextHorAlign.thaCenter, colsT1[5], colsT1[7]),
                    new TableCell("Itest[mA]", TextHorAlign.thaLeft, colsT1[8], colsT1[8]),
                    new TableCell("Angle [°]", TextHorAlign.thaLeft, colsT1[9], colsT1[9]),
                    new TableCell("Pass ", TextHorAlign.thaRight, colsT1[10], colsT1[10])
                };
                TableDef0 = new TableStruct();
                TableDef0.Cols = colsT0;

                // Copying the metrics makes the group header row print with the same line heights,
                // font and page width as the data table.
                TableDef0.AddHeigth = TableDef1.AddHeigth;
                TableDef0.AddHeigth3 = TableDef1.AddHeigth3;
                TableDef0.FontHeight = TableDef1.FontHeight;
                TableDef0.FontSize = TableDef1.FontSize;
                TableDef0.PageWidth = TableDef1.PageWidth;
            }

            TableDef0.Cols[0].Header = "Tap Changer";
            TableDef0.Cols[1].Header = "";
            TableDef0.Cols[2].Header = (isvoltage) ? "Urated [kV]" : "Irated [A]";
            // The ratio group is titled voltage or current ratio when DisplayVoltageRatio is set,
            // otherwise turns ratio, matching the scaling of column 6.
            TableDef0.Cols[3].Header = (Config.GetInstance.DisplayVoltageRatio) ?
                (isvoltage ? Res.MainRes.Ratio_VoltageRatio : Res.MainRes.Ratio_CurrentRatio)
                : Res.MainRes.Ratio_TurnRatio;
            TableDef0.Cols[4].Header = "";
            TableDef0.Cols[5].Header = "";
            TableDef0.Cols[6].Header = "";// testcurr, angle, Pass

            TableDef1.Cols[0].Header = "Tap " + tapsNamePrim;
            TableDef1.Cols[1].Header = "Tap " + tapsNameSec;
            TableDef1.Cols[2].Header = "Phase";
            TableDef1.Cols[3].Header = string.Format("{0} {1}", isvoltage ? "U" : "I", tapsNamePrim, isvoltage ? "kV" : "A");
            TableDef1.Cols[4].Header = string.Format("{0} {1}", isvoltage ? "U" : "I", tapsNameSec, isvoltage ? "kV" : "A");
            TableDef1.Cols[5].Header = "Rated";
            TableDef1.Cols[6].Header = "Acutal";
            TableDef1.Cols[7].Header = "Dev [%]";
            TableDef1.Cols[8].Header = "Itest[mA]";
            TableDef1.Cols[9].Header = "Angle [°]";
            TableDef1.Cols[10].Header = "Pass";

            // One row per result and one column per TableDef1 column; cells that are never
            // assigned stay null.
            var data = new string[Results.Length, TableDef1.Cols.Length];

            string notpassedphases = string.Empty;
            for (int i = 0; i < Results.Length; ++i)
            {
                var res = Results[i];
                // A measured ratio of exactly zero marks the row as without a valid reading, so
                // test current, actual ratio and pass print as a single space.
                bool isvalid = (res.RatioMeasValue != 0);

                // PadLeft(3) right-aligns short tap names, e.g. "5" becomes "  5".
                if (!commonsetupprim)
                    data[i, 0] = res.SetupTapPrim.Bezeichnung.PadLeft(3);
                if (!commonsetupsec)
                    data[i, 1] = res.SetupTapSec.Bezeichnung.PadLeft(3);

                data[i, 2] = res.Phase.ToString();

                data[i, 8] = isvalid ? _dev.FormatCurrent(res.CurrentValue) : " ";

                if (_cfg.DisplayVoltageRatio)
                {
                    // With DisplayVoltageRatio the measured ratio is scaled by FakVRTR; e.g. 10.0
                    // with a factor of 2 prints as 20.0.
                    data[i, 6] = isvalid ? _dev.FormatRatio(res.RatioMeasValue * res.VectorGroupsRow.FakVRTR) : " ";
                }
                else
                {
                    data[i, 6] = isvalid ? _dev.FormatRatio(res.RatioMeasValue) : " ";
                }

                // NaN start values let the code tell whether GetResultCalcTR filled in a measured
                // value.
                float refUUnom = float.NaN;
                float measureUUnom = float.NaN;
                bool isok = false;

                // Fills the reference ratio, measured value and pass flag through the ref
                // arguments.
                Transformer.GetResultCalcTR(res, ref refUUnom, ref measureUUnom, ref isok);


                // The rated value, rated ratio and pass columns are filled only in the else
                // branch, which runs only when a measured value came back.
                if (float.IsNaN(measureUUnom))
                {
                    if (!string.IsNullOrEmpty(notpassedphases) && notpassedphases.Contains(res.Phase.ToString()))
                        data[i, 10] = false.ToString();
                }
                else
                {
                    // Rated values below 0.01 on either side count as not set, and both rated
                    // columns are left blank.
                    if (res.SetupTapPrim.Unom < 0.01f || res.SetupTapSec.Unom < 0.01f)
                    {
                        data[i, 3] = "";
                        data[i, 4] = "";
                    }
                    else
                    {
                        // A voltage of 110000 V becomes 110 kV here, matching the kV header;
                        // currents are printed unscaled.
                        data[i, 3] = _dev.FormatNomVoltage(res.SetupTapPrim.Unom * (isvoltage ? 0.001f : 1));
                        data[i, 4] = _dev.FormatNomVoltage(res.SetupTapSec.Unom * (isvoltage ? 0.001f : 1));
                    }
                    data[i, 5] = _dev.FormatRatio(refUUnom);
                    data[i, 10] = isvalid ? isok.ToString() : " ";
                }
            }

            // The group header table is printed with a 1×0 data array, so PrintTable gets no cell
            // values for it.
            base.PrintTable(TableDef0, new string[1, 0]);
            // The thinner line width applies to the bracket lines drawn next and stays set for the
            // data table that follows.
            printce.LineWidth = 0.025;
            // Brackets go only under the Tap Changer, Urated and Ratio groups, the ones whose
            // column ranges are spelled out as several TableDef1 columns.
            DrawYYLine(TableDef0, 0);
            DrawYYLine(TableDef0, 2);
            DrawYYLine(TableDef0, 3);

            // The data table follows directly below the bracketed group header.
            base.PrintTable(TableDef1, data);
        }



        /// <summary>
        /// Draws a bracket for column N at the current PosY: vertical lines at both column edges
        /// reaching one font height above and below, joined by a horizontal line.
        /// </summary>
        private void DrawYYLine(TableStruct cells, int N)
        {
            TableCell c = cells.Cols[N];
            double z = cells.FontHeight;
            printce.DrawLine(c.x1, PosY - z, c.x1, PosY + z);
            // The right edge sits 0.25 past the column width, and the horizontal line extends by
            // the same amount.
            printce.DrawLine(c.x1 + c.xs + 0.25, PosY - z, c.x1 + c.xs + 0.25, PosY + z);
            printce.DrawLine(c.x1, PosY, c.x1 + c.xs + 0.25, PosY);
        }

        /// <summary>
        /// Draws a horizontal line across one cell's width at the current PosY.
        /// </summary>
        private void DrawXLine(TableCell cell)
        {
            printce.DrawLine(cell.x1, PosY, cell.x1 + cell.xs, PosY);
        }
        /// <summary>
        /// Prints a label and value pair, with the label at column position 0 and the value at 4,
        /// then advances one line; most report lines go through here.
        /// </summary>
        private void PrintLineTab(string a, string b)
        {
            Print_x(0, a);
            Print_x(4, b);
            LineFeed();
        }


        /// <summary>
        /// Prints the nameplate information of the selected measurement and template.
        /// </summary>
        /// <param name="result">The selected measurement.</param>
        private void PrintMeasurementNameplate(Peldetix.Firmware.CT1.Filehandling.Model.Result result)
        {
            // Prints the report title centred near the top of the page, then the nameplate fields
            // and the measurement date and device identification.
            PrintLine();
            SetFont("Arial", 16    /*fontsize*/,   true    /*bold*/);
            printce.DrawAlignedText(Res.MainRes.PrtRep_TestReport,
                printce.PageWidth / 2 - 1,      /*x*/
                1,                              /*y*/
                Peldetix.Library.CE.Drivers.TextHorAlign.thaCenter,
                Peldetix.Library.CE.Drivers.TextVertAlign.tvaTop);
            LineFeed(16, 2.5);

            SetFont(12    /*fontsize*/,   true    /*bold*/);
            Print_x(0, Res.MainRes.PrtRep_TitNamePlate); LineFeed();
            SetFont(9    /*fontsize*/,   false    /*bold*/);

            PrintLineTab(Res.MainRes.PrtRep_NPName, result.Name);
            PrintLineTab(Res.MainRes.PrtRep_NpSN, result.SerialNumber);
            PrintLineTab(Res.MainRes.PrtRep_NpType, result.Type);
            PrintLineTab(Res.MainRes.PrtRep_NpManu, result.Manufacturer);
            PrintLineTab(Res.MainRes.PrtRep_NpLoc, result.Station);
            PrintLineTab(Res.MainRes.PrtRep_NpRemarks, result.Notes);
            // The operator label comes from a default operator resource with a colon appended.
            PrintLineTab(Res.MainResCT.SetCT_Operator_Default + ":", result.Operator);

            LineFeed();

            PrintLine(12    /*fontsize*/,    true    /*bold*/,
                Res.MainRes.PrtRep_TitMeasurement);
            SetFont(9    /*fontsize*/,   false    /*bold*/);

            // The date is formatted with the user's configured date and time format.
            PrintLineTab(Res.MainRes.PrtRep_MeasDate, _config.UserDateTimeFormat.ToStringDateTime(
                    result.GetDateTime()));


            // Device name and serial number are joined with a single space.
            PrintLineTab(Res.MainRes.PrtRep_MeasSn, string.Format(
                    "{0} {1}", result.DeviceName, result.DeviceSN));
        }


        /// <summary>
        /// Prints one section per series, each on its own page with the optional graph beside it.
        /// </summary>
        public void PrintMeasurementDetails(
            Peldetix.DataAdapter.TrafoProfilStructure.CTHeaderRow ctheader,
            Peldetix.Firmware.CT1.Filehandling.Model.Result result)
        {
            
            try
            {
                // Must be stored before any summary line prints, because PrintResultSummary reads
                // it.
                this.ctheader = ctheader;

                NewPrint();

                MeasurementResultValuesSeries series;

                series = result.GetData();

                // The last series entry is kept so that no continuation page is opened after it;
                // an empty series makes this index negative.
                MeasurementResultValuesSerie row = series[series.Count - 1];

                bool printheader = true;

                // The first page is opened with false and later pages with true, which sets them
                // apart from the first page.
                BeginPage(false);
                PrintMeasurementNameplate(result);

                foreach (MeasurementResultValuesSerie measurementrow in result.GetData())
                {

                    // The graph is printed only when graphs are enabled and the row has excitation
                    // or impedance values.
                    if(_cfg.PrintGraph.Value)
                    {
                        if (measurementrow.ValuesAvailable(MeasurementState.Excitation) || measurementrow.ValuesAvailable(MeasurementState.Impedance))
                        {
                            // The graph is placed at x 9.5, one unit below the current line, 8
                            // units wide, next to the text that follows.
                            PrintGraph(new MeasurementResultValuesSeries(measurementrow),
                            9.5  /*x*/,  PosY + 1  /*y*/,  8  /*width*/);
                        }
                    }

                    PrintMeasurementResult(measurementrow, printheader);
                    EndPage();
                    // The entry is compared by reference with the last one fetched above; only
                    // entries other than the last open a new page.
                    if (!ReferenceEquals(measurementrow, row))
                        BeginPage(true);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // The print job is ended in every case, even after an exception escapes the loop.
                EndPrint();
            }
        }


        /// <summary>
        /// Prints the manual measurement summary.
        /// </summary>
        /// <param name="result">The manual measurement result.</param>
        public void PrintMeasurementSummary(Peldetix.DataAdapter.TrafoProfilStructure.CTHeaderRow ctheader,
            Peldetix.Firmware.CT1.Filehandling.Model.Result result)
        {
            // Unlike the detail printout, all series share pages, and one graph covers the whole
            // result.
            try
            {
                this.ctheader = ctheader;

                NewPrint();

                MeasurementResultValuesSeries series = result.GetData();

                BeginPage(false);
                PrintMeasurementNameplate(result);
                

                if (_cfg.PrintGraph.Value)
                {
                    if (series.ValuesAvailable(MeasurementState.Excitation) || 
                        series.ValuesAvailable(MeasurementState.Impedance))
                    {
                        // The graph is drawn from the full series, not a single row.
                        PrintGraph(series, 9.5  /*x*/, PosY + 1  /*y*/, 8  /*width*/);
                    }
                }

                // Each series gets only its summary block, separated by a blank line.
                foreach (MeasurementResultValuesSerie measurementrow in result.GetData())
                {
                    LineFeed();
                    PrintResultSummary(measurementrow);

                    // When TestNewPage(3) reports true, the current page is closed and a
                    // continuation page opened.
                    if (TestNewPage(3))
                    {
                        EndPage();
                        BeginPage(true);
                    }

                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // The page still open when the loop ends, or when an exception occurs, is closed
                // before the job ends.
                EndPage();
                EndPrint();
            }
        }



        #region fmt column default parameters


        /// <summary>
        /// Left column padded or truncated to exactly 8 characters, two spaces, then the second
        /// text unchanged.
        /// </summary>
        private string Format2Col(string a, string b)
        {
            return string.Format("{0}  {1}",
                a.PadRight(8).Substring(0, 8),
                b);
        }

        /// <summary>
        /// Pads or truncates the first two columns to 8 characters; Format3Col("TR", "Angle[°]",
        /// "Diff[%]") gives "TR      " + "  " + "Angle[°]" + "  " + "Diff[%]", and the last column
        /// keeps its full length.
        /// </summary>
        private string Format3Col(string a, string b, string c)
        {
            return string.Format("{0}  {1}  {2}",
                a.PadRight(8).Substring(0, 8),
                b.PadRight(8).Substring(0, 8),
                c);
        }

        #endregion

        #region Printoutput
        /// <summary>
        /// Prints the summary, then each value section enabled in Config.
        /// </summary>
        private void PrintMeasurementResult(MeasurementResultValuesSerie measurementrow, bool printheader)
        {
            LineFeed();
            PrintResultSummary(measurementrow);

            // Excitation values print whenever the flag is set, with no availability check, so the
            // section title can appear above a header with no rows.
            if (_cfg.PrintACT.Value)
            {
                LineFeed();
                PrintLine(12    /*fontsize*/,    true    /*bold*/,
                    Res.MainResCT.Results_ExciValues);
                SetFont(9    /*fontsize*/,   false    /*bold*/);
                PrintExciVals(measurementrow);
            }


            // Turns ratio and impedance sections need both their flag and available values; the
            // callee exits quietly if it finds none.
            if (_cfg.PrintTR.Value)
            {
                if (measurementrow.ValuesAvailable(MeasurementState.Turnsratio))
                {
                    LineFeed();
                    PrintLine(12    /*fontsize*/,    true    /*bold*/,
                        Res.MainResCT.Results_TRValues);
                    SetFont(9    /*fontsize*/,   false    /*bold*/);
                    PrintTRVals(measurementrow);
                }
            }


            if (_cfg.PrintImp.Value)
            {
                if (measurementrow.ValuesAvailable(MeasurementState.Impedance))
                {
                    LineFeed();
                    PrintLine(12    /*fontsize*/,    true    /*bold*/,
                        Res.MainResCT.Results_ImpValues);
                    SetFont(9    /*fontsize*/,   false    /*bold*/);
                    PrintImpedanceVals(measurementrow);
                }
            }
        }

        /// <summary>
        /// Headed by the winding name, each line prints only when its result exists and its
        /// measurement type is selected in Config.
        /// </summary>
        private void PrintResultSummary(MeasurementResultValuesSerie measurementrow)
        {
            PrintLine(12    /*fontsize*/,    true    /*bold*/, measurementrow._Winding.ToString());
            SetFont(9    /*fontsize*/,   false    /*bold*/);

            // The same rule holds for all three knee points: a stored result stays hidden when its
            // type is deselected.
            if (measurementrow.GetKneepoint(MeasurementState.ResultASA1050) != null)
            {
                if (_cfg.isMeasurementTypeSelected(Config.eMeasurementType.ASA1050))
                    PrintLineTab(Res.MainResCT.Res_KP_ASA1050,
                        measurementrow.GetKneepoint(MeasurementState.ResultASA1050).ToString("{0}/{1}", "{0} {1}", 7));
            }

            if (measurementrow.GetKneepoint(MeasurementState.ResultIEEE30) != null)
            {
                if (_cfg.isMeasurementTypeSelected(Config.eMeasurementType.IEEE30))
                    PrintLineTab(Res.MainResCT.Res_KP_IEEE30,
                        measurementrow.GetKneepoint(MeasurementState.ResultIEEE30).ToString("{0}/{1}", "{0} {1}", 7));
            }

            if (measurementrow.GetKneepoint(MeasurementState.ResultIEEE45) != null)
            {
                if (_cfg.isMeasurementTypeSelected(Config.eMeasurementType.IEEE45))
                    PrintLineTab(Res.MainResCT.Res_KP_IEEE45,
                    measurementrow.GetKneepoint(MeasurementState.ResultIEEE45).ToString("{0}/{1}", "{0} {1}", 7));
            }

            // The optimal turns ratio result, if any, is printed through the same text conversion
            // as the live measurement screen.
            MeasurementResultValuesAsTurnsratio mrv = measurementrow.GetTurnsratioOptimal(false);
            if (mrv != null)
            {
                if (_cfg.isMeasurementTypeSelected(Config.eMeasurementType.TurnsRatio))
                {
                    string txt1 = "";
                    string txt2 = "";
                    // Fills txt1 and txt2 through ref arguments, using the profile of the stored
                    // ctheader.
                    frmMeasurementLive.TRErrToString(mrv, ctheader.TrafoCheckRow.ProfilesRow, ref txt1, ref txt2, false);
                    // With an empty first text the second is printed on the TR line; otherwise the
                    // first goes on the TR line and the second on an unlabelled line below.
                    if (string.IsNullOrEmpty(txt1))
                    {
                        PrintLineTab(
                        Res.MainResCT.Res_TR, //        "TR"
                        txt2.Trim()
                        );
                    }
                    else
                    {
                        PrintLineTab(Res.MainResCT.Res_TR, txt1.Trim());
                        PrintLineTab("", txt2.Trim());
                    }
                }
            }

            // The rated ratio line also depends on the TurnsRatio selection, not only on the
            // winding having an Inom text.
            if (!string.IsNullOrEmpty(measurementrow._Winding.Inom))
            {
                if (_cfg.isMeasurementTypeSelected(Config.eMeasurementType.TurnsRatio))
                {
                    PrintLineTab(Peldetix.Firmware.CT1.Res.MainResCT.TransformerInfo_TitRatedTR, measurementrow._Winding.Inom);
                }
            }
        }

        /// <summary>
        /// Renders the excitation graph off-screen and prints it as a picture at the given position
        /// and width.
        /// </summary>
        private void PrintGraph(MeasurementResultValuesSeries series, double x, double y, double width)
        {
            // Created graph for printing
            Size size;
            // ExciGraphSize 0 picks the full printer graph size and any other value the reduced
            // one; the same value also goes to the graph control.
            if (Config.GetInstance.ExciGraphSize.Value == 0)
            {
                size = Peldetix.Firmware.Drivers.Prt.Printer.SizeGraphPrinterFull;
            }
            else
            {
                size = Peldetix.Firmware.Drivers.Prt.Printer.SizeGraphPrinterRedu;
            }

            using (var graph = new Peldetix.Controls.CT1.ExcGraph(size, true, Config.GetInstance.ExciGraphSize.Value))
            {
                // The knee point markers follow the same selection as the summary lines, so graph
                // and text agree.
                graph.bShowKP45 = _cfg.isMeasurementTypeSelected(Config.eMeasurementType.IEEE45);
                graph.bShowKP30 = _cfg.isMeasurementTypeSelected(Config.eMeasurementType.IEEE30);
                graph.bShowKP11 = _cfg.isMeasurementTypeSelected(Config.eMeasurementType.ASA1050);
                graph.SetResult(series);
                // The rendered image is copied into a Bitmap for PrintPicture; the using blocks
                // dispose the graph, image and bitmap once printing returns.
                using (Image im = graph.getGraph())
                {
                    using (Bitmap bitmap = new Bitmap(im))
                    {
                        // Print the graph
                        PrintPicture(bitmap, x, y, width);
                    }
                }
            }
        }

        /// <summary>
        /// Prints excitation values.
        /// </summary>
        /// <param name="measurementrow">The measurement result from manual measurement.</param>
        public void PrintExciVals(MeasurementResultValuesSerie measurementrow)
        {
            // Rows in the CT1 magnetisation mode take precedence; Excitation rows are used only
            // when none are found.
            bool UPexcitationvalueCT1 = true;
            var omicronRows = measurementrow.FindAll(x => x.MeasurementResultMode.Equals(MeasurementState.CT1_MAG_MEASU_DONE));
            if (omicronRows == null || omicronRows.Count == 0)
            {
                UPexcitationvalueCT1 = false;
                // If this also finds nothing, just the column header is printed.
                omicronRows = measurementrow.FindAll(x => x.MeasurementResultMode.Equals(MeasurementState.Excitation));
            }

            // Rows are sorted by the element type's own ordering before printing.
            omicronRows.Sort();

            string h1 = "Ix [A]";
            string h2 = "Ux [V]";
            // Only the column order changes: Value1 is printed under Ux and Value2 under Ix in
            // both modes, with Ix first for CT1 rows and Ux first otherwise.
            string hx1 = UPexcitationvalueCT1 ? h1 : h2;
            string hx2 = UPexcitationvalueCT1 ? h2 : h1;

            PrintLineTab(hx1, hx2);
            foreach (var row in omicronRows)
            {
                if (UPexcitationvalueCT1)
                {
                    PrintLineTab(row.MeasurementResultValue2.ToString(), row.MeasurementResultValue1.ToString());
                }
                else
                {
                    PrintLineTab(row.MeasurementResultValue1.ToString(), row.MeasurementResultValue2.ToString());
                }
            }

        }

        /// <summary>
        /// Prints TR values.
        /// </summary>
        /// <param name="measurementrow">The measurement result from manual measurement.</param>
        public void PrintTRVals(MeasurementResultValuesSerie measurementrow)
        {
            // Without turns ratio rows nothing is printed, not even the column header.
            var mag = measurementrow.FindAll(x => x.MeasurementResultMode.Equals(MeasurementState.Turnsratio));
            if (mag == null || mag.Count == 0)
            {
                return;
            }

            mag.Sort();

            // Ux sits in the label position, with ratio, angle and error laid out by Format3Col in
            // the value position.
            PrintLineTab("Ux [V]", Format3Col("TR", "Angle[°]", "Diff[%]"));
            foreach (var row in mag)
            {
                // Each row is cast to the turns ratio result type to reach its Ux, ratio and angle
                // members.
                var tr = row as MeasurementResultValuesAsTurnsratio;
                PrintLineTab(
                    tr.MeasurementResultUx.Format("{0}{2}"),    //0 - 2decimals
                    Format3Col(
                        tr.MeasurementResultTR.ToString(),
                        tr.MeasurementResultAngle.Format("{0}{2}"), //0 - 2 decimals
                        tr.ToStringErr()
                        ));
            }
        }

        /// <summary>
        /// Prints Impedance values.
        /// </summary>
        /// <param name="measurementrow">The measurement result from manual measurement.</param>
        public void PrintImpedanceVals(MeasurementResultValuesSerie measurementrow)
        {
            // Same early return as the turns ratio section when no impedance rows exist.
            var mag = measurementrow.FindAll(x => x.MeasurementResultMode.Equals(MeasurementState.Impedance));
            if (mag == null || mag.Count == 0)
            {
                return;
            }
            mag.Sort();

            // Ix sits in the label position, with Ux, impedance and cosβ in the value position.
            PrintLineTab("Ix [A]", Format3Col("Ux [V]", "Zx [Ω]", "cosβ"));
            foreach (var row in mag)
            {
                // Each row is cast to the impedance result type to reach its current, voltage,
                // impedance and cosβ members.
                var imp = row as MeasurementResultValuesAsImpedance;
                PrintLineTab(
                    imp.MeasurementResultIx.Format("{0}{2}"),    //0 - 2 decimals
                    Format3Col(
                        imp.MeasurementResultUx.Format("{0}{2}"),   // 0 - 2 decimals
                        imp.MeasurementResultRx.Format("{0}{2}"),   // 0 - 2 decimals
                        imp.MeasurementResultCosB.Format("{0}")     // 4 decimals
                        ));
            }
        }

        #endregion


        /// <summary>
        /// Gets the device setup descriptions info.
        /// </summary>
        protected override string SetupDevice
        {
            get
            {
                // Fills the about text resource with the application version, serial number and
                // equipment name, passing an empty string as the fourth argument.
                return string.Format(Res.MainRes.Setup_AboutText,
                    _config.GetApplicationVersion,
                    _config.SerialNumber,
                    Main.GetInstance().DC.Device.Equip.Name,
                    "");
            }
        }

    }

}
