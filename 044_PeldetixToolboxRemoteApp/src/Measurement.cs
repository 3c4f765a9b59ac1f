using System;
using System.Collections.Generic;

namespace Peldetix.Toolbox.RemoteApp
{
    /// <summary>
    /// Einzelne Messkurve. Beinhaltet einen MeasurementHeader und die Messdetails
    /// </summary>
    public struct Measurement
    {
        private MeasurementHeader _Header;
        private List<MeasurementDetail> _Details;

        /// <summary>
        /// Erstellt eine Messkurve anhand der vom TR MK gewonnenen Daten
        /// </summary>
        /// <param name="measurementData">Daten vom TR MK gesammelt</param>
        public Measurement(String measurementData)
        {
            this._Header = new MeasurementHeader();
            this._Details = new List<MeasurementDetail>();

            // Line layout is header names, header values, detail names, then one line per detail.
            // Blank lines are dropped before counting.
            String[] measureLines = measurementData.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            // With fewer than two lines the header stays the struct default, whose strings are
            // null rather than empty.
            if (measureLines.Length >= 2)
            {

                this._Header = new MeasurementHeader(measureLines[0], measureLines[1]);

            }

            for (int i = 3; i < measureLines.Length; i++)
            {

                this._Details.Add(new MeasurementDetail(measureLines[2], measureLines[i]));

            }
        }

        public MeasurementHeader Header
        {
            get
            {
                return _Header;
            }
        }

        public List<MeasurementDetail> Details
        {
            get
            {
                return _Details;
            }
        }
    }
}
