/*******************************************************************************
 * PCU-Module Functions.                                                        
*******************************************************************************/
using System;
using System.Windows.Forms;
using Peldetix.Library.SerialDriver;

namespace WR50.config
{
public partial class ClModulePCU : ClModule
{
	/// <summary>
	/// Status codes of the module; the gap before PCU_Stat_Unsafe makes it 16 rather than 8.
	/// </summary>
	public enum ePCUStates
	{
		PCU_Stat_Init = 0,
		PCU_Stat_On = 1,
		PCU_Stat_Rampe = 2,
		PCU_Stat_Off = 3,
		PCU_Stat_ProtCircuit = 4,
		PCU_Stat_Emergency = 5,
		PCU_Stat_Hot = 6,
		PCU_Stat_PowerFail = 7,
		PCU_Stat_Unsafe = 16
	}

	public enum ePCUMode
	{
		WR50_On = 0,
		WR50_kOhm_On = 1,
		WR50_Off = 2,
		WR50_OnHighLow = 3,
		WR50_Off_DelayedSafe = 4
	}
	public enum ePCUUnterbMode
	{
		PCU_U_Normal,
		PCU_U_Slow,
		PCU_U_Off
	}

	/// <summary>
	/// Backing fields for the setpoint properties below; each setter clamps where noted and raises
	/// bPCUNewSoll.
	/// </summary>
	private double _dblPCUISoll;
	private bool _bRangeHigh;
	private double _dblUmax;
	private double _dblPCUdIdtSoll;

	/// <summary>
	/// Raised by every setpoint setter, even when the value is unchanged, and cleared by Control
	/// after it sends Umax, current and dI/dt together.
	/// </summary>
	public bool bPCUNewSoll;
	
	bool bNewSetting;

	public short WR50On;
	string strWROnOffCmd;
	public double dblIoutfast;
	public double dblUWR50;
	public double dblTemp;
	public double dbllUDUT;
	public ClModulePCU.ePCUStates intStatus;
	public int Unsafe_1;
	public double LastCorrectRespond;
	public double dblPCUdIdtSoll {
		get {
			var result = _dblPCUdIdtSoll;
			return result;
		}
		set {
			_dblPCUdIdtSoll = value;
			bPCUNewSoll = true;
		}
	}
	public bool RangeHigh {
		get {
			var result = _bRangeHigh;
			return result;
		}
		set {
			_bRangeHigh = value;
			bPCUNewSoll = true;
		}
	}
	public double dblUmax {
		get {
			var result = _dblUmax;
			return result;
		}
		set {
			// Umax is held to 1..50, so the 55 written by InitPCU is stored as 50 and a value of 0
			// becomes 1.
			_dblUmax = Math.Max(1, Math.Min(50, value));
			bPCUNewSoll = true;
		}
	}
	public double dblPCUISoll {
		get {
			// The getter also floors at 0.001, so the field's default of 0 reads back as 0.001.
			var result = Math.Max(0.001, _dblPCUISoll);
			return result;
		}
		set {
			// Current is held to 0.001..102.4; for example, 200 is stored as 102.4.
			_dblPCUISoll = Math.Max(0.001, Math.Min(102.4, value));
			bPCUNewSoll = true;
		}
	}

	public ClModulePCU(ISerialPort2 ser, GALDAVIK_Module unit)
	{
		strWROnOffCmd = string.Empty;
		Unit = unit;
		Drv = new GALDAVIK_SerialDriver(ser, Unit);
	}
	/// <summary>
	/// Resets the module and reads its version, and treats any version above 0 as present. It then
	/// loads default setpoints and sends them through Control. The Off mode set last is only queued
	/// and goes out on the next Control call.
	/// </summary>
	public void InitPCU()
	{
		string strDataBack = string.Empty;
		string[] strData = new string[2];
		bModulePresent = false;
		Version.strVersion = "PCU-??";
		Reset();
		Version = GetVersion();
		if (Version.dblVersion > 0) bModulePresent = true;

		dblUmax = 55;
		dblPCUISoll = 5;
		dblPCUdIdtSoll = 100;
		bPCUNewSoll = true;
		Control();
		SetMode = ClModulePCU.ePCUMode.WR50_Off;
	}

	/// <summary>
	/// Stores WR50On and the command string without any serial I/O; the "On" modes differ only in
	/// the leading digit of the command.
	/// </summary>
	public ClModulePCU.ePCUMode SetMode {
		set {
			switch (value) {
				case ePCUMode.WR50_On:
					// Normal Working-Mode
					WR50On = 1;
					strWROnOffCmd = "1" + "On";
					break;
				case ePCUMode.WR50_kOhm_On:
					WR50On = 1;
					strWROnOffCmd = "2" + "On";
					break;
				case ePCUMode.WR50_OnHighLow:
					WR50On = 1;
					strWROnOffCmd = "5" + "On";
					break;
				case ePCUMode.WR50_Off:
					WR50On = 0;
					strWROnOffCmd = "0";
					break;
				case ePCUMode.WR50_Off_DelayedSafe:
					WR50On = 0;
					strWROnOffCmd = "0" + "u";
					break;
			}
			bNewSetting = true;
		}
	}

	/// <summary>
	/// Sends what is pending, once: the setpoints Umax (M0), current (M1 in the high range, M2 in
	/// the low range) and dI/dt (M3), then the switch mode. Does nothing until the module is found.
	/// </summary>
	public void Control()
	{
		if (bModulePresent == false)
			return;
		if (bPCUNewSoll)
		{
			Drv.ExecCmd("M0" + dblUmax.ToString(System.Globalization.CultureInfo.InvariantCulture));
			// Invariant culture keeps the decimal point as '.'. After InitPCU, with RangeHigh
			// false, the three commands are "M050", "M25" and "M3100".
			Drv.ExecCmd((RangeHigh ? "M1" : "M2") + dblPCUISoll.ToString(System.Globalization.CultureInfo.InvariantCulture));
			Drv.ExecCmd("M3" + dblPCUdIdtSoll.ToString(System.Globalization.CultureInfo.InvariantCulture));
			bPCUNewSoll = false;
		}
		// The switch command follows the setpoints, so the module already holds the new limits
		// when it is switched.
		if (bNewSetting)
		{
			Drv.ExecCmd(strWROnOffCmd);
			bNewSetting = false;
		}
	}

	public void Query(ref ListBox lst)
	{
		// The request is one-shot, and unlike Control this method does not check bModulePresent
		// before querying.
		if (bMakeQuery)
		{
			bMakeQuery = false;
			ClModule.QueryItem r = new ClModule.QueryItem(lst, Drv, Unit);
			QueryItem Selected = r;
			lst.Items.Clear();
			Selected.g("v1");
			Selected.g("m0");
			Selected.g("m1");
			Selected.g("m3");
			Selected.g("m5");
			Selected.g("i");
			Selected.g("r2");
		}
	}
	public void ChkModuleAlive()
	{
		if (bModulePresent == false)
			return;

		// More than 2000 ms since LastCorrectRespond triggers UnlockModul. Restarting the timer
		// afterwards limits unlocks to one per 2 s window.
		if ((Environment.TickCount - LastCorrectRespond) > 2000)
		{
			UnlockModul();
			LastCorrectRespond = Environment.TickCount;
		}
	}
	public int PCUUnterbMode
	{
		get {
			var result = _UnterM;
			return result;
		}
		// The setter stores the value and raises bNewUnterM.
		set {
			_UnterM = value;
			bNewUnterM = true;
		}
	}

	int _UnterM;
	bool bNewUnterM;

} // end class
} // end ns class
