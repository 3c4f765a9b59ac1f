/*
 * Collects parsed measurements and flattens them into two string tables for export: one header row
 * per measurement and one row per detail reading. Both tables start with a row of column names
 * headed by "#". In each table the first column links a row to its measurement by that
 * measurement's 1-based position in the list.
 */
using System;
using System.Collections.Generic;

namespace Peldetix.Toolbox.RemoteApp
{
    /// <summary>
    /// Messkurve des TR MK. Eine Messkurve enhält die Kopfdaten, sowie Messdetails.
    /// </summary>
    public struct MeasurementSet
    {
        private List<Measurement> _Measurement;

        public List<Measurement> Measurements
        {
            get
            {
                // Creating the list on first access means a default instance never returns null.
                if (_Measurement == null)
                {
                    _Measurement = new List<Measurement>();
                }
                return _Measurement;
            }
        }

        #region Public Methods

        /// <summary>
        /// Erstellt ein Exportierbares Array der Kopfdaten
        /// </summary>
        /// <returns></returns>
        public string[,] GetHeaderData()
        {
            if (Measurements.Count > 0)
            {
                // True until the column-name row has been written, which happens once, before the
                // first measurement's row.
                Boolean hasSentHeader = true;

                // One extra row holds the names and one extra column holds the number. Example: 2
                // measurements give a 3 by 15 array.
                string[,] headerBlock = new string[Measurements.Count + 1, MeasurementHeader.GetColumns().Length + 1];
                Int32 row = 0;
                Int32 col = 0;

                foreach (Measurement measurement in Measurements)
                {
                    if (hasSentHeader)
                    {
                        headerBlock[row, col++] = "#";
                        foreach (String s in MeasurementHeader.GetColumns())
                            headerBlock[row, col++] = s;

                        hasSentHeader = false;
                        row++;
                        col = 0;
                    }

                    // row doubles as the 1-based measurement number, because the names occupy row
                    // 0.
                    headerBlock[row, col++] = row.ToString();
                    MeasurementHeader mh = measurement.Header;
                    foreach (String s in mh.GetValues())
                        headerBlock[row, col++] = s;

                    row++;
                    col = 0;
                }

                return headerBlock;
            }
            else
            {
                // An empty list yields a 0 by 0 array, with no name row.
                return new string[0, 0];
            }
        }

        /// <summary>
        /// Erstellt ein Exportierbares Array der Messdetails
        /// </summary>
        /// <returns></returns>
        public string[,] GetDetailData()
        {
            if (Measurements.Count > 0)
            {
                Boolean hasSentHeader = true;

                // The first pass sums the detail rows across all measurements so the array can be
                // sized before filling.
                Int32 rowCount = 0;
                foreach (Measurement m in Measurements)
                {
                    rowCount += m.Details.Count;
                }

                string[,] detailBlock = new string[rowCount + 1, MeasurementDetail.GetColumns().Length + 1];
                Int32 row = 0;
                Int32 col = 0;
                // 1-based measurement number, the same number GetHeaderData gives the
                // measurement's header row.
                Int32 measure = 1;

                foreach (Measurement measurement in Measurements)
                {
                    if (hasSentHeader)
                    {
                        detailBlock[row, col++] = "#";
                        foreach (String s in MeasurementDetail.GetColumns())
                            detailBlock[row, col++] = s;

                        hasSentHeader = false;
                        row++;
                        col = 0;
                    }

                    foreach (MeasurementDetail md in measurement.Details)
                    {
                        // Every detail of one measurement carries the same number. Example:
                        // measurements with 2 and 3 details give first-column values 1, 1, 2, 2, 2
                        // in a 6 by 12 array.
                        detailBlock[row, col++] = measure.ToString();
                        foreach (Object s in md.GetValues())
                            detailBlock[row, col++] = s.ToString();
                        row++;
                        col = 0;
                    }

                    // Incremented even when a measurement has no details, so later numbers still
                    // match the header rows.
                    measure++;
                }

                return detailBlock;
            }
            else
            {
                return new string[0, 0];
            }
        }

        #endregion
    }
}
