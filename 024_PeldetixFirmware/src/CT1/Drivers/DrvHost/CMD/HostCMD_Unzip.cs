/*
 * Handles the UNZIPFU host command, which installs a firmware update archive named by the first
 * parameter. The name must match the CT1.Update version pattern and the file must exist. The
 * version is cut from the name and passed with the file to cFirmwareUpdate, together with a writer
 * on the host serial port's stream.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

using Peldetix.Firmware.CT1.Drivers.DrvHost.CMD;
using Peldetix.Library.CE.FirmwareUpdate;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.CT1.FirmwareUpdate;

namespace Peldetix.Firmware.CT1.Drivers.DrvHost.CMD
{
    internal class HostCMD_Unzip : HostCMD
    {
        internal HostCMD_Unzip()
            : base("UNZIPFU", "Unzip xfr file and install", false, HOption.Option_Empty_NoParams)
        { }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            resp = "*2 Error";

            //Check if Param 0 is given
            if (prms.Length < 1 || string.IsNullOrEmpty(prms[0]))
            {
                resp = "*5 Missing Parameter";
                return;
            }

            if (string.Compare(prms[0], "ReBoot", false) == 0)
            {
                RebootForm.Reboot();
            }

            cFirmwareUpdate fu = new cFirmwareUpdate();


            FirmwareFile ff = new FirmwareFile();
            if(!Regex.IsMatch(prms[0], @"CT1.Update.\d+.\d+.\d+.\d+.zip"))
            {
                resp = "*2 Wrong Filename";
                return;
            }

            Match MxV = Regex.Match(prms[0], @"\d+.\d+.\d+.\d+");
            string strVersion = MxV.Value;
            ff.FileName = prms[0];
            ff.DisplayName = Path.GetFileName(ff.FileName);
            ff.Version = new Version(strVersion);
            if (!File.Exists(ff.FileName))
            {
                resp = "*2 File not found";
                return;
            }

            fu.DoUpdate(ff, new StreamWriter(HostDrv.LastCmdHost.PortHost.SerPort.BaseStream));
            // This line runs only if DoUpdate returns, and the reply then reports failure.
            resp = "*2 Update not successful";
        }
    }
}
