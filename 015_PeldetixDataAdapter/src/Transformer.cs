/*
 * Manages one transformer's profile and test data in a typed DataSet (_structure) and keeps it in
 * step with XML files in the transformer's folder: Profil.xml for the profile tables, one
 * 'TC_…H.xml' per check and one 'TC_…_…M.xml' per measurement header. The profile part builds
 * winding systems, taps, vector groups and per-limb relay configurations; the measurement part
 * adds TR, WR, CAPO and CT headers with their results and computes deviations. Loading runs
 * profile, then check files, then recovery of unclaimed measurement files, then measurements.
 * Lookups go through DataTable.Select with filter strings from the static Select helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using Peldetix.DataAdapter;
using Peldetix.DataAdapter.Format;
using System.Globalization;
using Peldetix.DataAdapter.Misc;
using static Peldetix.DataAdapter.DataAdapter;

namespace Peldetix.DataAdapter
{
    public class Transformer : TransformerBase
    {
        public delegate void MeasurementEventHandler(DataRow MeasurementHeader);
        private MeasurementEventHandler _measurementRemoved;
        /// <summary>
        /// Explicit accessors keep the handlers in _measurementRemoved, which OnMeasurementRemoving
        /// invokes after DeleteMeasurement has deleted the row.
        /// </summary>
        public event MeasurementEventHandler MeasurementRemoved
        {
            add
            {
                _measurementRemoved += value;
            }
            remove
            {
                _measurementRemoved -= value;
            }
        }
        // Event Behandlung; deligate
        public delegate void DataTraceDelegate(string strTrace);
        private DataTraceDelegate _traceDataLoad;
        /// <summary>
        /// Explicit accessors keep the handlers in _traceDataLoad, which OnTraceDataLoad invokes
        /// with the trace text.
        /// </summary>
        public event DataTraceDelegate TraceDataLoad
        {
            add
            {
                _traceDataLoad += value;
            }
            remove
            {
                _traceDataLoad -= value;
            }
        }

        /// <summary>
        /// nur für behelfsmässige Konstruktoren
        /// </summary>
        public Transformer(string TransformerFolder, bool bLoadTrafoChecks, bool bLoadMeasurements)
            : this(TransformerFolder, bLoadTrafoChecks, bLoadMeasurements, false)
        {
        }

        /// <summary>
        /// Holds every row of this transformer, from the profile down to measurement results. All
        /// members read and write this one instance; CloneTransformer fills it by Merge.
        /// </summary>
        public TrafoProfilStructure _structure = new TrafoProfilStructure();
        /// <summary>
        /// Tables written to and read from Profil.xml, in parent-to-child order.
        /// </summary>
        public string[] ProfilTables = new string[] {
            "Profiles",
            "WindingSystem",
            "SetupTaps",
            "VectorGroups",
            "VGRelaisConfs"};

        /// <summary>
        /// The profile row alone, read first by LoadProfil_Prof.
        /// </summary>
        public string[] ProfilTablesMainTable1 = new string[] {
            "Profiles"};

        /// <summary>
        /// The tables below the profile row, read by LoadProfil_WSGVST.
        /// </summary>
        public string[] ProfilTablesMainTable2 = new string[] {
            "WindingSystem",
            "SetupTaps",
            "VectorGroups",
            "VGRelaisConfs"};
        /// <summary>
        /// All eight measurement tables; SaveMeasurement always writes this set, and AllResult
        /// loads read it.
        /// </summary>
        public static readonly string[] ResultTables = new string[] {
            "WRHeader",
            "TRHeader",
            "WRResults",
            "TRResults",
            "CAPOHeader",
            "CAPOResult",
            "CTHeader",
            "CTResults"};
        public static readonly string[] ResultTablesWR = new string[] {"WRHeader", "WRResults" };
        public static readonly string[] ResultTablesTR = new string[] {"TRHeader", "TRResults"};
        public static readonly string[] ResultTablesCAPO = new string[] { "CAPOHeader", "CAPOResult" };
        public static readonly string[] ResultTablesCT = new string[] { "CTHeader", "CTResults" };
        /// <summary>
        /// The four header tables only, used for HeaderOnly loads.
        /// </summary>
        public static readonly string[] ResultHeaderTables = new string[] { "WRHeader", "TRHeader", "CAPOHeader", "CTHeader" };
        /// <summary>
        /// The only table in a check's H.xml file.
        /// </summary>
        public static readonly string[] TrafoCheckTables = new string[] {"TrafoCheck"};

        /// <summary>
        /// Opens an existing transformer folder. The folder is set first because the loaders read
        /// Profil.xml and the check files under it, and the profile precedes the checks because
        /// recovered check rows link to Profil.
        /// </summary>
        public Transformer(string TransformerFolder, bool bLoadTrafoChecks, bool bLoadMeasurements, bool bProfilOnly)
        {
            this.TransformerFolderSET = TransformerFolder;
            if (bProfilOnly)
                this.LoadProfil_Prof();
            else
                this.LoadProfil();
            if (bLoadTrafoChecks)
                this.LoadTrafoChecks(bLoadMeasurements);
        }

        /// <summary>
        /// The second attribute argument makes any call a compile error; the body forwards to the
        /// three-argument form with folder creation.
        /// </summary>
        [Obsolete("Ersetzen mit Transformer(folder,prozessor, true)", true)]
        public Transformer(string DataBaseFolder, string Processor)
            : this(DataBaseFolder, Processor, true)
        {
        }

        /// <summary>
        /// Leere Versuchung anlegen
        /// </summary>
        public Transformer(string DataBaseFolder, string Processor, bool CreateFolder)
        {
            // Clearing first leaves exactly one profile row, which Profil returns. The Guid is set
            // before the folder name is built, since the name starts with it in hex; caption and
            // name as they stand now make up the rest.
            _structure.Clear();
            TrafoProfilStructure.ProfilesRow Profile = _structure.Profiles.NewProfilesRow();
            _structure.Profiles.AddProfilesRow(Profile);
            Profile.Guid = GuidHandler.NewGuid();
            Profile.Creator = Processor;
            Profile.Owner = Processor;
            this.TransformerFolderSET = Path.Combine(DataBaseFolder, GetTransformerDirectoryName(Profile));
            if (CreateFolder)
                CreateTransformerFolder();
        }

        ///<summary>
        /// Leere Versuchung anlegen und Schaltgruppe initialisieren
        ///</summary>
        public Transformer(string DataBaseFolder, string Processor, string Name, Standards Standard, string SN, string Location,
            string Schaltgruppe1, string Schaltgruppe2, ProfilTypes.VectorGroups VectorGroup, int FirstTap, int LastTap)
            : this(DataBaseFolder, Processor, true)
        {
            // The chained constructor has already added a profile row, and Profil returns that
            // first row. Name and standard are set on it before the vector group below is created.
            TrafoProfilStructure.ProfilesRow Profile = Profil;
            Profile.Standard = Standard;
            Profile.Name = Name;
            // The chained constructor has already created the folder, with a name built before
            // Name was set here; the winding systems, taps and vector group are added to the
            // structure, and SaveProfil writes Profil.xml into that folder.
            AddVectorGroup(Schaltgruppe1, Schaltgruppe2, VectorGroup, "1", FirstTap, LastTap);
            SaveProfil();
        }

        /// <summary>
        /// Copies another transformer's profile tables, plus its checks and measurements when
        /// CloneMeasurements is set; see CloneTransformer.
        /// </summary>
        public Transformer(string DataBaseFolder, Transformer Transformer, bool CloneMeasurements)
        {
            CloneTransformer(DataBaseFolder, Transformer, CloneMeasurements);
        }

        public Transformer(string DataBaseFolder, TrafoProfilStructure.ProfilesRow Profil, bool CreateFolder)
        {
            _structure.Clear();
            // LoadDataRow copies the row's values into this structure's Profiles table with
            // OverwriteChanges, so the new row starts unchanged and the source row is not shared;
            // no child tables are copied.
            _structure.Profiles.LoadDataRow(Profil.ItemArray, LoadOption.OverwriteChanges);
            TransformerFolderSET = Path.Combine(DataBaseFolder, GetTransformerDirectoryName(Profil));

            if (CreateFolder)
                CreateTransformerFolder();
        }

        protected Transformer()
        {
        }

        /// <summary>
        /// Lists the subdirectories of path whose names begin with the eight-digit hex Guid and
        /// '_', whatever caption and name follow. Any error, such as a missing path, gives an empty
        /// array.
        /// </summary>
        public static string[] GetProfilDirectory(string path, int Guid)
        {
            try
            {
                string strPattern = GetTransformerDirectoryBaseName(Guid) + "*";
                return Directory.GetDirectories(path, strPattern);
            }
            catch
            { }
            return new string[] { };
        }

        public static string GetTransformerDirectoryBaseName(int Guid)
        {
            // 'X8' gives eight upper-case hex digits with leading zeros, negative values in two's
            // complement. Example: 4096 gives '00001000_'.
            return string.Format("{0:X8}_", Guid);
        }

        /// <summary>
        /// Hex Guid prefix, filtered caption, '_', filtered name. Example: Guid 4096, CaptionASCII
        /// 'Unit 7' and Name 'T/2' give '00001000_Unit7_T2'.
        /// </summary>
        public static string GetTransformerDirectoryName(TrafoProfilStructure.ProfilesRow profil)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(GetTransformerDirectoryBaseName(profil.Guid));
            AddString(sb, profil.CaptionASCII);
            sb.Append("_");
            AddString(sb, profil.Name);
            return sb.ToString();
        }

        /// <summary>
        /// Hex Guid prefix and filtered name only, e.g. '00001000_T2' for the values above.
        /// </summary>
        public static string GetTransformerDirectoryName(TrafoProfilStructure.ProfilesRow profil, bool WithOutCaption)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(GetTransformerDirectoryBaseName(profil.Guid));
            AddString(sb, profil.Name);
            return sb.ToString();
        }

        /// <summary>
        /// Builds "Column = 'value'" for DataTable.Select. The literal is always quoted; DataTable
        /// expressions convert it to the column's type, so numeric and char columns compare
        /// correctly.
        /// </summary>
        public static string Select(DataColumn Column, object Value)
        {
            return string.Format("{0} = '{1}'", Column.ColumnName, FormatObject(Value));
        }

        public static string Select(DataColumn[] Column, object[] Value)
        {
            return Select(Column, Value, false);
        }

        /// <summary>
        /// One term per column, joined by ' and ' or, with UseOr, ' or '; values are paired with
        /// columns by index, so Value must be at least as long as Column. Example: two columns with
        /// values 7 and 'A' give "a = '7' and b = 'A'". Empty arrays yield an empty string.
        /// </summary>
        public static string Select(DataColumn[] Column, object[] Value, bool UseOr)
        {
            string strSelect = string.Empty;
            for (int i = 0; i < Column.Length; i++)
            {
                strSelect += string.Format("{0} = '{1}'", Column[i].ColumnName, FormatObject(Value[i]));
                if (i != Column.Length - 1)
                    strSelect += UseOr ? " or " : " and ";
            }
            return strSelect.Trim();
        }

        /// <summary>
        /// Uses the eight characters after the last separator of TransformerFolder (the hex Guid)
        /// and counts the directories in the parent whose full path contains them.
        /// TransformerFolder needs a separator and a last segment of at least eight characters, or
        /// Substring throws.
        /// </summary>
        [Obsolete("use GetExistingTransformerFolder")]
        public int CheckTransformerFolderExists()
        {
            string strDirName = TransformerFolder.Substring(TransformerFolder.LastIndexOf(Path.DirectorySeparatorChar));
            string strParent = TransformerFolder.Substring(0, TransformerFolder.LastIndexOf(Path.DirectorySeparatorChar));
            string strGuid = strDirName.Substring(1, 8);
            int count = 0;
            foreach (string d in Directory.GetDirectories(strParent))
            {
                if (d.IndexOf(strGuid) >= 0)
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Deletes the transformer folder with its contents and empties every table;
        /// TransformerFolder keeps its value.
        /// </summary>
        public void ClearAll()
        {
            ClearDirectory(TransformerFolder + "\\");
            _structure.Clear();
        }

        /// <summary>
        /// A failed creation is ignored without notice.
        /// </summary>
        public void CreateTransformerFolder()
        {
            if (!Directory.Exists(TransformerFolder))
            {
                try
                {
                    Directory.CreateDirectory(TransformerFolder);
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Equality means equal profile Guids, compared through GetHashCode. A null or
        /// non-Transformer argument, or a missing profile, throws inside the try and yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {
                int other = ((Transformer)obj).GetHashCode();
                int own = GetHashCode();
                if (other == own)
                    return true;
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// Returns the directories in the parent folder whose full path contains the eight Guid
        /// characters of this folder's name, the folder itself included when it exists.
        /// </summary>
        public IList<string> GetExistingTransformerFolder()
        {
            IList<string> Ret = new List<string>();
            string strDirName = TransformerFolder.Substring(TransformerFolder.LastIndexOf(Path.DirectorySeparatorChar));
            string strParent = TransformerFolder.Substring(0, TransformerFolder.LastIndexOf(Path.DirectorySeparatorChar));
            string strGuid = strDirName.Substring(1, 8);
            foreach (string d in Directory.GetDirectories(strParent))
            {
                if (d.IndexOf(strGuid) >= 0)
                    Ret.Add(d);
            }
            return Ret;
        }

        /// <summary>
        /// The profile Guid; throws NullReferenceException when no profile row is loaded.
        /// </summary>
        public override int GetHashCode()
        {
            return Profil.Guid;
        }

        /// <summary>
        /// Wipes folder and tables, then starts a new profile row with a new Guid and Processor as
        /// creator and owner, and recreates the folder at the unchanged path.
        /// </summary>
        public void InitializeAll(string Processor)
        {
            ClearAll();
            TrafoProfilStructure.ProfilesRow Profile = _structure.Profiles.NewProfilesRow();
            _structure.Profiles.AddProfilesRow(Profile);
            Profile.Guid = GuidHandler.NewGuid();
            Profile.Creator = Processor;
            Profile.Owner = Processor;
            CreateTransformerFolder();
        }

        /// <summary>
        /// True when a profile is loaded and its AddInfoTrafoSN begins with STR_TEMPLATE, case
        /// ignored.
        /// </summary>
        public override bool isTemplate()
        {
            return Profil != null && Profil.AddInfoTrafoSN.StartsWith(STR_TEMPLATE, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Makes sure the folder exists, writes Profil.xml, then each current check with those of
        /// its measurements that have results.
        /// </summary>
        public void SaveAll()
        {
            if (!Directory.Exists(TransformerFolder))
                Directory.CreateDirectory(TransformerFolder);
            SaveProfil();
            foreach (TrafoProfilStructure.TrafoCheckRow tc in _structure.TrafoCheck.Select())
            {
                SaveTrafoCheck(tc, true);
            }
        }

        /// <summary>
        /// Reads at most the first 20 characters of s and appends only letters and digits, so the
        /// part added is at most 20 characters and holds no spaces, separators or punctuation. s
        /// must not be null.
        /// </summary>
        private static void AddString(StringBuilder sb, string s)
        {
            int count = Math.Min(20, s.Length);
            for (int i = 0; i < count; i++)
            {
                if (char.IsLetterOrDigit(s[i]))
                    sb.Append(s[i]);
            }
        }

        /// <summary>
        /// A DateTime is written with seven fractional digits in invariant culture, matching stored
        /// values to the tick. Other values use ToString with single quotes doubled, the escape
        /// DataTable expressions expect inside quoted literals. A null obj throws.
        /// </summary>
        private static string FormatObject(object obj)
        {
            if (obj.GetType() == typeof(DateTime))
                return ((DateTime)obj).ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture);
            return obj.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Check rows from Select() with no arguments, which leaves out rows marked deleted.
        /// </summary>
        public TrafoProfilStructure.TrafoCheckRow[] TrafoChecks { get { return (TrafoProfilStructure.TrafoCheckRow[])_structure.TrafoCheck.Select(); } }

        /// <summary>
        /// The first Profiles row, or null when the table is empty. Many members use Profil without
        /// a null check and need a loaded profile.
        /// </summary>
        public TrafoProfilStructure.ProfilesRow Profil
        {
            get
            {
                try
                {
                    return _structure.Profiles[0];
                }
                catch
                {
                    return null;
                }
            }
        }

        public string ProfileFileName
        {
            get
            {
                return "Profil.xml";
            }
        }

        /// <summary>
        /// Profil.xml inside TransformerFolder; every profile load and save uses this path.
        /// </summary>
        public string ProfileFilePath
        {
            get
            {
                return Path.Combine(TransformerFolder, ProfileFileName);
            }
        }

        /// <summary>
        /// Current rows only, as Select() with no arguments returns them; the same holds for the
        /// two properties below.
        /// </summary>
        public TrafoProfilStructure.SetupTapsRow[] SetupTaps
        {
            get
            {
                return (TrafoProfilStructure.SetupTapsRow[])_structure.SetupTaps.Select();
            }
        }

        public TrafoProfilStructure.VectorGroupsRow[] VectorGroups
        {
            get { return (TrafoProfilStructure.VectorGroupsRow[])_structure.VectorGroups.Select(); }
        }

        public TrafoProfilStructure.WindingSystemRow[] WindingSystems
        {
            get { return (TrafoProfilStructure.WindingSystemRow[])_structure.WindingSystem.Select(); }
        }
        /// <summary>
        /// Percentage by which Ratio_Meas differs from NomVoltRatio: 100 / nominal * measured -
        /// 100. Example: nominal 4 and measured 4.02 give 0.5. A NaN nominal, or an infinite or NaN
        /// result such as from nominal 0, returns NaN.
        /// </summary>
        public static float CalcDev(float NomVoltRatio, float Ratio_Meas)
        {
            float result;
            try
            {
                if (float.IsNaN(NomVoltRatio) == true) return float.NaN;
                result = (100.0f / NomVoltRatio) * Ratio_Meas - 100.0f;
                if (float.IsInfinity(result) || float.IsNaN(result)) return float.NaN;
                return result;
            }
            catch
            {
                return float.NaN;
            }
        }
        /// <summary>
        /// Inclusive limit: a deviation of exactly ±MaxRatioDev passes; NaN fails because every
        /// comparison with NaN is false.
        /// </summary>
        public static bool CalcPassed(float RatioDev, float MaxRatioDev)
        {
            return Math.Abs(RatioDev) <= MaxRatioDev;
        }

        /// <summary>
        /// Neu 10.11.2021
        /// </summary>
        public static string GetMeasurementFileName(DateTime TrafoCheckId, DateTime MeasureDate)
        {
            // Check prefix to the minute from TrafoCheckId, then '_', the header timestamp to the
            // second and 'M.xml': 'TC_yyMMdd-HHmm_yyMMdd-HHmmssM.xml'. The shared prefix lets
            // masks find all files of one check.
            return GetTrafoCheckFileNameBegin(TrafoCheckId) + "_" +
                MeasureDate.ToString("yyMMdd-HHmmss", CultureInfo.InvariantCulture) + "M.xml";
        }

        /// <summary>
        /// Returns UTestNom of the first row with a non-zero measured ratio and a non-empty
        /// UTestNom; placeholder rows at ratio 0 are skipped. No match, or empty input, gives an
        /// empty string.
        /// </summary>
        public static string GetResultTRUNomVG(TrafoProfilStructure.TRResultsRow[] rows)
        {
            foreach (TrafoProfilStructure.TRResultsRow r in rows)
                if (r.RatioMeasValue != 0 && !string.IsNullOrEmpty(r.UTestNom))
                    return r.UTestNom;

            return "";
        }
        /// <summary>
        /// Neu 10.11.2021
        /// </summary>
        public static string GetTrafoCheckFileName(DateTime TrafoCheckDate)
        {
            // Check file name: the shared prefix followed by 'H.xml'.
            return GetTrafoCheckFileNameBegin(TrafoCheckDate) + "H.xml";
        }

        /// <summary>
        /// GetTrafoCheckFileNameBegin (ermöglicht das Wiederfinden der .xml mit anderem Ende (24.08.11))
        /// </summary>
        public static string GetTrafoCheckFileNameBegin(DateTime TrafoCheckDate)
        {
            // Invariant culture keeps the digit format independent of the machine's locale.
            return "TC_" + TrafoCheckDate.ToString("yyMMdd-HHmm", CultureInfo.InvariantCulture);
        }

        // Add..............................................................................
        public virtual TrafoProfilStructure.CAPOHeaderRow AddCapoHeader(TrafoProfilStructure.TrafoCheckRow TrafoCheck, string DeviceSerial, string DeviceName, string Cn, string  Remark)
        {
            // One timestamp is used as both header id and date, so the file name built from the id
            // matches the stored date. The last three text fields start empty.
            DateTime dTime = System.DateTime.Now;
            TrafoProfilStructure.CAPOHeaderRow Header =
             _structure.CAPOHeader.AddCAPOHeaderRow(dTime, TrafoCheck,
        DeviceSerial, DeviceName, Cn, Remark,
            dTime, "", "", "");

            return Header;
        }
        /// <summary>
        /// Header id and date share one timestamp. The row adder takes Umax, Imax and MeasMode
        /// before the device data, a different order from this method's parameters.
        /// </summary>
        public virtual TrafoProfilStructure.CTHeaderRow AddCTHeader(TrafoProfilStructure.TrafoCheckRow TrafoCheck, string DeviceSerial, string DeviceName,
            string MeasMode, string Umax, string Imax, bool AlwaysGotoLimit)
        {
            DateTime dTime = System.DateTime.Now;
            
        TrafoProfilStructure.CTHeaderRow CTHeader =
        _structure.CTHeader.AddCTHeaderRow(dTime, TrafoCheck, Umax, Imax, MeasMode, DeviceSerial, DeviceName, AlwaysGotoLimit, dTime);
            
            return CTHeader;
        }

        /// <summary>
        /// Creates the TR header, then one placeholder result row per vector group, primary tap,
        /// secondary tap and limb, with phases taken from ProfilTypes.Phases in order. Example: 3
        /// primary taps, 2 secondary taps and 3 limbs give 18 rows per vector group.
        /// </summary>
        public virtual TrafoProfilStructure.TRHeaderRow AddMeasurementTR(TrafoProfilStructure.TrafoCheckRow TrafoCheck, string DeviceSerial = "", string DeviceName = "", string TestVoltage = "", string Remarks = "")
        {
            TrafoProfilStructure.TRHeaderRow tr = _structure.TRHeader.NewTRHeaderRow();
            tr.HeaderId = System.DateTime.Now;
            tr.TrafoCheckRow = TrafoCheck;
            tr.Date = System.DateTime.Now;
            tr.DeviceName = DeviceName;
            tr.DeviceSerial = DeviceSerial;
            tr.Testvoltage = TestVoltage;
            tr.Remarks = Remarks;
            // The header is added before the result rows are built, since each of them links to
            // it.
            _structure.TRHeader.AddTRHeaderRow(tr);
            ProfilTypes.strWindingCombi wc;
            int i;
            foreach (TrafoProfilStructure.VectorGroupsRow vr in this.VectorGroups)
            {
                wc = ProfilTypes.GetWindingCombination(vr.WindingSystemRowByWindingSystem_VectorGroups.Schaltgruppe,
                    vr.WindingSystemRowByWindingSystem_VectorGroups1.Schaltgruppe);

                // Primary taps come from the vector group's primary winding system and secondary
                // taps from its secondary one; their ids are stored in that order.
                foreach (TrafoProfilStructure.SetupTapsRow Prim in this.GetTaps(vr.WSPrimary))
                {
                    foreach (TrafoProfilStructure.SetupTapsRow Sec in this.GetTaps(vr.WSSecondary))
                    {
                        for (i = 0; i < wc.Limbs; i++)
                        {
                            AddResultTurnRatio(tr, vr, Prim.SetupTapsId, Sec.SetupTapsId,
                                ProfilTypes.Phases[i]);
                        }
                    }
                }
            }
            return tr;
        }
        /// <summary>
        /// Creates only the WR header; results are added later with AddResultWR.
        /// </summary>
        public virtual TrafoProfilStructure.WRHeaderRow AddMeasurementWR(TrafoProfilStructure.TrafoCheckRow TrafoCheck, string DeviceSN, string DeviceName = "")
        {
            TrafoProfilStructure.WRHeaderRow wr = _structure.WRHeader.NewWRHeaderRow();
            wr.HeaderId = System.DateTime.Now;
            wr.TrafoCheckRow = TrafoCheck;
            wr.DeviceName = DeviceName;
            wr.DeviceSerial = DeviceSN;
            wr.Date = System.DateTime.Now;
            _structure.WRHeader.AddWRHeaderRow(wr);

            return wr;
        }
        /// <summary>
        /// Placeholder row with current, angle, ratio and test voltage all 0; a ratio of 0 counts
        /// as not measured in GetResultTRUNomVG and GetResultCalcTR.
        /// </summary>
        public void AddResultTurnRatio(TrafoProfilStructure.TRHeaderRow Measurement, TrafoProfilStructure.VectorGroupsRow Vector, int Tap1,
            int Tap2, char Phase)
        {
            AddResultTurnRatio(Measurement, Vector, Tap1, Tap2, Phase, 0f, 0f, 0f, 0f);
        }
        public void AddResultTurnRatio(TrafoProfilStructure.TRHeaderRow Measurement, TrafoProfilStructure.VectorGroupsRow Vector, int Tap1,
            int Tap2, char Phase, float Current, float Angle, float RatioValue, float Utest)
        {
            // SetupTapId1 receives the primary tap and SetupTapId2 the secondary tap; the
            // tap-based GetResultsTR lookups compare in this order.
            TrafoProfilStructure.TRResultsRow tr = _structure.TRResults.NewTRResultsRow();
            tr.TRHeaderRow = Measurement;
            tr.SetupTapId1 = Tap1;
            tr.SetupTapId2 = Tap2;
            tr.Phase = Phase;
            tr.VectorGroupsRow = Vector;
            UpdateResultTurnRatio(tr, Angle, Current, RatioValue);
            _structure.TRResults.AddTRResultsRow(tr);
        }
        // diese Funktion zuerst aufrufen damit die generierte Result Message sich auf Tapchanger bezieht ... 2024-06-09
        public virtual TrafoProfilStructure.WRResultsRow AddResultWR(TrafoProfilStructure.WRHeaderRow Measurement, DateTime date, TrafoProfilStructure.SetupTapsRow Tap,
            string TimeRel, string Connect, float Temp1, float Temp2, float Temp3, float TempExt, int Ch, float RValue, string strR, float RpreValue, float I, float IRange, string Phase)
        {
            // A header DeviceName that starts with 'WR14' selects the WR14 formatter, so
            // DeviceName must not be null.
            TrafoProfilStructure.WRResultsRow wr = _structure.WRResults.NewWRResultsRow();
            bool wr14 = Measurement.DeviceName.StartsWith("WR14");
            wr.WRHeaderRow = Measurement;
            wr.SetupTapsRow = Tap;
            wr.Date = date;
            wr.Connect = Connect;
            wr.TimeRel = TimeRel;
            wr.Temp1 = Temp1;
            wr.Temp2 = Temp2;
            wr.Temp3 = Temp3;
            wr.TempExt = TempExt;
            wr.RPreValue = RpreValue;
            wr.RValue = RValue;
            wr.I = I;
            wr.IRange = IRange;
            wr.Ch = Ch;
            wr.Phase = Phase;
            // Rpre and R first both get the formatted pre-value; R is then replaced with the
            // formatted final value, or with strR unchanged when the caller supplies one.
            wr.Rpre = wr.R = FormatWR.FormatWRxx(wr14).FormatResult(I, RpreValue, IRange);
            if (string.IsNullOrEmpty(strR))
                wr.R = FormatWR.FormatWRxx(wr14).FormatResult(I, RValue, IRange);
            else wr.R = strR;// z.B. von 4Flex
            _structure.WRResults.AddWRResultsRow(wr);


            return wr;
        }

        /// <summary>
        /// Id and date share one timestamp. The check file is named from Date, measurement files
        /// and filters from TrafoCheckId, so both must stay equal.
        /// </summary>
        public virtual TrafoProfilStructure.TrafoCheckRow AddTrafoCheck(string FirstName, string LastName = "")
        {
            TrafoProfilStructure.TrafoCheckRow tc = _structure.TrafoCheck.NewTrafoCheckRow();
            tc.TrafoCheckId = tc.Date = System.DateTime.Now;
            tc.ProfilesRow = Profil;
            tc.OperatorFirstName = FirstName;
            tc.OperatorSurName = LastName;
            _structure.TrafoCheck.AddTrafoCheckRow(tc);
            return tc;
        }

        // Ändern ....................................................................................
        public bool ChangedMeasurements()
        {
            // True when any check or measurement table has unsaved changes; profile tables are
            // covered by ChangedProfil.
            if (TableChanged(_structure.TrafoCheck) ||
                TableChanged(_structure.WRHeader) ||
                TableChanged(_structure.TRHeader) ||
                TableChanged(_structure.WRResults) ||
                TableChanged(_structure.TRResults) ||

                TableChanged(_structure.CAPOHeader) ||
                TableChanged(_structure.CAPOResult) ||
                TableChanged(_structure.CTHeader) ||
                TableChanged(_structure.CTResults) )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Marks all check and measurement rows as saved; rows marked deleted leave their tables at
        /// this point, and ChangedMeasurements reports false until the next edit.
        /// </summary>
        public void CheckInMeasurements()
        {
            _structure.TrafoCheck.AcceptChanges();
            _structure.WRHeader.AcceptChanges();
            _structure.TRHeader.AcceptChanges();
            _structure.WRResults.AcceptChanges();
            _structure.TRResults.AcceptChanges();

            _structure.CAPOHeader.AcceptChanges();
            _structure.CAPOResult.AcceptChanges();
            _structure.CTHeader.AcceptChanges();
            _structure.CTResults.AcceptChanges();
        }

        // Löschen ...................................................................................
        public void DeleteMeasurement(DataRow Measurement)
        {
            // The path is built before Delete because it is derived from the row's ids and check
            // link, which cannot be read from a deleted row. A failed file delete is ignored.
            string strFile = GetMeasurementFileSRC(Measurement);
            try
            {
                File.Delete(strFile);
            }
            catch ( Exception Ex)
            {
                var v = Ex.Message;
            }
            // The row is deleted and subscribers are told whether or not the file could be
            // removed.
            Measurement.Delete();
            OnMeasurementRemoving(Measurement);
        }

        /// <summary>
        /// A null check is ignored. Each measurement is deleted with its file; GetMeasurements
        /// returns an array, so deleting rows inside the loop is safe for the iteration.
        /// </summary>
        public void DeleteTrafoCheck(TrafoProfilStructure.TrafoCheckRow TrafoCheck)
        {
            if (TrafoCheck == null)
            {
                return;
            }
            foreach (DataRow Measure in GetMeasurements(TrafoCheck))
            {
                DeleteMeasurement(Measure); // Messung und Result löschen
            }
            // A locked check file makes this throw before the check row is deleted.
            File.Delete(GetTrafoCheckFileSRC(TrafoCheck));
            TrafoCheck.Delete(); // No need an extra save because file is deleted
        }

        /// <summary>
        /// Result tables are cleared before the headers that own them; checks stay loaded and no
        /// file is touched.
        /// </summary>
        public void DeLoadHeaderResults()
        {
            DeLoadResults();
            _structure.TRHeader.Clear();
            _structure.WRHeader.Clear();
            _structure.CAPOHeader.Clear();
            _structure.CTHeader.Clear();
        }

        public void DeLoadResults()
        {
            _structure.TRResults.Clear();
            _structure.WRResults.Clear();
            _structure.CAPOResult.Clear();
            _structure.CTResults.Clear();
        }

        /// <summary>
        /// Clears everything below the profile, results first and the check table last.
        /// </summary>
        public void DeLoadTrafoChecks()
        {
            DeLoadHeaderResults();
            _structure.TrafoCheck.Clear();
        }

        public TrafoProfilStructure.CAPOHeaderRow[] GetCAPOHeaders()
        {
            return (TrafoProfilStructure.CAPOHeaderRow[])_structure.CAPOHeader.Select();
        }

        /// <summary>
        /// Matches TrafoCheckId in a loop over the current rows; a null TrafoCheck throws.
        /// </summary>
        public TrafoProfilStructure.CAPOHeaderRow[] GetCAPOHeaders(TrafoProfilStructure.TrafoCheckRow TrafoCheck)
        {
            List<TrafoProfilStructure.CAPOHeaderRow> Ret = new List<TrafoProfilStructure.CAPOHeaderRow>();
            foreach (TrafoProfilStructure.CAPOHeaderRow h in _structure.CAPOHeader.Select())
            {
                if (h.TrafoCheckId == TrafoCheck.TrafoCheckId)
                {
                    Ret.Add(h);
                }
            }
            return Ret.ToArray();
        }

        /// <summary>
        /// Result rows whose CAPOHeaderId equals the header's; SaveTrafoCheck writes the header
        /// only when this returns at least one row.
        /// </summary>
        public TrafoProfilStructure.CAPOResultRow[] GetCAPOResults(TrafoProfilStructure.CAPOHeaderRow Header)
        {
            List<TrafoProfilStructure.CAPOResultRow> Ret = new List<TrafoProfilStructure.CAPOResultRow>();
            foreach (TrafoProfilStructure.CAPOResultRow r in _structure.CAPOResult.Rows)
            {
                if (r.CAPOHeaderId == Header.CAPOHeaderId)
                {
                    Ret.Add(r);
                }
            }
            return Ret.ToArray();
        }

        public TrafoProfilStructure.CAPOResultRow[] GetCAPOResults()
        {
            return (TrafoProfilStructure.CAPOResultRow[])_structure.CAPOResult.Select();
        }
        public TrafoProfilStructure.CTHeaderRow[] GetCTHeaders()
        {
            return (TrafoProfilStructure.CTHeaderRow[])_structure.CTHeader.Select();
        }

        public TrafoProfilStructure.CTHeaderRow[] GetCTHeaders(TrafoProfilStructure.TrafoCheckRow TrafoCheck)
        {
            List<TrafoProfilStructure.CTHeaderRow> Ret = new List<TrafoProfilStructure.CTHeaderRow>();
            foreach (TrafoProfilStructure.CTHeaderRow h in _structure.CTHeader.Select())
            {
                if (h.TrafoCheckId == TrafoCheck.TrafoCheckId)
                {
                    Ret.Add(h);
                }
            }
            return Ret.ToArray();
        }

        /// <summary>
        /// Result rows whose CTHeaderId equals the header's; SaveTrafoCheck writes the header only
        /// when this returns at least one row.
        /// </summary>
        public TrafoProfilStructure.CTResultsRow[] GetCTResults(TrafoProfilStructure.CTHeaderRow Header)
        {
            List<TrafoProfilStructure.CTResultsRow> Ret = new List<TrafoProfilStructure.CTResultsRow>();
            foreach (TrafoProfilStructure.CTResultsRow r in _structure.CTResults.Rows)
            {
                if (r.CTHeaderId == Header.CTHeaderId)
                {
                    Ret.Add(r);
                }
            }
            return Ret.ToArray();
        }

        public TrafoProfilStructure.CTResultsRow[] GetCTResults()
        {
            return (TrafoProfilStructure.CTResultsRow[])_structure.CTResults.Select();
        }
        /// <summary>
        /// Deletes every current CT result linked to this tap row, compared by reference; Select()
        /// returns an array, so deleting in the loop is allowed.
        /// </summary>
        public void DeleteCTResults(TrafoProfilStructure.SetupTapsRow setuptap)
        {
            foreach (TrafoProfilStructure.CTResultsRow r in _structure.CTResults.Select())
            {
                if (r.SetupTapsRow == setuptap)
                    r.Delete();
            }
        }
        /// <summary>
        /// With Entries null every result of the tap is deleted; otherwise only those whose
        /// ResultType is listed. Example: Entries {X} deletes type X and keeps type Y.
        /// </summary>
        public void DeleteCTResults(TrafoProfilStructure.SetupTapsRow setuptap, ICollection<string> Entries)
        {
            foreach (TrafoProfilStructure.CTResultsRow r in _structure.CTResults.Select())
            {
                if (r.SetupTapsRow == setuptap)
                {
                    if (Entries == null)
                        r.Delete();
                    else if (Entries.Contains(r.ResultType))
                        r.Delete();
                } 
            }
        }
        /// <summary>
        /// Inverse of DeleteCTResults: with Entries null all results of the tap go; otherwise those
        /// whose ResultType is not listed. Example: Entries {X} keeps type X and deletes type Y.
        /// </summary>
        public void DeleteCTResultsExcept(TrafoProfilStructure.SetupTapsRow setuptap, ICollection<string> Entries)
        {
            foreach (TrafoProfilStructure.CTResultsRow r in _structure.CTResults.Select())
            {
                if (r.SetupTapsRow == setuptap)
                {
                    if (Entries == null)
                        r.Delete();
                    else if (!Entries.Contains(r.ResultType))
                        r.Delete();
                }
            }
        }
        /// <summary>
        /// Lists the check's measurement files by TrafoCheckId prefix and 'M.xml' ending; any error
        /// gives an empty array.
        /// </summary>
        [Obsolete("Achtung diese Funktion hatte einen Fehler, es wurde kein '*.xml' angehängt")]
        public string[] GetFileNamesMeasurements(TrafoProfilStructure.TrafoCheckRow tcrow)
        {
            try
            {
                return Directory.GetFiles(TransformerFolder,
                    GetTrafoCheckFileNameBegin(tcrow.TrafoCheckId) + "*M.xml");
            }
            catch
            {
                return new string[] { };
            }
        }
        /// <summary>
        /// The trailing '*' also matches the check's own H.xml file.
        /// </summary>
        public string[] GetFileNamesMeasurementsAll(TrafoProfilStructure.TrafoCheckRow tcrow)
        {
            try
            {
                return Directory.GetFiles(TransformerFolder,
                    GetTrafoCheckFileNameBegin(tcrow.TrafoCheckId) + "*");
            }
            catch
            {
                return new string[] { };
            }
        }
        /// <summary>
        /// Decides by table name; a row from any table other than the WR, CAPO and CT headers
        /// counts as a turn-ratio header.
        /// </summary>
        public DeviceType GetMeasurementDeviceType(DataRow Header)
        {
            if (Header.Table.TableName == _structure.WRHeader.TableName)
                return DeviceType.WindingResistance;
            if (Header.Table.TableName == _structure.CAPOHeader.TableName)
                return DeviceType.CAPO;
            if (Header.Table.TableName == _structure.CTHeader.TableName)
                return DeviceType.CTT;
            return DeviceType.TurnRatio;
        }

        /// <summary>
        /// Each case takes the owning check and the header's id (HeaderId for TR and WR,
        /// CAPOHeaderId and CTHeaderId otherwise).
        /// </summary>
        public virtual string GetMeasurementFileName(DataRow MeasurementHeader)
        {
            TrafoProfilStructure.TrafoCheckRow TrafoCheck = null;
            DateTime HeaderId = new DateTime(2000, 1, 1);
            DeviceType deviceType = GetMeasurementDeviceType(MeasurementHeader);
            switch (deviceType)
            {
                case DeviceType.TurnRatio:
                    TrafoProfilStructure.TRHeaderRow tr = (TrafoProfilStructure.TRHeaderRow)MeasurementHeader;
                    TrafoCheck = tr.TrafoCheckRow;
                    HeaderId = tr.HeaderId;
                    break;
                case DeviceType.WindingResistance:
                    TrafoProfilStructure.WRHeaderRow wr = (TrafoProfilStructure.WRHeaderRow)MeasurementHeader;
                    TrafoCheck = wr.TrafoCheckRow;
                    HeaderId = wr.HeaderId;
                    break;
                case DeviceType.CAPO:
                    TrafoProfilStructure.CAPOHeaderRow capo = (TrafoProfilStructure.CAPOHeaderRow)MeasurementHeader;
                    TrafoCheck = capo.TrafoCheckRow;
                    HeaderId = capo.CAPOHeaderId;
                    break;
                case DeviceType.CTT:
                    TrafoProfilStructure.CTHeaderRow ctt = (TrafoProfilStructure.CTHeaderRow)MeasurementHeader;
                    TrafoCheck = ctt.TrafoCheckRow;
                    HeaderId = ctt.CTHeaderId;
                    break;
            }
            // A header without a check row leaves TrafoCheck null and throws here.
            return GetMeasurementFileName(TrafoCheck.TrafoCheckId, HeaderId);
        }

        /// <summary>
        /// The mask uses the check's Date while file names use TrafoCheckId; AddTrafoCheck sets
        /// both from one value.
        /// </summary>
        public string[] GetMeasurementFiles(TrafoProfilStructure.TrafoCheckRow tc)
        {
            return Directory.GetFiles(TransformerFolder, GetMeasurementMask(tc.Date));
        }
        public string[] GetMeasurementFiles(DateTime date)
        {
            return Directory.GetFiles(TransformerFolder, GetMeasurementMask(date));
        }


        public virtual string GetMeasurementFileSRC(DataRow MeasurementHeader)
        {
            return Path.Combine(this.TransformerFolder, this.GetMeasurementFileName(MeasurementHeader));
        }
        /// <summary>
        /// Matches every measurement file of one check: its name prefix, any text, then 'M.xml'.
        /// </summary>
        public virtual string GetMeasurementMask(DateTime trafoCheck)
        {
            return GetTrafoCheckFileNameBegin(trafoCheck) + "*M.xml";
        }
        /// <summary>
        /// All loaded headers, TR first, then WR, CAPO and CT.
        /// </summary>
        public DataRow[] GetMeasurements()
        {
            List<DataRow> Ret = new List<DataRow>();
            Ret.AddRange(GetMeasurementsTR());
            Ret.AddRange(GetMeasurementsWR());
            Ret.AddRange(GetMeasurementsCAPO());
            Ret.AddRange(GetMeasurementsCT());
            return Ret.ToArray();
        }

        /// <summary>
        /// Headers of one check in the same order; TR and WR by filter string, CAPO and CT by
        /// comparing ids.
        /// </summary>
        public DataRow[] GetMeasurements(TrafoProfilStructure.TrafoCheckRow TrafoCheck)
        {
            List<DataRow> Ret = new List<DataRow>();
            Ret.AddRange(GetMeasurementsTR(TrafoCheck));
            Ret.AddRange(GetMeasurementsWR(TrafoCheck));
            Ret.AddRange(this.GetCAPOHeaders(TrafoCheck));
            Ret.AddRange(this.GetCTHeaders(TrafoCheck));
            return Ret.ToArray();
        }

        public TrafoProfilStructure.CAPOHeaderRow[] GetMeasurementsCAPO()
        {
            return (TrafoProfilStructure.CAPOHeaderRow[])_structure.CAPOHeader.Select();
        }
        public TrafoProfilStructure.CTHeaderRow[] GetMeasurementsCT()
        {
            return (TrafoProfilStructure.CTHeaderRow[])_structure.CTHeader.Select();
        }
        public TrafoProfilStructure.TRHeaderRow[] GetMeasurementsTR()
        {
            return (TrafoProfilStructure.TRHeaderRow[])_structure.TRHeader.Select();
        }

        public TrafoProfilStructure.TRHeaderRow[] GetMeasurementsTR(TrafoProfilStructure.TrafoCheckRow TrafoCheck)
        {
            // The id is formatted to the tick, so only headers of exactly this check match.
            string strSelect = Select(_structure.TRHeader.TrafoCheckIdColumn, TrafoCheck.TrafoCheckId);
            return (TrafoProfilStructure.TRHeaderRow[])_structure.TRHeader.Select(strSelect);
        }

        public TrafoProfilStructure.WRHeaderRow[] GetMeasurementsWR()
        {
            return (TrafoProfilStructure.WRHeaderRow[])_structure.WRHeader.Select();
        }

        public TrafoProfilStructure.WRHeaderRow[] GetMeasurementsWR(TrafoProfilStructure.TrafoCheckRow TrafoCheck)
        {
            string strSelect = Select(_structure.WRHeader.TrafoCheckIdColumn, TrafoCheck.TrafoCheckId);
            return (TrafoProfilStructure.WRHeaderRow[])_structure.WRHeader.Select(strSelect);
        }

        /// <summary>
        /// Null when no header has this id: indexing the empty result throws and is caught.
        /// </summary>
        public TrafoProfilStructure.TRHeaderRow GetMeasurementTR(DateTime HeaderId)
        {
            try
            {
                string strSelect = Select(_structure.TRHeader.HeaderIdColumn, HeaderId);
                return (TrafoProfilStructure.TRHeaderRow)_structure.TRHeader.Select(strSelect)[0];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike GetMeasurementTR, a missing header throws IndexOutOfRangeException.
        /// </summary>
        public TrafoProfilStructure.WRHeaderRow GetMeasurementWR(DateTime HeaderId)
        {
            string strSelect = Select(_structure.WRHeader.HeaderIdColumn, HeaderId);
            return (TrafoProfilStructure.WRHeaderRow)_structure.WRHeader.Select(strSelect)[0];
        }

        /// <summary>
        /// Nominal ratio from the vector group's combination and number, both taps' Unom and the
        /// phase; the deviation is measured against it. Passed only for a non-zero measured ratio
        /// with a real deviation within the profile's MaxRatioDev. Example: nominal 20 and measured
        /// 19.9 give -0.5, which passes with a limit of 0.5.
        /// </summary>
        public void GetResultCalcTR(TrafoProfilStructure.TRResultsRow Result, ref float CalcRatio, ref float RatioDev, ref bool Passed)
        {
            CalcRatio = ProfilTypes.CalcTR(Result.VectorGroupsRow.TrafoCombi, Result.SetupTapsRowBySetupTaps_TRResults1.Unom,
                Result.SetupTapsRowBySetupTaps_TRResults2.Unom, Result.VectorGroupsRow.Kennzahl.i, Result.Phase);
            RatioDev = CalcDev(CalcRatio, Result.RatioMeasValue);
            if (Result.RatioMeasValue != 0 && !float.IsNaN(RatioDev))
            {
                Passed = CalcPassed(RatioDev, Result.TRHeaderRow.TrafoCheckRow.ProfilesRow.MaxRatioDev);
            }
            else
            {
                Passed = false;
            }
        }

        /// <summary>
        /// Deviation of RValue from the tap's Rnom in percent.
        /// </summary>
        public void GetResultCalcWR(TrafoProfilStructure.WRResultsRow Result, ref float RCalc, ref float RDev, ref bool Passed)
        {
            float MaxDev = Result.WRHeaderRow.TrafoCheckRow.ProfilesRow.MaxResistanceDev;
            RCalc = Result.SetupTapsRow.Rnom;
            RDev = CalcDev(RCalc, Result.RValue);
            // Strict test, unlike CalcPassed: a deviation equal to MaxResistanceDev fails, and so
            // does a NaN deviation from an Rnom of 0.
            Passed = System.Math.Abs(RDev) < MaxDev;
        }

        /// <summary>
        /// Results of one header and one vector group.
        /// </summary>
        public TrafoProfilStructure.TRResultsRow[] GetResultsTR(TrafoProfilStructure.TRHeaderRow Header, TrafoProfilStructure.VectorGroupsRow Vector)
        {
            string strSelect = Select(new DataColumn[] { _structure.TRResults.HeaderIdColumn, _structure.TRResults.VectorGroupIdColumn },
                new object[] { Header.HeaderId, Vector.VectorGroupId });
            return (TrafoProfilStructure.TRResultsRow[])_structure.TRResults.Select(strSelect);
        }

        public TrafoProfilStructure.TRResultsRow[] GetResultsTR(TrafoProfilStructure.TRHeaderRow Header)
        {
            string strSelect = Select(_structure.TRResults.HeaderIdColumn, Header.HeaderId);
            return (TrafoProfilStructure.TRResultsRow[])_structure.TRResults.Select(strSelect);
        }

        /// <summary>
        /// When TapPrim belongs to the primary winding system the ids are compared in the order
        /// given, otherwise swapped, so SetupTapId1 is always checked against the primary tap.
        /// </summary>
        public TrafoProfilStructure.TRResultsRow[] GetResultsTR(TrafoProfilStructure.TRHeaderRow Header, TrafoProfilStructure.SetupTapsRow TapPrim, TrafoProfilStructure.SetupTapsRow TapSec)
        {
            if (TapPrim.WindingSystemRow.WindingSystem == WS.Primary)
            {
                string strSelect = Select(new DataColumn[] {
                    _structure.TRResults.HeaderIdColumn,
                    _structure.TRResults.SetupTapId1Column,
                    _structure.TRResults.SetupTapId2Column },
                new object[] { Header.HeaderId, TapPrim.SetupTapsId, TapSec.SetupTapsId });
                return (TrafoProfilStructure.TRResultsRow[])_structure.TRResults.Select(strSelect);
            }
            else
            {
                string strSelect = Select(new DataColumn[] {
                    _structure.TRResults.HeaderIdColumn,
                    _structure.TRResults.SetupTapId1Column,
                    _structure.TRResults.SetupTapId2Column },
                new object[] { Header.HeaderId, TapSec.SetupTapsId, TapPrim.SetupTapsId });
                return (TrafoProfilStructure.TRResultsRow[])_structure.TRResults.Select(strSelect);
            }
        }

        /// <summary>
        /// Same tap ordering rule as the three-argument form, with the vector group added to the
        /// filter.
        /// </summary>
        public TrafoProfilStructure.TRResultsRow[] GetResultsTR(TrafoProfilStructure.TRHeaderRow Header,
            TrafoProfilStructure.SetupTapsRow TapPrim, TrafoProfilStructure.SetupTapsRow TapSec, TrafoProfilStructure.VectorGroupsRow Vector)
        {
            if (TapPrim.WindingSystemRow.WindingSystem == WS.Primary)
            {
                string strSelect = Select(new DataColumn[] {
                    _structure.TRResults.HeaderIdColumn,
                    _structure.TRResults.SetupTapId1Column,
                    _structure.TRResults.SetupTapId2Column,
                    _structure.TRResults.VectorGroupIdColumn},
                new object[] { Header.HeaderId, TapPrim.SetupTapsId, TapSec.SetupTapsId, Vector.VectorGroupId });
                return (TrafoProfilStructure.TRResultsRow[])_structure.TRResults.Select(strSelect);
            }
            else
            {
                string strSelect = Select(new DataColumn[] {
                    _structure.TRResults.HeaderIdColumn,
                    _structure.TRResults.SetupTapId1Column,
                    _structure.TRResults.SetupTapId2Column,
                     _structure.TRResults.VectorGroupIdColumn},
                new object[] { Header.HeaderId, TapSec.SetupTapsId, TapPrim.SetupTapsId, Vector.VectorGroupId });
                return (TrafoProfilStructure.TRResultsRow[])_structure.TRResults.Select(strSelect);
            }
        }

        /// <summary>
        /// All result rows of one WR header.
        /// </summary>
        public TrafoProfilStructure.WRResultsRow[] GetResultsWR(TrafoProfilStructure.WRHeaderRow Measurement)
        {
            string strSelect = Select(_structure.WRResults.HeaderIdColumn, Measurement.HeaderId);
            return (TrafoProfilStructure.WRResultsRow[])_structure.WRResults.Select(strSelect);
        }

        /// <summary>
        /// Expects one row for header, tap pair and phase; no match throws.
        /// </summary>
        public TrafoProfilStructure.TRResultsRow GetResultTR(TrafoProfilStructure.TRHeaderRow Measurement, int Tap1, int Tap2, char Phase)
        {
            string strSelect = Select(new DataColumn[] { _structure.TRResults.HeaderIdColumn,
                _structure.TRResults.SetupTapId1Column,
                _structure.TRResults.SetupTapId2Column,
                _structure.TRResults.PhaseColumn },
            new object[] { Measurement.HeaderId, Tap1, Tap2, Phase });
            return (TrafoProfilStructure.TRResultsRow)_structure.TRResults.Select(strSelect)[0];
        }

        /// <summary>
        /// Null when no check has this id.
        /// </summary>
        public TrafoProfilStructure.TrafoCheckRow GetTrafoCheck(DateTime TrafoCheckId)
        {
            try
            {
                return (TrafoProfilStructure.TrafoCheckRow)_structure.TrafoCheck.Select(
                   Select(_structure.TrafoCheck.TrafoCheckIdColumn, TrafoCheckId))[0];
            }
            catch
            { }
            return null;
        }

        /// <summary>
        /// Follows the check link of whichever header type the row is; null for no match, though
        /// every row maps to one of the four types.
        /// </summary>
        public TrafoProfilStructure.TrafoCheckRow GetTrafoCheck(DataRow MeasurementHeader)
        {
             DeviceType deviceType = GetMeasurementDeviceType(MeasurementHeader);
            switch (deviceType)
            {
                case DeviceType.TurnRatio:
                    return ((TrafoProfilStructure.TRHeaderRow)MeasurementHeader).TrafoCheckRow;
                case DeviceType.WindingResistance:
                    return ((TrafoProfilStructure.WRHeaderRow)MeasurementHeader).TrafoCheckRow;
                case DeviceType.CAPO:
                    return ((TrafoProfilStructure.CAPOHeaderRow)MeasurementHeader).TrafoCheckRow;
                case DeviceType.CTT:
                    return ((TrafoProfilStructure.CTHeaderRow)MeasurementHeader).TrafoCheckRow;
            }
            return null;
        }


        /// <summary>
        /// Named from Date, not from TrafoCheckId.
        /// </summary>
        public virtual string GetTrafoCheckFileName(TrafoProfilStructure.TrafoCheckRow TrafoCheck)
        {
            return GetTrafoCheckFileName(TrafoCheck.Date);
        }

        public virtual string GetTrafoCheckFileSRC(TrafoProfilStructure.TrafoCheckRow TrafoCheck)
        {
            return Path.Combine(this.TransformerFolder, this.GetTrafoCheckFileName(TrafoCheck));
        }

        public virtual string GetTrafoCheckFileSRC(DateTime TrafoCheckDate)
        {
            return Path.Combine(this.TransformerFolder, GetTrafoCheckFileName(TrafoCheckDate));
        }

        /// <summary>
        /// Matches all check files: 'TC_' prefix, 'H.xml' ending.
        /// </summary>
        public virtual string GetTrafoCheckMask()
        {
            return "TC_*H.xml";
        }

        /// <summary>
        /// Filters WSPhase on its WindingSystemId column with the given id and returns the first
        /// match; none throws.
        /// </summary>
        public TrafoProfilStructure.WSPhaseRow GetWSPhase(int WSPhaseId)
        {
            string strSelect = Select(_structure.WSPhase.WindingSystemIdColumn, WSPhaseId);
            return ((TrafoProfilStructure.WSPhaseRow[])_structure.WSPhase.Select(strSelect))[0];
        }

        public void LoadMeasurement(string strFileName)
        {
            LoadMeasurement(strFileName, eLoadTrafoChecks.AllResult);
        }
        /// <summary>
        /// Chooses the table set for the load kind and passes it, with the file and _structure, to
        /// XMLParser.LoadXML. Values outside the enum throw ArgumentOutOfRangeException.
        /// </summary>
        public void LoadMeasurement(string strFileName, eLoadTrafoChecks load)
        {
            string[] tables = new string[] { };
            switch (load)
            {
                case eLoadTrafoChecks.AllResult:
                    tables = Transformer.ResultTables;
                    break;
                case eLoadTrafoChecks.TRResult:
                    tables = Transformer.ResultTablesTR;
                    break;
                case eLoadTrafoChecks.WRResult:
                    tables = Transformer.ResultTablesWR;
                    break;
                case eLoadTrafoChecks.CapoResult:
                    tables = Transformer.ResultTablesCAPO;
                    break;
                case eLoadTrafoChecks.CTResult:
                    tables = Transformer.ResultTablesCT;
                    break;
                case eLoadTrafoChecks.HeaderOnly:
                    tables = Transformer.ResultHeaderTables;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("load");
            }
            XMLParser.LoadXML(strFileName, tables, _structure);
        }

        // Namen der Geräteprogramme: alles laden (HeaderResults .. HeaderValues_Profile_Measurements) oder nur die Köpfe,
        // die Ergebnisse einzeln nachladen (Load_Results_single). AllResult steht dort, wo ToString() sucht.
        public enum eLoadTrafoChecks { HeaderResults = AllResult, WithAllMeasurements = AllResult, Full = AllResult, All = AllResult, eLTCriticalOnly = AllResult, HeaderValues_Profile_Measurements = AllResult,
            /// <summary>
            /// AllResult is 0 and each alias above equals it, so the AllResult case handles them
            /// all; Load_Results_single equals HeaderOnly, and TRResult to HeaderOnly take 1 to 5.
            /// </summary>
            AllResult = 0, TRResult, WRResult, CapoResult,CTResult,HeaderOnly, Load_Results_single = HeaderOnly };

        public void LoadMeasurements(TrafoProfilStructure.TrafoCheckRow TrafoCheck)
        {
            LoadMeasurements(TrafoCheck, eLoadTrafoChecks.AllResult);
        }
        /// <summary>
        /// Loads each measurement file of the check. GetMeasurementFiles lists by the check's Date.
        /// </summary>
        public void LoadMeasurements(TrafoProfilStructure.TrafoCheckRow TrafoCheck, eLoadTrafoChecks Load)
        {
            foreach (string strFileName in GetMeasurementFiles(TrafoCheck))
            {
                // Accepting WR header changes first makes GetChanges below return only the WR
                // headers this file added; unsaved WR header edits are accepted along with them.
                _structure.WRHeader.AcceptChanges();
                LoadMeasurement(strFileName, Load);
                try
                {
                    DataTable dt = _structure.WRHeader.GetChanges();
                    // Message einen neuen Namen zuordnen. Nicht mit einander magischen Zeitzone
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // If the file added a WR header, the expected name is built from the check
                        // id and that header's HeaderId, and the file is moved to it unless its
                        // name already ends that way.
                        string newFile = GetMeasurementFileName(TrafoCheck.TrafoCheckId, ((TrafoProfilStructure.WRHeaderRow)dt.Rows[0]).HeaderId);
                        if (!strFileName.EndsWith(newFile))
                        {
                            // File.Move throws when the target already exists; that and any other
                            // error are ignored, and the file keeps its name.
                            File.Move(strFileName, Path.Combine(TransformerFolder, newFile));
                        }
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Loads only the check rows unless bLoadMeasurements is set.
        /// </summary>
        public void LoadTrafoChecks(bool bLoadMeasurements = false)
        {
            LoadTrafoChecks(bLoadMeasurements, eLoadTrafoChecks.AllResult);
        }
        public void LoadTrafoChecks(bool bLoadMeasurements, eLoadTrafoChecks load)
        {
            LoadTrafoCheck(TransformerFolder, GetTrafoCheckMask());
            // Recovery runs after the check files are read, since it matches files against the
            // loaded checks, and before measurements are loaded, so recovered checks get theirs
            // too.
            this.CheckTrafoChecks();
            if (bLoadMeasurements)
            {
                foreach (DataRow row in _structure.TrafoCheck.Select())
                {
                    TrafoProfilStructure.TrafoCheckRow tc = (TrafoProfilStructure.TrafoCheckRow)row;
                    LoadMeasurements(tc, load);
                }
            }
        }

        public void SaveMeasurement(DataRow MeasurementHeader)
        {
            if (MeasurementHeader != null)
            {
                SaveMeasurement(MeasurementHeader ,this.TransformerFolder);
            }
        }

        /// <summary>
        /// The owning check's file is written first, without measurements, if it does not exist
        /// yet.
        /// </summary>
        public void SaveMeasurement(DataRow MeasurementHeader, string Folder)
        {
            TrafoProfilStructure.TrafoCheckRow TrafoCheck = this.GetTrafoCheck(MeasurementHeader);
            if (!File.Exists(this.GetTrafoCheckFileSRC(TrafoCheck)))
            {
                SaveTrafoCheck(TrafoCheck, false);
            }
            string strFile = GetMeasurementFileSRC(MeasurementHeader);
            // All eight result tables are written with the header row as root, to the path from
            // GetMeasurementFileSRC.
            XMLParser.WriteXML(strFile, ResultTables, MeasurementHeader);
        }

        public void SaveTrafoCheck(TrafoProfilStructure.TrafoCheckRow TrafoCheck, bool SaveMeasurements)
        {

            // Alle Messungen müssen bereits abgespeichert sein ... So lange TrafoCheck.date nicht geändert wird, dürfte das so klappen
            XMLParser.WriteXML(GetTrafoCheckFileSRC(TrafoCheck), TrafoCheckTables, TrafoCheck);
            // The check file alone is enough unless measurements were requested.
            if (!SaveMeasurements) return;
            // Only headers with at least one result row are written; each row matches at most one
            // of the four type tests.
            foreach (DataRow Measure in GetMeasurements(TrafoCheck))
            {
                bool bSave = false;
                if (Measure is TrafoProfilStructure.CAPOHeaderRow)
                {
                    bSave |= GetCAPOResults(Measure as TrafoProfilStructure.CAPOHeaderRow).Length > 0;
                }
                if (Measure is TrafoProfilStructure.CTHeaderRow)
                {
                    bSave |= GetCTResults(Measure as TrafoProfilStructure.CTHeaderRow).Length > 0;
                }
                if (Measure is TrafoProfilStructure.WRHeaderRow)
                {
                    bSave |= GetResultsWR(Measure as TrafoProfilStructure.WRHeaderRow).Length > 0;
                }
                if (Measure is TrafoProfilStructure.TRHeaderRow)
                {
                    bSave |= GetResultsTR(Measure as TrafoProfilStructure.TRHeaderRow).Length > 0;
                }
                if (bSave)
                {
                    SaveMeasurement(Measure, TransformerFolder);
                }
            }
        }

        /// <summary>
        /// Loads the result tables from the check's own file only when no WR and no TR header of
        /// this check is loaded; CAPO and CT headers are not counted.
        /// </summary>
        public void SelectTrafoCheck(TrafoProfilStructure.TrafoCheckRow TrafoCheck)
        {
            if (TrafoCheck != null)
            {
                int cntWR = 0;
                int cntTR = 0;
                cntWR = this.GetMeasurementsWR(TrafoCheck).Length;
                cntTR = this.GetMeasurementsTR(TrafoCheck).Length;
                if (cntWR == 0 && cntTR == 0)
                {
                    XMLParser.LoadXML(GetTrafoCheckFileSRC(TrafoCheck), ResultTables, _structure);
                }
            }
        }

        /// <summary>
        /// Parameter order is Angle, Current, the reverse of AddResultTurnRatio.
        /// </summary>
        public void UpdateResultTurnRatio(TrafoProfilStructure.TRResultsRow Result, float Angle, float Current, float RatioMeasValue)
        {
            Result.AngleValue = Angle;
            Result.CurrentValue = Current;
            Result.RatioMeasValue = RatioMeasValue;
        }

        /// <summary>
        /// Clears result tables before their headers and the check table last; files stay.
        /// </summary>
        protected void ClearMeasurements(ref TrafoProfilStructure tmpStruct)
        {
            tmpStruct.CAPOResult.Clear();
            tmpStruct.CAPOHeader.Clear();
            tmpStruct.TRResults.Clear();
            tmpStruct.TRHeader.Clear();
            tmpStruct.WRResults.Clear();
            tmpStruct.WRHeader.Clear();
            tmpStruct.CTResults.Clear();
            tmpStruct.CTHeader.Clear();
            tmpStruct.TrafoCheck.Clear();
        }
        
        protected void CloneTransformer(string DataBaseFolder, Transformer Transformer, bool CloneMeasurements)
        {
            // For a different source the structure is emptied and the profile tables are merged
            // parents first.
            if (this != Transformer)
            {
                _structure.Clear(); // kann bereits Daten enthalten? 2023-05-02
                // data in die eigene Struktur geladen
                _structure.Profiles.Merge(Transformer._structure.Profiles);
                // Child profile tables follow the Profiles table, from winding systems down to
                // relay configurations.
                _structure.WindingSystem.Merge(Transformer._structure.WindingSystem);
                _structure.SetupTaps.Merge(Transformer._structure.SetupTaps);
                _structure.VectorGroups.Merge(Transformer._structure.VectorGroups);
                _structure.VGRelaisConfs.Merge(Transformer._structure.VGRelaisConfs);
                // check if Messungen auch kopiert werden
                if (CloneMeasurements)
                {
                    _structure.TrafoCheck.Merge(Transformer._structure.TrafoCheck);
                    _structure.TRHeader.Merge(Transformer._structure.TRHeader);
                    _structure.TRResults.Merge(Transformer._structure.TRResults);
                    _structure.WRHeader.Merge(Transformer._structure.WRHeader);
                    _structure.WRResults.Merge(Transformer._structure.WRResults);

                    _structure.CAPOHeader.Merge(Transformer._structure.CAPOHeader);
                    _structure.CAPOResult.Merge(Transformer._structure.CAPOResult);
                    _structure.CTHeader.Merge(Transformer._structure.CTHeader);
                    _structure.CTResults.Merge(Transformer._structure.CTResults);
                }
                // Ordner erstellen und fertig
                this.TransformerFolderSET = Path.Combine(DataBaseFolder, GetTransformerDirectoryName(this.Profil));
                // The copy keeps the source's Guid, caption and name, so its folder under
                // DataBaseFolder gets the same name as the source's.
                CreateTransformerFolder();
                return;
            }
            // When source and target are the same object, the data stays and only the measurement
            // tables are dropped if CloneMeasurements is false.
            if (CloneMeasurements == false) ClearMeasurements(ref _structure);
            return;
        }

        /// <summary>
        /// Turns a clone into a new transformer: new Guid, Processor as creator and owner, no
        /// checks or measurements, AddInfoTrafoSN cleared. TransformerFolder keeps its earlier
        /// value.
        /// </summary>
        protected void InitializeClone(string Processor)
        {
            this.Profil.Guid = GuidHandler.NewGuid();
            this.Profil.Creator = Processor;
            this.Profil.Owner = Processor;
            ClearMeasurements(ref _structure);
            this.Profil.AddInfoTrafoSN = string.Empty;
            CreateTransformerFolder();
        }

        /// <summary>
        /// Calls the MeasurementRemoved subscribers, if there are any.
        /// </summary>
        protected void OnMeasurementRemoving(DataRow MeasurementHeader)
        {
            if (_measurementRemoved != null)
            {
                _measurementRemoved(MeasurementHeader);
            }
        }
        /// <returns>True if Cleared</returns>
        public static bool ClearDirectory(string path)
        {
            // Deletes the contents and then the folder itself.
            return ClearDirectory(path, true);
        }

        /// <returns>True if Cleared</returns>
        public static bool ClearDirectory(string path, bool ClearDir)
        {
            // A missing path counts as success.
            try
            {
                if (!Directory.Exists(path)) return true;
                foreach (string f in Directory.GetFiles(path))
                {
                    File.Delete(f);
                }
                foreach (string d in Directory.GetDirectories(path))
                {
                    // The recursion passes false so the subdirectory survives its own call; its
                    // attributes are reset and it is deleted here once empty.
                    if (!ClearDirectory(d, false))
                        return false;
                    DirectoryInfo dInfo = new DirectoryInfo(d);
                    dInfo.Attributes = FileAttributes.Normal;
                    Directory.Delete(d);
                }
                // Any exception, such as a read-only or locked file, ends the walk with false,
                // possibly after part of the tree is already gone.
                if (ClearDir && Directory.Exists(path))
                {
                    Directory.Delete(path);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        protected void LoadTrafoCheck(string strFileName)
        {
            XMLParser.LoadXML(strFileName, TrafoCheckTables, _structure, false);
        }

        /// <summary>
        /// LoadTrafoChecks passes the transformer folder and the check mask here; only the
        /// TrafoCheck table is requested.
        /// </summary>
        protected void LoadTrafoCheck(string dir, string strFileName)
        {
            XMLParser.LoadXML(dir, strFileName, TrafoCheckTables, _structure, false);
        }

        /// <summary>
        /// Recovers measurement files that no loaded check claims: empty files are removed, CAPO
        /// files get their canonical names, missing checks are recreated from header ids and
        /// written back.
        /// </summary>
        private void CheckTrafoChecks()
        {
            // A file is claimed when its path contains a loaded check's 'TC_yyMMdd-HHmm' prefix;
            // each pass over the checks keeps only the still unclaimed files.
            List<string> measurementFiles = new List<string>(Directory.GetFiles(TransformerFolder, "TC_*M.xml"));
            foreach (DataRow row in _structure.TrafoCheck.Select())
            {
                TrafoProfilStructure.TrafoCheckRow tc = (TrafoProfilStructure.TrafoCheckRow)row;
                List<string> unmatched = new List<string>();
                string strFileBegin = GetTrafoCheckFileNameBegin(tc.TrafoCheckId);
                foreach (string file in measurementFiles)
                {
                    if (file.IndexOf(strFileBegin) == -1)
                        unmatched.Add(file);
                }
                measurementFiles = unmatched;
            }
            //  verbleibende falsche Messungen müssen an die richtige Stelle gebracht werden wenn eines der Header existiert
            if (measurementFiles.Count > 0)
            {
                // Scratch DataSet with one empty table per header type; stray files are read into
                // it rather than into _structure.
                DataSet ds = new DataSet();
                TrafoProfilStructure.WRHeaderDataTable dtwr = new TrafoProfilStructure.WRHeaderDataTable();
                TrafoProfilStructure.TRHeaderDataTable dttr = new TrafoProfilStructure.TRHeaderDataTable();
                TrafoProfilStructure.CAPOHeaderDataTable dtcapo = new TrafoProfilStructure.CAPOHeaderDataTable();
                TrafoProfilStructure.CTHeaderDataTable dtctt = new TrafoProfilStructure.CTHeaderDataTable();
                ds.Tables.Add(dtwr);
                ds.Tables.Add(dttr);
                ds.Tables.Add(dtcapo);
                ds.Tables.Add(dtctt);
                List<string> remaining = new List<string>();
                foreach (string file in measurementFiles)
                {

                    // Abfrage da faslche UTF .. xml: stopt den Recovery-Prozess...
                    FileInfo fi = new FileInfo(file);
                    // Zero-length files are deleted after their attributes are reset; a failed
                    // delete is ignored.
                    if (fi.Length != 0)
                    {
                        remaining.Add(file);
                    }
                    else
                    {
                        fi.Attributes = FileAttributes.Normal;
                        try
                        {
                            File.Delete(file);
                        }
                        catch
                        {

                        }
                    }
                }
                measurementFiles = remaining;
                remaining = new List<string>();
                foreach (string file in measurementFiles)
                {
                    // Only the CAPO header table is read from each file at this step.
                    XMLParser.LoadXML(file, new String[] { "CAPOHeader" }, ds);
                    if (dtcapo.Count > 0)
                    {
                        // Canonical name from the file's own check id and CAPO header id. If it
                        // already exists the stray copy is deleted; otherwise the file is moved
                        // and continues under its new name.
                        string newFile = Path.Combine(TransformerFolder, GetMeasurementFileName(dtcapo.Rows[0].Field<DateTime>("TrafoCheckId"), dtcapo.Rows[0].Field<DateTime>("CAPOHeaderId")));
                        if (newFile != file)
                        {
                            if (File.Exists(newFile))
                            {
                                File.Delete(file);
                            }
                            else
                            {
                                File.Move(file, newFile);
                                remaining.Add(newFile);
                            }
                        }
                        else
                        {
                            remaining.Add(file);
                        }
                    }
                    else
                    {
                        remaining.Add(file);
                    }
                    // Cleared per file, so dtcapo.Count reflects only the next file.
                    dtcapo.Clear();
                }
                // From here on, files that held a CAPO header carry their correct name. Stray files
                // without one keep their name and still take part in the header load below.
                measurementFiles = remaining;
                // Header rows of all four types from every remaining file accumulate in the
                // scratch tables.
                foreach (string file in measurementFiles)
                {
                    XMLParser.LoadXML(file, new String[] { "WRHeader", "TRHeader", "CTHeader", "CAPOHeader" }, ds);
                }
                DataRow[] dr_wr = dtwr.Select();
                DataRow[] dr_tr = dttr.Select();
                DataRow[] dr_capo = dtcapo.Select();
                DataRow[] dr_ctt = dtctt.Select();

                // When no file yielded a single header, each one is read for its first 16 UTF-8
                // characters and deleted unless they begin with '<?xml version'; files that fail
                // to read are skipped.
                if (dr_wr.Length == 0 && dr_tr.Length == 0 && dr_capo.Length == 0 && dr_ctt.Length == 0)
                {
                    // delete files not TrafoChecks before all TrafoChecks deleted
                    foreach (string file in measurementFiles)
                    {
                        // Abfrage da faslche UTF .. xml: stopt den Recovery-Prozess...
                        try
                        {
                            (new FileInfo(file)).Attributes = FileAttributes.Normal;

                            string fileStart;
                            using (StreamReader reader = new StreamReader(file, System.Text.Encoding.UTF8))
                            {
                                char[] header = new char[16];
                                reader.Read(header, 0, header.Length);
                                fileStart = new string(header, 0, header.Length);
                            }
                            if (!fileStart.StartsWith("<?xml version", StringComparison.InvariantCulture))
                            {
                                File.Delete(file);
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // For each recovered header whose TrafoCheckId has no check row, a check row
                // marked 'recovery' is added with that id in two fields and empty text fields. The
                // search also sees rows added for earlier headers, so several headers of one
                // missing check give one row.
                foreach (DataRow row in dr_wr)
                {
                    TrafoProfilStructure.WRHeaderRow headerRow = (TrafoProfilStructure.WRHeaderRow)row;
                    bool bFound = false;
                    foreach (DataRow tcRow in _structure.TrafoCheck.Select())
                    {
                        TrafoProfilStructure.TrafoCheckRow tc = (TrafoProfilStructure.TrafoCheckRow)tcRow;
                        bFound = headerRow.TrafoCheckId == tc.TrafoCheckId;
                        if (bFound) break;
                    }
                    if (!bFound)
                    {
                        _structure.TrafoCheck.AddTrafoCheckRow(headerRow.TrafoCheckId, Profil, headerRow.TrafoCheckId, "", "", "", "", "recovery");
                    }
                }
                // Same recovery for TR headers.
                foreach (DataRow row in dr_tr)
                {
                    TrafoProfilStructure.TRHeaderRow headerRow = (TrafoProfilStructure.TRHeaderRow)row;
                    bool bFound = false;
                    foreach (DataRow tcRow in _structure.TrafoCheck.Select())
                    {
                        TrafoProfilStructure.TrafoCheckRow tc = (TrafoProfilStructure.TrafoCheckRow)tcRow;
                        bFound = headerRow.TrafoCheckId == tc.TrafoCheckId;
                        if (bFound) break;
                    }
                    if (!bFound)
                    {
                        _structure.TrafoCheck.AddTrafoCheckRow(headerRow.TrafoCheckId, Profil, headerRow.TrafoCheckId, "", "", "", "", "recovery");
                    }
                }
                // Same recovery for CAPO headers.
                foreach (DataRow row in dr_capo)
                {
                    TrafoProfilStructure.CAPOHeaderRow headerRow = (TrafoProfilStructure.CAPOHeaderRow)row;
                    bool bFound = false;
                    foreach (DataRow tcRow in _structure.TrafoCheck.Select())
                    {
                        TrafoProfilStructure.TrafoCheckRow tc = (TrafoProfilStructure.TrafoCheckRow)tcRow;
                        bFound = headerRow.TrafoCheckId == tc.TrafoCheckId;
                        if (bFound) break;
                    }
                    if (!bFound)
                    {
                        _structure.TrafoCheck.AddTrafoCheckRow(headerRow.TrafoCheckId, Profil, headerRow.TrafoCheckId, "", "", "", "", "recovery");
                    }
                }
                // Same recovery for CT headers.
                foreach (DataRow row in dr_ctt)
                {
                    TrafoProfilStructure.CTHeaderRow headerRow = (TrafoProfilStructure.CTHeaderRow)row;
                    bool bFound = false;
                    foreach (DataRow tcRow in _structure.TrafoCheck.Select())
                    {
                        TrafoProfilStructure.TrafoCheckRow tc = (TrafoProfilStructure.TrafoCheckRow)tcRow;
                        bFound = headerRow.TrafoCheckId == tc.TrafoCheckId;
                        if (bFound) break;
                    }
                    if (!bFound)
                    {
                        _structure.TrafoCheck.AddTrafoCheckRow(headerRow.TrafoCheckId, Profil, headerRow.TrafoCheckId, "", "", "", "", "recovery");
                    }
                }
                // Writes a check file for every check row, recovered ones included, so the next
                // load finds them by the check mask; measurement files stay as they are.
                foreach (DataRow row in _structure.TrafoCheck.Select())
                {
                    TrafoProfilStructure.TrafoCheckRow tc = (TrafoProfilStructure.TrafoCheckRow)row;
                    SaveTrafoCheck(tc, false);
                }
            }
        }

        /// <summary>
        /// GetChanges returns null when no rows were added, changed or deleted since the last
        /// AcceptChanges; a null table counts as unchanged.
        /// </summary>
        public bool TableChanged(DataTable DT)
        {
            if (DT == null) return false;
            if (DT.GetChanges() == null) return false;
            return true;
        }

        // Profil ....................................................................................
        public void AddTaps(TrafoProfilStructure.WindingSystemRow WS, int FirstTap, int LastTap)
        {
            // LastTap is raised to FirstTap, so a reversed range yields a single tap. Labels of
            // taps at or below zero are plain numbers, and positive ones get a '+'. Example: -2..2
            // gives '-2', '-1', '0', '+1', '+2'.
            LastTap= Math.Max(FirstTap, LastTap);
            for (int i = FirstTap; i <= LastTap; i++)
            {
                AddTap(WS, i <= 0 ? i.ToString() : "+" + i.ToString(), 0, 0, 0);
            }
        }

        /// <summary>
        /// Bare vector group linked only to the profile, with no winding systems or relay rows.
        /// </summary>
        public TrafoProfilStructure.VectorGroupsRow AddVectorGroup()
        {
            TrafoProfilStructure.VectorGroupsRow Vector = _structure.VectorGroups.NewVectorGroupsRow();
            Vector.ProfilesRow = Profil;
            _structure.VectorGroups.AddVectorGroupsRow(Vector);
            return Vector;
        }

        /// <summary>
        /// Creates a primary and a secondary winding system, each with taps FirstTap..LastTap, then
        /// the vector group joining them.
        /// </summary>
        public TrafoProfilStructure.VectorGroupsRow AddVectorGroup(string Schaltgruppe1, string Schaltgruppe2,
            ProfilTypes.VectorGroups VectorGroup, string Utest, int FirstTap, int LastTap)
        {
            TrafoProfilStructure.WindingSystemRow WS1 = AddWindingSystem(Schaltgruppe1, WS.Primary, FirstTap, LastTap);
            TrafoProfilStructure.WindingSystemRow WS2 = AddWindingSystem(Schaltgruppe2, DataAdapter.WS.Secondary, FirstTap, LastTap);
            return AddVectorGroup(WS1, WS2, VectorGroup, Utest);
        }

        /// <summary>
        /// FakVRTR comes from the trafo combination of both groups and the profile's standard. The
        /// caption joins the standard's name for the secondary side, both groups and the vector
        /// group.
        /// </summary>
        public TrafoProfilStructure.VectorGroupsRow AddVectorGroup(TrafoProfilStructure.WindingSystemRow WS1, TrafoProfilStructure.WindingSystemRow WS2,
            ProfilTypes.VectorGroups VectorGroup, string Utest)
        {
            ProfilTypes.TrafoCombinations trafoCombi = ProfilTypes.GetTrafoCombination(WS1.Schaltgruppe, WS2.Schaltgruppe, Profil.Standard);
            TrafoProfilStructure.VectorGroupsRow Vector = _structure.VectorGroups.NewVectorGroupsRow();
            string strStandard = clStandard.Get(Profil.Standard).GetNameWs(WS2.WindingSystem);
            Vector.ProfilesRow = Profil;
            Vector.WindingSystemRowByWindingSystem_VectorGroups = WS1;
            Vector.WindingSystemRowByWindingSystem_VectorGroups1 = WS2;
            Vector.FakVRTR = trafoCombi.FakTR2VR;
            Vector.Kennzahl = VectorGroup;
            Vector.TRUtest = Utest;
            // Example: a secondary name 'S', groups 'D' and 'yn' and vector group 11 give the
            // caption 'S Dyn11'.
            Vector.Caption = string.Format("{0} {1}{2}{3}", strStandard, WS1.Schaltgruppe, WS2.Schaltgruppe, VectorGroup);
            // The row is added before its relay rows are built, since those rows link to it and
            // AddVectorGroupRelais reads its winding systems.
            _structure.VectorGroups.AddVectorGroupsRow(Vector);
            AddVectorGroupRelais(Vector);
            return Vector;
        }


        /// <summary>
        /// Winding system with a single tap '0'.
        /// </summary>
        public TrafoProfilStructure.WindingSystemRow AddWindingSystem(string Schaltgruppe, WS ws)
        {
            return AddWindingSystem(Schaltgruppe, ws, 0, 0);
        }

        /// <summary>
        /// The group passes through XLateDtoD before it is stored; Material 234.5 and TRef 25 are
        /// fixed defaults set on every new winding system.
        /// </summary>
        public TrafoProfilStructure.WindingSystemRow AddWindingSystem(string Schaltgruppe, WS ws, int FirstTap, int LastTap)
        {
            TrafoProfilStructure.WindingSystemRow WindingSystem = _structure.WindingSystem.NewWindingSystemRow();
            WindingSystem.Schaltgruppe = TrafoProfilStructure.XLateDtoD(Schaltgruppe);
            WindingSystem.ProfilesRow = Profil;
            WindingSystem.Material = 234.5f;
            WindingSystem.TRef = 25;
            // The WS enum is stored as a 16-bit number; GetWindingSystem(WS) filters on this
            // column.
            WindingSystem.WS = Convert.ToInt16((int)ws);
            _structure.WindingSystem.AddWindingSystemRow(WindingSystem);
            // Taps are added after the winding system row, since each tap links to it.
            AddTaps(WindingSystem, FirstTap, LastTap);
            return WindingSystem;
        }

        /// <summary>
        /// Unassigned winding system (WS.No) with empty group and a single tap '0'.
        /// </summary>
        public TrafoProfilStructure.WindingSystemRow AddWindingSystem()
        {
            return AddWindingSystem(string.Empty, WS.No, 0, 0);
        }

        public TrafoProfilStructure.WSPhaseRow AddWSPhases(TrafoProfilStructure.WindingSystemRow WS, string Phase, string Connect, string Caption)
        {
            return _structure.WSPhase.AddWSPhaseRow(WS, Connect, Caption, Phase);
        }

        /// <summary>
        /// Checks the same five profile tables that CheckInProfil accepts and RejectProfileChanges
        /// reverts; relay configurations are not included.
        /// </summary>
        public bool ChangedProfil()
        {
            if (TableChanged(_structure.Profiles) ||
                TableChanged(_structure.WindingSystem) ||
                TableChanged(_structure.WSPhase) ||
                TableChanged(_structure.SetupTaps) ||
                TableChanged(_structure.VectorGroups))
            {
                return true;
            }
            return false;
        }

        public void CheckInProfil()
        {
            _structure.Profiles.AcceptChanges();
            _structure.WindingSystem.AcceptChanges();
            _structure.WSPhase.AcceptChanges();
            _structure.SetupTaps.AcceptChanges();
            _structure.VectorGroups.AcceptChanges();
        }

        /// <summary>
        /// Deletes the transformer folder with all files, then the profile row; nothing happens
        /// without a profile.
        /// </summary>
        public void DeleteProfile()
        {
            if (Profil != null)
            {
                DeleteProfileDir(TransformerFolder);
                Profil.Delete();
            }
        }

        /// <summary>
        /// Drops the tables below the profile from memory, relay configurations before their vector
        /// groups and winding systems last; the profile row stays.
        /// </summary>
        public void DeloadMainTables()
        {
            _structure.VGRelaisConfs.Clear();
            _structure.SetupTaps.Clear();
            _structure.VectorGroups.Clear();
            _structure.WindingSystem.Clear();
        }

        /// <summary>
        /// Null when no tap has this id.
        /// </summary>
        public TrafoProfilStructure.SetupTapsRow GetTap(int TapId)
        {
            try
            {
                return (TrafoProfilStructure.SetupTapsRow)_structure.SetupTaps.Select(
                    Select(_structure.SetupTaps.SetupTapsIdColumn, TapId))[0];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Finds the winding system for the side, then the tap with that label on it. A missing
        /// winding system or tap yields null.
        /// </summary>
        public TrafoProfilStructure.SetupTapsRow GetTap(WS Side, string Bez)
        {
            try
            {
                TrafoProfilStructure.WindingSystemRow ws = GetWindingSystem(Side);
                string sel = Select(new DataColumn[] { _structure.SetupTaps.WindingSystemIdColumn, _structure.SetupTaps.BezeichnungColumn },
                    new object[] { ws.WindingSystemId, Bez });
                return (TrafoProfilStructure.SetupTapsRow)_structure.SetupTaps.Select(sel)[0];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Taps of one winding system; a null argument gives null.
        /// </summary>
        public TrafoProfilStructure.SetupTapsRow[] GetTaps(TrafoProfilStructure.WindingSystemRow WS)
        {
            try
            {
                string strSelect = Select(_structure.SetupTaps.WindingSystemIdColumn, WS.WindingSystemId);
                return (TrafoProfilStructure.SetupTapsRow[])_structure.SetupTaps.Select(strSelect);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Null when no vector group has this id.
        /// </summary>
        public TrafoProfilStructure.VectorGroupsRow GetVectorGroup(int id)
        {
            try
            {
                return (TrafoProfilStructure.VectorGroupsRow)_structure.VectorGroups.Select(
                    Select(_structure.VectorGroups.VectorGroupIdColumn, id))[0];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// First vector group whose secondary winding system is the given one, or null.
        /// </summary>
        public TrafoProfilStructure.VectorGroupsRow GetVectorGroup(TrafoProfilStructure.WindingSystemRow SecWinding)
        {
            try
            {
                string strSelect = Select(_structure.VectorGroups.WindingSystemId2Column, SecWinding.WindingSystemId);
                return (TrafoProfilStructure.VectorGroupsRow)_structure.VectorGroups.Select(strSelect)[0];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Relay configuration rows of one vector group, one per limb as AddVectorGroupRelais
        /// creates them.
        /// </summary>
        public TrafoProfilStructure.VGRelaisConfsRow[] GetVectorGroupRelais(TrafoProfilStructure.VectorGroupsRow Vector)
        {
            string strSelect = Select(_structure.VGRelaisConfs.VectorGroupIdColumn, Vector.VectorGroupId);
            return (TrafoProfilStructure.VGRelaisConfsRow[])_structure.VGRelaisConfs.Select(strSelect);
        }

        /// <summary>
        /// Throws when no winding system has this id.
        /// </summary>
        public TrafoProfilStructure.WindingSystemRow GetWindingSystem(int Id)
        {
            string strSelect = Select(_structure.WindingSystem.WindingSystemIdColumn, Id);
            return (TrafoProfilStructure.WindingSystemRow)_structure.WindingSystem.Select(strSelect)[0];
        }

        public TrafoProfilStructure.WindingSystemRow GetWindingSystem(WS ws)
        {
            try
            {
                // The enum's number is compared with the stored WS column; no match gives null.
                string strSelect = Select(_structure.WindingSystem.WSColumn, (int)ws);
                return (TrafoProfilStructure.WindingSystemRow)_structure.WindingSystem.Select(strSelect)[0];
            }
            catch
            {
                return null;
            }
        }

        public void LoadProfil()
        {
            LoadProfil(ProfileFilePath);
        }

        /// <summary>
        /// After loading, vector groups with a missing FakVRTR or caption get them filled in.
        /// </summary>
        public void LoadProfil(string file)
        {
            XMLParser.LoadXML(file, ProfilTables, _structure);
            ValidateVectorGroup();
        }

        /// <summary>
        /// Loads only the profile row. When its Caption2 is empty, the child tables are loaded so
        /// UpdateProfilCaption can set Caption2, then unloaded again, leaving only the profile row
        /// in memory.
        /// </summary>
        public void LoadProfil_Prof()
        {
            XMLParser.LoadXML(this.ProfileFilePath, this.ProfilTablesMainTable1, _structure);
            if (Profil != null)
            {
                if (string.IsNullOrEmpty(Profil.Caption2))
                {
                    LoadProfil_WSGVST();
                    DeloadMainTables();
                }
            }
        }

        /// <summary>
        /// Loads the tables below the profile, copies Caption into Caption2 unless it is 'CT', and
        /// fills missing vector group values.
        /// </summary>
        public void LoadProfil_WSGVST()
        {
            XMLParser.LoadXML(this.ProfileFilePath, this.ProfilTablesMainTable2, _structure);
            UpdateProfilCaption();
            ValidateVectorGroup();
        }

        /// <summary>
        /// Reverts the five profile tables to their state at the last AcceptChanges.
        /// </summary>
        public void RejectProfileChanges()
        {
            _structure.Profiles.RejectChanges();
            _structure.WindingSystem.RejectChanges();
            _structure.WSPhase.RejectChanges();
            _structure.SetupTaps.RejectChanges();
            _structure.VectorGroups.RejectChanges();
        }

        /// <summary>
        /// Refreshes Caption2 before the profile tables are written to Profil.xml with the profile
        /// row as root.
        /// </summary>
        public void SaveProfil()
        {
            UpdateProfilCaption();
            XMLParser.WriteXML(ProfileFilePath, ProfilTables, Profil);
        }

        public void UpdateProfilCaption()
        {
            // A Caption2 of 'CT' is kept as it is; any other value is replaced by Caption.
            if (Profil.Caption2 == "CT") return;
            Profil.Caption2 = string.Empty;

            Profil.Caption2 = Profil.Caption;
        }

        /// <summary>
        /// Rebuilds the relay configurations of a vector group: the old rows are deleted, then one
        /// new row per limb is added.
        /// </summary>
        public void UpdateVectorGroupRelais(TrafoProfilStructure.VectorGroupsRow Vector)
        {
            foreach (TrafoProfilStructure.VGRelaisConfsRow relais in GetVectorGroupRelais(Vector))
            {
                relais.Delete();
            }
            AddVectorGroupRelais(Vector);
        }

        /// <summary>
        /// Works on the vector groups of the given profile row rather than on this instance.
        /// FakVRTR is filled from the winding combination and standard when it is null or 0, and
        /// the caption is filled when it is null or empty.
        /// </summary>
        public static void ValidateVectorGroup(TrafoProfilStructure.ProfilesRow profile)
        {
            foreach (TrafoProfilStructure.VectorGroupsRow vr in profile.GetVectorGroupsRows())
            {
                if (vr.IsFakVRTRNull() || vr.FakVRTR == 0)
                {
                    vr.FakVRTR = ProfilTypes.GetTrafoCombination(vr.WindingCombi, vr.ProfilesRow.Standard).FakTR2VR;
                }
                if (vr.IsCaptionNull() || vr.Caption == "")
                {
                    vr.Caption = string.Format("{0} {1}{2}{3}",
                        clStandard.Get(profile.Standard).GetNameWs(vr.WindingSystemRowByWindingSystem_VectorGroups1.WindingSystem),
                        vr.WindingSystemRowByWindingSystem_VectorGroups.Schaltgruppe,
                        vr.WindingSystemRowByWindingSystem_VectorGroups1.Schaltgruppe,
                        vr.VectorGroup);
                }
            }
        }

        /// <summary>
        /// New taps get nominal voltage, current and resistance of 0.
        /// </summary>
        private void AddTap(TrafoProfilStructure.WindingSystemRow WS, string Bezeichnung, float Unom, float Inom, float Rnom)
        {
            _structure.SetupTaps.AddSetupTapsRow(WS, Bezeichnung, Unom, Inom, Rnom);
        }

        /// <summary>
        /// Adds one relay configuration per limb of the winding combination. A vector group of '?'
        /// gets 'unknown' for each limb.
        /// </summary>
        private void AddVectorGroupRelais(TrafoProfilStructure.VectorGroupsRow Vector)
        {
            ProfilTypes.TrafoCombinations trafoCombi = ProfilTypes.GetTrafoCombination(Vector.WSPrimary.Schaltgruppe, Vector.WSSecondary.Schaltgruppe, Vector.ProfilesRow.Standard);
            Standards Standard = Vector.ProfilesRow.Standard;
            if (Vector.VectorGroup == "?")
            {
                for (int i = 0; i < trafoCombi.WindingCombi.Limbs; i++)
                {
                    _structure.VGRelaisConfs.AddVGRelaisConfsRow(Vector, ProfilTypes.Phases[i], "unknown");
                }
                return;
            }
            // Otherwise the relay combination is derived from the trafo combination and the vector
            // group, and each limb's entry from its phase, the standard and both sides' WS values.
            RelaisCombination relcomb = ProfilTypes.GetRelaisCombination(trafoCombi, ProfilTypes.VectorGroups.Get(Vector.VectorGroup));
            for (int i = 0; i < trafoCombi.WindingCombi.Limbs; i++)
            {
                _structure.VGRelaisConfs.AddVGRelaisConfsRow(Vector, ProfilTypes.Phases[i],
                    ProfilTypes.GetRelaisConfig(ProfilTypes.Phases[i], relcomb, Standard, (WS)Vector.WindingSystemRowByWindingSystem_VectorGroups.WS,
                        (WS)Vector.WindingSystemRowByWindingSystem_VectorGroups1.WS));
            }
        }

        private void DeleteProfileDir(string strDirectory)
        {
            ClearDirectory(strDirectory);
        }

        /// <summary>
        /// Same filling as the static overload, applied to this instance's vector groups; the
        /// caption uses this profile's standard.
        /// </summary>
        private void ValidateVectorGroup()
        {
            foreach (TrafoProfilStructure.VectorGroupsRow vr in VectorGroups)
            {
                if (vr.IsFakVRTRNull() || vr.FakVRTR == 0)
                {
                    vr.FakVRTR = ProfilTypes.GetTrafoCombination(vr.WindingCombi, vr.ProfilesRow.Standard).FakTR2VR;
                }
                if (vr.IsCaptionNull() || vr.Caption == "")
                {
                    vr.Caption = string.Format("{0} {1}{2}{3}",
                        clStandard.Get(Profil.Standard).GetNameWs(vr.WindingSystemRowByWindingSystem_VectorGroups1.WindingSystem),
                        vr.WindingSystemRowByWindingSystem_VectorGroups.Schaltgruppe,
                        vr.WindingSystemRowByWindingSystem_VectorGroups1.Schaltgruppe,
                        vr.VectorGroup);
                }
            }
        }

        /// <summary>
        /// Calls the TraceDataLoad subscribers, if there are any.
        /// </summary>
        private void OnTraceDataLoad(string strTrace)
        {
            if (_traceDataLoad != null)
            {
                _traceDataLoad(strTrace);
            }
        }

    }
}
