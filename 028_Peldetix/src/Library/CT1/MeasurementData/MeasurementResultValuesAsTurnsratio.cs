/*
 * Holds a turns-ratio measurement whose second value is Uh. The Turnsratio property is recomputed
 * as value1/value2 instead of being read from the stored MeasurementResult. Every constructor
 * passes MeasurementState.Turnsratio to the base whatever mode is given. The
 * MeasurementResultValues and clone constructors then copy the source mode back. GetAverage
 * combines two results of the same winding and mode, TRErr compares the ratio's magnitude with
 * TRnom, and the string methods format through the formatters of the CT device instance.
 */
using System;
using System.Linq;
using System.Text;
using Peldetix.Library.CT1.Devices;
using Peldetix.Library.CT1.Helper;
using Peldetix.Library.CT1.MeasurementWinding;

namespace Peldetix.Library.CT1.MeasurementData
{
    public class MeasurementResultValuesAsTurnsratio : MeasurementResultValues
    {
        /// <summary>
        /// Copies every field from the clone, including TRnom, Isec and AngleValue; the value-based
        /// constructors leave TRnom and Isec at 0.
        /// </summary>
        public MeasurementResultValuesAsTurnsratio(MeasurementResultValuesAsTurnsratio clone) :
            base(clone.MeasurementResultMode)
        {
            this.MeasurementResultValue1 = clone.MeasurementResultValue1;
            this.MeasurementResultValue2 = clone.MeasurementResultValue2;
            this.MeasurementResult = clone.MeasurementResult;
            this._Winding = clone._Winding;
            this.TRnom = clone.TRnom;
            this.Isec = clone.Isec;
            this.AngleValue = clone.AngleValue;
        }

        public MeasurementResultValuesAsTurnsratio(MeasurementResultValues value):
            this(value.MeasurementResultValue1.ValueMeasurement, value.MeasurementResultValue2.ValueMeasurement,value.MeasurementResult, value.MeasurementResultMode,value._Winding)
        {
            // Puts back the source mode, since the chained constructor gave the base
            // MeasurementState.Turnsratio.
            this.MeasurementResultMode = value.MeasurementResultMode;
            this.AngleValue = value.AngleValue;
        }
        /// <summary>
        /// The mode argument is not forwarded; the base always receives
        /// MeasurementState.Turnsratio.
        /// </summary>
        public MeasurementResultValuesAsTurnsratio(double Ux, double Uh, double Turnsratio, MeasurementState mode, Winding wndng, double angle) :
            base(Ux, Uh, Turnsratio, MeasurementState.Turnsratio, wndng)
        {
            this.AngleValue = angle;
        }

        public MeasurementResultValuesAsTurnsratio(double Ux, double Uh, double Turnsratio, MeasurementState mode, Winding wndng) : 
            base(Ux,Uh,Turnsratio,MeasurementState.Turnsratio,wndng)
        {
        }
        public double TRnom
        {
            get;
            set;
        }
        public double Isec
        {
            get;
            set;
        }

        public MeasurementValue MeasurementResultAngle
        {
            get { return new MeasurementValue(MeasurementValueType.Angle, this.AngleValue); }
        }
        public MeasurementValue MeasurementResultTR
        {
            get { return new MeasurementValue(MeasurementValueType.TR, this.Turnsratio); }
        }
        public MeasurementValue MeasurementResultUh
        {
            get { return this.MeasurementResultValue2; }
        }
        public double Turnsratio
        {
            get
            {
                // A zero Uh gives NaN instead of infinity. Example: value1 100 and Uh 10 give 10;
                // value1 -100 gives -10, a negative ratio.
                double dbz = this.MeasurementResultValue2.ValueMeasurement;
                if (dbz == 0) return double.NaN;
                return this.MeasurementResultValue1.ValueMeasurement / dbz;
            }
        }
        public bool InPhase
        {
            // True for a ratio of 0 and for NaN, because NaN < 0 is false.
            get { return !(Turnsratio < 0); }
        }

        public MeasurementResultValuesAsTurnsratio GetAverage(MeasurementResultValuesAsTurnsratio val2)
        {
            // Returns null when the windings differ (as compared with !=) or the modes are not
            // Equal.
            if ((this._Winding != val2._Winding) ||
                (!this.MeasurementResultMode.Equals(val2.MeasurementResultMode))) return null;

            double Ux_mag2 = DoubleHelper.Average(this.MeasurementResultUx.ValueMeasurement,
                val2.MeasurementResultUx.ValueMeasurement);
            double Uh_mag2 = DoubleHelper.Average(this.MeasurementResultUh.ValueMeasurement,
                val2.MeasurementResultUh.ValueMeasurement);
            // Averages the stored MeasurementResult values. The result's Turnsratio property is
            // still recomputed from the averaged Ux and Uh, e.g. Uh 10 and 12 average to 11.
            double tr2 = DoubleHelper.Average(this.MeasurementResult,
                val2.MeasurementResult);
            // The new result has TRnom and Isec at 0 and its angle not set from either input, so
            // TRErr on it is NaN until TRnom is assigned.
            MeasurementResultValuesAsTurnsratio retval = new MeasurementResultValuesAsTurnsratio(Ux_mag2, Uh_mag2, tr2, this.MeasurementResultMode, this._Winding);
            return retval;
        }

        #region "Error to Nominal"
        public double TRErr
        {
            get
            {
                // A NaN TRnom, or one at or below 0.1, gives NaN. Example: Turnsratio -10.5 with
                // TRnom 10 gives 10.5/10 - 1 = 0.05; Math.Abs drops the sign.
                if (!double.IsNaN(this.TRnom) && (this.TRnom > 0.1))
                {
                    double retval3 = Math.Abs(this.Turnsratio) / this.TRnom - 1;
                    return retval3;
                }
                else return double.NaN;
            }
        }
        #endregion

        #region Strings
        public string ToStringVal()
        {
            StringBuilder sb = new StringBuilder();
            // Ratio and angle are joined by "/". Unlike ToString_TRAngle, no range check is made.
            sb.Append(DeviceControlDev.GetInstance().Device.CTDevice.FormatTR.Format(this.Turnsratio,"{0}"));
            sb.Append("/");
            sb.Append(this.MeasurementResultAngle.ToString());
            return sb.ToString();
        }
        public string ToString_TRAngle(string fmtmask)
        {
            IDevice dev = DeviceControlDev.GetInstance().Device.CTDevice;
            // When the TR formatter's isInRange rejects the ratio, both the ratio and the angle
            // print as +++.
            if (dev.FormatTR.isInRange(Turnsratio))
            {
                return string.Format(fmtmask,
                    dev.FormatTR.Format(this.Turnsratio, "{0}"),
                    dev.FormatAngle_dbl.Format(this.AngleValue, "{0}"));
            }
            else
            {
                return string.Format(fmtmask, 
                    "+++", 
                    "+++");
            }
        }
        public string ToStringErr()
        {

            return  DeviceControlDev.GetInstance().Device.CTDevice.FormatProz.Format(this.TRErr);
        }
        public string ToString()
        {
            // Shows the base text, the ratio to 3 decimals, the raw TRnom and the formatted error.
            return string.Format("{0} {1:F3} {2} ({3})", base.ToString(), this.Turnsratio, this.TRnom, ToStringErr());
        }
        #endregion

    }
}
