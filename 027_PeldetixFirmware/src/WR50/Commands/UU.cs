using System;
using System.IO.Ports;
using Peldetix.Firmware.WR50.BaseCommands;
namespace Peldetix.Firmware.WR50.Commands
{
	/// <summary>
	/// Represents the single resistance transmitter (UU)
	/// </summary>
	public class UU : GeneralBoard
	{
		/// <summary>
		/// The numeric value is passed to the base board as its channel byte, so A, B and C must
		/// stay 0, 1 and 2.
		/// </summary>
		public enum Channel : byte
		{
			A = 0,
			B = 1,
			C = 2
		}

		public enum Mode : byte
		{
			Unknown,
			Normal,
			FullSpeed,
			RawData,
			AveragedA,
			AveragedB
		}

		/// <summary>
		/// Remembers the last mode requested through SetMode so ReConfigMode can send it again; it
		/// is not read back from the board.
		/// </summary>
		private Mode _AverageModeBackup = Mode.Normal;

		public UU(SerialPort Port, Channel Channel)
			: base(Port, false, (byte)Channel)
		{

		}
		public UU(SerialPort Port, Channel Channel, bool Simulation)
			: base(Port, Simulation, (byte)Channel)
		{

		}

		/// <summary>
		/// Used to start the autobaud mechanism and to activate the SR on EEProm boot option
		/// </summary>
		public bool UnlockAll()
		{
			return Execute(BaseCommands.UU.UnlockAll);
		}

		/// <summary>
		/// Returns the general operation status
		/// </summary>
		public bool GetStatus()
		{
			return Execute(BaseCommands.UU.GetStatus);
		}

		/// <summary>
		/// Returns the last result in Ohm, float.minvalue = Error
		/// </summary>
		public float GetResult()
		{
			// Returns float.MinValue both when the command fails and when it succeeds without a
			// response, so callers cannot tell the two apart.
			if (Execute(BaseCommands.UU.GetResult) && HasResponse)
			{
				return GetFloat(Response);
			}
			else
			{
				return float.MinValue;
			}
		}

		/// <summary>
		/// Returns the buffered last result
		/// </summary>
		public float GetResultHold()
		{
			// A Calibration response code is treated as "no value" and also yields float.MinValue.
			if (Execute(BaseCommands.UU.GetResultHold) && HasResponse && ResponseCode != ResponseCode.Calibration)
			{
				return GetFloat(Response);
			}
			else
			{
				return float.MinValue;
			}
		}

		/// <summary>
		/// Returns board version, version, release date and full string
		/// </summary>
		public VersionInfo GetVersionInfo()
		{
			var info = new VersionInfo();

			// The long version string is comma separated as board, version, release date; with
			// fewer than three fields the indexing below throws.
			if (Execute(BaseCommands.UU.GetVersionLong) && HasResponse)
			{
				var buf = ResponseSplitted;
				info.Board = buf[0];
				info.Version = buf[1];
				info.ReleaseDate = ConvertToDate(buf[2]);
				info.VersionLong = Response;
				try
				{
					// A version that does not parse as a float leaves fltVersion at 0 but still
					// marks the info as valid.
					info.fltVersion = Convert.ToSingle(buf[1], System.Globalization.CultureInfo.InvariantCulture);
				}
				catch
				{
					info.fltVersion = 0;
				}
				info.Valid = true;
			}
			return info;
		}

		/// <summary>
		/// Returns the card name
		/// </summary>
		public string GetVersionBoard()
		{
			if (Execute(BaseCommands.UU.GetVersionBoard))
			{
				return Response;
			}
			return string.Empty;
		}

		/// <summary>
		/// Sets the card name
		/// </summary>
		/// <param name="Value">16 char name of the card</param>
		public bool SetVersionBoard(string Value)
		{
			// The name is trimmed to 16 characters before sending so the read-back comparison
			// matches what the board stores.
			Value = TrimString(Value, 16);
			if (Execute(BaseCommands.UU.SetVersionBoard, Value))
			{
				// Success on hardware means the board echoes back exactly the trimmed name; in
				// simulation the read-back is skipped.
				return IsSimulation || (GetVersionBoard() == Value);
			}
			return false;
		}

		/// <summary>
		/// Returns the PCB name
		/// </summary>
		public string GetVersionPCB()
		{
			if (Execute(BaseCommands.UU.GetVersionPCB))
			{
				return Response;
			}
			return string.Empty;
		}

		/// <summary>
		/// Executes the board reset
		/// </summary>
		public bool Reset()
		{
			return Execute(BaseCommands.UU.Reset);
		}

		/// <summary>
		/// Prepares the next result for recalibration
		/// </summary>
		public bool ReCalib()
		{
			return Execute(BaseCommands.UU.ReCalib);
		}

#region Unaffected

		public enum GainType : byte
		{
			A = 0,
			B = 1,
			C = 2
		}
		public struct Gain
		{
			public bool Valid;
			public float Correction;
			public float GainNominal;
		}

		/// <summary>
		/// Returns the output correction factor
		/// </summary>
		/// <param name="Type">Input type, A, B or C</param>
		public Gain GetGain(GainType Type)
		{
			var res = new Gain();
			var cmd = BaseCommands.UU.GetGainA;
			// Any type other than B or C falls back to the A command.
			switch (Type)
			{
				case GainType.B:
					cmd = BaseCommands.UU.GetGainB;
					break;
				case GainType.C:
					cmd = BaseCommands.UU.GetGainC;
					break;
			}
			if (Execute(cmd) && HasResponse)
			{
				var buf = ResponseSplitted;
				// The response is "correction,nominal", for example "0.984,1.35" gives Correction
				// 0.984 and GainNominal 1.35.
				res.Correction = GetFloat(buf[0]);
				res.GainNominal = GetFloat(buf[1]);
				res.Valid = true;
			}
			return res;
		}

		/// <summary>
		/// Sets the output correction factor
		/// </summary>
		/// <param name="Type">Input type, A, B or C</param>
		/// <param name="Value">Float value of the correction factor</param>
		public bool SetGain(GainType Type, float Value)
		{
			var cmd = BaseCommands.UU.SetGainA;
			switch (Type)
			{
				case GainType.B:
					cmd = BaseCommands.UU.SetGainB;
					break;
				case GainType.C:
					cmd = BaseCommands.UU.SetGainC;
					break;
			}
			if (Execute(cmd, Value))
			{
				// Verified by exact float equality with the read-back correction, so a value the
				// board rounds differently counts as failure.
				return IsSimulation || (GetGain(Type).Correction == Value);
			}
			return false;
		}

		/// <summary>
		/// Attempts to fix the gain factor of the given channel, only if
		/// Configuration.WR50_12 is true
		/// </summary>
		/// <param name="Type">Channel parameter</param>
		public bool FixGain(GainType Type)
		{
			// Fixing gain is only allowed when the WR50_12 configuration flag is set; otherwise
			// nothing is sent.
			if (!Config.GetInstance.bWR50_12)
			{
				return false;
			}
			switch (Type)
			{
				case GainType.A:
					return Execute(BaseCommands.UU.FixGainA);
				case GainType.B:
					return Execute(BaseCommands.UU.FixGainB);
				case GainType.C:
					return Execute(BaseCommands.UU.FixGainC);
			}
			return false;
		}

		/// <summary>
		/// Returns a 16 char string representing the card name
		/// </summary>
		public string GetFreeText()
		{
			if (Execute(BaseCommands.UU.GetFreeText) && HasResponse)
			{
				return Response;
			}
			return string.Empty;
		}

		/// <summary>
		/// Sets a 16 char string representing the card name
		/// </summary>
		/// <param name="Text">The new name, strings with more than 16 chars will be truncated</param>
		public bool SetFreeText(string Text)
		{
			Text = TrimString(Text, 16);
			if (Execute(BaseCommands.UU.SetFreeText, Text))
			{
				// Success requires the board to return the same trimmed text.
				return IsSimulation || (GetFreeText() == Text);
			}
			return false;
		}

		/// <summary>
		/// Sets the current result as offset value
		/// </summary>
		public bool CalibrationOffset()
		{
			return Execute(BaseCommands.UU.CalibrationOffset);
		}

		/// <summary>
		/// Clears the calibration offset
		/// </summary>
		public bool ClearCalibrationOffset()
		{
			return Execute(BaseCommands.UU.ClearCalibrationOffset);
		}

		/// <summary>
		/// Sets a given offset value
		/// </summary>
		/// <param name="Offset">Offset value</param>
		public bool SetCalibrationOffset(float Offset)
		{
			return Execute(BaseCommands.UU.SetCalibrationOffset, Offset);
		}

		/// <summary>
		/// Returns the calibration offset value
		/// </summary>
		public float GetCalibrationOffset()
		{
			if (Execute(BaseCommands.UU.GetCalibrationOffset) && HasResponse)
			{
				return GetFloat(Response);
			}
			// A failed read returns -1, which cannot be told apart from a stored offset of -1.
			return -1f;
		}

		/// <summary>
		/// Return the current resistance calculation mode
		/// </summary>
		public Mode GetMode()
		{
			if (Execute(BaseCommands.UU.GetMode) && HasResponse)
			{
				// Only the first character of the response decides the mode; unknown letters give
				// Mode.Unknown.
				switch (Response[0])
				{
					case 'N':
						return Mode.Normal;
					case 'F':
						return Mode.FullSpeed;
					case 'R':
						return Mode.RawData;
					case 'A':
						return Mode.AveragedA;
					case 'B':
						return Mode.AveragedB;
				}
			}
			return Mode.Unknown;
		}

		/// <summary>
		/// Sets the resistance calculation mode
		/// </summary>
		/// <param name="Value">The mode control value</param>
		public bool SetMode(Mode Value)
		{
			var cmd = BaseCommands.UU.SetModeNormal;
			// The backup is stored before the command is sent, so it changes even when Execute
			// fails.
			_AverageModeBackup = Value;
			// Normal and Unknown both send the Normal command.
			switch (Value)
			{
				case Mode.FullSpeed:
					cmd = BaseCommands.UU.SetModeFullSpeed;
					break;
				case Mode.RawData:
					cmd = BaseCommands.UU.SetModeRawData;
					break;
				case Mode.AveragedA:
					cmd = BaseCommands.UU.SetModeAveragedA;
					break;
				case Mode.AveragedB:
					cmd = BaseCommands.UU.SetModeAveragedB;
					break;
			}
			return Execute(cmd);
		}

		public bool ReConfigMode()
		{
			return SetMode(_AverageModeBackup);
		}

		/// <summary>
		/// Stores the settings on EEProm
		/// </summary>
		public bool SaveSettings()
		{
			return Execute(BaseCommands.UU.SaveSettings);
		}

#endregion

	}
}
