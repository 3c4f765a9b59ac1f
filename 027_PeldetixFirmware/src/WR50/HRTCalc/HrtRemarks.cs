using System;

namespace Peldetix.Firmware.WR50.HRTCalc
{
    public class HrtRemarks
    {
        /// <summary>
        /// Returns the first colon-separated entry that starts with "N;", with a colon put back in
        /// front. For "1;a:10;b:2;c" and N=2 it returns ":2;c". The trailing ';' keeps "1;" from
        /// matching "10;". If no entry matches, it returns "".
        /// </summary>
        public static string GetApproxStringN(string approx, int N)
        {
            string retVal;
            string[] approxArray = approx.Split(':');
            string starter = string.Format("{0};", N);
            foreach (string singleApprox in approxArray)
            {
                retVal = ":" + singleApprox;
                if (singleApprox.StartsWith(starter)) return retVal;
            }
            return "";
        }
    }
}
