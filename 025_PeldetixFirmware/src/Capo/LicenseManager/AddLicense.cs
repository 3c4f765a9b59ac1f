/*
 * Adapts the library's license-entry logic to this firmware: the constructor hands the base class
 * the configuration and rent-time singletons, and CheckCommand maps a short command code to a
 * rent-time command.
 */
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CE.LicenseManager;
using Peldetix.Firmware;

using Peldetix.Firmware.Res;

namespace Peldetix.Firmware.Capo.LicenseManager
{
    /// <summary>
    /// Metaklasse des ManageLicense, fügt eigene LicenzUe abläufe hinzu
    /// </summary>
    public class AddLicense : Peldetix.Library.CE.LicenseManager.AddLicense
    {
        public AddLicense()
            : base(Config.GetInstance, RentTime.GetInstance)
        {
        }

        /// <summary>
        /// Only Reset shows a status message; FullLicense and any other code leave the status
        /// unchanged.
        /// </summary>
        protected override void CheckCommand(short Command)
        {
            switch ((RentTime.RentTimeCommand)Command)
            {
                case RentTime.RentTimeCommand.FullLicense:
                    break;
                case RentTime.RentTimeCommand.Reset:
                    SetStatus(MainRes.AddLic_ResetAllCodes);
                    break;
            }
        }
    }
}
