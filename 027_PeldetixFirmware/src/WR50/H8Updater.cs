/*
 * Flashes the H8 controller from .a20 firmware files in the update folder, using a
 * TinyFlashLoaderDev form on the serial port's COM number. DoH8Update closes the caller's port and
 * can rename the file to .tmp. It compares the version taken from the file name with the version
 * the board reports and asks the user before a downgrade. It then programs up to three times until
 * the reported version matches, and reopens and clears the port. The helpers pick the newest file
 * by the version in its name, find a leftover .tmp file and delete the .a20 files.
 */
using System;
using System.IO;
using System.Globalization;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Device.Driver.Flash;
using Peldetix.Firmware.TR.Res;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CE.SerialPort;
using System.Windows.Forms;
using Peldetix.Firmware.WR50.ResWR;

namespace Peldetix.Firmware.WR50
{
    public class H8Updater
    {
        #region Constatnts

        private static string Path { get { return ActualBoard.GetBoard.PathUpdate; } }
        private const string FileNameExtTmp = ".tmp";
        private const string Search_Pattern_Uni = "*.a20";
        private const string Search_Pattern_A20 = "80041-*.a20";
        private const string Search_Pattern_All = "80041-*.a20*";
        private const string Search_Pattern_Tmp = "80041-*.a20.tmp";

        #endregion

        #region Programmering af H8

        public static bool DoH8Update(ISerialPortProvider port, string strA20File)
        {
            // Defaults to the WR50 board and leaves the file name unchanged.
            return DoH8Update(port, strA20File, TargetController.eTargetBoard.WR50, false);
        }

        public static bool DoH8Update(ISerialPortProvider port, string strA20File, TargetController.eTargetBoard TargetBoard, bool RenameAndDelete)
        {
            // Returns false only for a missing file or null port; every other exit returns true,
            // even when programming never reaches the file's version.
            if ( !String.IsNullOrEmpty(strA20File) && File.Exists(strA20File))
            {
                if (port  == null)
                {
                    return false;
                }

                // Closed so the loader form can open the same COM port; both exits that return
                // true reopen it.
                port.Close();

                // Example: 80041-1.23.a20 becomes 80041-1.23.a20.tmp and still parses as 1.23;
                // GetA20Tmp can find this file later.
                if ( RenameAndDelete && !strA20File.EndsWith(FileNameExtTmp) )
                {
                    string strNewA20File = strA20File + FileNameExtTmp;
                    // File.Move throws when the destination exists, so an older temporary copy is
                    // removed first.
                    if ( File.Exists(strNewA20File) )
                    {
                        File.Delete(strNewA20File);
                    }

                    File.Move(strA20File, strNewA20File);
                    strA20File = strNewA20File;
                }

                int programmingCount = 0;
                bool equalversion = false;
                float A20Version = GetA20Version(strA20File);
                TinyFlashLoaderDev.MainForm form = new TinyFlashLoaderDev.MainForm(String.Format("COM{0}", port.ComPort), TargetBoard, strA20File);
                float TinyVersion = form.Version;
                // Asks only when the board reports a higher version; a NaN on either side makes
                // the comparison false, so programming goes ahead without asking. Answering No
                // skips programming, deletes the renamed file and returns true.
                if ( TinyVersion > A20Version 
                        && 
                    MessageBox2.Show(MainRes2.Status_Warning, 
                                     String.Format(MainRes2.WR14_FirmwareUpdate_H8VersionLow, TinyVersion.ToString("f2"), A20Version.ToString("f2")),
                                     MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    if ( RenameAndDelete )
                    {
                        File.Delete(strA20File);
                    }

                    form.Close();
                    form.Dispose();
                    port.Open();
                    port.ClearBuffers();
                    System.Threading.Thread.Sleep(100);
                    return true;
                }

                form.Show();
                do
                {
                    form.Program();
                    programmingCount++;

                    // Vent lidt med at tjekke version
                    int timeout = 20;
                    float H8newVersion;
                    // Polls up to 20 times at 50 ms, about one second, until the form reports a
                    // version that is not NaN.
                    do
                    {
                        System.Threading.Thread.Sleep(50);
                        H8newVersion = form.Version;
                        if ( !Single.IsNaN(H8newVersion) )
                        {
                            break;
                        }
                    } while ( --timeout > 0 );

                    // NaN never equals anything, so a board that does not answer is programmed
                    // again, up to three attempts in total.
                    equalversion = A20Version == H8newVersion;
                } while ( programmingCount < 3 && !equalversion );
                form.Close();

                // On a mismatch the .tmp file is kept, so GetA20Tmp can offer it again.
                if ( equalversion )
                {
                    if (RenameAndDelete)
                    {
                        File.Delete(strA20File);
                    }
                }

                port.Open();
                port.ClearBuffers();
                System.Threading.Thread.Sleep(100);
                return true;
            }

            return false;
        }
        #endregion

        #region Sammenlign

        /// <summary>
        /// Any parse or substring failure becomes NaN, which callers treat as an unknown version.
        /// </summary>
        public static float GetA20Version(string strA20)
        {
            try
            {
                // The conversion uses the invariant culture, so "1.23" parses the same under any
                // device culture.
                return Convert.ToSingle(GetA20VersionShort(strA20), CultureInfo.InvariantCulture);
            }
            catch
            {
                return Single.NaN;
            }
        }

        public static string GetA20VersionShort(string strA20)
        {
            // Takes the four characters after the last '-', e.g. 80041-1.23.a20 gives "1.23". With
            // no hyphen it starts at index 0; fewer than four remaining characters throws.
            return strA20.Substring(strA20.LastIndexOf('-') + 1, 4);
        }

        public static string GetNewestA20(float CurrentVersion)
        {
            string A20File = string.Empty;
            // Starting at 0 means only positive versions qualify; NaN fails the greater-than test,
            // so files whose version cannot be parsed are skipped.
            float A20FileVersionHighest = 0f;
            float A20FileVersion;

            // No update folder (e.g. no SD card): nothing to offer.
            if (!System.IO.Directory.Exists(Path))
                return A20File;

            // This pattern also matches .a20.tmp files, so a leftover temporary file can be
            // chosen.
            string[] strings = System.IO.Directory.GetFiles(Path, Search_Pattern_All);
            foreach (string filename in strings)
            {
                A20FileVersion = GetA20Version(filename);
                // The version already running is skipped even when it is the highest, so an empty
                // string means nothing else newer is present.
                if (A20FileVersion > A20FileVersionHighest && A20FileVersion != CurrentVersion)
                {
                    A20File = filename;
                    A20FileVersionHighest = A20FileVersion;
                }
            }

            return A20File;
        }

        public static string GetA20Tmp()
        {
            try
            {
                // Only the first match is returned; any error, such as a missing folder, gives an
                // empty string.
                string[] strings = System.IO.Directory.GetFiles(Path, Search_Pattern_Tmp);
                if ( strings.Length == 0 )
                {
                    return string.Empty;
                }
                
                return strings[0];
            }
            catch
            {
                return string.Empty;
            }
}

        #endregion

        #region Delete

        public static void DeleteA20Files()
        {
            if (!System.IO.Directory.Exists(Path))
                return;
            // Matches every .a20 file in the folder, not only names starting with 80041-.
            string[] strings = System.IO.Directory.GetFiles(Path, Search_Pattern_Uni);
            foreach (string filename in strings)
            {
                FileSystem.FileDelete(filename);
            }
        }

        #endregion
    }
}
