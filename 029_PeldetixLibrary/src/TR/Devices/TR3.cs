/*
 * Describes one device model on top of TRMark3: its display name and the zip name patterns for
 * firmware updates, device-specific first and then the general one. It also gives the pattern for
 * H8 update files, takes its logo from the base class and always enables winding detection.
 */
using System.Windows.Forms;

namespace Peldetix.Library.TR.Devices{
    public class TR3 : TRMark3, IDevice{
        #region Properties...
        public override string DeviceName
        {
            get { return "TR III"; }
        }
        public override string[] FirmwareUpdateSerachPattern
        {
            get { return new string[] { "Peldetix.Firmware.TR3.Update.*.zip", "Peldetix.Firmware.TR.Update.*.zip" }; }
        }
        public override string H8UpdateSearchPattern
        {
            get { return "800xx-*.a20"; }
        }
        public override byte[] PrintLogo
        {
            get { return base.PrintLogo; }
        }
        public bool EnableWindingDetection
        {
            get { return true; }
        }
        #endregion
    }
}
