/*
 * Binds the library's AddLicense to the Config and RentTime singletons. CheckCommand casts the
 * received code to RentTimeCommand, shows a reset status message for Reset, and takes no action
 * for FullLicense or other values.
 */
using Peldetix.Library.CE.Settings;

namespace Peldetix.Firmware.TR.LicenseManager
{
    public class AddLicense : Peldetix.Library.CE.LicenseManager.AddLicense
    {
        public AddLicense()
            : base(Config.GetInstance, RentTime.GetInstance)
        {
        }

        protected override void CheckCommand(short Command) {
            switch ((RentTime.RentTimeCommand)Command)
            {
                case RentTime.RentTimeCommand.FullLicense:
                    break;
                case RentTime.RentTimeCommand.Reset:
                    SetStatus(Res.MainRes.AddLic_ResetAllCodes);
                    break;
            }
        }
    }
}
