/*
 * Host command UNZIPFU installs a firmware update from a zip named like TR.Update.1.2.3.4.zip. It
 * takes the version from the name and hands DoUpdate a StreamWriter over the serial port of the
 * last host command.
 */
namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    using System;
    using System.Text.RegularExpressions;
    using System.IO;

    class HostCMD_Unzip : HostCMD
    {
        internal HostCMD_Unzip()
            : base("UNZIPFU", "Unzip xfr file and install", false, HOption.Option_Empty_NoParams)
        {

        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            resp = "*2 Error";

            if((prms.Length < 1) || string.IsNullOrEmpty(prms[0]))
            {
                resp = "*2 Missing Parameter";
                return;
            }

            // A case-sensitive match on "ReBoot" requests a reboot; no return follows, so if
            // Reboot returns, the name fails the pattern below and resp becomes *2 Wrong Filename.
            if(string.Compare(prms[0], "ReBoot", false) == 0)
            {
                Peldetix.Library.CE.Forms.RebootForm.Reboot();
            }

            Peldetix.Firmware.TR.FirmwareUpdate.cFirmwareUpdate _cFirmwareUpdate = new Peldetix.Firmware.TR.FirmwareUpdate.cFirmwareUpdate();
            Peldetix.Library.CE.FirmwareUpdate.FirmwareFile _FWF = new Peldetix.Library.CE.FirmwareUpdate.FirmwareFile();
            // The dots are unescaped and the match is unanchored, so the pattern may sit anywhere
            // in a full path and any character may stand between the parts.
            if(!Regex.IsMatch(prms[0], @"TR.Update.\d+.\d+.\d+.\d+.zip"))
            {
                resp = "*2 Wrong Filename";
                return;
            }
            Match of = Regex.Match(prms[0], @"\d+.\d+.\d+.\d+");
            string m = of.Value;

            _FWF.FileName = prms[0];
            _FWF.DisplayName = Path.GetFileName(_FWF.FileName);
            _FWF.Version = new Version(m);


            if(File.Exists(_FWF.FileName))
            {
                _cFirmwareUpdate.DoUpdate(_FWF, new StreamWriter(
                    HostDrv.LastCmdHost.PortHost.SerPort.BaseStream));
                resp = "*6 Wait";
            }
            else
                resp = "*2 File not found";
        }
    }
}
