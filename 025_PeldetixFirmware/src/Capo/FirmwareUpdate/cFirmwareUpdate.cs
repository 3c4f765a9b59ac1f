/*
 * Adapts the shared firmware-update base to the Capo device, supplying the board's USB-key, update
 * and loader paths and a loader file pattern. The constructor hooks DeleteFiles to the base's
 * StartCopyFiles event, so old *.oct files are removed once copying starts. FindFiles asks the
 * current Capo device for its search patterns and collects matches from the USB key. DoAutoUpdate
 * asks the user first and then hands the chosen file to the base DoUpdate.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.FirmwareUpdate;
using Peldetix.Library.CTD.Devices;
using Peldetix.Library.CE.Settings;

namespace Peldetix.Firmware.Capo.FirmwareUpdate
{
    public class cFirmwareUpdate : Peldetix.Library.CE.FirmwareUpdate.FirmwareUpdate
    {
        #region ctor

        public cFirmwareUpdate()
            : base(Config.GetInstance)
        {
            // Subscribed here so that every update run through this instance clears the
            // oil-correction files when copying begins.
            this.StartCopyFiles += new FirmwareUpdateEvent(DeleteFiles);
        }

        #endregion

        private Peldetix.Firmware.BaseBoards.IBoard Board
        {
            get { return Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard; }
        }

        protected override string UPDATE_SOURCE_PATH { get { return Board.PathUSBKey; } }

        protected override string UPDATE_DEST_PATH { get { return  Board.PathUpdate; } }

        /// <summary>
        /// Joined by plain concatenation, so the temp file lands inside the update folder only when
        /// PathUpdate ends with a separator.
        /// </summary>
        public override string TEMP_ZIP_FILENAME { get { return UPDATE_DEST_PATH + "~update.tmp"; } }

        protected override string LOADER_PATH { get { return Board.PathLoader; } }

        protected override string LOADER_SEARCH_PATTERN { get { return "Peldetix.Loader*.exe"; } }

        #region FirmwareUpdate Methods

        public override DialogResult ShowDownGradeMessage(Version NewFirmware, FirmwareUpdateStatus statuswindow)
        {
            // Both branches return OK, so the caller always proceeds without a downgrade prompt.
            if (NewFirmware <= new Version(0, 0, 0, 0))
            {
                return DialogResult.OK;
            }
            return DialogResult.OK;
        }

        public override bool isVersionAllowedToInstall(Version NewFirmware, FirmwareUpdateStatus statuswindow)
        {
            // Only the iMX6 family is checked; on it a version below the threshold is refused and
            // the reason is written to the status window.
            if (Library.CE.BaseBoards.Colibri.GetKernelInfo.Family == Library.CE.BaseBoards.ColibriFamily.Colibri_iMX6 && NewFirmware < new Version(0,0,0,0))
            {
                statuswindow.AppendLine("This version does not support this CPU");
                return false;
            }
            return true;
        }

        public void DeleteFiles(FirmwareUpdateStatus status)
        {
            try
            {
                // Any failure, including a missing OilCorrection folder, is caught below and
                // reported as one line; files deleted before the failure stay deleted.
                string[] oct_files = Directory.GetFiles(Path.Combine(Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.PathFirmware, "OilCorrection"), "*.oct");
                foreach (var oct in oct_files)
                {
                    File.Delete(oct);
                }
                status.AppendLine("Delete *.oct Files");
            }
            catch
            {
                status.AppendLine("Could not delete *.oct Files");
            }
        }

        public override void FindFiles(ArrayList FirmwareFiles, bool bShowError)
        {
            // Fallback device, used when the live Capo device cannot be read and the lookup below
            // throws.
            IDevice Device = new CapoUnkn();
            try
            {
                Device = Main.GetInstance().DC.Device.CapoDevice;
            }
            catch { }
            string[] SerachPattern = Device.FirmwareUpdateSerachPattern;
            foreach (var SearchPat in SerachPattern)
            {
                // Each pattern appends its matches to the same list, so a file matching two
                // patterns may be added twice.
                Peldetix.Library.CE.FirmwareUpdate.FirmwareUpdate.FindFiles(FirmwareFiles, SearchPat, UPDATE_SOURCE_PATH);
            }
            // Counts the whole list, so entries passed in by the caller also suppress the error.
            if (FirmwareFiles.Count == 0)
                if (bShowError)
                    this.ShowErrorUSBKeyAccessError();
        }
        #endregion

        public void DoAutoUpdate(FirmwareFile FwFile)
        {
            // Updates only after the user confirms; the null writer is passed to the base
            // DoUpdate.
            if (MessageBox2.Show(Peldetix.Firmware.Res.MainRes.AutoFirmwareUpdate_Title, string.Format(Peldetix.Firmware.Res.MainRes.AutoFirmwareUpdate_Text, FwFile.DisplayName), MessageBoxButtons.OKCancel) == DialogResult.OK)
                DoUpdate(FwFile, (StreamWriter)null);
        }
    }
}
