/*
 * Keeps an in-memory list of TransformerFast objects, one per profile subfolder of a database
 * folder, and raises events as that list changes. The constructor creates one shared profiles
 * table and, if the folder exists, scans each subfolder, loading its Profil.xml into a
 * TransformerFast bound to that table. Adding and removing raise a per-item event and set pending
 * flags. ReportTransformerChanges later raises one summary event carrying those flags and then
 * clears them. Lookups match transformers by the integer Guid of their profile row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Peldetix.DataAdapter.Misc;


namespace Peldetix.DataAdapter
{
    /// <summary>
    /// Deriving classes must supply GetProcessorId and Master, and may override LoadProfiles and
    /// DataBaseFolderRootUser.
    /// </summary>
    public abstract class DataAdapterFast
    {


        public enum DeviceType
        {
            WindingResistance,
            TurnRatio
        };

        public enum Standards
        {
            IEC,
            ANSI,
            Australian
        }


        public delegate void TransformerEventHandler(TransformerFast Transformer);

        /// <summary>
        /// One table is shared by every TransformerFast this adapter creates, since
        /// AddTransformer(string) and LoadProfil pass it to each constructor.
        /// </summary>
        public TrafoProfilStructure.ProfilesDataTable Profile;
        /// <summary>
        /// Gets the processor id which is implemented by the deriving DataAdapter class or an empty string if not specified.
        /// </summary>
        /// <returns>the processor id or empty string</returns>
        public abstract string GetProcessorId();
        /// <summary>
        /// Gets a value indicating whether we are Master or not
        /// </summary>
        /// <value><c>true</c> if we are master; otherwise, <c>false</c>.</value>
        public abstract bool Master { get; }

        /// <summary>
        /// Backing list in insertion order that every add, remove and lookup member works on; the
        /// constructor sets it before anything reads it.
        /// </summary>
        private System.Collections.Generic.List<TransformerFast> _clProfile
        {
            get;
            set;
        }
        private string _DataBaseFolderRoot = null;
        /// <summary>
        /// Gets the database folder root (contains all).
        /// </summary>
        /// <value>The data base folder root.</value>
        public string DataBaseFolderRoot {
            get {
                return _DataBaseFolderRoot;
            }
        }

        /// <summary>
        /// Gets the data base folder root of that specific user.
        /// </summary>
        /// <value>The data base folder root user.</value>
        public virtual string DataBaseFolderRootUser {
            // Returns the common root unless a subclass overrides it.
            get {
                return DataBaseFolderRoot;
            }
        }

        string _DataBaseFolder = null;
        /// <summary>
        /// Gets the current data base folder (contains profile).
        /// </summary>
        /// <value>The data base folder.</value>
        public string DataBaseFolder {
            get {
                return _DataBaseFolder;
            }
        }


        public Transformer TempTrafo { get; set; }

        /// <summary>
        /// Gets the transformers.
        /// </summary>
        /// <value>The transformers.</value>
        public TransformerFast[] Transformers
        {
            get
            {
                // ToArray returns a copy, so a caller iterating the result is not affected by
                // later adds or removals.
                return _clProfile.ToArray();
            }
        }


        private void MakeTable()
        {
            Profile = new TrafoProfilStructure.ProfilesDataTable();
        }

        /// <summary>
        /// A path already ending in Profil.xml, in any letter case, is returned as is; any other
        /// path is treated as a folder and gets Profil.xml appended, so "D:\db\T1" becomes
        /// "D:\db\T1\Profil.xml".
        /// </summary>
        private string CheckProfilename(string ProfileFileName) {
            if (ProfileFileName != null && ProfileFileName.EndsWith("Profil.xml", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                return ProfileFileName;
            }
            else
            {
                return System.IO.Path.Combine(ProfileFileName, "Profil.xml");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the complete DataBasefolder is avaiable.
        /// </summary>
        /// <value><c>true</c> if [data base root avaiable]; otherwise, <c>false</c>.</value>
        public bool DataBaseRootAvaiable {
            get {
                return Directory.Exists(DataBaseFolderRoot);
            }
        }

        public bool DataBaseFolderAvaiable
        {
            get
            {
                return Directory.Exists(DataBaseFolder);   
            }
        }


        public DataAdapterFast(string DataBaseFolder, string DataBaseFolderRoot)
        {
            // The list and the table must exist before LoadProfiles fills them. Because
            // LoadProfiles is virtual, an override runs here before the deriving class's
            // constructor body.
            _clProfile = new System.Collections.Generic.List<TransformerFast>();
            MakeTable();
            
            _DataBaseFolder = DataBaseFolder;
            _DataBaseFolderRoot = DataBaseFolderRoot;

            // If the folder is missing, the adapter starts with an empty list.
            if (Directory.Exists(DataBaseFolder))
            {
                LoadProfiles();
            }

        }

        [Obsolete("Noch zu definieren", true)]
        public void Save()
        {
        }

        /// <summary>
        /// Null is ignored. Otherwise the item is appended without a duplicate check and
        /// TransformerAdded is raised; TransformersChanged waits for ReportTransformerChanges.
        /// </summary>
        public void AddTransformer(TransformerFast trafo) {
            if (trafo == null) {
                return;
            }
            _clProfile.Add(trafo);
             this.OnTransformerAdding(trafo);
        }

        public void AddTransformer(string FileNameProfil)
        {
            TransformerFast tmpTrafo = new TransformerFast(this.Profile);
            tmpTrafo.LoadXML(CheckProfilename(FileNameProfil)); 
            // An existing entry with the same Guid is removed first, so this path keeps one entry
            // per Guid; TransformerRemoved fires before TransformerAdded.
            TransformerFast trafo2Del = GetTransformer(tmpTrafo.ProfilRow.Guid);
            if (trafo2Del != null)
            {
                RemoveTransformer(trafo2Del);
            }
            
            
            AddTransformer(tmpTrafo);

        }
        /// <summary>
        /// When an entry's stored file name equals the argument, that entry is reloaded in place.
        /// Otherwise the profile is added as new, and the summary event fires only if flags are
        /// pending.
        /// </summary>
        public void ReloadTransformer(string FileNameProfil) {
            foreach (TransformerFast tf in _clProfile) {
                if (tf._FileName == FileNameProfil) {
                    tf.LoadXML(FileNameProfil);
                    // Passing true raises TransformersChanged although membership is unchanged, so
                    // handlers may receive false for both flags.
                    ReportTransformerChanges(true);
                    return;
                }
            }
            AddTransformer(FileNameProfil);
            ReportTransformerChanges();


        }

        public void RemoveTransformer(TransformerFast trafo)
        {
            _clProfile.Remove(trafo);
            this.OnTransformerRemoving(trafo);
        }

        public void ClearTransformers()
        {
            // TransformerRemoved fires for each item before the list is emptied, so handlers can
            // still see the item in Transformers. One summary event follows.
            foreach (TransformerFast trafo in _clProfile) {
                this.OnTransformerRemoving(trafo);
            }
            _clProfile.Clear();
            this.ReportTransformerChanges();
            System.GC.Collect();
        }

        /// <summary>
        /// Removes the entry and, when asked, deletes its folder through
        /// Transformer.ClearDirectory. Assigning null to the parameter only clears the local copy.
        /// No summary event is raised here.
        /// </summary>
        public void DeleteTransformer(TransformerFast Transformer, bool DeleteDirectory)
        {
            this.RemoveTransformer(Transformer);
            if (DeleteDirectory)
            {
                Peldetix.DataAdapter.Transformer.ClearDirectory(Transformer.TransformerFolder);
            }
            Transformer = null;
            System.GC.Collect();
        }

        public TransformerFast GetTransformerEquals(TransformerFast Transformer)
        {
            return GetTransformer(Transformer.ProfilRow.Guid);
        }

        /// <summary>
        /// Linear search that returns the first match and skips entries without a profile row; any
        /// exception while enumerating yields null.
        /// </summary>
        public TransformerFast GetTransformer(int Guid)
        {

            try
            {
                foreach (TransformerFast trafo in _clProfile)
                {
                    if (trafo.ProfilRow != null && trafo.ProfilRow.Guid == Guid)
                    {
                        return trafo;
                    }
                }
            }
            catch { }
            return null;


        }

        public TransformerFast GetTransformer(TrafoProfilStructure.ProfilesRow Profil)
        {
            if (Profil != null)
            {
                return GetTransformer(Profil.Guid);
            }
            return null;

        }

        public TrafoProfilStructure.ProfilesRow[] GetProfiles()
        {
            // The result has the same order as Transformers, and holds null wherever an entry has
            // no profile row.
            int n = _clProfile.Count;
            Peldetix.DataAdapter.TrafoProfilStructure.ProfilesRow[] tp = 
                new Peldetix.DataAdapter.TrafoProfilStructure.ProfilesRow[n];
            for (int j = 0; j < n; j++)
            {
                tp[j] = _clProfile[j].ProfilRow;
            }
            return tp;

        }

        /// <summary>
        /// Loads the profiles.
        /// </summary>
        [System.Obsolete("use LoadProfiles()", true)]
        protected virtual void LoadProfiles(bool bLoadTrafoChecks, bool bLoadMeasurements)
        {

        }
        /// <summary>
        /// Loads the profiles.
        /// </summary>
        [Obsolete("use LoadProfiles()", true)]
        protected virtual void LoadProfiles(bool bLoadTrafoChecks, bool bLoadMeasurements, bool bProfileOnly)
        {
        }

        /// <summary>
        /// For each subfolder a profile is loaded. If one with the same Guid is already listed, the
        /// one whose file is newer wins. Equal timestamps, or a failure to read them, let the new
        /// one replace the old.
        /// </summary>
        protected virtual void LoadProfiles()
        {
            if (!Directory.Exists(DataBaseFolder)) {
                return;
            }
            // DoEvents processes pending window messages so the UI stays responsive during a long
            // scan.
            Application.DoEvents();
            Peldetix.DataAdapter.Misc.Zeitmessung zm = new Peldetix.DataAdapter.Misc.Zeitmessung();
            string[] dirs = Directory.GetDirectories(DataBaseFolder);
            TransformerFast TrafoFound, TrafoNew;
            foreach (string SubDir in dirs)
            {
               
                if (Directory.Exists(SubDir))
                {
                    TrafoNew = LoadProfil(SubDir);
                    if (TrafoNew != null && TrafoNew._Successful)
                    {
                        TrafoFound = GetTransformer(TrafoNew.ProfilRow.Guid);
                        if (TrafoFound != null) {
                            // don't use found profile, if found one is newer than new one
                            try {
                                if (File.GetLastWriteTime(TrafoFound._FileName) > File.GetLastWriteTime(TrafoNew._FileName)) {
                                    continue;
                                }
                            } catch { }
                            // This removes directly from the list rather than calling
                            // RemoveTransformer, so no TransformerRemoved event or removed flag is
                            // raised for the replaced entry.
                            _clProfile.Remove(TrafoFound);
                        }
                        // add from file

                        UpdateNewestResultDate(TrafoNew);
                        // UpdateNewestResultDate runs first, so TransformerAdded handlers already
                        // see DateLastResult and UnsafeData.
                        AddTransformer(TrafoNew);

                        zm.Capture();
                        Application.DoEvents();
                    }
                    else
                    {
                        // Handles a folder whose profile did not load: an empty folder is deleted.
                        // Otherwise the Guid is parsed as hex from the first 8 characters of the
                        // folder name, so "0000001A_x" gives 26. The entry is then added anyway.
                        // Any failure here, such as a short or non-hex name, is swallowed and the
                        // folder is skipped.
                        try
                        {

                            if (Directory.GetFiles(SubDir).Length == 0)
                            {
                                Directory.Delete(SubDir);
                            }
                            else
                            {
                                int nGuid = System.Convert.ToInt32(Path.GetFileName(SubDir).Substring(0, 8), 16);
                                TrafoNew.ProfilRow.Guid = nGuid;
                                AddTransformer(TrafoNew);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            // One summary event covers the whole scan.
            this.ReportTransformerChanges();
        }

        /// <summary>
        /// Load failures are not checked here; callers test _Successful on the result.
        /// </summary>
        public TransformerFast LoadProfil(string Dir)
        {
            TransformerFast Trafo = new TransformerFast(Profile);
            Trafo.LoadXML(CheckProfilename(Dir));
			return Trafo;
        }

        public string[] GetProfilDirectory(int Guid)
        {
            return Transformer.GetProfilDirectory(DataBaseFolder, Guid);
        }

        /// <summary>
        /// Derives two values from the transformer folder. UnsafeData is set from the folder's
        /// Archive attribute. DateLastResult comes from the newest date found in TC_*M.xml file
        /// names.
        /// </summary>
        public void UpdateNewestResultDate(TransformerFast tmpTrafo)
        {
            Peldetix.DataAdapter.Misc.Zeitmessung zm = new Peldetix.DataAdapter.Misc.Zeitmessung();
            try
            {

                tmpTrafo.UnsafeData = false;
                string[] MeasFiles = Directory.GetFiles(tmpTrafo.TransformerFolder, "TC_*M.xml");
                zm.Capture();
                DirectoryInfo di = new DirectoryInfo(tmpTrafo.TransformerFolder);
                if ((di.Attributes & FileAttributes.Archive) == FileAttributes.Archive) {
                    tmpTrafo.UnsafeData = true;
                }
                zm.Capture();
                int max = 0;
                foreach (string File in MeasFiles) {
                    string filename = Path.GetFileNameWithoutExtension(File);
                    // The name is split on '_' and '-', and the fourth piece is read as yymmdd;
                    // for example, "TC_1_2_120304-M" yields 120304.
                    string daten = filename.Split('_', '-')[3];  // yymmdd
                    int ymd = int.Parse(daten);
                    if (max < ymd){
                        max = ymd;
                    }
                }
                // With no measurement files, max stays 0 and the date is left unchanged. Otherwise
                // 120304 becomes year 2000+12, month 3, day 4. A parse error aborts the loop
                // silently, leaving UnsafeData already set.
                if (max > 101) {
                    tmpTrafo.ProfilRow.DateLastResult = new DateTime(2000 + max / 10000, (max / 100) % 100, (max % 100));
                }
            }
            catch { }
            zm.Capture();
        }

        #region Events

        /// <summary>
        /// Occurs when a transformer is added.
        /// </summary>
        public event TransformerEventHandler TransformerAdded;
        public event TransformerEventHandler TransformerRemoved;
        public event TransformerChangedEventHandler TransformersChanged;
        /// <summary>
        /// Notifies all receivers of the "TransformerAdded" event.
        /// </summary>
        /// <param name="Transformer">The transformer that was added.</param>
        protected void OnTransformerAdding(TransformerFast Transformer)
        {
            // The flag stays set until ReportTransformerChanges clears it, so several adds
            // collapse into one summary event.
            this.UnReportedChangesAdd = true;
            if (TransformerAdded != null)
            {
                TransformerAdded(Transformer);
            }
        }
        /// <summary>
        /// Notifies all receivers of the "TransformerRemoved" event.
        /// </summary>
        /// <param name="Transformer">The transformer that was removed.</param>
        protected void OnTransformerRemoving(TransformerFast Transformer)
        {
            // As with adding, the flag accumulates until the next report.
            this.UnReportedChangesRemove = true;
            if (TransformerRemoved != null)
            {
                TransformerRemoved(Transformer);
            }
        }
        private bool UnReportedChangesAdd = false;
        private bool UnReportedChangesRemove = false;
        public delegate void TransformerChangedEventHandler(bool Added, bool Removed);

        public void ReportTransformerChanges() {
            ReportTransformerChanges(false);
        }

        public void ReportTransformerChanges(bool always) {
            // The flags are reset even when no handler is attached, so changes made while nobody
            // listens are not reported later.
            if (always || UnReportedChangesAdd || UnReportedChangesRemove) {
                if (TransformersChanged != null) {
                    TransformersChanged(UnReportedChangesAdd, UnReportedChangesRemove);
                }
                this.UnReportedChangesAdd = false;
                this.UnReportedChangesRemove = false;
            }
        }


        #endregion
    }
}
