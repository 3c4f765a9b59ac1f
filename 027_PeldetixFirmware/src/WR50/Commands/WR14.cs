/*
 * Drives a WR14 board through the serial command layer of GeneralBoard. Each public method sends
 * one BaseCommands.WR14 command through Execute and, where needed, parses the text left in
 * Response into enum values, a board type or a state struct. Most commands first call
 * CheckIsInvalid, which throws unless the shared Config has bWR14 set. getWR14Type retries the
 * query and falls back to WRType.Unknown instead of throwing.
 */
using System;

using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.WR50.BaseCommands;

namespace Peldetix.Firmware.WR50.Commands {
  public class WR14 : GeneralBoard {
    /// <summary>
    /// The Config singleton is captured once, when the board object is created.
    /// </summary>
    private Config _cfg = Config.GetInstance;

    /// <summary>
    /// Maps a power state to its short text by dropping the "ePwr" prefix; ePwrStbyPSAux has no
    /// case here, so it falls through and returns its full enum name.
    /// </summary>
    public string getPowerStateCMD(ePowerStates PowerState) {
      switch (PowerState) {
        case ePowerStates.ePwrActBat:
          return "ActBat";
        case ePowerStates.ePwrActAux:
          return "ActAux";
        case ePowerStates.ePwrActPS:
          return "ActPS";
        case ePowerStates.ePwrActPSAux:
          return "ActPSAux";
        case ePowerStates.ePwrOnAux:
          return "OnAux";
        case ePowerStates.ePwrOnBat:
          return "OnBat";
        case ePowerStates.ePwrOnPS:
          return "OnPS";
        case ePowerStates.ePwrOnPSAux:
          return "OnPSAux";
        case ePowerStates.ePwrStbyAux:
          return "StbyAux";
        case ePowerStates.ePwrStbyPS:
          return "StbyPS";
        case ePowerStates.ePwrStbyBat:
          return "StbyBat";
      }
      return PowerState.ToString();
    }

    
    public WR14( SerialPort Port ) : base( Port ) { }
    public WR14( SerialPort Port , bool Simulation) : base(Port,Simulation) { }

    /// <summary>
    /// Returns true when the config flag is set and throws InvalidOperationException otherwise, so
    /// callers use it only as a guard.
    /// </summary>
    private bool CheckIsInvalid() {
      var isInvalid = _cfg.bWR14;
			if (!isInvalid) {
				throw new InvalidOperationException("Invalid");
			}
			return isInvalid;
		}

    #region simple commands

    public void Shutdown() {
      CheckIsInvalid();
      Execute(BaseCommands.WR14.SetOff);
    }


    public void ShutdownSetRelaisOpen() {
      CheckIsInvalid();
      Execute(BaseCommands.WR14.SetOffRelaisOpen);
    }

    public void PowerOn() {
      CheckIsInvalid();
      Execute(BaseCommands.WR14.SetOn);
    }

    /// <summary>
    /// Set relais on or off.
    /// </summary>
    /// <param name="On">True=ON</param>
    private void SetRelais( BaseCommand Cmd , bool On ) {
      // Sends 3700 as the command argument for on and 0 for off.
      Execute(Cmd, On ? 3700 : 0);
    }

    /// <summary>
    /// Calls SetRelais directly, so this command is sent without the bWR14 check.
    /// </summary>
    public void SetTCOut( bool On ) {
      SetRelais(BaseCommands.WR14.SetTCOut , On);
    }

    public void SetRelaisB( bool On ) {
      SetRelais(BaseCommands.WR14.SetRelBOut , On);
    }

    public class WRType {
      public string Name;
      public bool hasBattery;
      public bool isRack;
      public int Code;
      /// <summary>
      /// Code -1 matches no entry in AllWR14, so FindType never returns it; getWR14Type hands it
      /// out only as its fallback.
      /// </summary>
      public static WRType Unknown = new WRType(-1 , "WR14" , false , false);
      public WRType( int Code , string Name , bool hasBattery , bool isRack ) {
        this.Code = Code; this.Name = Name; this.hasBattery = hasBattery; this.isRack = isRack;
      }
      public static WRType[] AllWR14 = {
        new WRType( 1, "WR14" , true , false ) ,
        new WRType( 2 , "WR14R" , false , true ) ,
        new WRType( 3 , "WR14RB" , true , true ) };

      /// <summary>
      /// Linear search by code; returns null for any code not listed, for example 4.
      /// </summary>
      public static WRType FindType( int code ) {
        foreach (var type in AllWR14) {
          if (code == type.Code) return type;
        }
        return null;//do not forget unknown types in your code, to implement a manual type selection in such case
      }
    }

    /// <summary>
    /// Returns the configured WR14 Board Type. 
    /// If the answer cannot be understood , WRType.Unknown is returned.
    /// </summary>
    /// <returns></returns>
    public WRType getWR14Type() {
      var retry_count = 0;
      WRType result = null;
      // Runs four times at most (retry_count 0 to 3). A failed Execute, an unparsable response and
      // an unknown code all cause another try, because exceptions are swallowed.
      do {
        try {
          Execute(BaseCommands.WR14.GetWR14Type);
          int value = Convert.ToInt16(base.Response);
          result = WRType.FindType(value);
          if (result != null) return result;
        } catch {}
        retry_count++;
      } while (retry_count <= 3);
      return WRType.Unknown;
    }

    #endregion simple commands
    #region enums

    public enum Channel : byte {
      Charge,
      Battery,
      PS,
      Aux,
    }

    public enum ePowerCommands {
      eCmdOff,
			eCmdOn,
    }

    // ReSharper disable InconsistentNaming
    public enum ePowerStates : short {
      ePwrStbyPS,
      ePwrStbyBat,
      ePwrStbyAux,
      ePwrStbyPSAux,
      ePwrOnPS,
      ePwrOnBat,
      ePwrOnAux,
      ePwrOnPSAux,
      ePwrActPS,
      ePwrActBat,
      ePwrActAux,
      ePwrActPSAux
    }
    // ReSharper restore InconsistentNaming

    public enum eBackgroundOptions {
      Off,
      Middle ,
      Full
    }

    #endregion enums

    #region getState
    public WR14State getState() {
      CheckIsInvalid();
      WR14State result = new WR14State();
      Execute(BaseCommands.WR14.GetState);
      // The response is expected as at least three comma-separated fields; fewer fields make the
      // indexing below throw.
      String[] Values = Response.Split(new char[] { ',' });
      var powerState = Convert.ToInt32(Values[0]);
      // The low nibble is the power state and bit 0x10 the charger flag: 21 (0x15) gives ePwrOnBat
      // with ChargerOn true.
      result.PowerState = (ePowerStates)(powerState & 0x0F);
      result.ChargerOn = (powerState & 0x10) == 0x10;
      // Takes the character code of the first character, not its digit value; for '0' to '9' (0x30
      // to 0x39) the low nibble still equals the digit, so '3' sets KeyOn and InKontakt.
      var keyState = Convert.ToInt32(Values[1].ToCharArray()[0]);
      result.KeyOn = !((keyState & 0x1) == 0);
      result.InKontakt = !((keyState & 0x2) == 0);
      result.Jumper1 = !((keyState & 0x4) == 0);
      result.Jumper2 = !((keyState & 0x8) == 0);
      result.UBat = Convert.ToInt32(Values[2]);
      return result;
    }

		#endregion
    #region structures

    /// <summary>
    /// Filled by getState; UBat holds the third response field as an integer without scaling.
    /// </summary>
    public struct WR14State {
      public ePowerStates PowerState;
      public bool ChargerOn;
      public bool KeyOn;
      public bool InKontakt;
      public bool Jumper1;
      public bool Jumper2;
      public int UBat;
    }
    #endregion structures
  }
}
