using System;
using Peldetix.Toolbox.Device.TRSpyMark2;

namespace Peldetix.Toolbox.RemoteApp
{
    /// <summary>
    /// Spannungswerte des TR MK
    /// </summary>
    public struct DeviceValues
    {
        #region Private Variables

        /// <summary>
        /// Globaler Stauts
        /// </summary>
        private DeviceStatus _deviceStatus;
        /// <summary>
        /// Strom
        /// </summary>
        private float _fCurrent;

        /// <summary>
        /// Widerstand 1
        /// </summary>
        private float _fR1;
        /// <summary>
        /// Widerstand 2
        /// </summary>
        private float _fR2;
        /// <summary>
        /// Widerstand 3
        /// </summary>
        private float _fR3;

        /// <summary>
        /// Temperatur T1
        /// </summary>
        private float _fTemp1;
        /// <summary>
        /// Temperatur T2
        /// </summary>
        private float _fTemp2;
        /// <summary>
        /// Temperatur T3
        /// </summary>
        private float _fTemp3;

        #endregion

        #region Constructors

        /// <summary>
        /// Erstellt ein neues, initialisiertes Spannungswerteobjekt
        /// </summary>
        /// <param name="status">Gesammt Status des TR MK</param>
        /// <param name="current">Strom</param>
        /// <param name="r1">Widerstand R1</param>
        /// <param name="r2">Widerstand R2</param>
        /// <param name="r3">Widerstand R3</param>
        /// <param name="temp1">Temperatur T1</param>
        /// <param name="temp2">Temperatur T2</param>
        /// <param name="temp3">Temperatur T3</param>
        public DeviceValues(DeviceStatus status, Single current,
            Single r1, Single r2, Single r3,
            Single temp1, Single temp2, Single temp3)
        {
            // Values are stored exactly as given, without range checks. Zero resistances and -100
            // temperatures reach the special cases in ToString unchanged.
            this._deviceStatus = status;
            this._fCurrent = current;
            this._fR1 = r1;
            this._fR2 = r2;
            this._fR3 = r3;
            this._fTemp1 = temp1;
            this._fTemp2 = temp2;
            this._fTemp3 = temp3;
        }

        #endregion;

        #region Properties

        /// <summary>
        /// Gesammt Status des TR MK
        /// </summary>
        public DeviceStatus Status
        {
            get
            {
                return this._deviceStatus;
            }
        }

        /// <summary>
        /// Aktueller Strom
        /// </summary>
        public Single Current
        {
            get
            {
                return this._fCurrent;
            }
        }

        /// <summary>
        /// Widerstand 1
        /// </summary>
        public Single R1
        {
            get
            {
                return this._fR1;
            }
        }

        /// <summary>
        /// Widerstand 2
        /// </summary>
        public Single R2
        {
            get
            {
                return this._fR2;
            }
        }

        /// <summary>
        /// Widerstand 3
        /// </summary>
        public Single R3
        {
            get
            {
                return this._fR3;
            }
        }

        /// <summary>
        /// Temperatur 1
        /// </summary>
        public Single Temp1
        {
            get
            {
                return this._fTemp1;
            }
        }

        /// <summary>
        /// Temperatur 2
        /// </summary>
        public Single Temp2
        {
            get
            {
                return this._fTemp2;
            }
        }

        /// <summary>
        /// Temperatur 3
        /// </summary>
        public Single Temp3
        {
            get
            {
                return this._fTemp3;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// One-line summary for display. No format provider is passed, so numbers follow the
        /// current culture and the decimal separator varies by machine.
        /// </summary>
        public override String ToString()
        {
            // An Unknown status hides all readings, even non-zero ones, and yields only the status
            // text.
            if (this.Status != DeviceStatus.Unknown)
            {
                String s = String.Format("Status: {0}, Current: {1:f7} A, ",
                             this.Status.ToString(), this.Current);

                // A resistance of exactly 0 is left out of the text entirely. Example: R1 = 0.5
                // gives "R1: 0.5000000 Ohm, " with seven decimals.
                s += (this.R1 != 0f) ? String.Format("R1: {0:f7} Ohm, ", this.R1) : String.Empty;
                s += (this.R2 != 0f) ? String.Format("R2: {0:f7} Ohm, ", this.R2) : String.Empty;
                s += (this.R3 != 0f) ? String.Format("R3: {0:f7} Ohm, ", this.R3) : String.Empty;

                // Exactly -100 marks an unconnected sensor and prints "n/c". Temperatures are
                // always listed, with two decimals. Example: 21.456 gives "T1: 21.46 °C, ".
                s += (this.Temp1 != -100f) ? String.Format("T1: {0:0.00} °C, ", this.Temp1) : "T1: n/c, ";
                s += (this.Temp2 != -100f) ? String.Format("T2: {0:0.00} °C, ", this.Temp2) : "T2: n/c, ";
                // T3 is the last part, so it carries no trailing separator.
                s += (this.Temp3 != -100f) ? String.Format("T3: {0:0.00} °C", this.Temp3) : "T3: n/c";

                return s;
            }
            else
            {
                return "Status: unknown";
            }

        }

        #endregion
    }
}
