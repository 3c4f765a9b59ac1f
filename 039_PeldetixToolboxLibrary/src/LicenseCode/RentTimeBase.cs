/*
 * Turns a license key string and a serial number into a decoded code and hands it to a subclass to
 * interpret. CheckLicense reads the decimal digits of the key, decodes them with Encoding using
 * the serial, and passes the result to the abstract CheckLicenseCode. UnPackData gives subclasses
 * the split into a 17-bit low part and the remaining high bits.
 */
namespace Peldetix.Toolbox.Library.LicenseCode
{
    using System;

    public abstract class RentTimeBase
    {
        private readonly DateTime BASE_DATE = new DateTime(0x7ae, 10, 0x13);
        protected const ulong SIGNATURE = 98765L;
        private const ushort SIG_FULL_LIC = 65532;
        private const ushort MARKE = 23155;
        private const string REGISTRY_RTC_KEY = @"SOFTWARE\Examplesoft\";
        private const string REGISTRY_RTC_VALUE_ACTRENTDAY = "RTCActRentDay";
        private const string REGISTRY_RTC_VALUE_LASTRENTDAYS = "RTCLastRentDays";
        private const string REGISTRY_RTC_VALUE_LASTSWITCHON = "RTCLastSwitchOn";
        private const string REGISTRY_RTC_VALUE_USEDBITS = "RTCUsedBits";
        private const string REGISTRY_RTC_VALUE_SIGNATUR = "RTCSignatur";
        private const string REGISTRY_RTC_VALUE_Nur1x = "RTCNur1x";

        protected abstract CheckLicenseResult CheckLicenseCode(ulong Din, out short nCode, out short nDaysExtended, out ushort nOption);
        public abstract string GetOptionString(int nOption);

        /// <summary>
        /// For example, Din = (5 &lt;&lt; 17) | 98765 yields a17 = 98765 and b11 = 5. b11 is not
        /// masked, so all bits above bit 16 end up in it.
        /// </summary>
        protected void UnPackData(ulong Din, out ulong a17, out ulong b11)
        {
            a17 = Din & 0x1ffffUL;
            b11 = Din >> 0x11;
        }

        private ulong PackData(ulong a17, ulong b11)
        {
            return (((a17 & 0x1ffffUL) | ((b11 & 0x7ffUL) << 0x11)));
        }

        /// <summary>
        /// LicenseCode returns the raw number read from the key before decoding, and Command and
        /// the other outputs come from the subclass.
        /// </summary>
        public CheckLicenseResult CheckLicense(string strLicenseKey, string strSN, out short Command, out short nDaysExtended, out ushort Option, out long LicenseCode)
        {
            Encoding encoding = new Encoding();
            long num2 = Encoding.NumberFromString(strLicenseKey);
            LicenseCode = num2;
            long num = encoding.Entschl_28Bit_Key(num2, strSN);
            return this.CheckLicenseCode((ulong)num, out Command, out nDaysExtended, out Option);
        }
    }
}
