/*
 * Converts one ASCII digit character to its value ('7' gives 7) and returns -1 for any other
 * character.
 */
namespace Peldetix.Library.CT1.Helper
{
    internal static class CharHelper
    {
        public static int ToInt(this char arg)
        {
            int erg = -1;
            if (arg >= '0' && arg <= '9')
            {
                erg = arg - '0';
            }
            return erg;
        }
    }
}
