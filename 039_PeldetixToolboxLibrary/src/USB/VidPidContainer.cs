using System.Collections.Generic;
using System.Linq;

namespace Peldetix.Toolbox.Library.USB
{
    /// <summary>
    /// Container for VID and PID of all supported products.
    /// </summary>
    public static class VidPidContainer
    {
        /// <summary>
        /// The product numbers run from 1447 to 1456 with no gaps; a product missing from this list
        /// fails PidIsValid.
        /// </summary>
        private static readonly int[] ProductIdCollection =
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

        /// <summary>
        /// Gets the valid product identifier collection.
        /// </summary>
        /// <value>The valid product identifier collection.</value>
        public static IEnumerable<int> PeldetixProductIds => ProductIdCollection.AsEnumerable();

        /// <summary>
        /// Gets the vendor identifier.
        /// </summary>
        /// <value>The vendor identifier.</value>
        public static int VendorId => 5840;

        /// <summary>
        /// Determines whether the specified pid is part of the valid device list.
        /// </summary>
        /// <param name="pid">THe PID to test.</param>
        /// <returns><c>true</c> if the PID is valid; otherwise <c>false</c>.</returns>
        public static bool PidIsValid(int pid)
        {
            // Only the product number is checked here, so a caller that needs to know the device
            // is the vendor's must compare its vendor number with VendorId separately.
            return ProductIdCollection.Contains(pid);
        }
    }
}
