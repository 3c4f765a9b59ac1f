/*
 * Comparison functions for sorting CAPO header and result rows, plus a helper that splits a result
 * list with a caller-supplied predicate. Header rows sort by Date, either ascending or descending.
 * Result rows sort by their header id, compared as a DateTime, and then by TimeRel.
 */
using static Peldetix.DataAdapter.TrafoProfilStructure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldetix.Firmware.Capo.MeasurementData
{
    public static class Sort
    {
        public static int ComparisonWrHeader_Time(CAPOHeaderRow x, CAPOHeaderRow y)
        {
            return DateTime.Compare(x.Date, y.Date);
        }
        public static int ComparisonWrHeader_Time_Desc(CAPOHeaderRow x, CAPOHeaderRow y)
        {
            return DateTime.Compare(y.Date, x.Date);
        }
        public static int ComparisonWrResult_HeaderdateTimeRel(CAPOResultRow x, CAPOResultRow y)
        {

            #region Header-Datum
            int res = DateTime.Compare(x.CAPOHeaderId, y.CAPOHeaderId);
            if (res != 0) return res;
            #endregion

            #region TimeRel
            // Rows with the same header are ordered by TimeRel ascending; rows with equal TimeRel
            // compare as 0.
            if (x.TimeRel != y.TimeRel)
                if (x.TimeRel > y.TimeRel) return 1;
                else return -1;
            #endregion
            return 0;
        }
        public static int Comparison_TapCaption(CAPOResultRow x, CAPOResultRow y)
        {
            return 1;
        }

        /// <summary>
        /// Rows for which SelDel returns true are appended to OutListSel. The rest stay in inList
        /// in their original order, because inList is cleared and refilled from outLE. OutListSel
        /// is not cleared first, so repeated calls add to it.
        /// </summary>
        public static void Extract_2P<T1, T2>(List<CAPOResultRow> inList, T1 p1, T2 p2, List<CAPOResultRow> OutListSel, delSelect2P<T1, T2> SelDel)
        {
            List<CAPOResultRow> outLE = new List<CAPOResultRow>(inList.Count);
            foreach (CAPOResultRow row in inList)
            {
                if (SelDel(row, p1, p2))
                    OutListSel.Add(row);
                else
                    outLE.Add(row);
            }
            inList.Clear();
            inList.AddRange(outLE);
        }

        public delegate bool delSelect1P<T1>(CAPOResultRow row, T1 t1);
        public delegate bool delSelect2P<T1, T2>(CAPOResultRow row,T1 t1, T2 t2);

    }
}
