/*
 * Extension methods that turn a string into a double, int or byte without throwing. Null, empty,
 * unparsable or out-of-range input gives a fallback instead: NaN for double, 0 for int and byte.
 */
using System;

namespace Peldetix.Library.CT1.Helper
{
    static class StringHelper
    {
        /// <summary>
        /// converts string to double
        /// </summary>
        public static double ToDouble(this string arg)
        {
            // Because NaN is the fallback, callers must test with double.IsNaN; a comparison with
            // == is always false.
            double d = double.NaN;
            if (!string.IsNullOrEmpty(arg))
            {
                try
                {
                    // double.Parse uses the current culture, so the accepted decimal separator
                    // depends on the thread's culture.
                    d = double.Parse(arg);
                }
                catch (FormatException) { }
                catch (OverflowException) { }
                catch (ArgumentNullException) { }
            }
            return d;
        }
        public static int ToInt(this string arg)
        {
            // A failed parse returns 0, which cannot be told apart from a parsed "0".
            int retval = 0;
            if (!string.IsNullOrEmpty(arg))
            {
                try
                {
                    retval = int.Parse(arg);
                }
                catch (FormatException) { }
                catch (OverflowException) { }
            }
            return retval;
        }
        public static byte ToByte(this string arg)
        {
            byte retval = 0;
            if (!string.IsNullOrEmpty(arg))
            {
                try
                {
                    // Values outside 0..255, such as "300" or "-1", throw OverflowException and
                    // yield 0.
                    retval = byte.Parse(arg);
                }
                catch (FormatException) { }
                catch (OverflowException) { }
            }
            return retval;
        }
    }
}
