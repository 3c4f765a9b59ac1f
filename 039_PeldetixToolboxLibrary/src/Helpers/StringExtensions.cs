/*
 * Adds a string test for whether any of the given characters occurs in it.
 */
namespace Peldetix.Toolbox.Library.Helpers
{
    public static class StringExtensions
    {
        public static bool Contains(this string obj, char[] chars)
        {
            return obj.IndexOfAny(chars) >= 0;
        }
    }
}
