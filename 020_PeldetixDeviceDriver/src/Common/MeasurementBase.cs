namespace Peldetix.Device.Driver.Common
{
    /// <summary>
    /// Base of every measurement result a driver reports through OnSendResult.
    /// </summary>
    public abstract class MeasurementBase
    {
    }
}
