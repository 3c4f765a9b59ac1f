/*******************************************************************************
 * LDU-Module Functions.                                                        
*******************************************************************************/
using System.Windows.Forms;
using Peldetix.Library.SerialDriver;
namespace WR50.config
{
/// <summary>
/// Drives one LDU module over a GALDAVIK serial driver. SetMode only records a command and raises a
/// flag. Control sends that command once, and Query fills a list box with the version reply.
/// </summary>
public class ClModuleLDU :  ClModule
{

	/// <summary>
	/// SetMode has no case for eLDU_TestMode, so choosing it leaves strLDUMode as it was while
	/// still flagging a send.
	/// </summary>
	public enum eLDUModes
	{
		eLDU_Pnull,
		eLDU_Pmin,
		eLDU_Pmax,
		eLDU_PautoA,
		eLDU_PautoB,
		eLDU_TestMode
	}
	public enum eLDUStates
	{
		LDU_NotAvail = (-1),
		LDU_P_zero = 0,
		LDU_P_low = 1,
		LDU_P_high = 2,
		LDU_Protect = 5,
		LDU_AutoA_off = 10,
		LDU_AutoA_low = 11,
		LDU_AutoA_high = 12,
		LDU_AutoB_off = 20,
		LDU_AutoB_low = 21,
		LDU_AutoB_high = 22
	}

	/// <summary>
	/// The one-character command last chosen by SetMode; Control passes it to ExecCmd unchanged.
	/// </summary>
	public string strLDUMode;
	public double dblUldu;
	public double dblILdu;
	public ClModuleLDU.eLDUStates intStatus;
	public double dblTemp;
	
	bool bNewSetting;
	
	public ClModuleLDU(ISerialPort2 ser, GALDAVIK_Module unit)
	{
		Drv = new GALDAVIK_SerialDriver(ser, unit);
		Unit = unit;
	}
	/// <summary>
	/// Control runs straight after base initialisation, so a mode chosen before Init goes out at
	/// once if bModulePresent is already true.
	/// </summary>
	public void Init()
	{
		base.Init();
		Control();
	}
	public ClModuleLDU.eLDUModes SetMode
	{
		set
		{
			switch (value)
			{
				case eLDUModes.eLDU_Pnull:
					strLDUMode = "0";
					break;
				case eLDUModes.eLDU_Pmin:
					strLDUMode = "1";
					break;
				case eLDUModes.eLDU_Pmax:
					strLDUMode = "2";
					break;
				case eLDUModes.eLDU_PautoA:
					strLDUMode = "A";
					break;
				case eLDUModes.eLDU_PautoB:
					strLDUMode = "B";
					break;
			}
			bNewSetting = true;
		}
	}

	public void Control()
	{
		string strDataBack = "";
		if (bModulePresent == false)
			return;
		// The flag is cleared only after ExecCmd returns; while the module is absent the flag
		// stays set and the command waits for a later Control call.
		if (bNewSetting)
		{
			Drv.ExecCmd(strLDUMode);
			bNewSetting = false;
		}
		}
	public void Query(ref ListBox lst)
	{
		// The request is consumed before the presence check, so a query asked for while no module
		// is present is dropped and the list is left untouched.
		if (bMakeQuery)
		{
			bMakeQuery = false;
			if (bModulePresent == false)
				return;
			lst.Items.Clear();
			ClModule.QueryItem r = new ClModule.QueryItem(lst, Drv, Unit);
			r.g("v1");
		}
	}

} // end class
} // end ns class
