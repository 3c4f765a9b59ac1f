/*
 * Lists the WRxx reply texts, each a "*n" code followed by a short message, and exposes them as a
 * sequence through reflection.
 */
namespace Peldetix.Device.Driver.WRxx
{
    using System.Collections.Generic;
    using System.Reflection;

    public static class WRxxResponse
    {
        public const string OK = "*1 Ok";
        public const string ERROR_SYNTAX = "*2 Syntax error";
        public const string ERROR_RANGE = "*3 Out of range";
        public const string ERROR_FAIL = "*4 Fail";
        public const string ERROR_PARAMETER_MISSING = "*5 Missing parameter";
        public const string ERROR_TOO_MANY_PARAMETER = "*6 Too many parameter";
        public const string ERROR_OUT_OF_RANGE_MEAS = "*7 Out of Range meas";
        public const string ERROR_INTERNAL = "*8 Internal";
        public const string ERROR_LICENSE = "*9 Invalid Licencse";
        public const string MESSAGE = "*10 Msg";

        /// <summary>
        /// Lazily yields the value of each public static field, which here are the ten constants,
        /// once the sequence is enumerated.
        /// </summary>
        public static IEnumerable<string> GetResponses()
        {
            var responses = typeof(WRxxResponse).GetFields(BindingFlags.Public | BindingFlags.Static);
            foreach (var item in responses)
            {
                yield return item.GetValue(null).ToString();
            }
        }
    }
}
