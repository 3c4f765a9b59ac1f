// Stand-in for the VB6 migration helpers Artinsoft.VB6.Utils (StringsHelper, DateTimeHelper,
// NotUpgradedHelper), which are not served: only the members the µOhm-Junior driver (036) calls,
// each doing what VB6's Format/CStr did, through Microsoft.VisualBasic.
using System;
using System.Diagnostics;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Artinsoft.VB6.Utils
{
    public static class StringsHelper
    {
        /// <summary>VB6 Format(expression, style), e.g. Format(277.0, "000.00") gives "277.00".</summary>
        public static string Format(object expression, string style)
        {
            return Strings.Format(expression, style);
        }
    }

    public static class DateTimeHelper
    {
        /// <summary>VB6 CStr(date): the date alone when the time is midnight, the time alone for a
        /// time without date, else both.</summary>
        public static string ToString(DateTime value)
        {
            return Conversions.ToString(value);
        }
    }

    public static class NotUpgradedHelper
    {
        /// <summary>Reports a VB6 construct the migration could not convert.</summary>
        public static void NotifyNotUpgradedElement(string element)
        {
            Trace.WriteLine("Not upgraded: " + element);
        }
    }
}
