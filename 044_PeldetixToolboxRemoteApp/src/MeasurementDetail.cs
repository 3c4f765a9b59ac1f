/*
 * Turns one data line of a measurement into nullable readings, using the field-description line to
 * learn which value sits in which column. The constructor hands both lines to
 * MeasurementFieldValueMapper and copies only fields that exist and carry a real reading, so
 * absent or placeholder readings stay null. GetColumns and GetValues then give a row of eleven
 * names and a matching row of eleven values in the same order, which MeasurementSet uses to fill
 * its detail table; the pre-values are parsed but not exported.
 */
using System;

namespace Peldetix.Toolbox.RemoteApp
{
    /// <summary>
    /// Einzelne Messwerte einer Messung
    /// </summary>
    public struct MeasurementDetail
    {
        #region private Fields

        /// <summary>
        /// Each reading is nullable so that a missing field or a filtered placeholder stays null
        /// instead of taking a default number.
        /// </summary>
        private DateTime? _Time;
        private String _R1;
        private Single? _R1Value;
        private Single? _R1PreValue;
        private String _R2;
        private Single? _R2Value;
        private Single? _R2PreValue;
        private String _R3;
        private Single? _R3Value;
        private Single? _R3PreValue;
        private Single? _T1;
        private Single? _T2;
        private Single? _T3;
        private Single? _I;

        #endregion

        #region Public Methods

        /// <summary>
        /// Erstellt einen Messkurvendetail anhand der vom TR MK gewonnenen Daten
        /// </summary>
        /// <param name="field">Feldrbeschreibung der Messdetailelemente</param>
        /// <param name="values">Werte der Messdetailelemente</param>
        public MeasurementDetail(String field, String values)
        {
            // initializing all fields
            this._Time = null;
            // When built by this constructor, the resistance labels start as empty strings, not
            // null, so GetValues and the export get text for them.
            this._R1 = String.Empty;
            this._R1Value = null;
            this._R1PreValue = null;
            this._R2 = String.Empty;
            this._R2Value = null;
            this._R2PreValue = null;
            this._R3 = String.Empty;
            this._R3Value = null;
            this._R3PreValue = null;
            this._T1 = null;
            this._T2 = null;
            this._T3 = null;
            this._I = null;


            // creating a mapper for easier access in the fields
            MeasurementFieldValueMapper map = new MeasurementFieldValueMapper(field, values);

            // Time is parsed with the en-US culture, whereas every float below uses de-CH; text
            // that the culture cannot read makes the constructor throw.
            if (map.HasValue("Time"))
                this._Time = map.GetValueAsDateTime("Time");

            // The R1 block depends on R1PreValue: if it is missing or parses to 0, R1, R1Value and
            // R1PreValue all stay unset even when the line has them. Example: R1PreValue 0 with
            // R1Value 12.5 leaves R1Value null.
            if (map.HasValue("R1PreValue"))
            {
                Single tmpVal = map.GetValueAsFloat("R1PreValue");
                if (tmpVal != 0)
                {
                    this._R1PreValue = tmpVal;

                    // Only reached once a non-zero pre-value has been stored, so in this block
                    // R1Value and R1 are never set without R1PreValue.
                    if (map.HasValue("R1Value"))
                        this._R1Value = map.GetValueAsFloat("R1Value");

                    if (map.HasValue("R1"))
                        this._R1 = map.GetValueAsString("R1");
                }
            }

            // Same rule as for R1: a zero or missing R2PreValue suppresses all R2 fields.
            if (map.HasValue("R2PreValue"))
            {
                Single tmpVal = map.GetValueAsFloat("R2PreValue");
                if (tmpVal != 0)
                {
                    this._R2PreValue = tmpVal;

                    if (map.HasValue("R2Value"))
                        this._R2Value = map.GetValueAsFloat("R2Value");

                    if (map.HasValue("R2"))
                        this._R2 = map.GetValueAsString("R2");
                }
            }

            // Same pre-value rule for channel 3.
            if (map.HasValue("R3PreValue"))
            {
                Single tmpVal = map.GetValueAsFloat("R3PreValue");
                if (tmpVal != 0)
                {
                    this._R3PreValue = tmpVal;

                    if (map.HasValue("R3Value"))
                        this._R3Value = map.GetValueAsFloat("R3Value");

                    if (map.HasValue("R3"))
                        this._R3 = map.GetValueAsString("R3");
                }
            }

            // A value of -100 marks a temperature as not available and leaves T1 null; any other
            // number, including 0, is kept.
            if (map.HasValue("T1"))
            {
                Single tmpVal = map.GetValueAsFloat("T1");
                if (tmpVal != -100f)
                {
                    this._T1 = tmpVal;
                }
            }

            // Same -100 rule for T2.
            if (map.HasValue("T2"))
            {
                Single tmpVal = map.GetValueAsFloat("T2");
                if (tmpVal != -100f)
                {
                    this._T2 = tmpVal;
                }
            }

            // Same -100 rule for T3.
            if (map.HasValue("T3"))
            {
                Single tmpVal = map.GetValueAsFloat("T3");
                if (tmpVal != -100f)
                {
                    this._T3 = tmpVal;
                }
            }

            if (map.HasValue("I"))
                this._I = map.GetValueAsFloat("I");
            

        }

        public DateTime? Time
        {
            get
            {
                return _Time;
            }
        }

        public String R1
        {
            get
            {
                return _R1;
            }
        }

        public Single? R1Value
        {
            get
            {
                return _R1Value;
            }
        }

        public Single? R1PreValue
        {
            get
            {
                return _R1PreValue;
            }
        }

        public String R2
        {
            get
            {
                return _R2;
            }
        }

        public Single? R2Value
        {
            get
            {
                return _R2Value;
            }
        }

        public Single? R2PreValue
        {
            get
            {
                return _R2PreValue;
            }
        }

        public String R3
        {
            get
            {
                return _R3;
            }
        }

        public Single? R3Value
        {
            get
            {
                return _R3Value;
            }
        }

        public Single? R3PreValue
        {
            get
            {
                return _R3PreValue;
            }
        }

        public Single? T1
        {
            get
            {
                return _T1;
            }
        }

        public Single? T2
        {
            get
            {
                return _T2;
            }
        }

        public Single? T3
        {
            get
            {
                return _T3;
            }
        }

        public Single? I
        {
            get
            {
                return _I;
            }
        }

        /// <summary>
        /// Names the eleven export columns; their order must stay in step with GetValues, because
        /// MeasurementSet writes both by position.
        /// </summary>
        public static String[] GetColumns()
        {
            return new String[] { "Time", "R1", "R1Value", "R2", "R2Value", "R3", "R3Value",
               "T1", "T2", "T3", "I"};

        }

        /// <summary>
        /// Builds one export row: each null reading becomes an empty string, and Time keeps only
        /// its hour, minute and second, dropping the date.
        /// </summary>
        public Object[] GetValues()
        {
            // Numbers are written with the same de-CH culture the mapper uses to read them.
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("de-CH");

            return new Object[] {
                this._Time.HasValue ? this._Time.Value.ToString("HH:mm:ss") : String.Empty,
                this._R1,
                this._R1Value.HasValue ? this._R1Value.Value.ToString(ci) : String.Empty,
                this._R2,
                this._R2Value.HasValue ? this._R2Value.Value.ToString(ci) : String.Empty,
                this._R3,
                this._R3Value.HasValue ? this._R3Value.Value.ToString(ci) : String.Empty,
                this._T1.HasValue ? this._T1.Value.ToString(ci) : String.Empty,
                this._T2.HasValue ? this._T2.Value.ToString(ci) : String.Empty,
                this._T3.HasValue ? this._T3.Value.ToString(ci) : String.Empty,
                this._I.HasValue ? this._I.Value.ToString(ci) : String.Empty
            };
        }

        #endregion
    }
}
