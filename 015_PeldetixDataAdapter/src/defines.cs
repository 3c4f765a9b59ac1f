using System;

namespace Peldetix.DataAdapter
{
    // Debug mode
    public class defines
    {
        /// <summary>
        /// Errors at compile time whenever it is called.
        /// </summary>
        [ObsoleteAttribute("DataAdapter: #define WRxx missing", true)]
        public static void WRxx()
        { }

        [ObsoleteAttribute("DataAdapter: #define CF20 missing", true)]
        public static void CF20()
        { }

        public const bool DEBUG = false;
    }
}
