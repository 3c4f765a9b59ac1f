/*
 * Manages time-limited and full licenses for the device options through one shared instance built
 * on RentTimeBase. Public wrappers cast the RentTimeOption enum to ushort and pass it to the base
 * class, which holds the rent data for each option. CheckLicenseCode unpacks an entered code and
 * validates it. Depending on the code it resets, grants a full license or adds rent days, and it
 * saves the state after a change. HostGetLicenseInfo turns the current state into comma-separated
 * text.
 */
using System;
using System.Text;
using Peldetix.Library.CE.LicenseManager;

namespace Peldetix.Firmware.WR50
{
	public class RentTime : RentTimeBase
	{
		private const string REGISTRY_RTC_KEY = "\\";
		private const string REGISTRY_RTC_VALUE_ACTRENTDAY = "RTCActRentDay";
		private const string REGISTRY_RTC_VALUE_LASTRENTDAYS = "RTCLastRentDays";
		private const string REGISTRY_RTC_VALUE_LASTSWITCHON = "RTCLastSwitchOn";
		private const string REGISTRY_RTC_VALUE_USEDBITS = "RTCUsedBits";
		private const string REGISTRY_RTC_VALUE_SIGNATUR = "RTCSignatur";

		public const RentTimeOption lastOption = RentTimeOption.FCIDetect;

		private static RentTime _this;

		private RentTime()
		{
		}

		/// <summary>
		/// The private constructor forces callers through here, so every caller shares one object
		/// and the rent state held in its base class.
		/// </summary>
		public static RentTime GetInstance()
		{
			if (_this == null)
				_this = new RentTime();
			return _this;
		}

		#region Routines from RentTimeBase

		#region Public overrides

		public ushort GetRemainingRentTime(RentTimeOption Option)
		{
			return (ushort)GetRemainingRentTime((ushort)Option);
		}
		
		/// <summary>
		/// With simulation active, every option counts as licensed. Otherwise an option needs a
		/// full license or at least one remaining rent day.
		/// </summary>
		public bool IsValidLicense(RentTimeOption Option)
		{
			if (Config.GetInstance.SimulationActive)
				return true;

			return IsFullLicense(Option) || (GetRemainingRentTime(Option) > 0);
		}

		public bool IsFullLicense(RentTimeOption Option)
		{
			return IsFullLicense((ushort)Option);
		}

		/// <summary>
		/// Gives Firmware and Heat_Run_Test 90 days each; this method adds no days to the other
		/// options.
		/// </summary>
		public override void InitRentTime()
		{
			ExtendRenttime((ushort)RentTimeOption.Firmware, 90);
			ExtendRenttime((ushort)RentTimeOption.Heat_Run_Test, 90);
		}

		#endregion Public overrides

		#region Protected overrides

		/// <summary>
		/// A code is examined only if its unpacked signature equals the expected constant. The low
		/// 16 bits of the value then choose reset, pass-through, full license or extension. nCode,
		/// nDaysExtended and nOption report to the caller what was found.
		/// </summary>
		protected override CheckLicenseResult CheckLicenseCode(ulong Din, out short nCode, out short nDaysExtended, out ushort nOption)
		{
			nCode = -1;
			nDaysExtended = -1;
			nOption = 0;

			CheckLicenseResult Result;
			ulong Signatur;
			ulong Value;

			// Lizenzcode entpacken
			UnPackData(Din, out Signatur, out Value);
			ushort nShortValue = (ushort)(Value);

			if (Signatur == 98765)
			{
				// Bits 7 to 10 hold the option, bits 4 to 6 the duration class and bits 0 to 3 a
				// counter.
				nOption = (ushort)((nShortValue >> 7) & 0xF);
				ushort nRunexCounter = (ushort)((nShortValue >> 4) & 0x7);
				ushort nCounter = (ushort)(nShortValue & 0xF);

				// The largest value accepted is 0x27F, so the option field can reach at most 4.
				if (nShortValue >= 0x280)
					Result = CheckLicenseResult.ciInvalidFormat;
				else if (nShortValue == 0) // Reset
				{
					InitRentTimeArray();
					nCode = 0;
					Result = CheckLicenseResult.ciValidRunexCode;
				}
				else if (nShortValue >= 0x1 && nShortValue <= 0xE) // Force update to current date
				{
					nCode = (short)nShortValue;
					Result = CheckLicenseResult.ciValidRunexCode;
				}
				else if (nShortValue == 0x80
						|| nShortValue == 0x81) // Spezialcode	0x80/0x81
				{
					nCode = (short)nShortValue;
					Result = CheckLicenseResult.ciValidRunexCode;
				}
				else // not in above list: 0 , 1 bis E , 80 , 81
				{
					// Example: value 0x0F gives option 0, duration class 0 and counter 15, which
					// grants a full license for option 0.
					if (nRunexCounter == 0 && nCounter == 0xF)
					{
						// Fullkey packen
						SetFullLicense(nOption);
						nCode = 0xF;
						SaveData();
						return CheckLicenseResult.ciFullLicense;
					}
					else if (nRunexCounter >= 1 && nRunexCounter <= 7) // 1 bis 7
					{
						if (!IsOptionAvailable(nOption))
							return CheckLicenseResult.ciInvalidOption;
						
						short nExtendDays;
						// Example: value 0xA3 gives option 1 and duration class 2, so if option 1
						// is available it gains 91 days.
						if (nRunexCounter < 2) // 1 Jahr
							nExtendDays = 365;
						else if (nRunexCounter < 4) // 3 Monate
							nExtendDays = 91;
						else if (nRunexCounter < 6) // 1 Monat
							nExtendDays = 31;
						else // 10 Tage
							nExtendDays = 10;

						// A bit is recorded for each code value, so a code can extend the rent
						// only once; entering it again returns ciLicenseOutdated.
						if (!CheckBit(nShortValue))
						{
							ExtendRenttime(nOption, nExtendDays);
							WriteBit(nShortValue);
							SaveData();
							nDaysExtended = nExtendDays;
							Result = CheckLicenseResult.ciRenttimeExtended;
						}
						else
							Result = CheckLicenseResult.ciLicenseOutdated;
					}
					else // unknown
						Result = CheckLicenseResult.ciInvalidFormat;
				}
			}
			else
				Result = CheckLicenseResult.ciInvalidChecksum;

			return Result;
		}

		/// <summary>
		/// An option is available only if its number is a defined RentTimeOption value.
		/// </summary>
		public override bool IsOptionAvailable(int nOption)
		{
			return Enum.IsDefined(typeof(RentTimeOption), (ushort)nOption);
		}

		protected override string SerialNumber
		{
			get { return Config.GetInstance.SerialNumber; }
		}

		public override string GetOptionString(int nOption)
		{
			switch ((RentTimeOption)(ushort)nOption)
			{
				case RentTimeOption.Firmware:
					return "Firmware";
				case RentTimeOption.TBaseRemote:
					return "T-Base Remote";
				case RentTimeOption.Heat_Run_Test:
					return "HRT";
				case RentTimeOption.TBaseSequence:
					return "T-Base Sequence";
				case RentTimeOption.FCIDetect:
					return "FCI";
				default:
					return "?";
			}
		}

		#endregion Protected overrides

		#endregion Routines from RentTimeBase

		/// <summary>
		/// Writes the label followed by Full, the remaining days, or 1000 when 999 or more days
		/// remain.
		/// </summary>
		private void AppendLic(StringBuilder sb, string Desc, RentTimeOption rto)
		{
			sb.Append(Desc);	
			if (IsFullLicense(rto))
				sb.Append("Full");
			else		
			{
				ushort nRemaining = GetRemainingRentTime(rto);

				if (nRemaining < 999)
					sb.Append(nRemaining.ToString());
				else
					sb.Append("1000");		// Startet eh ein neues Jahr, egal was da noch steht
			}
		}
		
		// Liefert alle Lizenzinfos a la
		// "0:Firmware:Full,1:Heat Run Test:100,2:Remote Toolbox:45,3:ATOS:3"
		public string HostGetLicenseInfo()
		{
			//	0:Firmware,1:Heat Run Test, 2:Remote Toolbox, 3:ATOS

			StringBuilder sb = new StringBuilder();
			
			// FCIDetect is not part of this text.
			AppendLic(sb, "0:Firmware:", RentTimeOption.Firmware);
			AppendLic(sb, ",1:Heat Run Test:", RentTimeOption.Heat_Run_Test);
			AppendLic(sb, ",2:Remote Toolbox:", RentTimeOption.TBaseRemote);
			AppendLic(sb, ",3:ATOS:", RentTimeOption.TBaseSequence);

			return sb.ToString();
		}
	}
}
