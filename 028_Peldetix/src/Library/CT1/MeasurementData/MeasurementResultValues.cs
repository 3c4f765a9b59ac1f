using System;
using System.Globalization;
using Peldetix.Library.CT1.MeasurementWinding;

namespace Peldetix.Library.CT1.MeasurementData
{
    /// <summary>
    /// Basisklasse eines Messergebnisses einer Wicklung: zwei Messwerte (Value1 = Ux, Value2 = Ix
    /// bzw. Uh beim Übersetzungsverhältnis), ein berechnetes Ergebnis (Steigung, Ratio ...), der
    /// Winkel, die Art des Ergebnisses (MeasurementResultMode) und die Wicklung.
    /// Die abgeleiteten Klassen (AsExcitation, AsImpedance, AsTurnsratio) geben den Werten ihre Bedeutung.
    /// </summary>
    public class MeasurementResultValues
    {
        /// <summary>
        /// Ergebnis ohne Messwerte (z.B. Ende der Messung, Fehler): alle Werte NaN.
        /// </summary>
        public MeasurementResultValues(MeasurementState mode)
            : this(double.NaN, double.NaN, double.NaN, mode, null)
        {
            AngleValue = double.NaN;
        }

        /// <summary>
        /// Der zweite Wert ist beim Übersetzungsverhältnis die Spannung Uh, sonst der Strom Ix.
        /// </summary>
        public MeasurementResultValues(double value1, double value2, double result, MeasurementState mode, Winding wndng)
        {
            MeasurementResultValue1 = new MeasurementValue(MeasurementValueType.Ux, value1);
            MeasurementResultValue2 = new MeasurementValue(isTurnsratioMode(mode) ? MeasurementValueType.Uh : MeasurementValueType.Ix, value2);
            MeasurementResult = result;
            MeasurementResultMode = mode;
            _Winding = wndng;
            AngleValue = 0;
        }

        /// <summary>
        /// Kopie mit eigenen Messwert-Objekten, die Wicklung wird geteilt.
        /// </summary>
        public MeasurementResultValues(MeasurementResultValues value)
        {
            MeasurementResultValue1 = new MeasurementValue(value.MeasurementResultValue1.TypeMeasurement, value.MeasurementResultValue1.ValueMeasurement);
            MeasurementResultValue2 = new MeasurementValue(value.MeasurementResultValue2.TypeMeasurement, value.MeasurementResultValue2.ValueMeasurement);
            MeasurementResult = value.MeasurementResult;
            MeasurementResultMode = value.MeasurementResultMode;
            _Winding = value._Winding;
            AngleValue = value.AngleValue;
            SkipStore = value.SkipStore;
        }

        /// <summary>
        /// Liest eine Zeile "Wicklung;Art;Wert1;Wert2[;Ergebnis[;Winkel]]" (Trennzeichen frei wählbar,
        /// Zahlen mit Dezimalpunkt), z.B. "X1-X2;Excitation;100.5;0.012".
        /// </summary>
        public MeasurementResultValues(string dataline, char delimiter)
            : this(double.NaN, double.NaN, double.NaN, MeasurementState.Standby, null)
        {
            string[] f = dataline.Split(delimiter);
            MeasurementState mode = (MeasurementState)Enum.Parse(typeof(MeasurementState), f[1].Trim(), true);
            MeasurementResultMode = mode;
            _Winding = new Winding(f[0].Trim());
            MeasurementResultValue1 = new MeasurementValue(MeasurementValueType.Ux, ToDouble(f, 2));
            MeasurementResultValue2 = new MeasurementValue(isTurnsratioMode(mode) ? MeasurementValueType.Uh : MeasurementValueType.Ix, ToDouble(f, 3));
            MeasurementResult = ToDouble(f, 4);
            AngleValue = f.Length > 5 ? ToDouble(f, 5) : 0;
        }

        static bool isTurnsratioMode(MeasurementState mode)
        {
            return mode == MeasurementState.Turnsratio || mode == MeasurementState.ResultTR || mode == MeasurementState.ResultTRerr;
        }

        static double ToDouble(string[] f, int n)
        {
            if (n >= f.Length || string.IsNullOrEmpty(f[n].Trim()))
                return double.NaN;
            return double.Parse(f[n].Trim(), CultureInfo.InvariantCulture);
        }

        /// <summary>erster Messwert (Spannung Ux)</summary>
        public MeasurementValue MeasurementResultValue1 { get; set; }

        /// <summary>zweiter Messwert (Strom Ix oder Spannung Uh)</summary>
        public MeasurementValue MeasurementResultValue2 { get; set; }

        /// <summary>berechnetes Ergebnis (Steigung, Übersetzungsverhältnis ...)</summary>
        public double MeasurementResult { get; set; }

        /// <summary>Art des Ergebnisses</summary>
        public MeasurementState MeasurementResultMode { get; set; }

        /// <summary>Messspannung Ux</summary>
        public MeasurementValue MeasurementResultUx
        {
            get { return MeasurementResultValue1; }
        }

        /// <summary>Phasenwinkel in Grad</summary>
        public double AngleValue { get; set; }

        /// <summary>Wicklung, an der gemessen wurde</summary>
        public Winding _Winding { get; set; }

        /// <summary>
        /// Wert nur anzeigen, nicht speichern (Zwischenwerte der manuellen Messung)
        /// </summary>
        public bool SkipStore { get; set; }

        public override string ToString()
        {
            return string.Format("{0} {1} {2} {3}", _Winding, MeasurementResultMode,
                MeasurementResultValue1.ValueMeasurement, MeasurementResultValue2.ValueMeasurement);
        }
    }
}
