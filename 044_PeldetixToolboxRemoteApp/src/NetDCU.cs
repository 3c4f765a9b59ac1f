/*
 * Drives a resistance-measuring instrument by sending text commands through the base driver's
 * Execute and parsing the answers. When the base Simulation flag is set, it answers from fields
 * that imitate the device instead. CommandStart, CommandDemag and CommandStop set a simulated
 * status. The polling methods GetValues, GetValuesI, GetValuesDemag and GetQuality then advance or
 * read shared counters from that status, so simulated readings depend on the order and number of
 * calls. Queries parse answer fields by fixed position and return a default object when parsing
 * fails, and several commands format numbers with the invariant culture so decimals are sent with
 * a point.
 */
using System;

using Peldetix.Toolbox.Library.Communication;

using Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base;

namespace Peldetix.Toolbox.RemoteApp
{
	public class NetDCU : Peldetix.Toolbox.Library.Driver.DriverBase
	{
		#region private class variable
		/// <summary>
		/// Simulated device status, set by the Command methods and changed by GetValues and
		/// GetValuesDemag as a simulated run progresses.
		/// </summary>
		private DeviceStatus _deviceStatusSimulation;
		/// <summary>
		/// Connection state that CheckConnectivity reports in simulation; nothing in this class
		/// sets it, so callers do.
		/// </summary>
		public bool SimConnected;
		private const float _fRangeSimulationDefault = 5.0F;
		/// <summary>
		/// Simulated current range, set by SetRange and used to scale the simulated currents.
		/// </summary>
		private float _fRangeSimulation = _fRangeSimulationDefault;
		private const int _nDBCountSimulationDefault = 3;
		/// <summary>
		/// Measurement count reported in simulation; the delete methods leave it unchanged.
		/// </summary>
		private int _nDBCountSimulation = _nDBCountSimulationDefault;
		/// <summary>
		/// Poll counter shared by GetValues, which advances it, and by GetValuesI and GetQuality,
		/// which only read it; it is reset whenever GetValues or GetValuesI sees the Off status.
		/// </summary>
		private int GetValuesCount;
		/// <summary>
		/// Poll counter that steps the simulated demagnetisation sequence in GetValuesDemag.
		/// </summary>
		private int GetValuesDemagCount;
		/// <summary>
		/// Becomes true once a simulated demagnetisation finishes, after which idle polls report
		/// the OK result.
		/// </summary>
		private bool DemagRes;
		/// <summary>
		/// Simulated auto-stop switch stored by SetModeSettingsAutoStop; while it is false,
		/// GetQuality reports only None.
		/// </summary>
		private bool SimulationAutoStopEnable;
		#endregion

		#region constructors
		public NetDCU() : base()
		{
		}
		#endregion

		#region IDriver implementation
		protected override void ConfigureSerialPort(Peldetix.Toolbox.Library.Communication.Serial port)
		{
			// Serial link settings are 38400 baud, 8 data bits, one stop bit, no parity and no
			// handshake.
			port.SetPortSettings(38400,
				8,
				System.IO.Ports.StopBits.One,
				System.IO.Ports.Parity.None,
				System.IO.Ports.Handshake.None);
		}

		protected override void ConfigureUsbPort(out string firmwareAssembly, out int tcpPort, out int timeoutSecons)
		{
			// Two candidate paths are separated by a semicolon; the USB setup is also given TCP
			// port 695 and a timeout value of 10.
			firmwareAssembly = @"Program Files\Peldetix.Firmware.WR50\Peldetix.Firmware.WR50.exe;FFSDISK\WR50_FIRMWARE\Peldetix.Firmware.WR50.exe";
			tcpPort = 695;
			timeoutSecons = 10;
		}
		public override bool CheckConnectivity()
		{
			// In simulation the answer is whatever callers stored in SimConnected.
			if (base.Simulation)
			{
				return this.SimConnected;
			}
			// Sends the same ?siver query that GetVersionInfo uses and counts any answer without
			// errors as connected.
			return !base.Execute("?siver", true).HasErrors;
		}
		public string GetVersion()
		{
			if (base.Simulation)
			{
				return "WR50-2 v1.0.0.0 [Simulation]";
			}
			// The ?siver answer is read by position: field 0 is the device name, field 1 the
			// version and field 2 the serial number.
			string[] versionInfo = GetVersionInfo();
			if (versionInfo.Length > 0)
			{
				return String.Format("{0} v{1}", versionInfo[0], versionInfo[1]);
			}
			return String.Empty;
		}
		public System.Version GetShortVersion()
		{
			if (base.Simulation)
			{
				return new System.Version("2.4.9.0");
			}
			string[] versionInfo = GetVersionInfo();
			if (versionInfo.Length > 0)
			{
				// System.Version parses field 1 and throws if it is not dotted numbers.
				return new System.Version(versionInfo[1]);
			}
			// An empty answer yields version 0.0.
			return new System.Version();
		}
		public string GetSerialNumber()
		{
			if (base.Simulation)
			{
				return "100-206";
			}
			string[] versionInfo = GetVersionInfo();
			if (versionInfo.Length > 0)
			{
				// Inserts a hyphen after the third character, so "100206" becomes "100-206", the
				// same form as the simulated value.
				return versionInfo[2].Insert(3, "-");
			}
			return String.Empty;
		}

		public int GetChannels()
		{
			if (base.Simulation)
			{
				return 2;
			}
			return base.Execute("?channels").AnswerAsInt;
		}
		#endregion
		#region message box
		public void MsgBox(int mode)
		{
			if (base.Simulation)
			{
				return;
			}
			base.Execute("msgbox {0}", mode);
		}
		#endregion
		#region command implementation
		public void CommandStart()
		{
			if (base.Simulation == false)
			{
				base.Execute("cstart");
			}
			// The status is set in both modes but read only when simulating; Charge makes the
			// simulated GetValues ramp the current.
			_deviceStatusSimulation = DeviceStatus.Charge;
		}
		public void CommandDemag(float Isoll)
		{
			if (base.Simulation == false)
			{
				// The invariant culture keeps the decimal point, so 2.5 is sent as "cdemag 2.5".
				base.Execute(String.Format(System.Globalization.CultureInfo.InvariantCulture, "cdemag {0}", Isoll));
			}
			// In simulation, On starts the demagnetisation sequence that GetValuesDemag counts
			// through.
			_deviceStatusSimulation = DeviceStatus.On;
		}
		public void CommandStore()
		{
			if (base.Simulation == false)
			{
				base.Execute("cstore");
			}
		}
		public void CommandStop()
		{
			if (base.Simulation == false)
			{
				base.Execute("cstop");
			}
			// Off makes the next simulated GetValues or GetValuesI call reset GetValuesCount.
			_deviceStatusSimulation = DeviceStatus.Off;
		}
		#endregion
		#region command SETIR (set current range)
		public void SetRange(float range)
		{
			if (base.Simulation == false)
			{
				base.Execute("setir {0}", range);
			}
			else
			{
				// Only the simulated range is stored here; on a device the range is read back with
				// ?setir.
				_fRangeSimulation = range;
			}
		}
		#endregion
		public void SetTime(System.DateTime Time)
		{
			if (base.Simulation == false)
			{
				// The time is sent as DateTime.Ticks, a count of 100-nanosecond intervals, not as
				// formatted text.
				base.Execute("time {0}", Time.Ticks);
			}
		}
		#region query ?SETIR, range
		public float GetRange()
		{
			if (base.Simulation == false)
			{
				return base.Execute("?setir").AnswerAsFloat;
			}
			else
			{
				return _fRangeSimulation;
			}
		}
		#endregion
		#region query ?GRES0, status
		public DeviceStatus GetStatus()
		{
			if (base.Simulation == false)
			{
				// The integer answer of ?gres0 is cast straight to DeviceStatus.
				int answerAsInt = base.Execute("?gres0").AnswerAsInt;
				try
				{
					return (DeviceStatus)answerAsInt;
				}
				catch
				{
					// Any exception while converting yields Unknown.
					return DeviceStatus.Unknown;
				}
			}
			else
			{
				return _deviceStatusSimulation;
			}
		}

		public string GetStatusText()
		{
			DeviceStatus status = GetStatus();
			// An integer with no matching DeviceStatus member prints as its number.
			return status.ToString();
		}
		#endregion
		public DeviceValues GetValues()
		{
			if (base.Simulation == false)
			{
				// ?gress answers eight fields in this order: status, current Ix, three Tmp values
				// and three Temp values.
				string[] answerAsStringArray = base.Execute("?gress").AnswerAsStringArray;
				try
				{
					DeviceStatus status = (DeviceStatus)Convert.ToInt32(answerAsStringArray[0]);
					float Ix = base.ToFloat(answerAsStringArray[1]);
					float Tmp1 = base.ToFloat(answerAsStringArray[2]);
					float Tmp2 = base.ToFloat(answerAsStringArray[3]);
					float Tmp3 = base.ToFloat(answerAsStringArray[4]);
					float Temp1 = base.ToFloat(answerAsStringArray[5]);
					float Temp2 = base.ToFloat(answerAsStringArray[6]);
					float Temp3 = base.ToFloat(answerAsStringArray[7]);
					DeviceValues deviceValues = new DeviceValues(status, Ix, Tmp1, Tmp2, Tmp3, Temp1, Temp2, Temp3);
					return deviceValues;
				}
				catch
				{
					// A missing or unparsable field gives Unknown with zero readings and -100 for
					// the three Temp values.
					return new DeviceValues(DeviceStatus.Unknown, 0, 0, 0, 0, -100, -100, -100);
				}
			}
			else
			{
				if (_deviceStatusSimulation == DeviceStatus.Off)
				{
					// Off resets the poll counter, so the next Charge ramp starts from zero.
					GetValuesCount = 0;
					return new DeviceValues(_deviceStatusSimulation, 0, 112.59f, 110.49f, 111.53f, 21, 21.5f, 21.9f);
				}
				else
				{
					// The count is checked before it is incremented. Starting from zero, calls 1
					// to 10 after a start report Charge, and the eleventh call switches to On.
					if (GetValuesCount == 10)
					{
						_deviceStatusSimulation = DeviceStatus.On;
					}
					GetValuesCount++;
					if (_deviceStatusSimulation == DeviceStatus.Charge)
					{
						// The current ramps in tenths of the range: with range 5, calls 1 to 10
						// return 0.5, 1.0 and so on up to 5.0.
						return new DeviceValues(_deviceStatusSimulation, _fRangeSimulation / 10 * GetValuesCount, 112.59f, 110.49f, 111.53f, 21, 21.5f, 21.9f);
					}
					else
					{
						// After charging, the current holds at 98% of the range, which is 4.9 for
						// range 5.
						return new DeviceValues(_deviceStatusSimulation, _fRangeSimulation * 0.98F, 112.59f, 110.49f, 111.53f, 21, 21.5f, 21.9f);
					}
				}
			}
		}
		#region query ?GRESI, values with current
		public IWindingResistance.DeviceInformations GetValuesI()
		{
			if (base.Simulation == false)
			{
				// ?gresi answers current, three resistances and inductance, in that order.
				string[] answerAsStringArray = base.Execute("?gresi").AnswerAsStringArray;
				try
				{
					float Current = base.ToFloat(answerAsStringArray[0]);
					float Res1 = base.ToFloat(answerAsStringArray[1]);
					float Res2 = base.ToFloat(answerAsStringArray[2]);
					float Res3 = base.ToFloat(answerAsStringArray[3]);
					float Induct = base.ToFloat(answerAsStringArray[4]);
					IWindingResistance.DeviceInformations deviceValues = new IWindingResistance.DeviceInformations(Current, Res1, Res2, Res3, Induct);
					return deviceValues;
				}
				catch
				{
					// Any parse failure returns all zeros.
					return new IWindingResistance.DeviceInformations(0, 0, 0, 0, 0);
				}
			}
			else
			{
				if (_deviceStatusSimulation == DeviceStatus.Off)
				{
					GetValuesCount = 0;
					return new IWindingResistance.DeviceInformations(0, 0, 0, 0, 0);
				}
				else
				{
					if (_deviceStatusSimulation == DeviceStatus.Charge)
					{
						// Reads GetValuesCount without advancing it, so the value follows the last
						// GetValues call, for example 1.5 after three calls with range 5.
						return new IWindingResistance.DeviceInformations(_fRangeSimulation / 10 * GetValuesCount, 0, 0, 0, 0);
					}
					else
					{
						return new IWindingResistance.DeviceInformations(_fRangeSimulation * 0.98F, 0, 0, 0, 0);
					}
				}
			}
		}
		#endregion
		public IWindingResistance.DeviceValuesDemag GetValuesDemag()
		{
			if (base.Simulation == false)
			{
				// command: ?demag
				// answer: <state><result>
				string[] answerAsStringArray = base.Execute("?demag").AnswerAsStringArray;
				try
				{
					int demagState = Convert.ToInt32(answerAsStringArray[0]);
					int demagRes = Convert.ToInt32(answerAsStringArray[1]);
					IWindingResistance.DeviceValuesDemag deviceValuesDemag = new IWindingResistance.DeviceValuesDemag((IWindingResistance.DemagState)demagState, (IWindingResistance.DemagResult)demagRes);
					return deviceValuesDemag;
				}
				catch
				{
					// A parse failure returns a parameterless DeviceValuesDemag.
					return new IWindingResistance.DeviceValuesDemag();
				}
			}
			else
			{
				// A simulated run is started by CommandDemag setting On and ends when the status
				// is Off again.
				if (_deviceStatusSimulation == DeviceStatus.Off)
				{
					GetValuesDemagCount = 0;
					// While Off, the counter is held at zero and the result shows whether a
					// simulated run has finished.
					if (DemagRes)
						return new IWindingResistance.DeviceValuesDemag(IWindingResistance.DemagState.dle, IWindingResistance.DemagResult.OK);
					else
						return new IWindingResistance.DeviceValuesDemag(IWindingResistance.DemagState.dle, IWindingResistance.DemagResult.NO);
				}
				// Each poll advances one step: polls 1 to 10 report Prepare, 11 to 20 Analyzing
				// and 21 to 30 Demag.
				GetValuesDemagCount++;
				if (GetValuesDemagCount <= 10)
					return new IWindingResistance.DeviceValuesDemag(IWindingResistance.DemagState.Prepare, IWindingResistance.DemagResult.NO);
				if (GetValuesDemagCount <= 20)
					return new IWindingResistance.DeviceValuesDemag(IWindingResistance.DemagState.Analyzing, IWindingResistance.DemagResult.NO);
				if (GetValuesDemagCount <= 30)
					return new IWindingResistance.DeviceValuesDemag(IWindingResistance.DemagState.Demag, IWindingResistance.DemagResult.NO);
				// The 31st poll ends the run; this poll still reports NO, and later Off polls
				// report OK.
				_deviceStatusSimulation = DeviceStatus.Off;
				DemagRes = true;
				return new IWindingResistance.DeviceValuesDemag(IWindingResistance.DemagState.dle, IWindingResistance.DemagResult.NO);
			}
		}
		#region query ?GQUALITY
		// Ergebnis von Autostop und Quality-Stop
		public DeviceQualities GetQuality()
		{
			if (base.Simulation == false)
			{
				// Fields 1 to 3 of the answer hold the three qualities; field 0 is not read.
				string[] answerAsStringArray = base.Execute("?GQUALITY").AnswerAsStringArray;
				try
				{
					DeviceQuality Q1 = (DeviceQuality)Convert.ToInt32(answerAsStringArray[1]);
					DeviceQuality Q2 = (DeviceQuality)Convert.ToInt32(answerAsStringArray[2]);
					DeviceQuality Q3 = (DeviceQuality)Convert.ToInt32(answerAsStringArray[3]);
					DeviceQualities answer = new DeviceQualities(Q1, Q2, Q3);
					return answer;
				}
				catch
				{
					// A parse failure reports None for all three.
					return new DeviceQualities(DeviceQuality.None, DeviceQuality.None, DeviceQuality.None);
				}
			}
			else
			{
				if (SimulationAutoStopEnable == false)
				{
					return new DeviceQualities(DeviceQuality.None, DeviceQuality.None, DeviceQuality.None);
				}
				else
				{
					// Quality rises with the number of GetValues polls: under 15 gives Poor, 15 to
					// 19 Fair, and 20 or more Good.
					if (GetValuesCount >= 20)
						return new DeviceQualities(DeviceQuality.Good, DeviceQuality.Good, DeviceQuality.Good);
					if (GetValuesCount >= 15)
						return new DeviceQualities(DeviceQuality.Fair, DeviceQuality.Fair, DeviceQuality.Fair);
					return new DeviceQualities(DeviceQuality.Poor, DeviceQuality.Poor, DeviceQuality.Poor);
				}
			}
		}
		#endregion
		#region mode settings
		public void SetModeSettingsAutoStop(bool AutoStopEnable, float AutoStopTime, float AutoStopR)
		{
			if (base.Simulation == false)
			{
				// Builds "SETMODE Q,time,R,flag" with the flag as 1 or 0, so true, 2.5 and 0.1
				// give "SETMODE Q,2.5,0.1,1".
				string cmd = String.Format(System.Globalization.CultureInfo.InvariantCulture, "SETMODE Q,{0},{1},{2}", AutoStopTime, AutoStopR, Convert.ToInt32(AutoStopEnable).ToString());
				base.Execute(cmd);
			}
			else
			{
				SimulationAutoStopEnable = AutoStopEnable;
			}
		}
		public void SetModeSettingsQuality(bool QualityEnable, float QualityTime, float QualityR)
		{
			// Quality-stop settings use the same Q command, so they overwrite the auto-stop
			// settings and the other way round.
			SetModeSettingsAutoStop(QualityEnable, QualityTime, QualityR);
		}

		public void SetModeSettingsInterval(int IntervalCount, int IntervalTime)
		{
			if (base.Simulation == false)
			{
				// Interval settings use the T subcommand with count first, then time.
				string cmd = String.Format("SETMODE T,{0},{1}", IntervalCount, IntervalTime);
				base.Execute(cmd);
			}
		}
		public enum Modes
		{
			Single,
			Continue,
			Interval
		};
		public void SetMode(Modes Mode)
		{
			if (base.Simulation == false)
			{
				string cmd = "SETMODE ";
				// Each mode maps to one letter; a value outside the enum leaves just "SETMODE " to
				// be sent.
				switch (Mode)
				{
					case Modes.Single:
						cmd += "S";
						break;
					case Modes.Continue:
						cmd += "C";
						break;
					case Modes.Interval:
						cmd += "I";
						break;
				}
				base.Execute(cmd);
			}
		}
		public void SetMode(Modes Mode, bool AutoStopEnable, float AutoStopTime, float AutoStopR, int IntervalCount, int IntervalTime)
		{
			if (base.Simulation == false)
			{
				// Sends three commands in this order: mode, then Q settings, then T settings;
				// nothing is stored in simulation.
				SetMode(Mode);
				SetModeSettingsAutoStop(AutoStopEnable, AutoStopTime, AutoStopR);
				SetModeSettingsInterval(IntervalCount, IntervalTime);
			}
		}
		#endregion
		#region temp corr
		public void SetTempCorrection(bool active, TempCorrectionMaterial material, float corrCoefficient, float referenceTemp, bool t1, bool t2, bool t3, bool tExt, float extTemp)
		{
			if (base.Simulation == false)
			{
				// "n" is sent whenever correction is inactive, whatever material is passed.
				string mtrl = "n";
				if (active == true)
				{
					switch (material)
					{
						case TempCorrectionMaterial.Aluminium:
							mtrl = "a";
							break;
						case TempCorrectionMaterial.Copper:
							mtrl = "c";
							break;
						case TempCorrectionMaterial.UserDefined:
							// A user-defined material sends the coefficient itself, for example
							// 0.00393.
							mtrl = corrCoefficient.ToString(System.Globalization.CultureInfo.InvariantCulture);
							break;
					}
				}
				// With Copper, reference 20, T1 and T3, the command becomes "settc c, 20, T1, T3";
				// an external temperature of 25.5 would add ", 25.5".
				string cmd = string.Format(System.Globalization.CultureInfo.InvariantCulture, "settc {0}, {1}", mtrl, referenceTemp);
				if (t1 == true)
				{
					cmd += ", T1";
				}
				if (t2 == true)
				{
					cmd += ", T2";
				}
				if (t3 == true)
				{
					cmd += ", T3";
				}
				if (tExt == true)
				{
					cmd += string.Format(System.Globalization.CultureInfo.InvariantCulture, ", {0}", extTemp);
				}
				base.Execute(cmd);
			}
		}
		public void SetLengthCorrection(bool enable)
		{
			if (!Simulation)
			{
				// A bool formats as "True" or "False", giving for example "SETLENCORR True".
				string cmd = string.Format("SETLENCORR {0}", enable);
				base.Execute(cmd);
			}
		}
		public TempCorrection GetTempCorrection()
		{
			if (base.Simulation == false)
			{
				string[] answerAsStringArray = base.Execute("?settc").AnswerAsStringArray;
				try
				{
					bool active;
					TempCorrectionMaterial material;
					float corrCoefficient;
					// The first field is "No", "Al", "Cu" or otherwise a numeric user coefficient.
					switch (answerAsStringArray[0])
					{
						case "No":
							active = false;
							material = TempCorrectionMaterial.UserDefined;
							corrCoefficient = 0;
							break;
						case "Al":
							active = true;
							material = TempCorrectionMaterial.Aluminium;
							corrCoefficient = 0;
							break;
						case "Cu":
							active = true;
							material = TempCorrectionMaterial.Copper;
							corrCoefficient = 0;
							break;
						default:
							active = true;
							material = TempCorrectionMaterial.UserDefined;
							corrCoefficient = base.ToFloat(answerAsStringArray[0]);
							break;
					}
					float referenceTemp = base.ToFloat(answerAsStringArray[1]);
					bool t1 = false;
					bool t2 = false;
					bool t3 = false;
					bool extSensor = false;
					float extTemp = 0;
					// Fields from index 2 on are sensor tokens; anything other than T1, T2 or T3
					// is read as the external temperature.
					for (int i = 2; i < answerAsStringArray.Length; i++)
					{
						if (answerAsStringArray[i] == "T1")
						{
							t1 = true;
						}
						else if (answerAsStringArray[i] == "T2")
						{
							t2 = true;
						}
						else if (answerAsStringArray[i] == "T3")
						{
							t3 = true;
						}
						else
						{
							extTemp = base.ToFloat(answerAsStringArray[i]);
							// An external temperature of exactly 0 reads back as no external
							// sensor.
							if (extTemp != 0)
							{
								extSensor = true;
							}
						}
					}
					TempCorrection tc = new TempCorrection(active, material, corrCoefficient, referenceTemp, t1, t2, t3, extSensor, extTemp);
					return tc;
				}
				catch
				{
					// A parse failure returns a parameterless TempCorrection.
					return new TempCorrection();
				}
			}
			else
			{
				// Simulation reports correction off with no sensors.
				return new TempCorrection(false, TempCorrectionMaterial.UserDefined, 0, 0, false, false, false, false, 0);
			}
		}
		#endregion
		#region DB
		public int GetMeasurementCount()
		{
			if (base.Simulation == false)
			{
				return base.Execute("db count").AnswerAsInt;
			}
			else
			{
				return _nDBCountSimulation;
			}
		}
		public Measurement GetMeasurement(int index)
		{
			// db-query: db get <index> - result = measurement from database with index = <index>
			string data = GetMeasurementData(index)
				.Replace("Ω", "Ohm")
				.Replace('μ', 'u');
			Measurement measurement = new Measurement(data);
			return measurement;
		}
		public MeasurementSet GetAllMeasurements()
		{
			MeasurementSet data = new MeasurementSet();
			// The count is read once, then one "db get" query is sent per index from 0; in
			// simulation the three entries are built from empty text.
			int dbCount = GetMeasurementCount();
			for (int i = 0; i < dbCount; i++)
			{
				data.Measurements.Add(GetMeasurement(i));
			}
			return data;
		}
		public void DeleteMeasurement(int index)
		{
			if (Simulation == false)
			{
				base.Execute(String.Format("db del {0}", index));
			}
		}
		public void DeleteAllMeasurements()
		{
			if (Simulation == false)
			{
				base.Execute("db delall");
			}
		}
		#endregion
		#region REBOOT
		public void Reboot()
		{
			// Uses a default delay of 2000, passed unchanged in the reboot command.
			Reboot(2000);
		}

		public void Reboot(int delay)
		{
			if (base.Simulation == false)
			{
				base.Execute(String.Format("reboot {0}", delay));
			}
		}
		#endregion
		#region firmware update
		internal void UnzipFirmwareUpdate()
		{
			if (!Simulation)
			{
				base.Execute("unzipfu");
			}
		}
		#endregion
		#region Helper
		internal bool IsCF20Platform()
		{
			if (!Simulation)
			{
				// Only an exact "2.0" answer counts; simulation always returns true.
				return base.Execute("getcfplatform").Answer == "2.0";
			}
			else
				return true;
		}

		private string[] GetVersionInfo()
		{
			return base.Execute("?siver").AnswerAsStringArray;
		}

		public string GetMeasurementData(int index)
		{
			if (Simulation)
			{
				// Simulation has no stored data and returns an empty string.
				return String.Empty;
			}
			return base.Execute(String.Format("db get {0}", index)).Answer;
		}
		#endregion
	}
}
