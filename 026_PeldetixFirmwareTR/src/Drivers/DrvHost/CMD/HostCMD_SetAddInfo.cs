/*
 * Stores one additional-information field sent by the host. Both "STA" and "SA" accept the options
 * "0" to "5", and Execute picks the target by Option.strOption: type, serial number, operator
 * name, location, remarks or manufacturer. Profile fields are written to the current transformer
 * profile, and the operator name goes to the current measurement's check row. The reply string is
 * not assigned here.
 */
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using System.Windows.Forms;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.TR.DataAdapters;
using Peldetix.Firmware.TR.LicenseManager;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.TR;
using Peldetix.Library.TR.Devices;
using static Peldetix.Library.TR.TRTypes;
using System;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_SetAddInfo : HostCMD
    {
        static HostCMD.SubCommand subCmd_SetAddInfoOld = new HostCMD.SubCommand("SA", "Set Add Info",
            new HostCMD.HOption[] {
            new HostCMD.HOption("0", false),
            new HostCMD.HOption("1", false),
            new HostCMD.HOption("2", false),
            new HostCMD.HOption("3", false),
            new HostCMD.HOption("4", false),
            new HostCMD.HOption("5", false)
            }, null);

        static HostCMD.SubCommand subCmd_SetAddInfoNew = new HostCMD.SubCommand("STA", "Set Add Info",
            new HostCMD.HOption[] {
            new HostCMD.HOption("0", false),
            new HostCMD.HOption("1", false),
            new HostCMD.HOption("2", false),
            new HostCMD.HOption("3", false),
            new HostCMD.HOption("4", false),
            new HostCMD.HOption("5", false)
            }, null);

        internal HostCMD_SetAddInfo()
            : base(new HostCMD.SubCommand[] { subCmd_SetAddInfoNew, subCmd_SetAddInfoOld }, false)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            ProfilesRow profil = _config.CurrentTransformerProfil;
            // Leading and trailing double quotes are stripped, and the text is cut to 100
            // characters; a 120-character value keeps only its first 100.
            prm = prm.Trim(new char[] { '"' });
            if (prm.Length > 100)
            {
                prm = prm.Substring(0, 100);
            }


            // An option outside "0" to "5" matches no case and changes nothing.
            switch (Option.strOption)
            {
                case "0":

                    profil.AddInfoTrafoType = prm;

                    break;

                case "1":
                    profil.AddInfoTrafoSN = prm;


                    break;

                case "2":
                    // The name is split at spaces: the first part becomes the first name and the
                    // second the surname, and further parts are dropped. "Ann Lee Roe" stores
                    // "Ann" and "Lee", while a single word leaves the surname empty.
                    var prmuser = prm.Split(' ');
                    _config.CurrentMeasurement.TrafoCheckRow.OperatorFirstName = prmuser.Length > 0 ? prmuser[0] : "";
                    _config.CurrentMeasurement.TrafoCheckRow.OperatorSurName = prmuser.Length > 1 ? prmuser[1] : "";


                    break;

                case "3":
                    profil.AddInfoTrafoLocation = prm;


                    break;

                case "4":
                    profil.AddInfoTrafoRemarks = prm;


                    break;

                case "5":
                    profil.AddInfoTrafoManufacturer = prm;


                    break;
            }

        }
    }
}
