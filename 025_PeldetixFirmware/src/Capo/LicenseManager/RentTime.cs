/*
 * Keeps the device's per-option license rent time in a singleton on top of RentTimeBase; the
 * singleton is created and loaded on first access. License codes are split into a board ID and a
 * data block, and the board ID must match. The data block's option bits select the option: small
 * values give a reset or status codes, and larger ones grant a full license or a one-time
 * rent-time extension, which is marked and saved. HostGetLicenseInfo formats the remaining days,
 * or Full, for the three options.
 */
using System;
using System.Text;

using Peldetix.Library.CTD;
using Peldetix.Library.CE.LicenseManager;

namespace Peldetix.Firmware.Capo.LicenseManager
{
    public class RentTime : RentTimeBase
    {
        /// <summary>
        /// Option numbers, which CheckLicenseCode reads from bits 7 to 10 of a data block.
        /// </summary>
        public enum RentTimeOption
        {
            Firmware = 0,
            TBase_Remote = 1,
            CAPO_Battery = 2
        }

        public enum RentTimeCommand
        {
            None = -1,
            FullLicense = 0,
            Reset = 1,

            ActiveSyncOn = 8,
            ActiveSyncOff = 9
        }

        /// <summary>
        /// Shared instance, created on the first read of GetInstance.
        /// </summary>
        private static RentTime _this;
        private RentTime()
        {
        }

        public static RentTime GetInstance
        {
            get
            {
                if (_this == null)
                {
                    _this = new RentTime();
                    // Load runs right after construction, so callers receive the instance only
                    // after Load has run.
                    _this.Load();
                }

                return _this;
            }
        }

        protected override string SerialNumber
        {
            get { return Config.GetInstance.SerialNumber; }
        }

        #region Public Functions

        public override string GetOptionString(int nOption)
        {
            switch ((RentTimeOption)nOption)
            {
                case RentTimeOption.Firmware:
                    return "Firmware";
                case RentTimeOption.TBase_Remote:
                    return "T-Base Remote";
                case RentTimeOption.CAPO_Battery:
                    return "Battery";
                default:
                    return "?";
            }
        }

        /// <summary>
        /// Firmware and T-Base Remote always count as available, Battery only while its license is
        /// valid, and any other number never does.
        /// </summary>
        public override bool IsOptionAvailable(int nOption)
        {
            switch ((RentTimeOption)nOption)
            {
                case RentTimeOption.Firmware:
                    return true;
                case RentTimeOption.CAPO_Battery:
                    return this.IsValidLicense((RentTimeOption)nOption);
                case RentTimeOption.TBase_Remote:
                    // "T-Base Remote"-LC-Feature abgeschaltet
                    return true;
                default:
                    return false;
            }
        }

        public override void InitRentTime()
        {
            // Starts the firmware option with 90 days of rent time.
            this.ExtendRenttime((UInt16)RentTimeOption.Firmware, 90);
        }

        /// <summary>
        /// Decodes license code Din. nCode and nDaysExtended stay -1 and nOption stays 0 unless a
        /// branch sets them. The data block is cut to 16 bits. Values of 0x200 and above are
        /// rejected, 1 resets the rent time, 2 to 14 are returned as nCode, and other values carry
        /// a period code in bits 4 to 6 and a check nibble in bits 0 to 3.
        /// </summary>
        protected override CheckLicenseResult CheckLicenseCode(ulong Din, out short nCode, out short nDaysExtended, out UInt16 nOption)
        {
            CheckLicenseResult result;

            nCode = -1;
            nDaysExtended = -1;

            nOption = 0;

            UInt64 uBoardID;
            UInt64 uDataBlock;

            UnPackData(Din, out uBoardID, out uDataBlock);

            UInt16 nDataBlock = (UInt16)uDataBlock;

            // Codes with any other board ID give WrongBoardID and change no state.
            if (uBoardID == 98765ul)
            {
                // Example: data block 0x0B0 gives option (0x0B0 >> 7) & 0xF = 1, which is T-Base
                // Remote.
                nOption = (UInt16)((nDataBlock >> 7) & 0xf);

                switch ((RentTimeOption)nOption)
                {
                    case RentTimeOption.Firmware:
                    case RentTimeOption.TBase_Remote:
                    case RentTimeOption.CAPO_Battery:
                        // Because blocks of 0x200 or more are rejected, accepted blocks can only
                        // have bits 0 to 8 set. Values 1 to 14 therefore always belong to option
                        // 0.
                        if (nDataBlock >= 0x200)
                            result = CheckLicenseResult.WrongValue;
                        else if (nDataBlock == 1)
                        {
                            // Value 1 resets the rent-time array and reports code 1.
                            InitRentTimeArray();
                            nCode = 1;
                            result = CheckLicenseResult.Success;
                        }
                        else if (nDataBlock >= 2 && nDataBlock <= 14)
                        {
                            nCode = (short)nDataBlock;
                            result = CheckLicenseResult.Success;
                        }
                        else
                        {
                            UInt16 nPerpetual = (UInt16)((nDataBlock >> 4) & 0x7);
                            UInt16 nChecksum = (UInt16)(nDataBlock & 0xf);

                            // When the period and the check nibble are both zero, a full license
                            // is granted and saved at once, with nCode 15. Block 0x100, for
                            // example, gives option 2 (Battery) with both fields 0.
                            if (nPerpetual == 0 && nChecksum == 0)
                            {
                                SetFullLicense(nOption);
                                nCode = 15;
                                this.SaveData();
                                return CheckLicenseResult.SuccessFullLicense;
                            }
                            else
                            {
                                if (nPerpetual >= 1 && nPerpetual <= 7)
                                {
                                    // Battery can be extended only while its license is still
                                    // valid, while Firmware and T-Base Remote always pass this
                                    // check.
                                    if (!IsOptionAvailable((int)nOption))
                                        return CheckLicenseResult.OptionNotPurchased;
                                    else
                                    {
                                        short nAddRenttime;

                                        // Period 1 gives 365 days, 2 or 3 give 91, 4 or 5 give 31,
                                        // and 6 or 7 give 10. Block 0x0B0 has period (0x0B0 >> 4)
                                        // & 7 = 3, so it adds 91 days.
                                        if (nPerpetual < 2)
                                            nAddRenttime = 365;
                                        else if (nPerpetual < 4)
                                            nAddRenttime = 91;
                                        else if (nPerpetual < 6)
                                            nAddRenttime = 31;
                                        else
                                            nAddRenttime = 10;

                                        // If CheckBit reports that the block is not set, the rent
                                        // time is extended, WriteBit is called with the same block
                                        // and the data is saved. Otherwise RenttimeAlreadyExtended
                                        // is returned and nothing changes.
                                        if (!CheckBit(nDataBlock))
                                        {
                                            this.ExtendRenttime(nOption, nAddRenttime);
                                            this.WriteBit(nDataBlock);
                                            SaveData();
                                            nDaysExtended = nAddRenttime;
                                            result = CheckLicenseResult.SuccessExtended;
                                        }
                                        else
                                            result = CheckLicenseResult.RenttimeAlreadyExtended;
                                    }
                                }
                                else
                                    result = CheckLicenseResult.WrongValue;
                            }
                        }
                        break;

                    default:
                        result = CheckLicenseResult.OptionNotPurchased;
                        break;
                }
            }
            else
                result = CheckLicenseResult.WrongBoardID;

            return result;
        }

        public bool IsValidLicense(RentTimeOption Opt)
        {
            return this.IsValidLicense((UInt16)Opt);
        }

        /// <summary>
        /// Appends Desc followed by "Full" or the remaining days. 999 days or more show as 1000, so
        /// 45 days left appends "45" after the label.
        /// </summary>
        private void AppendLic(StringBuilder sb, string Desc, RentTimeOption rto)
        {
            sb.Append(Desc);

            if (IsFullLicense((UInt16)rto))
                sb.Append("Full");
            else
            {
                Int64 iLeft = GetRemainingRentTime((UInt16)rto);
                if (iLeft < 999)
                    sb.Append(iLeft.ToString());
                else
                    sb.Append("1000");
            }
        }

        /// <summary>
        /// Produces a string such as 0:Firmware:Full,1:Remote Toolbox:1000,2:Battery:12, with the
        /// options in the order 0, 1, 2.
        /// </summary>
        public string HostGetLicenseInfo()
        {
            StringBuilder sb = new StringBuilder();

            AppendLic(sb, "0:Firmware:", RentTimeOption.Firmware);
            AppendLic(sb,",1:Remote Toolbox:", RentTimeOption.TBase_Remote);
            AppendLic(sb, ",2:Battery:", RentTimeOption.CAPO_Battery);
            return sb.ToString();
        }

        #endregion
    }

}
