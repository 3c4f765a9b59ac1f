using System;

namespace Peldetix.Library.CE.BaseBoards
{
    /// <summary>
    /// Temperatur eines NTC aus dem Spannungsverhältnis seines Teilers.
    /// NTC_10k_2k7: 10 kOhm bei 25 °C (B = 3435 K) am Fusspunkt, 2,7 kOhm gegen die Referenz;
    /// das Verhältnis ist U_NTC / U_Ref. Die neue Temperatur wird mit dem Faktor Filter in den
    /// bisherigen Wert eingeglättet (1 = ungeglättet).
    /// </summary>
    public class NTC
    {
        public enum eNTC
        {
            NTC_10k_2k7
        }

        private const double T25 = 298.15;
        private readonly double _r25;
        private readonly double _rSeries;
        private readonly double _beta;
        private readonly float _filter;

        public NTC(eNTC type, float Filter)
        {
            switch (type)
            {
                default:
                    _r25 = 10000.0;
                    _rSeries = 2700.0;
                    _beta = 3435.0;
                    break;
            }
            _filter = Filter;
        }

        /// <summary>
        /// Temperatur (°C) zum Verhältnis U_NTC / U_Ref; NaN ausserhalb 0..1.
        /// </summary>
        public float Temperature(float ratio)
        {
            if (ratio <= 0f || ratio >= 1f)
                return float.NaN;
            double r = _rSeries * ratio / (1.0 - ratio);
            double invT = 1.0 / T25 + Math.Log(r / _r25) / _beta;
            return (float)(1.0 / invT - 273.15);
        }

        /// <summary>
        /// Glättet die Temperatur aus dem Verhältnis in Temp ein; ungültige Verhältnisse
        /// lassen Temp unverändert.
        /// </summary>
        public void Calc_Temp(ref float Temp, float ratio)
        {
            float t = Temperature(ratio);
            if (float.IsNaN(t))
                return;
            Temp += _filter * (t - Temp);
        }
    }

    /// <summary>
    /// Gleitender Mittelwert erster Ordnung: der erste Wert wird übernommen, jeder weitere mit
    /// dem Faktor eingeglättet.
    /// </summary>
    public class DynAvg
    {
        private readonly float _factor;
        private bool _hasValue;
        private float _value;

        public DynAvg(float Factor)
        {
            _factor = Factor;
        }

        public float Value
        {
            get { return _value; }
        }

        public float NewValue(float x)
        {
            if (!_hasValue)
            {
                _value = x;
                _hasValue = true;
            }
            else
            {
                _value += _factor * (x - _value);
            }
            return _value;
        }
    }
}
