using System;

namespace Peldetix.DataAdapter
{
    // Debug mode
    public class defines
    {
        /// <summary>
        /// Bau-Variante WRxx: diese Bibliothek wird für alle Geräte gleich gebaut, der Aufruf (WR50 Main) tut nichts.
        /// </summary>
        public static void WRxx()
        { }

        [ObsoleteAttribute("DataAdapter: #define CF20 missing", true)]
        public static void CF20()
        { }

        public const bool DEBUG = false;
    }
}
