/*
 * Flashes the controller on the measurement board from firmware images kept in the board's update
 * folder, named "<RAN>-<version>.mot". The static Update methods choose a file: either the newest
 * image for a prefix or, for Diag devices, the first image or ".tmp" image found. The private
 * Update(string) compares versions, asks before a downgrade and programs the controller through
 * the TinyFlashLoaderDev form, with one retry. GetNewestA20 also deletes every matching image
 * except the newest.
 */
using System.Security.Cryptography;
using System.IO;
using System.Windows.Forms;
using System;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.CT1.Res;
using TinyFlashLoaderDev;
using Peldetix.Device.Driver.Flash;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CT1.Devices;
using System.Threading;
using static Peldetix.Library.CT1.CTTypes;
using Peldetix.Library.CE;

namespace Peldetix.Firmware.FirmwareUpdate
{
    public class RXUpdater
    {
        public struct sRxFile
        {
            public string File;
            public Version Vers;
        }

        private const string FileNameExtTmp = ".tmp";
        /// <summary>
        /// Update folder shared by all instances; the constructor makes sure it exists.
        /// </summary>
        readonly static string Path = ActualBoard.GetBoard.PathUpdate;

        const TargetController.eTargetBoard DeviceType = TargetController.eTargetBoard.MSP;
      
        private string PortName;
        private string RAN;

        private string Search_Pattern_Tmp
        {
            get
            {
                return Search_Pattern + FileNameExtTmp;
            }
        }

        /// <summary>
        /// Matches the image files for this RAN prefix; Search_Pattern_Tmp appends ".tmp" to the
        /// same pattern.
        /// </summary>
        private string Search_Pattern
        {
            get
            {
                return RAN + "-*.mot";
            }
        }

        public RXUpdater(string PortName, string RAN)
        {
            this.PortName = PortName;
            this.RAN = RAN;
            FileSystem.CheckFolder(Path);
        }

        /// <summary>
        /// Opens a loader on the port to identify the controller type, then closes the serial port
        /// before returning the detected type.
        /// </summary>
        private static TargetController.eH8Controller AutoDetectRXCPU(string PortName,
                                                        TargetController.eTargetBoard board)
        {

            Loader loader = new Loader(PortName, new TargetController(board));
            loader.CloseSerialPort();
            return loader.Board.H8Controller;
        }


        public static void Update(string PortName, TargetController.eTargetBoard board)
        {
            TargetController.eH8Controller H8cpu =  AutoDetectRXCPU(PortName, board);

           // Only the two listed MSP controller types have an image prefix; any other combination
           // leaves RAN empty, and the method returns without flashing.
           string RAN = string.Empty;
           if (board == TargetController.eTargetBoard.MSP &&
              H8cpu == TargetController.eH8Controller.H8_3069F)
           {
               RAN = "80066";
           }
           else
               if (board == TargetController.eTargetBoard.MSP &&
                  H8cpu == TargetController.eH8Controller.H8_3048F)
               {
                   RAN = "80102";
               }

            if (string.IsNullOrEmpty(RAN))
                return;
            RXUpdater rx = new RXUpdater(PortName, RAN);
            // Flashes the newest image without comparing it to the version on the controller,
            // although Update(string) still asks before a downgrade.
            RXUpdater.sRxFile orx = rx.GetNewestA20(rx.Search_Pattern);
            rx.Update(orx.File);

        }

        public static void Update(string PortName, IDevice Device, eTypes DeviceType, string RAN, Version CurrentVers)
        {
            RXUpdater rx = new RXUpdater(PortName, RAN);
            string strA20File = "";
            // Diag devices take whatever image is present, without a version comparison.
            if (DeviceType == eTypes.Diag)
            {
                 strA20File = rx.GetA20Tmp;
            }
            else
            {
                RXUpdater.sRxFile RxFile = rx.GetNewestA20(rx.Search_Pattern);
                // Major 0 is what GetNewestA20 returns when no image was kept, and an equal
                // version means nothing to do. Any other version, newer or older than CurrentVers,
                // is flashed.
                if (RxFile.Vers.Major == 0)
                    return;
                if (RxFile.Vers == CurrentVers)
                    return;
                if (RxFile.Vers > CurrentVers)
                {
                    strA20File = RxFile.File;
                }
                else
                    if (RxFile.Vers < CurrentVers)
                    {
                        strA20File = RxFile.File;
                    }
            }
            rx.Update(strA20File);
        }


        /// <summary>
        /// Flashes only when the newest image is strictly newer than CurrentVers.
        /// </summary>
        private void Update(Version CurrentVers)
        {
            RXUpdater.sRxFile rxnew = GetNewestA20(Search_Pattern);
            if (rxnew.Vers > CurrentVers)
            {
                Update(rxnew.File);
            }
        }

        private Version GetActualVersion(MainForm frm)
        {
            try
            {
              // If the loader cannot provide a version text, or Version cannot parse it, the
              // result is 0.0.
              return new Version(frm._Loader.GetVersionShort());
              
            }
            catch
            {
                return new Version(0, 0);
            }

        }

        /// <summary>
        /// Flashes one image. When the controller already reports a higher version than the file,
        /// the user must confirm with Yes/No, and No leaves the firmware untouched.
        /// </summary>
        private void Update(string strA20File)
        {
            if (string.IsNullOrEmpty(strA20File) || !File.Exists(strA20File))
                return;
    
            int Cnt = 0;
            bool bVerisOK = false;
            Version vers = GetVersion(strA20File);
            using (TinyFlashLoaderDev.MainForm MF = new TinyFlashLoaderDev.MainForm(PortName, TargetController.eTargetBoard.MSP, strA20File))
            {
                Version sysVers = GetActualVersion(MF);
                if (sysVers > vers)
                {
                    DialogResult Result = Peldetix.Library.CE.Forms.MessageBox2.Show(MainResCT.Status_Warning,
                                                                string.Format(MainResCT.FirmwareUpdate_H8_VersionLow, sysVers.ToString(2), vers.ToString(2)),
                                                                MessageBoxButtons.YesNo);

                    if (Result == System.Windows.Forms.DialogResult.No)
                    {
                        return;
                    }
                }


                MF.Show();
                // Programs at most twice; the second attempt runs only when the version read after
                // the first differs from the file's version.
                do
                {
                    bool success = MF.Program();
                    Cnt++;
                    // After a successful program, waits in 100 ms steps while the loader has no
                    // version yet. i starts 5000 ticks ahead and loses one per step while
                    // TickCount gains about 100, so the wait ends after roughly five seconds.
                    int i = Environment.TickCount + 5000;
                    do
                    {
                        Thread.Sleep(100);
                        i--;
                    } while (success && (Single.IsNaN(MF.Version) && i > Environment.TickCount));
                    bVerisOK = (vers  == GetActualVersion(MF));

                } while (Cnt < 2 && !bVerisOK);
                MF.Close();
        		Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Gets the newest *.mot file matching the pattern and deletes the older ones
        /// </summary>
        /// <param name="Pattern"></param>
        /// <returns></returns>
        public RXUpdater.sRxFile GetNewestA20(string Pattern)
        {
            // Each file either replaces the current best, whose file is then deleted, or is
            // deleted itself; with images 1.02 and 1.05 only 1.05 survives, and an image equal to
            // the best is deleted. An exception, such as a name GetVersion cannot parse, stops the
            // scan and returns what was found so far, or the initial 0.0 entry if nothing was
            // kept.
            sRxFile rxf;
            rxf.File = string.Empty;
            rxf.Vers = new Version(0, 0);
            try
            {
                string[] files = Directory.GetFiles(Path, Pattern);
                foreach (string file in files)
                {
                    Version vers = GetVersion(file);
                    string tmp;
                    if (vers > rxf.Vers)
                    {
                        tmp = rxf.File;
                        rxf.File = file;
                        rxf.Vers = vers;
                    }
                    else
                    {
                        tmp = file;
                    }
                    FileSystem.FileDelete(tmp);
                }
            }
            catch { }
            return rxf;
        }

        /// <summary>
        /// Reads the four characters after the last '-' as the version, so "&lt;RAN&gt;-1.05.mot"
        /// gives Major 1, Minor 5. Fewer characters there, or text Version rejects, throws.
        /// </summary>
        private Version GetVersion(string FileMot)
        {
            string strVers = FileMot.Substring(FileMot.LastIndexOf('-') + 1, 4);
            return new Version(strVers);
        }

        /// <summary>
        /// Returns the first plain image, or else the first ".tmp" image, without ordering by
        /// version; errors or no match give string.Empty.
        /// </summary>
        public string GetA20Tmp
        {
            get
            {
                try
                {
                    FileSystem.CheckAndCreateTransformerFolder(Path);
                    string[] files = Directory.GetFiles(Path, Search_Pattern);
                    if (files.Length == 0)
                        files = Directory.GetFiles(Path, Search_Pattern_Tmp);
                    if (files.Length > 0)
                        return files[0];
                }
                catch
                {

                }
                return string.Empty;
            }
        }
    }

}
