/*
 * Keeps an in-memory list of Transformer objects read from the subfolders of a database folder and
 * keeps that list in step with the disk. The constructor may load every profile subfolder through
 * the overridable LoadProfiles, which keeps the newest profile per Guid and removes empty folders.
 * The AddTransformer overloads either create new entries or merge an imported transformer into an
 * equal existing one, renaming its folder and saving it under the Master and owner rules. Every
 * add path except the ProfilesRow overload and a duplicate-Guid add raises TransformerAdded, and
 * removals raise TransformerRemoved. Static helpers turn WS values into German or English labels,
 * using a shared culture setting.
 */
namespace Peldetix.DataAdapter {
	using System;
	using System.IO;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Schema;
	using System.Xml.Serialization;
    using Peldetix.DataAdapter.Misc;

	public abstract class DataAdapter {

		#region Public Datas
		public enum Standards {
			IEC = 0,
			ANSI = 1,
			Australian = 2
		}

		public enum DeviceType {
			WindingResistance = 0,
			TurnRatio = 1,
			CAPO = 2,
            CTT = 3
		}

		public enum WRMode {
			NoDef = 0,
			Single = 1,
			Continuous = 2,
			Interval = 3
		}

		public enum WS {
			No = 0,
			Primary = 1,
			Secondary = 2,
			Tertiary = 3,
			Quaternary = 4, //Fuer Traffos mit 4 Wicklungen
			Quinary = 5,
			Senary = 6,
			Septenary = 7,
			Octonary = 8,
			Nonary = 9,
			Denary = 10
		}

		public delegate void TransformerEventHandler(Transformer Transformer);

		public event TransformerEventHandler TransformerAdded;
		public event TransformerEventHandler TransformerRemoved;
		#endregion

		#region Public Node
		public DataAdapter(string DataBaseFolder, string DataBaseFolderRoot, bool bLoadProfiles, bool bLoadMeasurements, bool bLoadResults)
			: this(DataBaseFolder, DataBaseFolderRoot, bLoadProfiles, bLoadMeasurements, bLoadResults, false) {
		}

		/// <summary>
		/// LoadProfiles is virtual and is called from this base constructor, so a derived override
		/// runs before the derived class's own constructor body and cannot rely on fields that body
		/// sets. _Transformers already exists at that point because its field initializer runs
		/// first.
		/// </summary>
		public DataAdapter(string DataBaseFolder, string DataBaseFolderRoot, bool bLoadProfiles, bool bLoadMeasurements, bool bLoadResults, bool bProfilOnly) {

			_DataBaseFolder = DataBaseFolder;
			_DataBaseFolderRoot = DataBaseFolderRoot;

			// Nothing is loaded when bLoadProfiles is false or the folder is missing, and the list
			// then stays empty until transformers are added.
			if (bLoadProfiles && Directory.Exists(DataBaseFolder))
				LoadProfiles(bLoadMeasurements, bLoadResults, bProfilOnly);
		}

		public abstract bool Master {
			get;
		}

		public abstract string GetProcessorId();

		public string DataBaseFolder {
			get {
				return _DataBaseFolder;
			}
		}

		public bool DataBaseFolderAvaiable {
			get {
				return Directory.Exists(DataBaseFolder);
			}
		}

		public string DataBaseFolderRoot {
			get {
				return _DataBaseFolderRoot;
			}
		}

		public virtual string DataBaseFolderRootUser {
			get { return DataBaseFolderRoot; }
		}

		public bool DataBaseRootAvaiable {
			get {
				return Directory.Exists(DataBaseFolderRoot);
			}
		}

		/// <summary>
		/// A new array is built on each read, so changing that array leaves _Transformers
		/// unchanged.
		/// </summary>
		public Transformer[] Transformers {
			get {
				return (Transformer[])_Transformers.ToArray(typeof(Transformer));
			}
		}

		/// <summary>
		/// Creates a fresh transformer stamped with this processor's id and sets only its name and
		/// standard. Nothing is written to disk here, so callers must save it later.
		/// </summary>
		public Transformer AddTransformer(string Name, Standards Standard) {
			Transformer tmpTransformer = new Transformer(DataBaseFolder, GetProcessorId(), true);
			tmpTransformer.Profil.Name = Name;
			tmpTransformer.Profil.Standard = Standard;

			_Transformers.Add(tmpTransformer);
			OnTransformerAdding(tmpTransformer);
			return tmpTransformer;
		}

		public Transformer AddTransformer(string Name, Standards Standard, string SN, string Location, string Schaltgruppe1, string Schaltgruppe2,
            ProfilTypes.VectorGroups VectorGroup, int FirstTap, int LastTap) {
			Transformer tmpTransformer = new Transformer(DataBaseFolder, GetProcessorId(), Name, Standard, SN, Location, Schaltgruppe1, Schaltgruppe2, VectorGroup, FirstTap, LastTap);
			_Transformers.Add(tmpTransformer);
			OnTransformerAdding(tmpTransformer);
			return tmpTransformer;
		}

		/// <summary>
		/// Merges a transformer from elsewhere into this database. TakeMeas decides whether its
		/// trafo checks are loaded (and later saved) or dropped before copying. If an equal
		/// transformer is already listed, its folder may be renamed, the copy is saved under the
		/// ownership rules, and the existing object is reloaded and returned. Otherwise the copy is
		/// added, fully saved and returned.
		/// </summary>
		public Transformer AddTransformer(Transformer Transformer, bool TakeMeas) {
			if (TakeMeas)
				Transformer.LoadTrafoChecks(true);
			else
				Transformer.DeLoadTrafoChecks();

			Transformer tmpTransformerEquals = GetTransformerEquals(Transformer);
			if (tmpTransformerEquals != null) {
				string tmpEqualsDir = tmpTransformerEquals.TransformerFolder;
				//Namenskonflikt
				string tmpFileNameDir = Transformer.GetTransformerDirectoryName(Transformer.Profil);
				// The existing folder is renamed when its name no longer ends with the name
				// derived from the incoming profile, and the new folder stays under the same
				// parent. The move is skipped when the target already exists, and a failed move is
				// ignored, leaving TransformerFolder unchanged.
				if (!tmpEqualsDir.EndsWith(tmpFileNameDir)) {
					//Ordner umbenennen
					tmpFileNameDir = Path.Combine(tmpEqualsDir.Substring(0, tmpEqualsDir.LastIndexOf(Path.DirectorySeparatorChar)), tmpFileNameDir);
					if (!Directory.Exists(tmpFileNameDir)) {
						try {
							Directory.Move(tmpEqualsDir, tmpFileNameDir);
							tmpTransformerEquals.TransformerFolderSET = tmpFileNameDir;
						} catch {
						}
					}
				}
			}

			// The copy is built in DataBaseFolder from the incoming transformer. In the merge
			// branch it only serves to write files and is then dropped.
			Transformer tmpTransformer = new Transformer(DataBaseFolder, Transformer, true);
			if (tmpTransformerEquals == null) {

				_Transformers.Add(tmpTransformer);
				OnTransformerAdding(tmpTransformer);

				tmpTransformer.SaveAll();
				if (TakeMeas)
					foreach (TrafoProfilStructure.TrafoCheckRow tmpTrafoCheck in tmpTransformer.TrafoChecks)
						tmpTransformer.SaveTrafoCheck(tmpTrafoCheck, true);

			} else {

				// A master always overwrites the profile. Other processors write it only when they
				// own it or when creator and owner differ. For example, a profile created and
				// owned by another processor id is left as it is on disk.
				if (Master)
					tmpTransformer.SaveProfil();
				else {
					//Nur eigene Daten schreiben, nicht die fremden übersteuern
					if (tmpTransformer.Profil.Owner == GetProcessorId() || tmpTransformer.Profil.Creator != tmpTransformer.Profil.Owner)
						tmpTransformer.SaveProfil();
				}

				if (TakeMeas)
					foreach (TrafoProfilStructure.TrafoCheckRow tmpTrafoCheck in tmpTransformer.TrafoChecks)
						tmpTransformer.SaveTrafoCheck(tmpTrafoCheck, true);

				// The existing entry is cleared and reloaded from disk so that it reflects what
				// the copy just wrote. TransformerAdded is then raised again for this already
				// listed object.
				tmpTransformer = null;
				tmpTransformerEquals._structure.Clear();
				tmpTransformerEquals.LoadProfil();
				tmpTransformerEquals.LoadTrafoChecks(true);

				OnTransformerAdding(tmpTransformerEquals);
				return tmpTransformerEquals;
			}
			return tmpTransformer;
		}

		/// <summary>
		/// Adds the entry without raising TransformerAdded and without checking for an existing
		/// Guid.
		/// </summary>
		public Transformer AddTransformer(TrafoProfilStructure.ProfilesRow Profil) {
			Transformer tmpTransformer = new Transformer(DataBaseFolder, Profil, true);
			_Transformers.Add(tmpTransformer);
			return tmpTransformer;
		}

		/// <summary>
		/// When an entry with the same Guid is already listed, the passed object is returned
		/// without being added or announced. The caller may therefore hold an object that is not in
		/// the list.
		/// </summary>
		public Transformer AddTransformer(Transformer trafo) {
			if (this.GetTransformer(trafo.Profil.Guid) != null) {
				return trafo;
			}

			_Transformers.Add(trafo);
			OnTransformerAdding(trafo);

			return trafo;
		}

		/// <summary>
		/// Each element is the result of the merging overload, so it may be an already listed
		/// transformer rather than a new copy.
		/// </summary>
		public Transformer[] AddTransformers(Transformer[] Transformers, bool TakeMeas) {
			Transformer[] tmpTransformers = new Transformer[Transformers.Length];
			for (int i = 0; i < Transformers.Length; i++)
				tmpTransformers[i] = AddTransformer(Transformers[i], TakeMeas);
			return tmpTransformers;
		}

		public void AddTransformers(TrafoProfilStructure.ProfilesRow[] Profiles) {
			foreach (TrafoProfilStructure.ProfilesRow tmpProfilRow in Profiles)
				AddTransformer(tmpProfilRow);
		}

		/// <summary>
		/// Subscribers get TransformerRemoved for every entry before the list is replaced by an
		/// empty one; nothing on disk is touched.
		/// </summary>
		public void ClearTransformers() {
			foreach (Transformer tmpTransformer in _Transformers)
				OnTransformerRemoving(tmpTransformer);

			_Transformers = new ArrayList(1);
			GC.Collect();
		}

		/// <summary>
		/// The entry leaves the list before its profile files are deleted (only when Hard) and
		/// before TransformerRemoved is raised. Setting the parameter to null further down only
		/// clears the local reference.
		/// </summary>
		public void DeleteTransformer(Transformer Transformer, bool Hard) {
			_Transformers.Remove(Transformer);
			if (Hard)
				Transformer.DeleteProfile();

			OnTransformerRemoving(Transformer);


			Transformer = null;
			GC.Collect();
		}

		public string[] GetProfilDirectory(int Guid) {
			return Transformer.GetProfilDirectory(DataBaseFolder, Guid);
		}

		public TrafoProfilStructure.ProfilesRow[] GetProfiles() {
			TrafoProfilStructure.ProfilesRow[] tmpProfilRows = new TrafoProfilStructure.ProfilesRow[_Transformers.Count];
			for (int i = 0; i < _Transformers.Count; i++)
				tmpProfilRows[i] = ((Transformer)_Transformers[i]).Profil;
			return tmpProfilRows;
		}

		/// <summary>
		/// Sorts the profile rows with SortWrapper.SortComparer on the given column. If building
		/// the comparer or sorting throws, the unsorted rows are returned in list order instead.
		/// </summary>
		public TrafoProfilStructure.ProfilesRow[] GetProfiles(string ColumnName, bool Asc) {
			TrafoProfilStructure.ProfilesRow[] tmpProfilRows = GetProfiles();
			try {
				ArrayList tmpProfilRowsList = new ArrayList();
				for (int i = 0; i < _Transformers.Count; i++)
					tmpProfilRowsList.Add(tmpProfilRows[i]);

				SortWrapper.SortComparer tmpSortComparer = new SortWrapper.SortComparer(Asc, ColumnName);
				tmpProfilRowsList.Sort(tmpSortComparer);
				return (TrafoProfilStructure.ProfilesRow[])tmpProfilRowsList.ToArray(typeof(TrafoProfilStructure.ProfilesRow));
			} catch {
				return tmpProfilRows;
			}
		}

		/// <summary>
		/// Searches the list in order by Guid. An entry whose profile access throws is skipped, and
		/// null means no match.
		/// </summary>
		public Transformer GetTransformer(int Guid) {
			foreach (Transformer tmpTransformer in _Transformers) {
				try {
					if (tmpTransformer.Profil.Guid == Guid)
						return tmpTransformer;
				} catch {
				}
			}
			return null;
		}

		public Transformer GetTransformer(TrafoProfilStructure.ProfilesRow Profil) {
			foreach (Transformer tmpTransformer in _Transformers) {
				try {
					if (tmpTransformer.Profil.Equals(Profil))
						return tmpTransformer;
				} catch {
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first listed entry that Transformer.Equals reports as equal to the argument,
		/// or null.
		/// </summary>
		public Transformer GetTransformerEquals(Transformer Transformer) {
			foreach (Transformer tmpTransformer in _Transformers)
				if (tmpTransformer.Equals(Transformer))
					return tmpTransformer;
			return null;
		}

		public void Save() {
			foreach (Transformer tmpTransformer in _Transformers)
				tmpTransformer.SaveAll();
		}

		/// <summary>
		/// Recomputes UnsafeData and DateLastResult from the transformer folder. UnsafeData is
		/// first reset, then set when the folder has the Archive attribute. Any exception, such as
		/// a missing folder or a file name whose fourth part is not a number, ends the method
		/// silently with whatever was already set.
		/// </summary>
		public void UpdateNewestResultDate(Transformer tmpTrafo) {
            Zeitmessung zm = new Zeitmessung();
			try {
				tmpTrafo.Profil.UnsafeData = false;

				string[] tmpFiles = Directory.GetFiles(tmpTrafo.TransformerFolder, "TC_*M.xml");
                zm.Capture();

				DirectoryInfo dInf = new DirectoryInfo(tmpTrafo.TransformerFolder);
				if ((dInf.Attributes & FileAttributes.Archive) == FileAttributes.Archive)
					tmpTrafo.Profil.UnsafeData = true;

                zm.Capture();

				int maxResult = 0;
				foreach (string file in tmpFiles) {
					// Each name is split on '_' and '-' and its fourth part parsed as an integer;
					// the largest value over all matching files wins.
					int tmpResult = int.Parse(Path.GetFileNameWithoutExtension(file).Split(new char[] { '_', '-' })[3]);
					if (maxResult < tmpResult)
						maxResult = tmpResult;
				}

				// The value is read as two-digit year, month and day: 240315 gives year 2000 + 24,
				// month 3, day 15. Values of 101 or less, including the case of no files at all,
				// leave DateLastResult untouched. An impossible month or day makes the DateTime
				// constructor throw, which the catch swallows.
				if (maxResult > 101)
					tmpTrafo.Profil.DateLastResult = new DateTime(2000 + maxResult / 10000, (maxResult / 100) % 100, maxResult % 100);
                zm.Capture();
			} catch {
			}
		}

		#endregion
		#region Private Datas
		private string _DataBaseFolder;
		private string _DataBaseFolderRoot;

		/// <summary>
		/// Shared with derived classes. It must hold only Transformer objects, because the casts
		/// elsewhere assume that.
		/// </summary>
		protected ArrayList _Transformers = new ArrayList(1);
		#endregion

		#region Protected Node
		protected virtual void LoadProfiles(bool bLoadTrafoChecks, bool bLoadMeasurements) {
			LoadProfiles(bLoadTrafoChecks, bLoadMeasurements, false);
		}
		/// <summary>
		/// Builds one Transformer per subfolder of DataBaseFolder. When a Guid is already listed,
		/// the entry whose profile file was written later wins. Subfolders without a readable
		/// profile are deleted only when they hold no files. DoEvents lets the Windows Forms
		/// message loop run between folders during long loads.
		/// </summary>
		protected virtual void LoadProfiles(bool bLoadTrafoChecks, bool bLoadMeasurements, bool bProfileOnly) {
            System.Windows.Forms.Application.DoEvents();
            Peldetix.DataAdapter.Misc.Zeitmessung zm = new Peldetix.DataAdapter.Misc.Zeitmessung();
            
            foreach (string directory in Directory.GetDirectories(DataBaseFolder)) {
				if (Directory.Exists(directory)) {
                    zm.Capture();
					Transformer tmpTransformer = new Transformer(directory, bLoadTrafoChecks, bLoadMeasurements, bProfileOnly);
                    zm.Capture();
					if (tmpTransformer.Profil != null) {

						//Es könnte noch einen älteren Profileintrag geben
						Transformer tmpTransformerOLD = GetTransformer(tmpTransformer.Profil.Guid);
						if (tmpTransformerOLD != null) {
							try {
								// If the older entry's file is newer, the freshly read one is
								// dropped. If reading either write time throws, the old entry
								// stays and the new one is still added below.
								if (File.GetLastWriteTime(tmpTransformerOLD.ProfileFilePath) > File.GetLastWriteTime(tmpTransformer.ProfileFilePath))
									continue;
								_Transformers.Remove(tmpTransformerOLD);
							} catch {
							}
						}

						// The result date and UnsafeData are set before the entry becomes visible
						// to TransformerAdded subscribers.
						UpdateNewestResultDate(tmpTransformer);
                        zm.Capture();
						_Transformers.Add(tmpTransformer);
                        zm.Capture();
						OnTransformerAdding(tmpTransformer);
                        zm.Capture();
						System.Windows.Forms.Application.DoEvents();
					} else
						try {
							// Directory.Delete without recursion fails on a folder that still has
							// subfolders. That error is swallowed, so such folders stay.
							if (Directory.GetFiles(directory).Length == 0) {
								Directory.Delete(directory);
							}
						} catch {
						}
				}
			}
		}

		protected void OnTransformerAdding(Transformer Transformer) {
			if (TransformerAdded != null)
				TransformerAdded(Transformer);
		}

		protected void OnTransformerRemoving(Transformer Transformer) {
			if (TransformerRemoved != null)
				TransformerRemoved(Transformer);
		}
		#endregion

		#region Verwaltung der KF-DBs (World in Words)
		private static System.Globalization.CultureInfo _culture = null;
		/// <summary>
		/// A null setting stores no culture, so each read then returns the current thread culture.
		/// </summary>
		public static System.Globalization.CultureInfo Culture {
			get {
				if (_culture == null)
					return System.Globalization.CultureInfo.CurrentCulture;
				return _culture;
			}
			set { _culture = value; }
		}

		/// <summary>
		/// All four arrays have five entries, covering WS values No through Quaternary. Higher
		/// values fall back to the enum name in the getters.
		/// </summary>
		public static string[] WS_LongNames_de = new string[] { "No", "Primär", "Sekundär", "Tertiär", "4." };
		public static string[] WS_LongNames_en = new string[] { "No", "Primary", "Secondary", "Tertiary", "4th" };
		public static string[] WS_ShrtNames_de = new string[] { "No", "Pri", "Sek", "Ter", "4. " };
		public static string[] WS_ShrtNames_en = new string[] { "No", "Pri", "Sec", "Ter", "4th" };

		public static string GetWSLongName(WS ws)
		{
			return GetWSLongName(ws, Culture);
		}

		public static string GetWSLongName(WS ws, System.Globalization.CultureInfo culture) {
			string[] Names = WS_LongNames_en;
			// Only a culture whose Name is exactly "de" selects German. A specific culture such as
			// de-DE has a different Name and gets English.
			if (culture.Name == "de")
				Names = WS_LongNames_de;
			if (((int)ws) < Names.Length)
				return Names[(int)ws];
			return ws.ToString();
		}

		public static string GetWSShortName(WS ws)
		{
			return GetWSShortName(ws, Culture);
		}

		public static string GetWSShortName(WS ws, System.Globalization.CultureInfo culture) {
			string[] Names = WS_ShrtNames_en;
			if (culture.Name == "de")
				Names = WS_ShrtNames_de;
			if (((int)ws) < Names.Length)
				return Names[(int)ws];
			// For values past the arrays, the first three letters of the enum name are used; for
			// example, Quinary gives Qui.
			return ws.ToString().Substring(0, 3);
		}
		#endregion
	}
}
