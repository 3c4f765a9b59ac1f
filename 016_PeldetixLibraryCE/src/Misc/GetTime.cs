/*
 * Derives the current time from the millisecond tick counter, added to a start time fixed once in
 * the static constructor.
 */
using System;

namespace Peldetix.Library.CE.Misc
{
    public static class GetTime
    {
        private static Int64 SystemStart_100ns;
        private static DateTime SystemStart;

        static GetTime()
        {
            DateTime DT_0 = DateTime.Now;
            Int64 Tick_0 = (UInt32)Environment.TickCount;
            // DateTime ticks are 100 ns units, so milliseconds are multiplied by 10000; for
            // example 5000 ms gives 50,000,000 ticks.
            SystemStart_100ns =  DateTime.Now.Ticks - (Tick_0 * 10000);
            SystemStart = new DateTime(SystemStart_100ns);
        }


        public static DateTime Now
        {
            get
            {
                DateTime TimeSetRet = new DateTime( (((UInt32)Environment.TickCount * 10000L) + SystemStart_100ns));
                return TimeSetRet;
            }
        }
    }
}
