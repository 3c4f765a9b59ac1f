namespace Peldetix.Toolbox.Reports.Devices.TRSpy
{
    /// <summary>
    /// The TR Mark II driver of the report program: the driver of the TR Mark II device program.
    /// </summary>
    public class Driver : Peldetix.Toolbox.Device.TRSpyMark2.Driver.TRSpyMark2
    {
    }
}
