/*
 * Updates WR50 firmware. It picks file filters from the device version, validates a firmware file
 * by the version in its name, and runs an eight-step USB update. Those steps create and empty a
 * device directory, copy the zip in as a temporary file, have the device unzip it, delete the temp
 * file and reboot. Run stores the driver, shows FirmwareUpdateDialog with this object, and asks
 * for the connection to close only when the dialog returns OK. Device commands go through the
 * Driver cast, and file transfers go through a separate Usb object.
 */
using System;
using Peldetix.Toolbox.Library.AddIn;
using System.Drawing;
using System.Reflection;
using Peldetix.Toolbox.Library.Driver;
using System.Windows.Forms;
using System.IO;
using Peldetix.Toolbox.Library.Communication;

namespace Peldetix.Toolbox.Device.WR50
{
    class FirmwareUpdate : IFirmwareUpdate
    {
        #region IAddIn Members

        private const string SEARCH_PATTERN_CF20 = @"Peldetix.Firmware.WR50.Update.*.zip;Peldetix.Firmware.WR5012.Update.*.zip";
        /// <summary>
        /// GetFilters chooses one of these two patterns based on the device version.
        /// </summary>
        private const string SEARCH_PATTERN_CF20_2 = @"Peldetix.Firmware.WR50.Update.*.zip";
        private const string SEARCH_PATTERN_CF20_12 = @"Peldetix.Firmware.WR5012.Update.*.zip";
        /// <summary>
        /// The version is parsed from whatever follows the last occurrence of this marker in the
        /// file name.
        /// </summary>
        private const string SEARCH_PATTERN_VERSION = "Update.";
        
        /// <summary>
        /// This is a path on the device, and the temporary zip below is placed inside it.
        /// </summary>
        private const string UPDATE_DEST_PATH = @"\FFSDISK\WR50_UPDATE";
        private const string TEMP_ZIP_FILENAME = @"\FFSDISK\WR50_UPDATE\~update.tmp"; // goes to UPDATE_DEST_PATH

        private IDriver _driver;
        private FirmwareUpdateDialog.RefreshProgressDelegate _delProgress;
        /// <summary>
        /// Stays false until Run stores the dialog outcome.
        /// </summary>
        private bool _bCloseConnectionAfterExecution;

        public bool Available
        {
            get { return true; }
        }

        public string Title
        {
            get { return FirmwareUpdate_Resources.Title; }
        }

        public string GroupName
        {
            get { return Globals.GroupName; }
        }

        public string Description
        {
            get { return FirmwareUpdate_Resources.Description; }
        }

        public Icon Icon
        {
            get
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                return new Icon(assembly.GetManifestResourceStream(@"Peldetix.Toolbox.Device.WR50.Resources.FirmwareUpdate.ico"));
            }
        }

        public Peldetix.Toolbox.Library.Communication.CommunicationTypes[] ComTypes
        {
            get { return new Peldetix.Toolbox.Library.Communication.CommunicationTypes[] { Peldetix.Toolbox.Library.Communication.CommunicationTypes.Usb }; }
        }

        public Type DriverType
        {
            get { return typeof(Driver); }
        }

        public bool CloseConnectionAfterExecution
        {
            get { return _bCloseConnectionAfterExecution; }
        }

        public bool SimulationSupport
        {
            get { return false; }
        }

        public bool Run(IDriver driver, IWin32Window owner)
        {
            _driver = driver;

            FirmwareUpdateDialog ctrl = new FirmwareUpdateDialog();
            _bCloseConnectionAfterExecution = ctrl.ShowDialog(this, owner) == DialogResult.OK;

            return true;
        }

        #endregion

        #region IFirmwareUpdate Members

        public string GetDeviceInfo()
        {
            return Driver.GetVersion();
        }

		public string GetSerialNumber()
		{
			return Driver.GetSerialNumber();
		}

		public Version GetVersion() {
			return Driver.GetShortVersion();
		}

        public string GetDefaultExtension()
        {
            return FirmwareUpdate_Resources.DefaultExtension;
        }

        /// <summary>
        /// Takes the first space-separated token of the version line. A token containing WR50-2 or
        /// WR50-3 gets the WR50 pattern, and anything else gets the WR5012 pattern. For example,
        /// "WR50-3 ..." yields Filter plus "Peldetix.Firmware.WR50.Update.*.zip". Any exception
        /// falls through to a filter that lists both patterns.
        /// </summary>
        public string GetFilters()
        {
            try
            {
                string strLine = Driver.GetVersion();
                string strVersion = strLine.Split(' ')[0];
                if (strVersion.Contains("WR50-2") || strVersion.Contains("WR50-3"))
                    return FirmwareUpdate_Resources.Filter + SEARCH_PATTERN_CF20_2;
                else
                    return FirmwareUpdate_Resources.Filter + SEARCH_PATTERN_CF20_12;
            }
            catch
            { }
            
            return string.Format("{0}{1};{2}", FirmwareUpdate_Resources.Filter, SEARCH_PATTERN_CF20_2, SEARCH_PATTERN_CF20_12);
        }

        public bool IsValidFirmwareFile(string strFirmwareFileName, out Version fileVersion)
        {
            string strFileName = Path.GetFileNameWithoutExtension(strFirmwareFileName);
            try {
                // Example: "Peldetix.Firmware.WR50.Update.1.2.3" gives "1.2.3". If the marker is
                // missing, LastIndexOf returns -1 and parsing starts at position 6.
                int nPos = strFileName.LastIndexOf(SEARCH_PATTERN_VERSION) + SEARCH_PATTERN_VERSION.Length;
                string strVersion = strFileName.Substring(nPos);
                // Version requires two to four numeric parts. "1.2.3" parses, but "1" or text
                // throws, so the method reports false with version 0.0.
                fileVersion = new Version(strVersion);
            }
            catch {
                fileVersion = new Version(0, 0);
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// The callback stays stored, so later calls to the plain overload also report progress.
        /// </summary>
        public bool Update(string strFirmwareFile, out string errorMessage, FirmwareUpdateDialog.RefreshProgressDelegate delProgress)
        {
            _delProgress = delProgress;
            return Update(strFirmwareFile, out errorMessage);
        }

        public bool Update(string strFirmwareFile, out string errorMessage)
        {
            errorMessage = string.Empty;

            // Step 1: check file
            SetUpdateProgress(0, 8, FirmwareUpdate_Resources.Step1Description);
            Version fileVersion;
            if(!IsValidFirmwareFile(strFirmwareFile, out fileVersion)) {
                errorMessage = string.Format(FirmwareUpdate_Resources.Step1InvalidFirmwareFile, strFirmwareFile);
                return false;
            }

            // Step 2: create/check /FFSDISK/WR50_UPDATE directory
            SetUpdateProgress(1, 8, FirmwareUpdate_Resources.Step2Description);
            // File operations use this new Usb object, while unzip and reboot use the stored
            // driver.
            Usb driver = new Usb();
            // Every failing step returns at once, and nothing earlier is undone. For example,
            // after a copy failure the directory remains created and emptied.
            if(!driver.CheckOrCreateRemoteDirectory(UPDATE_DEST_PATH)) {
                errorMessage = string.Format(FirmwareUpdate_Resources.Step2DirectoryError, UPDATE_DEST_PATH);
                return false;
            }

            // Step 3: cleanup /FFSDISK/WR50_UPDATE directory
            SetUpdateProgress(2, 8, FirmwareUpdate_Resources.Step3Description);

			if(!driver.CleanUpDeviceDirectory(UPDATE_DEST_PATH)) {
				errorMessage = string.Format(FirmwareUpdate_Resources.Step3DirectoryClearError, UPDATE_DEST_PATH);
				return false;
			}

            // Step 4: copy firmware file to /FFSDISK/WR50_UPDATE -> ~update.tmp
            SetUpdateProgress(3, 8, FirmwareUpdate_Resources.Step4Description);
            if(!driver.CopyFileToDevice(strFirmwareFile, TEMP_ZIP_FILENAME)) {
                errorMessage = string.Format(FirmwareUpdate_Resources.Step4CopyError, strFirmwareFile, TEMP_ZIP_FILENAME);
                return false;
            }

            // Step 5: extract firmware file
            SetUpdateProgress(4, 8, FirmwareUpdate_Resources.Step5Description);
            // Success of the unzip and reboot commands is read from Driver.HasErrors, not from a
            // return value.
            Driver.UnzipFirmwareUpdate();
            if(Driver.HasErrors) {
                errorMessage = string.Format(FirmwareUpdate_Resources.Step5TempFileExtractionFailed, TEMP_ZIP_FILENAME);
                return false;
            }

            // Step 6: delete temporary file ~update.tmp
            SetUpdateProgress(5, 8, FirmwareUpdate_Resources.Step6Description);
            if(!driver.DeleteRemoteFile(TEMP_ZIP_FILENAME)) {
                errorMessage = string.Format(FirmwareUpdate_Resources.Step6TempFileDeleteError, TEMP_ZIP_FILENAME);
                return false;
            }

            // Step 7: reboot device
            SetUpdateProgress(6, 8, FirmwareUpdate_Resources.Step7Description);
            // The reboot is reported as 6 of 8 and completion as 8 of 8, so 7 is never reported.
            Driver.Reboot();
            if(Driver.HasErrors) {
                errorMessage = FirmwareUpdate_Resources.Step7RebootError;
                return false;
            }

            // Step 8: finished
            SetUpdateProgress(8, 8, FirmwareUpdate_Resources.Step8Description);

            return true;
        }

        /// <summary>
        /// Always true, since the update itself reboots the device.
        /// </summary>
        public bool IsRebootRequired()
        {
            return true;
        }

        #endregion

        private Driver Driver
        {
            get { return (Driver)_driver; }
        }

        private void SetUpdateProgress(int nCurrent, int nTotal, string strDescription)
        {
            if (_delProgress != null)
            {
                _delProgress(nCurrent, nTotal, strDescription);
            }
        }
    }
}
