/*
 * Keeps a rental licence for eight option slots. A day counter moves forward with the calendar.
 * Each option has an end day on that counter, and licence codes either move end days forward or
 * mark an option as fully licensed. CheckLicense turns a code string into a number and decrypts it
 * with the serial number. CheckLicenseCode then splits the result into a fixed 17-bit check value
 * and a type field, which selects a reset, a plain status code, a full licence or an extension of
 * 10 to 365 days. All state lives in one RentTimeData object, loaded from the registry at
 * construction, rebuilt when its marker is wrong and written back through SaveData. Derived
 * classes supply the serial number, option names and which options may be extended.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Imaging;

using System.Windows.Forms;
using Microsoft.Win32;




namespace Peldetix.Library.CE.LicenseManager
{
    /// <summary>
    /// There are seven distinct results, and every other name is an alias with the same numeric
    /// value. Comparing against any alias matches, and ToString on a result may give any one of the
    /// names that share its value.
    /// </summary>
    public enum CheckLicenseResult
    {
        InvalidSignature,
        InvalidCode,
        KeyAlreadyUsed,
        Ok,

        FullLicense,
        LicenseExtended,
        OptionNotAvailable,

        // Namen der Firmwares für dieselben Ergebnisse
        eUnlocked = Ok,
        Success = Ok,
        Successfully = Ok,
        ciValidRunexCode = Ok,
        ePermanent = FullLicense,
        SuccessFullLicense = FullLicense,
        ValidationSuccessful = FullLicense,
        ciFullLicense = FullLicense,
        eExtended = LicenseExtended,
        SuccessExtended = LicenseExtended,
        Extended = LicenseExtended,
        ciRenttimeExtended = LicenseExtended,
        eNokOption = OptionNotAvailable,
        OptionNotPurchased = OptionNotAvailable,
        UnsupportableDevice = OptionNotAvailable,
        ciInvalidOption = OptionNotAvailable,
        eNokUsed = KeyAlreadyUsed,
        RenttimeAlreadyExtended = KeyAlreadyUsed,
        AlreadyExtended = KeyAlreadyUsed,
        ciLicenseOutdated = KeyAlreadyUsed,
        eNokCode = InvalidCode,
        WrongValue = InvalidCode,
        ValidationFailed = InvalidCode,
        ciInvalidFormat = InvalidCode,
        eNokSerieNo = InvalidSignature,
        WrongBoardID = InvalidSignature,
        WrongSerialNumber = InvalidSignature,
        ciInvalidChecksum = InvalidSignature,
    }

    public abstract class RentTimeBase
    {
        #region Internal Classes
        /// <summary>
        /// Holds the whole persisted rent state: a running day counter, one end day per option in
        /// eight slots, the day of the last switch-on, a 128-byte table of 1024 used-code bits, and
        /// a marker showing whether the data has been set up.
        /// </summary>
        protected class RentTimeData
        {
            private ushort _nActRentDay;
            /// <summary>
            /// Indexed by option number. A slot equal to SIG_FULL_LIC means the option is fully
            /// licensed; any other value is the counter day on which its rent ends.
            /// </summary>
            private ushort[] _nLastRentDays;
            private ushort _nLastSwitchOn;
            private byte[] _byUsedBits;
            private ushort _nSignatur;


            public RentTimeData()
            {
                _nActRentDay = 0;
                _nLastRentDays = new ushort[8];
                _nLastSwitchOn = 0;
                _byUsedBits = new byte[128];
                _nSignatur = 0;
            }
            /// <summary>
            /// Actual renttime in days i.e. :
            /// LastRentDays = 1234
            /// ActRentDays  = 1200
            /// then rentTime is 34
            /// </summary>
            public ushort ActRentDay
            {
                get
                {
                    return _nActRentDay;
                }
                set
                {
                    _nActRentDay = value;
                }
            }

            /// <summary>
            /// LastRentTime in days (i.e. 3 rates)
            /// </summary>
            public ushort[] LastRentDays
            {
                get
                {
                    return _nLastRentDays;
                }
                set
                {
                    _nLastRentDays = value;
                }
            }

            /// <summary>
            /// Day of the last switch-on.
            /// </summary>
            public ushort LastSwitchOn
            {
                get
                {
                    return _nLastSwitchOn;
                }
                set
                {
                    _nLastSwitchOn = value;
                }
            }

            /// <summary>
            /// Used license codes bits (cannot use twice the same code)
            /// </summary>
            public byte[] UsedBits
            {
                get
                {
                    return _byUsedBits;
                }
                set
                {
                    _byUsedBits = value;
                }
            }

            public ushort Signatur
            {
                get
                {
                    return _nSignatur;
                }
                set
                {
                    _nSignatur = value;
                }
            }
        }
        #endregion

        #region Constants, Variables

        /// <summary>
        /// The low 17 bits of a decrypted code must equal this value; it fits, because 17 bits
        /// reach 131071.
        /// </summary>
        private const ulong SIGNATURE = 98765;
        /// <summary>
        /// End-day value reserved as the full-licence mark. ExtendRenttime steps past it, so a
        /// rented end day never equals it.
        /// </summary>
        private const ushort SIG_FULL_LIC = 0xFFFC;

        /// <summary>
        /// Day zero for ToDay. Every stored day number counts from it, so changing it shifts all
        /// saved values.
        /// </summary>
        private readonly DateTime BASE_DATE = new DateTime(1966, 10, 19);
        /// <summary>
        /// Stored in Signatur once the data has been initialized. LoadData rebuilds everything when
        /// the loaded value differs.
        /// </summary>
        private const ushort MARKE = 0x5A73;

        protected RentTimeData _RentTimeData = new RentTimeData();
        #endregion

        #region Constructor
        /// <summary>
        /// Load, Save and InitRentTime are virtual and run from here, so overrides execute before
        /// the derived constructor body and must not rely on fields that body sets.
        /// </summary>
        public RentTimeBase()
        {
            this.LoadData();
        }
        #endregion



        #region Internal Procedures

        /// <summary>
        /// Update Renttime in PC/MC
        /// </summary>
        public void UpdateRealTimeClock()
        {
            // Moves the switch-on day to today without adding the elapsed days to ActRentDay, so
            // time since the last switch-on is not counted.
            this._RentTimeData.LastSwitchOn = (this.ToDay);
            SaveData();
        }

        /// <summary>
        /// Update RentTime Clock in PC.
        /// </summary>
        public void UpdateRentTime()
        {
            // Days since the last switch-on are clamped to -1..180. A clock set back lowers the
            // counter by one day, and a gap of 180 days or more adds exactly 180. Example: last
            // switch-on 1000 with today 1010 adds 10; today 1400 adds 180.
            int dtDay = this.ToDay - _RentTimeData.LastSwitchOn;
            dtDay = Math.Max(dtDay, -1);
            dtDay = Math.Min(dtDay, 180);

            if (dtDay < 0)
            {
                _RentTimeData.ActRentDay -= 1;
            }
            else if (dtDay < 180)
            {
                _RentTimeData.ActRentDay += (ushort)dtDay;
            }
            else
            {
                // More than 179 days
                _RentTimeData.ActRentDay += 180;
            }
            // The switch-on day is stored even when the clock went back, so the next call measures
            // from the new, earlier day.
            _RentTimeData.LastSwitchOn = this.ToDay;

            // Only gaps of 14 days or more are saved here. Shorter advances stay in memory until
            // some other SaveData call, so a restart before then reloads the older values.
            if (dtDay >= 14)
                SaveData();
        }

        /// <summary>
        /// Days left are the end day minus the counter. Unknown options and expired rent give 0,
        /// and a full licence gives long.MaxValue. Example: end day 1234 with counter 1200 gives
        /// 34.
        /// </summary>
        protected internal long GetRemainingRentTime(ushort Opt)
        {
            if (Opt >= _RentTimeData.LastRentDays.Length)
                return 0;
            if (IsFullLicense(Opt))
                return long.MaxValue;

            if (_RentTimeData.LastRentDays[Opt] > _RentTimeData.ActRentDay)
                return _RentTimeData.LastRentDays[Opt] - _RentTimeData.ActRentDay;
            else
                return 0;

        }

        /// <summary>
        /// IsFullLicense runs first and indexes the array without a range check, so Opt must be
        /// below 8 here, even though GetRemainingRentTime on its own accepts any value.
        /// </summary>
        protected internal bool IsValidLicense(ushort Opt)
        {
            return IsFullLicense(Opt)
                || GetRemainingRentTime(Opt) > 0;
        }

        /// <summary>
        /// True when the option's slot holds the SIG_FULL_LIC mark. Opt must be below the array
        /// length of 8.
        /// </summary>
        protected internal bool IsFullLicense(ushort Opt)
        {
            return (this._RentTimeData.LastRentDays[Opt]) == SIG_FULL_LIC;
        }

        /// <summary>
        /// Prüft einen Lizenzcode: die Zeichenkette wird als Zahl gelesen, mit der Seriennummer
        /// des Geräts entschlüsselt und von CheckLicenseCode ausgewertet. KVer ist die eingegebene
        /// Zahl.
        /// </summary>
        public CheckLicenseResult CheckLicense(string strLicenseKey, out short nCode, out short nDaysExtended, out ushort nOption, out long KVer)
        {
            return CheckLicense(strLicenseKey, SerialNumber, out nCode, out nDaysExtended, out nOption, out KVer);
        }

        /// <summary>
        /// Wie CheckLicense, mit der angegebenen Seriennummer als Schlüssel.
        /// </summary>
        public CheckLicenseResult CheckLicense(string strLicenseKey, string strSerialNumber, out short nCode, out short nDaysExtended, out ushort nOption, out long KVer)
        {
            // A null key or serial number is treated as an empty string, and the decrypted value
            // is reinterpreted as unsigned before decoding.
            Encoding encoding = new Encoding();
            KVer = encoding.NumberFromString(strLicenseKey ?? string.Empty);
            long code = encoding.Entschl_28Bit_Key(KVer, strSerialNumber ?? string.Empty);
            return CheckLicenseCode((ulong)code, out nCode, out nDaysExtended, out nOption);
        }

        /// <summary>
        /// Outputs start as nCode -1, nDaysExtended -1 and option 0, and keep those values on every
        /// path that does not set them.
        /// </summary>
        protected virtual CheckLicenseResult CheckLicenseCode(ulong Din,
            out short nCode,
            out short nDaysExtended,
            out ushort nOption)
        {
            nCode = -1;
            nDaysExtended = -1;
            nOption = 0;

            CheckLicenseResult RetVal;
            ulong a17 = 0;
            ulong b11 = 0;


            // The low 17 bits are the check value and everything above becomes the type; the
            // ushort cast below keeps the type's low 16 bits.
            UnPackData(Din, out a17, out b11);

            ushort Typ = (ushort)b11;

            if (a17 == SIGNATURE)
            {
                // Type layout: bits 7-10 hold the option, bits 4-6 a period selector and bits 0-3
                // a low nibble. Types of 512 and above are rejected, so any code that is acted on
                // carries option 0 to 3. Example: type 288 gives option 2, selector 2, nibble 0.
                nOption = (ushort)((Typ >> 7) & 0xF);               // 4Bit
                ushort wQuartalsAnzahl = (ushort)((Typ >> 4) & 0x7);  // 3Bit
                ushort wUnknownKeyFlag = (ushort)((Typ & 0xF));

                if (Typ >= 512) // 9 Bit
                {
                    RetVal = CheckLicenseResult.InvalidCode;
                }
                else if (Typ == 0)
                {
                    // Type 0 makes every option expired, clears the used-code table and saves, all
                    // through InitRentTimeArray.
                    this.InitRentTimeArray();
                    nCode = 0;
                    RetVal = CheckLicenseResult.Ok;
                }
                else if (Typ >= 1 && Typ <= 14)
                {
                    // Types 1 to 14, 128 and 129 only report Ok with the type in nCode; this
                    // method changes no data for them.
                    nCode = (short)Typ;
                    RetVal = CheckLicenseResult.Ok;
                }
                else if (Typ == 128 || Typ == 129)
                {
                    nCode = (short)Typ;
                    RetVal = CheckLicenseResult.Ok;

                }
                else
                {
                    // A zero selector with low nibble 15 marks the option fully licensed, for
                    // example type 15 for option 0 or type 143 for option 1. This path does not
                    // consult or mark the used-code table, so the same code can be entered again.
                    if (wQuartalsAnzahl == 0 && wUnknownKeyFlag == 15)
                    {
                        this.SetFullLicense(nOption);
                        nCode = 15;
                        SaveData();
                        return CheckLicenseResult.FullLicense;
                    }

                    if (wQuartalsAnzahl >= 1 &&
                        wQuartalsAnzahl <= 7
                        )
                    {
                        // The extension is refused before any change when the derived class
                        // reports the option unavailable; nCode then stays -1.
                        if (!this.IsOptionAvailable(nOption))
                            return CheckLicenseResult.OptionNotAvailable;

                        short dt;
                        // Selector 1 gives 365 days, 2 and 3 give 91, 4 and 5 give 31, and 6 and 7
                        // give 10.
                        if (wQuartalsAnzahl < 2)
                            dt = 365;       //Year
                        else if (wQuartalsAnzahl < 4)
                            dt = 91;        //Quartal
                        else if (wQuartalsAnzahl < 6)
                            dt = 31;        //Month;
                        else
                            dt = 10;        //lets say its a decade

                        // The whole type is the index into the used-code table, so each distinct
                        // extension code works once until type 0 clears the table. Because types
                        // stay below 512, only the first 512 of the 1024 bits are reachable this
                        // way.
                        if (!CheckBit(Typ))    // 9 Bit
                        {
                            this.ExtendRenttime(nOption, dt);
                            WriteBit(Typ);
                            SaveData();

                            nDaysExtended = dt;
                            RetVal = CheckLicenseResult.LicenseExtended;
                        }
                        else
                        {
                            RetVal = CheckLicenseResult.KeyAlreadyUsed;
                        }
                    }
                    else
                    {
                        // Remaining types, such as a zero selector with a nibble other than 15
                        // (for example 130), are rejected.
                        RetVal = CheckLicenseResult.InvalidCode;
                    }
                }
            }
            else
            {
                // A check value other than SIGNATURE ends here without changing any data.
                RetVal = CheckLicenseResult.InvalidSignature;
            }

            return RetVal;
        }
        #endregion

        #region Abstract members of the device

        /// <summary>Seriennummer des Geräts (Schlüssel der Lizenzcodes).</summary>
        protected abstract string SerialNumber { get; }

        /// <summary>
        /// Seriennummer des Geräts, für Anzeigen (LicenseManager).
        /// </summary>
        internal string SerialNumberText
        {
            get { return SerialNumber; }
        }

        /// <summary>Anzeigename einer Option.</summary>
        public abstract string GetOptionString(int nOption);

        /// <summary>
        /// Startwerte einer neuen Mietzeit (nach InitRentTimeArray); ohne Überschreibung keine.
        /// </summary>
        public virtual void InitRentTime()
        {
        }
        #endregion

        #region Abstract members to access persistent renttime data

        // Werte der Mietzeit in der Registry (HKEY_LOCAL_MACHINE\)
        private const string REGISTRY_RTC_KEY = @"\";
        /// <summary>
        /// These value names sit under the key above. Save and Load must agree on the names and
        /// formats: integers, a comma list and Base64.
        /// </summary>
        private const string REGISTRY_RTC_VALUE_LASTSWITCHON = "RTCLastSwitchOn";
        private const string REGISTRY_RTC_VALUE_LASTRENTDAYS = "RTCLastRentDays";
        private const string REGISTRY_RTC_VALUE_SIGNATUR = "RTCSignatur";
        private const string REGISTRY_RTC_VALUE_USEDBITS = "RTCUsedBits";
        private const string REGISTRY_RTC_VALUE_ACTRENTDAY = "RTCActRentDay";

        /// <summary>
        /// Speichert die Mietzeitdaten in der Registry.
        /// </summary>
        protected virtual void Save()
        {
            // A zero handle means the key could not be opened, and then nothing is written. End
            // days are stored as a comma-separated decimal list and the used bits as Base64 text,
            // which is exactly what Load parses.
            int hKey = Registry.OpenKey(Registry.RootKey.HKEY_LOCAL_MACHINE, REGISTRY_RTC_KEY);
            if (hKey == 0)
                return;
            Registry.SetValue(hKey, REGISTRY_RTC_VALUE_LASTSWITCHON, (int)_RentTimeData.LastSwitchOn);
            Registry.SetValue(hKey, REGISTRY_RTC_VALUE_ACTRENTDAY, (int)_RentTimeData.ActRentDay);
            Registry.SetValue(hKey, REGISTRY_RTC_VALUE_SIGNATUR, (int)_RentTimeData.Signatur);
            string[] days = new string[_RentTimeData.LastRentDays.Length];
            for (int i = 0; i < days.Length; i++)
                days[i] = _RentTimeData.LastRentDays[i].ToString();
            Registry.SetValue(hKey, REGISTRY_RTC_VALUE_LASTRENTDAYS, string.Join(",", days));
            Registry.SetValue(hKey, REGISTRY_RTC_VALUE_USEDBITS, Convert.ToBase64String(_RentTimeData.UsedBits));
            Registry.CloseKey(ref hKey);
        }

        /// <summary>
        /// Liest die Mietzeitdaten aus der Registry; fehlende Werte lassen die Daten leer
        /// (ohne Signatur, so dass LoadData sie neu anlegt).
        /// </summary>
        protected virtual void Load()
        {
            // If the key cannot be opened, the data stays as it was; for a new object Signatur
            // then stays 0, which makes LoadData rebuild it.
            int hKey = Registry.OpenKey(Registry.RootKey.HKEY_LOCAL_MACHINE, REGISTRY_RTC_KEY);
            if (hKey == 0)
                return;
            try
            {
                _RentTimeData.LastSwitchOn = (ushort)Registry.QueryValueInteger(hKey, REGISTRY_RTC_VALUE_LASTSWITCHON);
                _RentTimeData.ActRentDay = (ushort)Registry.QueryValueInteger(hKey, REGISTRY_RTC_VALUE_ACTRENTDAY);
                _RentTimeData.Signatur = (ushort)Registry.QueryValueInteger(hKey, REGISTRY_RTC_VALUE_SIGNATUR);
                string days = Registry.QueryValueString(hKey, REGISTRY_RTC_VALUE_LASTRENTDAYS);
                // End days are taken only as far as both the list and the eight slots reach, and
                // slots without an entry keep their values. Example: "100,200" fills slots 0 and 1
                // only.
                if (!string.IsNullOrEmpty(days))
                {
                    string[] d = days.Split(',');
                    for (int i = 0; i < d.Length && i < _RentTimeData.LastRentDays.Length; i++)
                        _RentTimeData.LastRentDays[i] = ushort.Parse(d[i]);
                }
                string bits = Registry.QueryValueString(hKey, REGISTRY_RTC_VALUE_USEDBITS);
                if (!string.IsNullOrEmpty(bits))
                {
                    byte[] b = Convert.FromBase64String(bits);
                    // At most 128 bytes are copied, so a shorter stored table leaves the remaining
                    // bytes unchanged and a longer one is cut.
                    Array.Copy(b, _RentTimeData.UsedBits, Math.Min(b.Length, _RentTimeData.UsedBits.Length));
                }
            }
            catch (Exception)
            {
                // Any read or parse error clears Signatur, so LoadData treats the stored data as
                // invalid and the rebuild overwrites whatever was read before the error.
                _RentTimeData.Signatur = 0;
            }
            finally
            {
                Registry.CloseKey(ref hKey);
            }
        }
        #endregion Abstract members to access persistent renttime data

        #region Can be overwritten

        /// <summary>
        /// Consulted only before an extension; full-licence and reset codes do not ask it.
        /// </summary>
        public abstract bool IsOptionAvailable(int nOption);
        #endregion

        #region Private Procedures
        #region Persistance
        protected void SaveData()
        {
            this.Save();
        }

        protected void LoadData()
        {
            this.Load();

            // A missing or wrong marker starts fresh: every option expired, no used codes, and the
            // new state saved. InitRentTimeArray saves once itself, and SaveData then saves again.
            if (_RentTimeData.Signatur != MARKE)
            {
                this.InitRentTimeArray();
                SaveData();
            }
        }
        #endregion

        #region Private wrappers
        protected ushort ToDay
        {
            get
            {
                // Whole days between today and BASE_DATE, narrowed to ushort; every stored day
                // number uses this scale.
                return (ushort)((DateTime.Today.Date - BASE_DATE).Days);
            }
        }
        protected void ExtendRenttime(ushort Opt, short dt)
        {
            // Unknown options and fully licensed ones are left unchanged.
            if (Opt >= _RentTimeData.LastRentDays.Length)
                return;
            if (IsFullLicense(Opt))
                return;

            // A running rent, whose end day is not before the counter, is lengthened from its end
            // day; an expired one restarts from the counter. Example with counter 1200 and 91
            // days: end 1234 becomes 1325, and end 1100 becomes 1291. A negative dt sets the end
            // to the counter plus its magnitude.
            if (dt >= 0)
                if (_RentTimeData.LastRentDays[Opt] >= _RentTimeData.ActRentDay)
                    _RentTimeData.LastRentDays[Opt] += (ushort)dt;
                else
                    _RentTimeData.LastRentDays[Opt] = (ushort)(_RentTimeData.ActRentDay + dt);
            else
                _RentTimeData.LastRentDays[Opt] = (ushort)(_RentTimeData.ActRentDay - dt);

            // If the new end day lands exactly on SIG_FULL_LIC, it is moved one day further, so a
            // rent never reads as a full licence.
            if (IsFullLicense(Opt))
                _RentTimeData.LastRentDays[Opt]++;
        }

        /// <summary>
        /// Lowers the counter by x, not below 0, and saves. Since remaining time is end day minus
        /// counter, each running option gains up to x days. Example: counter 1200, x 30 and end
        /// 1234 turn 34 remaining days into 64.
        /// </summary>
        protected void UseDays(ushort x)
        {
            if (_RentTimeData.ActRentDay > x)
                _RentTimeData.ActRentDay -= x;
            else
                _RentTimeData.ActRentDay = 0;
            SaveData();
        }
        /// <summary>
        /// Indexes without a range check; the only caller here passes a decoded option of 0 to 3.
        /// </summary>
        protected void SetFullLicense(ushort Opt)
        {
            _RentTimeData.LastRentDays[Opt] = SIG_FULL_LIC;
        }

        /// <summary>
        /// BitArray maps bit Adr to byte Adr / 8, bit Adr % 8, counted from the least significant
        /// bit. Addresses past 1023 read as unused.
        /// </summary>
        protected bool CheckBit(int Adr)
        {
            BitArray bb = new BitArray(_RentTimeData.UsedBits);

            if (Adr >= bb.Count)
                return false;

            return bb[Adr];

        }

        protected void WriteBit(int Adr)
        {
            WriteBit(Adr, true);
        }
        /// <summary>
        /// Works on a copy of the table and writes it back with CopyTo; addresses past the table
        /// are ignored without error.
        /// </summary>
        protected void WriteBit(int Adr, bool flag)
        {
            BitArray bb = new BitArray(_RentTimeData.UsedBits);

            if (Adr >= bb.Length)
                return;

            bb.Set(Adr, flag);
            bb.CopyTo(_RentTimeData.UsedBits, 0);

        }

        /// <summary>
        /// Sets the counter, the switch-on day and every end day to today, so each option,
        /// including fully licensed ones, has 0 days left.
        /// </summary>
        protected void InitRentTimeArray()
        {
            _RentTimeData.LastSwitchOn = (ToDay);
            _RentTimeData.ActRentDay = (ToDay);
            for (int n = 0; n < _RentTimeData.LastRentDays.Length; n++)
                _RentTimeData.LastRentDays[n] = (ToDay);

            // A fresh all-false array of 1024 bits copied over the 128 bytes clears every
            // used-code mark.
            BitArray bb = new BitArray(8 * 128, false);
            bb.CopyTo(_RentTimeData.UsedBits, 0);
            _RentTimeData.Signatur = MARKE;
            // The derived hook runs after the marker is set and before the save, so any start
            // values it sets are saved too.
            InitRentTime();

            SaveData();
        }

        /// <summary>
        /// Reverses PackData for the check value. The upper part is not masked, so bits above the
        /// 11 that PackData keeps also reach b11. Example: PackData(98765, 288) unpacks to 98765
        /// and 288.
        /// </summary>
        protected void UnPackData(ulong Din, out ulong a17, out ulong b11)
        {
            a17 = Din & 0x1FFFF;
            b11 = Din >> 17;
        }
        /// <summary>
        /// Keeps 17 bits of a17 and 11 bits of b11, and places b11 starting at bit 17.
        /// </summary>
        protected ulong PackData(ulong a17, ulong b11)
        {
            return (a17 & 0x1FFFF) | ((b11 & 0x7FF) << 17);

        }
        #endregion
        #endregion
    }
}
