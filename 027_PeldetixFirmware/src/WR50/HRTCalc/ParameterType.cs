namespace Peldetix.Firmware.WR50.HRTCalc
{
    /// <summary>
    /// The numbers are fixed at 0 and 1, so keep them when values are compared or stored as
    /// integers.
    /// </summary>
    public enum ParameterType { Time = 0, Tap = 1 }
}
