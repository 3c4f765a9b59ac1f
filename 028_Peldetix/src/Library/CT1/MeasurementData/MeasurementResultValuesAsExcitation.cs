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
    
    public class MeasurementResultValuesAsExcitation : MeasurementResultValues,IMeasurementResultValuesUxIx 
    {
        /// <summary>
        /// Takes voltage and current and then overwrites the stored result with the source's result
        /// instead of Ux.
        /// </summary>
        public MeasurementResultValuesAsExcitation(MeasurementResultValues value) :
            this(value.MeasurementResultValue1.ValueMeasurement, value.MeasurementResultValue2.ValueMeasurement,
            value._Winding)
        {
            this.MeasurementResult = value.MeasurementResult;
        }
        /// <summary>
        /// Here the stored result, read back as Slope, starts equal to Ux.
        /// </summary>
        public MeasurementResultValuesAsExcitation(double Ux, double Ix, Winding wndng)
                : base(Ux, Ix, Ux, MeasurementState.Excitation, wndng)
        {
        }
        public MeasurementResultValuesAsExcitation(double Ux, double Ix, MeasurementState mode,Winding wndng = null) :
            base(Ux, Ix, double.NaN, mode,wndng)
        {
        }

        public MeasurementResultValuesAsExcitation(double Ux, double Ix, double Result, MeasurementState mode, Winding wndng) :
            base(Ux, Ix, Result, mode,wndng)
        {
        }
        public MeasurementValue MeasurementResultIx
        {
            get { return this.MeasurementResultValue2; }
        }
        public bool isNaN()
        {
            return (double.IsNaN(this.MeasurementResultUx.ValueMeasurement) ||
                double.IsNaN(this.MeasurementResultIx.ValueMeasurement));
        }

        /// <summary>
        /// Slope is the stored measurement result, so its meaning depends on which constructor set
        /// it.
        /// </summary>
        public double Slope
        {
            get
            {
                return this.MeasurementResult;
            }
        }

        #region 	// Strings
        public string ToStringScreen(int MaxWidth)
        {
            // Uses the same number mask for Ux and Ix with no padding, and cuts to MaxWidth - 1
            // characters if too long.
            string s = ToString("{0} {1}", "{0} {1}", 0);
            if (s.Length > MaxWidth)
                s = s.Substring(0, MaxWidth-1);
            return s;
        }
        /// <summary>
        /// gibt den Strom und Spannungs-Anteil als string aus
        /// </summary>
        public string ToString(string FmtMask, string FmtMaskNumber,int width)
        {
            if (double.IsNaN(this.MeasurementResultUx.ValueMeasurement))
                return "No Solution";
            if (double.IsNaN(this.MeasurementResultIx.ValueMeasurement))
                return "No Solution";

            return string.Format(FmtMask,
                DeviceControlDev.GetInstance().Device.CTDevice.FormatKPUx.Format(this.MeasurementResultUx.ValueMeasurement, FmtMaskNumber).Trim().PadRight(width),
                DeviceControlDev.GetInstance().Device.CTDevice.FormatKPIx.Format(this.MeasurementResultIx.ValueMeasurement, FmtMaskNumber).Trim().PadRight(width));
        }

        /// <summary>
        /// Returns null if either side is null; otherwise the sum is a copy of a, and b is ignored.
        /// </summary>
        public static MeasurementResultValuesAsExcitation operator +(MeasurementResultValuesAsExcitation a, MeasurementResultValuesAsExcitation b)
        {
            if (a == null) return null;
            if (b == null) return null;
            MeasurementResultValuesAsExcitation retval = new MeasurementResultValuesAsExcitation(a.MeasurementResultValue1.ValueMeasurement,
            a.MeasurementResultValue2.ValueMeasurement,a._Winding);
            return retval;
        }

        #endregion
    }
}
