namespace Peldetix.Firmware.CT1.LicenseManager
{
    /// <summary>
    /// Eingabe der Lizenzcodes (LicenseManager der Library) mit den Befehlscodes des CT-T1:
    /// Reset meldet das Zurücksetzen, ActiveSyncOn/Off schalten die USB-Funktion um.
    /// </summary>
    public class AddLicense : Peldetix.Library.CE.LicenseManager.AddLicense
    {
        public AddLicense()
            : base(Config.GetInstance, RentTime.GetInstance)
        {
        }

        protected override void CheckCommand(short Command)
        {
            switch ((RentTime.RentTimeCommand)Command)
            {
                case RentTime.RentTimeCommand.FullLicense:
                    break;
                case RentTime.RentTimeCommand.Reset:
                    SetStatus(Res.MainResCT.AddLic_ResetAllCodes);
                    break;
                case RentTime.RentTimeCommand.ActiveSyncOn:
                    DebugMonitor.EnableActiveSync(true);
                    break;
                case RentTime.RentTimeCommand.ActiveSyncOff:
                    DebugMonitor.EnableActiveSync(false);
                    break;
            }
        }
    }
}
