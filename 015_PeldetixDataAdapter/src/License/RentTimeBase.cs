/*
 * Keeps a per-option rental day count and checks entered license codes. RentTimeData holds a
 * running day counter (ActRentDay), eight per-option end days, the day of the last switch-on, 1024
 * used-code bits and a marker. The constructor loads this state through the abstract Load and
 * reinitialises it if the marker does not match. UpdateRentTime advances the counter by calendar
 * days elapsed. CheckLicenseCode decodes a code and may set or extend an option's end day.
 * Remaining time is the end day minus the counter.
 */
using System;
using System.Collections;

namespace Peldetix.DataAdapter.License
{
    /// <summary>
    /// Subclasses provide persistence (Load/Save) and decide which options exist
    /// (IsOptionAvailable).
    /// </summary>
    public abstract class RentTimeBase
    {
        // Variablen
        private const ushort MARKE = 23155;
        private const ushort SIG_FULL_LIC = 0xFFFC;
        private const ulong SIGNATURE = 98765UL;
        protected RentTimeBase.RentTimeData _RentTimeData = new RentTimeBase.RentTimeData();
        private readonly DateTime BASE_DATE = new DateTime(1966, 10, 19);

        public RentTimeBase()
        {
            LoadData();
        }

        private ushort ToDay
        {
            // Days since BASE_DATE are cast to ushort, so the value wraps above 65535.
            get { return (ushort) (DateTime.Today - BASE_DATE).Days; }
        }

        public void UpdateRealTimeClock()
        {
            _RentTimeData.LastSwitchOn = ToDay; // Real Time Clock initialisieren
            SaveData();
        }

        public void UpdateRentTime()
        {
            // Elapsed days are clamped to -1..180. A clock set back decrements the counter by one;
            // 3 days forward adds 3, while 400 days adds only 180.
            int dtToday = ToDay - _RentTimeData.LastSwitchOn;
            dtToday = Math.Max(dtToday, -1);
            dtToday = Math.Min(dtToday, 180);
            if (dtToday < 0)
            {
                _RentTimeData.ActRentDay -= 1;
            }
            else
            {
                if (dtToday < 180)
                    _RentTimeData.ActRentDay += (ushort) dtToday;
                else
                    _RentTimeData.ActRentDay += 180;
            }

            _RentTimeData.LastSwitchOn = ToDay;
            // Saves only after at least 14 elapsed days; smaller steps stay in memory until
            // another save.
            if (dtToday >= 14) SaveData();
        }

        protected abstract bool IsOptionAvailable(ushort nOption);

        /// <summary>
        /// UnPackData splits the input: the low 17 bits must equal 98765, and the bits above form
        /// the reply, of which the low 16 are used. In the reply, bits 0–3 are the check code, bits
        /// 4–6 the mode and bits 7–10 the option.
        /// </summary>
        protected CheckLicenseResult CheckLicenseCode(ulong Din, out short nCode, out short nDaysExtended, out ushort nOption)
        {
            nCode = -1;
            nDaysExtended = -1;
            nOption = 0;
            
            CheckLicenseResult cl;

            ulong ll, lReply;
            UnPackData(Din, out ll, out lReply);
            ushort wReply = (ushort) lReply;
            if (ll == 98765UL)
            {
                nOption = (ushort) ((wReply >> 7) & 0x0F); // Unlicensed-Option
                ushort nMode = (ushort) ((wReply >> 4) & 0x07);
                ushort nCheckCode = (ushort) (wReply & 0x000F);
                // Rejecting values of 512 and above leaves only options 0 to 3 for the later
                // branches.
                if (wReply >= 512)
                    cl = CheckLicenseResult.InvalidCode;
                else if (wReply == 0)
                {
                    // if wReply = 0 then initialisieren
                    InitRentTimeArray();
                    nCode = 0;
                    cl = CheckLicenseResult.Ok;
                }
                else if (wReply >= 1 && wReply <= 14)
                {
                    nCode = (short) wReply;
                    cl = CheckLicenseResult.Ok;
                }
                else if (wReply == 128 || wReply == 129)
                {
                    // Stecker fuer MPD / CT
                    nCode = (short) wReply;
                    cl = CheckLicenseResult.Ok;
                }
                else
                {
                    // A full license needs mode 0 and check code 15; for option 1 this is wReply
                    // 143 (128+15).
                    if (nMode == 0 && nCheckCode == 15) // 15
                    {
                        // Vollversion
                        SetFullLicense(nOption);
                        nCode = 15;
                        SaveData();
                        return CheckLicenseResult.FullLicense;
                    }
                    else if ((nMode >= 1) && (nMode < 7))
                    {
                        // Example: option 2, mode 1, check 0 gives wReply 272 (256+16), which
                        // reaches this branch with dt 365. Modes 2–3 give 91, 4–5 give 31, and 6
                        // gives 10.
                        if (!IsOptionAvailable(nOption)) return CheckLicenseResult.OptionNotAvailable;
                        short dt;
                        if (nMode < 2) dt = 365;
                        else if (nMode < 4) dt = 91;
                        else if (nMode < 6) dt = 31;
                        else dt = 10;

                        // The whole reply value serves as the bit index, so each distinct code
                        // extends only once; 1024 bits cover every reply below 512.
                        if (!CheckBit(wReply))
                        {
                            // extend RentTime
                            ExtendRenttime(nOption, dt);
                            WriteBit(wReply);
                            SaveData();
                            nDaysExtended = dt;
                            cl = CheckLicenseResult.LicenseExtended;
                        }
                        else
                        {
                            // Key already used
                            cl = CheckLicenseResult.KeyAlreadyUsed;
                        }
                    }
                    else
                    {
                        // Option 2 with mode 0 and a check code other than 15 reports FullLicense
                        // with nCode 256, without changing the stored data.
                        if ((nOption == 2) && (nMode == 0))
                        {
                            
                            nCode = 256;
                            return CheckLicenseResult.FullLicense;
                            
                        }
                        cl = CheckLicenseResult.InvalidCode;
                    }
                }
            }
            else
            {
                cl = CheckLicenseResult.InvalidSignature;
            }
            return cl;
        }

        protected long GetRemainingRentTime(ushort Opt)
        {
            // An out-of-range option gives 0, and a full license gives long.MaxValue. Otherwise
            // the end day minus the counter is returned, never below 0.
            if (Opt >= _RentTimeData.LastRentDays.Length) return 0;
            if (IsFullLicense(Opt)) return long.MaxValue;
            return (_RentTimeData.LastRentDays[Opt] > _RentTimeData.ActRentDay) ? _RentTimeData.LastRentDays[Opt] - _RentTimeData.ActRentDay : 0;
        }

        protected bool IsFullLicense(ushort Opt)
        {
            return _RentTimeData.LastRentDays[Opt] == 0xFFFC;
        }

        protected bool IsValidLicense(ushort Opt)
        {
            return IsFullLicense(Opt) || GetRemainingRentTime(Opt) > 0;
        }

        private bool CheckBit(int Adr)
        {
            BitArray ba = new BitArray(_RentTimeData.UsedBits);
            if (Adr >= ba.Count) return false;
            return ba[Adr];
        }

        private void ExtendRenttime(ushort Opt, short dt)
        {
            if (Opt >= _RentTimeData.LastRentDays.Length) return;
            if (IsFullLicense(Opt)) return;

            // A running rental is extended from its end day; a lapsed one restarts from the
            // counter. For example, end 100, counter 120 and dt 31 give 151.
            if (dt >= 0)
            {
                if (_RentTimeData.LastRentDays[Opt] >= _RentTimeData.ActRentDay)
                    _RentTimeData.LastRentDays[Opt] += (ushort) dt;
                else
                    _RentTimeData.LastRentDays[Opt] = (ushort) (_RentTimeData.ActRentDay + dt);
            }
            else
                _RentTimeData.LastRentDays[Opt] = (ushort)(_RentTimeData.ActRentDay - dt); // Pseudo-Code holen (TestCode)

            // A result landing exactly on 0xFFFC is bumped by one so it is not read as a full
            // license.
            if (IsFullLicense(Opt)) _RentTimeData.LastRentDays[Opt]++; // prevent 0xFFFC + x
        }

        private void InitRentTimeArray()
        {
            _RentTimeData.LastSwitchOn = ToDay;
            for (int i = 0; i < _RentTimeData.LastRentDays.Length; i++)
            {
                _RentTimeData.LastRentDays[i] = 0;
            }

            // 1024 bits exactly fill the 128-byte UsedBits array, clearing all used-code marks.
            BitArray ba = new BitArray(1024, false); // alle Used-Bits loeschen
            ba.CopyTo(_RentTimeData.UsedBits, 0);

            _RentTimeData.Signatur = MARKE;

            SaveData();
        }

        private void LoadData()
        {
            // Load is abstract and is reached from the base constructor, so it runs before the
            // subclass constructor body.
            Load();

            if (_RentTimeData.Signatur != MARKE)
            {
                InitRentTimeArray();
                SaveData();
            }
        }

        private ulong PackData(ulong b17, ulong a11)
        {
            // This is the inverse of UnPackData: b17 fills the low 17 bits, and 11 bits of a11 sit
            // above them.
            return (b17 & 0x0001FFFF) | ((a11 & 0x7FF) << 17);
        }

        private void SaveData()
        {
            Save();
        }

        private void SetFullLicense(ushort Opt)
        {
            _RentTimeData.LastRentDays[Opt] = 0xFFFC;
        }

        private void UnPackData(ulong Din, out ulong b17, out ulong a11)
        {
            b17 = (Din & 0x0001FFFF);
            a11 = (Din >> 17);
        }

        private void UseDays(ushort x)
        {
            // The counter is clamped at 0 rather than wrapping, then saved.
            if (_RentTimeData.ActRentDay > x)
                _RentTimeData.ActRentDay -= x;
            else
                _RentTimeData.ActRentDay = 0;
            SaveData();
        }

        private void WriteBit(int Adr)
        {
            WriteBit(Adr, true);
        }

        private void WriteBit(int Adr, bool flag)
        {
            BitArray ba = new BitArray(_RentTimeData.UsedBits);
            // Addresses beyond the bit array are ignored.
            if (Adr >= ba.Length) return;
            ba.Set(Adr, flag);
            ba.CopyTo(_RentTimeData.UsedBits, 0);
        }

        protected abstract void Load();
        protected abstract void Save();

        /// <summary>
        /// Per the offset comments, the fields follow a fixed byte layout: counter, eight end days,
        /// switch-on day, 128 bytes of bits, then the marker.
        /// </summary>
        protected class RentTimeData
        {
            private ushort _nActRentDay = 0; // offset 0
            private ushort[] _nLastRentDays = new ushort[8]; // offset 2
            private ushort _nLastSwitchOn = 0; // offset 18
            private byte[] _byUsedBits = new byte[128]; // offset 20
            private ushort _nSignatur = 0; // offset 148

            public ushort ActRentDay
            {
                get { return _nActRentDay; }
                set { _nActRentDay = value; }
            }

            public ushort[] LastRentDays
            {
                get { return _nLastRentDays; }
                set { _nLastRentDays = value; }
            }

            public ushort LastSwitchOn
            {
                get { return _nLastSwitchOn; }
                set { _nLastSwitchOn = value; }
            }

            public byte[] UsedBits
            {
                get { return _byUsedBits; }
                set { _byUsedBits = value; }
            }

            public ushort Signatur
            {
                get { return _nSignatur; }
                set { _nSignatur = value; }
            }
        }
    }
}
