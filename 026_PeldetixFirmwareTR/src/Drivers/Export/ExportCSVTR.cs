using System;
using System.Text;
using System.Globalization;

using Peldetix.DataAdapter;
using Peldetix.Library.TR.Devices;
using Peldetix.Firmware.TR.Res;

namespace Peldetix.Firmware.TR.Drivers.Export
{
    /// <summary>
    /// Exportiert eine TR-Messung als Text mit Feldtrenner: Berichtstitel, Typenschild, Messkopf,
    /// dann je Vektorgruppe die Ergebnisse aller Stufen und Phasen (Soll, Ist, Abweichung, Strom,
    /// Winkel, Bestanden).
    /// </summary>
    public class ExportCSVTR
    {
        readonly string cSep = "\t";
        /// <summary>
        /// Füllzeichen für leere Werte; null behält die Vorgabe.
        /// </summary>
        readonly string EmptyParameter = "      ";
        /// <summary>
        /// Textbegrenzungszeichen; '\0' schreibt Texte ohne Anführungszeichen.
        /// </summary>
        readonly char StringDelimiter = '"';
        readonly string sNL = "\r\n";
        StringBuilder sb = new StringBuilder();
        Config _cfg;

        public ExportCSVTR(string sep, string EmptyParameter, char StringDelimiter)
        {
            _cfg = Config.GetInstance;
            cSep = sep;
            this.StringDelimiter = StringDelimiter;
            if (EmptyParameter != null)
                this.EmptyParameter = EmptyParameter;
        }

        /// <summary>
        /// Eine Messung (TRHeader) des Transformators; ein Fehler beendet den Export, das bis
        /// dahin Geschriebene wird zurückgegeben.
        /// </summary>
        public StringBuilder CSVExportMeasurement(Transformer Transformer, TrafoProfilStructure.TRHeaderRow Header)
        {
            sb = new StringBuilder();
            try
            {
                CSVExportProfil(Transformer.Profil);
                CSVExportHeader(Header);
                foreach (TrafoProfilStructure.VectorGroupsRow Vector in Transformer.VectorGroups)
                {
                    TrafoProfilStructure.TRResultsRow[] Results = Transformer.GetResultsTR(Header, Vector);
                    if (Results.Length == 0)
                        continue;
                    NL();
                    ExportTabelleRowQ(MainRes.PrtRep_Thermal_VG, TrafoProfilStructure.XLateDtoD(Vector.CaptionShortNumNumA));
                    ExportTabelleRowQ(MainRes.PrtRep_NpUtest, Transformer.GetResultTRUNomVG(Results));
                    CSVExportResultTitle();
                    foreach (TrafoProfilStructure.TRResultsRow Result in Results)
                        CSVExportResultData(Transformer, Vector, Result);
                }
            }
            catch { }
            return sb;
        }

        private void Sep()
        {
            sb.Append(cSep);
        }

        private void NL()
        {
            sb.Append(sNL);
        }

        private void Q()
        {
            if (StringDelimiter != 0)
                sb.Append(StringDelimiter);
        }

        private void AppendSep(string s)
        {
            sb.Append(string.IsNullOrEmpty(s) ? EmptyParameter : s);
            Sep();
        }

        private void AppendQSep(string s)
        {
            Q();
            sb.Append(s);
            Q();
            Sep();
        }

        private void AppendFloatSep(float f, string Format)
        {
            if (!float.IsNaN(f))
                sb.Append(f.ToString(Format, CultureInfo.InvariantCulture));
            Sep();
        }

        private void ExportTabelleRowQ(string a, string b)
        {
            sb.Append(a);
            Sep();
            Q();
            sb.Append(b);
            Q();
            NL();
        }

        private void CSVExportProfil(TrafoProfilStructure.ProfilesRow Profil)
        {
            sb.Append(MainRes.PrtRep_TestReport);
            NL();
            sb.Append(MainRes.PrtRep_TitNamePlate);
            NL();
            ExportTabelleRowQ(MainRes.PrtRep_NPName, Profil.Name);
            ExportTabelleRowQ(MainRes.PrtRep_NpSN, Profil.AddInfoTrafoSN);
            ExportTabelleRowQ(MainRes.PrtRep_NpType, Profil.AddInfoTrafoType);
            ExportTabelleRowQ(MainRes.PrtRep_NpManu, Profil.AddInfoTrafoManufacturer);
            ExportTabelleRowQ(MainRes.PrtRep_NpLoc, Profil.AddInfoTrafoLocation);
            ExportTabelleRowQ(MainRes.PrtRep_NpRemarks, Profil.AddInfoTrafoRemarks);
            ExportTabelleRowQ(MainRes.PrtRep_NpStandard, Profil.Standard.ToString());
            ExportTabelleRowQ(MainRes.PrtRep_NpMaxRatDev, Profil.MaxRatioDev.ToString("F2", CultureInfo.InvariantCulture) + "%");
        }

        private void CSVExportHeader(TrafoProfilStructure.TRHeaderRow Header)
        {
            NL();
            sb.Append(MainRes.PrtRep_TitMeasurement);
            NL();
            ExportTabelleRowQ(MainRes.PrtRep_MeasDate, _cfg.UserDateTimeFormat.ToStringDateTime(Header.Date));
            ExportTabelleRowQ(MainRes.PrtRep_MeasSn, string.Format("{0} {1}", Header.DeviceName, Header.DeviceSerial));
            ExportTabelleRowQ(MainRes.PrtRep_Thermal_Oper, (Header.TrafoCheckRow.OperatorFirstName + " " + Header.TrafoCheckRow.OperatorSurName).Trim());
        }

        private void CSVExportResultTitle()
        {
            // Gleiche Reihenfolge wie CSVExportResultData.
            AppendSep(MainRes.PrtRep_ColTitle_Tap + " 1");
            AppendSep(MainRes.PrtRep_ColTitle_Tap + " 2");
            AppendSep(MainRes.PrtRep_ColTitle_Phase);
            AppendSep(MainRes.PrtRep_ColTitle_Rated);
            AppendSep(MainRes.PrtRep_ColTitle_Actual);
            AppendSep(MainRes.PrtRep_ColTitle_Dev);
            AppendSep(MainRes.PrtRep_ColTitle_Itest);
            AppendSep(MainRes.PrtRep_ColTitle_Angle);
            AppendSep(MainRes.PrtRep_ColTitle_Pass);
            NL();
        }

        private void CSVExportResultData(Transformer Transformer, TrafoProfilStructure.VectorGroupsRow Vector, TrafoProfilStructure.TRResultsRow Result)
        {
            float CalcRatio = ProfilTypes.CalcTR(Vector.TrafoCombi, Result.SetupTapPrim.Unom, Result.SetupTapSec.Unom, Vector.Kennzahl.i, Result.Phase);
            bool measured = Result.RatioMeasValue != 0 && !float.IsNaN(Result.RatioMeasValue);
            float dev = measured ? Transformer.CalcDev(CalcRatio, Result.RatioMeasValue) : float.NaN;

            AppendQSep(Result.SetupTapPrim.Bezeichnung);
            AppendQSep(Result.SetupTapSec.Bezeichnung);
            AppendSep(Result.Phase.ToString());
            AppendFloatSep(CalcRatio, "F4");
            AppendFloatSep(measured ? Result.RatioMeasValue : float.NaN, "F4");
            AppendFloatSep(dev, "F2");
            AppendFloatSep(measured ? Result.CurrentValue : float.NaN, "F2");
            AppendFloatSep(measured ? Result.AngleValue : float.NaN, "F2");
            AppendSep(float.IsNaN(dev) ? "" : (Transformer.CalcPassed(dev, Transformer.Profil.MaxRatioDev) ? "Pass" : "Fail"));
            NL();
        }
    }
}
