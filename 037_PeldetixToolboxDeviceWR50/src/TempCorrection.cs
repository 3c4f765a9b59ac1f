using System;

namespace Peldetix.Toolbox.Device.WR50
{
    /// <summary>Temperaturkorrektur für Messprozess</summary>
    public struct TempCorrection
    {
        // Members *****************************************************************************************
        /// <summary>True=An, False=Aus</summary>
        private bool _bActive;

        /// <summary>Material (entweder fix Cu/Al oder user defined=kundeneigen)</summary>
        private TempCorrectionMaterial _material;

        /// <summary>Temperaturkorrekturkoeffizent in °C - [0]-[0].99 (nur bei user defined gültig)</summary>
        private float _fCorrCoefficient;

        /// <summary>Referenztemperatur in °C - [0]-[50]</summary>
        private float _fReferenceTemp;

        /// <summary>True=T1, False=T1 nicht für Temperaturkorrektur berücksichtigen</summary>
        private bool _bT1;

        /// <summary>True=T2, False=T2 nicht für Temperaturkorrektur berücksichtigen</summary>
        private bool _bT2;

        /// <summary>True=T3, False=T3 nicht für Temperaturkorrektur berücksichtigen</summary>
        private bool _bT3;
                
        /// <summary>True=Text, False=Text nicht für Temperaturkorrektur berücksichtigen</summary>
        private bool _bTExt;

        /// <summary>Ext. Temperaturwert in °C für Temperaturkorrektur - [auto]-[-99.9]-[999.9]</summary>
        private float _fExtTemp;
        // Members *****************************************************************************************


        public TempCorrection(bool active, TempCorrectionMaterial material, float corrCoefficient, float referenceTemp, bool t1, bool t2, bool t3, bool tExt, float extTemp)
        {
            // Values are stored as given; the ranges in the member comments are not checked here.
            _bActive = active;
            _material = material;
            _fCorrCoefficient = corrCoefficient;
            _fReferenceTemp = referenceTemp;
            _bT1 = t1;
            _bT2 = t2;
            _bT3 = t3;
            _bTExt = tExt;
            _fExtTemp = extTemp;
        }

        #region Properties
        /// <summary>True=An, False=Aus</summary>
        public bool Active
        {
            get { return _bActive; }
            set { _bActive = value; }
        }

        /// <summary>Material (entweder fix Cu/Al oder user defined=kundeneigen)</summary>
        public TempCorrectionMaterial Material
        {
            get { return _material; }
            set { _material = value; }
        }

        /// <summary>Temperaturkorrekturkoeffizent in °C - [0]-[0.99] (nur bei user defined gültig)</summary>
        public float CorrCoefficient
        {
            get { return _fCorrCoefficient; }
            set { _fCorrCoefficient = value; }
        }

        /// <summary>Referenztemperatur für Korrektur in °C - [0]-[50]</summary>
        public float ReferenceTemp
        {
            get { return _fReferenceTemp; }
            set { _fReferenceTemp = value; }
        }

        /// <summary>True=T1, False=T1 nicht für Temperaturkorrektur berücksichtigen</summary>
        public bool T1
        {
            get { return _bT1; }
            set { _bT1 = value; }
        }

        /// <summary>True=T2, False=T2 nicht für Temperaturkorrektur berücksichtigen</summary>
        public bool T2
        {
            get { return _bT2; }
            set { _bT2 = value; }
        }

        /// <summary>True=T3, False=T3 nicht für Temperaturkorrektur berücksichtigen</summary>
        public bool T3
        {
            get { return _bT3; }
            set { _bT3 = value; }
        }

        /// <summary>True=Text, False=Text nicht für Temperaturkorrektur berücksichtigen</summary>
        public bool TExt
        {
            get { return _bTExt; }
            set { _bTExt = value; }
        }

        /// <summary>Ext. Temperaturwert in °C für Temperaturkorrektur - [auto]-[-99.9]-[999.9]</summary>
        public float ExtTemp
        {
            get { return _fExtTemp; }
            set { _fExtTemp = value; }
        }

        #endregion


        #region overwrite ToString

        /// <summary>
        /// Example: active, T1 and T3 selected, Aluminium, reference 20 gives "On (T1, T3), Al, 20
        /// °C". An inactive correction gives only "Off".
        /// </summary>
        public override string ToString()
        {
            // if AKTIV
            if (Active == false)
                return @"Off";

            else
            {
                string retVal = @"On (";

                if (T1 == true)
                    retVal += @"T1, ";
                if (T2 == true)
                    retVal += @"T2, ";
                if (T3 == true)
                    retVal += @"T3, ";
                if (TExt == true)
                    retVal += @"TExt, ";

                // Removes the separator after the last sensor. With no sensor selected the text
                // reads "On (), ...".
                if (retVal.EndsWith(@", ") == true)
                    retVal = retVal.Substring(0, retVal.Length - 2);

                retVal += @"), ";

                // A Material value not listed adds nothing, and the text continues with the
                // reference temperature.
                switch (Material)
                {
                    case TempCorrectionMaterial.Aluminium:
                        retVal += @"Al, ";
                        break;
                    case TempCorrectionMaterial.Copper:
                        retVal += @"Co, ";
                        break;
                    case TempCorrectionMaterial.UserDefined:
                        // The coefficient and the reference temperature are formatted with the
                        // current culture, so the decimal separator follows the machine's
                        // settings.
                        retVal += String.Format(@"{0} °C, ", this.CorrCoefficient);
                        break;
                }

                retVal += String.Format(@"{0} °C", this.ReferenceTemp);

                return retVal;
            }
        }
        #endregion
    }
}
