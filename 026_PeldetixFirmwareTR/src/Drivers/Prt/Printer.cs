/*
 * Prints transformer ratio test reports on the device printer through one shared instance obtained
 * from GetInstance. PrintMeasurement writes a header block, then for each vector group with
 * measured results a detail header and one table row per phase for every pair of primary and
 * secondary taps. It reports progress in a StatusForm and stops when the user aborts.
 * PrintMeasurementDetailHeader builds the shared Table that PrintMeasurementDetail fills, so a
 * detail header must be printed before any row. The TR device in _dev supplies the logo setting,
 * all number formatting and the three-phase check.
 */
using System;
using System.Threading;
using Peldetix.Library.CE.Drivers;
using Peldetix.Library.CE.Settings;
using Config = Peldetix.Firmware.TR.Config;
using Peldetix.DataAdapter;
using Peldetix.Firmware.Drivers.Prt;
using Peldetix.Firmware.TR.Res;
using ProfilTypes = Peldetix.DataAdapter.ProfilTypes;
using WS = Peldetix.DataAdapter.DataAdapter.WS;
using VectorGroupsRow = Peldetix.DataAdapter.TrafoProfilStructure.VectorGroupsRow;
using SetupTapsRow = Peldetix.DataAdapter.TrafoProfilStructure.SetupTapsRow;
using TrafoCheckRow = Peldetix.DataAdapter.TrafoProfilStructure.TrafoCheckRow;
using TRResultsRow = Peldetix.DataAdapter.TrafoProfilStructure.TRResultsRow;
using TRHeaderRow = Peldetix.DataAdapter.TrafoProfilStructure.TRHeaderRow;
using System.Drawing;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.TR.Drivers.Prt
{
    public class Printer : Peldetix.Library.CE.Drivers.Printer
    {
        #region Class Members

        /// <summary>
        /// Lock object for the lazy creation in GetInstance.
        /// </summary>
        static object mutex = new object();
        public Config _config;
        static private Printer _this;
        /// <summary>
        /// TR device taken from Main at construction; used for the logo, number formatting and the
        /// phase check.
        /// </summary>
        private Peldetix.Library.TR.Devices.IDevice _dev;

        #endregion

        #region PrintTable

        /// <summary>
        /// Column order matches the value order of each row written by PrintMeasurementDetail:
        /// primary tap, secondary tap, phase, ratio, deviation, current, angle and pass/fail mark.
        /// </summary>
        private PrintTableColumn tblPrim = new PrintTableColumn("P", 3, TextHorAlign.Centered);
        private PrintTableColumn tblSec = new PrintTableColumn("S", 3, TextHorAlign.Centered);
        private PrintTableColumn tblPhase = new PrintTableColumn("Ph", 3, TextHorAlign.Centered);
        /// <summary>
        /// Its caption is replaced in PrintMeasurementDetailHeader according to DisplayVoltageRatio
        /// and the winding unit.
        /// </summary>
        private PrintTableColumn tblTRatio = new PrintTableColumn("TRatio  ", 10, TextHorAlign.Centered);
        private PrintTableColumn tblDev = new PrintTableColumn("Dev[%]", 7, TextHorAlign.Centered);
        private PrintTableColumn tblItest = new PrintTableColumn("I[mA]", 7, TextHorAlign.Centered);
        private PrintTableColumn tblAngle = new PrintTableColumn("P[°]", 7, TextHorAlign.Centered);
        private PrintTableColumn tblPF = new PrintTableColumn("", 2, TextHorAlign.Right);
        /// <summary>
        /// Null until the first PrintMeasurementDetailHeader creates it; every later header and row
        /// uses that same table.
        /// </summary>
        private PrintTable Table;

        #endregion

        #region Construction+Destruction

        // constructor
        private Printer()
            : base(Config.GetInstance)
        {
            _config = (Config)Config.GetInstance;
            _dev = Main.GetInstance().DC.Device.TRDevice;
        }

        public static Printer GetInstance
        {
            get
            {
                // The null check and the creation both run under the lock, so concurrent first
                // callers share one instance.
                lock (mutex)
                {
                    if (_this == null)
                    {
                        _this = new Printer();
                    }
                }
                return _this;
            }
        }
        #endregion

        #region Print

        public void PrintLogo()
        {
            PrintLogo(_dev.PrintLogo);
        }

        public void PrintDiagnostics(string txtInfo)
        {
            Write("\u001BY2");
            PrintLogo();

            WriteLine();
            WriteLine(MainRes.Debug_PrintDiagnosticsTitle);
            WriteLine(DateTime.Now.ToString());
            WriteLine(MainRes.Debug_PrintDiagnosticsTitleSeparator);
            Write("\u001BP2");

            WriteLine();

            // With NewLine being \r\n, removing \n first turns each \r\n break into one separator,
            // so no empty line appears between lines. Text broken only by \n is joined into a
            // single line.
            string[] lines = txtInfo.Replace("\n", string.Empty).Split(Environment.NewLine.ToCharArray());
            foreach (string line in lines)
            {
                WriteLine(line);
                // Waits 50 ms after every line, so a 100-line text adds about five seconds.
                Thread.Sleep(50);
            }
            WriteLine();

            Write("\u001BP1");
            WriteLine();
            WriteLine();
            WriteLine();
            WriteLine();
            WriteLine();
        }

        public void PrintMeasurement(Transformer Transformer, TRHeaderRow Header)
        {
            using (StatusForm sForm = new StatusForm())
            {
                sForm.Show(MainRes.Printing_StatusTitle, MainRes.Printing_StatusHeader, true);

                Write("\u001BY2");

                PrintMeasurementHeader(Transformer, Header);

                int vectorGroupCount = Transformer.VectorGroups.Length;
                int vectorGroupIndex = 0;
                string statusVG;
                bool aborted = false;

                foreach (VectorGroupsRow Vector in Transformer.VectorGroups)
                {
                    // Groups without measured results are skipped and are not counted in
                    // vectorGroupIndex.
                    if (UniversalPrinter.Check4MeasuredResults(Transformer, Header, Vector))
                    {
                        vectorGroupIndex++;
                        PrintMeasurementDetailHeader(Vector, Transformer.GetResultsTR(Header));

                        // Empty when there is only one vector group; with three groups, the second
                        // printed group shows VG3/2.
                        statusVG = vectorGroupCount > 1
                                       ? string.Format("VG{0}/{1}", vectorGroupCount, vectorGroupIndex)
                                       : "";

                        Write("\u001BP1");
                        Write("\u001BP2");

                        int primCount = Transformer.GetTaps(Vector.WSPrimary).Length;
                        int secCount = Transformer.GetTaps(Vector.WSSecondary).Length;
                        // Progress total: 5 primary taps and 3 secondary taps give 15 records,
                        // which cntTotal counts from 1 to 15.
                        int cntCount = primCount * secCount;
                        int cntTotal = 0;

                        foreach (SetupTapsRow tapPrim in Transformer.GetTaps(Vector.WSPrimary))
                        {
                            foreach (SetupTapsRow tapSec in Transformer.GetTaps(Vector.WSSecondary))
                            {
                                cntTotal++;

                                sForm.UpdateShow(string.Format(MainRes.Printing_StatusRecord,
                                    statusVG, cntTotal, cntCount));

                                // Checked before each record. Aborting breaks the tap loops, then
                                // the vector group loop through the aborted flag, and the closing
                                // line feeds are still printed.
                                if (sForm.Status == StatusForm.DialogStatus.Abort)
                                {
                                    WriteLine("Abort.....");
                                    aborted = true;
                                    break;
                                }

                                TRResultsRow[] Result = Transformer.GetResultsTR(Header, tapPrim, tapSec, Vector);
                                string checkABC = string.Empty;

                                // The phase check runs only with three or more results.
                                // PrintMeasurementDetail searches its returned text for each phase
                                // to mark rows whose deviation is NaN as failed.
                                if (Result.Length >= 3) // 3-Phase --> check all phases...
                                    checkABC = _dev.CheckPhasesABC(Result[0].RatioMeasValue, Result[1].RatioMeasValue, Result[2].RatioMeasValue,
                                        Transformer.Profil.MaxRatioDev, ProfilTypes.VoltageType.GetVoltageType(Result[0].UTestNom));

                                foreach (TRResultsRow r in Result)
                                {
                                    // The expected ratio is computed per phase from the vector
                                    // group's winding combination, both taps' nominal values and
                                    // Kennzahl.i.
                                    float CalcRatio = ProfilTypes.CalcTR(Vector.TrafoCombi, tapPrim.Unom, tapSec.Unom, Vector.Kennzahl.i, r.Phase);
                                    PrintMeasurementDetail(Transformer , r, CalcRatio, checkABC);
                                }
                                // This raw sequence follows only tap pairs with more than one
                                // result row; single-phase pairs get none.
                                if (Result.Length > 1)
                                {
                                    WriteDirect("\u001BF\0\u0008");
                                }
                            }
                            if (aborted)
                                break;
                        }
                    }
                    if (aborted)
                        break;
                }

                WriteLine();
                WriteLine();
                WriteLine();
                WriteLine();
                WriteLine();
            }
        }

        public void PrintDiagrams(Transformer Transformer, TRHeaderRow Header, VectorGroupsRow Vector, WS TCSide, Bitmap BDiagramRatio, Bitmap BDiagramDeviation)
        {
            using (StatusForm sForm = new StatusForm())
            {
                sForm.Show(MainRes.Printing_StatusTitle, MainRes.Printing_StatusDiagram, false);

                Write("\u001BY2");
                PrintMeasurementHeader(Transformer, Header);
                WriteLine();
                // && binds tighter than ||, so the configuration block appears with several vector
                // groups, or when both windings have more than one tap. One group with 5 primary
                // taps and 1 secondary tap prints none.
                if (Transformer.VectorGroups.Length > 1 || Transformer.GetTaps(Vector.WSPrimary).Length > 1 && Transformer.GetTaps(Vector.WSSecondary).Length > 1)
                {
                    Write("\u001BP1");
                    WriteLine("Diagram Configuration");
                    Write("\u001BP4");
                    WriteLine("Setup:     " + Vector.CaptionLong);
                    WriteLine("Tapchanger:" + TCSide.ToString());
                    WriteLine();
                }

                sForm.UpdateShow(MainRes.Printing_DiagramTurnRatio);
                WriteLine("Turn Ratio Diagram");
                // Both diagrams are printed at double scale with the same rotation.
                WriteBitmap(BDiagramRatio, BitmapScale.Double, BitmapRotation.Rotate90c);
                WriteLine();

                sForm.UpdateShow(MainRes.Printing_DiagramDeviation);
                WriteLine("Deviation Diagram");
                WriteBitmap(BDiagramDeviation, BitmapScale.Double, BitmapRotation.Rotate90c);
                WriteLine();
                WriteLine();
                WriteLine();
                WriteLine();
                WriteLine();
                WriteLine();
            }
        }

        public static string FormatVector(VectorGroupsRow Vector)
        {
            return TrafoProfilStructure.XLateDtoD(Vector.CaptionShortNumNumA);
        }

        public void PrintMeasurementDetailHeader(VectorGroupsRow Vector, TRResultsRow[] Results)
        {
            // Utest comes from the first result of this vector group that has a Voltage row; it
            // stays "-" when none has one.
            string voltageString = @"-";
            foreach (TRResultsRow r in Results)
            {
                if (r.Voltage != null && r.VectorGroupsRow == Vector)
                {
                    voltageString = r.Voltage.Bez;
                    break;
                }
            }

            Write("\u001BP4");
            Write("\u001BW1");
            WriteLine(FormatVector(Vector));
            Write("\u001BW0");
            WriteLine(@"Utest: " + voltageString);
            {
                // Reads Results[0], so Results must not be empty. The unit decides between voltage
                // (kV) and current (A) labels and scaling for both windings.
                bool isTRType = Results[0].VectorGroupsRow.WindingCombi.TypPrim.Unit == ProfilTypes.eUnit.tr;

                TrafoProfilStructure.SetupTapsRow[] tapPrim = Vector.WSPrimary.GetSetupTapsRows();
                // The primary side is labelled as primary only when its winding system is Primary,
                // otherwise as secondary. The secondary side below likewise falls back to
                // tertiary.
                Write(Vector.WSPrimary.WindingSystem == WS.Primary 
                    ? isTRType ? "Uprim: " : "Iprim: "
                    : isTRType ? "Usec:  " : "Isec:  ");

                // In voltage units Unom is scaled by 0.001, so 110000 is passed as 110 and
                // followed by kV. Current values pass unscaled and are followed by A.
                Write(_dev.FormatNomVoltage(isTRType ? tapPrim[0].Unom * 0.001f : tapPrim[0].Unom));
                // With several taps, the first and last tap give a range such as "a .. b".
                // tapPrim[0] needs at least one tap row.
                if (tapPrim.Length > 1)
                {
                    Write(@" .. ");
                    Write(_dev.FormatNomVoltage(isTRType ? tapPrim[tapPrim.Length - 1].Unom * 0.001f : tapPrim[tapPrim.Length - 1].Unom));
                }
                WriteLine(isTRType ? @" kV" : @" A");

                TrafoProfilStructure.SetupTapsRow[] tapSec = Vector.WSSecondary.GetSetupTapsRows();
                Write(Vector.WSSecondary.WindingSystem == WS.Secondary 
                    ? isTRType ? "Usec:  " : "Isec:  " 
                    : isTRType ? "Utert: " : "Itert: ");

                Write(_dev.FormatNomVoltage(isTRType ? tapSec[0].Unom * 0.001f : tapSec[0].Unom));
                if (tapSec.Length > 1)
                {
                    Write(@" .. ");
                    Write(_dev.FormatNomVoltage(isTRType ? tapSec[tapSec.Length - 1].Unom * 0.001f : tapSec[tapSec.Length - 1].Unom));
                }
                WriteLine(isTRType ? @" kV" : @" A");

                Write("\u001BP2");

                tblTRatio.text = _config.DisplayVoltageRatio
                                     ? Vector.WindingCombi.TypPrim.Unit == ProfilTypes.eUnit.tr
                                                ? "VRatio" : "CRatio"
                                     : "TRatio";

                // Created once from the shared column objects, then reused for every later header
                // and row.
                if (Table == null)
                    Table = new PrintTable(new[] { tblPrim, tblSec, tblPhase, tblTRatio, tblDev, tblItest, tblAngle, tblPF });

                WriteTableHeader(Table);
            }
        }

        void Fmt(string name, string Val)
        {
            // Labels are cut or padded to exactly four characters, so "SN" becomes "SN  " and
            // "Manufacturer" becomes "Manu". This lines up the values after ": ".
            Write(name.PadRight(4).Substring(0, 4));
            Write(": ");
            WriteLine(Val);
        }

        public void PrintMeasurementHeader(Transformer Transformer, TRHeaderRow Header)
        {
            Write("\u001BY2");
            PrintLogo();
            Write("\u001BP4");

            string profCaption = Transformer.Profil.CaptionASCII;

            Write("\u001BW1");
            WriteLine(MainRes.PrtRep_Thermal_Title);
            Write("\u001BW0");

            // The profile caption line is printed only when the caption is non-empty.
            if (!string.IsNullOrEmpty(profCaption))
            {
                Fmt(MainRes.PrtRep_Thermal_VG, profCaption);
            }

            Fmt(MainRes.PrtRep_Thermal_Name, Header.TrafoCheckRow.ProfilesRow.Name);
            Fmt(MainRes.PrtRep_Thermal_Type, Header.TrafoCheckRow.ProfilesRow.AddInfoTrafoType);
            Fmt(MainRes.PrtRep_Thermal_Manufacturer, Header.TrafoCheckRow.ProfilesRow.AddInfoTrafoManufacturer);
            Fmt(MainRes.PrtRep_Thermal_SN, Header.TrafoCheckRow.ProfilesRow.AddInfoTrafoSN);
            Fmt(MainRes.PrtRep_Thermal_Loc, Header.TrafoCheckRow.ProfilesRow.AddInfoTrafoLocation);
            Fmt(MainRes.PrtRep_Thermal_Rem, Header.TrafoCheckRow.ProfilesRow.AddInfoTrafoRemarks);
            Fmt(MainRes.PrtRep_Thermal_Std, Header.TrafoCheckRow.ProfilesRow.Standard.ToString());
            // Two decimals plus a percent sign: a MaxRatioDev of 0.5 prints as 0.50%, using the
            // current culture's decimal separator.
            Fmt(MainRes.PrtRep_Thermal_Dev, Header.TrafoCheckRow.ProfilesRow.MaxRatioDev.ToString("F2") + '%');

            WriteLine();

            Write("\u001BW1");
            WriteLine(MainRes.PrtRep_Thermal_Meas);
            Write("\u001BW0");

            Fmt(MainRes.PrtRep_Thermal_SN, Header.DeviceSerial);
            Fmt(MainRes.PrtRep_Thermal_Date, _config.UserDateTimeFormat.ToStringDate(Header.Date));
            Fmt(MainRes.PrtRep_Thermal_Time, _config.UserDateTimeFormat.ToStringTime(Header.Date));

            // With no first name, the operator line is printed with an empty value even if a
            // surname exists.
            if (string.IsNullOrEmpty(Header.TrafoCheckRow.OperatorFirstName))
            {
                Fmt(MainRes.PrtRep_Thermal_Oper, "");
            }
            else
            {
                Fmt(MainRes.PrtRep_Thermal_Oper, Header.TrafoCheckRow.OperatorFirstName + " " + Header.TrafoCheckRow.OperatorSurName);
            }
            WriteLine();
        }

        public void PrintMeasurementDetail(Transformer Transformer, TRResultsRow Result)
        {
            // The expected ratio comes from the result's own vector group and tap rows, and no
            // phase-check text is passed on.
            float CalcRatio = ProfilTypes.CalcTR(Result.VectorGroupsRow.TrafoCombi, Result.SetupTapsRowBySetupTaps_TRResults1.Unom, Result.SetupTapsRowBySetupTaps_TRResults2.Unom, Result.VectorGroupsRow.Kennzahl.i, Result.Phase);
            PrintMeasurementDetail(Transformer, Result, CalcRatio, string.Empty);
        }

        public void PrintLineFeed()
        {
            WriteLine();
            WriteLine();
            WriteLine();
            WriteLine();
            WriteLine();
        }

        public void PrintSomeText(string Text)
        {
            PrintLogo();
            WriteLine();
            // Splits on \n only, so a preceding \r stays on its line. <b> and </b> become printer
            // control sequences and <tab> becomes eight spaces.
            string[] Lines = Text.Split('\n');
            string Line;
            foreach (string l in Lines)
            {
                Line = l;
                Line = Line.Replace("<b>", "\u001BL1");
                Line= Line.Replace("</b>", "\u001BL0");
                Line= Line.Replace("<tab>", "        ");
                WriteLine(Line);
            }
            WriteLine();
            WriteLine();
            WriteLine();
        }

        public void PrintMeasurementDetail(Transformer Transformer, TRResultsRow Result, float CalcRatio, string ABCCheck)
        {
            // All cells start empty, so a row is still printed, with blanks for anything a failing
            // step did not fill in.
            string tapPrim = Result.SetupTapPrim.Bezeichnung;
            string tapSec = Result.SetupTapSec.Bezeichnung;
            string phase = Result.Phase.ToString();
            string strRatio = string.Empty;
            string I = string.Empty;
            string Angle = string.Empty;
            string Dev = string.Empty;
            string Qual = string.Empty;

            // Any exception in the calculation or formatting is caught and ignored; the row below
            // is written regardless.
            try 
            {
                Write("\u001BP2");

                float deviation = Transformer.CalcDev(CalcRatio, Result.RatioMeasValue);
                bool passed = Transformer.CalcPassed(deviation, Result.TRHeaderRow.TrafoCheckRow.ProfilesRow.MaxRatioDev);

                // A zero measured ratio prints "- " and leaves deviation, current, angle and mark
                // blank.
                if (Result.RatioMeasValue == 0)
                {
                    strRatio = @"- ";
                }
                else
                {
                    // With DisplayVoltageRatio, the measured ratio is multiplied by the vector
                    // group's FakVRTR before formatting. Otherwise the measured turn ratio is
                    // formatted as is.
                    if (_config.DisplayVoltageRatio)
                        strRatio = _dev.FormatVoltageRatio(
                            Result.VectorGroupsRow.FakVRTR * Result.RatioMeasValue
                            , ProfilTypes.VoltageType.GetVoltageType(Result.VectorGroupsRow.TRUtest));
                    else
                        strRatio = _dev.FormatTurnRatio(
                          Result.RatioMeasValue 
                          ,ProfilTypes.VoltageType.GetVoltageType(Result.VectorGroupsRow.TRUtest));

                    I = _dev.FormatCurrent(Result.CurrentValue);
                    Angle = _dev.FormatAngle(Result.AngleValue);

                    // A NaN deviation leaves the deviation cell blank. The row is then marked F
                    // only when the phase text occurs in ABCCheck.
                    if (Result.RatioMeasValue != 0 && !float.IsNaN(deviation))
                    {
                        Dev = _dev.FormatDeviation(deviation);
                        // P or F comes from CalcPassed, which compares the deviation with the
                        // profile's MaxRatioDev.
                        Qual = passed ? @"P" : @"F";
                    }
                    else if (ABCCheck.Contains(Result.Phase.ToString()))
                        Qual = @"F";
                }
            }
            catch { }

            // Written in every case, in the column order of Table.
            WriteTableRow(Table, new[] { tapPrim, tapSec, phase, strRatio, Dev, I, Angle, Qual });
        }
        #endregion

    }
}
