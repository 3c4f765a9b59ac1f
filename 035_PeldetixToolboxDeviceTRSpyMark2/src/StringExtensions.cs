namespace Peldetix.Toolbox.Device.TRSpyMark2
{
    internal static class StringExtensions
    {
        /// <summary>
        /// Pads the text with spaces to the given length; a longer text is cut to the length only
        /// when cut is true.
        /// </summary>
        public static string FixedLenght(this string text, int length, bool cut)
        {
            if (text.Length > length)
            {
                return cut ? text.Substring(0, length) : text;
            }
            return text.PadRight(length);
        }
    }
}
