/*
 * Wraps a measured double with its kind and renders it through the format object the current
 * device holds for that kind. Format is the single rendering path. ToString and UnitMeasurement
 * differ only in the mask, where {0} stands for the value and {1} for the unit. The + operator and
 * Average combine only values of the same kind and return new instances.
 */
using Peldetix.Library.CT1.DeviceControl;
using Peldetix.Library.CT1.Helper;
using Peldetix.Library.CT1.Devices;
namespace Peldetix.Library.CT1.MeasurementData
{
public class MeasurementValue
  {
    public MeasurementValue(MeasurementValueType type, string val)
    {
      // Only the text before the first space is parsed, so a trailing unit as in "1.5 mA" is
      // ignored.
      var s = val.Split(' ');
      TypeMeasurement = type;
      ValueMeasurement = s[0].ToDouble();
    }

    public MeasurementValue(MeasurementValueType type, double val)
    {
      TypeMeasurement = type;
      ValueMeasurement = val;
    }

    /// <summary> /// nützlich um Grafana Panels anzuzeigen /// </summary>
    public string ToStringAccurate()
    {
      return ValueMeasurement + " " + UnitMeasurement;
    }


    /// <summary>
    /// Declared with new, so it hides object.ToString: calls through an object reference, string
    /// interpolation or concatenation still use the default.
    /// </summary>
    public new string ToString()
    {
      return Format("{0} {1}");
    }

        public MeasurementValueType TypeMeasurement { get; private set; }

        public double ValueMeasurement { get; set; }

        public string UnitMeasurement { get { return Format("{1}"); } }


        /// <summary>
        /// Formatiert einen Wert in digitaler Form mit dem Wert und der Einheit
        /// </summary>
        public string Format(string Mask)
        {
            // Looks up the device on every call, so the output follows whichever device instance
            // is current. Kinds not listed print the value with an empty unit.
            var dev = DeviceControlDev.GetInstance().Device.CTDevice;
            switch (TypeMeasurement)
            {
                case MeasurementValueType.Ix:
                    return dev.FormatIx.Format(ValueMeasurement, Mask);
                case MeasurementValueType.Uh:
                    return dev.FormatUh.Format(ValueMeasurement, Mask);
                case MeasurementValueType.Ux:
                    return dev.FormatUx.Format(ValueMeasurement, Mask);
                case MeasurementValueType.Rx:
                    return dev.FormatRx.Format(ValueMeasurement, Mask);
                case MeasurementValueType.TR:
                    return dev.FormatTR.Format(ValueMeasurement, Mask);
                case MeasurementValueType.Angle:
                    return dev.FormatAngle_dbl.Format(ValueMeasurement, Mask);
                case MeasurementValueType.CosB:
                    return dev.FormatCosB_dbl.Format(ValueMeasurement, Mask);
                default:
                    return string.Format(Mask, ValueMeasurement, "");
            }
        }

        private bool SameType(MeasurementValue arg)
        {
            return TypeMeasurement == arg.TypeMeasurement;
        }

        #region Operators
        /// <summary>
        /// Returns null for differing kinds; a is left unchanged.
        /// </summary>
        public static MeasurementValue operator +(MeasurementValue a, MeasurementValue b)
        {
            if (!a.SameType(b))
                return null;
            var clone = new MeasurementValue(a.TypeMeasurement, a.ValueMeasurement);
            clone.ValueMeasurement += b.ValueMeasurement;
            return clone;
        }

        /// <summary>
        /// Null when the kinds differ; otherwise the halved sum as a new value.
        /// </summary>
        public MeasurementValue Average(MeasurementValue arg)
        {
            if (!this.SameType(arg))
                return null;
            var clone = this + arg;
            clone.ValueMeasurement = clone.ValueMeasurement / 2;
            return clone;
        }

        #endregion
  }
}
