/*
 * Collects measurements and flattens them into string tables for preview. Both tables have a title
 * row starting with "#" and one extra leading column for a running number, and an empty set gives
 * a 0x0 array. Measurements is created lazily, so a default instance can be filled directly.
 */
using System.Collections.Generic;

namespace Peldetix.Toolbox.Device.WR50
{
    public struct MeasurementSet
    {
        private List<Measurement> _Measurement;

        #region Public Members

        /// <summary>
        /// The list is stored only in the struct instance the getter runs on. A copy taken while
        /// the field was still null keeps null and creates its own list.
        /// </summary>
        public List<Measurement> Measurements
        {
            get 
            {
                if(_Measurement == null)
                    _Measurement = new List<Measurement>();
                return _Measurement; 
            }
        }

        /// <summary>
        /// The result has Count+1 rows and one more column than the header titles. Row 0 holds "#"
        /// plus the titles, and each later row holds its 1-based row number, then that
        /// measurement's header values. For example, 3 measurements with 4 header columns give a
        /// 4x5 array.
        /// </summary>
        public string[,] GetHeaderData()
        {
            if (Measurements.Count > 0)
            {
                bool bAddTitle = true;
                string[,] strResult = new string[Measurements.Count + 1, MeasurementHeader.GetColumns().Length + 1];
                int nRow = 0;
                int nCol = 0;
                foreach (Measurement measurement in Measurements)
                {
                    if (bAddTitle)
                    {
                        strResult[nRow, nCol++] = "#";
                        foreach (string strCellHeader in MeasurementHeader.GetColumns())
                        {
                            strResult[nRow, nCol++] = strCellHeader;
                        }
                        bAddTitle = false;
                        nRow++;
                        nCol = 0;
                    }

                    strResult[nRow, nCol++] = nRow.ToString();
                    foreach (string strCellItem in measurement.Header.GetValues())
                    {
                        strResult[nRow, nCol++] = strCellItem;
                    }
                    nRow++;
                    nCol = 0;
                }
                return strResult;
            }
            return new string[0,0];
        }

        /// <summary>
        /// The row count is the total number of details plus the title row. The number column holds
        /// the 1-based measurement number, shared by all of its detail rows. It advances even for a
        /// measurement without details, so measurements with 2, 0 and 1 details give rows numbered
        /// 1, 1, 3.
        /// </summary>
        public string[,] GetDetailData()
        {
            if (Measurements.Count > 0)
            {
                bool bAddTitle = true;
                int nRowCount = 0;
                foreach (Measurement measurement in Measurements)
                {
                    nRowCount += measurement.Details.Count;
                }

                string[,] strResult = new string[nRowCount + 1, MeasurementDetail.GetColumns().Length + 1];
                int nRow = 0;
                int nCol = 0;
                int nNr = 1;
                foreach (Measurement measurement in Measurements)
                {
                    if (bAddTitle)
                    {
                        strResult[nRow, nCol++] = "#";
                        foreach (string strCellHeader in MeasurementDetail.GetColumns())
                        {
                            strResult[nRow, nCol++] = strCellHeader;
                        }
                        bAddTitle = false;
                        nRow++;
                        nCol = 0;
                    }
                    foreach (MeasurementDetail item in measurement.Details)
                    {
                        strResult[nRow, nCol++] = nNr.ToString();
                        foreach (string strCellItem in item.GetValues())
                        {
                            strResult[nRow, nCol++] = strCellItem;
                        }
                        nRow++;
                        nCol = 0;
                    }
                    nNr++;
                }
                return strResult;
            }
            return new string[0, 0];
        }
        #endregion
    }
}
