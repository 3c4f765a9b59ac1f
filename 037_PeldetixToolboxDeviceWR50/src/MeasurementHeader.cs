using System;
using System.Globalization;

namespace Peldetix.Toolbox.Device.WR50
{
    /// <summary>
    /// Verwaltung des Datenkopfs eines WR50-Messblocks (DB[Index])
    /// </summary>
    public struct MeasurementHeader
    {
        /// <summary>Datum und Zeit Messblockerstellung (DTM)</summary>
        private DateTime _DateTime;

        /// <summary>Serien-Nr. des Gerätes (SN)</summary>
        private string _SerialNumber;

        /// <summary>Messbereich (Range)</summary>
        private float _Range;

        /// <summary>Romtyp (Mode)</summary>
        private string _Mode;

        /// <summary>RHO-Label Bezeichnung (R1Caption)</summary>
        private string _R1Caption;

        /// <summary>RHO-Label Bezeichnung (R2Caption)</summary>
        private string _R2Caption;

        /// <summary>RHO-Label Bezeichnung (R3Caption)</summary>
        private string _R3Caption;

        /// <summary>Temperaturkoeffizient (TCCoeff)</summary>
        private float _TCCoefficient;
        
        /// <summary>Referenztemperatur für Korrektur (TCRef)</summary>
        private float _TCReference;

        /// <summary>Temperatur T1 verwendet für Korrektur (TCT1)</summary>
        private bool _TCT1;

        /// <summary>Temperatur T2 verwendet für Korrektur (TCT2)</summary>
        private bool _TCT2;

        /// <summary>Temperatur T3 verwendet für Korrektur (TCT3)</summary>
        private bool _TCT3;

        /// <summary>Temperatur Ext. verwendet für Korrektur (TCExt)</summary>
        private bool _TCTExt;

        /// <summary>Temperatur für Korrektur (TCExtValue)</summary>
        private float _TCTExtValue;



        /// <summary>
        /// Parses one block header from a quoted field-name line and a matching quoted value line.
        /// A field missing from the names keeps the default set below, so a block without, for
        /// example, TCTExt still loads. A name/value count mismatch throws ArgumentException from
        /// the mapper, and a value that does not convert throws from Convert.
        /// </summary>
        public MeasurementHeader(string field, string values)
        {
            #region Initialisierung

            // A struct constructor must assign every field before it returns. The mapping below is
            // conditional, so all defaults are set first.
            _DateTime = DateTime.MinValue;
            _SerialNumber = String.Empty;
            _Range = 0;
            _Mode = String.Empty;
            _R1Caption = String.Empty;
            _R2Caption = String.Empty;
            _R3Caption = String.Empty;
            _TCCoefficient = 0;
            _TCReference = 0;
            _TCT1 = false;
            _TCT2 = false;
            _TCT3 = false;
            _TCTExt = false;
            _TCTExtValue = 0;

            #endregion

            MeasurementFieldValueMapper map = new MeasurementFieldValueMapper(field, values);

            // Lookups are case-sensitive and must match the device's field names exactly,
            // including "TCTExt" and "TCTExtValue".
            if (map.HasValue("DTM")) { _DateTime = map.GetValueAsDateTime("DTM"); }
            if (map.HasValue("SN")) { _SerialNumber = map.GetValueAsString("SN"); }
            if (map.HasValue("Range")) { _Range = map.GetValueAsFloat("Range"); }
            if (map.HasValue("Mode")) { _Mode = map.GetValueAsString("Mode"); }
            if (map.HasValue("R1Caption")) { _R1Caption = map.GetValueAsString("R1Caption"); }
            if (map.HasValue("R2Caption")) { _R2Caption = map.GetValueAsString("R2Caption"); }
            if (map.HasValue("R3Caption")) { _R3Caption = map.GetValueAsString("R3Caption"); }
            if (map.HasValue("TCCoeff")) { _TCCoefficient = map.GetValueAsFloat("TCCoeff"); }
            if (map.HasValue("TCRef")) { _TCReference = map.GetValueAsFloat("TCRef"); }
            // Flags go through Convert.ToBoolean, which accepts only "True" or "False" text, in
            // any case and with surrounding whitespace. A value such as "1" throws
            // FormatException.
            if (map.HasValue("TCT1")) { _TCT1 = map.GetValueAsBool("TCT1"); }
            if (map.HasValue("TCT2")) { _TCT2 = map.GetValueAsBool("TCT2"); }
            if (map.HasValue("TCT3")) { _TCT3 = map.GetValueAsBool("TCT3"); }
            if (map.HasValue("TCTExt")) { _TCTExt = map.GetValueAsBool("TCTExt"); }
            if (map.HasValue("TCTExtValue")) { _TCTExtValue = map.GetValueAsFloat("TCTExtValue"); }
        }

        /// <summary>Datum und Zeit Messblockerstellung (DTM)</summary>
        public DateTime DateTime
        {
            get { return _DateTime; }
        }

        /// <summary>Serien-Nr. des Gerätes (SN)</summary>
        public string SerialNumber
        {
            get {return _SerialNumber;}
        }

        /// <summary>Messbereich (Range)</summary>
        public float Range
        {
            get { return _Range; }
        }

        /// <summary>Romtyp (Mode)</summary>
        public string Mode
        {
            get { return _Mode; }
        }

        /// <summary>RHO-Label Bezeichnung (R1Caption)</summary>
        public string R1Caption
        {
            get { return _R1Caption; }
        }

        /// <summary>RHO-Label Bezeichnung (R2Caption)</summary>
        public string R2Caption
        {
            get { return _R2Caption; }
        }

        /// <summary>RHO-Label Bezeichnung (R3Caption)</summary>
        public string R3Caption
        {
            get { return _R3Caption; }
        }

        /// <summary>Temperaturkoeffizient (TCCoeff)</summary>
        public float TCCoefficient
        {
            get { return _TCCoefficient; }
        }

        /// <summary>Referenztemperatur für Korrektur (TCRef)</summary>
        public float TCReference
        {
            get { return _TCReference; }
        }

        /// <summary>Temperatur T1 verwendet für Korrektur (TCT1)</summary>
        public bool TCT1
        {
            get { return _TCT1; }
        }

        /// <summary>Temperatur T2 verwendet für Korrektur (TCT2)</summary>
        public bool TCT2
        {
            get { return _TCT2; }
        }

        /// <summary>Temperatur T3 verwendet für Korrektur (TCT3)</summary>
        public bool TCT3
        {
            get { return _TCT3; }
        }

        /// <summary>Temperatur Ex. verwendet für Korrektur (TCExt)</summary>
        public bool TCTExt
        {
            get { return _TCTExt; }
        }

        /// <summary>Temperatur für Korrektur (TCExtValue)</summary>
        public float TCTExtValue
        {
            get { return _TCTExtValue; }
        }


        /// <summary>
        /// Liefert eine Liste der Spaltennamen
        /// </summary>
        /// <returns>Liste der Spaltennamen</returns>
        public static string[] GetColumns()
        {
            // The order must stay in step with GetValues, which returns the matching values at the
            // same positions.
            return new string[] { "DateTime", "SerialNumber", "Range", "Mode", "R1Caption", "R2Caption", "R3Caption", "TCCoefficient", "TCReference", "TCT1", "TCT2", "TCT3", "TCTExt", "TCTExtValue"};
        }


        /// <summary>
        /// Liefert eine Liste der entsprechenden Werte
        /// </summary>
        /// <returns>Liste der Werte</returns>
        public string[] GetValues()
        {
            // Numbers are formatted with the same de-CH culture the mapper uses for parsing, so
            // the output does not depend on the machine's culture.
            CultureInfo ci = new CultureInfo("de-CH");

            // The date uses a fixed sortable pattern and flags become "1" or "0". A header without
            // DTM keeps DateTime.MinValue and is written as "0001-01-01 00:00:00".
            return new string[] { _DateTime.ToString("yyyy-MM-dd HH:mm:ss"), _SerialNumber, _Range.ToString(ci), _Mode, _R1Caption, _R2Caption, _R3Caption, _TCCoefficient.ToString(ci), _TCReference.ToString(ci), _TCT1 ? "1" : "0", _TCT2 ? "1" : "0", _TCT3 ? "1" : "0", _TCTExt ? "1" : "0", _TCTExtValue.ToString(ci) };
        }
    }
}
