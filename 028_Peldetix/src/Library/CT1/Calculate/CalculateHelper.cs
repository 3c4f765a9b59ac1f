/*
 * Builds lists of CalcKnP fits from one set of excitation data, writes them out as CSV text, and
 * links them to a winding. CalcKP(list) makes one fit per standard and fit order. The two-argument
 * CalcKP tries a third-order fit and falls back to second order. CalcKPSel applies that fallback
 * per standard. FillDummyKP pads a list with NoSolution placeholders to a fixed length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Peldetix.Library.CT1.MeasurementWinding;

namespace Peldetix.Library.CT1.Calculate
{
    public class CalculateHelper
    {
        #region KnP
        /// <summary>
        /// Returns six entries in fixed order: for IEEE45, IEEE30 and ASA1050 in turn, an Order2B
        /// fit (suffix _2B) then an Order3 fit (suffix _3).
        /// </summary>
        public static List<CalcKnP> CalcKP(List<CalcKnP.KPData> ExciResult)
        {
            List<CalcKnP> KPs = new List<CalcKnP>();

            KPs.Add(new CalcKnP("KP45_2B", ExciResult, CalcKnP.FitType.Order2B, CalcKnP.IEEE45));
            KPs.Add(new CalcKnP("KP45_3", ExciResult, CalcKnP.FitType.Order3, CalcKnP.IEEE45));
            KPs.Add(new CalcKnP("KP30_2B", ExciResult, CalcKnP.FitType.Order2B, CalcKnP.IEEE30));
            KPs.Add(new CalcKnP("KP30_3", ExciResult, CalcKnP.FitType.Order3, CalcKnP.IEEE30));
            KPs.Add(new CalcKnP("KP11_2B", ExciResult, CalcKnP.FitType.Order2B, CalcKnP.ASA1050));
            KPs.Add(new CalcKnP("KP11_3", ExciResult, CalcKnP.FitType.Order3, CalcKnP.ASA1050));
            return KPs;
        }
        public static CalcKnP CalcKP(List<CalcKnP.KPData> ExciResult,CalcKnP.CalcKP kp)
        {
            // Tries the third-order fit first, named with "_3". Only when its Sol is not Ok is a
            // fresh Order2 fit named "_2" returned, so the name shows which fit was used.
            CalcKnP KP = new CalcKnP(kp.Name+"_3", ExciResult, CalcKnP.FitType.Order3, kp);
            if (KP.Sol == CalcKnP.Solution.Ok)
                return KP;

            return new CalcKnP(kp.Name + "_2", ExciResult, CalcKnP.FitType.Order2, kp);
        }

        /// <summary>
        /// Always three entries, one per standard, in the order IEEE45, IEEE30, ASA1050, each
        /// possibly the second-order fallback.
        /// </summary>
        public static List<CalcKnP> CalcKPSel(List<CalcKnP.KPData> ExciResult)
        {
            List<CalcKnP> KPs = new List<CalcKnP>();

            KPs.Add(CalcKP(ExciResult, CalcKnP.IEEE45));
            KPs.Add(CalcKP(ExciResult, CalcKnP.IEEE30));
            KPs.Add(CalcKP(ExciResult, CalcKnP.ASA1050));
            return KPs;
        }
        public static CalcKnP CalcKPSel45(List<CalcKnP.KPData> ExciResult)
        {
            return CalcKP(ExciResult, CalcKnP.IEEE45);
        }
        /// <summary>
        /// Appends placeholders named d1, d2, … until the list holds Max items. A list already at
        /// or above Max is left unchanged. Example: 3 items with Max 5 adds d1 and d2.
        /// </summary>
        public static void FillDummyKP(List<CalcKnP> KPs, int Max)
        {
            int count = 1;
            while (KPs.Count() < Max)
            {
                AddDummyKP(KPs, "d" + count.ToString());
                count++;
            }
        }
        public static void AddDummyKP(List<CalcKnP> KPs,string name)
        {
            // The placeholder gets no data and a CalcKP named xx. Its Sol is then forced to
            // NoSolution, so it counts as empty whatever the constructor computed.
            CalcKnP item = new CalcKnP(name, new List<CalcKnP.KPData>(), CalcKnP.FitType.Order2, new CalcKnP.CalcKP("xx"));
            item.Sol = CalcKnP.Solution.NoSolution;
            KPs.Add(item);
        }
        #endregion

        /// <summary>
        /// Items without an excitation result are skipped.
        /// </summary>
        public static void UpdateWinding(IList<CalcKnP> KPs, Winding wdg)
        {
            foreach (CalcKnP item in KPs)
            {
                if (item.MeasResAsExci != null)
                {
                    item.MeasResAsExci._Winding = wdg;
                }
            }
        }

        #region Ausgabe
        public static void PrintValues(StringBuilder sb, IList<CalcKnP> cs)
        {
            // A null builder means no output; the method returns before reading cs.
            if (sb == null) return;
            sb.AppendLine("Name,uk,ik,rk_skale,a,b,c,d");
            foreach (CalcKnP item in cs)
            {
                // Each row starts with caption, uk to 3 decimals, ik to 4 decimals and RkSkale to
                // 3 decimals.
                sb.AppendFormat("{0},{1:F3},{2:F4},{3:F3}",item.FitCurve.Caption,item.uk,item.ik,item.FitCurve.RkSkale);
                // Always writes four coefficient columns to match the header. Coefficients at or
                // beyond the curve's Ordnung are written as 0. Example: Ordnung 3 gives a, b, c,
                // then 0.
                for (int i=0;i<4;i++)
                {
                    if (i < item.FitCurve.Curve.Ordnung)
                        sb.AppendFormat(",{0}",item.FitCurve.Curve.Para[i]);
                    else 
                        sb.Append(",0");
                }
                sb.AppendLine();
            }
            // The CalcKnP static printer then appends its own output after this table.
            CalcKnP.PrintValues(sb, cs);
        }
        public static void WriteDebug(StringBuilder sb)
        {
            string s = sb.ToString();
            string[] lines = s.Split(new char[] { '\r', '\n' });

            foreach (string line in lines)
            {
            }
        }
        #endregion
    }
}
