using System;

using Peldetix.Firmware.WR50.BaseCommands;
using Peldetix.Firmware.WR50.MeasurementData;

namespace Peldetix.Firmware.WR50.Commands
{
	/// <summary>
	/// Wraps the power control unit commands. Getters return -1 when the command fails or no
	/// response arrives, so callers must check for a negative value before using it.
	/// </summary>
	public class PCU : GeneralBoard
	{
		/// <summary>
		/// Holds the last Umax the unit accepted. It is set before the read-back check, so it can
		/// be set even when SetSupplyUmax returns false.
		/// </summary>
		public float Umax_actual;
		public PCU(SerialPort Port)
			: base(Port)
		{
		}

		public PCU(SerialPort Port, bool Simulation)
			: base(Port, Simulation)
		{
		}

		public bool UnlockAll()
		{
			return Execute(BaseCommands.PCU.UnlockAll);
		}

		/// <summary>
		/// Valid stays false unless the command succeeds and a response is present. The response
		/// needs at least five fields, and a sixth is optional.
		/// </summary>
		public Result2 GetResult2()
		{
			Result2 r;
			r = new Result2();

			if (Execute(BaseCommands.PCU.GetResult2)
					  && HasResponse)
			{
				string[] s = ResponseSplitted;
				byte status = GetByte(s[0]);

				// The low nibble holds the function status and bit 4 holds the save flag. For
				// example, status 0x13 gives On (1) with Unsafe.
				r.Status.FunctionStatus = (eFunctionStatus)(status & 0x0f);
				r.Status.SaveStatus = ((status & 0x10) != 0) ? eSaveStatus.Unsafe : eSaveStatus.Safe;

				r.Uout = GetFloat(s[1]);
				r.Iout = GetFloat(s[2]);
                r.Temperature = GetFloat(s[3]);
                r.Udut = GetFloat(s[4]);
                // Shorter responses carry no sixth field, so StausPre falls back to 0.
                if (s.Length >= 6)
                {
                    r.StausPre = GetByte(s[5]);
                }
                else
                {
                    r.StausPre = 0;
                }

				r.Valid = true;
			}

			return r;
		}

		/// <summary>
		/// Valid stays false if the command fails. The response fields are board, version and
		/// release date, and VersionLong keeps the whole raw response.
		/// </summary>
		public VersionInfo GetVersionInfo()
		{
			VersionInfo r;
			r = new VersionInfo();

			if (Execute(BaseCommands.PCU.GetVersionLong)
						&& HasResponse)
			{
				string[] s = ResponseSplitted;

				r.Board = s[0];
				r.Version = s[1];
				r.ReleaseDate = ConvertToDate(s[2]);
				r.VersionLong = Response;

				// A version that does not parse as a number gives 0.0 instead of throwing, so
				// callers can test for 0.
				try
				{
					r.fltVersion = System.Convert.ToSingle(s[1], System.Globalization.CultureInfo.InvariantCulture);
				}
				catch
				{
					r.fltVersion = 0.0f;
				}

				r.Valid = true;
			}

			return r;
		}

		public bool Reset()
		{
			return Execute(BaseCommands.PCU.Reset);
		}

		/// <summary>
		/// The values are signed so that the negative codes the unit returns after a failed
		/// switch-on can be cast straight to this enum.
		/// </summary>
		public enum eSwitchOnStatus : short
		{
			Ok = 1, // Switch On Working
			Unknown = 0, // Other Reason
			LDU = -1, // LDU defect
			OtherSupply = -2, // another Supply is already running 
			SupplyNotAvailable = -3, // no Supply is found
		}

		public eSwitchOnStatus SwitchOn1()
		{
			bool _switchOn = Execute(BaseCommands.PCU.SwitchOn1);

			if (!_switchOn)
			{
				// set LDU fault if LDU test was wrong
				if (HasResponse && (ResponseCode == ResponseCode.Terminator))
				{
					try
					{
						// Only codes -3 to -1 are mapped. Any other code, and any parse failure,
						// ends as Unknown.
						short errorCode = GetShort(ResponseSplitted[0]);
						if (errorCode >= -3 && errorCode <= -1)
						{
							return ((eSwitchOnStatus)errorCode);
						}
					}
					catch
					{
						return eSwitchOnStatus.Unknown;
					}
				}

				return eSwitchOnStatus.Unknown;
			}

			return eSwitchOnStatus.Ok;
		}

		public eSwitchOnStatus SwitchOn5()
		{
			bool _switchOn = Execute(BaseCommands.PCU.SwitchOn5);

			if (!_switchOn)
			{
				// set LDU fault if LDU test was wrong
				if (HasResponse && (ResponseCode == ResponseCode.Terminator))
				{
					try
					{
						short errorCode = GetShort(ResponseSplitted[0]);
						if (errorCode >= -3 && errorCode <= -1)
						{
							return ((eSwitchOnStatus)errorCode);
						}
					}
					catch
					{
						return eSwitchOnStatus.Unknown;
					}
				}

				return eSwitchOnStatus.Unknown;
			}

			return eSwitchOnStatus.Ok;
		}

		public eSwitchOnStatus SwitchOn2()
		{
			bool _switchOn = Execute(BaseCommands.PCU.SwitchOn2);

			if (!_switchOn)
			{
				// set LDU fault if LDU test was wrong
				if (ResponseCode == ResponseCode.Terminator)
				{
					try
					{
						short errorCode = GetShort(ResponseSplitted[0]);
						if (errorCode >= -3 && errorCode <= -1)
						{
							return ((eSwitchOnStatus)errorCode);
						}
					}
					catch
					{
						return eSwitchOnStatus.Unknown;
					}
				}

				return eSwitchOnStatus.Unknown;
			}

			return eSwitchOnStatus.Ok;
		}


		public bool xSwitchOff()
		{
			return Execute(BaseCommands.PCU.SwitchOff);
		}

		public bool xSwitchOff_DelayedSafe()
		{
			return Execute(BaseCommands.PCU.SwitchOffDelSafe);
		}

		public bool SetSupplyUmax(eSupplyUmaxValue Value)
		{
			// The enum's byte value is the voltage itself, so Umax_55 requests 55.
			return SetSupplyUmax((float)((byte)Value));
		}

		public bool SetSupplyUmax(float Umax)
		{
			if (Execute(BaseCommands.PCU.SetSupplyUmax, (float)Umax))
			{
				Umax_actual = Umax;
				// Success needs the read-back to match exactly as a float. In simulation the
				// read-back is skipped.
				return (IsSimulation || GetSupplyUmax() == (float)Umax);
			}
			return false;
		}

		public enum eSupplyUmaxValue : byte
		{
			none = 0,
			Umax_6 = 6,
			Umax_55 = 55,
			ubUmax_55V = Umax_55
		}

		public bool SetSupplyIset(float Value)
		{
			// The sign is dropped, so -3 and 3 request the same setpoint.
			Value = System.Math.Abs(Value);

			bool Ret;
			// The low-range command is used when Config classes the magnitude as low range.
			if (Config.GetInstance.IsLowRange(Value))
			{
				Ret = Execute(BaseCommands.PCU.SetSupplyIset_Low, (float)Value);
			}
			else
			{
				Ret = Execute(BaseCommands.PCU.SetSupplyIset, (float)Value);
			}

			if (Ret)
			{
				if (IsSimulation == false)
				{
					IsetRng rng = GetSupplyIset2();
					// Success needs the Iset read back from the unit to equal the requested value
					// exactly.
					return (rng.Iset == (float)Value);
				}
				else
					return true;
			}
			else
				return false;
		}

		public bool SetSupplydidt(float Value)
		{
			if (Execute(BaseCommands.PCU.SetSupplydidt, (float)Value))
			{
				// Success needs the read-back rate to match exactly, except in simulation.
				return (IsSimulation || GetSupplydidt() == (float)Value);
			}
			return false;
		}

		public float GetSupplyUmax()
		{
			if (Execute(BaseCommands.PCU.GetSupplyUmax)
				&& HasResponse)
			{
				return GetFloat(Response);
			}
			return -1;
		}

		/// <summary>
		/// A failed command leaves Iset and Range at their defaults. An empty range field gives 0,
		/// and a parse error zeroes both fields.
		/// </summary>
		public IsetRng GetSupplyIset2()
		{
			IsetRng t;
			t = new IsetRng();
			if (Execute(BaseCommands.PCU.GetSupplyIset2) && HasResponse)
			{
				string[] Val = ResponseSplitted;
				try
				{
					t.Iset = GetFloat(Val[0]);
					if (Val[1].Length > 0)
					{
						t.Range = GetByte(Val[1]);
					}
					else
					{
						t.Range = 0;
					}
				}
				catch
				{
					t.Iset = 0;
					t.Range = 0;
				}
			}
			return t;
		}

		public float GetSupplyIset()
		{
			if (Execute(BaseCommands.PCU.GetSupplyIset)
				&& HasResponse)
			{
				return GetFloat(Response);
			}
			return -1;
		}

		public float GetSupplydidt()
		{
			if (Execute(BaseCommands.PCU.GetSupplydidt)
				&& HasResponse)
			{
				return GetFloat(Response);
			}
			return -1;
		}
		public float GetSupplyRampTime()
		{
			if (Execute(BaseCommands.PCU.GetSupplyRampTime)
				&& HasResponse)
			{
				return GetFloat(Response);
			}
			return -1;
		}
		public float GetSupplyRampRemainingTime()
		{
			if (Execute(BaseCommands.PCU.GetSupplyRampRemainingTime)
				&& HasResponse)
			{
				return GetFloat(Response);
			}
			return -1;
		}

		public float GetSupplyAbsImax()
		{
			if (Execute(BaseCommands.PCU.GetSupplyAbsImax)
				&& HasResponse)
			{
				return GetFloat(Response);
			}
			return -1;
		}

		public float GetSupplyAbsUmax()
		{
			if (Execute(BaseCommands.PCU.GetSupplyAbsUmax)
				&& HasResponse)
			{
				return GetFloat(Response);
			}
			return -1;
		}

		public enum eFunctionStatus : short
		{
			FirstInit = -2,
			Unknown = -1,
			Init = 0, //nach dem Aufstarten 
			On = 1, //Stromabgabe
			Ramp = 2, //Rampe
			Off = 3, //keine Stromabgabe
			ProtectCircuit = 4, //Abschaltung z.B. Ueberschreiten Strom-Spannung, re-on-able
			Emergency = 5, //Not-Aus
			Hot = 6, //Uebertemperatur
			PowerFail = 7 //Netzfehler
		}

		public enum eSaveStatus : short 
		{
			Unknown = -1,
			Safe = 0,
			Unsafe = 1,
			// Schutzschaltung hat ausgelöst
			ProtectActive = 2,
			// kein gültiger Zustand (Startwert der Anzeige)
			Error = 3
		}

		/// <summary>
		/// Equality compares FunctionStatus, SaveStatus and Locked. GetHashCode and Equals(object)
		/// use the base struct versions.
		/// </summary>
		public struct Status
		{
			public eFunctionStatus FunctionStatus;
			public eSaveStatus SaveStatus;
			public bool Locked;


			/// <summary>
			/// Initializes a new instance of the <see cref="Status"/> struct.
			/// </summary>
			/// <param name="functionStatus">The function status.</param>
			/// <param name="saveStatus">The save status.</param>
			public Status(eFunctionStatus functionStatus, eSaveStatus saveStatus)
			{
				FunctionStatus = functionStatus;
				SaveStatus = saveStatus;
				Locked = false;
			}


			/// <summary>
			/// Initializes a new instance of the <see cref="Status"/> struct.
			/// </summary>
			/// <param name="functionStatus">The function status.</param>
			/// <param name="saveStatus">The save status.</param>
			/// <param name="locked">if set to <c>true</c> [locked].</param>
			public Status(eFunctionStatus functionStatus, eSaveStatus saveStatus, bool locked)
			{
				FunctionStatus = functionStatus;
				SaveStatus = saveStatus;
				Locked = locked;
			}

			/// <summary>
			/// Determines whether the instance is off.
			/// </summary>
			/// <returns>
			/// 	<c>true</c> if [is off]; otherwise, <c>false</c>.
			/// </returns>
			public bool isOff()
			{
				return FunctionStatus.Equals(PCU.eFunctionStatus.Off);
			}

			/// <summary>
			/// Determines whether the instance is safe.
			/// </summary>
			/// <returns>
			/// 	<c>true</c> if [is safe]; otherwise, <c>false</c>.
			/// </returns>
			public bool isSave()
			{
				return SaveStatus.Equals(PCU.eSaveStatus.Safe);
			}

			/// <summary>
			/// Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
			/// </summary>
			/// <returns>
			/// A <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
			/// </returns>
			public override string ToString()
			{
				return string.Format("{0},{1}", FunctionStatus.ToString(), SaveStatus.ToString());
			}

			/// <summary>
			/// Compares the equal with others.
			/// </summary>
			/// <param name="s1">The s1.</param>
			/// <param name="s2">The s2.</param>
			/// <returns></returns>
			public static bool operator ==(Status s1, Status s2)
			{
				return ((s1.FunctionStatus == s2.FunctionStatus) && (s1.Locked == s2.Locked) && (s1.SaveStatus == s2.SaveStatus));
			}

			/// <summary>
			/// Compares the unequal to others
			/// </summary>
			/// <param name="s1">The s1.</param>
			/// <param name="s2">The s2.</param>
			/// <returns></returns>
			public static bool operator !=(Status s1, Status s2)
			{
				return !(s1 == s2);
			}

			#region base overrides
			/// <summary>
			/// Serves as a hash function for a particular type.
			/// </summary>
			/// <returns>
			/// A hash code for the current <see cref="T:System.Object"></see>.
			/// </returns>
			public override int GetHashCode()
			{
				return base.GetHashCode();
			}

			/// <summary>
			/// Determines whether the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>.
			/// </summary>
			/// <param name="obj">The <see cref="T:System.Object"></see> to compare with the current <see cref="T:System.Object"></see>.</param>
			/// <returns>
			/// true if the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>; otherwise, false.
			/// </returns>
			public override bool Equals(object obj)
			{
				return base.Equals(obj);
			}
			#endregion
		}

		public struct Result2
		{
			public bool Valid;
			public Status Status;
			public float Uout;
			public float Iout;
			public float Temperature;
			public float Udut;
			public byte StausPre;

		}

	}
}
