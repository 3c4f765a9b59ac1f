/*
 * Defines command and option codes and a RentTime checker that interprets a decoded license code.
 * CheckLicenseCode requires the low 17 bits to equal SIGNATURE and then classifies the high part.
 * A value of 0 or 1..14 is a plain command, the full-license bit pattern gives FullLicense with an
 * option, and the other patterns report a used or invalid key. The bool CheckLicense accepts only
 * a full license whose option is 1.
 */
namespace Peldetix.Toolbox.Library.LicenseCode
{
    public class RentTimeWRxx
    {
        public enum RentTimeCommand : short
        {
            None = -1,

            Reset = 0x00,

            NumOfChannels1 = 4,
            NumOfChannels2 = 5,
            NumOfChannels3 = 6,

            ActiveSyncOn = 8,
            ActiveSyncOff = 9,

            ExtendedRange2A = 0x0a,
            ExtendedRange5A = 0x0b,

            FullLicense = 0x0f,

            HRT_ExtendedEditEnable = 0x80,
            HRT_ExtendedEditDisable = 0x81
        }

        public enum RentTimeOption : ushort
        {
            Firmware = 0x00,
            Heat_Run_Test = 0x01,
            TBaseRemote = 0x02,
            TBaseSequence = 0x03,
            FCIDetect = 0x04,

            LastOption = 0x04
        }

        public class RentTime : RentTimeBase
        {
            public const RentTimeOption lastOption = RentTimeOption.FCIDetect;
            private static RentTime _this;

            private RentTime()
            { }

            /// <summary>
            /// Creates the shared instance on the first call and returns that same instance on
            /// every later call.
            /// </summary>
            public static RentTime GetInstance()
            {
                if (_this == null)
                {
                    _this = new RentTime();
                }
                return _this;
            }

            protected override CheckLicenseResult CheckLicenseCode(ulong Din, out short nCode, out short nDaysExtended, out ushort nOption)
            {
                nCode = -1;
                nDaysExtended = -1;
                nOption = 0;

                ulong a17;
                ulong b11;

                this.UnPackData(Din, out a17, out b11);
                // Only the low 16 bits of the high part are kept, and codes that pass the range
                // check below are under 640, which fits in 10 bits.
                ushort num1 = (ushort)b11;

                if (a17 == SIGNATURE)
                {
                    // num1 holds the option in bits 7..10, a 3-bit field in bits 4..6 and a 4-bit
                    // field in bits 0..3. For example, num1 = 143 gives option 1, middle field 0
                    // and low field 15, which is a full license with option 1.
                    nOption = (ushort)((num1 >> 7) & 15);
                    ushort num2 = (ushort)((num1 >> 4) & 7);
                    ushort num3 = (ushort)(num1 & 15);

                    // 640 is 5 << 7, so this check rejects any option value above 4, the value of
                    // LastOption.
                    if (num1 >= 640)
                    {
                        return CheckLicenseResult.InvalidCode;
                    }
                    else if (num1 == 0)
                    {
                        nCode = 0;
                        return CheckLicenseResult.Ok;
                    }
                    else if (num1 >= 1 && num1 <= 14)
                    {
                        nCode = (short)num1;
                        return CheckLicenseResult.Ok;
                    }
                    else
                    {
                        if (num2 == 0 && num3 == 0xf)
                        {
                            /* Full License */
                            nCode = 15;
                            return CheckLicenseResult.FullLicense;
                        }
                        else if (num2 >= 1 && num2 <= 7)
                        {
                            return CheckLicenseResult.KeyAlreadyUsed;
                        }
                        else
                        {
                            return CheckLicenseResult.InvalidCode;
                        }
                    }
                }
                else
                {
                    return CheckLicenseResult.InvalidSignature;
                }
            }

            public bool CheckLicense(string strLicenseKey, string strSN)
            {
                short Command, nDaysExtended;
                ushort nOption;
                long LicenseCode;
                if (this.CheckLicense(strLicenseKey, strSN, out Command, out nDaysExtended, out nOption, out LicenseCode) == CheckLicenseResult.FullLicense)
                {
                    // Option 1 is RentTimeOption.Heat_Run_Test, and every other result or option
                    // returns false.
                    if (nOption == 1) return true;    // HRT License
                }
                return false;
            }

            public override string GetOptionString(int nOption)
            {
                // Any int can be cast to the enum, so values outside 0..4 reach the default and
                // return "?".
                switch ((RentTimeOption)nOption)
                {
                    case RentTimeOption.Firmware: return "Firmware";
                    case RentTimeOption.Heat_Run_Test: return "HRT";
                    case RentTimeOption.TBaseRemote: return "T-Base Remote";
                    case RentTimeOption.TBaseSequence: return "T-Base Sequence";
                    case RentTimeOption.FCIDetect: return "FCI";
                    default: return "?";
                }
            }
        }
    }
}
