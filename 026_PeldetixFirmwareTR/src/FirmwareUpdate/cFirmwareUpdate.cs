/*
 * Adapts the library's firmware update to the TR firmware. The USB-key source, destination and
 * loader folders are read from the current board each time they are used, and the temporary zip
 * goes into the destination folder. Downgrades and every version are accepted without a prompt.
 * FindFiles takes its search patterns from the connected TR device and collects matches from the
 * USB key. DoAutoUpdate asks the user before passing the file to the base update.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using Peldetix.Firmware.TR.Res;
using Peldetix.Library.CE.FirmwareUpdate;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Library.TR.Devices;

using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CE.Settings;

namespace Peldetix.Firmware.TR.FirmwareUpdate
{
    /// <summary>
    /// Firmware update of the TR firmware (zip from the USB key), with paths taken from the current board.
    /// </summary>
    public class cFirmwareUpdate : Peldetix.Library.CE.FirmwareUpdate.FirmwareUpdate
    {
        /// <summary>
        /// Read anew on every access, so all the paths below follow whichever board ActualBoard
        /// returns at that moment.
        /// </summary>
        private IBoard Board
        {
            get
            {
                return ActualBoard.GetBoard;
            }
        }
        public cFirmwareUpdate()
            : base(Config.GetInstance)
        {
        }

        protected override string UPDATE_SOURCE_PATH
        {
            get
            {
                return Board.PathUSBKey;
            }
        }

        protected override string UPDATE_DEST_PATH
        {
            get
            {
                return Board.PathUpdate;
            }
        }

        public override string TEMP_ZIP_FILENAME
        {
            get
            {
                // This is a plain concatenation, so UPDATE_DEST_PATH must end with a separator for
                // the temp file to land inside that folder.
                return this.UPDATE_DEST_PATH + "~update.tmp";
            }
        }

        protected override string LOADER_PATH
        {
            get
            {
                return Board.PathLoader;
            }
        }

        protected override string LOADER_SEARCH_PATTERN
        {
            get
            {
                return "Peldetix.Loader*.exe";
            }
        }

        public override DialogResult ShowDownGradeMessage(Version NewFirmware, FirmwareUpdateStatus statuswindow)
        {
            // Returning OK lets a downgrade go ahead without showing any message.
            return System.Windows.Forms.DialogResult.OK;
        }
        public override bool isVersionAllowedToInstall(Version NewFirmware, FirmwareUpdateStatus statuswindow)
        {
            // Für die TR-Firmware gibt es keine Mindestversion je CPU.
            return true;
        }

        public override void FindFiles(ArrayList FirmwareFiles, bool bShowError)
        {
            // Default device, kept when reading the connected TR device throws, so a pattern list
            // is still available.
            IDevice TRDevice = new TRUnkn();
            try
            {
                TRDevice = Main.GetInstance().DC.Device.TRDevice;
            }
            catch
            { }

            string[] searchpattern = TRDevice.FirmwareUpdateSerachPattern;
            // Each pattern appends its matches to the same FirmwareFiles list, which may also hold
            // entries the caller added before.
            for (int i = 0; i < searchpattern.Length; i++)
            {
                Peldetix.Library.CE.FirmwareUpdate.FirmwareUpdate.FindFiles(FirmwareFiles, searchpattern[i], UPDATE_SOURCE_PATH);
            }
            // The count is zero only when the list started empty and no pattern matched, and the
            // error is then shown only if the caller asked for it.
            if (FirmwareFiles.Count == 0)
            {
                if (bShowError)
                {
                    base.ShowErrorUSBKeyAccessError();
                }
            }
        }

        public void DoAutoUpdate(FirmwareFile FwFile)
        {
            // The update runs only on OK. Cancel leaves the installed firmware as it is.
            if (Peldetix.Library.CE.Forms.MessageBox2.Show(MainRes.AutoFirmwareUpdate_Title,
                                       string.Format(MainRes.AutoFirmwareUpdate_Text, FwFile.DisplayName),
                                       MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                base.DoUpdate(FwFile, null);
            }
        }
    }
}
