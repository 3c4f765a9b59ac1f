/*
 * Builds a text export of resistance measurements, with fields separated by a configurable
 * character. It starts with profile rows, then writes a title row and a data row for each header,
 * followed by a result title row and one row per result. All private helpers append to the shared
 * builder sb, which CSVExportMeasurement replaces at the start of each call, so the helpers write
 * only into the current export. A separator or delimiter character of 0 suppresses that character
 * entirely.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Globalization;

using Peldetix.DataAdapter;
using Peldetix.Library.CE;
using Peldetix.Firmware.TR.Res;

namespace Peldetix.Firmware.TR.Drivers.Export
{
    /// <summary>
    /// WR-Daten übertragen.
    /// </summary>
    public class ExportCSVWR
    {
        /// <summary>
        /// Configuration singleton, used here only for the user's date/time format.
        /// </summary>
        WR50.Config _cfg;
        readonly char cSep = '\t';
        /// <summary>
        /// Filler written by AppendSep(bool, string) when its flag is false.
        /// </summary>
        readonly string EmptyParameter = "      ";
        readonly char StringDelimiter = '"';
        readonly string sNL = "\r\n";
        /// <summary>
        /// Shared output buffer. Each export call creates a new one and returns it, so a builder
        /// returned earlier is not changed by a later export.
        /// </summary>
        StringBuilder sb = new StringBuilder();

        /// <summary>
        /// Erzeugt eine Exportinstanz.
        /// </summary>
        /// <param name="sep">Feldsparator.</param>
        /// <param name="EmptyParameter">Füllzeichen.</param>
        /// <param name="StringDelimiter">Textbegrenzungszeichen.</param>
        public ExportCSVWR(char sep, String EmptyParameter, char StringDelimiter)
        {
            this._cfg = WR50.Config.GetInstance;
            this.cSep = sep;
            this.StringDelimiter = StringDelimiter;
            // Passing null keeps the default of six spaces.
            if (EmptyParameter != null)
                this.EmptyParameter = EmptyParameter;
        }

        /// <summary>
        /// Uses a double quote as the text delimiter and keeps the default filler.
        /// </summary>
        public ExportCSVWR(char sep) : this(sep, null, '"') { }


        public StringBuilder CSVExportMeasurement(Transformer Transformer, TrafoProfilStructure.WRHeaderRow[] WRHeaders)
        {
            // Starts a new builder so repeated exports do not pile up in one buffer.
            sb = new StringBuilder();

            // An empty header array returns an empty builder, without even the profile rows.
            if (WRHeaders.Length > 0)
            {
                // Any exception stops the export and is passed on to the caller, so a
                // cut-off output is never returned as complete.
                try
                {
                    // Profile rows are written once. The header and result blocks then repeat for
                    // each header.
                    CSVExportProfil(Transformer.Profil);
                    foreach (TrafoProfilStructure.WRHeaderRow WRHeader in WRHeaders)
                    {

                        CSVExportWRHeaderTitle(WRHeader);
                        CSVExportWRHeaderData(WRHeader);

                        // The result title row is repeated before the results of every header.
                        CSVExportWrResultTitle(Transformer);
                        TrafoProfilStructure.WRResultsRow[] Results = WRHeader.GetWRResultsRows();

                        foreach (TrafoProfilStructure.WRResultsRow Result in Results)
                        {
                            CSVExportWrResultData(Transformer, Result);
                        }
                    }
                }
                catch { throw; };
            }
            return sb;
        }

        /// <summary>
        /// Feldseparatorzeichen.
        /// </summary>
        private void Sep()
        {
            // A separator of char 0 writes nothing, so fields run together.
            if (cSep != 0)
                sb.Append(cSep);
        }
        /// <summary>
        /// CR/LF - Zeilenende.
        /// </summary>
        private void NL()
        {
            sb.Append(sNL);
        }
        /// <summary>
        /// Stringbegrenzungszeichen.
        /// </summary>
        private void Q()
        {
            if (StringDelimiter != 0)
                sb.Append(StringDelimiter);
        }
        /// <summary>
        /// Anhängen Daten als String.
        /// Objekt mit der Darstellung von DataLoadSave.FormatObject() ausgeben.
        /// </summary>
        private void Append(Object o)
        {
            // The textual form of every value comes from DataLoadSave.FormatObject.
            WR50.MeasurementData.DataLoadSave.FormatObject(sb, o);
       }

        private void AppendQ(Object o)
        {
            Q();
            Append(o);
            Q();
        }
        /// <summary>
        /// Writes quote, value, quote, separator. For example, abc becomes "abc" followed by a tab.
        /// </summary>
        private void AppendQSep(Object o)
        {
            Q();
            Append(o);
            Q();
            Sep();
        }
        private void AppendSep(Boolean b, String s)
        {
            // When b is false the filler is written instead, so the column still holds something.
            if (b)
                Append(s);
            else
                Append(EmptyParameter);

            Sep();
        }
        private void AppendFloatSep(float f, String Format)
        {
            // NaN leaves the field empty, but the separator is still written so later columns stay
            // aligned.
            if (!float.IsNaN(f))
            {
                // Uses the current culture, unlike AppendFormatSep. For example, 23.46 with "F1"
                // gives 23.5 or 23,5 depending on the culture.
                sb.Append(f.ToString(Format));
            }
            Sep();
        }

        private void AppendSep(String s)
        {
            Append(s);
            Sep();
        }
        /// <summary>
        /// Anhängen Daten mit Formatstring
        /// </summary>
        private void AppendFormatSep(String format, params Object[] p)
        {
            // Invariant culture forces a '.' decimal point whatever the device's locale.
            sb.AppendFormat(CultureInfo.InvariantCulture, format, p);
            Sep();
        }
        private void AppendFormatNL(String format, params Object[] p)
        {
            sb.AppendFormat(CultureInfo.InvariantCulture, format, p);
            NL();
        }

        /// <summary>
        /// Exportiert TabellenZeile als 2-spaltigen Text mit TAB getrennt - ohne Anführungszeichen
        /// </summary>
        private void ExportTabelleRow(String a, String b)
        {
            Append(a);
            Sep();
            Append(b);
            NL();
        }

        /// <summary>
        /// Exportiert TabellenZeile als 2-spaltigen Text mit TAB getrennt - 2ter mit Anführungszeichen
        /// </summary>
        private void ExportTabelleRowQ(String a, String b)
        {
            Append(a);
            Sep();
            AppendQ(b);
            NL();
        }

        /// <summary>
        /// Twelve column titles, matching the twelve fields written by CSVExportWrResultData. Each
        /// title is followed by a separator, so the row ends with one before CR/LF.
        /// </summary>
        private void CSVExportWrResultTitle(Transformer Transformer)
        {
            AppendSep("Time [hh:mm:ss]");
            AppendSep("WS");
            AppendSep("Tap");
            AppendSep("Caption");
            AppendSep("Rmeas");
            AppendSep("Rmeas");
            AppendSep("Rmeas");
            AppendSep("Temp1"); // Temp. Trafo initial
            AppendSep("Temp2"); // Temp. Trafo during measurement
            AppendSep("Temp3"); // Temp. Trafo during measurement
            AppendSep("TempExt");
            AppendSep("Ch");
            NL();
        }

        private void CSVExportWrResultData(Transformer Transformer, TrafoProfilStructure.WRResultsRow Result)
        {
            float Rv = float.IsNaN(Result.RValue) ? Result.RValue : Result.RValue;
            TrafoProfilStructure.WRHeaderRow WRHeader = Result.WRHeaderRow;
            // Navigates from the result to its tap setup and from there to the winding system,
            // which supplies the WS column.
            TrafoProfilStructure.SetupTapsRow St = Result.SetupTapsRow;
            TrafoProfilStructure.WindingSystemRow Ws = St.WindingSystemRow;

            AppendSep(Result.TimeRel);
            AppendSep(Ws.WS.ToString());
            AppendQSep(St.BezeichnungCond);
            AppendQSep(Result.Connect);
            // The R text is converted with UTFtoANSI before being quoted.
            AppendQSep(WR50.MeasurementData.DataLoadSave.UTFtoANSI(Result.R));
            // RValue and RPreValue are written with ToString in the current culture, not with a
            // fixed format.
            AppendSep(Result.RValue.ToString());
            AppendSep(Result.RPreValue.ToString());
            AppendFloatSep(Result.Temp1, "F1");
            AppendFloatSep(Result.Temp2, "F1");
            AppendFloatSep(Result.Temp3, "F1");
            AppendFloatSep(Result.TempExt, "F1");
            AppendSep(Result.Ch.ToString());

            NL();
        }

        /// <summary>
        /// Aufteilung nach Zeichen ';'.
        /// </summary>
        private String HRTInfo(String info, int n)
        {
            if ((info == null) || (info == ""))
                return "";
            String[] s = info.Split(';');
            return "";
        }

        /// <summary>
        /// Exportiert WR Profil Kopf.
        /// </summary>
        private void CSVExportProfil(TrafoProfilStructure.ProfilesRow Profil)
        {
            // The report title comes first, on its own line.
            AppendFormatNL(MainRes.PrtRep_TestReport);

            this.ExportTabelleRow(MainRes.PrtRep_TitNamePlate, "");
            // A profile with Guid 0 gets an empty name. The reference temperature row below is
            // also left out for such a profile.
            ExportTabelleRowQ(MainRes.PrtRep_NPName, Profil.Guid != 0 ? Profil.Name : "");
            ExportTabelleRowQ(MainRes.PrtRep_NpSN, Profil.AddInfoTrafoSN);

            ExportTabelleRowQ("Caption", Profil.Caption2);
            ExportTabelleRowQ(MainRes.PrtRep_NpType, Profil.AddInfoTrafoType);
            ExportTabelleRowQ(MainRes.PrtRep_NpManu, Profil.AddInfoTrafoManufacturer);
            ExportTabelleRowQ(MainRes.PrtRep_NpLoc, Profil.AddInfoTrafoLocation);
            ExportTabelleRowQ(MainRes.PrtRep_NpRemarks, Profil.AddInfoTrafoRemarks);
            if (Profil.Guid != 0)
            {
                ExportTabelleRowQ(MainRes.PrtRep_NpRefTemp,
                    String.Format("{0:F1}°", Profil.WRTCRef));
            }
        }
     
        /// <summary>
        /// Five titles, matching the five fields of CSVExportWRHeaderData.
        /// </summary>
        private void CSVExportWRHeaderTitle(TrafoProfilStructure.WRHeaderRow WrHeader)
        {
            AppendSep("Date");
            AppendSep("Mode");
            AppendSep("IRange");
            AppendSep("Device");
            AppendSep("Remarks");
            NL();
        }            

        private void CSVExportWRHeaderData(TrafoProfilStructure.WRHeaderRow WrHeader)
        {
		
            // The date uses the configured user date/time format.
            AppendSep(_cfg.UserDateTimeFormat.ToStringDateTime(WrHeader.Date));
            AppendQSep(WrHeader.Mode);
            // Current range with two decimals in invariant culture. For example, 10 is written as
            // 10.00.
            AppendFormatSep("{0:F2}", WrHeader.IRange);
            AppendQSep(WrHeader.DeviceNameSn);
            // Remarks are written unquoted and as they stand.
            AppendFormatSep("{0}", WrHeader.Remarks);
            NL();
        }
    }
}
