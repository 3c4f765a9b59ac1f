using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

using Peldetix.DataAdapter;
using Peldetix.Library.CE;
using Peldetix.Firmware.WR50;

namespace Peldetix.Firmware.WR.Profil.DataAdapters
{
    /// <summary>
    /// Ablage der laufenden WR-Messung (mit Profil: DataAdapterMeasurement, ohne Profil:
    /// DataAdapterProfileLess). Main schreibt darüber den Kopf (WriteHeader), die Messwerte
    /// (WriteDetails, SaveMeasurementAppend an die geteilte Datei) und schließt die Messung ab
    /// (UnSplitXMLFileWRResult, SaveTransformerOnSDCard).
    /// </summary>
    public interface IDataAdapterActual
    {
        bool isProfilLess { get; }
        Transformer ActualTransformer { get; }
        TrafoProfilStructure.TrafoCheckRow ActualTrafoCheck { get; }
        TrafoProfilStructure.WRHeaderRow ActualHeader { get; set; }
        string FilePathMeasurementSplt { get; }

        void Check4TempResults();
        void WriteHeader(DateTime Start, Main main, Config cfg);
        void WriteDetails(DateTime Start, TimeSpan Time, Main main, Config cfg, int Ch, string Caption,
            TrafoProfilStructure.SetupTapsRow Tap, float R, string strR, float Rpre, float I,
            float Temp1, float Temp2, float Temp3, float TempExt, string Connect);
        void SplitXMLFileWRResult(string FileSrc, string FileSplit);
        void UnSplitXMLFileWRResult(string FileSplit, string FileDest);
        void SaveMeasurementAppend();
        string GetMeasurementFileSRC(DataRow MeasurementHeader);
        string GetMeasurementFileSRC();
        lastSaveWRHeader SaveTransformerOnSDCard();
    }

    /// <summary>
    /// Gemeinsamer Teil beider Ablagen: ein Transformator (Profil) in einem festen Ordner, eine
    /// Prüfsitzung (TrafoCheck) je Tag, ein WRHeader je Messung. Die Messwerte werden während der
    /// Messung an eine geteilte XML-Datei angehängt (Kopf ohne Schluss
    /// XMLParser.XMLEndOfFileWRResults), am Ende wird der Schluss angefügt.
    /// </summary>
    public abstract class DataAdapterActual : Transformer, IDataAdapterActual
    {
        private const string FILE_SPLIT = "Measurement.splt";

        private TrafoProfilStructure.TrafoCheckRow _TrafoCheck;
        private TrafoProfilStructure.WRHeaderRow _Header;

        protected DataAdapterActual(string Folder)
            : base(Folder, false, false)
        {
            this.TransformerFolderSET = Folder;
            if (!Directory.Exists(Folder))
                Directory.CreateDirectory(Folder);
            // Kein lesbares Profil im Ordner: ein neues anlegen
            if (_structure.Profiles.Rows.Count == 0)
            {
                InitializeAll(Config.GetInstance.SerialNumber);
                this.TransformerFolderSET = Folder;
                InitializeProfil();
                base.SaveProfil();
            }
            // Profile ohne Bezugstemperatur (z.B. vom PC ohne WR-Teil angelegt) bekommen den
            // Vorgabewert, Config.TempCorrReference liest ihn bei jedem Start.
            if (Profil.IsWRTCRefNull())
                Profil.WRTCRef = DefaultTCRef;
            LoadTrafoChecks(false);
        }

        /// <summary>
        /// Werte eines neu angelegten Profils (Name, Wicklungen).
        /// </summary>
        protected abstract void InitializeProfil();

        /// <summary>
        /// Bezugstemperatur der Temperaturkorrektur in einem neuen Profil (°C).
        /// </summary>
        public const float DefaultTCRef = 75f;

        public abstract bool isProfilLess { get; }

        public Transformer ActualTransformer
        {
            get { return this; }
        }

        public TrafoProfilStructure.TrafoCheckRow ActualTrafoCheck
        {
            get
            {
                if (_TrafoCheck == null || _TrafoCheck.RowState == DataRowState.Detached)
                    Check4TempResults();
                return _TrafoCheck;
            }
        }

        public TrafoProfilStructure.WRHeaderRow ActualHeader
        {
            get { return _Header; }
            set { _Header = value; }
        }

        public string FilePathProfil
        {
            get { return TransformerFolder; }
        }

        public string FilePathMeasurementSplt
        {
            get { return Path.Combine(TransformerFolder, FILE_SPLIT); }
        }

        /// <summary>
        /// Schließt eine unterbrochene Messung ab (geteilte Datei vom letzten Lauf) und wählt die
        /// Prüfsitzung des Tages (oder legt sie an).
        /// </summary>
        public void Check4TempResults()
        {
            if (File.Exists(FilePathMeasurementSplt))
            {
                try
                {
                    string tmp = FilePathMeasurementSplt + ".xml";
                    File.Copy(FilePathMeasurementSplt, tmp, true);
                    File.AppendAllText(tmp, XMLParser.XMLEndOfFileWRResults, Encoding.UTF8);
                    TrafoProfilStructure s = new TrafoProfilStructure();
                    XMLParser.LoadXML(tmp, ResultTablesWR, s);
                    if (s.WRHeader.Rows.Count > 0)
                    {
                        TrafoProfilStructure.WRHeaderRow h = (TrafoProfilStructure.WRHeaderRow)s.WRHeader.Rows[0];
                        FileSystem.FileMove(tmp, Path.Combine(TransformerFolder, GetMeasurementFileName(h.TrafoCheckId, h.HeaderId)));
                    }
                    FileSystem.FileDelete(tmp);
                }
                catch { }
                FileSystem.FileDelete(FilePathMeasurementSplt);
            }

            DateTime today = DateTime.Now.Date;
            _TrafoCheck = null;
            foreach (TrafoProfilStructure.TrafoCheckRow tc in TrafoChecks)
            {
                if (tc.Date.Date == today && (_TrafoCheck == null || tc.Date > _TrafoCheck.Date))
                    _TrafoCheck = tc;
            }
            if (_TrafoCheck == null)
            {
                _TrafoCheck = AddTrafoCheck(string.Empty, string.Empty);
                // Die Dateien speichern Zeitpunkte auf die Sekunde: Kennung und Datum ebenso, damit
                // die aus den Dateien geladenen Messköpfe (TrafoCheckId) zur Prüfsitzung passen.
                _TrafoCheck.TrafoCheckId = _TrafoCheck.Date = WholeSeconds(_TrafoCheck.Date);
                SaveTrafoCheck(_TrafoCheck, false);
            }
        }

        /// <summary>
        /// Neuer Messkopf mit den Einstellungen der Messung.
        /// </summary>
        public void WriteHeader(DateTime Start, Main main, Config cfg)
        {
            TrafoProfilStructure.WRHeaderRow h = AddMeasurementWR(ActualTrafoCheck, cfg.SerialNumberDash, cfg.DeviceName);
            // auf die Sekunde wie in der Messdatei (sonst passen die geladenen Messwerte nicht)
            h.HeaderId = WholeSeconds(Start);
            h.Date = WholeSeconds(Start);
            h.Mode = cfg.MeasurementMode.Value;
            h.IRange = cfg.MeasurementRange.Value;
            h.TCTEnable = cfg.TempCorrEnabled.Value;
            h.TCT1Enable = cfg.TempCorrChannelT1.Value;
            h.TCT2Enable = cfg.TempCorrChannelT2.Value;
            h.TCT3Enable = cfg.TempCorrChannelT3.Value;
            h.TCT4Enable = h.TCT5Enable = h.TCT6Enable = false;
            h.TCTExtEnable = cfg.TempCorrChannelTExt.Value;
            h.LCEnabled = cfg.RLC_Active.Value;
            h.LCCorrectTo = cfg.RLC_Unit.Value.ToString(CultureInfo.InvariantCulture);
            h.LCLength = cfg.RLC_Length.Value.ToString(CultureInfo.InvariantCulture);
            h.FixIntervalTime = cfg.FixInterValTime.Value;
            h.IntervalCount = cfg.MeasurementModeIntervalCount.Value;
            h.IntervalTime = cfg.MeasurementModeIntervalTime.Value;
            h.AutoStopAct = cfg.AStSelActive.Value;
            h.AutoStopTime = cfg.AStSelValue.Value / 16;
            h.AutoStopRel = cfg.AStSelValue.Value % 16;
            h.Remarks = string.Empty;
            _Header = h;
        }

        private static DateTime WholeSeconds(DateTime t)
        {
            return new DateTime(t.Ticks - t.Ticks % TimeSpan.TicksPerSecond, t.Kind);
        }

        public void WriteDetails(DateTime Start, TimeSpan Time, Main main, Config cfg, int Ch, string Caption,
            TrafoProfilStructure.SetupTapsRow Tap, float R, string strR, float Rpre, float I,
            float Temp1, float Temp2, float Temp3, float TempExt, string Connect)
        {
            string timeRel = string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}",
                (int)Time.TotalHours, Time.Minutes, Time.Seconds);
            AddResultWR(_Header, Start + Time, Tap, timeRel, Connect, Temp1, Temp2, Temp3, TempExt,
                Ch, R, strR, Rpre, I, cfg.MeasurementRange.Value, Caption);
        }

        /// <summary>
        /// Teilt die vollständige Messdatei: alles vor dem Schluss der WRResults kommt in
        /// FileSplit, dahinter werden die Messwerte angehängt.
        /// </summary>
        public void SplitXMLFileWRResult(string FileSrc, string FileSplit)
        {
            string text = File.ReadAllText(FileSrc, Encoding.UTF8);
            int end = text.LastIndexOf("</WRResults>", StringComparison.Ordinal);
            if (end < 0)
                throw new InvalidDataException("WRResults missing: " + FileSrc);
            // bis zum Zeilenanfang vor dem Schlusselement
            int lineStart = text.LastIndexOf('\n', end);
            string head = text.Substring(0, lineStart < 0 ? end : lineStart + 1).TrimEnd('\t', ' ');
            if (!head.EndsWith("\n")) head += "\r\n";
            File.WriteAllText(FileSplit, head, new UTF8Encoding(false));
            FileSystem.FileDelete(FileSrc);
        }

        /// <summary>
        /// Hängt die neuen Messwerte (WRResults des Kopfs) an die geteilte Datei an.
        /// </summary>
        public void SaveMeasurementAppend()
        {
            if (_Header == null) return;
            TrafoProfilStructure.WRResultsRow[] rows = GetResultsWR(_Header);
            if (rows.Length == 0) return;
            using (StreamWriter sw = new StreamWriter(FilePathMeasurementSplt, true, new UTF8Encoding(false)))
            {
                System.Xml.XmlTextWriter xtw = new System.Xml.XmlTextWriter(sw);
                foreach (TrafoProfilStructure.WRResultsRow r in rows)
                {
                    sw.Write("\t\t");
                    sw.Flush();
                    XMLParser.XMLAddDataRow(xtw, r, r.Table);
                    xtw.Flush();
                    sw.Write("\r\n");
                }
            }
        }

        /// <summary>
        /// Schließt die geteilte Datei ab und legt sie als Messdatei ab.
        /// </summary>
        public void UnSplitXMLFileWRResult(string FileSplit, string FileDest)
        {
            if (!File.Exists(FileSplit)) return;
            File.AppendAllText(FileSplit, XMLParser.XMLEndOfFileWRResults, new UTF8Encoding(false));
            FileSystem.FileMove(FileSplit, FileDest);
        }

        public string GetMeasurementFileSRC()
        {
            return GetMeasurementFileSRC(_Header);
        }

        /// <summary>
        /// Sichert die Prüfsitzung und meldet die gespeicherte Messung.
        /// </summary>
        public virtual lastSaveWRHeader SaveTransformerOnSDCard()
        {
            if (_Header == null) return null;
            SaveTrafoCheck(_Header.TrafoCheckRow, false);
            lastSaveWRHeader r = new lastSaveWRHeader();
            r.Guid = Profil.Guid;
            r.TrafoCheckId = _Header.TrafoCheckRow.TrafoCheckId;
            r.TrafoCheckFile = GetTrafoCheckFileSRC(_Header.TrafoCheckRow);
            r.WRHeaderFile = GetMeasurementFileSRC(_Header);
            return r;
        }
    }
}
