/*
 * Holds the single USB vendor id and the ten product ids that UsbDeviceHandler accepts, both when
 * it scans the bus and when it handles plug notifications. ValidateProductId searches the array
 * linearly; GetProductIds yields the ids in order without handing out the array itself.
 */
using System.Collections.Generic;
using System.Linq;

namespace Peldetix.Device.Driver.Usb
{
    internal sealed class VidPidContainer
    {
        private const int VENDOR_ID = 5840;

        private readonly int[] PRODUCT_IDS = 
                   {
                       1447,
                       1448,
                       1449,
                       1450,
                       1451,
                       1452,
                       1453,
                       1454,
                       1455,
                       1456
                   };

        public int VendorId
        {
            get { return VENDOR_ID; }
        }

        public IEnumerable<int> GetProductIds()
        {
            foreach (var pid in PRODUCT_IDS)
            {
                yield return pid;
            }
        }

        public bool ValidateProductId(int pid)
        {
            return PRODUCT_IDS.Contains(pid);
        }
    }
}
