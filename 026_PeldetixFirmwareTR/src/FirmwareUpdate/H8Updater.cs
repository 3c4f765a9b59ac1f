/*
 * Flashes an .a20 firmware image to a controller through the loader's MainForm on the given port.
 * The static Update chooses the file: for TRMk23 it takes the first leftover ".a20.tmp" file,
 * otherwise the newest .a20 in the update folder that differs from the running version. The file
 * is renamed to end in ".tmp", programmed up to three times until the loader reports its version,
 * and deleted only on success.
 */
using System.IO;
using System.Windows.Forms;
using Peldetix.Device.Driver.Flash;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.TR.Res;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using TinyFlashLoaderDev;

namespace Peldetix.Firmware.TR.FirmwareUpdate
{
    public class H8Updater
    {
        private const string FileNameExtTmp = ".tmp";
        private const string FileNameExtA20 = ".a20";
        private const TargetController.eTargetBoard DeviceType = TargetController.eTargetBoard.TR;

        private static readonly string Path = ActualBoard.GetBoard.PathUpdate;
        private string PortName;
        private Library.TR.Devices.IDevice Device;

        public H8Updater(string PortName, Library.TR.Devices.IDevice Device) {
            this.PortName = PortName;
            this.Device = Device;
        }

        private string Search_Pattern_Tmp {
            get { return "*" + FileNameExtA20 + FileNameExtTmp; }
        }

        public static void Update(string PortName, Library.TR.Devices.IDevice Device,
                                  Library.TR.TRTypes.eTypes DeviceType, float CurrentVersion) {
            var updater = new H8Updater(PortName, Device);
            if (DeviceType == Library.TR.TRTypes.eTypes.TRMk23)
                updater.Update(updater.GetA20Tmp);
            else
                updater.Update(CurrentVersion);
        }

        private void Update(float CurrentVersion) {
            Update(GetNewestA20(CurrentVersion));
        }

        private void Update(string strA20File) {
            if (!string.IsNullOrEmpty(strA20File))
                if (File.Exists(strA20File)) {
                    // The rename turns x.a20 into x.a20.tmp, which matches the pattern that
                    // GetA20Tmp searches for.
                    if (!strA20File.EndsWith(FileNameExtTmp, System.StringComparison.OrdinalIgnoreCase))
                        File.Move(strA20File, strA20File = strA20File + FileNameExtTmp);
                    var iUpdateCounter = 0;
                    bool success = false;
                    var fVersionA20 = Loader.GetA20Version(strA20File);
                    var loader = new MainForm(PortName, DeviceType, strA20File);
                    var fFlashedVersion = loader.Version;
                    // If the controller already reports a newer version than the file, the user is
                    // asked, and a No answer returns before programming while the .tmp file stays.
                    if (fFlashedVersion > fVersionA20 &&
                        MessageBox2.Show(MainRes.Status_Warning, string.Format(MainRes.FirmwareUpdate_H8_VersionLow, fFlashedVersion, fVersionA20), MessageBoxButtons.YesNo) ==
                        DialogResult.No)
                        return;
                    loader.Show();
                    do {
                        loader.Program();
                        iUpdateCounter++;
                        // After each programming run the version is polled every 100 ms, for up to
                        // 50 rounds or about 5 s, while it still reads NaN.
                        int waitCount = 50;
                        do {
                            System.Threading.Thread.Sleep(100);
                            waitCount--;
                        } while (float.IsNaN(loader.Version) && waitCount > 0);
                        var fRetVersion = loader.Version;
                        success = fVersionA20 == fRetVersion;
                    } while (iUpdateCounter < 3 && success == false);
                    loader.Close();
                    if (success)
                        FileSystem.FileDelete(strA20File);
                    System.Threading.Thread.Sleep(100);
                }
        }

        public string GetNewestA20(float CurrentVersion) {
            var result = string.Empty;
            var version = 0.0f;
            try {
                if (!Directory.Exists(Path)) Directory.CreateDirectory(Path);
                foreach (var file in Directory.GetFiles(Path, Device.H8UpdateSearchPattern)) {
                    var newversion = Loader.GetA20Version(file);
                    // With files in the order 1.2, 1.5, 1.3 and 1.5 running, 1.2 is picked first,
                    // 1.5 is deleted, and 1.3 then replaces 1.2, which stays on disk.
                    if (newversion > version && newversion != CurrentVersion) {
                        result = file;
                        version = newversion;
                    } else {
                        FileSystem.FileDelete(file);
                    }
                }
            } catch {
            }
            return result;
        }

        public string GetA20Tmp {
            get {
                try {
                    if (!Directory.Exists(Path)) Directory.CreateDirectory(Path);
                    string[] Files = Directory.GetFiles(Path, Search_Pattern_Tmp);
                    // Files[0] throws when nothing matches, and the catch turns that into an empty
                    // string, which Update skips.
                    return Files[0];
                } catch {
                    return string.Empty;
                }
            }
        }
    }
}
