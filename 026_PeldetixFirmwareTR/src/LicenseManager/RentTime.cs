/*
 * Keeps the rental licence state for two options, firmware and the remote toolbox, on top of
 * RentTimeBase, and checks entered licence codes against it. One shared instance is created and
 * loaded on first access through GetInstance. CheckLicenseCode splits a code into a serial number
 * and a command word and rejects codes for other devices. It then resets the periods, hands back a
 * plain command number, grants a full licence, or extends one option by a fixed number of days.
 * HostGetLicenseInfo reports the resulting state as one text line.
 */
using System;
using System.Text;
using Peldetix.Library.CE.LicenseManager;

namespace Peldetix.Firmware.TR.LicenseManager
{
    public class RentTime : RentTimeBase
    {
        public enum RentTimeCommand
        {
            None = -1,
            FullLicense = 0,        // unlimited rent time period
            Reset = 1,              // full rent time period
            ActiveSyncOn = 8,       // switch UCC-ActiveSync on
            ActiveSyncOff = 9       // switch UCC-ActiveSync off
        }

        public enum RentTimeOption
        {
            Firmware = 0,               // firmware
            TBase_Remote = 1,         // Upgrade to Remote Toolbox
        }

        #region Singleton
        private static RentTime _this;

        private RentTime()
            : base()
        {
        }

        public static RentTime GetInstance
        {
            get
            {
                if (_this == null)
                {
                    _this = new RentTime();
                    // Load runs only on first access, so every later caller gets the same loaded
                    // instance.
                    _this.Load();
                }
                return _this;
            }
        }
        #endregion

        #region abstract Member
        protected override string SerialNumber
        {
            get
            {
                return Config.GetInstance.SerialNumber;
            }
        }

        public override string GetOptionString(int nOption)
        {
            switch ((RentTimeOption)nOption)
            {
                case RentTimeOption.Firmware:
                    return "Firmware";
                case RentTimeOption.TBase_Remote:
                    return "T-Base Remote";
                default:
                    return "?";
            }
        }

        /// <summary>
        /// Valid option numbers are exactly the defined RentTimeOption values, 0 and 1.
        /// </summary>
        public override bool IsOptionAvailable(int nOption)
        {
            return Enum.IsDefined(typeof(RentTimeOption), nOption);
        }

        public override void InitRentTime()
        {
            base.ExtendRenttime(0, 90);
        }
        #endregion

        /// <summary>
        /// The command word is decoded as Mask in bits 0-3, Extend in bits 4-6 and the option in
        /// bits 7-10. nCode and nDaysExtended stay -1 unless a branch sets them.
        /// </summary>
        protected override CheckLicenseResult CheckLicenseCode(ulong Din, out short nCode, out short nDaysExtended, out ushort nOption)
        {
            nCode = -1;
            nDaysExtended = -1;
            nOption = 0;
            ulong sn, nCmd;
            base.UnPackData(Din, out sn, out nCmd);

            if (!IsOwnSerialNumber(sn))
            {
                return CheckLicenseResult.WrongSerialNumber;
            }

            ushort c = (ushort)nCmd;
            nOption = (ushort)((c >> 7) & 0x000F);

            ushort Extend;
            ushort Mask;

            // This runs before the 0x200 check. Any of bits 8-10 set gives an option above 1, so
            // such codes report UnsupportableDevice instead of ValidationFailed.
            switch ((RentTimeOption)nOption)
            {
                case RentTimeOption.Firmware:
                case RentTimeOption.TBase_Remote:
                    break;
                default:
                    return CheckLicenseResult.UnsupportableDevice;
            }

            Extend = (ushort)((c >> 4) & 0x0007);
            Mask = (ushort)(c & 0x000F);

            if (c >= 0x200)
            {
                return CheckLicenseResult.ValidationFailed;
            }
            else if (c == (ushort)RentTimeCommand.Reset)
            {
                // Command 1 reinitialises the period table, but unlike the full-licence and
                // extension branches it is not followed by SaveData here.
                InitRentTimeArray();
                nCode = 1;
                return CheckLicenseResult.Successfully;
            }
            else if ((c >= 2) && (c <= 14))
            {
                // Values 2 to 14, which include the ActiveSync commands 8 and 9, change no licence
                // state and are only handed back in nCode for the caller to act on.
                nCode = (short)c;
                return CheckLicenseResult.Successfully;
            }
            else if ((Extend == 0) && (Mask == 0))
            {
                //only valid for full license
                SetFullLicense(nOption);
                // Reached for c = 0 (firmware) or c = 0x80 (remote toolbox). A value such as 15,
                // with Extend 0 but a nonzero Mask, falls through to ValidationFailed.
                nCode = 15;
                SaveData();
                return CheckLicenseResult.ValidationSuccessful;
            }
            else if ((Extend >= 1) && (Extend <= 7))
            {
                short RtExtension;

                if (IsOptionAvailable(nOption) == false)
                {
                    return CheckLicenseResult.UnsupportableDevice;

                }

                // Extend 1 gives 365 days, 2-3 give 91, 4-5 give 31 and 6-7 give 10. Example: c =
                // 0xA5 has option 1, Extend 2 and Mask 5, so the remote toolbox gains 91 days.
                if (Extend < 2)
                {
                    RtExtension = 365;
                }
                else if (Extend < 4)
                {
                    RtExtension = 91;
                }
                else if (Extend < 6)
                {
                    RtExtension = 31;
                }
                else
                {
                    RtExtension = 10;
                }

                // The whole command word is tested with CheckBit before extending and recorded
                // with WriteBit afterwards. A code whose bit is already set returns
                // AlreadyExtended and leaves the period unchanged.
                if (CheckBit(c) == false)
                {
                    ExtendRenttime(nOption, RtExtension);
                    WriteBit(c);
                    SaveData();
                    nDaysExtended = RtExtension;
                    return CheckLicenseResult.Extended;
                }
                else
                {
                    return CheckLicenseResult.AlreadyExtended;
                }
            }
            else
            {
                return CheckLicenseResult.ValidationFailed;
            }
        }

        /// <summary>
        /// Returns a mismatch instead of throwing when the configured serial is null or does not
        /// parse as an unsigned number.
        /// </summary>
        private bool IsOwnSerialNumber(ulong sn)
        {
            try
            {
                string own = SerialNumber;
                return own != null && sn == ulong.Parse(own.Trim());
            }
            catch (Exception)
            {
                return false;
            }
        }

        #region Option-Interface
        public bool IsValidLicense(RentTimeOption Opt)
        {
            return base.IsValidLicense((ushort)Opt);
        }
        #endregion

        /// <summary>
        /// Appends Desc followed by Full or the remaining days, with counts of 999 and above
        /// written as 1000.
        /// </summary>
        private void AppendLic(System.Text.StringBuilder sb, string Desc, RentTimeOption rto)
        {
            sb.Append(Desc);
            if (base.IsFullLicense((ushort)rto))
            {
                sb.Append("Full");
            }
            else
            {
                long i;
                i = base.GetRemainingRentTime((ushort)rto);
                if (i < 999)
                {
                    sb.Append(i.ToString());
                }
                else
                {
                    sb.Append("1000");
                }
            }
        }

        /// <summary>
        /// Gives text such as "0:Firmware:Full,1:Remote Toolbox:42", firmware first, with no
        /// trailing separator.
        /// </summary>
        public string HostGetLicenseInfo()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            AppendLic(sb, "0:Firmware:", RentTimeOption.Firmware);
            AppendLic(sb, ",1:Remote Toolbox:", RentTimeOption.TBase_Remote);
            return sb.ToString();
        }
    }
}
