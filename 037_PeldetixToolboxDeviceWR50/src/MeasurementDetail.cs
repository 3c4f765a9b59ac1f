/*
 * Holds one detail row of a stored measurement block. The constructor pairs a line of quoted field
 * names with a line of quoted values through MeasurementFieldValueMapper and copies only the
 * fields present into nullable members, so absent fields stay null or empty. Each rho group is
 * kept only when its pre-correction value is nonzero, and a temperature of -100 counts as no
 * reading. GetColumns and GetValues return parallel arrays for export, with null values written as
 * empty strings.
 */
using System;
using System.Globalization;

namespace Peldetix.Toolbox.Device.WR50
{
    /// <summary>
    /// Verwaltung der Detaildaten eines Messwerts im WR50-Messblock (DB[Index])
    /// </summary>
    public struct MeasurementDetail
    {
        /// <summary>Zeitstempel Messwertermittlung (Time)</summary>
        private DateTime? _Time;


        /// <summary>Rho-Label 1 Beschriftung (R1)</summary>
        private string _R1;

        /// <summary>Rho-Wert 1 (R1Value)</summary>
        private float? _R1Value;

        /// <summary>Rho-Wert 1 vor Tempertatur bezogener Korrektur (R1PreValue)</summary>
        private float? _R1PreValue;


        /// <summary>Rho-Label 2 Beschriftung (R2)</summary>
        private string _R2;

        /// <summary>Rho-Wert 2 (R2Value)</summary>
        private float? _R2Value;

        /// <summary>Rho-Wert 2 vor Tempertatur bezogener Korrektur (R2PreValue)</summary>
        private float? _R2PreValue;


        /// <summary>Rho-Label 3 Beschriftung (R3)</summary>
        private string _R3;

        /// <summary>Rho-Wert 3 (R3Value)</summary>
        private float? _R3Value;

        /// <summary>Rho-Wert 3 vor Tempertatur bezogener Korrektur (R3PreValue)</summary>
        private float? _R3PreValue;


        /// <summary>Wert Temperatursensor 1 (T1)</summary>
        private float? _T1;

        /// <summary>Wert Temperatursensor 2 (T2)</summary>
        private float? _T2;

        /// <summary>Wert Temperatursensor 3 (T3)</summary>
        private float? _T3;


        /// <summary>Stromstärke bei Messung in A</summary>
        private float? _I;


        /// <summary>
        /// Both lines must be quoted, comma-separated lists with the same number of entries, or the
        /// mapper throws ArgumentException. A repeated field name also throws, from the dictionary
        /// insert.
        /// </summary>
        public MeasurementDetail(string field, string values)
        {
            #region Initialisierung

            // Every field of the struct is assigned before the mapper is used, because a C# struct
            // constructor must definitely assign all fields.
            _Time = null;

            _R1 = String.Empty;
            _R1Value = null;
            _R1PreValue = null;

            _R2 = String.Empty;
            _R2Value = null;
            _R2PreValue = null;

            _R3 = String.Empty;
            _R3Value = null;
            _R3PreValue = null;

            _T1 = null;
            _T2 = null;
            _T3 = null;

            _I = null;

            #endregion

            // The mapper is built once and answers every lookup below; its exceptions propagate
            // out of this constructor.
            MeasurementFieldValueMapper map = new MeasurementFieldValueMapper(field, values);

            // Time is parsed with en-US culture; text it cannot parse throws out of the
            // constructor.
            if (map.HasValue("Time")) { _Time = map.GetValueAsDateTime("Time"); }

            #region Rho 1

            #region Wert '< Ryy'

            // The pre-correction value gates the whole rho group. With R1PreValue "0", R1, R1Value
            // and R1PreValue all stay empty or null even when R1Value is present.
            if (map.HasValue("R1PreValue"))
            {
                float value = map.GetValueAsFloat("R1PreValue");
                if (value != 0)
                {
                    _R1PreValue = value;

                    // Value and label are read only inside the gate, so a nonzero pre-value is the
                    // only way they get set.
                    if (map.HasValue("R1Value")) { _R1Value = map.GetValueAsFloat("R1Value"); }
                    if (map.HasValue("R1")) { _R1 = map.GetValueAsString("R1"); }
                }
            }

            #endregion

            #region Wert '> Ryy'

                // The second rho group follows the same rule: it is kept only when R2PreValue is
                // present and nonzero.
                if (map.HasValue("R2PreValue"))
                {
                    float value = map.GetValueAsFloat("R2PreValue");
                    if (value != 0)
                    {
                        _R2PreValue = value;

                        if (map.HasValue("R2Value")) { _R2Value = map.GetValueAsFloat("R2Value"); }
                        if (map.HasValue("R2")) { _R2 = map.GetValueAsString("R2"); }
                    }
                }

            #endregion

            #region Wert '< j2.20'

                // The third rho group follows the same rule, gated by R3PreValue.
                if (map.HasValue("R3PreValue"))
                {
                    float value = map.GetValueAsFloat("R3PreValue");
                    if (value != 0)
                    {
                        _R3PreValue = value;


                        if (map.HasValue("R3Value")) { _R3Value = map.GetValueAsFloat("R3Value"); }
                        if (map.HasValue("R3")) { _R3 = map.GetValueAsString("R3"); }
                    }
                }

            #endregion

            #endregion

            #region Temperaturen

            // -100 marks an unset sensor. T1 "-100" leaves T1 null, which GetValues writes as an
            // empty string.
            if (map.HasValue("T1"))
            {
                float value = map.GetValueAsFloat("T1");
                if (value != -100) { _T1 = value; }
            }

            if (map.HasValue("T2"))
            {
                float value = map.GetValueAsFloat("T2");
                if (value != -100) { _T2 = value; }
            }

            if (map.HasValue("T3"))
            {
                float value = map.GetValueAsFloat("T3");
                if (value != -100) { _T3 = value; }
            }

            #endregion 

            // The current has no marker value, so any parsed value, including 0, is kept.
            if (map.HasValue("I")) { _I = map.GetValueAsFloat("I"); }
        }

        /// <summary>Zeitstempel Messwertermittlung (Time)</summary>
        public DateTime? Time
        {
            get { return _Time; }
        }


        /// <summary>Rho-Label 1 Beschriftung (R1)</summary>
        public string R1
        {
            // Rho labels are String.Empty rather than null when absent or gated out.
            get { return _R1; }
        }

        /// <summary>Rho-Wert 1 (R1Value)</summary>
        public float? R1Value
        {
            // Null unless R1PreValue was present and nonzero.
            get { return _R1Value; }
        }

        /// <summary>Rho-Wert 1 vor Tempertatur bezogener Korrektur (R1PreValue)</summary>
        public float? R1PreValue
        {
            get { return _R1PreValue; }
        }


        /// <summary>Rho-Label 2 Beschriftung (R2)</summary>
        public string R2
        {
            get { return _R2; }
        }

        /// <summary>Rho-Wert 2 (R2Value)</summary>
        public float? R2Value
        {
            get { return _R2Value; }
        }

        /// <summary>Rho-Wert 2 vor Tempertatur bezogener Korrektur (R2PreValue)</summary>
        public float? R2PreValue
        {
            get { return _R2PreValue; }
        }


        /// <summary>Rho-Label 3 Beschriftung (R3)</summary>
        public string R3
        {
            get { return _R3; }
        }

        /// <summary>Rho-Wert 3 (R3Value)</summary>
        public float? R3Value
        {
            get { return _R3Value; }
        }

        /// <summary>Rho-Wert 3 vor Tempertatur bezogener Korrektur (R3PreValue)</summary>
        public float? R3PreValue
        {
            get { return _R3PreValue; }
        }


        /// <summary>Wert Temperatursensor 1 (T1)</summary>
        public float? T1 
        {
            get { return _T1; }
        }

        /// <summary>Wert Temperatursensor 2 (T2)</summary>
        public float? T2
        {
            get { return _T2; }
        }

        /// <summary>Wert Temperatursensor 3 (T3)</summary>
        public float? T3
        {
            get { return _T3; }
        }


        /// <summary>Stromstärke bei Messung in A</summary>
        public float? Current
        {
            // Exposes the field named "I".
            get { return _I; }
        }


        /// <summary>
        /// Liefert eine Liste der Spaltennamen
        /// </summary>
        /// <returns>Liste der Spaltennamen</returns>
        public static string[] GetColumns()
        {
            // The order matches GetValues entry by entry, 11 entries in all; the pre-correction
            // values are not exported.
            return new string[] { "Time", "R1", "R1Value", "R2", "R2Value", "R3", "R3Value", "T1", "T2", "T3", "I"};
        }


        /// <summary>
        /// Liefert eine Liste der entsprechenden Werte
        /// </summary>
        /// <returns>Liste der Werte</returns>
        public object[] GetValues()
        {
            // Numbers are formatted with de-CH culture, the same culture the mapper uses to parse
            // floats.
            CultureInfo ci = new CultureInfo("de-CH");

            // Time keeps only HH:mm:ss, so the date is dropped. Each null becomes String.Empty,
            // and labels are passed as stored.
            return new object[] {  _Time.HasValue ? _Time.Value.ToString("HH:mm:ss") : String.Empty, 
                                    _R1, _R1Value.HasValue ? _R1Value.Value.ToString(ci) : String.Empty,
                                    _R2, _R2Value.HasValue ? _R2Value.Value.ToString(ci) : String.Empty,
                                    _R3, _R3Value.HasValue ? _R3Value.Value.ToString(ci) : String.Empty,
                                    _T1.HasValue ? _T1.Value.ToString(ci) : String.Empty,
                                    _T2.HasValue ? _T2.Value.ToString(ci) : String.Empty,
                                    _T3.HasValue ? _T3.Value.ToString(ci) : String.Empty,
                                    _I.HasValue ? _I.Value.ToString(ci) : String.Empty};
        }
    }
}
