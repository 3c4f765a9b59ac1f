namespace Peldetix.Device.TRMark3 {
    using Driver;
    using Driver.Common;

    /// <summary>
    ///     Device module implementation
    /// </summary>
    [DriverMetadata("TR-MARK III", "4.0.0", "16.05.2017", "Peldetix AG", true, true, 5840, 1447, "TR Mark III Driver",
                     "trmk3")]
    public class TrMk3DeviceModule : IDriver {
        #region IDriver Members

        /// <summary>
        ///     Gets the required device control driver that this module supports.
        /// </summary>
        /// <value>The device control driver.</value>
        public IDriverBase DeviceControlDriver => new TrMk3Device();

        #endregion
    }

    /// <summary>
    /// Members carry explicit numbers because the values are codes the instrument reports, so
    /// renaming is fine but renumbering breaks decoding; 5 and 10 to 18 are unassigned.
    /// </summary>
    public enum TrMk3StatusCode {
        OK = 0,
        Unknown = 1,
        DeviceError = 2,
        EmergencyButtonPressed = 3,
        Range = 4,
        /// <summary>
        /// There is no member for 5, so a reported 5 casts to an unnamed value.
        /// </summary>
        Wait = 6,
        Tapchanger = 7,
        Error = 8,
        Message = 9,
        DeviceLocal = 19,
        AuthorizationError = 99
    }
}
