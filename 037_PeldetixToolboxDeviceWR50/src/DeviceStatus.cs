namespace Peldetix.Toolbox.Device.WR50
{
    /// <summary>
    /// Device's Status.
    /// </summary>
    public enum DeviceStatus
    {
        /// <summary>
        /// Initial state.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// No function selected.
        /// </summary>
       Off =  0,

        /// <summary>
        /// Charge Function selected (in progress).
        /// </summary>
        Charge,

        /// <summary>
        /// Idle (in normal function like Charge or Discharge).
        /// </summary>
        On,

        /// <summary>
        /// Discharge Function selected (in progress).
        /// </summary>
        Discharge,

        /// <summary>
        /// Emergency.
        /// </summary>
        Emergency,

        /// <summary>
        /// Protect Function selected (in progress).
        /// </summary>
        Protect,

        /// <summary>
        /// Hot (service).
        /// </summary>
        Hot
    }
}
