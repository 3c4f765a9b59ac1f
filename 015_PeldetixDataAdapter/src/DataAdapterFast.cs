/*
 * Keeps a list of TransformerFast objects, each of which reads its profile XML into one shared
 * ProfilesDataTable held in Profile. The constructor creates that table and, when DataBaseFolder
 * exists, loads a transformer per subfolder, keeping the newest profile file per Guid. Adds and
 * removals raise per-item events and set pending flags. ReportTransformerChanges later sends one
 * TransformersChanged event with those flags and clears them, and the bulk operations call it at
 * their end.
 */
namespace Peldetix.DataAdapter {
	using System;
	using System.IO;
	using System.Xml.Schema;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using Peldetix.DataAdapter.Misc;
	public abstract class DataAdapterFast {

		#region internal Public Data
		public enum Standards {
			IEC = 0,
			ANSI = 1,
			Australian = 2
		}

		public enum DeviceType {
			WindingResistance = 0,
			TurnRatio = 1,
		}

		public delegate void TransformerEventHandler(TransformerFast Transformer);
		public event TransformerEventHandler TransformerAdded;
		public event TransformerEventHandler TransformerRemoved;
		#endregion

		#region Private Data
		/// <summary>
		/// Private auto-property backing the list; the constructor creates it before any load.
		/// </summary>
		private List<TransformerFast> _clProfile { get; set; }
		/// <summary>
		/// One table shared by every TransformerFast built here, so all their profile rows live in
		/// it together.
		/// </summary>
		public TrafoProfilStructure.ProfilesDataTable Profile;
		private string _DataBaseFolderRoot;
		private string _DataBaseFolder;
		public Transformer TempTrafo { get; set; }
		#endregion

		#region Public Node
		public string DataBaseFolderRoot {
			get { return _DataBaseFolderRoot; }
		}

		public virtual string DataBaseFolderRootUser {
			get { return DataBaseFolderRoot; }
		}

		public string DataBaseFolder {
			get { return _DataBaseFolder; }
		}

		public TransformerFast[] Transformers {
			get {
				return _clProfile.ToArray();
			}
		}

		public abstract string GetProcessorId();

		public abstract bool Master {
			get;
		}

		private void MakeTable()
		{
			this.Profile = new TrafoProfilStructure.ProfilesDataTable();
		}

		/// <summary>
		/// Accepts either a profile file path or a folder. A path already ending in Profil.xml,
		/// compared without case, is kept; otherwise Profil.xml is appended, so a folder T1 becomes
		/// T1 plus separator plus Profil.xml. A null argument reaches Path.Combine, which throws.
		/// </summary>
		private string CheckProfilename(string ProfileFileName)
		{
			if ((ProfileFileName != null) && ProfileFileName.EndsWith("Profil.xml", StringComparison.InvariantCultureIgnoreCase))
				return ProfileFileName;
			return Path.Combine(ProfileFileName, "Profil.xml");
		}

		public bool DataBaseRootAvaiable {
			get {
				return Directory.Exists(DataBaseFolderRoot);
			}
		}

		public bool DataBaseFolderAvaiable {
			get {
				return Directory.Exists(DataBaseFolder);
			}
		}

		/// <summary>
		/// The list and table must exist before LoadProfiles runs, because loading adds to the list
		/// and passes the table to each new transformer. LoadProfiles is virtual, so an override
		/// runs before a derived constructor body.
		/// </summary>
		public DataAdapterFast(string DataBaseFolder, string DataBaseFolderRoot)
		{
			this._clProfile = new List<TransformerFast>();
			this.MakeTable();
			_DataBaseFolder = DataBaseFolder;
			_DataBaseFolderRoot = DataBaseFolderRoot;
			if(Directory.Exists(DataBaseFolder))
				LoadProfiles();
		}

		/// <summary>
		/// Marked obsolete as an error, so any call fails to compile.
		/// </summary>
		[Obsolete("Noch zu definieren", true)]
		public void Save()
		{
		}

		/// <summary>
		/// Null is ignored. No Guid check is made, so the same transformer can be listed twice.
		/// </summary>
		public void AddTransformer(TransformerFast trafo)
		{
			if(trafo == null)
				return;
			
			this._clProfile.Add(trafo);
			this.OnTransformerAdding(trafo);
		}
		/// <summary>
		/// The profile is loaded first. Any listed entry with the same Guid is then replaced,
		/// raising TransformerRemoved for it before TransformerAdded for the new one. No batched
		/// report is sent here.
		/// </summary>
		public void AddTransformer(string FileNameProfil)
		{
			TransformerFast trafo = new TransformerFast(this.Profile);
			trafo.LoadXML(CheckProfilename(FileNameProfil));

			var exist = this.GetTransformer(trafo.ProfilRow.Guid);
			if (exist != null)
				this.RemoveTransformer(exist);

			this.AddTransformer(trafo);
		}

		/// <summary>
		/// Finds the entry by exact, case-sensitive match on _FileName. A match is reloaded in
		/// place and reported with always set, because a reload sets neither pending flag.
		/// Otherwise the file is added as new and reported only through the flags.
		/// </summary>
		public void ReloadTransformer(string FileNameProfil)
		{
			foreach (TransformerFast tmpTrafo in _clProfile)
			{
				if (tmpTrafo._FileName == FileNameProfil)
				{
					tmpTrafo.LoadXML(FileNameProfil);
					ReportTransformerChanges(true);
					return;
				}
			}
			AddTransformer(FileNameProfil);
			ReportTransformerChanges();
		}


		public void RemoveTransformer(TransformerFast trafo)
		{
			this._clProfile.Remove(trafo);
			this.OnTransformerRemoving(trafo);
		}

		public void ClearTransformers()
		{
			foreach (TransformerFast tmpTransformer in this._clProfile)
				this.OnTransformerRemoving(tmpTransformer);

            this._clProfile.Clear();
			this.ReportTransformerChanges();
			GC.Collect();
		}

		/// <summary>
		/// Removes the entry from the list, raising TransformerRemoved, before clearing its folder
		/// on disk when DeleteDirectory is set.
		/// </summary>
		public void DeleteTransformer(TransformerFast Transformer, bool DeleteDirectory)
		{
			this.RemoveTransformer(Transformer);
			if (DeleteDirectory)
				Peldetix.DataAdapter.Transformer.ClearDirectory(Transformer.TransformerFolder);
			Transformer = null;
			GC.Collect();
		}

		/// <summary>
		/// Equality here is Guid equality only.
		/// </summary>
		public TransformerFast GetTransformerEquals(TransformerFast Transformer)
		{
			return this.GetTransformer(Transformer.ProfilRow.Guid);
		}

		/// <summary>
		/// Entries with no ProfilRow are skipped. An exception anywhere ends the whole search and
		/// returns null.
		/// </summary>
		public TransformerFast GetTransformer(int Guid)
		{
			try
			{
				foreach (TransformerFast tmpTransformer in this._clProfile)
				{
					if (tmpTransformer.ProfilRow != null)
						if (tmpTransformer.ProfilRow.Guid == Guid)
							return tmpTransformer;
				}
			}
			catch
			{
			}
			return null;
		}

		public TransformerFast GetTransformer(TrafoProfilStructure.ProfilesRow Profil)
		{
			if (Profil != null)
				return this.GetTransformer(Profil.Guid);
			return null;
		}



		public TrafoProfilStructure.ProfilesRow[] GetProfiles()
		{
			int i = this._clProfile.Count;
			TrafoProfilStructure.ProfilesRow[] tmpProfilRows = new TrafoProfilStructure.ProfilesRow[i];
            for (int index = 0; index < i; index++)
                tmpProfilRows[index] = this._clProfile[index].ProfilRow;
            return tmpProfilRows;
		}
		/// <summary>
		/// Calling either of these overloads is a compile error; the parameterless LoadProfiles is
		/// used instead.
		/// </summary>
		[Obsolete("use LoadProfiles()", true)]
		protected virtual void LoadProfiles(bool bLoadTrafoChecks, bool bLoadMeasurements)
		{

		}
		[Obsolete("use LoadProfiles()", true)]
		protected virtual void LoadProfiles(bool bLoadTrafoChecks, bool bLoadMeasurements, bool bProfileOnly)
		{
		}

		/// <summary>
		/// For each subfolder, a successful load competes with any listed entry of the same Guid,
		/// and the one with the later written file stays. Unlike DataAdapter, the old entry is also
		/// removed when reading the write times throws. The single ReportTransformerChanges at the
		/// end batches all adds and removals made here.
		/// </summary>
		protected virtual void LoadProfiles()
		{
			if (!Directory.Exists(DataBaseFolder))
				return;

            System.Windows.Forms.Application.DoEvents();
            Zeitmessung zm = new Zeitmessung();

            var dirs = Directory.GetDirectories(DataBaseFolder);
			foreach (string directory in dirs)
			{
				if (Directory.Exists(directory))
				{
					TransformerFast tmpTransformer = this.LoadProfil(directory);
					if (tmpTransformer != null && tmpTransformer._Successful)
					{
						//Es könnte noch einen älteren Profileintrag geben
						TransformerFast tmpTransformerOLD = this.GetTransformer(tmpTransformer.ProfilRow.Guid);
						if (tmpTransformerOLD != null)
						{
							try
							{
								if (File.GetLastWriteTime(tmpTransformerOLD._FileName) > File.GetLastWriteTime(tmpTransformer._FileName))
									continue;
							}
							catch
							{
							}
							this._clProfile.Remove(tmpTransformerOLD);
						}

						this.UpdateNewestResultDate(tmpTransformer);
						this.AddTransformer(tmpTransformer);
                        
                        zm.Capture();
						System.Windows.Forms.Application.DoEvents();
					}
					else
						try
						{
							// An unsuccessful load in a folder that has files is still listed. The
							// first eight characters of the folder name are parsed as hexadecimal
							// and used as the Guid; for example, 0000002A gives 42. A name shorter
							// than eight characters, non-hex text or a null transformer throws,
							// and the folder is skipped.
							if (Directory.GetFiles(directory).Length == 0)
							{
								Directory.Delete(directory);
							}
							else
							{
                                int guidFromDir = Convert.ToInt32(Path.GetFileName(directory).Substring(0, 8), 16);
                                tmpTransformer.ProfilRow.Guid = guidFromDir;
                                this.AddTransformer(tmpTransformer);
                            }
						}
						catch
						{
						}
				}
			}
			ReportTransformerChanges();
		}

		/// <summary>
		/// Loads the profile without adding it to the list; callers check _Successful.
		/// </summary>
		public TransformerFast LoadProfil(string Dir)
		{
			TransformerFast tmpTransformer = new TransformerFast(Profile);
			tmpTransformer.LoadXML(CheckProfilename(Dir));
			return tmpTransformer;
		}

		public string[] GetProfilDirectory(int Guid)
		{
			return Transformer.GetProfilDirectory(DataBaseFolder, Guid);
		}

		/// <summary>
		/// Follows the same rules as DataAdapter.UpdateNewestResultDate. UnsafeData on the
		/// transformer is reset, then set for a folder with the Archive attribute. DateLastResult
		/// on the row comes from the largest fourth name part of the TC_*M.xml files, and any
		/// exception ends the work silently.
		/// </summary>
		public void UpdateNewestResultDate(TransformerFast tmpTrafo)
		{
            Zeitmessung zm = new Zeitmessung();
            try
			{
				tmpTrafo.UnsafeData = false;

				string[] tmpFiles = Directory.GetFiles(tmpTrafo.TransformerFolder, "TC_*M.xml");
                zm.Capture();

				DirectoryInfo dInf = new DirectoryInfo(tmpTrafo.TransformerFolder);
				if ((dInf.Attributes & FileAttributes.Archive) == FileAttributes.Archive)
					tmpTrafo.UnsafeData = true;
                zm.Capture();

				int maxResult = 0;
				foreach (string file in tmpFiles)
				{
					int tmpResult = int.Parse(Path.GetFileNameWithoutExtension(file).Split(new char[] { '_', '-' })[3]);
					if (maxResult < tmpResult)
						maxResult = tmpResult;
				}

				if (maxResult > 101)
					tmpTrafo.ProfilRow.DateLastResult = new DateTime(2000 + maxResult / 10000, (maxResult / 100) % 100, maxResult % 100);
			}
			catch
			{
			}
            zm.Capture();
		}
		#endregion

		#region Event Addtransformer
		/// <summary>
		/// The flag is set before subscribers run, so a report sent from inside a handler already
		/// includes this add.
		/// </summary>
		protected void OnTransformerAdding(TransformerFast Transformer)
		{
			UnReportedChangesAdd = true;
			if (TransformerAdded != null)
				TransformerAdded(Transformer);
		}
		#endregion
		#region Event Removetransformer
		protected void OnTransformerRemoving(TransformerFast Transformer)
		{
			UnReportedChangesRemove = true;
			if (TransformerRemoved != null)
				TransformerRemoved(Transformer);
		}
		#endregion
		#region Event Datachanged
		public delegate void TransformerChangedEventHandler(bool Added, bool Removed);
		public event TransformerChangedEventHandler TransformersChanged;
		private bool UnReportedChangesAdd = false;
		private bool UnReportedChangesRemove = false;
		/// <summary>
		/// Reports Changes to the structure if changed
		/// </summary>
		public void ReportTransformerChanges()
		{
			this.ReportTransformerChanges(false);
		}
		/// <summary>
		/// Reports Changes to the structure if changed
		/// </summary>
		/// <param name="always">if true changes will always be reported</param>
		public void ReportTransformerChanges(bool always)
		{
			// The arguments are the pending flags, so with always set and nothing pending both are
			// false. The flags are cleared even when nobody is subscribed, so changes made without
			// a subscriber are never reported later.
			if (always || UnReportedChangesAdd || UnReportedChangesRemove)
			{
				if (TransformersChanged != null)
					TransformersChanged(UnReportedChangesAdd, UnReportedChangesRemove);
				UnReportedChangesAdd = false;
				UnReportedChangesRemove = false;
			}
		}
		#endregion
	}//class
}//namespace
