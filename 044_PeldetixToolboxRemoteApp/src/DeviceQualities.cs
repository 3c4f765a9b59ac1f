/*
 * Groups three DeviceQuality values, one per channel, into one value type; the constructor sets
 * all three, and the public fields can still be changed afterwards.
 */
using Peldetix.Toolbox.Device.TRSpyMark2;

namespace Peldetix.Toolbox.RemoteApp
{
    /// <summary>
    /// Stromqualiät des TR MK
    /// </summary>
    public struct DeviceQualities
    {
        public DeviceQuality QualityCh1;
        public DeviceQuality QualityCh2;
        public DeviceQuality QualityCh3;


        public DeviceQualities(DeviceQuality QualityCh1, DeviceQuality QualityCh2, DeviceQuality QualityCh3)
        {
            this.QualityCh1 = QualityCh1;
            this.QualityCh2 = QualityCh2;
            this.QualityCh3 = QualityCh3;
        }
    }
}
