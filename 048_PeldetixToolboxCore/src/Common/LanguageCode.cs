/*
 * Supplies the culture name strings for two UI languages, US English and German.
 */
namespace Peldetix.Toolbox.Core.Common
{
    internal static class LanguageCode
    {
        public static string English_US
        {
            get { return "en-US"; }
        }

        public static string German_DE
        {
            get { return "de-DE"; }
        }
    }
}
