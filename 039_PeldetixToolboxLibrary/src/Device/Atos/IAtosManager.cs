/*
 * Describes a holder of the current AtosDevice, which SetCurrentDevice replaces and the property
 * reads.
 */
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.Library.Device.Atos
{
    public interface IAtosManager
    {
        void SetCurrentDevice(AtosDevice atosDevice);
        AtosDevice CurrentAtosDevice { get; }


    }
}
