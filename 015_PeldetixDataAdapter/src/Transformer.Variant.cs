/*
 * Keeps one transformer's test data in a typed DataSet (_structure) and mirrors it to XML files in
 * the transformer's folder: a profile file, one 'TC_…H.xml' file per check and one 'TC_…_…M.xml'
 * file per measurement header. Constructors set the folder and then load or create the profile.
 * LoadTrafoChecks reads the check files, CheckTrafoChecks renames or recovers stray measurement
 * files, and measurements are then loaded per check. Add… methods create header and result rows,
 * Save… methods write them back, and Delete… methods remove rows together with their files. Row
 * lookups use DataTable filter strings built by the static Select helpers.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Collections;
using System.Windows.Forms;
using Peldetix.DataAdapter.Format;
using System.Collections.Generic;

namespace Peldetix.DataAdapter
{
  public partial class Transformer : TransformerBase
  {
    #region =====[ Event delegates ]==============================================

    public delegate void MeasurementEventHandler(DataRow MeasurementHeader);
    /// <summary>
    /// Raised by DeleteMeasurement once the header row has been deleted and the removal of its file
    /// attempted; the deleted row is passed to subscribers.
    /// </summary>
    public event MeasurementEventHandler MeasurementRemoved;
    #endregion

    #region =====[ Definitions ]=================================================
    /// <summary>
    /// Table-name sets handed to XMLParser. LoadMeasurement picks one of them per eLoadTrafoChecks
    /// value, and SaveMeasurement always writes ResultTables.
    /// </summary>
    public static readonly string[] ResultTablesWR = { "WRHeader", "WRResults" };
    public static readonly string[] ResultTablesTR = { "TRHeader", "TRResults" };
    /// <summary>
    /// All eight measurement tables: the four header tables and their result tables.
    /// </summary>
    public static readonly string[] ResultTables = { "WRHeader", "TRHeader", "WRResults", "TRResults", "CAPOHeader", "CAPOResult", "CTHeader", "CTResults" };
    public static readonly string[] ResultTablesCAPO = { "CAPOHeader", "CAPOResult" };
    public static readonly string[] ResultTablesCT = { "CTHeader", "CTResults" };
    /// <summary>
    /// The four header tables only, used for HeaderOnly loads and by CheckTrafoChecks when it scans
    /// stray files.
    /// </summary>
    public static readonly string[] ResultHeaderTables = { "WRHeader", "TRHeader", "CAPOHeader", "CTHeader" };
    /// <summary>
    /// The only table read from and written to a check's H.xml file.
    /// </summary>
    public static readonly string[] TrafoCheckTables = { "TrafoCheck" };

    /// <summary>
    /// Holds every row of this transformer: profile, winding systems, taps, vector groups, relay
    /// configurations, checks and measurements. Every method here reads or writes this one
    /// instance, and CloneTransformer fills it by Merge from another transformer.
    /// </summary>
    public TrafoProfilStructure _structure = new TrafoProfilStructure();
    /// <summary>
    /// Tables stored in the profile file. MainTable1 holds just the profile row and MainTable2 the
    /// tables below it, so the profile can be loaded in two steps.
    /// </summary>
    public string[] ProfilTables = { "Profiles", "WindingSystem", "SetupTaps", "VectorGroups", "VGRelaisConfs" };
    public string[] ProfilTablesMainTable1 = { "Profiles" };
    public string[] ProfilTablesMainTable2 = { "WindingSystem", "SetupTaps", "VectorGroups", "VGRelaisConfs" };

    /// <summary>
    /// Chooses the table set that LoadMeasurement reads: all eight result tables, one device's
    /// header and results, or only the four header tables.
    /// </summary>
    public enum eLoadTrafoChecks { AllResult, TRResult, WRResult, CapoResult, CTResult, HeaderOnly };
    #endregion

    #region =====[ Constructors ]================================================
    /// <summary>
    /// Opens an existing transformer folder with the full profile; same as the four-argument form
    /// with bProfilOnly false.
    /// </summary>
    public Transformer(String TransformerFolder, bool bLoadTrafoChecks, bool bLoadMeasurements)
      : this(TransformerFolder, bLoadTrafoChecks, bLoadMeasurements, false)
    {
    }

    /// <summary>
    /// Opens an existing transformer folder. The folder is set first because the profile and check
    /// loaders read files under it. The profile is loaded before the checks because
    /// CheckTrafoChecks links recovered check rows to Profil.
    /// </summary>
    public Transformer(String TransformerFolder, bool bLoadTrafoChecks, bool bLoadMeasurements, bool bProfilOnly)
    {
      // With bProfilOnly only the profile row stays loaded; otherwise all five profile tables are
      // read.
      TransformerFolderSET = TransformerFolder;
      if (bProfilOnly)
        LoadProfil_Prof();
      else
        LoadProfil();

      if (bLoadTrafoChecks)
        LoadTrafoChecks(bLoadMeasurements);
    }

    /// <summary>
    /// The second attribute argument makes any call a compile error; the body only forwards to the
    /// three-argument form with folder creation.
    /// </summary>
    [Obsolete("Ersetzen mit Transformer(folder,prozessor, true)", true)]
    public Transformer(String DataBaseFolder, String Processor)
      : this(DataBaseFolder, Processor, true)
    {
    }

    /// <summary>
    /// Erzeugt einen neuen Transformator ohne irgendwelche Daten aus einer Datenbasis
    /// geladen zu haben !!
    /// </summary>
    /// <param name="DataBaseFolder">Verzeichnis in dem dieser Trafo angelegt werden wird.</param>
    /// <param name="Processor">Benutzernamen der im Ex-Gui angemeldet ist</param>
    /// <param name="CreateFolder"></param>
    public Transformer(String DataBaseFolder, String Processor, bool CreateFolder)
    {
      // The structure is cleared and a single new profile row is added, so Profil (the first row)
      // is this row. Guid, creator and owner are set before the folder name is built, because the
      // name starts with the Guid in hex.
      _structure.Clear();
      var Profil = _structure.Profiles.NewProfilesRow();
      _structure.Profiles.AddProfilesRow(Profil);
      Profil.Guid = Misc.GuidHandler.NewGuid();
      Profil.Creator = Processor;
      Profil.Owner = Processor;
      // TransformerFolderSET is computed once from the profile as it stands now. Callers that
      // later change Name or the caption must set it again, as the full constructor below does.
      TransformerFolderSET = Path.Combine(DataBaseFolder, GetTransformerDirectoryName(Profil));

      if (CreateFolder)
        CreateTransformerFolder();
    }


    /// <summary>
    /// Erzeugt einen neuen Transformator ohne irgendwelche Doppel-Daten aus einer Datenbasis
    /// geladen zu haben !!
    /// </summary>
    /// <param name="DataBaseFolder">Verzeichnis in dem dieser Trafo angelegt werden wird.</param>
    /// <param name="Processor">Benutzernamen der im Ex-Gui angemeldet ist</param>
    /// <param name="Name">Dateiname</param>
    /// <param name="Standard"></param>
    /// <param name="SN">Seriennummer</param>
    /// <param name="Location">Location</param>
    /// <param name="Schaltgruppe1">Schaltgruppe primär</param>
    /// <param name="Schaltgruppe2">Schaltgruppe sekundär</param>
    /// <param name="VectorGroup">Kennzahl z.B. autoreg</param>
    /// <param name="FirstTap">erste Stufe</param>
    /// <param name="LastTap">letzte Stufe</param>
    public Transformer(String DataBaseFolder, String Processor, String Name,
                       Standards Standard, String SN, String Location,
                       String Schaltgruppe1, String Schaltgruppe2,
                       ProfilTypes.VectorGroups VectorGroup, Int32 FirstTap, Int32 LastTap)
      : this(DataBaseFolder, Processor, false)
    {
      // Profil returns the row added by the chained constructor. It is filled in place and
      // receives a second new Guid, so the Guid drawn in the chained call is replaced.
      TrafoProfilStructure.ProfilesRow Prof = Profil;
      Prof.Standard = Standard;
      Prof.Name = Name;
      Prof.Guid = Misc.GuidHandler.NewGuid();
      Prof.Creator = Processor;
      Prof.Owner = Processor;
      // Adds a primary and a secondary winding system, each with taps FirstTap..LastTap, and a
      // vector group that links them with test voltage "1".
      AddVectorGroup(Schaltgruppe1, Schaltgruppe2, VectorGroup, "1", FirstTap, LastTap);
      // The folder is named and created once name and Guid are set, so the profile file can be
      // written straight away.
      TransformerFolderSET = Path.Combine(DataBaseFolder, GetTransformerDirectoryName(Prof));
      CreateTransformerFolder();
      SaveProfil();
    }

    /// <summary>
    /// Copies another transformer's profile tables into a new folder under DataBaseFolder, and also
    /// its checks and measurements when CloneMeasurements is set; see CloneTransformer.
    /// </summary>
    public Transformer(String DataBaseFolder, Transformer Transformer, bool CloneMeasurements)
    {
      CloneTransformer(DataBaseFolder, Transformer, CloneMeasurements);
    }

    /// <summary>
    /// Builds a transformer from a profile row of another structure. LoadDataRow copies the row's
    /// values into this structure's Profiles table with OverwriteChanges, so the row starts
    /// unchanged and the source row is not shared. No child tables are copied.
    /// </summary>
    public Transformer(String DataBaseFolder, TrafoProfilStructure.ProfilesRow Profil, bool CreateFolder)
    {
      _structure.Clear();
      _structure.Profiles.LoadDataRow(Profil.ItemArray, LoadOption.OverwriteChanges);
      TransformerFolderSET = Path.Combine(DataBaseFolder, GetTransformerDirectoryName(Profil));

      if (CreateFolder)
        CreateTransformerFolder();
    }

    /// <summary>
    /// Erstellt einen leeren Trafo der nur als Callback für statische Funktion und nicht zur Verwendung geeigenet ist.
    /// </summary>
    protected Transformer() { }
    #endregion

    #region --------------------------------------------------------------------
    /// <summary>
    /// Check rows as returned by Select() with no arguments, which leaves out rows marked deleted.
    /// </summary>
    public TrafoProfilStructure.TrafoCheckRow[] TrafoChecks { get { return (TrafoProfilStructure.TrafoCheckRow[])_structure.TrafoCheck.Select(); } }
    #endregion

    #region =====[ Public Functions ] ============================================
    /// <summary>
    /// Returns the percentage by which Ratio_Meas differs from NomVoltRatio: 100 / nominal *
    /// measured - 100. Example: nominal 10 and measured 10.05 give 0.5, measured 9.9 gives -1. A
    /// NaN nominal, or a result that is infinite or NaN (nominal 0, for instance), is reported as
    /// NaN.
    /// </summary>
    public static float CalcDev(float NomVoltRatio, float Ratio_Meas)
    {
      try
      {
        if (float.IsNaN(NomVoltRatio))
          return float.NaN;

        float tmp = 100 / NomVoltRatio * Ratio_Meas - 100;
        if (float.IsInfinity(tmp) || float.IsNaN(tmp))
          return float.NaN;
        return tmp;
      }
      catch { }
      return float.NaN;
    }

    /// <summary>
    /// The limit is inclusive, so a deviation of exactly ±MaxRatioDev passes. A NaN deviation fails
    /// because every comparison with NaN is false.
    /// </summary>
    public static bool CalcPassed(float RatioDev, float MaxRatioDev)
    {
      return Math.Abs(RatioDev) <= MaxRatioDev;
    }

    /// <summary>
    /// Builds a measurement file name from the owning check's id (to the minute) and the header's
    /// own timestamp (to the second): 'TC_yyMMdd-HHmm_yyMMdd-HHmmssM.xml' with the digits filled
    /// in. The shared 'TC_yyMMdd-HHmm' prefix ties measurement files to their check when files are
    /// listed by mask.
    /// </summary>
    public static String GetMeasurementFileName(DateTime TrafoCheckId, DateTime MeasureDate)
    {
      return GetTrafoCheckFileNameBegin(TrafoCheckId) + "_" + MeasureDate.ToString("yyMMdd-HHmmss", System.Globalization.CultureInfo.InvariantCulture) + "M.xml";
    }

    /// <summary>
    /// Returns the nominal test voltage of the first row that has a non-zero measured ratio and a
    /// non-empty UTestNom. Placeholder rows still at ratio 0 are skipped. Empty input, or no such
    /// row, gives an empty string.
    /// </summary>
    public static String GetResultTRUNomVG(TrafoProfilStructure.TRResultsRow[] rows)
    {
      foreach (TrafoProfilStructure.TRResultsRow tmp in rows)
      {
        if (tmp.RatioMeasValue != 0 && !String.IsNullOrEmpty(tmp.UTestNom))
          return tmp.UTestNom;
      }
      return "";
    }

    /// <summary>
    /// Check file name: the same prefix as the check's measurement files, ending in 'H.xml' instead
    /// of '_…M.xml'.
    /// </summary>
    public static String GetTrafoCheckFileName(DateTime TrafoCheckDate)
    {
      return GetTrafoCheckFileNameBegin(TrafoCheckDate) + "H.xml";
    }

    public static String GetTrafoCheckFileNameBegin(DateTime TrafoCheckDate)
    {
      // Invariant culture keeps the digit format independent of the machine's locale, so names
      // written on one machine match masks built on another.
      return "TC_" + TrafoCheckDate.ToString("yyMMdd-HHmm", System.Globalization.CultureInfo.InvariantCulture);
    }
    #endregion

    #region --------------------------------------------------------------------
    /// <summary>
    /// Deletes the folder's contents and then the folder itself.
    /// </summary>
    public static bool ClearDirectory(String path)
    {
      return ClearDirectory(path, true);
    }

    /// <summary>
    /// Deletes all files, then empties each subdirectory recursively (passing false so the
    /// recursion keeps that subdirectory), resets the subdirectory's attributes and deletes it
    /// here. A missing path counts as success. Any exception, such as a read-only or locked file,
    /// ends the walk and returns false, possibly after part of the tree is already gone.
    /// </summary>
    public static bool ClearDirectory(String path, bool ClearDir)
    {
      try
      {
        if (!Directory.Exists(path))
          return true;

        foreach (String file in Directory.GetFiles(path))
          File.Delete(file);
        foreach (String dir in Directory.GetDirectories(path))
        {
          if (!ClearDirectory(dir, false))
            return false;
          DirectoryInfo d = new DirectoryInfo(dir);
          d.Attributes = FileAttributes.Normal;
          Directory.Delete(dir);
        }
        if (ClearDir && Directory.Exists(path))
          Directory.Delete(path);
        return true;
      }
      catch { }
      return false;
    }

    /// <summary>
    /// Lists the subdirectories of path whose names start with the eight-digit hex Guid and '_',
    /// which covers every folder of that profile whatever its caption and name. A missing path or
    /// another error gives an empty array.
    /// </summary>
    public static String[] GetProfilDirectory(String path, Int32 Guid)
    {
      try
      {
        String Directory = GetTransformerDirectoryBaseName(Guid) + "*";
        return System.IO.Directory.GetDirectories(path, Directory);
      }
      catch { }
      return new string[0];
    }
    #endregion

    #region --------------------------------------------------------------------
    public static String GetTransformerDirectoryBaseName(Int32 Guid)
    {
      // 'X8' writes the int as eight upper-case hex digits with leading zeros; negative values
      // appear in two's complement. Example: 255 gives '000000FF_' and -1 gives 'FFFFFFFF_'.
      return String.Format("{0:X8}_", Guid);
    }

    /// <summary>
    /// Folder name: hex Guid prefix, filtered caption, '_', filtered name. Example: Guid 0x1A2B,
    /// CaptionASCII 'Main Tank' and Name 'T-1' give '00001A2B_MainTank_T1'.
    /// </summary>
    public static String GetTransformerDirectoryName(TrafoProfilStructure.ProfilesRow profil)
    {
      StringBuilder sb = new StringBuilder();
      sb.Append(GetTransformerDirectoryBaseName(profil.Guid));
      AddString(sb, profil.CaptionASCII);
      sb.Append("_");
      AddString(sb, profil.Name);
      return sb.ToString();
    }

    /// <summary>
    /// Same prefix followed only by the filtered name, e.g. '00001A2B_T1' for the values in the
    /// example above.
    /// </summary>
    public static String GetTransformerDirectoryName(TrafoProfilStructure.ProfilesRow profil, bool WithOutCaption)
    {
      StringBuilder sb = new StringBuilder();
      sb.Append(GetTransformerDirectoryBaseName(profil.Guid));
      AddString(sb, profil.Name);
      return sb.ToString();
    }

    /// <summary>
    /// Reads at most the first 20 characters of s and appends only letters and digits, so the part
    /// added is at most 20 characters long and holds no spaces, separators or punctuation. s must
    /// not be null.
    /// </summary>
    private static void AddString(StringBuilder sb, String s)
    {
      int iLen = Math.Min(20, s.Length);
      for (int i = 0; i < iLen; i++)
        if (Char.IsLetterOrDigit(s[i]))
          sb.Append(s[i]);
    }
    #endregion

    #region --------------------------------------------------------------------
    /// <summary>
    /// Builds a DataTable filter of the form "Column = 'value'". The value is always quoted;
    /// DataTable expressions convert the literal to the column's type, so int and char columns
    /// match as well.
    /// </summary>
    public static String Select(DataColumn Column, Object Value)
    {
      return String.Format("{0} = '{1}'", Column.ColumnName, FormatObject(Value));
    }

    public static String Select(DataColumn[] Column, Object[] Value)
    {
      return Select(Column, Value, false);
    }

    /// <summary>
    /// Joins one "name = 'value'" term per column with ' and ', or with ' or ' when UseOr is set.
    /// Columns and values are paired by index, so Value needs at least as many entries as Column.
    /// Example: HeaderId and VectorGroupId with values t and 3 give "HeaderId = '&lt;t&gt;' and
    /// VectorGroupId = '3'". Empty arrays give an empty string.
    /// </summary>
    public static String Select(DataColumn[] Column, Object[] Value, bool UseOr)
    {
      String Result = String.Empty;
      String Relation = UseOr ? " or " : " and ";
      for (int n = 0; n < Column.Length; n++)
      {
        Result += String.Format("{0} = '{1}'", Column[n].ColumnName, FormatObject(Value[n]));
        if (n != Column.Length - 1)
          Result += Relation;
      }
      return Result.Trim();
    }

    /// <summary>
    /// A DateTime is written with seven fractional digits in invariant culture, so the filter
    /// matches the stored value to the tick. Other values use ToString with single quotes doubled,
    /// which is the escape DataTable expressions expect inside quoted literals. A null obj throws.
    /// </summary>
    private static String FormatObject(Object obj)
    {
      if (obj.GetType() == typeof(DateTime))
        return ((DateTime)obj).ToString("yyyy-MM-ddTHH:mm:ss.fffffff", System.Globalization.CultureInfo.InvariantCulture);
      return obj.ToString().Replace("'", "''");
    }
    #endregion

    #region =====[ public functions ] ============================================
    /// <summary>
    /// Takes the eight characters after the last path separator of TransformerFolder (the hex Guid
    /// of its name) and counts directories in the parent folder whose full path contains them; the
    /// folder itself counts when it exists. TransformerFolder must contain a separator and a last
    /// segment of at least eight characters, or Substring throws.
    /// </summary>
    [Obsolete("use GetExistingTransformerFolder")]
    public Int32 CheckTransformerFolderExists()
    {
      String dir = TransformerFolder.Substring(TransformerFolder.LastIndexOf(Path.DirectorySeparatorChar));
      String basedir = TransformerFolder.Substring(0, TransformerFolder.LastIndexOf(Path.DirectorySeparatorChar));
      String Searchstr = dir.Substring(1, 8);
      Int32 count = 0;

      foreach (String s in System.IO.Directory.GetDirectories(basedir))
        if (s.IndexOf(Searchstr) >= 0)
          count++;
      return count;
    }

    /// <summary>
    /// Removes the transformer folder with everything in it and empties every table of the
    /// structure. TransformerFolder keeps its value, so CreateTransformerFolder can make the folder
    /// again.
    /// </summary>
    public void ClearAll()
    {
      ClearDirectory(TransformerFolder + "\\");
      _structure.Clear();
    }

    /// <summary>
    /// Does nothing when the folder already exists; a failed creation is ignored without notice.
    /// </summary>
    public void CreateTransformerFolder()
    {
      if (!Directory.Exists(TransformerFolder))
      {
        try
        {
          Directory.CreateDirectory(TransformerFolder);
        }
        catch { }
      }
    }

    /// <summary>
    /// Two transformers are equal when their profile Guids match, compared through GetHashCode. A
    /// null or non-Transformer argument, or a missing profile on either side, throws inside the try
    /// and yields false.
    /// </summary>
    public override Boolean Equals(Object obj)
    {
      try
      {
        if (((Transformer)obj).GetHashCode() == GetHashCode())
          return true;
      }
      catch
      {
      }
      return false;
    }

    /// <summary>
    /// Same match as CheckTransformerFolderExists, but the matching paths are returned. The test is
    /// a substring search on the full path, so any directory in the parent whose path contains
    /// those eight characters is listed.
    /// </summary>
    public IList<String> GetExistingTransformerFolder()
    {
      IList<String> folders = new List<string>();
      String dir = TransformerFolder.Substring(TransformerFolder.LastIndexOf(Path.DirectorySeparatorChar));
      String basedir = TransformerFolder.Substring(0, TransformerFolder.LastIndexOf(Path.DirectorySeparatorChar));
      String Searchstr = dir.Substring(1, 8);

      foreach (String s in System.IO.Directory.GetDirectories(basedir))
        if (s.IndexOf(Searchstr) >= 0)
          folders.Add(s);
      return folders;
    }

    /// <summary>
    /// Returns the profile Guid; throws NullReferenceException when no profile row is loaded.
    /// </summary>
    public override int GetHashCode()
    {
      return Profil.Guid;
    }

    /// <summary>
    /// Wipes the folder and all tables, then starts a new profile row with a new Guid and Processor
    /// as creator and owner, and recreates the folder at the unchanged TransformerFolder path.
    /// </summary>
    public void InitializeAll(String Processor)
    {
      ClearAll();
      TrafoProfilStructure.ProfilesRow Profil = _structure.Profiles.NewProfilesRow();
      _structure.Profiles.AddProfilesRow(Profil);
      Profil.Guid = Misc.GuidHandler.NewGuid();
      Profil.Creator = Processor;
      Profil.Owner = Processor;
      CreateTransformerFolder();
    }

    public override bool isTemplate()
    {
      // A template is a transformer whose AddInfoTrafoSN starts with STR_TEMPLATE, compared
      // without regard to case.
      return Profil != null && Profil.AddInfoTrafoSN.StartsWith(STR_TEMPLATE, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Writes the profile, then every current check together with those of its measurements that
    /// have result rows.
    /// </summary>
    public void SaveAll()
    {
      if (!Directory.Exists(TransformerFolder))
        Directory.CreateDirectory(TransformerFolder);
      SaveProfil();
      foreach (TrafoProfilStructure.TrafoCheckRow tmp in _structure.TrafoCheck.Select())
        SaveTrafoCheck(tmp, true);
    }

    /// <summary>
    /// GetChanges returns null when the table has no added, modified or deleted rows since the last
    /// AcceptChanges, so true means unsaved edits exist. A null table counts as unchanged.
    /// </summary>
    public Boolean TableChanged(DataTable DT)
    {
      if (DT == null)
        return false;
      if (DT.GetChanges() == null)
        return false;
      return true;
    }
    #endregion

    #region =====[ protected function ] ==========================================
    protected void CloneTransformer(String DataBaseFolder, Transformer Transformer, bool CloneMeasurements)
    {
      // When source and target are the same object, the data stays and only the measurement tables
      // are dropped if CloneMeasurements is false; the folder is left as it is.
      if (this == Transformer)
      {
        if (!CloneMeasurements)
          ClearMeasurements(ref _structure);
        return;
      }
      // Otherwise the structure is emptied and the profile tables are merged in, parents before
      // children; the check and measurement tables follow in the same order only when requested.
      _structure.Clear();
      _structure.Profiles.Merge(Transformer._structure.Profiles);
      _structure.WindingSystem.Merge(Transformer._structure.WindingSystem);
      _structure.SetupTaps.Merge(Transformer._structure.SetupTaps);
      _structure.VectorGroups.Merge(Transformer._structure.VectorGroups);
      _structure.VGRelaisConfs.Merge(Transformer._structure.VGRelaisConfs);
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
      // The copy keeps the source's Guid, caption and name, so its folder under DataBaseFolder
      // gets the same name as the source folder.
      TransformerFolderSET = Path.Combine(DataBaseFolder, GetTransformerDirectoryName(Profil));
      CreateTransformerFolder();
    }

    /// <summary>
    /// Turns a cloned structure into a new transformer: new Guid, creator and owner set to
    /// Processor, all checks and measurements removed and AddInfoTrafoSN cleared. TransformerFolder
    /// keeps its earlier value.
    /// </summary>
    protected void InitializeClone(String Processor)
    {
      Profil.Guid = Misc.GuidHandler.NewGuid();
      Profil.Creator = Processor;
      Profil.Owner = Processor;
      ClearMeasurements(ref _structure);
      Profil.AddInfoTrafoSN = String.Empty;
      CreateTransformerFolder();
    }

    protected void OnMeasurementRemoving(DataRow MeasurementHeader)
    {
      // Calls the MeasurementRemoved subscribers, if there are any.
      if (MeasurementRemoved != null)
        MeasurementRemoved(MeasurementHeader);
    }
    #endregion

    #region --------------------------------------------------------------------
    public event DataTraceDelegate TraceDataLoad;
    /// <summary>
    /// Passes a trace text to TraceDataLoad subscribers, if there are any.
    /// </summary>
    private void OnTraceDataLoad(String strTrace)
    {
      if (TraceDataLoad != null)
        TraceDataLoad(strTrace);
    }
    public delegate void DataTraceDelegate(String strTrace);
    #endregion

    #region =====[ measurement functions ] =======================================
    /// <summary>
    /// One DateTime.Now value serves as both the header id and its date, so the file name built
    /// from the id matches the stored date. The last three text fields start empty.
    /// </summary>
    public virtual TrafoProfilStructure.CAPOHeaderRow AddCapoHeader(TrafoProfilStructure.TrafoCheckRow TrafoCheck, String DeviceSerial, String DeviceName, String Cn, String Remark)
    {
      DateTime now = DateTime.Now;
      return _structure.CAPOHeader.AddCAPOHeaderRow(now, TrafoCheck, DeviceSerial, DeviceName, Cn, Remark, now, "", "", "");
    }

    /// <summary>
    /// Header id and date share one timestamp. The generated row adder takes Umax, Imax and
    /// MeasMode before the device data, which differs from this method's parameter order.
    /// </summary>
    public virtual TrafoProfilStructure.CTHeaderRow AddCTHeader(TrafoProfilStructure.TrafoCheckRow TrafoCheck, String DeviceSerial, String DeviceName, String MeasMode, String Umax, String Imax, bool AlwaysGotoLimit)
    {
      DateTime now = DateTime.Now;
      return _structure.CTHeader.AddCTHeaderRow(now, TrafoCheck, Umax, Imax, MeasMode, DeviceSerial, DeviceName, AlwaysGotoLimit, now);
    }

    /// <summary>
    /// Creates the TR header, then a placeholder result row for each vector group, each primary
    /// tap, each secondary tap and each limb of the winding combination, taking phases from
    /// ProfilTypes.Phases in order. Example: 5 primary taps, 1 secondary tap and 3 limbs give 15
    /// rows per vector group.
    /// </summary>
    public virtual TrafoProfilStructure.TRHeaderRow AddMeasurementTR(TrafoProfilStructure.TrafoCheckRow TrafoCheck, String DeviceSerial, String DeviceName, String TestVoltage, String Remarks)
    {
      TrafoProfilStructure.TRHeaderRow Header = _structure.TRHeader.NewTRHeaderRow();
      Header.HeaderId = DateTime.Now;
      Header.TrafoCheckRow = TrafoCheck;
      Header.Date = DateTime.Now;
      Header.DeviceName = DeviceName;
      Header.DeviceSerial = DeviceSerial;
      Header.Testvoltage = TestVoltage;
      Header.Remarks = Remarks;
      // The header is added before the loop because each result row links to it.
      _structure.TRHeader.AddTRHeaderRow(Header);

      foreach (TrafoProfilStructure.VectorGroupsRow Vector in VectorGroups)
      {
        ProfilTypes.strWindingCombi WindingCombi = ProfilTypes.GetWindingCombination(Vector.WindingSystemRowByWindingSystem_VectorGroups.Schaltgruppe,
                                                                                     Vector.WindingSystemRowByWindingSystem_VectorGroups1.Schaltgruppe);
        foreach (TrafoProfilStructure.SetupTapsRow TapPrim in GetTaps(Vector.WSPrimary))
          foreach (TrafoProfilStructure.SetupTapsRow TapSec in GetTaps(Vector.WSSecondary))
            for (int n = 0; n < WindingCombi.Limbs; n++)
              AddResultTurnRatio(Header, Vector, TapPrim.SetupTapsId, TapSec.SetupTapsId, ProfilTypes.Phases[n]);
      }
      return Header;
    }

    /// <summary>
    /// Creates only the WR header; result rows are added later through AddResultWR.
    /// </summary>
    public virtual TrafoProfilStructure.WRHeaderRow AddMeasurementWR(TrafoProfilStructure.TrafoCheckRow TrafoCheck, String DeviceSN, String DeviceName)
    {
      TrafoProfilStructure.WRHeaderRow Header = _structure.WRHeader.NewWRHeaderRow();
      Header.HeaderId = DateTime.Now;
      Header.TrafoCheckRow = TrafoCheck;
      Header.DeviceName = DeviceName;
      Header.DeviceSerial = DeviceSN;
      Header.Date = DateTime.Now;
      _structure.WRHeader.AddWRHeaderRow(Header);
      return Header;
    }

    /// <summary>
    /// Adds an unmeasured placeholder row with current, angle, ratio and test voltage all 0.
    /// </summary>
    public void AddResultTurnRatio(TrafoProfilStructure.TRHeaderRow Measurement, TrafoProfilStructure.VectorGroupsRow Vector, Int32 Tap1, Int32 Tap2, Char Phase)
    {
      AddResultTurnRatio(Measurement, Vector, Tap1, Tap2, Phase, 0, 0, 0, 0);
    }

    public void AddResultTurnRatio(TrafoProfilStructure.TRHeaderRow Measurement, TrafoProfilStructure.VectorGroupsRow Vector, Int32 Tap1, Int32 Tap2, Char Phase,
                                   Single Current, Single Angle, Single RatioValue, Single Utest)
    {
      // The primary tap id goes into SetupTapId1 and the secondary into SetupTapId2;
      // GetResultsTR's tap lookups compare in that order.
      TrafoProfilStructure.TRResultsRow Result = _structure.TRResults.NewTRResultsRow();
      Result.TRHeaderRow = Measurement;
      Result.SetupTapId1 = Tap1;
      Result.SetupTapId2 = Tap2;
      Result.Phase = Phase;
      Result.VectorGroupsRow = Vector;
      // A RatioValue of 0 (as the short overload passes) marks the row as not measured;
      // GetResultTRUNomVG and GetResultCalcTR both treat 0 as "no result".
      UpdateResultTurnRatio(Result, Angle, Current, RatioValue);
      _structure.TRResults.AddTRResultsRow(Result);
    }

    /// <summary>
    /// The formatter depends on the device: a header DeviceName starting with 'WR14' selects the
    /// WR14 variant, so DeviceName must not be null. Rpre holds the formatted pre-value; R first
    /// gets the same text and is then replaced by the formatted final value, or by strR unchanged
    /// when the caller supplies one.
    /// </summary>
    public virtual TrafoProfilStructure.WRResultsRow AddResultWR(TrafoProfilStructure.WRHeaderRow Measurement, DateTime date, TrafoProfilStructure.SetupTapsRow Tap,
                                                                String TimeRel, String Connect, Single Temp1, Single Temp2, Single Temp3, Single TempExt,
                                                                Int32 Ch, Single RValue, String strR, Single RpreValue, Single I, Single IRange, String Phase)
    {
      TrafoProfilStructure.WRResultsRow Result = _structure.WRResults.NewWRResultsRow();
      bool IsWR14 = Measurement.DeviceName.StartsWith("WR14");
      Result.WRHeaderRow = Measurement;
      Result.SetupTapsRow = Tap;
      Result.Date = date;
      Result.Connect = Connect;
      Result.TimeRel = TimeRel;
      Result.Temp1 = Temp1;
      Result.Temp2 = Temp2;
      Result.Temp3 = Temp3;
      Result.TempExt = TempExt;
      Result.RPreValue = RpreValue;
      Result.RValue = RValue;
      Result.I = I;
      Result.IRange = IRange;
      Result.Ch = Ch;
      Result.Phase = Phase;
      Result.Rpre = Result.R = Format.FormatWR.FormatWRxx(IsWR14).FormatResult(I, RpreValue, IRange);
      if (String.IsNullOrEmpty(strR))
        Result.R = Format.FormatWR.FormatWRxx(IsWR14).FormatResult(I, RValue, IRange);
      else
        Result.R = strR;
      _structure.WRResults.AddWRResultsRow(Result);
      return Result;
    }

    /// <summary>
    /// Id and date receive one DateTime.Now value. Check file names come from Date, while
    /// measurement file names and filters use TrafoCheckId, so both must stay equal for the files
    /// to pair up.
    /// </summary>
    public virtual TrafoProfilStructure.TrafoCheckRow AddTrafoCheck(String FirstName, String LastName)
    {
      TrafoProfilStructure.TrafoCheckRow TrafoCheck = _structure.TrafoCheck.NewTrafoCheckRow();
      TrafoCheck.TrafoCheckId = TrafoCheck.Date = DateTime.Now;
      TrafoCheck.ProfilesRow = Profil;
      TrafoCheck.OperatorFirstName = FirstName;
      TrafoCheck.OperatorSurName = LastName;
      _structure.TrafoCheck.AddTrafoCheckRow(TrafoCheck);
      return TrafoCheck;
    }

    /// <summary>
    /// True when any check or measurement table has unsaved changes; the profile tables are checked
    /// by ChangedProfil instead.
    /// </summary>
    public Boolean ChangedMeasurements()
    {
      if (TableChanged(_structure.TrafoCheck) ||
        TableChanged(_structure.WRHeader) ||
        TableChanged(_structure.TRHeader) ||
        TableChanged(_structure.WRResults) ||
        TableChanged(_structure.TRResults) ||
        TableChanged(_structure.CAPOHeader) ||
        TableChanged(_structure.CAPOResult) ||
        TableChanged(_structure.CTHeader) ||
        TableChanged(_structure.CTResults))
        return true;
      return false;
    }

    /// <summary>
    /// Marks every check and measurement row as saved, so ChangedMeasurements reports false until
    /// the next edit; rows marked deleted leave their tables at this point.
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

    /// <summary>
    /// The file path is built first because it comes from the row's ids and check link, which
    /// cannot be read once the row is deleted. A missing or locked file is ignored; the row is
    /// deleted and subscribers are told in either case.
    /// </summary>
    public void DeleteMeasurement(DataRow Measurement)
    {
      String file = GetMeasurementFileSRC(Measurement);
      try
      {
        File.Delete(file);
      }
      catch { }
      Measurement.Delete();
      OnMeasurementRemoving(Measurement);
    }

    /// <summary>
    /// Removes each of the check's measurements with its file, then the check file, then the check
    /// row. GetMeasurements returns an array, so deleting rows in the loop does not disturb it. An
    /// exception from deleting the check file, such as a locked file, propagates and leaves the
    /// check row in place.
    /// </summary>
    public void DeleteTrafoCheck(TrafoProfilStructure.TrafoCheckRow TrafoCheck)
    {
      if (TrafoCheck == null)
        return;
      foreach (DataRow row in GetMeasurements(TrafoCheck))
        DeleteMeasurement(row);
      File.Delete(GetTrafoCheckFileSRC(TrafoCheck));
      TrafoCheck.Delete();
    }

    /// <summary>
    /// Empties the result tables before the header tables, so no header is cleared while result
    /// rows still point to it. The check rows and all files stay.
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
    /// Clears everything below the profile in memory, children first and the check table last.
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
    /// Compares TrafoCheckId in a loop over the current rows; a null TrafoCheck throws.
    /// </summary>
    public TrafoProfilStructure.CAPOHeaderRow[] GetCAPOHeaders(TrafoProfilStructure.TrafoCheckRow TrafoCheck)
    {
      List<TrafoProfilStructure.CAPOHeaderRow> rows = new List<TrafoProfilStructure.CAPOHeaderRow>();
      foreach (TrafoProfilStructure.CAPOHeaderRow row in _structure.CAPOHeader.Select())
        if (row.TrafoCheckId == TrafoCheck.TrafoCheckId)
          rows.Add(row);
      return rows.ToArray();
    }

    /// <summary>
    /// Collects the result rows whose CAPOHeaderId equals the header's id; SaveTrafoCheck uses the
    /// count to decide whether the header is written.
    /// </summary>
    public TrafoProfilStructure.CAPOResultRow[] GetCAPOResults(TrafoProfilStructure.CAPOHeaderRow Header)
    {
      List<TrafoProfilStructure.CAPOResultRow> rows = new List<TrafoProfilStructure.CAPOResultRow>();
      foreach (TrafoProfilStructure.CAPOResultRow row in _structure.CAPOResult.Rows)
        if (row.CAPOHeaderId == Header.CAPOHeaderId)
          rows.Add(row);
      return rows.ToArray();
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
      List<TrafoProfilStructure.CTHeaderRow> rows = new List<TrafoProfilStructure.CTHeaderRow>();
      foreach (TrafoProfilStructure.CTHeaderRow row in _structure.CTHeader.Select())
        if (row.TrafoCheckId == TrafoCheck.TrafoCheckId)
          rows.Add(row);
      return rows.ToArray();
    }

    /// <summary>
    /// Collects the result rows whose CTHeaderId equals the header's id; SaveTrafoCheck uses the
    /// count to decide whether the header is written.
    /// </summary>
    public TrafoProfilStructure.CTResultsRow[] GetCTResults(TrafoProfilStructure.CTHeaderRow Header)
    {
      List<TrafoProfilStructure.CTResultsRow> rows = new List<TrafoProfilStructure.CTResultsRow>();
      foreach (TrafoProfilStructure.CTResultsRow row in _structure.CTResults.Rows)
        if (row.CTHeaderId == Header.CTHeaderId)
          rows.Add(row);
      return rows.ToArray();
    }

    public TrafoProfilStructure.CTResultsRow[] GetCTResults()
    {
      return (TrafoProfilStructure.CTResultsRow[])_structure.CTResults.Select();
    }

    /// <summary>
    /// Deletes every current CT result row that links to this tap row, compared by reference.
    /// Select() returns an array, so deleting inside the loop is allowed.
    /// </summary>
    public void DeleteCTResults(TrafoProfilStructure.SetupTapsRow setuptap)
    {
      foreach (TrafoProfilStructure.CTResultsRow row in _structure.CTResults.Select())
        if (row.SetupTapsRow == setuptap)
          row.Delete();
    }

    /// <summary>
    /// With Entries null every row of the tap is deleted; otherwise only the rows whose ResultType
    /// is in Entries. Example: Entries {A} deletes rows of type A and keeps those of type B.
    /// </summary>
    public void DeleteCTResults(TrafoProfilStructure.SetupTapsRow setuptap, ICollection<String> Entries)
    {
      foreach (TrafoProfilStructure.CTResultsRow row in _structure.CTResults.Select())
      {
        if (row.SetupTapsRow == setuptap)
        {
          if (Entries == null)
            row.Delete();
          else if (Entries.Contains(row.ResultType))
            row.Delete();
        }
      }
    }

    /// <summary>
    /// Inverse filter: with Entries null every row of the tap is deleted; otherwise the rows whose
    /// ResultType is not in Entries. Example: Entries {A} keeps rows of type A and deletes those of
    /// type B.
    /// </summary>
    public void DeleteCTResultsExcept(TrafoProfilStructure.SetupTapsRow setuptap, ICollection<String> Entries)
    {
      foreach (TrafoProfilStructure.CTResultsRow row in _structure.CTResults.Select())
      {
        if (row.SetupTapsRow == setuptap)
        {
          if (Entries == null)
            row.Delete();
          else if (!Entries.Contains(row.ResultType))
            row.Delete();
        }
      }
    }
    #endregion

    #region --------------------------------------------------------------------
    [Obsolete("Achtung diese Funktion hatte einen Fehler, es wurde kein '*.xml' angehängt")]
    public String[] GetFileNamesMeasurements(TrafoProfilStructure.TrafoCheckRow tcrow)
    {
      try
      {
        // Lists the check's measurement files by the TrafoCheckId prefix and the 'M.xml' ending;
        // any error gives an empty array.
        String strMask = GetTrafoCheckFileNameBegin(tcrow.TrafoCheckId) + "*M.xml";
        return Directory.GetFiles(TransformerFolder, strMask);
      }
      catch { }
      return new string[0];
    }

    public String[] GetFileNamesMeasurementsAll(TrafoProfilStructure.TrafoCheckRow tcrow)
    {
      try
      {
        // The mask ends in '*', so the check's own H.xml file is listed along with its measurement
        // files.
        String strMask = GetTrafoCheckFileNameBegin(tcrow.TrafoCheckId) + "*";
        return Directory.GetFiles(TransformerFolder, strMask);
      }
      catch { }
      return new string[0];
    }

    /// <summary>
    /// Decides by the row's table name. Rows from the WR, CAPO and CT header tables map to their
    /// device types, and a row from any other table is treated as a turn-ratio header.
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
    /// Takes the owning check and the header's id column (HeaderId for TR and WR, CAPOHeaderId and
    /// CTHeaderId for the other two) and builds the name from both. A header without a check row
    /// leaves tc null, and the last line throws.
    /// </summary>
    public virtual String GetMeasurementFileName(DataRow MeasurementHeader)
    {
      TrafoProfilStructure.TrafoCheckRow tc = null;
      DateTime mtc = new DateTime(2000, 1, 1);
      switch (GetMeasurementDeviceType(MeasurementHeader))
      {
        case DeviceType.TurnRatio:
          TrafoProfilStructure.TRHeaderRow tr = (TrafoProfilStructure.TRHeaderRow)MeasurementHeader;
          tc = tr.TrafoCheckRow;
          mtc = tr.HeaderId;
          break;
        case DeviceType.WindingResistance:
          TrafoProfilStructure.WRHeaderRow wr = (TrafoProfilStructure.WRHeaderRow)MeasurementHeader;
          tc = wr.TrafoCheckRow;
          mtc = wr.HeaderId;
          break;
        case DeviceType.CAPO:
          TrafoProfilStructure.CAPOHeaderRow capo = (TrafoProfilStructure.CAPOHeaderRow)MeasurementHeader;
          tc = capo.TrafoCheckRow;
          mtc = capo.CAPOHeaderId;
          break;
        case DeviceType.CTT:
          TrafoProfilStructure.CTHeaderRow CTHeaderRow = (TrafoProfilStructure.CTHeaderRow)MeasurementHeader;
          tc = CTHeaderRow.TrafoCheckRow;
          mtc = CTHeaderRow.CTHeaderId;
          break;
      }
      return GetMeasurementFileName(tc.TrafoCheckId, mtc);
    }

    /// <summary>
    /// The mask is built from the check's Date, while GetMeasurementFileName uses TrafoCheckId;
    /// AddTrafoCheck sets both to the same value.
    /// </summary>
    public String[] GetMeasurementFiles(TrafoProfilStructure.TrafoCheckRow tc)
    {
      return Directory.GetFiles(TransformerFolder, GetMeasurementMask(tc.Date));
    }
    public String[] GetMeasurementFiles(DateTime date)
    {
      return Directory.GetFiles(TransformerFolder, GetMeasurementMask(date));
    }

    public virtual String GetMeasurementFileSRC(DataRow MeasurementHeader)
    {
      return Path.Combine(TransformerFolder, GetMeasurementFileName(MeasurementHeader));
    }

    /// <summary>
    /// Matches every measurement file of one check: the check's name prefix, any text, then
    /// 'M.xml'.
    /// </summary>
    public virtual String GetMeasurementMask(DateTime trafoCheck)
    {
      return GetTrafoCheckFileNameBegin(trafoCheck) + "*M.xml";
    }

    /// <summary>
    /// All loaded headers of every device type, TR first, then WR, CAPO and CT.
    /// </summary>
    public DataRow[] GetMeasurements()
    {
      List<DataRow> rows = new List<DataRow>();
      rows.AddRange(GetMeasurementsTR());
      rows.AddRange(GetMeasurementsWR());
      rows.AddRange(GetMeasurementsCAPO());
      rows.AddRange(GetMeasurementsCT());
      return rows.ToArray();
    }

    /// <summary>
    /// Headers of one check in the same order; TR and WR are found by filter string, CAPO and CT by
    /// comparing ids in a loop.
    /// </summary>
    public DataRow[] GetMeasurements(TrafoProfilStructure.TrafoCheckRow TrafoCheck)
    {
      List<DataRow> rows = new List<DataRow>();
      rows.AddRange(GetMeasurementsTR(TrafoCheck));
      rows.AddRange(GetMeasurementsWR(TrafoCheck));
      rows.AddRange(GetCAPOHeaders(TrafoCheck));
      rows.AddRange(GetCTHeaders(TrafoCheck));
      return rows.ToArray();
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
      // The check id is formatted to the tick, so only headers of exactly this check match.
      String Filter = Select(_structure.TRHeader.TrafoCheckIdColumn, TrafoCheck.TrafoCheckId);
      return (TrafoProfilStructure.TRHeaderRow[])_structure.TRHeader.Select(Filter);
    }

    public TrafoProfilStructure.WRHeaderRow[] GetMeasurementsWR()
    {
      return (TrafoProfilStructure.WRHeaderRow[])_structure.WRHeader.Select();
    }

    public TrafoProfilStructure.WRHeaderRow[] GetMeasurementsWR(TrafoProfilStructure.TrafoCheckRow TrafoCheck)
    {
      return (TrafoProfilStructure.WRHeaderRow[])_structure.WRHeader.Select(Select(_structure.WRHeader.TrafoCheckIdColumn, TrafoCheck.TrafoCheckId));
    }

    /// <summary>
    /// Returns null when no header has this id, because indexing the empty result throws and the
    /// exception is caught.
    /// </summary>
    public TrafoProfilStructure.TRHeaderRow GetMeasurementTR(DateTime HeaderId)
    {
      try
      {
        String Filter = Select(_structure.TRHeader.HeaderIdColumn, HeaderId);
        return (TrafoProfilStructure.TRHeaderRow)_structure.TRHeader.Select(Filter)[0];
      }
      catch { }
      return null;
    }

    /// <summary>
    /// Unlike GetMeasurementTR, a missing header throws IndexOutOfRangeException.
    /// </summary>
    public TrafoProfilStructure.WRHeaderRow GetMeasurementWR(DateTime HeaderId)
    {
      return (TrafoProfilStructure.WRHeaderRow)_structure.WRHeader.Select(Select(_structure.WRHeader.HeaderIdColumn, HeaderId))[0];
    }
    /// <summary>
    /// Computes the nominal ratio from the vector group's combination and number, both taps' Unom
    /// and the phase, then the deviation of the measured ratio from it. Passed is true only for a
    /// measured (non-zero) ratio whose deviation is a number within the profile's MaxRatioDev.
    /// Example: nominal 25 and measured 25.1 give 0.4 and pass with a limit of 0.5.
    /// </summary>
    public void GetResultCalcTR(TrafoProfilStructure.TRResultsRow Result, ref float CalcRatio, ref float RatioDev, ref bool Passed)
    {
      CalcRatio = ProfilTypes.CalcTR(Result.VectorGroupsRow.TrafoCombi,
                                     Result.SetupTapsRowBySetupTaps_TRResults1.Unom,
                                     Result.SetupTapsRowBySetupTaps_TRResults2.Unom,
                                     Result.VectorGroupsRow.Kennzahl.i,
                                     Result.Phase);
      RatioDev = CalcDev(CalcRatio, Result.RatioMeasValue);
      if (Result.RatioMeasValue != 0 && !float.IsNaN(RatioDev))
        Passed = CalcPassed(RatioDev, Result.TRHeaderRow.TrafoCheckRow.ProfilesRow.MaxRatioDev);
      else
        Passed = false;
    }

    /// <summary>
    /// Deviation of the measured resistance from the tap's Rnom in percent. The limit test here is
    /// strict (&lt; MaxResistanceDev), unlike CalcPassed. An Rnom of 0 gives NaN, and the test then
    /// fails.
    /// </summary>
    public void GetResultCalcWR(TrafoProfilStructure.WRResultsRow Result, ref float RCalc, ref float RDev, ref bool Passed)
    {
      float MaxR = Result.WRHeaderRow.TrafoCheckRow.ProfilesRow.MaxResistanceDev;
      RCalc = Result.SetupTapsRow.Rnom;
      RDev = CalcDev(RCalc, Result.RValue);
      Passed = Math.Abs(RDev) < MaxR;
    }

    /// <summary>
    /// Results of one header for one vector group, matched by HeaderId and VectorGroupId.
    /// </summary>
    public TrafoProfilStructure.TRResultsRow[] GetResultsTR(TrafoProfilStructure.TRHeaderRow Header, TrafoProfilStructure.VectorGroupsRow Vector)
    {
      String Filter = Select(new DataColumn[] { _structure.TRResults.HeaderIdColumn, _structure.TRResults.VectorGroupIdColumn },
                             new Object[] { Header.HeaderId, Vector.VectorGroupId });
      return (TrafoProfilStructure.TRResultsRow[])_structure.TRResults.Select(Filter);
    }

    public TrafoProfilStructure.TRResultsRow[] GetResultsTR(TrafoProfilStructure.TRHeaderRow Header)
    {
      return (TrafoProfilStructure.TRResultsRow[])_structure.TRResults.Select(Select(_structure.TRResults.HeaderIdColumn, Header.HeaderId));
    }

    /// <summary>
    /// When TapPrim belongs to the primary winding system the ids are matched in the given order;
    /// otherwise they are swapped, so SetupTapId1 is always compared with the primary tap as
    /// AddMeasurementTR stores it.
    /// </summary>
    public TrafoProfilStructure.TRResultsRow[] GetResultsTR(TrafoProfilStructure.TRHeaderRow Header, TrafoProfilStructure.SetupTapsRow TapPrim, TrafoProfilStructure.SetupTapsRow TapSec)
    {
      if (TapPrim.WindingSystemRow.WindingSystem == WS.Primary)
        return (TrafoProfilStructure.TRResultsRow[])_structure.TRResults.Select(
          Select(new DataColumn[] { _structure.TRResults.HeaderIdColumn, _structure.TRResults.SetupTapId1Column, _structure.TRResults.SetupTapId2Column },
          new object[] { Header.HeaderId, TapPrim.SetupTapsId, TapSec.SetupTapsId })
          );
      else
        return (TrafoProfilStructure.TRResultsRow[])_structure.TRResults.Select(
          Select(new DataColumn[] { _structure.TRResults.HeaderIdColumn, _structure.TRResults.SetupTapId1Column, _structure.TRResults.SetupTapId2Column },
                 new object[] { Header.HeaderId, TapSec.SetupTapsId, TapPrim.SetupTapsId })
          );
    }

    /// <summary>
    /// Matches the header, both tap ids in the given order and the vector group; TapPrim's id is
    /// compared with SetupTapId1.
    /// </summary>
    public TrafoProfilStructure.TRResultsRow[] GetResultsTR(TrafoProfilStructure.TRHeaderRow Header, TrafoProfilStructure.SetupTapsRow TapPrim, TrafoProfilStructure.SetupTapsRow TapSec, TrafoProfilStructure.VectorGroupsRow Vector)
    {
      WS ws = TapPrim.WindingSystemRow.WindingSystem;
      return (TrafoProfilStructure.TRResultsRow[])_structure.TRResults.Select(
        Select(new DataColumn[] { _structure.TRResults.HeaderIdColumn, _structure.TRResults.SetupTapId1Column, _structure.TRResults.SetupTapId2Column, _structure.TRResults.VectorGroupIdColumn },
               new object[] { Header.HeaderId, TapPrim.SetupTapsId, TapSec.SetupTapsId, Vector.VectorGroupId }));
    }

    public TrafoProfilStructure.WRResultsRow[] GetResultsWR(TrafoProfilStructure.WRHeaderRow Measurement)
    {
      return (TrafoProfilStructure.WRResultsRow[])_structure.WRResults.Select(Select(_structure.WRResults.HeaderIdColumn, Measurement.HeaderId));
    }

    /// <summary>
    /// Expects exactly one row for header, tap pair and phase; when there is none, the index
    /// throws.
    /// </summary>
    public TrafoProfilStructure.TRResultsRow GetResultTR(TrafoProfilStructure.TRHeaderRow Measurement, Int32 Tap1, Int32 Tap2, Char Phase)
    {
      return (TrafoProfilStructure.TRResultsRow)_structure.TRResults.Select(
        Select(new DataColumn[] { _structure.TRResults.HeaderIdColumn, _structure.TRResults.SetupTapId1Column, _structure.TRResults.SetupTapId2Column, _structure.TRResults.PhaseColumn },
               new object[] { Measurement.HeaderId, Tap1, Tap2, Phase }))[0];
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
      catch { }
      return null;
    }

    /// <summary>
    /// Reads the check link of whichever header type the row belongs to; a row of an unrelated
    /// table fails the TurnRatio cast.
    /// </summary>
    public TrafoProfilStructure.TrafoCheckRow GetTrafoCheck(DataRow MeasurementHeader)
    {
      switch (GetMeasurementDeviceType(MeasurementHeader))
      {
        case DeviceType.TurnRatio: return ((TrafoProfilStructure.TRHeaderRow)MeasurementHeader).TrafoCheckRow;
        case DeviceType.WindingResistance: return ((TrafoProfilStructure.WRHeaderRow)MeasurementHeader).TrafoCheckRow;
        case DeviceType.CAPO: return ((TrafoProfilStructure.CAPOHeaderRow)MeasurementHeader).TrafoCheckRow;
        case DeviceType.CTT: return ((TrafoProfilStructure.CTHeaderRow)MeasurementHeader).TrafoCheckRow;
      }
      return null;
    }

    public virtual String GetTrafoCheckFileName(TrafoProfilStructure.TrafoCheckRow TrafoCheck)
    {
      // Named from Date, not from TrafoCheckId.
      return GetTrafoCheckFileName(TrafoCheck.Date);
    }

    public virtual String GetTrafoCheckFileSRC(TrafoProfilStructure.TrafoCheckRow TrafoCheck)
    {
      return Path.Combine(TransformerFolder, GetTrafoCheckFileName(TrafoCheck));
    }
    public virtual String GetTrafoCheckFileSRC(DateTime TrafoCheckDate)
    {
      return Path.Combine(TransformerFolder, GetTrafoCheckFileName(TrafoCheckDate));
    }

    public virtual String GetTrafoCheckMask()
    {
      // Matches every check file in the folder: the 'TC_' prefix and the 'H.xml' ending.
      return "TC_*H.xml";
    }

    /// <summary>
    /// Filters WSPhase on its WindingSystemId column with the given id and returns the first match;
    /// none throws.
    /// </summary>
    public TrafoProfilStructure.WSPhaseRow GetWSPhase(Int32 WSPhaseId)
    {
      return (TrafoProfilStructure.WSPhaseRow)_structure.WSPhase.Select(
        Select(_structure.WSPhase.WindingSystemIdColumn, WSPhaseId))[0];
    }
    public void LoadMeasurement(String strFileName)
    {
      LoadMeasurement(strFileName, eLoadTrafoChecks.AllResult);
    }
    /// <summary>
    /// Picks the table set for the requested load kind and passes it, together with the file and
    /// _structure, to XMLParser.LoadXML. Any other value throws NotImplementedException.
    /// </summary>
    public void LoadMeasurement(String strFileName, eLoadTrafoChecks load)
    {
      String[] files;
      switch (load)
      {
        case eLoadTrafoChecks.AllResult: files = ResultTables; break;
        case eLoadTrafoChecks.TRResult: files = ResultTablesTR; break;
        case eLoadTrafoChecks.WRResult: files = ResultTablesWR; break;
        case eLoadTrafoChecks.CapoResult: files = ResultTablesCAPO; break;
        case eLoadTrafoChecks.CTResult: files = ResultTablesCT; break;
        case eLoadTrafoChecks.HeaderOnly: files = ResultHeaderTables; break;
        default: throw new NotImplementedException("LoadMeasurment");
      }
      XMLParser.LoadXML(strFileName, files, _structure);
    }

    public void LoadMeasurements(TrafoProfilStructure.TrafoCheckRow TrafoCheck)
    {
      LoadMeasurements(TrafoCheck, eLoadTrafoChecks.AllResult);
    }
    /// <summary>
    /// Loads each measurement file of the check. Accepting WR header changes before each file makes
    /// GetChanges afterwards return only the WR headers that file added; this also accepts any
    /// unsaved WR header edits. If a header was added, the file is renamed to the name built from
    /// the check id and that header's HeaderId, unless it already ends with that name.
    /// </summary>
    public void LoadMeasurements(TrafoProfilStructure.TrafoCheckRow TrafoCheck, eLoadTrafoChecks Load)
    {
      String[] files = GetMeasurementFiles(TrafoCheck);
      foreach (String file in files)
      {
        _structure.WRHeader.AcceptChanges();
        LoadMeasurement(file, Load);
        try
        {
          DataTable changed = _structure.WRHeader.GetChanges();
          if (changed != null && changed.Rows.Count > 0)
          {
            String newFileName = GetMeasurementFileName(TrafoCheck.TrafoCheckId, ((TrafoProfilStructure.WRHeaderRow)changed.Rows[0]).HeaderId);
            // File.Move throws when the target exists; that and any other error are ignored, and
            // the file keeps its name.
            if (!file.EndsWith(newFileName))
              File.Move(file, Path.Combine(TransformerFolder, newFileName));
          }
        }
        catch { }
      }
    }
    /// <summary>
    /// Die Exceptions können Sie fangen
    /// </summary>
    public void LoadTrafoChecks(bool bLoadMeasurements)
    {
      LoadTrafoChecks(bLoadMeasurements, eLoadTrafoChecks.AllResult);
    }
    /// <summary>
    /// Reads all check files, then lets CheckTrafoChecks recover measurement files whose check is
    /// missing, and only then loads measurements, so recovered checks get theirs as well.
    /// </summary>
    public void LoadTrafoChecks(bool bLoadMeasurements, eLoadTrafoChecks load)
    {
      LoadTrafoCheck(TransformerFolder, GetTrafoCheckMask());
      CheckTrafoChecks();
      if (bLoadMeasurements)
        foreach (TrafoProfilStructure.TrafoCheckRow tr in _structure.TrafoCheck.Select())
          LoadMeasurements(tr, load);
    }

    public void SaveMeasurement(DataRow MeasurementHeader)
    {
      if (MeasurementHeader != null)
        SaveMeasurement(MeasurementHeader, TransformerFolder);
    }

    /// <summary>
    /// Writes the owning check's file first when it does not exist yet (without measurements), then
    /// the header's file at GetMeasurementFileSRC with all eight result tables rooted at the header
    /// row.
    /// </summary>
    public void SaveMeasurement(DataRow MeasurementHeader, String Folder)
    {
      TrafoProfilStructure.TrafoCheckRow tc = GetTrafoCheck(MeasurementHeader);
      if (!File.Exists(GetTrafoCheckFileSRC(tc)))
        SaveTrafoCheck(tc, false);
      XMLParser.WriteXML(GetMeasurementFileSRC(MeasurementHeader), ResultTables, MeasurementHeader);
    }

    /// <summary>
    /// Writes the check file, then, when asked, each of the check's headers that has at least one
    /// result row; headers without results are not written. Each row passes at most one of the four
    /// type tests.
    /// </summary>
    public void SaveTrafoCheck(TrafoProfilStructure.TrafoCheckRow TrafoCheck, bool SaveMeasurements)
    {
      XMLParser.WriteXML(GetTrafoCheckFileSRC(TrafoCheck), TrafoCheckTables, TrafoCheck);
      if (!SaveMeasurements)
        return;

      foreach (DataRow row in GetMeasurements(TrafoCheck))
      {
        bool save = false;
        if (row is TrafoProfilStructure.CAPOHeaderRow)
          save |= GetCAPOResults(row as TrafoProfilStructure.CAPOHeaderRow).Length > 0;
        if (row is TrafoProfilStructure.CTHeaderRow)
          save |= GetCTResults(row as TrafoProfilStructure.CTHeaderRow).Length > 0;
        if (row is TrafoProfilStructure.WRHeaderRow)
          save |= GetResultsWR(row as TrafoProfilStructure.WRHeaderRow).Length > 0;
        if (row is TrafoProfilStructure.TRHeaderRow)
          save |= GetResultsTR(row as TrafoProfilStructure.TRHeaderRow).Length > 0;

        if (save)
          SaveMeasurement(row, TransformerFolder);
      }
    }

    /// <summary>
    /// Loads the result tables from the check's own file only when neither WR nor TR headers of
    /// this check are loaded yet; only those two header types are counted.
    /// </summary>
    public void SelectTrafoCheck(TrafoProfilStructure.TrafoCheckRow TrafoCheck)
    {
      {
        if (TrafoCheck != null)
        {
          Int32 count = 0;
          int cntWR = GetMeasurementsWR(TrafoCheck).Length;
          count = GetMeasurementsTR(TrafoCheck).Length;
          if (cntWR == 0 && count == 0)
            XMLParser.LoadXML(GetTrafoCheckFileSRC(TrafoCheck), ResultTables, _structure);
        }
      }
    }

    /// <summary>
    /// Overwrites angle, current and measured ratio. The parameter order here is Angle, Current,
    /// while AddResultTurnRatio takes Current, Angle.
    /// </summary>
    public void UpdateResultTurnRatio(TrafoProfilStructure.TRResultsRow Result, Single Angle, Single Current, Single RatioMeasValue)
    {
      Result.AngleValue = Angle;
      Result.CurrentValue = Current;
      Result.RatioMeasValue = RatioMeasValue;
    }
    #endregion

    #region =====[ private functions ] ===========================================
    /// <summary>
    /// Empties result tables before their headers, and the check table last; files are not touched.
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

    protected void LoadTrafoCheck(String strFileName)
    {
      XMLParser.LoadXML(strFileName, TrafoCheckTables, _structure, false);
    }

    /// <summary>
    /// LoadTrafoChecks passes the transformer folder and GetTrafoCheckMask() here, and only the
    /// TrafoCheck table is requested.
    /// </summary>
    protected void LoadTrafoCheck(String dir, String strFileName)
    {
      XMLParser.LoadXML(dir, strFileName, TrafoCheckTables, _structure, false);
    }

    private void CheckTrafoChecks()
    {
      // Starts from all measurement files in the folder. A file is claimed when its path contains
      // a loaded check's 'TC_yyMMdd-HHmm' prefix, and each pass over the checks keeps only the
      // files still unclaimed.
      List<String> allfiles = new List<string>((String[])Directory.GetFiles(TransformerFolder, "TC_*M.xml"));
      foreach (DataRow ro in _structure.TrafoCheck.Select())
      {
        TrafoProfilStructure.TrafoCheckRow r = (TrafoProfilStructure.TrafoCheckRow)ro;
        List<String> files = new List<String>();
        String tcname = GetTrafoCheckFileNameBegin(r.TrafoCheckId);
        foreach (String name in allfiles)
          if (name.IndexOf(tcname) == -1)
            files.Add(name);
        allfiles = files;
      }

      if (allfiles.Count > 0)
      {
        // Scratch DataSet with one empty table per header type; the remaining files are read into
        // it, not into _structure.
        DataSet ds = new DataSet();
        TrafoProfilStructure.WRHeaderDataTable wrheader = new TrafoProfilStructure.WRHeaderDataTable();
        TrafoProfilStructure.TRHeaderDataTable trheader = new TrafoProfilStructure.TRHeaderDataTable();
        TrafoProfilStructure.CAPOHeaderDataTable capoheader = new TrafoProfilStructure.CAPOHeaderDataTable();
        TrafoProfilStructure.CTHeaderDataTable ctheader = new TrafoProfilStructure.CTHeaderDataTable();
        ds.Tables.Add(wrheader);
        ds.Tables.Add(trheader);
        ds.Tables.Add(capoheader);
        ds.Tables.Add(ctheader);

        List<String> badfiles = new List<string>();
        // Zero-length files are deleted after their attributes are reset, and failures are
        // ignored. badfiles collects the non-empty files for the next step.
        foreach (String file in allfiles)
        {
          FileInfo fi = new FileInfo(file);
          if (fi.Length <= 0)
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
          else
            badfiles.Add(file);
        }
        allfiles = badfiles;

        badfiles = new List<string>();
        foreach (String file in allfiles)
        {
          // A CAPO file is moved to the name derived from its own ids. If that name already
          // exists, the orphan copy is deleted. Files without a CAPO header keep their name and
          // stay in the list for the steps below.
          XMLParser.LoadXML(file, new String[] { "CAPOHeader" }, ds);
          if (capoheader.Count > 0)
          {
            string newFile = Path.Combine(TransformerFolder, GetMeasurementFileName(capoheader.Rows[0].Field<System.DateTime>("TrafoCheckId"),
                capoheader.Rows[0].Field<System.DateTime>("CAPOHeaderId")));
            if (newFile != file)
            {
              if (File.Exists(newFile))
                File.Delete(file);
              else
              {
                File.Move(file, newFile);
                badfiles.Add(newFile);
              }
            }

            else
              badfiles.Add(file);
          }
          else
            badfiles.Add(file);
          // Cleared after each file, so the next file's count starts at zero.
          capoheader.Clear();

        }
        allfiles = badfiles;

        // Header rows of all four types from every remaining file collect in the scratch tables.
        foreach (String file in allfiles)
          XMLParser.LoadXML(file, new String[] { "WRHeader", "TRHeader", "CTHeader", "CAPOHeader" }, ds);

        DataRow[] wrheaders = wrheader.Select();
        DataRow[] trheaders = trheader.Select();
        DataRow[] capoheaders = capoheader.Select();
        DataRow[] ctheaders = ctheader.Select();
        // When not one header was found, each remaining file whose first 16 UTF-8 characters do
        // not begin with '<?xml version' is deleted; files that do begin that way stay. A read
        // error skips the file.
        if (wrheaders.Length == 0 && trheaders.Length == 0 && capoheaders.Length == 0 && ctheaders.Length == 0)
          foreach (String file in allfiles)
            try
            {
              new FileInfo(file).Attributes = FileAttributes.Normal;
              String text;
              using (StreamReader s = new StreamReader(file, Encoding.UTF8))
              {
                char[] array = new char[16];
                s.Read(array, 0, array.Length);
                text = new String(array, 0, array.Length);
              }
              if (!text.StartsWith("<?xml version", StringComparison.InvariantCulture))
                File.Delete(file);
            }
            catch
            {
            }

        // For each recovered header whose TrafoCheckId has no check row, a check row marked
        // 'recovery' is added, with that id in two of its fields and empty text fields. The inner
        // search also sees rows added for earlier headers, so several headers of one missing check
        // yield a single row.
        foreach (TrafoProfilStructure.WRHeaderRow head in wrheaders)
        {
          Boolean found = false;
          foreach (TrafoProfilStructure.TrafoCheckRow tcr in _structure.TrafoCheck.Select())
          {
            found = head.TrafoCheckId == tcr.TrafoCheckId;
            if (found)
              break;
          }
          if (!found)
            _structure.TrafoCheck.AddTrafoCheckRow(head.TrafoCheckId, Profil, head.TrafoCheckId, "", "", "", "","recovery");
        }

        foreach (TrafoProfilStructure.TRHeaderRow head in trheaders)
        {
          Boolean found = false;
          foreach (TrafoProfilStructure.TrafoCheckRow tcr in _structure.TrafoCheck.Select())
          {
            found = head.TrafoCheckId == tcr.TrafoCheckId;
            if (found)
              break;
          }
          if (!found)
            _structure.TrafoCheck.AddTrafoCheckRow(head.TrafoCheckId, Profil, head.TrafoCheckId, "", "", "", "", "recovery");
        }

        foreach (TrafoProfilStructure.CAPOHeaderRow head in capoheaders)
        {
          Boolean found = false;
          foreach (TrafoProfilStructure.TrafoCheckRow tcr in _structure.TrafoCheck.Select())
          {
            found = head.TrafoCheckId == tcr.TrafoCheckId;
            if (found)
              break;
          }
          if (!found)
            _structure.TrafoCheck.AddTrafoCheckRow(head.TrafoCheckId, Profil, head.TrafoCheckId, "", "", "", "", "recovery");
        }

        foreach (TrafoProfilStructure.CTHeaderRow head in ctheaders)
        {
          Boolean found = false;
          foreach (TrafoProfilStructure.TrafoCheckRow tcr in _structure.TrafoCheck.Select())
          {
            found = head.TrafoCheckId == tcr.TrafoCheckId;
            if (found)
              break;
          }
          if (!found)
            _structure.TrafoCheck.AddTrafoCheckRow(head.TrafoCheckId, Profil, head.TrafoCheckId, "", "", "", "", "recovery");
        }

        // Writes a check file for every check row, recovered ones included, so the next load finds
        // them through the check mask; measurement files are not rewritten.
        foreach (TrafoProfilStructure.TrafoCheckRow tr in _structure.TrafoCheck.Select())
          SaveTrafoCheck(tr, false);
      }
    }
    #endregion
  }

}
