/*
 * Reports the version number of the assembly containing this code, read through reflection.
 */
namespace Peldetix.Library.CE.Misc {
    using System;
    using System.Reflection;

    public class GetLibraryVersion {

        public static System.Version GetCurrentVersion() {
            return Assembly.GetExecutingAssembly().GetName().Version;
        }
    }
}
