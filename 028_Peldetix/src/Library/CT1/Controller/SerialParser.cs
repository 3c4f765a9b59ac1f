/*
 * Keeps one shared parser object that starts measurements and calibrations on the device-control
 * singleton and turns incoming serial messages into classifications and result records.
 * ProcessSerial finds the first registered prefix that begins field 0 of a message and returns its
 * classification. For measurement-type messages it also records the winding and transformer
 * temperature from the header. The SerialParser* methods then parse the numeric fields of a
 * message of a known type into a GotResultEventArgs. Winding, mode, last error and calibration
 * timing are instance state shared by all callers of GetInstance, and PtTemp is static.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CT1.MeasurementData;
using Peldetix.Library.CT1.Helper;
using Peldetix.Library.CT1.Serial;
using Peldetix.Library.CT1.Devices;
using Peldetix.Library.CT1.DeviceControl;
using Peldetix.Library.CT1.MeasurementWinding;
namespace Peldetix.Library.CT1.Controller
{
	public class SerialParser : SerialParser0MainSettings
	{
		#region Test

		/// <summary>
		/// Chooses the measure types in the Start* methods: Manual selects the M* variants, and any
		/// other value selects the automatic ones.
		/// </summary>
		LiveMeasurementControlMode _LiveMeasurementControlMode;
		Winding _w;
		public Winding _Winding
		{
			get => _w;
			// A null assignment is ignored, so a header that yields no winding keeps the previous
			// winding.
			private set { if (value != null) { _w = value; } }
		}

		#endregion
		#region Singleton

		static SerialParser _this = null;

		/// <summary>
		/// Creates the instance lazily in Auto mode on the first call, with no locking around the
		/// null check.
		/// </summary>
		public static SerialParser GetInstance()
		{
			if (_this == null)
				_this = new SerialParser(LiveMeasurementControlMode.Auto);

			return _this;
		}

		/// <summary>
		/// Overwrites the mode of the one shared instance on every call, so the latest caller's
		/// mode applies to all holders.
		/// </summary>
		public static SerialParser GetInstance(LiveMeasurementControlMode Mode)
		{
			var singleton = GetInstance();
			singleton._LiveMeasurementControlMode = Mode;

			return singleton;
		}
		#endregion

		#region calibration
		/// <summary>
		/// Zero means "not yet seeded"; Time2Calib treats it that way and stores the current tick
		/// count instead.
		/// </summary>
		private int lastCalibTiC;
		/// <summary>
		/// Interval between automatic calibrations in milliseconds: 10 * 60 * 1000 = 600000, or ten
		/// minutes.
		/// </summary>
		private int NextCalibTiC = 10 * 60 * 1000;
		#endregion

		#region Public
		/// <summary>
		/// Prefix table for ProcessSerial, filled on its first call; entries are tested in
		/// insertion order and the first match wins.
		/// </summary>
		List<SerParserClassification> List = new List<SerParserClassification>();

		private SerialParser(LiveMeasurementControlMode mode)
		{
			this._LiveMeasurementControlMode = mode;
			DeviceControlDev.CTT1_Flags.Calibrating.OnChange += (BoolFlag b) => { };
		}


		public Winding GetWinding()
		{
			return this._Winding;
		}

		public LiveMeasurementControlMode GetMode()
		{
			return this._LiveMeasurementControlMode;
		}

		/// <summary>
		/// The first call only seeds the timer and returns false. For example, seeded at tick 5000,
		/// a call at 605001 gives diff 600001 &gt; 600000 and returns true. The int subtraction
		/// keeps the difference correct across a TickCount wrap.
		/// </summary>
		private bool Time2Calib()
		{
			if (lastCalibTiC == 0)
			{
				lastCalibTiC = Environment.TickCount;
				return false;
			}
			var diff = Environment.TickCount - lastCalibTiC;
			if (diff > NextCalibTiC)
				return true;

			return false;
		}

		/// <summary>
		/// Restarts the ten-minute interval; StartCalibration calls it only after the device
		/// accepts a calibration.
		/// </summary>
		public void NewCalib()
		{
			lastCalibTiC = Environment.TickCount;
		}


		/// <summary>
		/// Does nothing while the device is not ready. With force, it requests a calibration right
		/// away and returns true whether or not the device accepted. Otherwise it requests one only
		/// when the interval has elapsed, and that path returns false.
		/// </summary>
		public bool StartCalibration(bool force)
		{
			var dc = DeviceControlDev.GetInstance();
			if (!dc.ActState.isReady())
				return false;

			if (force)
			{
				if (dc.StartCalibration(true))
					NewCalib();

				return true;
			}

			if (Time2Calib())
			{

				if (dc.StartCalibration(false))
					NewCalib();

				return false;
			}
			return false;
		}

		/// <summary>
		/// The mode and IncludeTR choose one of four measure types; for example, Auto with
		/// IncludeTR gives ADeExTr. The tap pair of wndng is sent as the outputs and Allwndng as
		/// the full list. The method returns true once the request is handed to the device, without
		/// checking what the device did.
		/// </summary>
		public bool StartMeasurement(Winding wndng, List<Winding> Allwndng,bool IncludeTR )
		{
			var dc = DeviceControlDev.GetInstance();
			if (wndng == null)
				return false;

			// Stored before starting so GetWinding reports the requested winding until a message
			// header replaces it.
			_Winding = wndng;
			MeasureParameter mp = new MeasureParameter();
			if (GetMode() == LiveMeasurementControlMode.Manual)
			{
				if (IncludeTR)
					mp.MeasureType = new CT1Cmd_MeasureType(eMeasureType.MDeExTr);
				else 
					mp.MeasureType = new CT1Cmd_MeasureType(eMeasureType.MDeEx);

			}
			else
			{
				if (IncludeTR)
					mp.MeasureType = new CT1Cmd_MeasureType(eMeasureType.ADeExTr);
				else
					mp.MeasureType = new CT1Cmd_MeasureType(eMeasureType.ADeEx);
			}
			mp.Outputs = new CT1Cmd_Outputs(wndng.TapHigh , wndng.TapLow);

			mp.OutputsList = Allwndng;

			dc.StartMeasurement(mp ,IncludeTR);
			return true;
		}

		/// <summary>
		/// Allowed only in Manual mode; otherwise it returns false without touching the device.
		/// </summary>
		public bool StartMeasurementManualImp(Winding wndng, List<Winding> Allwndng)
		{
			var dc = DeviceControlDev.GetInstance();
			if (wndng == null || GetMode() != LiveMeasurementControlMode.Manual)
				return false;

			_Winding = wndng;
			MeasureParameter mp = new MeasureParameter();
			mp.MeasureType = new CT1Cmd_MeasureType(eMeasureType.MDeTrNoSt);
			mp.Outputs = new CT1Cmd_Outputs(wndng.TapHigh, wndng.TapLow);

			mp.OutputsList = Allwndng;

			dc.StartMeasurement(mp, false);
			return true;
		}

		/// <summary>
		/// In Manual mode, Ux and Uh are ignored and no test voltage is set. In automatic mode, a
		/// positive Ux becomes the test voltage with TR_3M; otherwise a fixed 0.1 is used with
		/// TR_Uh. For example, Ux = 0 gives Utest 0.1. Uh is not read here.
		/// </summary>
		public bool StartMeasurementTRAuto(Winding wndng, List<Winding> Allwndng, double Ux , double Uh)
		{
			var dc = DeviceControlDev.GetInstance();
			if (wndng == null)
				return false;

			_Winding = wndng;
			MeasureParameter mp = new MeasureParameter();
			if (GetMode() == LiveMeasurementControlMode.Manual)
				mp.MeasureType = new CT1Cmd_MeasureType(eMeasureType.MDeTr);
			else
			{
				if (Ux > 0)
				{
					mp.Utest = new CT1Cmd_Utest(Ux);
					mp.MeasureType = new CT1Cmd_MeasureType(eMeasureType.TR_3M);
				}
				else
				{
					mp.Utest = new CT1Cmd_Utest(0.1);
					mp.MeasureType = new CT1Cmd_MeasureType(eMeasureType.TR_Uh);
				}
			}
			mp.Outputs = new CT1Cmd_Outputs(wndng.TapHigh, wndng.TapLow);
			mp.OutputsList = Allwndng;

			dc.StartMeasurement(mp, true);
			return true;
		}



		public void StopMeasurement()
		{
			var dc = DeviceControlDev.GetInstance();
			dc.Stop();
		}

		/// <summary>
		/// Last recognised error. SerialParserMeasError sets it on known error texts and
		/// SerialParserCommError sets it to CommError; other calls leave it unchanged.
		/// </summary>
		SerialParserMeasurementMessageClassification _error;
		/// <summary>
		/// Returns CommError for an empty field array or an unmatched type. An entry with a
		/// delegate returns the delegate's result; other entries return their fixed classification.
		/// </summary>
		public SerialParserMeasurementMessageClassification ProcessSerial(string[] msg_flds)
		{
			// The table is filled only once, on the first call.
			if (List.Count() == 0)
			{
				// Because matching uses StartsWith, any type beginning with "MP" is classified as
				// CommError.
				List.Add(new SerParserClassification("MP", SerialParserMeasurementMessageClassification.CommError));
				List.Add(new SerParserClassification("ERR", (string[] p) => { return SerialParserMeasError(p); }));
				List.Add(new SerParserClassification("HB_", SerialParserMeasurementMessageClassification.Heartbeat));
				List.Add(new SerParserClassification("MF_", SerialParserMeasurementMessageClassification.Finished));
				List.Add(new SerParserClassification("MDG_", SerialParserMeasurementMessageClassification.Degauss));
				List.Add(new SerParserClassification("MEX_", SerialParserMeasurementMessageClassification.Excitation));
				List.Add(new SerParserClassification("EXT_", SerialParserMeasurementMessageClassification.External));
				List.Add(new SerParserClassification("MTR_", SerialParserMeasurementMessageClassification.Turnsratio));
				List.Add(new SerParserClassification("EUL_", SerialParserMeasurementMessageClassification.MeasLimitUx));
				List.Add(new SerParserClassification("EIL_", SerialParserMeasurementMessageClassification.MeasLimitIx));
				List.Add(new SerParserClassification("CAL", SerialParserMeasurementMessageClassification.Calibration));
				List.Add(new SerParserClassification("SELFTEST", SerialParserMeasurementMessageClassification.SelfTest));
				List.Add(new SerParserClassification("DBG", (string[] p) => { return SerialParserMeasurementMessageClassification.Debug; }));
				List.Add(new SerParserClassification("FATAL", (string[] p) => { return SerialParserMeasurementMessageClassification.Debug; }));
			}

			if (msg_flds.Length == 0)
				return SerialParserMeasurementMessageClassification.CommError;
			var type = msg_flds[0];
			// Prefixes are tested with StartsWith, so a longer key placed after a shorter key it
			// extends could never match. The current keys do not overlap in that way.
			foreach (var entry in List)
			{
				if (type.StartsWith(entry.Key))
				{
					if (entry.Exec != null)
						return entry.Exec(msg_flds);

					switch (entry.Classification)
					{
						case SerialParserMeasurementMessageClassification.Degauss:
						case SerialParserMeasurementMessageClassification.Excitation:
						case SerialParserMeasurementMessageClassification.Turnsratio:
						case SerialParserMeasurementMessageClassification.Finished:
						case SerialParserMeasurementMessageClassification.Heartbeat:
						case SerialParserMeasurementMessageClassification.MeasLimitUx:
						case SerialParserMeasurementMessageClassification.MeasLimitIx:
						// Only these message kinds carry a header that updates the winding and
						// PtTemp. CAL, EXT and the delegate entries return without parsing it.
						case SerialParserMeasurementMessageClassification.SelfTest:
							//GetMeasuremant
							var info = SerialParserDriver.ParseHeader(msg_flds[0]);
							// An invalid header leaves the stored winding and temperature
							// unchanged.
							if (!info.invalid)
							{
								_Winding = info.Wndng;
								PtTemp = info.TrafoTemp;
							}
							break;
					}
					return entry.Classification;
				}
			}
			return SerialParserMeasurementMessageClassification.CommError;
		}
		#endregion

		/// <summary>
		/// Resolves the device-control singleton on every access instead of caching it.
		/// </summary>
		public DeviceControlDev dc { get { return DeviceControlDev.GetInstance(); } }
		/// <summary>
		/// Static, so the temperature from the latest valid header is shared across all instances
		/// and readers.
		/// </summary>
		public static double PtTemp { get; set; }

		/// <summary>
		/// Fills only Setup and TempTrafo from the header in field 0.
		/// </summary>
		public GotResultEventArgs SerialParserHeartbeatError(string[] msg_fields)
		{
			GotResultEventArgs result = new GotResultEventArgs();

			var info = SerialParserDriver.ParseHeader(msg_fields[0]);
			result.Setup = info.Wndng.ToString();
			result.TempTrafo = info.TrafoTemp;

			return result;
		}	

		public bool GetEmergencySwitchState()
		{
			return DeviceControlDev.CTT1_Flags.Emer.Value;
		}

		/// <summary>
		/// Always returns a Calibration result with header data. Fields 1, 2, 3 and 7 are read only
		/// when at least 8 fields are present, and fields 4 to 6 are skipped.
		/// </summary>
		public GotResultEventArgs SerialParserCalibration(string[] msg_fields)
		{
			GotResultEventArgs result = new GotResultEventArgs();
			result.MeasureState = MeasurementState.Calibration;
			var info = SerialParserDriver.ParseHeader(msg_fields[0]);
			result.Wndg = info.Wndng;
			result.TempTrafo = info.TrafoTemp;
			result.Setup = info.Wndng.ToString();

			if (msg_fields.Length >= 8)
			{
				ParameterHandling.GetValue(msg_fields[1], ref result.CalibState);
				ParameterHandling.GetValue(msg_fields[2], ref result.Uh_V);
				ParameterHandling.GetValue(msg_fields[3], ref result.Ux_V);
				ParameterHandling.GetValue(msg_fields[7], ref result.IxInt_A);
			}
			return result;
		}

		public string ErrorMessage { get; set; }




		/// <summary>
		/// Messages with fewer than 3 fields return false and leave the stored error unchanged.
		/// </summary>
		public bool SerialParserCommError(string[] msg_fields)
		{
			if (msg_fields.Length < 3)
				return false;
			_error = SerialParserMeasurementMessageClassification.CommError;
			return true;
		}

		/// <summary>
		/// Clears ErrorMessage first, so a message that is too short leaves it empty. For an
		/// unknown error text, ErrorMessage keeps the text, CommError is returned and the stored
		/// error is not changed. A known prefix such as "IxLim..." sets Err_IxLimit and returns it
		/// through GetError.
		/// </summary>
		protected SerialParserMeasurementMessageClassification SerialParserMeasError(string[] msg_fields)
		{
			ErrorMessage = "";
			if (msg_fields.Length < 2)
				return SerialParserMeasurementMessageClassification.CommError;

			ErrorMessage = msg_fields[1];
			if (msg_fields[1].StartsWith("UhLim"))
				_error = SerialParserMeasurementMessageClassification.Err_UhLimit;
			else if (msg_fields[1].StartsWith("IxLim"))
				_error = SerialParserMeasurementMessageClassification.Err_IxLimit;
			else if (msg_fields[1].StartsWith("Emerg"))
				_error = SerialParserMeasurementMessageClassification.Err_Emerg;
			else if (msg_fields[1].StartsWith("TrOvTmp"))
				_error = SerialParserMeasurementMessageClassification.Err_TrOvTemp;
			else if (msg_fields[1].StartsWith("Uearth"))
				_error = SerialParserMeasurementMessageClassification.Err_Uearth;
			else
				return SerialParserMeasurementMessageClassification.CommError;

			return GetError();
		}

		public SerialParserMeasurementMessageClassification GetError()
		{
			return _error;
		}



		/// <summary>
		/// Needs at least 16 fields and returns null for fewer. Field 0 must start with MDG, MEX,
		/// EIL or EUL, or an ArgumentException is thrown.
		/// </summary>
		public GotResultEventArgs SerialParserDegaussExci(string[] msg_fields)
		{
			//ICELINE>MDG_M101_A1B1C1_031_014_41.65_E_10.10_0005_1_1.000000_0.000441_10.043992_0.000434_0.000_0.000000_0.780_45_0_50.56_01.58
			//ICELINE>MDG_M101_A1B1C1_000_000_19.27_T_27.80_0003_1_27.803825_0.000012_8.589843_0.000000_0.000_0.000000_1.035_250_0_0.00_00.00
			if (msg_fields.Length < 16) return null;

			GotResultEventArgs result = new GotResultEventArgs();

			if (msg_fields[0].StartsWith("MDG"))
				result.MeasureState = MeasurementState.Degauss;
			else if (msg_fields[0].StartsWith("MEX"))
				result.MeasureState = MeasurementState.Excitation;
			else if (msg_fields[0].StartsWith("EIL"))
				result.MeasureState = MeasurementState.LimIx;
			else if (msg_fields[0].StartsWith("EUL"))
				result.MeasureState = MeasurementState.LimUx;
			else
				throw new ArgumentException("SerialParserDegauss()");


			var info = SerialParserDriver.ParseHeader(msg_fields[0]);
			result.TempTrafo = info.TrafoTemp;
			result.Setup = info.Wndng.ToString();
			result.Wndg = info.Wndng;

			ParameterHandling.GetValue(msg_fields[1], ref result.TimeRel);
			ParameterHandling.GetValue(msg_fields[2], ref result.Ix_A);
			ParameterHandling.GetValue(msg_fields[3], ref result.Ux_V);
			ParameterHandling.GetValue(msg_fields[4], ref result.UxSet_V);
			ParameterHandling.GetValue(msg_fields[5], ref result.Slope);
			ParameterHandling.GetValue(msg_fields[6], ref result.TrafoRange);
			ParameterHandling.GetValue(msg_fields[7], ref result.UhInt_V);
			ParameterHandling.GetValue(msg_fields[8], ref result.IxInt_A);
			ParameterHandling.GetValue(msg_fields[9], ref result.Uearth);

			ParameterHandling.GetValue(msg_fields[10], ref result.KP45_V_rought);
			// These three flags are true only when the field equals the exact text "45", "30" or
			// "11"; any other content gives false.
			result.BelowKP45 = (msg_fields[11] == "45");
			result.BelowKP30 = (msg_fields[12] == "30");
			result.BelowKP11 = (msg_fields[13] == "11");
			ParameterHandling.GetValue(msg_fields[14], ref result.ExciPhase);
			ParameterHandling.GetValue(msg_fields[15], ref result.Angle);

			// Keeps the signed voltage before the magnitudes are taken. For example, Ux
			// -3.14159265 gives Ux_Vsign -3.14159265 and Ux_V 3.1416 after rounding to 4 places.
			// Ix -0.0004414 becomes 0.000441 at 6 places.
			result.Ux_Vsign = result.Ux_V;
			result.Ux_V = Math.Abs(result.Ux_V);
			result.Ix_A = Math.Abs(result.Ix_A);
			result.Ix_A = Math.Round(result.Ix_A, 6);
			result.Ux_V = Math.Round(result.Ux_V, 4);
			// Set to NaN before Calc because this message carries no resistance.
			result.Rx = Double.NaN;
			result.Calc();

			// Only Degauss and Excitation get excitation result values; limit messages (LimIx,
			// LimUx) return with ResultValues as Calc left it.
			switch (result.MeasureState)
			{
				case MeasurementState.Degauss:
				case MeasurementState.Excitation:
					result.ResultValues = new MeasurementResultValuesAsExcitation(result.Ux_V, result.Ix_A, result.MeasureState, info.Wndng);
					result.ResultValues.AngleValue = result.Angle;
					break;
			}
			return result;
		}

		/// <summary>
		/// Needs at least 11 fields and returns null otherwise. The angle is adjusted before Calc
		/// and before building the turns-ratio result.
		/// </summary>
		public GotResultEventArgs SerialParserTurnsratio(string[] msg_fields)
		{
			// MTR_M101_B1A1_009_043_ 39.41_ R_0001.00_ 39.60_ 1.002545_001.41_000.000_00000.00_ 1.58_00.05

			if (msg_fields.Length < 11) return null;

			GotResultEventArgs result = new GotResultEventArgs();
			result.MeasureState = MeasurementState.Turnsratio;
			var info = SerialParserDriver.ParseHeader(msg_fields[0]);
			result.Wndg = info.Wndng;
			result.TempTrafo = info.TrafoTemp;
			result.Setup = info.Wndng.ToString();

			ParameterHandling.GetValue(msg_fields[1], ref result.TimeRel);
			ParameterHandling.GetValue(msg_fields[2], ref result.Uh_V);
			ParameterHandling.GetValue(msg_fields[3], ref result.Ux_V);
			ParameterHandling.GetValue(msg_fields[4], ref result.UxSet_V);
			ParameterHandling.GetValue(msg_fields[5], ref result.TR);
			ParameterHandling.GetValue(msg_fields[6], ref result.Uh_VDC);
			ParameterHandling.GetValue(msg_fields[7], ref result.IxInt_A);
			ParameterHandling.GetValue(msg_fields[8], ref result.Uearth);

			ParameterHandling.GetValue(msg_fields[9], ref result.UhInt_V);
			ParameterHandling.GetValue(msg_fields[10], ref result.Angle);

			// A negative ratio adds 180 degrees of phase, and the next two lines fold the angle
			// back into -180..180. For example, TR -1.0 with Angle 170 gives 350 and then -10,
			// while Angle -190 gives 170.
			if (result.TR < 0) result.Angle += 180;
			if (result.Angle > 180) result.Angle -= 360;
			if (result.Angle < -180) result.Angle += 360;


			result.Calc();
			result.ResultValues = new MeasurementResultValuesAsTurnsratio(result.Ux_V, result.Uh_V, result.TR, MeasurementState.Turnsratio, info.Wndng, result.Angle);

			return result;
		}

		/// <summary>
		/// Needs at least 9 fields. The result is reported in the Standby state, with Rx and TR set
		/// to NaN because a self-test carries neither.
		/// </summary>
		public GotResultEventArgs SerialParserSelftest(string[] msg_fields)
		{
			if (msg_fields.Length < 9) return null;

			GotResultEventArgs result = new GotResultEventArgs();

			if (msg_fields[0].StartsWith("SELFTEST"))
				result.MeasureState = MeasurementState.Standby;
			else
				throw new ArgumentException("SerialParserDegauss()");


			var info = SerialParserDriver.ParseHeader(msg_fields[0]);
			result.TempTrafo = info.TrafoTemp;
			result.Setup = info.Wndng.ToString();
			result.Wndg = info.Wndng;

			ParameterHandling.GetValue(msg_fields[1], ref result.TimeRel);
			ParameterHandling.GetValue(msg_fields[2], ref result.Ux_V);
			ParameterHandling.GetValue(msg_fields[3], ref result.Ix_A);
			ParameterHandling.GetValue(msg_fields[4], ref result.Uh_V);
			ParameterHandling.GetValue(msg_fields[5], ref result.IxInt_A);
			ParameterHandling.GetValue(msg_fields[6], ref result.UhInt_V);
			ParameterHandling.GetValue(msg_fields[7], ref result.Uh_VDC);
			ParameterHandling.GetValue(msg_fields[8], ref result.Uearth);


			result.Ux_Vsign = result.Ux_V;
			result.Ux_V = Math.Abs(result.Ux_V);
			result.Ix_A = Math.Abs(result.Ix_A);
			result.Rx = Double.NaN;
			result.TR = Double.NaN;
			result.Calc();

			switch (result.MeasureState)
			{
				case MeasurementState.Standby:
					result.ResultValues = new MeasurementResultValuesAsExcitation(result.Ux_V, result.Ix_A, result.MeasureState, info.Wndng);
					break;
			}
			return result;

		}

		/// <summary>
		/// Needs at least 10 fields. Field 5 selects the layout of fields 2, 3 and 6, while fields
		/// 1, 4 and 7 to 9 always mean the same.
		/// </summary>
		public GotResultEventArgs SerialParserEXT(string[] msg_fields)
		{

			if (msg_fields.Length < 10) return null;

			GotResultEventArgs result = new GotResultEventArgs();

			if (msg_fields[0].StartsWith("EXT"))
				result.MeasureState = MeasurementState.Excitation;
			else
				throw new ArgumentException("SerialParserDegauss()");


			var info = SerialParserDriver.ParseHeader(msg_fields[0]);
			result.MeasureState = MeasurementState.Degauss;
			result.TempTrafo = info.TrafoTemp;
			result.Setup = info.Wndng.ToString();
			result.Wndg = info.Wndng;

			ParameterHandling.GetValue(msg_fields[1], ref result.TimeRel);

			var MeasurementMode = 0;
			ParameterHandling.GetValue(msg_fields[5], ref MeasurementMode);
			// Modes 1 and 2 carry Uh and the turns ratio, so Ix is NaN. Mode 0 and any other value
			// carry Ix and Rx, so Uh is NaN.
			switch (MeasurementMode)
			{
				case 1:
				case 2:
					ParameterHandling.GetValue(msg_fields[2], ref result.Uh_V);
					ParameterHandling.GetValue(msg_fields[3], ref result.Ux_V);
					result.Ix_A = Double.NaN;
					ParameterHandling.GetValue(msg_fields[4], ref result.UxSet_V);
					ParameterHandling.GetValue(msg_fields[6], ref result.TR);
					break;
				case 0:
				default:
					ParameterHandling.GetValue(msg_fields[2], ref result.Ix_A);
					ParameterHandling.GetValue(msg_fields[3], ref result.Ux_V);
					result.Uh_V = Double.NaN;
					ParameterHandling.GetValue(msg_fields[4], ref result.UxSet_V);
					ParameterHandling.GetValue(msg_fields[6], ref result.Rx);
					break;
			}

			ParameterHandling.GetValue(msg_fields[7], ref result.UhInt_V);
			ParameterHandling.GetValue(msg_fields[8], ref result.IxInt_A);
			ParameterHandling.GetValue(msg_fields[9], ref result.Uearth);


			result.Calc();

			return result;
		}

		/// <summary>
		/// Pairs a message prefix with either a fixed classification or a delegate that computes it
		/// from the fields. The delegate form stores Unkn as its classification.
		/// </summary>
		private class SerParserClassification
		{
			public delegate SerialParserMeasurementMessageClassification delExec(string[] para);

			public string Key;
			public SerialParserMeasurementMessageClassification Classification;
			public delExec Exec;

			public SerParserClassification(string key, delExec act)
			{
				Key = key;
				Classification = SerialParserMeasurementMessageClassification.Unkn;
				Exec = act;
			}

			public SerParserClassification(string key, SerialParserMeasurementMessageClassification classifcation)
			{
				Key = key;
				Classification = classifcation;
				Exec = null;
			}

			public override string ToString()
			{
				// Delegate entries print a placeholder instead of their classification, for
				// example "ERR:()=>{}" next to "HB_:Heartbeat".
				return string.Format("{0}:{1}", Key, Exec != null ? "()=>{}" : Classification.ToString());
			}
		}
	}
}
