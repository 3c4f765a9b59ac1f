using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Threading;

using Peldetix.Library.CE.BaseBoards;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Settings;
using ICSharpCode.SharpZipLib.Zip;
using Peldetix.Library.CE.Res;

namespace Peldetix.Library.CE.FirmwareUpdate
{
	/// <summary>
	/// abstract class, that searches the sourcefile on a specific path and copies it to the destination path.
	/// </summary>
	public abstract class FirmwareUpdate
	{
        /// <summary>
        /// the delegate method, which will be called to clean the directory, just before the move, copy or delete 
        /// is called to copy the files to the flash disk
        /// This delegate is only called if the item will be installed.
        /// </summary>
        /// <param name="status"></param>
        public delegate void FirmwareUpdateEvent(FirmwareUpdateStatus status);

        /// <summary>
        /// Event occures, before the sourcefile is copied to the flash directory
        /// </summary>
        public event FirmwareUpdateEvent StartCopyFiles;

        /// <summary>
        /// function to prepare the files. The files are filterd by pattern.
        /// </summary>
        /// <param name="FirmwareFiles"></param>
        private static void PrepareFiles(ArrayList FirmwareFiles, string[] strFiles, string strSearchPattern)
        {
            FirmwareFile f;
            string strFile;
            int nPos;
            foreach (string s in strFiles)
            {
                f = new FirmwareFile();
                f.FileName = s;
                strFile = Path.GetFileNameWithoutExtension(s);
                nPos = strSearchPattern.IndexOf("*");
                f.DisplayName = strFile.Substring(nPos);
                f.SearchPattern = strSearchPattern;
                //try to get version object
                try
                {
                    // A display name that is not a valid version string leaves the default
                    // 0.0.0.0.
                    f.Version = new Version(f.DisplayName);
                }
                catch
                {
                    //could not be parsed
                }
                FirmwareFiles.Add(f);
            }
        }

        /// <summary>
        /// Appends to the list without clearing it. A missing directory ends the call silently, and
        /// any error is swallowed, so the caller sees only what was added before it.
        /// </summary>
        public static void FindFiles(ArrayList FirmwareFiles, string strSearchPattern, string SearchPath)
        {
            if(!Directory.Exists(SearchPath)) return;
            string[] strFiles = null;
            //get all file names
            try
            {
                strFiles = Directory.GetFiles(SearchPath, strSearchPattern);
                PrepareFiles(FirmwareFiles, strFiles, strSearchPattern);
            }
            catch
            {
            }
        }
        /// <summary>
        /// abstract function, which finds the files.
        /// </summary>
        /// <param name="FirmwareFiles"></param>
        public abstract void FindFiles(ArrayList FirmwareFiles, bool bShowError);

		/// <summary>
		/// gets the path of the usbkey directory.
		/// This is the source path.
		/// </summary>
		protected abstract string UPDATE_SOURCE_PATH{get;}

		/// <summary>
		/// gets the path, where the transformer OS files are copied to.
		/// This is the destination path.
		/// </summary>
        protected abstract string UPDATE_DEST_PATH { get;}

		/// <summary>
		/// returns the full path, including filename, of the temporary zip file.
		/// </summary>
		public abstract string TEMP_ZIP_FILENAME{get;}


		/// <summary>
		/// the local path of the loader directory
		/// </summary>
		protected abstract string LOADER_PATH{get;}

		/// <summary>
		/// the search partner for the loader filename.
		/// </summary>
		protected abstract string LOADER_SEARCH_PATTERN{get;}


		/// <summary>
		/// Constructor
		/// </summary>
		public FirmwareUpdate(Config cfg)
		{
		}

		/// <summary>
		/// runs the complete system
		/// </summary>
		public void Run()
		{
            //wait until you can see the dev folder
            while (!FileSystem.DirectoryExists(UPDATE_SOURCE_PATH))
            {
                // Retry repeats the check; Cancel leaves without doing anything.
                if (Forms.MessageBox1.Show(Res.LibCERes.FirmwareUpdate_ConnectUSBKey, Res.LibCERes.FirmwareUpdate_ConnectUSBKeyTitle,
                                           MessageBoxButtons.RetryCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                    return;
            }//while
			//find all update files
			ArrayList arlFirmwareFiles = new ArrayList();
            FindFiles(arlFirmwareFiles, true);
			//if there are no files, break
			if(arlFirmwareFiles.Count==0)
			{
				Forms.MessageBox1.Show(Res.LibCERes.FirmwareUpdate_NoUpdateFound,
					Res.LibCERes.FirmwareUpdate_NoUpdateFoundTitle,
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button1);
				return;
			}//if

			FirmwareUpdateSelector sel = new FirmwareUpdateSelector();
			//the the selected item
			FirmwareFile f = sel.Show(arlFirmwareFiles);
			//exit if there is no selection
			if(f==null)return;
			//clean up the selection form
			sel.Dispose();
			//do the update process
            this.DoUpdate(f, null);
		}//function

        /// <summary>
        /// the method, that does the actual firmware updates.
        /// </summary>
        /// <param name="SelectedFirmwareFile"></param>
        /// <param name="sw"></param>
	    public void DoUpdate(FirmwareFile SelectedFirmwareFile, StreamWriter sw)
	    {
	        Config cfg = Config._config;
	        //exit if there is no version
			if(SelectedFirmwareFile.Version==null) return;
			//otherweise update the process
			using(FirmwareUpdateStatus status = new FirmwareUpdateStatus(sw))
			{
				// A version refused for this hardware stops the update before anything on disk is
				// touched.
				if(SelectedFirmwareFile.Version != null && !isVersionAllowedToInstall(SelectedFirmwareFile.Version,status))
				{
					MessageBox2.Show(
						LibCERes.FirmwareUpdate_WarningOlderVersionTitle,string.Format(LibCERes.FirmwareUpdate_HardwareNotSupported,SelectedFirmwareFile.Version,cfg.GetApplicationVersion),
						MessageBoxButtons.OK);
					return;
				}

				// Only major version 3 below the running application version counts as a
				// downgrade. It needs both the generic confirmation and ShowDownGradeMessage to
				// return OK.
				if(SelectedFirmwareFile.Version != null && SelectedFirmwareFile.Version.Major==3 && SelectedFirmwareFile.Version<cfg.GetApplicationVersion)
				{
					if(MessageBox2.Show(LibCERes.FirmwareUpdate_WarningOlderVersionTitle,
						string.Format(LibCERes.FirmwareUpdate_WarningOlderVersion, SelectedFirmwareFile.Version, cfg.GetApplicationVersion),
						MessageBoxButtons.OKCancel) != DialogResult.OK)
					{
						return;
					}

					if(this.ShowDownGradeMessage(SelectedFirmwareFile.Version,status) != DialogResult.OK)
					{
						return;
					}
				}

				//first show the status window.
				status.Show();
				// Lets the status window paint before the long blocking file work below.
				Application.DoEvents();
				//call the cleanupdirectory delegate	
				if(StartCopyFiles != null) StartCopyFiles(status);	
		
				//check if the directory can be created
				if(!FileSystem.CheckAndCreateTransformerFolder(UPDATE_DEST_PATH))
				{
					this.ShowError(string.Format(LibCERes.FirmwareUpdate_DirectoryError,UPDATE_DEST_PATH));
					return;
				}//if

				// Old files are removed so the extracted update does not mix with the previous
				// contents.
				status.AppendLine(LibCERes.FirmwareUpdate_CleanUpdateDirectory);
				//clean up directory
				if(!FileSystem.ClearDirectory(UPDATE_DEST_PATH))
				{
					this.ShowError(string.Format(LibCERes.FirmwareUpdate_FileDeleteError,UPDATE_DEST_PATH));
					return;
				}//if

				//start copying the file
				status.AppendLine(LibCERes.FirmwareUpdate_CopyUpdateFile);
				try
				{
					// File.Copy without overwrite fails if the temporary zip is still present from
					// an earlier run, which ends the update with the copy error.
					File.Copy(SelectedFirmwareFile.FileName,TEMP_ZIP_FILENAME);
				}
				catch
				{
					this.ShowError(LibCERes.FirmwareUpdate_FileCopyError);
					return;
				}

				//start extraction of files
				status.AppendLine(LibCERes.FirmwareUpdate_ExtractFiles);
				FastZip z;
				try
				{
					z = new FastZip();
					// An empty file filter extracts every entry.
					z.ExtractZip(TEMP_ZIP_FILENAME,UPDATE_DEST_PATH,string.Empty);

				}
				catch
				{
					this.ShowError(LibCERes.FirmwareUpdate_FileExtractError);
					return;
				}

				//delete the temporary file
				try
				{
					// The temporary zip is kept if extraction fails, so Unzip can retry from it.
					File.Delete(TEMP_ZIP_FILENAME);
				}
				catch
				{
					this.ShowError(LibCERes.FirmwareUpdate_ZipFileDeleteError);
					return;
				}

				//find loader in new directory and install it
				status.AppendLine(LibCERes.FirmwareUpdate_InstallLoader);
				try
				{
					// Only the first matching loader is used. It is copied and run only if a file
					// of that name is not yet in LOADER_PATH; an existing one is neither replaced
					// nor rerun.
					string[] strLoader =  Directory.GetFiles(UPDATE_DEST_PATH,LOADER_SEARCH_PATTERN);
					//take the first file
					if(strLoader.Length>0)
					{
						string strLoaderFile = strLoader[0];
						//copy file to loader directory
						string strDest = Path.Combine(LOADER_PATH,Path.GetFileName(strLoaderFile));
						if(!FileSystem.FileExists(strDest))
						{
							File.Copy(strLoaderFile,strDest);
							//execute loader
							if(! WinCE.ExecuteApplication(strDest,"/i /s",true))
							{
								//couldnt register the loader
								this.ShowError(LibCERes.FirmwareUpdate_LoaderRegisterError);
								return;
							}
						}
					}
				}
				catch
				{
					this.ShowError(LibCERes.FirmwareUpdate_LoaderInstallError);
					return;
				}

				// Create a special flag file, so that the system waits for the SD card
				// to be present on the next startup.
				status.AppendLine(LibCERes.FirmwareUpdate_SDWaitFlag);
				{
					Peldetix.Library.CE.BaseBoards.IBaseBoard board = ActualBaseBoard.ActBaseBoard;
					// The flag file is written only when the board's update path is on the SD
					// card.
					if (board.PathUpdate.StartsWith(@"\SD Card"))
					{
						using (StreamWriter sw1 = File.CreateText(Path.Combine(LOADER_PATH, @"WaitSD.crd")))
						{
							sw1.WriteLine("test");
							sw1.Flush();
						}
					}
				}
                //Writing Log for Firmware Update
                if (SelectedFirmwareFile.Version.Major == 0 && SelectedFirmwareFile.Version.Minor == 0)
                {
                    // Version 0.0 means the display name did not parse, so no target version is
                    // logged.
                    Log.WriteLogFile(new string[] { String.Format("Firmwareupdate: {0} From:{1}", DateTime.Now.ToShortDateString(), SelectedFirmwareFile.DisplayName), ""});
                }
                else
                {
                    Log.WriteLogFile(new string[] { String.Format("Firmwareupdate: {0} From:{1} To:{2}", DateTime.Now.ToShortDateString(), cfg.GetApplicationVersion.ToString(4), SelectedFirmwareFile.Version.ToString(4)), "" });
                }
				
				//reboot the system
				status.AppendLine(LibCERes.FirmwareUpdate_RebootSystem);
				
			}//using

			// Reached only when every step succeeded; any early return closes the status window
			// without rebooting. The using block has ended here, so the status window is disposed
			// before suspend and reboot.
			WinCE.Suspend();
			Thread.Sleep(4000);
			RebootForm.Reboot();
		}//function

        /// <summary>
        /// if the update process does not work, run this.
        /// </summary>
		public void Unzip()
		{
			// Manual recovery that repeats the extraction. It works only while the temporary zip
			// still exists, that is, after a failure between copying and deleting it.
			FastZip z = new FastZip();
			z.ExtractZip(TEMP_ZIP_FILENAME,UPDATE_DEST_PATH,string.Empty);
		}//function


		/// <summary>
		/// Function to show the error message.
		/// </summary>
		protected void ShowErrorUSBKeyAccessError()
		{
			this.ShowError(LibCERes.FirmwareUpdate_USBKeyAccessError);
		}

		/// <summary>
		/// Function to show the error message.
		/// </summary>
		/// <param name="strMessage"></param>
		private void ShowError(string strMessage)
		{
			Forms.MessageBox1.Show(strMessage,
				LibCERes.FirmwareUpdate_ErrorTitle,
				MessageBoxButtons.OK,
				MessageBoxIcon.Error,
				MessageBoxDefaultButton.Button1);
		}//function

        /// <summary>
        /// Shows a message to the user, if he is trying to downgrade the application.
        /// This method must return <c>DialogResult.OK</c> so that the update process will continue.
        /// </summary>
        /// <param name="NewFirmware"></param>
        /// <param name="statuswindow"></param>
        /// <returns></returns>
        public abstract DialogResult ShowDownGradeMessage(Version NewFirmware, FirmwareUpdateStatus statuswindow);

        /// <summary>
        /// returns if the new version can be installed on this hardware
        /// </summary>
        /// <param name="NewFirmware"> the version of the firmware.</param>
        /// <param name="statuswindow"> the status window that might be used to show error messages</param>
        /// <returns> the new version should be installed</returns>
        public abstract bool isVersionAllowedToInstall(Version NewFirmware, FirmwareUpdateStatus statuswindow); 
	}//class
}//namepsace
