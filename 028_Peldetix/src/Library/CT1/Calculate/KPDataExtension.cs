using System.Collections.Generic;

namespace Peldetix.Library.CT1.Calculate
{
    public static class KPDataExtension
    {
        /// <summary>
        /// Kniepunkt nach dem gewählten Verfahren (IEEE45, IEEE30, ASA1050) aus den Erregungswerten,
        /// wie CalculateHelper.CalcKP (3. Ordnung, sonst 2. Ordnung).
        /// </summary>
        public static CalcKnP CalcKP(this List<CalcKnP.KPData> ExciResult, CalcKnP.CalcKP kp)
        {
            return CalculateHelper.CalcKP(ExciResult, kp);
        }
    }
}
