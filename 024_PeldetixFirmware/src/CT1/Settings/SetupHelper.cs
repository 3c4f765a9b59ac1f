/*
 * Builds the About text: the firmware version from the Config singleton, the keys of device
 * options that are set and not hidden, prefixed with "Opt: ", and the equipment serial number and
 * name are filled into the resource format string.
 */
using System;
using System.Linq;
using System.Text;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Settings;

namespace Peldetix.Firmware.CT1.Settings {
    public class SetupHelper {
        public static string AboutText() {
            var cfg = Config.GetInstance;
            var dc = Main.GetInstance().DC;
            string FwVersion = cfg.GetApplicationVersion.ToString();
            StringBuilder SB = new StringBuilder();
            // Each key gets a trailing space, so keys A and B give "Opt: A B ".
            foreach(var o in dc.Device.Options) {
                if(o.Value.isSet() && !o.Value.Hidden) {
                    SB.Append(o.Key + " ");
                }
            }
            if(SB.Length < 0) SB.Length = 0;
            SB.Insert(0, "Opt: ");
            string str = String.Format(Res.MainResCT.Setup_AboutText,
                                            FwVersion,
                                            ((Peldetix.Library.CT1.HWFW)dc.Device.Equip).strSN,
                                            ((Peldetix.Library.CT1.HWFW)dc.Device.Equip).Name,
                                            SB.ToString());
            return str;
        }
    };
}
