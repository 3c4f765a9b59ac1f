/*
 * Holds the temperature-correction settings: an on/off switch, a material, a coefficient, a
 * reference temperature, four flags choosing which temperature sources take part, and an external
 * temperature value. The constructor sets all of them together, and each can later be changed
 * through its property; the setters store values as given. ToString condenses them into one status
 * line. Being a struct, the value is copied on assignment, so setting a property on a copy leaves
 * the original unchanged.
 */
using System;
using Peldetix.Toolbox.Device.TRSpyMark2;

namespace Peldetix.Toolbox.RemoteApp
{
        /// <summary>
        /// Temperaturkorrektur des TR MK
        /// </summary>
    public struct TempCorrection
    {
        #region Private Variables
        /// <summary>
        /// When false, ToString ignores every other setting.
        /// </summary>
        private Boolean _bActive;
        private TempCorrectionMaterial _material;
        /// <summary>
        /// Shown by ToString only when the material is UserDefined.
        /// </summary>
        private Single _fCorrCoefficient;
        private Single _fReferenceTemp;
        private Boolean _bT1;
        private Boolean _bT2;
        private Boolean _bT3;
        private Boolean _bTExt;
        /// <summary>
        /// ToString does not print this value; it only lists TExt when _bTExt is set.
        /// </summary>
        private Single _fExtTemp;
        #endregion

        #region Constructors

        /// <summary>
        /// Erstellt eine neue, initialisierte Temperaturkorrektur
        /// </summary>
        /// <param name="active">Temperaturkorrektur inaktiv/aktiv</param>
        /// <param name="material">Material</param>
        /// <param name="corrCoefficient">Korrekturkoeffizent im fall des benutzerspezifischen Materials</param>
        /// <param name="referenceTemp">Referenztemperatur</param>
        /// <param name="t1">Testleiter 1 Messung</param>
        /// <param name="t2">Testleiter 2 Messung</param>
        /// <param name="t3">Testleiter 3 Messung</param>
        /// <param name="tExt">Externe Temperaturangabe</param>
        /// <param name="extTemp">Wert der externen Temperatur</param>
        public TempCorrection(Boolean active,
                             TempCorrectionMaterial material,
                             Single corrCoefficient,
                             Single referenceTemp,
                             Boolean t1,
                             Boolean t2,
                             Boolean t3,
                             Boolean tExt,
                             Single extTemp)
        {
            this._bActive = active;
            this._material = material;
            this._fCorrCoefficient = corrCoefficient;
            this._fReferenceTemp = referenceTemp;
            this._bT1 = t1;
            this._bT2 = t2;
            this._bT3 = t3;
            this._bTExt = tExt;
            this._fExtTemp = extTemp;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Temperaturkorrektur aktiv
        /// </summary>
        public Boolean Active
        {
            get
            {
                return this._bActive;
            }
            set
            {
                this._bActive = value;
            }
        }

        /// <summary>
        /// Material des Testgegenstands
        /// </summary>
        public TempCorrectionMaterial Material
        {
            get
            {
                return this._material;
            }
            set
            {
                this._material = value;
            }
        }

        /// <summary>
        /// Korrekturkoeffizent im Fall des benutzerspezifischen Materials
        /// </summary>
        public Single CorrCoefficient
        {
            get
            {
                return this._fCorrCoefficient;
            }
            // Stored as given, with no range check; ToString uses it only for the UserDefined
            // material.
            set
            {
                this._fCorrCoefficient = value;
            }
        }

        /// <summary>
        /// Referenztemperatur
        /// </summary>
        public Single ReferenceTemp
        {
            get
            {
                return this._fReferenceTemp;
            }
            set
            {
                this._fReferenceTemp = value;
            }
        }

        /// <summary>
        /// Testleiter 1 in Temperaturkorrektur einbeziehen
        /// </summary>
        public Boolean T1
        {
            get
            {
                return this._bT1;
            }
            set
            {
                this._bT1 = value;
            }
        }

        /// <summary>
        /// Testleiter 2 in Temperaturkorrektur einbeziehen
        /// </summary>
        public Boolean T2
        {
            get
            {
                return this._bT2;
            }
            set
            {
                this._bT2 = value;
            }
        }

        /// <summary>
        /// Testleiter 3 in Temperaturkorrektur einbeziehen
        /// </summary>
        public Boolean T3
        {
            get
            {
                return this._bT3;
            }
            set
            {
                this._bT3 = value;
            }
        }

        /// <summary>
        /// Eine externe TEmperatur in der Temperaturkorrektur einbeziehen
        /// </summary>
        public Boolean TExt
        {
            get
            {
                return this._bTExt;
            }
            // Only decides whether TExt is listed in ToString; ExtTemp is set separately.
            set
            {
                this._bTExt = value;
            }
        }

        /// <summary>
        /// Werte der externen Temperatur
        /// </summary>
        public Single ExtTemp
        {
            get
            {
                return this._fExtTemp;
            }
            set
            {
                this._fExtTemp = value;
            }
        }

        /// <summary>
        /// Formats the settings as On (sources), material, reference temperature, or as just Off
        /// when inactive.
        /// </summary>
        public override string ToString()
        {
            // When inactive the result is Off, whatever the other settings hold.
            if (!Active)
            {
                return "Off";
            }
            else
            {
                // Each selected source appends its name and a separator; the last separator is
                // trimmed below.
                string sTCChs = "On (";

                if (T1)
                    sTCChs += "T1, ";
                if (T2)
                    sTCChs += "T2, ";
                if (T3)
                    sTCChs += "T3, ";
                if (TExt)
                    sTCChs += "TExt, ";

                // Removes the trailing separator. Example: T1 and TExt selected give On (T1,
                // TExt). With no source selected nothing is appended, so the text becomes On ().
                if (sTCChs.EndsWith(", "))
                    sTCChs = sTCChs.Substring(0, sTCChs.Length - 2);

                sTCChs += "), ";

                // Copper prints as Co and Aluminium as Al; UserDefined prints the coefficient, and
                // any other material value adds nothing.
                switch (Material)
                {
                    case TempCorrectionMaterial.Aluminium:
                        sTCChs += "Al, ";
                        break;
                    case TempCorrectionMaterial.Copper:
                        sTCChs += "Co, ";
                        break;
                    case TempCorrectionMaterial.UserDefined:
                        // The coefficient is printed followed by °C, and both numbers use the
                        // current culture's format because no provider is passed.
                        sTCChs += String.Format("{0} °C, ", CorrCoefficient);
                        break;
                }

                // Example: active, T1 only, Copper and reference 20 give On (T1), Co, 20 °C.
                sTCChs += String.Format("{0} °C", ReferenceTemp);
                return sTCChs;
            }
        }


        #endregion
    }
}
