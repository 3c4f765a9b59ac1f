/*
 * Turns the stored WR measurements of the active transformer into text. The formats are the old
 * CSV layout (header lines, then one line per result), a CSV through ExportCSVWR, and the replies
 * to the host's DB commands. ExecuteDatabaseCommand reloads the measurements and sorts them by
 * HeaderId, so a number means the same measurement across commands. It then dispatches on the
 * first word, and GetHeader turns the optional number into a header. The get reply chains the
 * header lines, the column titles (Rows null) and the result lines.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

using Peldetix.DataAdapter;
using Peldetix.Firmware.TR.Drivers.Export;
using Peldetix.Firmware.WR.Profil.DataAdapters;
using Peldetix.Firmware.WR50.HRTCalc;

using CommandReturn = Peldetix.Firmware.WR50.Drivers.Host.CommandReturn;

namespace Peldetix.Firmware.WR50
{
    /// <summary>
    /// Messergebnisse des aktuellen Profils (bzw. der Messungen ohne Profil): CSV-Ausgaben im
    /// alten Tabellenformat (USB-Autosave: Kopfzeilen, dann eine Zeile je Messwert), Export der
    /// gewählten Messköpfe und die Host-Kommandos "DB ...".
    /// </summary>
    public static class ResultProfil
    {
        private const char Terminator = '\r';

        /// <summary>
        /// With profiles on, data comes from the profile adapter, otherwise from the profile-less
        /// one. The choice is made again on each access, so a settings change applies to the next
        /// command.
        /// </summary>
        private static IDataAdapterActual Adapter
        {
            get
            {
                if (Config.GetInstance.ProfilesOn.Value)
                    return DataAdapterMeasurement.GetInstance;
                return DataAdapterProfileLess.GetInstance;
            }
        }

        #region Export
        /// <summary>
        /// Kopf im alten Format: Profil und je Messkopf seine Einstellungen, eine Zeile je Wert.
        /// </summary>
        public static void ExportOldFormatWRHeader(TextWriter sw, Transformer trafo, IList<TrafoProfilStructure.WRHeaderRow> Headers,
            IList<TrafoProfilStructure.WRResultsRow> Rows, string Separator)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            // Ohne Transformator (Main: USB-Autosafe) das Profil des ersten Messkopfs
            TrafoProfilStructure.ProfilesRow profil = trafo != null ? trafo.Profil : null;
            // Without a transformer profile, the profile of the first header's check row is used.
            // If none is found, the name and serial lines are written empty.
            if (profil == null && Headers != null && Headers.Count > 0 && Headers[0] != null && Headers[0].TrafoCheckRow != null)
                profil = Headers[0].TrafoCheckRow.ProfilesRow;
            sw.Write("Profile{0}{1}\r\n", Separator, profil == null || profil.IsNameNull() ? "" : profil.Name);
            sw.Write("SN{0}{1}\r\n", Separator, profil == null || profil.IsAddInfoTrafoSNNull() ? "" : profil.AddInfoTrafoSN);
            // The profile and serial lines are written even when Headers is null.
            if (Headers == null) return;
            foreach (TrafoProfilStructure.WRHeaderRow h in Headers)
            {
                // Dates use the invariant culture and a fixed 24-hour pattern, so the output does
                // not depend on the device language.
                sw.Write("Date{0}{1}\r\n", Separator, h.Date.ToString("yyyy-MM-dd HH:mm:ss", ci));
                sw.Write("Device{0}{1}{0}{2}\r\n", Separator, h.DeviceName, h.DeviceSerial);
                sw.Write("Mode{0}{1}\r\n", Separator, h.Mode);
                sw.Write("Range{0}{1} A\r\n", Separator, h.IRange.ToString(ci));
                // Flags are written as 1 or 0: first the overall temperature correction, then T1,
                // T2, T3 and external. With ";" as separator this gives, for example,
                // "TempCorr;1;T1=1;T2=0;T3=0;TExt=0".
                sw.Write("TempCorr{0}{1}{0}T1={2}{0}T2={3}{0}T3={4}{0}TExt={5}\r\n", Separator,
                    h.TCTEnable ? 1 : 0, h.TCT1Enable ? 1 : 0, h.TCT2Enable ? 1 : 0, h.TCT3Enable ? 1 : 0, h.TCTExtEnable ? 1 : 0);
                sw.Write("LengthCorr{0}{1}{0}{2}{0}{3}\r\n", Separator, h.LCEnabled ? 1 : 0, h.LCCorrectTo, h.LCLength);
            }
        }

        /// <summary>
        /// Ohne Zeilen: die Spaltentitel; sonst eine Zeile je Messwert.
        /// </summary>
        public static void ExportOldFormatWRResult(TextWriter sw, Transformer trafo, IList<TrafoProfilStructure.WRHeaderRow> Headers,
            IList<TrafoProfilStructure.WRResultsRow> Rows, string Separator)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            // A null Rows writes only the column title line. An empty list writes nothing.
            if (Rows == null)
            {
                sw.Write(string.Join(Separator.ToString(), new string[] { "Date", "Time", "Ch", "Caption", "Connect", "Tap", "R", "RValue", "RPreValue", "I", "Temp1", "Temp2", "Temp3", "TempExt" }));
                sw.Write("\r\n");
                return;
            }
            foreach (TrafoProfilStructure.WRResultsRow r in Rows)
            {
                // The tap column holds the tap's condition text, or is empty when the row has no
                // tap.
                string tap = (r.SetupTapsRow == null) ? string.Empty : r.SetupTapsRow.BezeichnungCond;
                // The field order matches the 14 titles above. The Caption column carries the
                // row's Phase.
                string[] f = {
                    r.Date.ToString("yyyy-MM-dd HH:mm:ss", ci),
                    r.IsTimeRelNull() ? "" : r.TimeRel,
                    r.Ch.ToString(ci),
                    r.IsPhaseNull() ? "" : r.Phase,
                    r.IsConnectNull() ? "" : r.Connect,
                    tap,
                    MeasurementData.DataLoadSave.UTFtoANSI(r.IsRNull() ? "" : r.R),
                    Float(r.RValue), Float(r.RPreValue), Float(r.I),
                    Float(r.Temp1), Float(r.Temp2), Float(r.Temp3), Float(r.TempExt) };
                sw.Write(string.Join(Separator.ToString(), f));
                sw.Write("\r\n");
            }
        }

        private static string Float(float f)
        {
            // NaN marks a missing value and becomes an empty field. G7 with the invariant culture
            // gives up to seven significant digits and a dot as decimal point, for example
            // 0.1234567.
            return float.IsNaN(f) ? string.Empty : f.ToString("G7", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// CSV der gewählten Messköpfe mit ihren Messwerten (Trennzeichen der Konfiguration).
        /// </summary>
        public static StringBuilder ExportWRHeaders2csv(Transformer Trafo, List<TrafoProfilStructure.WRHeaderRow> Headers)
        {
            string sep = Config.GetInstance.CSVSep.Value;
            // Only the first character of the configured separator is used. An empty setting falls
            // back to ';'.
            ExportCSVWR exp = new ExportCSVWR(string.IsNullOrEmpty(sep) ? ';' : sep[0]);
            return exp.CSVExportMeasurement(Trafo, Headers.ToArray());
        }
        #endregion

        #region Host DB
        /// <summary>
        /// Host-Kommando "DB ...": count, index, get/get2 [n], del [n], delall, hrtcalc [n]
        /// (n: Nummer des Messkopfs, -1 der letzte; ohne n der letzte).
        /// </summary>
        public static void ExecuteDatabaseCommand(string[] strParams, out string strResponse, out CommandReturn executionCode)
        {
            strResponse = string.Empty;
            executionCode = CommandReturn.Failed;
            // A single parameter is split at spaces, so "get 3" is accepted both as one string and
            // as two parameters.
            if (strParams != null && strParams.Length == 1)
                strParams = strParams[0].Split(' ');
            if (strParams == null || strParams.Length == 0)
            {
                // Only a null parameter array reaches here, because splitting a string yields at
                // least one element.
                executionCode = CommandReturn.MissingParameter;
                return;
            }

            IDataAdapterActual da = Adapter;
            Transformer tr = da.ActualTransformer;
            // The checks are unloaded and loaded again before the headers are read, so the list is
            // rebuilt from storage on every command.
            tr.DeLoadTrafoChecks();
            tr.LoadTrafoChecks(true);
            TrafoProfilStructure.WRHeaderRow[] headers = tr.GetMeasurementsWR();
            // Sorting by HeaderId makes numbering stable: 0 is the lowest id, and -1 or no number
            // means the highest.
            Array.Sort(headers, delegate (TrafoProfilStructure.WRHeaderRow a, TrafoProfilStructure.WRHeaderRow b) { return a.HeaderId.CompareTo(b.HeaderId); });
            TrafoProfilStructure.WRHeaderRow h;

            // The command word is compared in lower case, so case does not matter.
            switch (strParams[0].ToLower())
            {
                case "count":
                    strResponse = headers.Length.ToString(CultureInfo.InvariantCulture);
                    executionCode = CommandReturn.Ok;
                    return;

                case "index":
                    {
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < headers.Length; i++)
                            sb.AppendFormat(CultureInfo.InvariantCulture, "{0},{1:yyyy-MM-dd HH:mm:ss},{2},{3}\r\n",
                                i, headers[i].Date, headers[i].Mode, headers[i].IRange);
                        strResponse = sb.ToString().TrimEnd('\r', '\n');
                        // Multi-line replies end with EOF instead of Ok, and the final line break
                        // is trimmed.
                        executionCode = CommandReturn.EOF;
                        return;
                    }

                case "get":
                case "get2":
                    {
                        h = GetHeader(headers, strParams, out executionCode);
                        if (executionCode != CommandReturn.Ok) return;
                        StringWriter sw = new StringWriter();
                        List<TrafoProfilStructure.WRHeaderRow> lh = new List<TrafoProfilStructure.WRHeaderRow>(new TrafoProfilStructure.WRHeaderRow[] { h });
                        // get and get2 give the same reply: header lines, the column title line
                        // and then the result lines of that one measurement.
                        ExportOldFormatWRHeader(sw, tr, lh, null, ",");
                        ExportOldFormatWRResult(sw, tr, lh, null, ",");
                        ExportOldFormatWRResult(sw, tr, lh, tr.GetResultsWR(h), ",");
                        strResponse = sw.ToString().TrimEnd('\r', '\n');
                        executionCode = CommandReturn.EOF;
                        return;
                    }

                case "del":
                    h = GetHeader(headers, strParams, out executionCode);
                    if (executionCode != CommandReturn.Ok) return;
                    try
                    {
                        // The file path is read before DeleteMeasurement removes the header. The
                        // file is deleted after the record.
                        string file = tr.GetMeasurementFileSRC(h);
                        tr.DeleteMeasurement(h);
                        Peldetix.Library.CE.FileSystem.FileDelete(file);
                        executionCode = CommandReturn.Ok;
                    }
                    catch
                    {
                        executionCode = CommandReturn.Failed;
                    }
                    return;

                case "delall":
                    try
                    {
                        // Deletes in HeaderId order. An exception stops the loop and reports
                        // Failed, leaving the later measurements in place.
                        foreach (TrafoProfilStructure.WRHeaderRow x in headers)
                        {
                            string file = tr.GetMeasurementFileSRC(x);
                            tr.DeleteMeasurement(x);
                            Peldetix.Library.CE.FileSystem.FileDelete(file);
                        }
                        executionCode = CommandReturn.Ok;
                    }
                    catch
                    {
                        executionCode = CommandReturn.Failed;
                    }
                    return;

                case "hrtcalc":
                    // The heat-run evaluation needs a valid license option. Without it, the reply
                    // is InvalidLicense before any header is looked up.
                    if (!RentTime.GetInstance().IsValidLicense(RentTimeOption.Heat_Run_Test))
                    {
                        executionCode = CommandReturn.InvalidLicense;
                        return;
                    }
                    h = GetHeader(headers, strParams, out executionCode);
                    if (executionCode != CommandReturn.Ok) return;
                    {
                        TrafoProfilStructure.WRResultsRow[] rows = tr.GetResultsWR(h);
                        // Without results the reply text is "*80 NoData", while the code keeps the
                        // Ok set by GetHeader.
                        if (rows.Length == 0)
                        {
                            strResponse = @"*80 NoData";
                            return;
                        }
                        List<List<TrafoProfilStructure.WRResultsRow>> perCh = new List<List<TrafoProfilStructure.WRResultsRow>>();
                        // Rows are grouped per channel 1..3. Channels without rows are left out,
                        // so perCh may hold fewer than three lists.
                        for (int ch = 1; ch <= 3; ch++)
                        {
                            List<TrafoProfilStructure.WRResultsRow> l = new List<TrafoProfilStructure.WRResultsRow>();
                            foreach (TrafoProfilStructure.WRResultsRow r in rows)
                                if (r.Ch == ch) l.Add(r);
                            if (l.Count > 0) perCh.Add(l);
                        }
                        StringBuilder sb = new StringBuilder();
                        Config cfg = Config.GetInstance;
                        foreach (List<TrafoProfilStructure.WRResultsRow> l in perCh)
                        {
                            TrafoProfilStructure.SetupTapsRow tap = l[0].SetupTapsRow;
                            // The reference resistance is the tap's nominal value. When there is
                            // no tap or its nominal value is 0, the first row's uncorrected
                            // reading is used instead.
                            float r0 = (tap == null || tap.Rnom == 0) ? l[0].RPreValue : tap.Rnom;
                            // The full set of channel lists is passed each time together with the
                            // channel number. Curve type, temperature coefficient and reference
                            // temperature come from Config.
                            sb.Append(HrtProfil2.AnalyzeData(perCh, l[0].Ch, (CurveType)cfg.HRTCurveType.Value, HRTMode.Rx, r0, cfg.HRTTempCoeff.Value, cfg.HRTTempRef.Value));
                            sb.Append("\r\n");
                        }
                        strResponse = sb.ToString().TrimEnd('\r', '\n');
                        executionCode = CommandReturn.EOF;
                    }
                    return;

                default:
                    executionCode = CommandReturn.Unknown;
                    return;
            }
        }

        /// <summary>
        /// Messkopf nach Nummer (0..n-1, -1 oder keine Angabe: der letzte).
        /// </summary>
        private static TrafoProfilStructure.WRHeaderRow GetHeader(TrafoProfilStructure.WRHeaderRow[] headers, string[] strParams, out CommandReturn executionCode)
        {
            // Accepts the command word plus at most one number.
            if (strParams.Length > 2)
            {
                executionCode = CommandReturn.TooManyParameter;
                return null;
            }
            int index = -1;
            // A number that does not parse reports MissingParameter.
            if (strParams.Length == 2 && !int.TryParse(strParams[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
            {
                executionCode = CommandReturn.MissingParameter;
                return null;
            }
            // -1 and a missing number both select the last header (highest HeaderId). With no
            // headers this gives -1, which then reports Range.
            if (index == -1) index = headers.Length - 1;
            // Other negative numbers and numbers past the end report Range; for example, 5 with
            // five headers.
            if (index < 0 || index >= headers.Length)
            {
                executionCode = CommandReturn.Range;
                return null;
            }
            executionCode = CommandReturn.Ok;
            return headers[index];
        }
        #endregion
    }
}
