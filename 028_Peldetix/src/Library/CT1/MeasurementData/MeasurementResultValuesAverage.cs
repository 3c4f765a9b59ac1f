/*
 * Keeps a sliding window of recent measurement results and returns their mean. AddAverage is the
 * entry point: it empties the window when a turns-ratio result differs from the previous one by
 * more than 20%, then Add appends and trims, then Average builds a fresh result of the matching
 * kind. Average takes the mean of value 1, value 2 and the angle over the kept entries from the
 * third on. A change of measurement mode also empties the window, so results of different kinds
 * are not mixed.
 */
using System;
using System.Collections.Generic;

namespace Peldetix.Library.CT1.MeasurementData
{
    /// <summary>
    /// Mittelwertsbildung für MeasurementResult
    /// </summary>
    public class MeasurementResultValuesAverage
    {
        List<MeasurementResultValues> data = new List<MeasurementResultValues>();
        /// <summary>
        /// Anzahl der Messvorgänge für Meanvalue
        /// </summary>
        public int N;
        /// <summary>
        /// Anzahl der Messvorgänge ( von 0 beginnend )
        /// </summary>
        public int Cnt;

        /// <summary>
        /// N is the largest number of entries the window keeps.
        /// </summary>
        public MeasurementResultValuesAverage(int n)
        {
            N = n;
        }
        public void Clear()
        {
            data.Clear();
            Cnt = 0;
        }

        MeasurementResultValues LastData; 
        /// <summary>
        /// Fügt die Mess-Werte in die Liste. Benötigte Anzahl je nach Einstellung
        /// </summary>
        /// <param name="newData">Messdaten</param>
        public void Add(MeasurementResultValues newData)
        {
            // A new measurement mode starts a fresh window.
            if (LastData != null && newData.MeasurementResultMode != LastData.MeasurementResultMode)
            {
                Clear();
            }
            data.Add(newData);
            Cnt++;
            LastData = newData;
            // Past four adds, every even add drops the oldest entry, so the window grows by one
            // per two adds. Counts after adds 4 to 8 are 4, 5, 5, 6, 6, until N caps it.
            if (Cnt > 4 && (Cnt & 1) == 0)
            {
                data.RemoveAt(0);
            }
            if (data.Count > N)
            {
                data.RemoveAt(0);
            }
        }

        /// <summary>
        /// Berechnet den Durchschnitt.
        /// </summary>
        /// <returns>Durchschnitt der Messwerte </returns>
        public MeasurementResultValues Average()
        {
            MeasurementResultValues avg=null;
            // LastData is dereferenced, so call Average only after at least one Add. A mode
            // outside these cases leaves avg null.
            switch (LastData.MeasurementResultMode)
            {
                case
MeasurementState.Degauss:
                case MeasurementState.Excitation:
                    avg = new MeasurementResultValuesAsExcitation(0, 0, LastData.MeasurementResult, LastData.MeasurementResultMode, LastData._Winding);
                    break;
                case MeasurementState.Impedance:
                    avg = new MeasurementResultValuesAsImpedance(0, 0, LastData._Winding);
                    break;
                case MeasurementState.Turnsratio:
                    avg = new MeasurementResultValuesAsTurnsratio(0, 0, 0, MeasurementState.Turnsratio, LastData._Winding);
                    break;
            }
            if ( data.Count ==0 )
            {
                return avg;
            }
            // With one or two entries, the latest result is returned unchanged rather than
            // averaged.
            if (data.Count == 1)
            {
                return LastData;
            }
            if (data.Count == 2)
            {
                return LastData;
            }
            // Counts the summed entries; this local is separate from the Cnt field.
            int Cnt = 0;
            // The oldest two entries are skipped. With 5 entries, indices 2 to 4 are averaged,
            // with Cnt = 3.
            for (int i = 2; i < data.Count; i++)
            {
                MeasurementResultValues D = data[i];
                avg.MeasurementResultValue1.ValueMeasurement += D.MeasurementResultValue1.ValueMeasurement;
                avg.MeasurementResultValue2.ValueMeasurement += D.MeasurementResultValue2.ValueMeasurement;
                avg.AngleValue += D.AngleValue;
                Cnt++;
            }
            avg.MeasurementResultValue1.ValueMeasurement /= Cnt ;
            avg.MeasurementResultValue2.ValueMeasurement /= Cnt;
            avg.AngleValue /= Cnt ;
            return avg;
        }

        /// <summary>
        /// Zeigt an ob für die Mittelwertsbildung genügend Messdaten vorliegen
        /// </summary>
        public bool isAveraging { get { return data.Count >3 ;} }

        /// <summary>
        /// Fügt den Messwert hinzu und erzeugt den Mittelwert
        /// </summary>
        /// <param name="newData">Messwerttupple von turnsratio, magnetizing current oder impedance</param>
        /// <returns></returns>
        public MeasurementResultValues AddAverage(MeasurementResultValues newData)
        {
            // A null input returns null and leaves the window unchanged.
            if (newData == null)
            {
                return null;
            }
            try
            {
                if (LastData != null && LastData.MeasurementResultMode == MeasurementState.Turnsratio
                    && newData.MeasurementResultMode == MeasurementState.Turnsratio)
                {
                    // The ratio compares the previous to the new turns ratio: 25.7 / 20.0 = 1.285
                    // deviates by 0.285, above 0.20, so the window restarts with the new value.
                    // Any exception here is ignored, and the value is still added.
                    double C = ((MeasurementResultValuesAsTurnsratio)LastData).Turnsratio / ((MeasurementResultValuesAsTurnsratio)newData).Turnsratio;
                    if (Math.Abs(C - 1.0) > 0.20)
                    {
                        Clear();
                    }
                }
            }
            catch
            {
            }
            Add(newData);
            return Average();
        }

    }
}
