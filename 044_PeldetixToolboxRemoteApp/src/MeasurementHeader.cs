/*
 * Reads the header of a measurement, a field-description line plus a value line, into fixed-type
 * settings: date, serial number, range, mode, channel captions and temperature-correction values.
 * Every field starts at a default, and the constructor then overwrites only those whose name the
 * mapper finds, so unknown names are ignored and missing ones keep their default. GetColumns and
 * GetValues give fourteen names and fourteen texts in the same order for MeasurementSet's header
 * table.
 */
using System;

namespace Peldetix.Toolbox.RemoteApp
{
    /// <summary>
    /// Kopfdaten einer Messkurve
    /// </summary>
    public struct MeasurementHeader
    {
        #region private Fields

        /// <summary>
        /// Unlike MeasurementDetail, these fields are not nullable, so a missing entry cannot be
        /// told apart from one that held the default value.
        /// </summary>
        private DateTime _DateTime;
        private String _SerialNumber;
        private Single _Range;
        private String _Mode;

        private String _R1Caption;
        private String _R2Caption;
        private String _R3Caption;

        private Single _TCCoefficient;
        private Single _TCReference;
        private Boolean _TCT1;
        private Boolean _TCT2;
        private Boolean _TCT3;
        private Boolean _TCTExt;
        private Single _TCTExtValue;

        #endregion

        #region Public Methods

        /// <summary>
        /// Erstellt einen Messkurvenkopf anhand der vom TR MK gewonnenen Daten
        /// </summary>
        /// <param name="field">Feldrbeschreibung der Messkurvenkopfelemente</param>
        /// <param name="values">Werte der Messkurvenkopfelemente</param>
        public MeasurementHeader(String field, String values)
        {
            // initializing non nullables
            this._DateTime = DateTime.MinValue ;
            // These defaults remain for any field absent from the header line; a header without
            // DTM, for example, keeps DateTime.MinValue.
            this._SerialNumber = String.Empty;
            this._Range = 0f;
            this._Mode = String.Empty;

            this._R1Caption = String.Empty;
            this._R2Caption = String.Empty;
            this._R3Caption = String.Empty;

            this._TCCoefficient = 0f;
            this._TCReference = 0f;
            this._TCT1 = false;
            this._TCT2 = false;
            this._TCT3 = false;
            this._TCTExt = false;
            this._TCTExtValue = 0f;

            // creating a mapper for easier access in the fields
            MeasurementFieldValueMapper map = new MeasurementFieldValueMapper(field, values);

            // DTM is parsed with the en-US culture, and the float fields below with de-CH; text
            // that cannot be read makes the constructor throw.
            if (map.HasValue("DTM"))
                this._DateTime = map.GetValueAsDateTime("DTM");

            if (map.HasValue("SN"))
                this._SerialNumber = map.GetValueAsString("SN");

            // Range is a float read with de-CH; 0 remains when the field is missing.
            if (map.HasValue("Range"))
                this._Range = map.GetValueAsFloat("Range");

            if (map.HasValue("Mode"))
                this._Mode = map.GetValueAsString("Mode");

            // Captions are copied as text without conversion.
            if (map.HasValue("R1Caption"))
                this._R1Caption = map.GetValueAsString("R1Caption");

            if (map.HasValue("R2Caption"))
                this._R2Caption = map.GetValueAsString("R2Caption");

            if (map.HasValue("R3Caption"))
                this._R3Caption = map.GetValueAsString("R3Caption");

            if (map.HasValue("TCCoeff"))
                this._TCCoefficient = map.GetValueAsFloat("TCCoeff");

            if (map.HasValue("TCRef"))
                this._TCReference = map.GetValueAsFloat("TCRef");

            // Convert.ToBoolean accepts only True or False text, in any letter case; any other
            // text, such as 1, throws a FormatException.
            if (map.HasValue("TCT1"))
                this._TCT1 = map.GetValueAsBool("TCT1");

            if (map.HasValue("TCT2"))
                this._TCT2 = map.GetValueAsBool("TCT2");

            if (map.HasValue("TCT3"))
                this._TCT3 = map.GetValueAsBool("TCT3");

            if (map.HasValue("TCTExt"))
                this._TCTExt = map.GetValueAsBool("TCTExt");

            // TCTExtValue is read even if TCTExt is false; the two are not checked against each
            // other.
            if (map.HasValue("TCTExtValue"))
                this._TCTExtValue = map.GetValueAsFloat("TCTExtValue");

        }

        public DateTime DateTime
        {
            get
            {
                return _DateTime;
            }
        }

        public String SerialNumber
        {
            get
            {
                return _SerialNumber;
            }
        }

        public Single Range
        {
            get
            {
                return _Range;
            }
        }

        public String Mode
        {
            get
            {
                return _Mode;
            }
        }

        public String R1Caption
        {
            get
            {
                return _R1Caption;
            }
        }

        public String R2Caption
        {
            get
            {
                return _R2Caption;
            }
        }

        public String R3Caption
        {
            get
            {
                return _R3Caption;
            }
        }

        public Single TCCoefficient
        {
            get
            {
                return _TCCoefficient;
            }
        }

        public Single TCReference
        {
            get
            {
                return _TCReference;
            }
        }

        public Boolean TCT1
        {
            get
            {
                return _TCT1;
            }
        }

        public Boolean TCT2
        {
            get
            {
                return _TCT2;
            }
        }

        public Boolean TCT3
        {
            get
            {
                return _TCT3;
            }
        }

        public Boolean TCTExt
        {
            get
            {
                return _TCTExt;
            }
        }

        public Single TCTExtValue
        {
            get
            {
                return _TCTExtValue;
            }
        }

        /// <summary>
        /// Column order here must match GetValues entry for entry, since MeasurementSet fills its
        /// table by position.
        /// </summary>
        public static String[] GetColumns()
        {
            return new String[] { "DateTime", "SerialNumber", "Range", "Mode", 
               "R1Caption", "R2Caption", "R3Caption",
               "TCCoefficient", "TCReference",
               "TCT1", "TCT2", "TCT3", "TCTExt", "TCTExtValue"};
        }

        /// <summary>
        /// Builds the export row: the date in the yyyy-MM-dd HH:mm:ss pattern, numbers in de-CH,
        /// and flags as 1 or 0. Example: TCT1 true and TCT2 false give 1 and 0.
        /// </summary>
        public String[] GetValues()
        {
            // This is the same culture the mapper reads floats with, so exported numbers use the
            // same decimal format as the parsed data.
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("de-CH");

            return new String[] { this._DateTime.ToString("yyyy-MM-dd HH:mm:ss"), this._SerialNumber,
                this._Range.ToString(ci), this._Mode, this._R1Caption, this._R2Caption, this._R3Caption,
                this._TCCoefficient.ToString(ci), this._TCReference.ToString(ci), this._TCT1 ? "1" : "0",
                this._TCT2 ? "1" : "0", this._TCT3 ? "1" : "0", this._TCTExt ? "1" : "0",
                this._TCTExtValue.ToString(ci)};
        }

        #endregion
    }
}
