
/*
 * Exposes the rent-time checks of RentTimeBase through one shared instance, which GetInstance
 * creates on the first call and returns afterwards. CheckLicense reads a number from the key
 * string, passes it through Entschl_28Bit_Key keyed by the serial and lets the base class evaluate
 * it. The other methods cast RentTimeOption to ushort for the base overloads, and every option
 * counts as available.
 */
namespace Peldetix.DataAdapter.License
{
    public sealed class RentTime : RentTimeBase
    {
        // name of value entry
        private const string REGISTRY_RTC_VALUE_LASTSWITCHON = "RTCLastSwitchOn";
        private const string REGISTRY_RTC_VALUE_LASTRENTDAYS = "RTCLastRentDays";
        private const string REGISTRY_RTC_VALUE_SIGNATUR = "RTCSignatur";
        private const string REGISTRY_RTC_VALUE_USEDBITS = "RTCUsedBits";
        private const string REGISTRY_RTC_VALUE_ACTRENTDAY = "RTCActRentDay";

        private const string REGISTRY_RTC_KEY = @"\";  

        static RentTime _this;

        /// <summary>
        /// Being private, the constructor leaves GetInstance as the only way to obtain an object.
        /// </summary>
        RentTime() { }

        public static RentTime GetInstance()
        {
            if (_this == null)
                _this = new RentTime();
            return _this;
        }
        /// <summary>
        /// LicenseCode returns the number read from the key string before the serial-keyed step,
        /// not the value that is checked; cmd and opt are cast straight to the enums.
        /// </summary>
        public CheckLicenseResult CheckLicense(string Serial, string strLicenseKey, out RentTimeCommand Command, out short nDaysExtended, out RentTimeOption Option, out long LicenseCode)
        {
            Encoding Encoding = new Encoding();
            string Key       = Serial;
            long   Now       = Encoding.NumberFromString(strLicenseKey);

            LicenseCode = Now;
        
            long RentTimeCode = Encoding.Entschl_28Bit_Key(Now, Key);
            short cmd;
            ushort opt;
            CheckLicenseResult LicRes = CheckLicenseCode(   (ulong)RentTimeCode, out cmd, out nDaysExtended, out opt);
            Command = (RentTimeCommand)cmd;
            Option = (RentTimeOption)opt;
            return LicRes;
        }

        public long GetRemainingRentTime(RentTimeOption Option)
        {
            return GetRemainingRentTime((ushort)Option);
        }

        public bool IsFullLicense(RentTimeOption Option)
        {
            return IsFullLicense((ushort)Option);
        }

        public bool IsValidLicense(RentTimeOption Option)
        {
            return IsValidLicense((ushort)Option);
        }

        protected override bool IsOptionAvailable(ushort nOption)
        {
            return true;
        }

        protected override void Save()
        {
          
        }

        protected override void Load()
        {
        }
    }
}
