/*
 * Describes a store of heat-run test licenses. Licenses are looked up by a serial given as an int
 * or a string, added as objects, and removed by int serial.
 */
using System.Collections.Generic;

namespace Peldetix.Toolbox.Library.Device
{
    public interface IHeatRunTestLicenseManager
    {
        ICollection<IHeatRunTestLicense> GetLicenseCollection();
        IHeatRunTestLicense GetLicense(int serial);
        IHeatRunTestLicense GetLicense(string serial);
        void Add(IHeatRunTestLicense license);
        void Remove(int serial);
    }

}
