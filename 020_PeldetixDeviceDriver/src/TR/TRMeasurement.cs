/*
 * Collects transformer-ratio results. TRMeasurementTuple parses one result line, with an optional
 * header, into phase, ratio, angle, current and test setup. TRMeasurement files these tuples into
 * per-phase slots and reads the descriptive fields of a measurement header. Both split on commas
 * and rely on fixed field positions.
 */
namespace Peldetix.Device.Driver.TR
{
    using System;
    using System.Globalization;

    using Common;

    public class TRMeasurement: MeasurementBase
    {
        /// <summary>
        /// A tuple without a phase goes to Unknown and leaves ActualPhase alone. Otherwise
        /// ActualPhase keeps the phase in its original case, and a case-insensitive "a", "b" or "c"
        /// replaces the matching slot. Any other phase only updates ActualPhase.
        /// </summary>
        public void Add(TRMeasurementTuple item)
        {
            if (string.IsNullOrEmpty(item.Phase))
            {
                this.Unknown = item;
                return;
            }

            ActualPhase = item.Phase;
            var phase = item.Phase.ToLowerInvariant();
            switch (phase)
            {
                case "a":
                    this.PhaseA = item;
                    break;
                case "b":
                    this.PhaseB = item;
                    break;
                case "c":
                    this.PhaseC = item;
                    break;
            }
        }

        /// <summary>
        /// Returns a new instance on each read, with every property null.
        /// </summary>
        public static TRMeasurement Empty
        {
            get
            {
                return new TRMeasurement();
            }
        }
        /// <summary>
        /// Field 0 of the header is skipped and fields 1 to 6 are read, so the header needs at
        /// least seven fields. A null or empty header leaves all values as they were.
        /// </summary>
        public void Set(string header)
        {
            if (!string.IsNullOrEmpty(header))
            {
                string[] arr = header.Split(',');
                ActualPhase = arr[1];
                WindingSystemPrimary = arr[2];
                WindingSystemSecondary = arr[3];
                VectorGroup = arr[4];
                TestVoltage = arr[5];
                TestSetup = arr[6];
            }
        }

        public string ActualPhase { get; private set; }
        public string WindingSystemPrimary { get; private set; }
        public string WindingSystemSecondary { get; private set; }
        public string VectorGroup { get; private set; }
        public string TestVoltage { get; private set; }
        public string TestSetup { get; private set; }
        public TRMeasurementTuple PhaseA { get; private set; }
        public TRMeasurementTuple PhaseB { get; private set; }
        public TRMeasurementTuple PhaseC { get; private set; }
        public TRMeasurementTuple Unknown { get; private set; }

    }

    public class TRMeasurementTuple
    {
        /// <summary>
        /// A non-empty header wins over the phase argument and also supplies TestSetup. Result
        /// fields 1 to 3 become ratio, angle and current, parsed with the invariant culture. A
        /// field that fails to parse leaves its property at 0. Example: "x,1.25,30,0.5" gives ratio
        /// 1.25, angle 30 and current 0.5.
        /// </summary>
        public static TRMeasurementTuple Create(string header, string result, string phase = null)
        {
            var tuple = new TRMeasurementTuple();
            if (!string.IsNullOrEmpty(header))
            {
                string[] arr = header.Split(',');
                tuple.Phase = arr[1];
                tuple.TestSetup = arr[6];
            }
            else if(!string.IsNullOrEmpty(phase))
            {
                tuple.Phase = phase;
            }

            var arr1 = result.Split(',');
            float ratio;
            if (float.TryParse(arr1[1], NumberStyles.Number, CultureInfo.InvariantCulture, out ratio))
            {
                tuple.Ratio = ratio;
            }

            float angle;
            if (float.TryParse(arr1[2], NumberStyles.Number, CultureInfo.InvariantCulture, out angle))
            {
                tuple.Angle = angle;
            }

            float current;
            if (float.TryParse(arr1[3], NumberStyles.Number, CultureInfo.InvariantCulture, out current))
            {
                tuple.Current = current;
            }

            return tuple;
        }

        /// <summary>
        /// Private, so instances come only from Create.
        /// </summary>
        private TRMeasurementTuple()
        {

        }

        public string Phase { get; private set; }
        public float Ratio { get; private set; }
        public float Angle { get; private set; }
        public float Current { get; private set; }
        public string TestSetup { get; private set; }
    }

}
