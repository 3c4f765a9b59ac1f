using System;
using System.Globalization;

namespace Peldetix.Toolbox.Device.uOhmJunior
{
    /// <summary>
    /// String and number helpers of the converted VB driver (VB's Mid, Left, array size, CFloat).
    /// </summary>
    internal static class Extensions
    {
        /// <summary>
        /// The text from the 1-based position start to the end; empty when start lies beyond it.
        /// </summary>
        public static string Mid(string text, int start)
        {
            return start > text.Length ? string.Empty : text.Substring(start - 1);
        }

        /// <summary>
        /// The first length characters, or the whole text when it is shorter.
        /// </summary>
        public static string Left(string text, int length)
        {
            return length >= text.Length ? text : text.Substring(0, length);
        }

        /// <summary>
        /// Number of dimensions of an array of T (1 for T[], 2 for T[,]), 0 for null.
        /// </summary>
        public static int GetArrayDims<T>(Array values)
        {
            return values == null ? 0 : values.Rank;
        }

        /// <summary>
        /// Parses with the invariant culture ("2.09"), limited to ±1E+10; text that does not parse
        /// gives 0.
        /// </summary>
        public static float CFloat(string text)
        {
            double value;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return 0f;
            }
            return (float)Math.Max(-1.0E+10, Math.Min(1.0E+10, value));
        }
    }
}
