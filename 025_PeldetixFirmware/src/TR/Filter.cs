using System;

namespace Peldetix.Firmware.TR
{
    public class Filter
    {
        internal float MinFiltKoeff = 0.2f;
        internal const float FLT_MIN = 1.1754944E-38f;
        internal bool AdaptiveFilter;
        internal bool FilterOrdnung1;
        private sctFilt IFilt;

        /// <summary>
        /// Two first-order stages are chained: the second smooths the output of the first, and
        /// FilterOrdnung1 chooses which stage is returned.
        /// </summary>
        public float GetFilteredValue(float fValue)
        {
            if (float.IsNaN(fValue))
            {
                // A NaN input never reaches the filter state, so one bad reading does not poison
                // later averages.
                return 1E-12f;     // Wert außerhalb MW Bereich (Faktor 2) => statt NaN PseudoIdle ausgeben
            }

            // Der Mittelwert wird 2x mit dem Filterfaktor Fak-MW neu berechnet.
            // Fak-Ist wird entweder dem Filterfaktor entsprechend Setup verwendet, oder es wird
            // ein dynamischer Wert bestimmt.
            float Fak_IST = MinFiltKoeff;
            if (AdaptiveFilter)
            {
                // With the adaptive filter on, the factor rises above MinFiltKoeff when readings
                // move steadily in one direction, so the output follows real steps faster.
                Fak_IST = CalcDynAvgFak(fValue);
            }
            DynAvgFak(ref IFilt.fFilt_a, fValue, Fak_IST);
            DynAvgFak(ref IFilt.fFilt_b, IFilt.fFilt_a, Fak_IST);

            if (FilterOrdnung1)
            {
                return IFilt.fFilt_a;
            }
            else
            {
                return IFilt.fFilt_b;
            }
        }


        /// <summary>
        /// Must be called before the first value; FLT_MIN marks every stage as unused, so the first
        /// sample is copied straight in.
        /// </summary>
        public void Init()
        {
            IFilt.fFilt_a = FLT_MIN;
            IFilt.fFilt_b = FLT_MIN;
            IFilt.fFiltFak = 1.0f;
            IFilt.sDiffInt = FLT_MIN;
            IFilt.uDiffIntabs = FLT_MIN;
        }

        #region Private Methods

        private float CalcDynAvgFak(float f)
        {
            float fDif;
            // Both the old and new values are near zero, so a ratio would blow up; such a sample
            // counts as no deviation.
            if ((Math.Abs(IFilt.fFilt_b) > 0.00001) || (Math.Abs(f) > 0.00001))
            {
                if (Math.Abs(f) > Math.Abs(IFilt.fFilt_b))
                {
                    // The larger magnitude is always the numerator, so the ratio stays finite as
                    // long as one side is not near zero. Example: f=1.1, filt_b=1.0 gives 0.1.
                    fDif = (f / IFilt.fFilt_b) - 1.0f;
                }
                else
                {
                    fDif = 1.0f - (IFilt.fFilt_b / f);
                }
            }
            else
            {
                fDif = 0;
            }

            fDif = Math.Min(fDif, 0.2f);    // Abweichung auf +-20% oder weniger begrenzen
            fDif = Math.Max(fDif, -0.2f);

            DynAvgFak(ref IFilt.sDiffInt, fDif, 0.125f);           // Aufintegration der Abweichung ueber viele Messwerte
            DynAvgFak(ref IFilt.uDiffIntabs, Math.Abs(fDif), 0.125f);  // Aufintegration der Abweichung ohne Vorzeichen ueber viele Messwerte

            float f1;
            // Example with MinFiltKoeff 0.2: if the averaged absolute deviation exceeds 0.1, f1 is
            // 1, so the filter fully follows the input.
            if (IFilt.uDiffIntabs > 0.1)
            {
                f1 = 1.0f;      // Absolut Relativ zu stark, Faktor an Obergrenze setzen
            }
            else if (IFilt.uDiffIntabs > 0.0004)
            {
                // Der Anteil (SigDifInt / UdifIntabs) ist ein Mass dafuer,
                // wie hoch die abweichungen in eine Richtung (Sprung, Break)
                // in einem Summand sind, bzw.,
                // ob die Abweichungen vorzeichenmaessig zu Null tendieren (Rauschen)
                // (1 - abs(Anteil)) geht dann von 0 (stark schwankend) bis 
                // bzw. 1 wenn nicht-schwankend.

                f = IFilt.sDiffInt / IFilt.uDiffIntabs;
                f = 1.0f - Math.Abs(f);                      // auf 0 bis 1 Arbeitsbereich umrechnen

                f *= 2;                 // Anteil mal 2, um die Schwelle des weiteren Skalieren zu koennen,
                // der Wert tritt dann also schon schnell aus der Brandung heraus.

                // Wert auf den Bereich MinFiltKoeff bis 1 begrenzen
                f = _MinMax(f, MinFiltKoeff, 1.0f);

                // f lies between MinFiltKoeff and 1, so f1 ranges from 1 down to MinFiltKoeff.
                // Pure noise gives f=1 and f1=0.2; a one-way drift gives f near 0, so f1 is 1.
                f1 = MinFiltKoeff / f;
            }
            else
            {
                f1 = MinFiltKoeff;
            }
            // The factor itself is smoothed at 0.25 so the filter strength does not jump between
            // samples.
            DynAvgFak(ref IFilt.fFiltFak, f1, 0.25f);

            return IFilt.fFiltFak;
        }

        private static void DynAvgFak(ref float pf, float f, float Fak)
        {
            // Exact equality with the sentinel identifies a stage that has not been used yet; a
            // stage that later lands exactly on FLT_MIN would be reset the same way.
            if (pf == FLT_MIN)  // falls Erstnutzung
            {
                pf = f;
                return;
            }

            // Example: pf=10, f=20, Fak=0.2 gives 12. Fak 1 follows the input fully, Fak 0 freezes
            // the value.
            pf = Fak * (f - pf) + pf;
        }

        private static float _MinMax(float zahl, float min, float max)
        {
            if (zahl > max)
                return max;
            if (zahl < min)
                return min;
            return zahl;
        }

        #endregion Private Methods

        // Statuskontrollstruktur für die Filterung
        private struct sctFilt
        {
            ///< Gefiltertes Ergebnis, 2te Ordnung
            public float fFilt_b;
            ///< Gefiltertes Ergebnis, 1te Ordnung
            public float fFilt_a;
            ///< Aktueller, gültiger Filter-Faktor
            public float fFiltFak;
            public float sDiffInt;
            public float uDiffIntabs;
        }
    }
}
