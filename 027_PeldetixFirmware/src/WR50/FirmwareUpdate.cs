/*
 * Runs a firmware update from a USB key. Run prompts until the key is present, checks the battery
 * on WR14 devices, collects matching update zips with FindAllFirmwareFiles and lets the user pick
 * one. DoPhase4 then unpacks the chosen zip, validates it and either starts an installer or
 * reboots the device. DoPhase4 decides where to unpack from free memory and zip size, and stores
 * the resulting paths in instance fields that its later steps read. Most failing steps show a
 * message through ShowError and end the update. DoAutoUpdate reaches DoPhase4 directly after a
 * single confirmation.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using System.Windows.Forms;
using Peldetix.Library.CE.FirmwareUpdate;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.WR50.ResWR;
using Peldetix.Firmware.WR50.DevControl;
using Peldetix.Firmware.WR50.Commands;

#pragma warning disable 618

namespace Peldetix.Firmware.WR50
{
	public class FirmwareUpdate
	{
        /// <summary>
        /// Root-relative archive path that Unzip extracts when it is given no path; unlike
        /// TEMP_ZIP_FILENAME it does not sit under the internal update directory.
        /// </summary>
        internal static string TEMP_ZIP_FILENAME2 = "\\~update.tmp";

        /// <summary>
        /// File-name patterns for update zips on the USB key. DoPhase4 compares the selected file's
        /// SearchPattern with PAT_SEARCH_CF20 exactly, so editing that constant also changes which
        /// files get the platform check.
        /// </summary>
        private const string PAT_SEARCH_CF11    = "Peldetix.Firmware.WR50.Update.*.zip";
		private const string PAT_SEARCH_CF20    = "Peldetix.Firmware.WR50.UpdateA.*.zip";
        private const string PAT_SEARCH_WR50_12 = "Peldetix.Firmware.WR5012.Update.*.zip";
        private const string PAT_SEARCH_WR14    = "Peldetix.Firmware.WR14.Update.*.zip";
        private const string PAT_SEARCH_WRxx    = "Peldetix.Firmware.WRxx.Update.*.zip"; 
        private const string PAT_SEARCH_WR100    = "Peldetix.Firmware.WR100.Update.*.zip";        

        private const string PAT_SEARCH_WRSim = "Peldetix.Firmware.WR5012.Update.Sim.*.zip";

		/// <summary>
		/// Installer and batch paths, set by DoPhase4 for the chosen expansion directory. SRC names
		/// point into DIR_EXPAND; DST names are where the files must end up before the hand-off.
		/// </summary>
		private string FILE_SRC_INSTALL_EXE;
		private string FILE_DST_INSTALL_EXE;
		private string FILE_SRC_UPDATE_BAT;
		private string FILE_DST_UPDATE_BAT;

		/// <summary>
		/// Directory the update zip is extracted into: the internal update directory, or WR_UPDATE
		/// on the USB key when memory is short.
		/// </summary>
		private string DIR_EXPAND;

        private const string UPDATE_CF20_CHECK_FILE = "update.cf20";
        
        /// <summary>
        /// DoPhase4 sets both to the selected file's name, and its copy and delete steps run only
        /// when the two differ.
        /// </summary>
        private string FILE_SRC_WR_ZIP;
		private string FILE_DST_WR_ZIP;

        /// <summary>
        /// Re-read from the board object on each access rather than cached.
        /// </summary>
        private static string DIR_DST_UPDATE_Int
        {
            get
            {                
                return ActualBoard.GetBoard.PathUpdate;                                
            }
        }
        /// <summary>
        /// Fallback extraction folder on the USB key, used when internal memory is too low for the
        /// unpacked update.
        /// </summary>
        private static string DIR_DST_UPDATE_USB
        {
            get
            {
                return Path.Combine(ActualBoard.GetBoard.PathUSBKey,"WR_UPDATE");                
            }
        }
        /// <summary>
        /// Unlike the properties above, this static is read once, when the class is first used.
        /// </summary>
        private static string DIR_SRC_WRLOADER = ActualBoard.GetBoard.PathLoader;
        private static string PAT_SEARCH_WRLOADER = "Peldetix.Loader.*.exe";

        /// <summary>
        /// Temporary archive name inside the internal update directory, resolved again on each
        /// read.
        /// </summary>
        internal static string TEMP_ZIP_FILENAME
        {
            get
            {
                return Path.Combine(DIR_DST_UPDATE_Int,"~update.tmp");
            }
        }

		/// <summary>
		/// Runs the update with the WR14 low-battery check enabled.
		/// </summary>
		public void Run()
		{
            Run(false);
		}

        

        /// <summary>
        /// Set NoBatCheck to true to skip the WR14 low-battery check; the other steps are the same.
        /// </summary>
        public void Run(bool NoBatCheck)
		{
            Config c = Config.GetInstance;
            
			// connect usb key
            do
            {
                // Repeats the prompt until the USB key directory exists. Cancel ends the update
                // before anything is touched.
                if (MessageBox1.Show (MainRes.FirmwareUpdate_ConnectUSBKey,
                    MainRes.FirmwareUpdate_ConnectUSBKeyTitle, 
                    MessageBoxButtons.OKCancel, 
                    MessageBoxIcon.Asterisk, 
                    MessageBoxDefaultButton.Button1) == DialogResult.Cancel) 
					return ;
            } while (!FileSystem.DirectoryExists(ActualBoard.GetBoard.PathUSBKey));

            FirmwareFile SelectedFirmwareFile;

            if (Config.GetInstance.Type == Config.WRTypes.WR14)
            {                                
                DeviceControl wr14 = DeviceControl.GetInstance();
                // Blocks only when all three hold: below 15 percent, charger off, and running on
                // battery. At 14 percent with the charger on, the update proceeds. At 14 percent
                // on battery alone, it stops.
                if (!NoBatCheck && wr14.WR14BatCurrentPercent < 15 && !wr14.WR14ChargerOn && wr14.WR14PowerState == WR14.ePowerStates.ePwrOnBat)
                {
                    MessageBox2.Show(MainRes2.Status_Error,MainRes2.WR14_FirmwareUpdate_BatError,MessageBoxButtons.OK);
                    return;
                }
            }

            
            // serch files
            ArrayList Files = this.FindAllFirmwareFiles();
            // An empty list means no pattern matched in any of the searched folders on the key.
            if(Files.Count == 0) 
			{
				MessageBox1.Show(MainRes.FirmwareUpdate_NoUpdateFound,
                    MainRes.FirmwareUpdate_NoUpdateFoundTitle,
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button1);
				return;
			}			
            FirmwareUpdateSelector fws = new FirmwareUpdateSelector();
            // A null result means the user made no selection, so nothing further happens.
            SelectedFirmwareFile = fws.Show(Files);
            if (SelectedFirmwareFile == null)
                return;
            fws.Dispose();

            DoPhase4(SelectedFirmwareFile);

        }


        /// <summary>
        /// Does the actual install. It checks compatibility, cleans and prepares directories,
        /// extracts the zip, validates the platform marker, moves the installer and data files into
        /// the internal update directory, and then starts install3.exe or reboots. The status
        /// window stays open for the whole method and is disposed on every return.
        /// </summary>
        public void DoPhase4(FirmwareFile SelectedFirmwareFile)
        {
            using (FirmwareUpdateStatus f = new FirmwareUpdateStatus())
            {
                // check if selected fw has a loader requirement
                try
                {
                    if (Peldetix.Library.CE.BaseBoards.Colibri.GetKernelInfo.Family == Peldetix.Library.CE.BaseBoards.ColibriFamily.Colibri_XScale_CE6 && SelectedFirmwareFile.Version < new Version(3, 2, 0, 0))
                    {
                        ShowError("The selected Firmware is not compatible with the actual Hardware");
                        return;
                    }
                }
                catch { }
            
                f.Show();

                // clean update directory
                f.AppendLine(MainRes.FirmwareUpdate_CleanUpdateDirectory);
                // The internal directory must exist and be emptied first, so that files left over
                // from an earlier update cannot mix with the new set.
                if (!FileSystem.CheckAndCreateTransformerFolder(DIR_DST_UPDATE_Int))
                {
                    ShowError(String.Format(MainRes.FirmwareUpdate_DirectoryError, DIR_DST_UPDATE_Int));
                    return;
                }
                if (!FileSystem.ClearDirectory(DIR_DST_UPDATE_Int))
                {
                    ShowError(String.Format(MainRes.FirmwareUpdate_FileDeleteError, DIR_DST_UPDATE_Int));
                    return;
                }

                bool boolFreeMem = false;
                // Lets the status window repaint before the slower file work starts.
                Application.DoEvents();

                // search zip
                FILE_SRC_WR_ZIP = SelectedFirmwareFile.FileName;
                FILE_DST_WR_ZIP = FILE_SRC_WR_ZIP;

                FileInfo fiUpdate = new FileInfo(FILE_SRC_WR_ZIP);

                double freeMem = WinCE.GetMemoryInfo(DIR_DST_UPDATE_Int).lpTotalNumberOfFreeMB;
                // Extracts internally when more than 4 MB is free or the zip is under 200000
                // bytes. With 3 MB free, a 150000-byte zip stays internal, but a 5 MB zip goes to
                // the USB key. Exactly 4 MB free does not count as enough.
                boolFreeMem = (freeMem > 4) || (fiUpdate.Length < 200000); 

                if (boolFreeMem)
                {
                    // Internal case: everything lives in one directory, the installer is renamed
                    // to install3.exe beside it, and update.bat stays in place.
                    DIR_EXPAND = DIR_DST_UPDATE_Int;
                    f.AppendLine(DIR_EXPAND);
                    FILE_SRC_INSTALL_EXE = Path.Combine(DIR_EXPAND, "install.exe");
                    FILE_DST_INSTALL_EXE = Path.Combine(DIR_EXPAND, "install3.exe");
                    FILE_SRC_UPDATE_BAT = Path.Combine(DIR_EXPAND, "update.bat");
                    FILE_DST_UPDATE_BAT = FILE_SRC_UPDATE_BAT;
                }
                else
                {
                    // USB case: extraction happens on the key, and the installer and batch are
                    // copied into the internal directory as install3.exe and update3.bat.
                    DIR_EXPAND = DIR_DST_UPDATE_USB;
                    f.AppendLine(DIR_EXPAND);
                    FILE_SRC_INSTALL_EXE = Path.Combine(DIR_EXPAND, "install.exe");
                    FILE_DST_INSTALL_EXE = Path.Combine(DIR_DST_UPDATE_Int, "install3.exe");
                    FILE_SRC_UPDATE_BAT = Path.Combine(DIR_EXPAND, "update.bat");
                    FILE_DST_UPDATE_BAT = Path.Combine(DIR_DST_UPDATE_Int, "update3.bat");
                }

                // clean cab folder
                try
                {
                    // Removes a CAB folder on the key if present. Any error here is ignored and
                    // does not stop the update.
                    string DIR_CAB = Path.Combine(ActualBoard.GetBoard.PathUSBKey, "CAB");
                    if (Directory.Exists(DIR_CAB))
                    {
                        f.AppendLine(MainRes.FirmwareUpdate_CleanUpdateDirectory);
                        FileSystem.ClearDirectory(DIR_CAB);
                        Directory.Delete(DIR_CAB);
                    }
                }
                catch { }

                // Prepares the expansion directory the same way; in the internal case it was
                // already created and cleared above.
                if (!FileSystem.CheckAndCreateTransformerFolder(DIR_EXPAND))
                {
                    ShowError(String.Format(MainRes.FirmwareUpdate_DirectoryError, DIR_EXPAND));
                    return;
                }
                if (!FileSystem.ClearDirectory(DIR_EXPAND))
                {
                    ShowError(String.Format(MainRes.FirmwareUpdate_FileDeleteError, DIR_EXPAND));
                    return;
                }

                // copy file
                f.AppendLine(MainRes.FirmwareUpdate_CopyUpdateFile);
                try
                {
                    if (FILE_DST_WR_ZIP != FILE_SRC_WR_ZIP)
                    {
                        File.Copy(FILE_SRC_WR_ZIP, FILE_DST_WR_ZIP);
                    }
                }
                catch
                {
                    ShowError(MainRes.FirmwareUpdate_FileCopyError);
                    return;
                }

                // extract files
                f.AppendLine(MainRes.FirmwareUpdate_ExtractFiles);
                if (!boolFreeMem)
                {
                    f.AppendLine(MainRes.FirmwareUpdate_PleaseWait);
                }
                FastZip fzSrc;
                try
                {

                    fzSrc = new FastZip();
                    // Unpacks the whole selected zip into DIR_EXPAND. A corrupt or unreadable
                    // archive aborts with the extract error.
                    fzSrc.ExtractZip(FILE_DST_WR_ZIP, DIR_EXPAND, String.Empty);
                    
                }
                catch
                {
                    ShowError(MainRes.FirmwareUpdate_FileExtractError);
                    return;
                }

                // delete zip
                bool boolFWUpdatePhase1 = false;
                try
                {
                    if (FILE_DST_WR_ZIP != FILE_SRC_WR_ZIP)
                        File.Delete(FILE_DST_WR_ZIP);

                    // The version of install.exe selects the path. At 1.10 or higher, the
                    // installer path runs and update.bat is deleted. Below that, or with no
                    // install.exe, the device reboots instead. Version compares numerically, so
                    // 1.9 is lower than 1.10.
                    if (File.Exists(FILE_SRC_INSTALL_EXE))
                    {
                        Version vInstall = FileSystem.GetFileVersion(FILE_SRC_INSTALL_EXE);
                        boolFWUpdatePhase1 = (vInstall >= new System.Version(1, 10));
                        if (boolFWUpdatePhase1 && File.Exists(FILE_SRC_UPDATE_BAT))
                            File.Delete(FILE_SRC_UPDATE_BAT);
                    }
                    
                }
                catch 
                {
                    ShowError(MainRes.FirmwareUpdate_ZipFileDeleteError);
                    return;
                }
                
                try
                {
                    // check file
                    string DIR_EXPAND_UPDATE_CF20_CHECK_FILE = System.IO.Path.Combine(DIR_EXPAND, UPDATE_CF20_CHECK_FILE);
                    // A zip found with the CF20 pattern on a CF20 platform must contain
                    // update.cf20, or the update stops. In any other case the marker is just
                    // deleted if present. Any exception aborts with the validate error.
                    if ((SelectedFirmwareFile.SearchPattern == PAT_SEARCH_CF20) && Config.GetInstance.IsCF20Platform() && !File.Exists(DIR_EXPAND_UPDATE_CF20_CHECK_FILE))
                    {
                        ShowError(MainRes.FirmwareUpdate_WrongPlatform);
                        return;
                    }
                    else if (File.Exists(DIR_EXPAND_UPDATE_CF20_CHECK_FILE))
                    {
                        File.Delete(DIR_EXPAND_UPDATE_CF20_CHECK_FILE);
                    }
                }
                catch
                {
                    ShowError(MainRes.FirmwareUpdate_UpdateValidateError);
                    return;                
                }

                // install exe and update bat to the internal update dir
                try
                {
                    // move files to the internal dir
                    if (FILE_DST_INSTALL_EXE != FILE_SRC_INSTALL_EXE && File.Exists(FILE_SRC_INSTALL_EXE))
                    {
                        f.AppendLine("copy install.exe");
                        FileSystem.FileDelete(FILE_DST_INSTALL_EXE);
                        File.Copy(FILE_SRC_INSTALL_EXE, FILE_DST_INSTALL_EXE);
                        FileSystem.FileDelete(FILE_SRC_INSTALL_EXE);
                    }
                    // Only in the USB case: database scripts, the batch file and xml/csv data are
                    // copied into the internal directory. A name clash makes File.Copy throw,
                    // which aborts with the copy error.
                    if (DIR_EXPAND != DIR_DST_UPDATE_Int)
                    {
                        // copy DataBaseScript
                        string[] Files = Directory.GetFiles(DIR_EXPAND, "*.a20");
                        foreach (string FileName in Files)
                            File.Copy(FileName, Path.Combine(DIR_DST_UPDATE_Int, Path.GetFileName(FileName)));

                        if (File.Exists(FILE_SRC_UPDATE_BAT))
                            File.Copy(FILE_SRC_UPDATE_BAT, FILE_DST_UPDATE_BAT);

                        // copy Data Files
                        Files = Directory.GetFiles(DIR_EXPAND, "*.xml");
                        foreach (string FileName in Files)
                            File.Copy(FileName, Path.Combine(DIR_DST_UPDATE_Int, Path.GetFileName(FileName)));
                            

                        Files = Directory.GetFiles(DIR_EXPAND, "*.csv");
                        foreach (string FileName in Files)
                            File.Copy(FileName, Path.Combine(DIR_DST_UPDATE_Int, Path.GetFileName(FileName)));
                    }
                    

                }
                catch
                {
                    ShowError(MainRes.FirmwareUpdate_FileCopyError);
                    return;
                }


                // Called for these three board folders before either the installer path or the
                // reboot path.
                FileSystem.DirectoryAttributsRW(Path.Combine(ActualBoard.GetBoard.PathDisk, "Test"));
                FileSystem.DirectoryAttributsRW(Path.Combine(ActualBoard.GetBoard.PathFirmware, "Resources"));
                FileSystem.DirectoryAttributsRW(Path.Combine(ActualBoard.GetBoard.PathSDCard, "Tools"));

                // normal phase 1 install
                if (boolFWUpdatePhase1)
                {
                    // copy loader file
                    f.AppendLine(MainRes.FirmwareUpdate_InstallLoader);
                    try
                    {
                        // Takes only the first loader executable found. It is copied into the
                        // loader directory and run with "/i /s" only if a file of that name is not
                        // already there. A failed run or copy aborts the update.
                        string[] Files = Directory.GetFiles(DIR_EXPAND, PAT_SEARCH_WRLOADER);
                        if (Files.Length > 0)
                        {
                            string dstFileName;
                            string srcFileName = Files[0];
                            dstFileName = Path.Combine(DIR_SRC_WRLOADER, Path.GetFileName(srcFileName));

                            if (!FileSystem.FileExists(dstFileName))
                            {
                                File.Copy(srcFileName, dstFileName);

                                if (!WinCE.ExecuteApplication(dstFileName, "/i /s", true))
                                {
                                    ShowError(MainRes.FirmwareUpdate_LoaderRegisterError);
                                    return;
                                }
                                f.AppendLine(Path.GetFileName(dstFileName));
                            }
                        }
                    }
                    catch
                    {
                        ShowError(MainRes.FirmwareUpdate_LoaderInstallError);
                        return;
                    }

                    // install wrxx
                    try
                    {
                        // Prefers WRxx.zip and falls back to WR50.cab. The current process id is
                        // passed so the installer can wait for this process to end. Spaces in the
                        // package path become %20, so "a b.cab" is passed as "a%20b.cab" and stays
                        // a single argument.
                        System.Threading.Thread.Sleep(2000);                            
                        string FileName = Path.Combine(DIR_EXPAND, "WRxx.zip");

                        if (!File.Exists(FileName)) FileName = Path.Combine(DIR_EXPAND, "WR50.cab");

                        int PID = Process.GetCurrentProcess().Id;                            
                        Process P = new Process();
                        P.StartInfo.FileName = FILE_DST_INSTALL_EXE;
                        P.StartInfo.Arguments = String.Format("/waitprocessend {0} {1}", PID, FileName.Replace(" ", "%20"));
                        P.Start();                            
                        System.Threading.Thread.Sleep(2000);

                        // will be closed by install.exe
                        return;
                    }
                    catch
                    {
                        // If starting the installer fails, the method returns without showing an
                        // error.
                        return;
                    }
                }
                else
                {                    
                    // Older or missing install.exe: the device is rebooted, first through the
                    // board object and then through WinCE.
                    ActualBoard.GetBoard.Reboot(true);
                    WinCE.Reboot();
                    return;                        
                }
            }
        }

		
        /// <summary>
        /// Extracts the given archive, or TEMP_ZIP_FILENAME2 when p is null or empty, into the
        /// internal update directory. Exceptions from the extraction reach the caller.
        /// </summary>
        internal void Unzip(string p)
        {
            FastZip fzSrc;
            fzSrc = new FastZip();
            if (String.IsNullOrEmpty(p))
            {
                fzSrc.ExtractZip(TEMP_ZIP_FILENAME2, DIR_DST_UPDATE_Int, String.Empty);
            }
            else
            {
                fzSrc.ExtractZip(p, DIR_DST_UPDATE_Int, String.Empty);
            }
        }

        /// <summary>
        /// Builds one list by searching each pattern in turn for the configured device type, so
        /// files appear grouped in pattern order. WR50_2 adds the CF20 pattern only on a CF20
        /// platform. Unknown and unlisted types use the default set.
        /// </summary>
        public ArrayList FindAllFirmwareFiles()
        {            
            ArrayList FirmwareFiles = new ArrayList();
            Config.WRTypes WRType = Config.GetInstance.Type;
            switch (WRType)
            {
                case Config.WRTypes.WR14:
                    FindFiles(FirmwareFiles, PAT_SEARCH_WR14);
                    FindFiles(FirmwareFiles, PAT_SEARCH_WR50_12);
                    FindFiles(FirmwareFiles, PAT_SEARCH_WRxx);
                    break;
                case Config.WRTypes.WR100:
                    FindFiles(FirmwareFiles, PAT_SEARCH_WR100);
                    FindFiles(FirmwareFiles, PAT_SEARCH_WR50_12);
                    FindFiles(FirmwareFiles, PAT_SEARCH_WRxx);
                    break;
                case Config.WRTypes.WR50_12:
                    FindFiles(FirmwareFiles, PAT_SEARCH_WR50_12);
                    FindFiles(FirmwareFiles, PAT_SEARCH_WRxx);
                    break;

                case Config.WRTypes.WR50_2:
                    FindFiles(FirmwareFiles, PAT_SEARCH_CF11);
                    if (Config.GetInstance.IsCF20Platform())
                    {
                        FindFiles(FirmwareFiles, PAT_SEARCH_CF20);
                    }
                    FindFiles(FirmwareFiles, PAT_SEARCH_WRxx);
                    break;
                case Config.WRTypes.WR_ukn:
                default:
                    FindFiles(FirmwareFiles, PAT_SEARCH_WR50_12);
                    FindFiles(FirmwareFiles, PAT_SEARCH_CF11); 
                    FindFiles(FirmwareFiles, PAT_SEARCH_CF20);
                    break;
            }
            
            return FirmwareFiles;
        }

        /// <summary>
        /// Searches one pattern in three places on the key: the root, Peldetix\ZIP and
        /// Peldetix\Update. Matches are appended to the shared list in that order.
        /// </summary>
        private void FindFiles(ArrayList FirmwareFiles, string strSearchPattern)
        {
            string strUSBStickRoot = ActualBoard.GetBoard.PathUSBKey;                               
            Peldetix.Library.CE.FirmwareUpdate.FirmwareUpdate.FindFiles(FirmwareFiles, strSearchPattern,  strUSBStickRoot);
            Peldetix.Library.CE.FirmwareUpdate.FirmwareUpdate.FindFiles(FirmwareFiles, strSearchPattern,  Path.Combine(strUSBStickRoot, "Peldetix\\ZIP"));                
            Peldetix.Library.CE.FirmwareUpdate.FirmwareUpdate.FindFiles(FirmwareFiles, strSearchPattern,  Path.Combine(strUSBStickRoot, "Peldetix\\Update"));
            	                
        }
        

		// auxiliary method
        void ShowError(string strMessage)
        {
            // Shared error box for DoPhase4, always with an OK button and an error icon.
            MessageBox1.Show(strMessage,
                MainRes.FirmwareUpdate_ErrorTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error,
                MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Returns at once if a MessageBox2 is already active, so prompts do not stack. On OK it
        /// goes straight to DoPhase4, skipping the USB prompt, the battery check and the selector.
        /// </summary>
        public void DoAutoUpdate(FirmwareFile FwFile)
        {
            if (MessageBox2.isActive) return;
            
                 
            if(Peldetix.Library.CE.Forms.MessageBox2.Show(
                Peldetix.Firmware.TR.Res.MainRes.AutoFirmwareUpdate_Title,
                String.Format(Peldetix.Firmware.TR.Res.MainRes.AutoFirmwareUpdate_Text, FwFile.DisplayName),
                MessageBoxButtons.OKCancel) == DialogResult.OK)
                DoPhase4(FwFile);
            
        }

	}
}
