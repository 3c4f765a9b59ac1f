/*
 * Adds an extension method that reports whether an int is even.
 */
namespace Peldetix.Library.CT1.Helper
{
    internal static class IntHelper
    {

        public static bool IsEven(this int arg)
        {
            return ((arg % 2) == 0);
        }
    }
}
