using System;
using Peldetix.Library.CT1.Helper;
using Peldetix.Library.CT1.MeasurementWinding;

namespace Peldetix.Library.CT1.MeasurementData
{
    /// <summary>
    /// каждое измерение распадается на 4 значения
    /// Измерительное напряжения Ux
    /// Измерительный ток      Ix
    /// Z-Импеданс             Zx
    /// Сопротивление          Rx
    /// Фазовый угол           Angle
    /// Легко зациклиться пытаясь решить три первых неизвестных
    /// Только напряжение и ток определены из железниного измерения
    /// В названии класса первая буква всегда говорит о базовом значении
    /// По этой причине Измеренное напряжение и Измеренный ток 
    /// объединлены в этот класс, определяющие импенданс и базирующиеся на этих значениях
    /// Импенданс выражается тремя значениями
    /// Ux - измерительное напряжение
    /// Ix - измеренный ток
    /// Zx - Z-Импеданс
    /// Rx - Resistive impedance
    /// Angle - Angle impedance
    /// </summary>
    public class MeasurementResultValuesAsImpedance : MeasurementResultValues,IMeasurementResultValuesUxIx 
    {
        /// <summary>
        /// Copies voltage and current from the excitation result but not its slope; the stored
        /// result becomes value.MeasurementResult and the state is forced to Impedance.
        /// </summary>
        public MeasurementResultValuesAsImpedance(MeasurementResultValuesAsExcitation value) :
            base(value.MeasurementResultValue1.ValueMeasurement, value.MeasurementResultValue2.ValueMeasurement, value.MeasurementResult, MeasurementState.Impedance,value._Winding)
        {
            this.AngleValue = value.AngleValue;
        }
        public MeasurementResultValuesAsImpedance(MeasurementResultValues value) :
            base(value.MeasurementResultValue1.ValueMeasurement, value.MeasurementResultValue2.ValueMeasurement, value.MeasurementResult, MeasurementState.Impedance, value._Winding)
        {
            this.AngleValue = value.AngleValue;
        }
        
        /// <summary>
        /// With no measured result the stored result starts as NaN.
        /// </summary>
        public MeasurementResultValuesAsImpedance(double Ux, double Ix,Winding wndng):
            base(Ux, Ix, double.NaN, MeasurementState.Impedance,wndng)
        {
        }
        public MeasurementValue MeasurementResultIx
        {
            get { return this.MeasurementResultValue2; }
        }
        /// <summary>
        /// Currents at or below 0.00095 are treated as too small to divide by, so Rx, cos and the
        /// Z/cos text report NaN or dashes instead of a huge ratio.
        /// </summary>
        private bool isCurrent2Small
        {
            get { return this.MeasurementResultIx.ValueMeasurement <= 0.00095; }
        }

        public MeasurementValue MeasurementResultCosB
        {
            get
            {
                if (isCurrent2Small)
                    return new MeasurementValue(MeasurementValueType.CosB, double.NaN);
                else
                    return new MeasurementValue(MeasurementValueType.CosB, this.AngleValue);
            }
        }
        public bool isNaN()
        {
            return (double.IsNaN(this.MeasurementResultUx.ValueMeasurement) || 
                double.IsNaN(this.MeasurementResultIx.ValueMeasurement));
        }
        /// <summary>
        /// возвращает результат измерения Rx.
        /// The winding resistance is computed using the expression 
        /// u = Rx * ix
        /// </summary>
        public MeasurementValue MeasurementResultRx
        {
            // Rx is voltage over current, e.g. 2.0 / 0.01 = 200; below the current threshold it is
            // NaN instead.
            get
            {
                double d;
                if (isCurrent2Small)
                    d = double.NaN;
                else d = this.MeasurementResultUx.ValueMeasurement / this.MeasurementResultIx.ValueMeasurement;

                return new MeasurementValue(MeasurementValueType.Rx,
                    d);
            }
        }


        #region 	// Strings
        /// <summary>
        /// Cuts to MaxWidth - 1 characters, one less than the width, when the text is too long.
        /// </summary>
        public string ToStringScreen(int MaxWidth)
        {
            string s = ToString("{0}{1} {2}{3}", 0);
            if (s.Length > MaxWidth)
                s = s.Substring(0, MaxWidth - 1);
            return s;
        }
        /// <summary>
        /// gibt den Spannungs- und Widerstands-Anteil als string aus
        /// </summary>
        public string ToString(string FmtMask, int width)
        {
            if (double.IsNaN(this.MeasurementResultUx.ValueMeasurement))
                return "No Solution";
            if (double.IsNaN(this.MeasurementResultIx.ValueMeasurement))
                return "No Solution";
            string FmtUx = DeviceControlDev.GetInstance().Device.CTDevice.FormatUx.Format(this.MeasurementResultUx.ValueMeasurement, "{0}").Trim().PadRight(width);
            string FmtUxUnit = DeviceControlDev.GetInstance().Device.CTDevice.FormatUx.Format(this.MeasurementResultUx.ValueMeasurement, "{1}").Trim();

            string FmtRx = DeviceControlDev.GetInstance().Device.CTDevice.FormatRx.Format(this.MeasurementResultRx.ValueMeasurement, "{0}").Trim().PadRight(width);
            string FmtRxUnit = DeviceControlDev.GetInstance().Device.CTDevice.FormatRx.Format(this.MeasurementResultRx.ValueMeasurement, "{1}").Trim();

            return string.Format(FmtMask,
                FmtUx, FmtUxUnit,
                FmtRx, FmtRxUnit);
        }

        /// <summary>
        /// The format mask takes Rx as {0} and cos as {1}.
        /// </summary>
        public string ToString_ZcosB(string FmtMask)
        {
            if (isCurrent2Small)
                return "-- / --";
            else
                return string.Format(FmtMask,
                    this.MeasurementResultRx.ToString(),
                    this.MeasurementResultCosB.ToString());
        }


        /// <summary>
        /// Returns null if either side is null; otherwise the sum is a copy of a's voltage, current
        /// and winding, and b's values are not added.
        /// </summary>
        public static MeasurementResultValuesAsImpedance operator +(MeasurementResultValuesAsImpedance a, MeasurementResultValuesAsImpedance b)
        {
            if (a == null) return null;
            if (b == null) return null;
            MeasurementResultValuesAsImpedance retval = new MeasurementResultValuesAsImpedance(a.MeasurementResultValue1.ValueMeasurement,
            a.MeasurementResultValue2.ValueMeasurement,a._Winding);
            return retval;
        }

        #endregion
    }

}
