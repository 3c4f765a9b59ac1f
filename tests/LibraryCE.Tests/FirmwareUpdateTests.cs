/*
 * Runs a firmware update end to end on a test board whose drives are folders in a temp directory.
 * A zip named with a firmware version is placed in the USB folder, found, copied, unpacked into
 * the update folder, and the update ends with a reboot. TestFirmwareUpdate takes every path from
 * the board and accepts every version without asking, so DoUpdate needs no user input. The board
 * paths use backslashes, so the test switches them to slashes before touching the file system.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Library.CE.FirmwareUpdate;
using Xunit;

namespace LibraryCE.Tests
{
    /// <summary>
    /// Das Update einer Firmware: Dateien "FW_*.zip" auf dem USB-Stick, entpackt in den
    /// Update-Ordner des Boards.
    /// </summary>
    internal sealed class TestFirmwareUpdate : FirmwareUpdate
    {
        /// <summary>
        /// The overridden paths read the board on each access.
        /// </summary>
        private readonly IBaseBoard _board;
        public TestFirmwareUpdate(TestConfig cfg, IBaseBoard board) : base(cfg) { _board = board; }

        public override void FindFiles(ArrayList FirmwareFiles, bool bShowError)
        {
            // Only FW_*.zip files in the USB folder count. bShowError is not used here.
            FindFiles(FirmwareFiles, "FW_*.zip", UPDATE_SOURCE_PATH);
        }

        protected override string UPDATE_SOURCE_PATH { get { return _board.PathUSBKey; } }
        protected override string UPDATE_DEST_PATH { get { return _board.PathUpdate; } }
        /// <summary>
        /// The temporary copy lies on the board's disk folder and must be gone after the update.
        /// </summary>
        public override string TEMP_ZIP_FILENAME { get { return _board.PathDisk + "update.zip"; } }
        protected override string LOADER_PATH { get { return _board.PathDisk; } }
        protected override string LOADER_SEARCH_PATTERN { get { return "Loader*.exe"; } }
        /// <summary>
        /// This method and the next return the accepting answer, so neither the downgrade notice
        /// nor the version check can stop the update.
        /// </summary>
        public override DialogResult ShowDownGradeMessage(Version NewFirmware, FirmwareUpdateStatus statuswindow) { return DialogResult.OK; }
        public override bool isVersionAllowedToInstall(Version NewFirmware, FirmwareUpdateStatus statuswindow) { return true; }
    }

    public class FirmwareUpdateTests
    {
        /// <summary>
        /// Die Firmware-Datei wird auf dem Stick gefunden, kopiert, mit FastZip (SharpZipLib) in
        /// den Update-Ordner entpackt, und das Board wird neu gestartet.
        /// </summary>
        [Fact]
        public void Update_UnzipsFromTheStickFolder()
        {
            using (var dir = new TempDir())
            {
                var board = new TestBoard(dir.Path);
                ActualBaseBoard.ActBaseBoard = board;
                var cfg = new TestConfig(dir["cfg.ini"]);
                cfg.LogFileName = dir["syslog.txt"];
                // The board paths end in backslashes. Replacing them with slashes lets the folders
                // be created where slashes separate directories.
                string stick = board.PathUSBKey.Replace('\\', '/');
                Directory.CreateDirectory(stick);
                Directory.CreateDirectory(board.PathDisk.Replace('\\', '/'));

                using (var zs = new ZipOutputStream(File.Create(Path.Combine(stick, "FW_3.2.0.0.zip"))))
                {
                    zs.PutNextEntry(new ZipEntry("Firmware.exe"));
                    byte[] exe = System.Text.Encoding.ASCII.GetBytes("MZ firmware");
                    zs.Write(exe, 0, exe.Length);
                    // An entry in a subfolder checks that unpacking recreates folders.
                    zs.PutNextEntry(new ZipEntry("Presets/default.xtp"));
                    zs.Write(new byte[] { 1, 2, 3 }, 0, 3);
                }

                var fu = new TestFirmwareUpdate(cfg, board);
                var files = new ArrayList();
                fu.FindFiles(files, false);
                Assert.Single(files);
                var f = (FirmwareFile)files[0];
                Assert.Equal(new Version(3, 2, 0, 0), f.Version);

                bool copyStarted = false;
                fu.StartCopyFiles += s => copyStarted = true;
                using (var log = new StringWriter())
                    fu.DoUpdate(f, null);

                string upd = board.PathUpdate.Replace('\\', '/');
                Assert.True(copyStarted);
                Assert.Equal("MZ firmware", File.ReadAllText(Path.Combine(upd, "Firmware.exe")));
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(upd, "Presets/default.xtp")));
                // After DoUpdate, the copied zip is removed and the board has counted one reboot.
                Assert.False(File.Exists(fu.TEMP_ZIP_FILENAME.Replace('\\', '/')));
                Assert.Equal(1, board.Reboots);
                Assert.Contains("Firmwareupdate:", File.ReadAllText(cfg.LogFileName));
                // Auf dem Gerät endet hier alles mit dem Neustart; hier bleibt das Hinweisfenster.
                var left = new System.Collections.Generic.List<Form>();
                // The open forms are copied to a list first, because closing a form while
                // iterating Application.OpenForms would change that collection. The reboot notice
                // is then closed so later tests do not find it open.
                foreach (Form open in Application.OpenForms) left.Add(open);
                Assert.Contains(left, x => x is Peldetix.Library.CE.Forms.RebootForm);
                foreach (Form open in left) if (open is Peldetix.Library.CE.Forms.RebootForm) open.Close();
            }
        }
    }
}
