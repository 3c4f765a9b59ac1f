/*
 * Firmware-specific side of a rental-time licensing scheme, built on RentTimeBase. One lazily
 * created instance loads its stored state on first access and supplies the device serial number to
 * the base class. CheckLicenseCode unpacks an entered code into a serial number and a 16-bit
 * option word. Bit fields of that word decide what the code does: reset the rental table, return a
 * message code, grant a permanent license, or extend one option's rental time. HostGetLicenseInfo
 * reports each option's state as one comma-separated string.
 */
using System.Text;
using Peldetix.Library.CE.LicenseManager;

namespace Peldetix.Firmware.CT1.LicenseManager
{
    /// <summary>
    /// Die generischen Funktionen liegen in der 
    /// 
    /// Peldetix.Library.CE.LicenseManager.RentTimeBase
    /// 
    /// die firmwarespezifischen sind hier.
    /// 
    /// </summary>
    public class RentTime : RentTimeBase
    {
        /// <summary>
        /// The integer values are the option indices handed to the base class as ushort, and they
        /// are also the values decoded from bits 7 to 10 of a code.
        /// </summary>
        public enum RentTimeOption {
            Firmware=0,
            TBase_Remote=1
        }
        

        public enum RentTimeCommand{
            None = -1,
            FullLicense = 0,
            Reset = 1,
            ActiveSyncOn = 8,
            ActiveSyncOff = 9
        }

        #region Singleton
        static RentTime _this;
        private RentTime()
        {
        }
        /// <summary>
        /// The instance is created on the first read and loaded right then, so Load runs once per
        /// process; later reads return the same object.
        /// </summary>
        public static RentTime GetInstance
        {
            get
            {
                if (_this == null)
                {
                    _this = new RentTime();
                    _this.Load();
                }
                return _this;
            }
        }
        #endregion
        #region abstract
        protected override string SerialNumber
        {
            get { return Config.GetInstance.SerialNumber; }
        }
        #endregion
        #region Variable Functions
        /// <summary>
        /// Unknown indices give "?" rather than throwing.
        /// </summary>
        public override string GetOptionString(int nOption)
        {
            switch((RentTimeOption)nOption) {
                case RentTimeOption.Firmware: 
                    return "Firmware";
                case RentTimeOption.TBase_Remote:
                    return "T-Base Remote";
                default:
                    return "?";
            }
        }
        /// <summary>
        /// Only indices 0 and 1 pass; the extension path in CheckLicenseCode rejects other options
        /// with eNokOption.
        /// </summary>
        public override bool IsOptionAvailable(int nOption)
        {
            switch ((RentTimeOption)nOption)
            {
                case RentTimeOption.Firmware :
                    case RentTimeOption.TBase_Remote :
                    return true;
                default :
                    return false;
            }
        }
        /// <summary>
        /// Called at the beginning, set the licenses, which are opend initially
        /// i.e. 90 days freeaccess for the firmware option
        /// </summary>
        public override void InitRentTime()
        {
            // Grants option 0 (Firmware) 90 days of rental time.
            ExtendRenttime((ushort)0, (short)90);
        }
        #endregion
        /// <summary>
        /// Opencode auswerten, wieviel Rentttime ergibt sich, wir zu Rentttime
        /// hinzu-addiert oder Renttime ganz zurückgesetzt.
        /// nCode: Meldungsrückgabe für User;
        /// 
        /// </summary>
        protected override CheckLicenseResult CheckLicenseCode(ulong Din, out short nCode, out short nDaysExtended, out ushort nOption)
        {
            // -1 in nCode and nDaysExtended marks "not set" for every result that does not fill
            // them in.
            nCode = -1;
            nDaysExtended = -1;
            nOption = 0;

            ulong ulSerialNumber;
            ulong ulOpt;

            //Zuerst checken welche Optionfreigabe
            UnPackData(Din, out ulSerialNumber, out ulOpt);

            ushort uOpt = (ushort)ulOpt;
            // Only codes whose packed serial equals this fixed value are decoded; every other code
            // returns eNokSerieNo.
            if (ulSerialNumber == 98765ul)
            {
                // Layout of uOpt: bits 7 to 10 are the option, bits 4 to 6 the time class, and
                // bits 0 to 3 the unique part. For example 0x0090 gives option 1, time 1 and
                // unique 0.
                nOption = (ushort)((uOpt >> 7) & 0xF);

                RentTimeOption Opt = (RentTimeOption)nOption;
                ushort uTime = (ushort)((uOpt >> 4) & 0x7);
                ushort uUnique = (ushort)(uOpt & 0xF);
                short RenttShort = 0;
                System.Diagnostics.Debug.WriteLine(Opt.ToString());
                switch (Opt)
                {
                    case RentTimeOption.TBase_Remote:
                        // Both options share one decoding path; only nOption differs.
                        goto case RentTimeOption.Firmware;

                    case RentTimeOption.Firmware:
                        //Sonderfunktionen
                        if (uOpt >= 0x0200)
                        {
                            // Any word of 0x200 or more has option 4 or higher, so only options 0
                            // to 3 get past this check.
                            return CheckLicenseResult.eNokCode;
                        }
                        // Word 1 resets the whole rental array and reports code 1.
                        if (uOpt == 1)
                        {
                            InitRentTimeArray();
                            nCode = (short)1;
                            return CheckLicenseResult.eUnlocked;
                        }
                        // Words 2 to 14 only return their own value as a message code, with no
                        // state change.
                        if (uOpt >= 2 && uOpt <= 14)
                        {
                            nCode = (short)uOpt;
                            return CheckLicenseResult.eUnlocked;
                        }
                        // A zero time field and a zero unique field mean permanent. For example
                        // 0x0000 unlocks Firmware fully and 0x0080 unlocks T-Base Remote fully.
                        if (uTime == 0 && uUnique == 0)
                        {
                            SetFullLicense((ushort)nOption);
                            nCode = (short)15;
                            SaveData();
                            return CheckLicenseResult.ePermanent;
                        }
                        if (uTime >= 1 && uTime <= 7)
                        {
                            if (!IsOptionAvailable((int)nOption))
                            {
                                return CheckLicenseResult.eNokOption;
                            }
                            // Days per time field: 1 gives 365, 2 to 3 give 91, 4 to 5 give 31 and
                            // 6 to 7 give 10. For example 0x0090 extends T-Base Remote by 365
                            // days.
                            if (uTime < 2) RenttShort = (short)365; //1 Jahr
                            else if(uTime < 4) RenttShort = (short)91;
                            else if(uTime < 6) RenttShort = (short)31;
                            else RenttShort = (short)10;

                            // The extension is applied only when CheckBit(uOpt) is false, and the
                            // word is then passed to WriteBit and saved. If CheckBit is true, the
                            // result is eNokUsed and nothing changes.
                            if (!CheckBit(uOpt))
                            {
                                ExtendRenttime(nOption, RenttShort);
                                WriteBit(uOpt);
                                SaveData();
                                nDaysExtended = RenttShort;
                                return CheckLicenseResult.eExtended;
                            }
                            return CheckLicenseResult.eNokUsed;
                        }
                        // Reached when the time field is 0 but the unique field is not. For
                        // example, word 15 gives eNokCode.
                        return CheckLicenseResult.eNokCode;

                    default :
                        return CheckLicenseResult.eNokOption;
                }
            }
            return CheckLicenseResult.eNokSerieNo;
		}
		#region Access
        public bool IsValidLicense(RentTimeOption Opt)
        {
            return base.IsValidLicense((ushort)(int)Opt);
        }
        /// <summary>
        /// Appends the description followed by "Full" or the remaining value from
        /// GetRemainingRentTime. Values of 999 and above are written as "1000".
        /// </summary>
        private void AppendLic(StringBuilder sb, string Desc, RentTimeOption rto){
            sb.Append(Desc);
            if (base.IsFullLicense((ushort)(int)rto))
            {
                sb.Append("Full");
            }
            else
            {
                long sec = base.GetRemainingRentTime((ushort)(int)rto);
                if (sec < 999) sb.Append(sec.ToString());
                else sb.Append("1000");
            }
        }
        /// <summary>
        /// Format: Optionsname Zeitinformation als "Full", "30", "120" im CSV-Format
        /// </summary>
        public string HostGetLicenseInfo()
        {
            // Output looks like "0:Firmware:Full,1:Remote Toolbox:30"; the leading comma of the
            // second entry is the separator.
            StringBuilder sb = new StringBuilder();
            AppendLic(sb, "0:Firmware:", RentTimeOption.Firmware);
            AppendLic(sb, ",1:Remote Toolbox:", RentTimeOption.TBase_Remote);
            return sb.ToString();

        }

		#endregion
    }
}
