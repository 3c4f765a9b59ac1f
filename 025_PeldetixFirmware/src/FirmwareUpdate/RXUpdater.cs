/*
 * Flashes a controller on a serial port from .mot files kept in the board's update folder. A
 * device code (the RAN) picks the files through the pattern "RAN-*.mot", GetNewestA20 keeps the
 * highest version and deletes the rest, and the private Update(string) runs the flash form. It
 * makes up to two attempts and checks the result by reading the version back. One static entry
 * point works out the code from board and CPU. The other gets the code from the caller and flashes
 * only when the file is newer than the current version.
 */
using System;
using System.IO;
using System.Threading;
using TinyFlashLoaderDev;
using System.Windows.Forms;
using Peldetix.Device.Driver.Flash;
using Peldetix.Library.CTD.Devices;
using static Peldetix.Library.CTD.CAPOTypes;

namespace Peldetix.Firmware.FirmwareUpdate
{
    public class RXUpdater
    {
        public struct sRxFile
        {
            public string File;
            public Version Vers;
        }

        /// <summary>
        /// Read once, when the type is first used; the constructor creates this folder if needed.
        /// </summary>
        private static readonly string Path = Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.PathUpdate;
        private string PortName;
        private string RAN;
        private string Search_Pattern
        {
            // For a RAN of "80100" this gives "80100-*.mot".
            get { return RAN + "-*.mot"; }
        }

        public RXUpdater(string PortName, string RAN)
        {
            this.PortName = PortName;
            this.RAN = RAN;
            Library.CE.FileSystem.CheckFolder(Path);
        }

        private static TargetController.eH8Controller AutoDetectRXCPU(string PortName, TargetController.eTargetBoard board)
        {
            // Building the loader probes the controller; the port is closed right away so the
            // flash form can open it later.
            Loader loader = new Loader(PortName, new TargetController(board));
            loader.CloseSerialPort();
            return loader.Board.H8Controller;
        }

        public static void Update(string PortName, TargetController.eTargetBoard board)
        {
            TargetController.eH8Controller cpu = AutoDetectRXCPU(PortName, board);
            string gpid = string.Empty;

            // Only these four board/CPU pairs map to a code; any other pair leaves it empty and
            // the method returns without flashing.
            if (board == TargetController.eTargetBoard.CapoSL && cpu == TargetController.eH8Controller.H8_38069)
                gpid = "80059";
            else if (board == TargetController.eTargetBoard.CapoSL && cpu == TargetController.eH8Controller.RX_70F3503)
                gpid = "80100";

            if (board == TargetController.eTargetBoard.Capo50V && cpu == TargetController.eH8Controller.H8_38069)
                gpid = "80061";
            else if (board == TargetController.eTargetBoard.Capo50V && cpu == TargetController.eH8Controller.RX_70F3503)
                gpid = "80101";
            if (string.IsNullOrEmpty(gpid))
                return;
            RXUpdater Updater = new RXUpdater(PortName, gpid);
            // Also deletes every older matching file as a side effect.
            sRxFile file = Updater.GetNewestA20(Updater.Search_Pattern);
            Updater.Update(file.File);
        }

        public static void  Update(string PortName, IDevice Device, eTypes deviceType, string RAN, Version CurrentVers)
        {
            RXUpdater Updater = new RXUpdater(PortName, RAN);
            // CapoSLv1 is compared against 0.0, so any found file with a higher version is flashed
            // whatever the device runs.
            if (deviceType == eTypes.CapoSLv1)
                Updater.Update(new Version(0,0));
            else
                Updater.Update(CurrentVers);
        }

        private void Update(Version CurrentVers)
        {
            sRxFile file = GetNewestA20(Search_Pattern);
            // Strictly greater: an equal or older file is never flashed from here.
            if (file.Vers > CurrentVers)
            {
                Update(file.File);
            }
        }

        private void Update(string strA20File)
        {

            if (string.IsNullOrEmpty(strA20File) || !File.Exists(strA20File))
                return;
            int Count = 0;
            bool UPDSuccess = false;
            Version FileVersion = GetVersion(strA20File);
            
            // The target board is taken from the file itself, not from the caller.
            TargetController.sDetectDevice dev = TargetController.AutoDetectDevice(strA20File);

            using (MainForm frm = new MainForm(PortName, dev.Board, strA20File))
            {

                // An unreadable version comes back as 0.0, so it never triggers the downgrade
                // prompt below.
                Version actVersion = GetActualVersion(frm);
                if(actVersion>FileVersion)
                    if (Library.CE.Forms.MessageBox2.Show(Peldetix.Firmware.Res.MainRes.Status_Warning, string.Format(Peldetix.Firmware.Res.MainRes.FirmwareUpdate_H8_VersionLow, actVersion.ToString(2), FileVersion.ToString(2)), MessageBoxButtons.YesNo) == DialogResult.No)
                        return;
                frm.Show();
                frm.TopMost = true;
                do
                {
                    bool success = frm.Program();
                    Count++;
                    // Deadline about 5 s ahead; DelayCount also drops by one each pass, trimming
                    // the deadline slightly.
                    int DelayCount = Environment.TickCount + 5000;
                    do
                    {
                        Thread.Sleep(100);
                        DelayCount--;

                    } while (success && float.IsNaN(frm.Version) && DelayCount > Environment.TickCount);

                    // Success means the read-back version equals the file's; otherwise the loop
                    // retries once, for two attempts in all.
                    UPDSuccess = FileVersion == GetActualVersion(frm);
                }
                while (Count < 2 && !UPDSuccess);
                frm.Close();
                Thread.Sleep(100);
            }

        }

        private Version GetActualVersion(MainForm frm)
        {
            try
            {
                // Any exception from the loader or from parsing yields 0.0.
                return new Version(frm._Loader.GetVersionShort());
            }
            catch
            {
                return new Version(0, 0);
            }
        }

        public RXUpdater.sRxFile GetNewestA20(string Pattern)
        {
            sRxFile file = new sRxFile();            
            file.File = string.Empty;
            file.Vers = new Version(0, 0);
            try
            {
                // Each file is compared with the best so far; the one displaced, or the file that
                // is not newer, is deleted, so only the newest stays on disk. An exception stops
                // the scan and returns what was found so far.
                foreach (string strFile in Directory.GetFiles(Path, Pattern))
                {
                    Version fileVers = GetVersion(strFile);
                    string FileToDel;
                    if (fileVers > file.Vers)
                    {
                        FileToDel = file.File;
                        file.File = strFile;
                        file.Vers = fileVers;
                    }
                    else
                    {
                        FileToDel = strFile;
                    }
                    Library.CE.FileSystem.FileDelete(FileToDel);
                }

            }
            catch { }
            return file;
        }

        private Version GetVersion(string FileMot)
        {
            //FeH8-12345-1234.mot
            //0123456789012345678
            string Version = FileMot.Substring(FileMot.LastIndexOf('-') + 1, 4);
            return new Version(Version);
        }
    }
}
