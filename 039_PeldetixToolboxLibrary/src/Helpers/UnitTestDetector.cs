/*
 * Sets IsInUnitTest once, in the static constructor, by checking whether any loaded assembly's
 * full name starts with the test framework's assembly name. Assemblies loaded after that first
 * check do not change the result.
 */
namespace Peldetix.Toolbox.Library.Helpers
{
    using System;
    using System.Linq;

    public static class UnitTestDetector
    {
        static UnitTestDetector()
        {
            IsInUnitTest = AppDomain.CurrentDomain.GetAssemblies().Any(a => a.FullName.StartsWith("Microsoft.VisualStudio.QualityTools.UnitTestFramework"));
        }

        public static bool IsInUnitTest { get; private set; }
    }
}
