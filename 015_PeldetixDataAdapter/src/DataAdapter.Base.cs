/*
 * Keeps an in-memory list of Transformer objects, each backed by one subfolder of DataBaseFolder,
 * and raises TransformerAdded and TransformerRemoved as entries come and go. The constructor can
 * fill the list through LoadProfiles, which builds a Transformer per subdirectory, keeps the one
 * with the newer profile file when two share a Guid, sets its last-result date from its TC_ file
 * names and removes empty folders that hold no profile. The AddTransformer overloads create
 * transformers, wrap profile rows, or merge a transformer from elsewhere into this folder, with
 * Master and the profile's Owner and Creator deciding whether its profile is written. Static
 * helpers turn WS values into short or long names for a culture. Subclasses supply Master and
 * GetProcessorId; the processor id is given to new transformers and compared with profile owners.
 */
using System;
using System.IO;
using System.Collections;
using Peldetix.DataAdapter.Misc;
using System.Windows.Forms;
using System.Globalization;
using System.Xml.Linq;
using System.Linq;

namespace Peldetix.DataAdapter
{
    public abstract class DataAdapter
    {
        public delegate void TransformerEventHandler(Transformer Transformer);

        /// <summary>
        /// Set only by the constructor; every path built by this class, and every Transformer it
        /// creates, uses this folder.
        /// </summary>
        private string _DataBaseFolder;
        private string _DataBaseFolderRoot;
		/// <summary>
		/// These tables are indexed by (int)WS and hold five entries, so only No through Quaternary
		/// have names here; the WS name helpers fall back to the enum name for the rest. They are
		/// public static arrays, so replacing an entry changes the result for every caller.
		/// </summary>
		public static string[] WS_LongNames_de = new string[] { "No", "Primär", "Sekundär", "Tertiär", "4." };
		public static string[] WS_LongNames_en = new string[] { "No", "Primary", "Secondary", "Tertiary", "4th" };
		public static string[] WS_ShrtNames_de = new string[] { "No", "Pri", "Sek", "Ter", "4. " };
		public static string[] WS_ShrtNames_en = new string[] { "No", "Pri", "Sec", "Ter", "4th" };

		/// <summary>
		/// When true, AddTransformer(Transformer, bool) writes the profile of an already known
		/// transformer without checking Owner or Creator.
		/// </summary>
		public abstract bool Master {
			get;
		}
		/// <summary>
		/// Passed into newly created transformers and compared with Profil.Owner when deciding
		/// whether a merged profile may be saved.
		/// </summary>
		public abstract string GetProcessorId();

        #region Constructors
        public DataAdapter(string DataBaseFolder, string DataBaseFolderRoot, bool bLoadProfiles, bool bLoadMeasurements, bool bLoadResults) :
            this(DataBaseFolder, DataBaseFolderRoot, bLoadProfiles, bLoadMeasurements, bLoadResults, false)
        {
        }

        /// <summary>
        /// LoadProfiles is virtual and is called here, so an override in a subclass runs before
        /// that subclass's own constructor body has run.
        /// </summary>
        public DataAdapter(string DataBaseFolder, string DataBaseFolderRoot, bool bLoadProfiles, bool bLoadMeasurements, bool bLoadResults, bool bProfilOnly)
        {
            _DataBaseFolder = DataBaseFolder;
            _DataBaseFolderRoot = DataBaseFolderRoot;

            if (bLoadProfiles && Directory.Exists(DataBaseFolder))
            {
                // The constructor's bLoadMeasurements and bLoadResults go into LoadProfiles'
                // bLoadTrafoChecks and bLoadMeasurements parameters, in that order. If the folder
                // does not exist, the list starts empty and no error is raised.
                LoadProfiles(bLoadMeasurements, bLoadResults, bProfilOnly);
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised synchronously through OnTransformerAdding and OnTransformerRemoving, so handlers
        /// run before the calling method returns.
        /// </summary>
        public event TransformerEventHandler TransformerAdded;
        public event TransformerEventHandler TransformerRemoved;
        #endregion

        #region Properties

        public string DataBaseFolder
        {
            get
            {
                return _DataBaseFolder;
            }
        }

        /// <summary>
        /// Checks the disk on every read instead of caching the result.
        /// </summary>
        public bool DataBaseFolderAvaiable
        {
            get
            {
                return Directory.Exists(DataBaseFolder);
            }
        }

        public string DataBaseFolderRoot
        {
            get
            {
                return _DataBaseFolderRoot;
            }
        }

        public bool DataBaseRootAvaiable
        {
            get
            {
                return Directory.Exists(DataBaseFolderRoot);
            }
        }

        public Transformer[] Transformers
        {
            get
            {
                // Each call returns a new array. Reordering or replacing its slots does not change
                // the internal list, but its elements are the same Transformer objects the adapter
                // holds.
                return (Transformer[])_Transformers.ToArray(typeof(Transformer));
            }
        }

        /// <summary>
        /// Has eleven values, while the name tables above have five, so Quinary and later always
        /// take the fallback branches of the name helpers.
        /// </summary>
        public enum WS { No, Primary, Secondary, Tertiary, Quaternary, Quinary, Senary, Septenary, Octonary, Nonary, Denary };

		public static string GetWSShortName(WS ws)
		{
			return GetWSShortName(ws, Culture);
		}

		public static string GetWSShortName(WS ws, CultureInfo culture)
		{
			string[] wsNames = WS_ShrtNames_en;
			// Only a culture whose Name is exactly "de" selects German; a regional culture such as
			// "de-DE" has a different Name and gets English.
			if (culture.Name == "de") { wsNames = WS_ShrtNames_de; }
			// Example: WS.Senary is 6, which is not below the table length of 5, so the result is
			// the first three letters of "Senary", "Sen".
			if ((int)ws < wsNames.Length)
				return wsNames[(int)ws];
			else return ws.ToString().Substring(0, 3);
		}

		public static string GetWSLongName(WS ws)
		{
			return GetWSLongName(ws, Culture);
		}

		public static string GetWSLongName(WS ws, CultureInfo culture)
		{
			string[] wsNames = WS_LongNames_en;
			if (culture.Name == "de") { wsNames = WS_LongNames_de; }
			// Example: WS.Quinary (5) falls outside the table, so the full enum name "Quinary" is
			// returned in any culture.
			if ((int)ws < wsNames.Length)
				return wsNames[(int)ws];
			else return ws.ToString();

		}
		// iSCAN2007 und SpyMark2: Namen der RemoteApp für dieselben Gerätearten (ToString bleibt beim ersten Namen)
		public enum DeviceType
		{
			WindingResistance,
			iSCAN2007 = WindingResistance,
			TurnRatio, 
			SpyMark2 = TurnRatio,
			/// <summary>
			/// Because SpyMark2 is set equal to TurnRatio (1), CAPO continues from there as 2 and
			/// CTT as 3.
			/// </summary>
			CAPO,
			CTT
		};

		public enum WRMode
		{
			NoDef,
			Single,
			Continuous, 
			Multi = Continuous, // Name der RemoteApp für den Dauerbetrieb
			/// <summary>
			/// Multi is set equal to Continuous (2), so Interval takes 3.
			/// </summary>
			Interval
		};

        /// <summary>
        /// The order IEC = 0, ANSI = 1, Australian = 2 matches the order of clStandard.All, so
        /// clStandard.Get((int)s) and clStandard.Get(s) return the same instance.
        /// </summary>
        public enum Standards
        {
            IEC,
            ANSI,
			Australian
        }
        #endregion

        /// <summary>
        /// While this is null, Culture follows CultureInfo.CurrentCulture of the calling thread at
        /// each read; setting it back to null restores that behaviour.
        /// </summary>
        private static CultureInfo _culture = null;
        public static CultureInfo Culture {
            get {
                if (_culture == null)
                {
                    return CultureInfo.CurrentCulture;
                }
                else
                {
                    return _culture;
                }
            }
            set { _culture = value; }
        }

        #region Members 

        /// <summary>
        /// Protected, so subclasses may change it directly. ClearTransformers replaces the whole
        /// list instead of emptying it, so a reference to the old list stops tracking the adapter.
        /// </summary>
        protected ArrayList _Transformers = new ArrayList(1);


        /// <summary>
        /// Appends without any duplicate check and raises TransformerAdded; it does not save
        /// anything itself.
        /// </summary>
        public Transformer AddTransformer(string Name, Standards Standard)
        {
            Transformer tmpTrafo = new Transformer(DataBaseFolder, this.GetProcessorId(), true);

            tmpTrafo.Profil.Name = Name;
            tmpTrafo.Profil.Standard = Standard;

            _Transformers.Add(tmpTrafo);
            OnTransformerAdding(tmpTrafo);

            return tmpTrafo;
        }
        public Transformer AddTransformer(string Name, Standards Standard, string SN, string Location, string Schaltgruppe1, string Schaltgruppe2, Peldetix.DataAdapter.ProfilTypes.VectorGroups VectorGroup, int FirstTap, int LastTap)
        {
            Transformer tmpTrafo = new Transformer(DataBaseFolder, GetProcessorId(), Name, Standard, SN, Location, Schaltgruppe1, Schaltgruppe2, VectorGroup, FirstTap, LastTap);

            _Transformers.Add(tmpTrafo);
            OnTransformerAdding(tmpTrafo);

            return tmpTrafo;
        }
        public Transformer AddTransformer(Transformer Transformer, bool TakeMeas)
        {
			// Loads or drops the incoming object's trafo checks before it is compared and used to
			// build tmpTransformer2, so the measurements take part only when TakeMeas is set.
			if (TakeMeas == true)
			{
				Transformer.LoadTrafoChecks(true);
			}
			else
			{
				Transformer.DeLoadTrafoChecks();
			}

            // A match depends on Transformer.Equals; a match decides between adding a new entry
            // and updating the existing one.
            Transformer tmpTransformer = GetTransformerEquals(Transformer);

            string dirnameTrf = Peldetix.DataAdapter.Transformer.GetTransformerDirectoryName(Transformer.Profil); 

            if (tmpTransformer != null)
            {
                // das Trafo Directory im Zielverzeichnis existiert, auch wenn Daten mit "weniger" aktuellem
                // Datum vorliegen!
                string dirnameSrcTrf = tmpTransformer.TransformerFolder;
                
                // The existing entry's folder is renamed to the name derived from the incoming
                // profile. Example: a folder P\old whose expected name is "new" is moved to P\new.
                // The move is skipped when P\new already exists, and a failed move is ignored, so
                // TransformerFolderSET changes only after a successful move.
                if (!dirnameSrcTrf.EndsWith(dirnameTrf))
                {
                    // aber wird es auch gleich umbenannt (wenn Name nicht passt)
                    string dirnameDstTrf = System.IO.Path.Combine( dirnameSrcTrf.Substring(0, dirnameSrcTrf.LastIndexOf(System.IO.Path.DirectorySeparatorChar)), dirnameTrf);

                    if (System.IO.Directory.Exists(dirnameDstTrf) == false)
                    {
                        try
                        {
                            System.IO.Directory.Move(dirnameSrcTrf, dirnameDstTrf);
                            tmpTransformer.TransformerFolderSET = dirnameDstTrf;
						}
						catch { }
                    }
                }
            }


            // Built against this adapter's DataBaseFolder, so whatever it saves lands in this
            // database and not in the source's folder.
            Transformer tmpTransformer2 = new Transformer(DataBaseFolder, Transformer, true);

            if (tmpTransformer == null)
            {
                _Transformers.Add(tmpTransformer2);
                OnTransformerAdding(tmpTransformer2);

                // A new transformer has its whole set saved. With TakeMeas, each trafo check is
                // then saved once more with the flag true.
                tmpTransformer2.SaveAll();

                if (TakeMeas == true)
                {
					// zur Sicherheit nochmal die TCs durchgehen und alle Messdaten speichern

                    foreach (TrafoProfilStructure.TrafoCheckRow tcr in tmpTransformer2.TrafoChecks)
                    {
                        tmpTransformer2.SaveTrafoCheck(tcr, true);
                    }
                }
            }
            else
            {
				// Sind wir der aktuelle Master dann speichern
				if (Master == true)
				{
					// Profile writes are limited to the master, the owner, or a profile whose
					// Creator differs from its Owner; measurement rows below are saved whenever
					// TakeMeas is set.
					tmpTransformer2.SaveProfil();
				}
				else
				{
					// Wenn wir nicht Master sind dann nur speichern wenn wir Owner sind
					// oder wenn wir den Owner selbst neu anlegen
					if (tmpTransformer2.Profil.Owner == GetProcessorId() ||
						tmpTransformer2.Profil.Creator != tmpTransformer2.Profil.Owner)
					{
						tmpTransformer2.SaveProfil();
					}
				}

                // Meas saving
                if (TakeMeas == true)
                {
                    foreach (TrafoProfilStructure.TrafoCheckRow tcr in tmpTransformer2.TrafoChecks)
                    {
                        tmpTransformer2.SaveTrafoCheck(tcr, true);
                    }
                }

                tmpTransformer2 = null; // dieses Objekt braucht es nicht mehr

                // The existing entry is cleared and reloaded from disk so it reflects what
                // tmpTransformer2 just wrote. The caller gets the list entry it already had, not a
                // new object.
                tmpTransformer._structure.Clear();

                tmpTransformer.LoadProfil();

                // Trafo checks are reloaded even when TakeMeas is false.
                tmpTransformer.LoadTrafoChecks(true);

                // TransformerAdded is raised again for an entry that is already in the list, so
                // handlers can see the same object more than once.
                OnTransformerAdding(tmpTransformer);

                return tmpTransformer;
            }

            return tmpTransformer2;
        }
        /// <summary>
        /// Unlike the other overloads, this one does no duplicate check and raises no
        /// TransformerAdded event.
        /// </summary>
        public Transformer AddTransformer(TrafoProfilStructure.ProfilesRow Profil)
        {
            Transformer tmpTrafo = new Transformer(DataBaseFolder, Profil, true);

            _Transformers.Add(tmpTrafo);
            return tmpTrafo;
        }


        public Transformer AddTransformer(Transformer trafo)
        {
            // When the Guid is already present, the argument is returned unchanged and the
            // existing entry is left in place, so the caller does not receive the instance held in
            // the list.
            if (GetTransformer(trafo.Profil.Guid) != null)
                return trafo;

            _Transformers.Add(trafo);
            OnTransformerAdding(trafo);
            return trafo;
        }

        /// <summary>
        /// The result is parallel to the input. A slot may hold an entry that was already in the
        /// list, not a new object, when AddTransformer found a match.
        /// </summary>
        public Transformer[] AddTransformers(Transformer[] Transformers, bool TakeMeas)
        {
            Transformer[] tmpTransformers = new Transformer[Transformers.Length];

            for (int i = 0; i < Transformers.Length; i++)
            {
                tmpTransformers[i] = AddTransformer(Transformers[i], TakeMeas);
            }

            return tmpTransformers;
        }
        public void AddTransformers(TrafoProfilStructure.ProfilesRow[] Profiles)
        {
            foreach (TrafoProfilStructure.ProfilesRow Profil in Profiles)
            {
                AddTransformer(Profil);
            }
        }

        public void ClearTransformers()
        {
            // Handlers for every old entry run before the list is replaced, so during these calls
            // the entries are still in _Transformers.
            foreach (Transformer tmpTransformer in _Transformers)
            {
                OnTransformerRemoving(tmpTransformer);
            }

            _Transformers = new ArrayList(1);
            GC.Collect();
        }
        /// <summary>
        /// Removal uses Equals, and the event is raised even when the object was not in the list.
        /// With Hard, the profile is deleted before handlers run.
        /// </summary>
        public void DeleteTransformer(Transformer Transformer, bool Hard)
        {
            _Transformers.Remove(Transformer);
            if (Hard)
            {
                Transformer.DeleteProfile();
            }
            OnTransformerRemoving(Transformer);
            Transformer = null;
            GC.Collect();
        }
        public string[] GetProfilDirectory(int Guid)
        {

            return Transformer.GetProfilDirectory(DataBaseFolder, Guid);
        }


        public TrafoProfilStructure.ProfilesRow[] GetProfiles()
        {
            TrafoProfilStructure.ProfilesRow[] tmpProfiles = new TrafoProfilStructure.ProfilesRow[_Transformers.Count];

            for (int i = 0; i < _Transformers.Count; i++)
            {
                tmpProfiles[i] = ((Transformer)_Transformers[i]).Profil;
            }

            return tmpProfiles;
        }
        /// <summary>
        /// Any exception while sorting returns the unsorted profiles from GetProfiles, in list
        /// order, instead of propagating.
        /// </summary>
        public TrafoProfilStructure.ProfilesRow[] GetProfiles(string ColumnName, bool Asc)
        {
            TrafoProfilStructure.ProfilesRow[] tmpProfiles = GetProfiles();

            try
            {
                ArrayList tmpList = new ArrayList();

                for (int i = 0; i < _Transformers.Count; i++)
                {
                    tmpList.Add(tmpProfiles[i]);
                }

                SortWrapper.SortComparer scmp = new SortWrapper.SortComparer(Asc, ColumnName);

                tmpList.Sort(scmp);

                return (TrafoProfilStructure.ProfilesRow[])tmpList.ToArray(typeof(TrafoProfilStructure.ProfilesRow));
            }
            catch
            {
                return tmpProfiles;
            }
        }
        /// <summary>
        /// Returns the first entry with that Guid. Entries whose Profil access throws are skipped
        /// silently.
        /// </summary>
        public Transformer GetTransformer(int Guid)
        {
            foreach (Transformer tmpTransformer in _Transformers)
            {
                try
                {
                    if (tmpTransformer.Profil.Guid == Guid)
                    {
                        return tmpTransformer;
                    }
                }
                catch
                {
                }
            }

            return null;
        }
        public Transformer GetTransformer(TrafoProfilStructure.ProfilesRow Profil)
        {
            foreach (Transformer tmpTransformer in _Transformers)
            {
                try
                {
                    if (tmpTransformer.Profil.Equals(Profil))
                    {
                        return tmpTransformer;
                    }
                }
                catch
                {
                }
            }

            return null;
        }
        /// <summary>
        /// Has no try block, so an exception from an Equals override stops the scan and reaches the
        /// caller.
        /// </summary>
        public Transformer GetTransformerEquals(Transformer Transformer)
        {
            foreach (Transformer tmpTransformer in _Transformers)
            {
                if (tmpTransformer.Equals(Transformer))
                {
                    return tmpTransformer;
                }
            }

            return null;
        }


        public void Save()
        {
            // Saves in list order; an exception from one transformer stops the loop and leaves
            // later ones unsaved.
            foreach (Transformer tmpTransformer in _Transformers)
            {
                tmpTransformer.SaveAll();
            }




        }


        public void UpdateNewestResultDate(Transformer tmpTrafo)
        {
            Zeitmessung z1 = new Zeitmessung();

            try
            {
                // UnsafeData is reset before anything can fail, then set again only when the
                // folder has the Archive attribute. A later parse error therefore still leaves
                // this flag up to date.
                tmpTrafo.Profil.UnsafeData = false;

                string[] fileNames = Directory.GetFiles(tmpTrafo.TransformerFolder, "TC_*M.xml");

                z1.Capture();

                DirectoryInfo di = new DirectoryInfo(tmpTrafo.TransformerFolder);
                if ((di.Attributes & FileAttributes.Archive) == FileAttributes.Archive)
                {
                    tmpTrafo.Profil.UnsafeData = true;
                }

                z1.Capture();

                int intNewest = 0;

                foreach (string str in fileNames)
                {
                    // The fourth field, splitting the file name on underscores and hyphens, must
                    // parse as an integer. Otherwise int.Parse throws, the empty catch ends the
                    // method and DateLastResult keeps its old value.
                    int newest = int.Parse(Path.GetFileNameWithoutExtension(str).Split(new char[] { '_', '-' })[3]);

                    if (intNewest < newest)
                    {
                        intNewest = newest;
                    }
                }

                // With no matching files intNewest stays 0, and every value up to 101 is also
                // skipped, so DateLastResult is left as it was.
                if (intNewest > 101)
                {
                    // The number is read as YYMMDD after 2000. Example: 123456 gives month 34, the
                    // DateTime constructor throws and the catch leaves the date unchanged.
                    tmpTrafo.Profil.DateLastResult = new DateTime(2000 + intNewest / 10000, intNewest / 100 % 100, intNewest % 100);
                }

                z1.Capture();
            }
            catch
            {
            }
        }

        protected virtual void LoadProfiles(bool bLoadTrafoChecks, bool bLoadMeasurements)
        {
            LoadProfiles(bLoadTrafoChecks, bLoadMeasurements, false);
        }

        protected virtual void LoadProfiles(bool bLoadTrafoChecks, bool bLoadMeasurements, bool bProfileOnly)
        {
            // Lets pending window messages run before the scan. Any UI handler that runs here may
            // call back into this adapter.
            Application.DoEvents();
            
            Zeitmessung z = new Zeitmessung();

            foreach (string str in Directory.GetDirectories(DataBaseFolder))
            {
                if (Directory.Exists(str))
                {
                    z.Capture();

                    // A folder without a readable profile yields a Transformer whose Profil is
                    // null; such folders go to the else branch below.
                    Transformer tmpTrafo = new Transformer(str, bLoadTrafoChecks, bLoadMeasurements, bProfileOnly);

                    z.Capture();

                    if (tmpTrafo.Profil != null)
                    {
                        Transformer tmpTrafo2 = GetTransformer(tmpTrafo.Profil.Guid);

                        if (tmpTrafo2 != null)
                        {
                            try
                            {
                                // For two folders with the same Guid, the one already loaded wins
                                // only if its profile file is strictly newer. On a tie, the later
                                // folder replaces it without a TransformerRemoved event. If
                                // reading either time throws, both stay in the list.
                                if (File.GetLastWriteTime(tmpTrafo2.ProfileFilePath) > File.GetLastWriteTime(tmpTrafo.ProfileFilePath))
                                {
                                    continue;
                                }
                                else
                                {
                                    _Transformers.Remove(tmpTrafo2);
                                }
                            }
                            catch { };
                        }


                        // Runs before the entry is added, so TransformerAdded handlers already see
                        // the refreshed UnsafeData and DateLastResult.
                        this.UpdateNewestResultDate(tmpTrafo);


                        z.Capture();

                        _Transformers.Add(tmpTrafo);

                        z.Capture();

                        OnTransformerAdding(tmpTrafo);

                        z.Capture();

                        Application.DoEvents();
                    }
                    else
                    {
                        try
                        {
                            // Only folders with no files are removed. Directory.Delete without
                            // recursion throws when subfolders exist, and that exception is
                            // ignored.
                            if (Directory.GetFiles(str).Length == 0)
                            {
                                Directory.Delete(str);
                            }
                        }
                        catch { }
                    }
                }
            }
        }
        #endregion

        #region Event call functions
        protected void OnTransformerAdding(Transformer Transformer)
        {
            // Checked before invoking, because calling a delegate that has no subscribers would
            // throw.
            if (TransformerAdded != null)
            {
                TransformerAdded(Transformer);
            }
        }
        protected void OnTransformerRemoving(Transformer Transformer)
        {
            if (TransformerRemoved != null)
            {
                TransformerRemoved(Transformer);
            }
        }
        #endregion

        #region DataBaseFolderRootUser
        /// <summary>
        /// Returns DataBaseFolderRoot unless a subclass overrides it.
        /// </summary>
        public virtual string DataBaseFolderRootUser
        {
            get
            {
                return this.DataBaseFolderRoot;
            }
        }
        #endregion
    }
}
