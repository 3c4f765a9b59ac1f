/*
 * Runs a measurement device over one serial port shared by several board command objects. A
 * background thread polls the boards about every 250 ms, advances a main and sub state machine
 * (Off, Charge, On, Discharge, Problem, Demag, ChangeIset) and turns measured voltage and current
 * into per-channel resistance values. Initialize must run first: it opens the port, builds the
 * board objects with common Executing, Executet and CommandError handlers, detects the hardware
 * type and then starts ThreadProc. If simulation is enabled and the PCU version read reaches its
 * third attempt, modelled current, voltage and temperatures replace the board reads. Callers read
 * the shared _Result and _Measurement structs through accessors and wait on three AutoResetEvents
 * that the thread sets.
 */
using System;
using System.Text;
using Peldetix.Firmware.WR50.BaseCommands;
using Peldetix.Firmware.WR50.Commands;
using System.Threading;
using Resco.Controls.CommonControls;
using System.IO.Ports;
using Peldetix.Firmware.WR50.DevControl;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using System.Windows.Forms;
using IU = Peldetix.Firmware.WR50.Commands.IU;
using LDU = Peldetix.Firmware.WR50.Commands.LDU;
using PCU = Peldetix.Firmware.WR50.Commands.PCU;
using UU = Peldetix.Firmware.WR50.Commands.UU;
using WR14 = Peldetix.Firmware.WR50.Commands.WR14;
using FCI = Peldetix.Firmware.WR50.Commands.FCI;
using Global = Peldetix.Firmware.WR50.Commands.Global;
using VersionInfo = Peldetix.Firmware.WR50.Commands.VersionInfo;
using BaseCommand = Peldetix.Firmware.WR50.BaseCommands.BaseCommand;
using ResponseCode = Peldetix.Firmware.WR50.BaseCommands.ResponseCode;

namespace Peldetix.Firmware.WR50.DevControl
{
  /// <summary>
  /// Singleton controller, reached through GetInstance. Apart from the accessors and flags that
  /// callers set, all its state is changed by the thread that ThreadProc runs.
  /// </summary>
  public class DeviceControl : IDisposable
  {
    private const int SYNC_TIME = 266;
    private const int TIME_LIMIT_QUEUE = 80;
    /// <summary>
    /// Number of failed re-unlock attempts, counted across all channels in GetUUResults, after
    /// which a channel other than channel 0 is marked NotAvailable.
    /// </summary>
    private const int TIME_LIMIT_BREAK = 10;
    /// <summary>
    /// Upper bound in milliseconds on one WaitForNewResults poll. ThreadProc also sleeps this long
    /// when the wait throws.
    /// </summary>
    private const int WAITFORRESULT_TIMEOUT = 440;
    private const byte TEMP_REQUEST_CYCLE = 4;
    /// <summary>
    /// HandleStatus takes the result counter modulo this value and signals a new result on four of
    /// each 15 residues.
    /// </summary>
    private const byte RESULT_EVENT_CYCLE = 15;
    private const byte TEMPERATURE_EVENT_CYCLE = 12;
    private const byte NUM_OF_TEMP_CHANNELS = 3;

    /// <summary>
    /// Simulated coil current carried from one simulation step to the next. It starts at 0.1 and is
    /// overwritten after each integration step in SimCommandCharge and SimCommandDischarge.
    /// </summary>
    private float _Iold = 100e-3f;

    /// <summary>
    /// Countdown that WRMUX_evtWRMuxProtect sets to 3. ATOSHandler decrements it once per cycle, so
    /// ProtectActive stays true for three cycles after each mux protect event.
    /// </summary>
    private int WRMuxProtectActivated;
    private bool CrowBarDetectActive;
    private Peldetix.Library.CE.SerialPort.WR.SerialPortWRMUXProvider MuxProv;
    private bool _AllWRChannelsDisable;
    /// <summary>
    /// State counter for CheckPowerSupplyOff: 0 to 4 is the start-up check after the PCU turns On
    /// and 10 to 14 is the check after a power-off sign was seen. Any other value is reset to 0.
    /// </summary>
    private int CPSOCnt;
    public Result _Result;
    public volatile bool QueryVersions;
    /// <summary>
    /// Singleton instance. It is created by GetInstance, cleared by Close, and read directly by the
    /// static IsSafeUserActions and SerialNumber members.
    /// </summary>
    public static DeviceControl _this;
    private int _UChannels;
    private float _GinputKorr;
    private MeasurementData _Measurement;
    private BaseCommand _Command;
    private string _Response;
    private ResponseCode _ResponseCode;
    /// <summary>
    /// Counts GetResults calls. The temperatures are read when it equals 4, then it is set to 0 and
    /// incremented again.
    /// </summary>
    private byte _TempCounter;
    /// <summary>
    /// Incremented only by RefreshResults, so cycles that time out do not advance it. CommandOn's
    /// Init step resets it to 0 when averaging starts.
    /// </summary>
    private int _MeasurementDataCounter;
    /// <summary>
    /// Held as a field so that NewMainStatus and SubStatus assignments change this struct in place.
    /// Reading it through a property would change a copy instead.
    /// </summary>
    private StatusControl _Status;
    private float _fTempKorr = 1f;
    private float _fLengthKorr = 1f;
    private bool _StoreResults;
    private eEventMessage _lastEventMessage;
    private StringBuilder _lastDebugMessage;
    private Exception _lastException;
    private int _ReInitCounter;
    private int _FailCounter;
    private int _CounterOn;
    private Config _cfg;
    private SerialPort _portBoards;
    private Global _Global;
    public IU _IU;
    public LDU _LDU;
    public PCU _PCU;
    public UU[] _UU;
    private WR14 _WR14;
    public FCI _FCI;
    private Filter[] _UUFilter;
    private Thread _t;
    private AutoResetEvent _sigNewResult;
    private AutoResetEvent _sigNewStatus;
    private AutoResetEvent _sigNewDebug;
    /// <summary>
    /// Set by the Range setter and cleared by StatusHandler, CommandOff or a Status change to
    /// Charge, whichever handles the new value first.
    /// </summary>
    private bool _NewRangeValue;
    public IdleManager _IdleManager;
    private WR14.WRType _WR14Type;
    public delCommand OnCommandDemag;
    public delCommand OnMainLoop;
    private object mutex = new object();
    private PCU.eSaveStatus oldSaveStatus = PCU.eSaveStatus.Unknown;
    private float _Umax;
    private float _Range;
    /// <summary>
    /// Counts consecutive Off or Problem Idle cycles in which the PCU reports Safe. It is not
    /// counted when the configuration has bWR14 set. The relays open on the cycle where it reaches
    /// 19.
    /// </summary>
    private int OffTimer;
    public bool Recalib;
    public bool ReSync;
    /// <summary>
    /// Resistance, current and voltage from the previous CheckTrafoCharged call. The resistance
    /// starts at 1e9 after a reset so that the first comparison never counts as stable.
    /// </summary>
    private float CTC_Rx_1;
    private float CTC_Ix_1;
    private float CTC_Ux_1;
    private int CTC_cnt;
    private int CTC_StartTime;

    #region Simulation related
    /// <summary>
    /// Model parameters for the simulated load. InitSimulation leaves the inductance limits at
    /// zero, and SimCommandCharge fills in the real values on each call.
    /// </summary>
    private DeviceControl.SimulationValues _SimulationValues;
    /// <summary>
    /// Counts simulated Ready cycles in which CheckTrafoCharged returned true. A false result does
    /// not reset it, and it is set to 0 again at Wait3.
    /// </summary>
    int CntVerz = 0;

    /// <summary>
    /// One-shot timer that SimCommandOn starts with 2000 ms in Init and polls with IF_End in Wait1.
    /// </summary>
    private Peldetix.Library.CE.Misc.TimerTick CommandOnTimer = new Peldetix.Library.CE.Misc.TimerTick(0);

    public struct SimulationChannelData
    {
      public float Tanf;
      public float tau;
      public float resistor;
    }
    public struct SimulationValues
    {
      public SimulationChannelData[] UU;
      public float Rs;
      public float Lmax;
      public float ILmax;
      public float Tamb;
      public float Tk_Mat;
    }
    DateTime _MeasurementStart;
    float[] oldResistors;

    /// <summary>
    /// Sizes both simulation arrays at three entries, independent of _UChannels. getOhms and
    /// SimCommandOn index them by channel up to _UChannels.
    /// </summary>
    private void InitSimulation()
    {
      oldResistors = new float[3];

      _SimulationValues = new SimulationValues();
      _SimulationValues.ILmax = 0f;
      _SimulationValues.Lmax = 0f;
      _SimulationValues.Rs = 0f;
      _SimulationValues.UU = new SimulationChannelData[3];
    }
    /// <summary>
    /// Simulation counterpart of MainDispatch, selected by StatusHandler when SimulationActive is
    /// set. Demag falls back to Off in the same way when no handler is attached.
    /// </summary>
    private void SimMainDispatch()
    {
      switch (this.Status)
      {
        case eDeviceStatus.Off:
          SimCommandOff();
          break;
        case eDeviceStatus.Charge:
          SimCommandCharge();
          break;
        case eDeviceStatus.On:
          SimCommandOn();
          break;
        case eDeviceStatus.Discharge:
          SimCommandDischarge();
          break;
        case eDeviceStatus.Problem:
          SimCommandProblem();
          break;
        case eDeviceStatus.Demag:
          if (null != OnCommandDemag)
            OnCommandDemag();
          else
            this.Status = eDeviceStatus.Off;
          break;
        case eDeviceStatus.ChangeIset:
          SimCommandIChange();
          break;
      }
    }
    private void SimCommandOff()
    {
      _Result.IU.Itest = 0f;
      _Result.PCU.Uout = 0f;
      _Result.PCU.Status = new PCU.Status(PCU.eFunctionStatus.Off, PCU.eSaveStatus.Safe);

      _Measurement.bStoreResults = false;
      _Measurement.bShowResults = false;
    }
    /// <summary>
    /// Ramps the simulated current toward Range with 15 integration steps per cycle. Below Range
    /// the drive voltage comes from UKniel, and the current rises by (U - I*R) / L * 0.017777778,
    /// never dropping and never passing Range. Example with three channels, _Iold 0.1 and Range 10:
    /// UKniel gives 50, Inductivity gives 80*0.5 = 40, getOhms gives 0.368521, so u_L = 49.963 and
    /// the step is 49.963/40*0.017777778 ≈ 0.0222, giving 0.1222.
    /// </summary>
    private void SimCommandCharge()
    {
      _Result.PCU.Status.FunctionStatus = PCU.eFunctionStatus.On;
      _Result.PCU.Status.SaveStatus = PCU.eSaveStatus.Unsafe;

      this._SimulationValues.ILmax = 0.2f;
      this._SimulationValues.Lmax = 80f;
      this._SimulationValues.Rs = 0.02f;

      this._SimulationValues.UU = new SimulationChannelData[3];

      this._SimulationValues.UU[0].resistor = 0.02512f;
      this._SimulationValues.UU[0].Tanf = 80f;
      this._SimulationValues.UU[0].tau = 1000f;
      this._SimulationValues.UU[1].resistor = 0.111945f;
      this._SimulationValues.UU[1].Tanf = 79f;
      this._SimulationValues.UU[1].tau = 900f;
      this._SimulationValues.UU[2].resistor = 0.211456f;
      this._SimulationValues.UU[2].Tanf = 80f;
      this._SimulationValues.UU[2].tau = 1000f;
      this._SimulationValues.Tamb = 25f;
      this._SimulationValues.Tk_Mat = 234.5f;

      // Fifteen sub-steps per 250 ms cycle. The loop ends early once the current equals Range
      // exactly.
      for (int cycleCount = 1; cycleCount <= 15; cycleCount++)
      {
        float tempNewI;
        float dy;
        if (_Iold < this._Range)
        {
          dy = UKniel(_Iold);
          this._Result.PCU.Uout = dy;

          float sim_inductivity = Inductivity(_Iold);
          float sim_Ohm = getOhms();
          float u_R = _Iold * sim_Ohm;
          float u_L = (dy - u_R);
          float u_t = u_L / sim_inductivity * 0.017777778f;

          tempNewI = _Iold + Math.Max(0f, u_t);
          tempNewI = Math.Min(_Range, tempNewI);
          this._Result.IU.Itest = tempNewI;
        }
        else if (_Iold > this._Range)
        {
          // Above Range (for example after Range is lowered) there is no drive voltage. The
          // current decays by the Uldu voltage plus the resistive drop over the inductance and is
          // held at zero or above.
          this._Result.PCU.Uout = 0f;
          float u_R;
          float dydx = Uldu(_Iold);
          float sim_inductivity = Inductivity(_Iold);
          float sim_Ohm = this.getOhms();
          u_R = dydx + (_Iold * sim_Ohm);

          float u_t = u_R / sim_inductivity * 0.017777778f;

          tempNewI = _Iold - u_t;
          tempNewI = Math.Max(0f, tempNewI);
          this._Result.IU.Itest = tempNewI;
        }
        else
        {
          // At exactly Range only the resistive voltage remains, and the loop stops with the
          // current unchanged.
          this._Result.PCU.Uout = _Iold * this.getOhms();
          break;
        }
        // dIRat is the current as a percentage of the set current. For example, 5 A with fSkalIRat
        // = 100/10 gives 50.
        this._Measurement.dStrom = this._Result.IU.Itest;
        this._Measurement.dIRat = this._Measurement.dStrom * this._Result.PCU.fSkalIRat;
        _Iold = _Result.IU.Itest;
      }

      // Sub-state sequence for simulated charging: Init or Wait1 record the start time and seed
      // the temperatures, Wait2 passes through, Wait3 resets the charge detector and Ready waits
      // for it.
      switch (this._Status.SubStatus)
      {
        case eDeviceSubStatus.Init:
        case eDeviceSubStatus.Wait1:
          this._MeasurementStart = DateTime.Now;

          this._Measurement.fTemp1 = this._SimulationValues.UU[0].Tanf;
          this._Measurement.fTemp2 = this._SimulationValues.UU[0].Tanf;
          this._Measurement.fTemp3 = this._SimulationValues.Tamb;

          // fSkalIRat = 100 / Isoll is used later by GetCurrentPercent and the dIRat values. For
          // example, Range 10 gives 10.
          this._Result.PCU.Isoll = (float)this._Range;
          this._Result.PCU.fSkalIRat = 100 / this._Result.PCU.Isoll;

          this._Measurement.bShowResults = false;
          this._Measurement.bStoreResults = false;
          this._Status.SubStatus = eDeviceSubStatus.Wait2;
          break;
        case eDeviceSubStatus.Wait2:
          _Measurement.bStoreResults = false;
          this._Status.SubStatus = eDeviceSubStatus.Wait3;
          break;
        case eDeviceSubStatus.Wait3:
          this._Status.SubStatus = eDeviceSubStatus.Ready;
          this.CheckTrafoCharged(true);
          CntVerz = 0;
          break;
        case eDeviceSubStatus.Ready:
          // On the fifth Ready cycle in which the charge check passes, the measurement is cleared
          // and the state moves straight to On without going through the Status setter.
          if (this.CheckTrafoCharged(false))
          {
            CntVerz++;
            if (CntVerz > 4)
            {
              this._Measurement.Clear(this._UChannels);
              this._Status.NewMainStatus(DeviceControl.eDeviceStatus.On);
            }
          }
          break;
      }
    }
    private void SimCommandIChange()
    {
      this._Status.NewMainStatus(DeviceControl.eDeviceStatus.Charge);
    }
    /// <summary>
    /// Produces simulated readings while On. Each channel's temperature decays from Tanf toward
    /// Tamb with time constant tau, its resistor is scaled by the temperature factor, the result is
    /// smoothed, and the resistances are rebuilt from the voltage and current that the smoothed
    /// value implies.
    /// </summary>
    private void SimCommandOn()
    {
      float elapsedSeconds;
      TimeSpan y;
      float newTemp = 0;
      if (Main._ModeIntervalPreStartTimer)
        y = System.DateTime.Now - Main._ModeIntervalStartTime;
      else
        y = DateTime.Now - this._MeasurementStart;
      // Elapsed time is rounded to whole seconds. It counts from the interval start in Main when
      // that pre-start timer is active, otherwise from the charge start recorded in
      // SimCommandCharge.
      elapsedSeconds = System.Convert.ToInt32(y.TotalSeconds);

      this._Result.PCU.Uout = (this._Iold * this.getOhms());

      this._Measurement.dStrom = this._Result.IU.Itest;
      for (int i = 0; i < this._UChannels; i++)
      {
        // Exponential cooling curve. For channel 0 at 1000 s: 25 + (80 - 25) * e^-1 ≈ 45.23.
        newTemp = _SimulationValues.Tamb +
                 (_SimulationValues.UU[i].Tanf - _SimulationValues.Tamb) *
                 (float)Math.Exp(-elapsedSeconds / _SimulationValues.UU[i].tau);

        // Resistance ratio from the material constant Tk_Mat. With 45.23 this is (45.23 + 234.5) /
        // (25 + 234.5) ≈ 1.078, so channel 0's 0.02512 becomes about 0.0271.
        float Temp_BET1 = (newTemp + _SimulationValues.Tk_Mat) / (_SimulationValues.Tamb + _SimulationValues.Tk_Mat);

        float new_RS2 = _SimulationValues.UU[i].resistor * Temp_BET1;

        this._Measurement.Ch[i].dSpannung = this._Result.PCU.Uout;
        // The status is set to Ok just before the check, so every simulated channel takes the
        // measurement branch.
        this._Result.UU[i].ChannelStatus = eChannelState.Ok;

        if (this._Result.UU[i].ChannelStatus == eChannelState.Ok)
        {
          // On the first call the smoothed value starts 5 % above the target. It then moves 20 %
          // of the remaining gap per cycle, so the first output is 1.04 times the target.
          if (this.oldResistors[i] == 0)
            this.oldResistors[i] = new_RS2 * 1.05f;

          this.oldResistors[i] += 0.2f * (new_RS2 - this.oldResistors[i]);
          new_RS2 = this.oldResistors[i];


          this._Measurement.Ch[i].dSpannung = new_RS2 * this._Measurement.dStrom;  // U = R * I
          this._Measurement.Ch[i].bValid = true;
          this._Measurement.Ch[i].dWidUnkorrigiert_1 = this._Measurement.Ch[i].dWidUnkorrigiert;
          // Zero current leaves the division undefined, so all three resistances are set to
          // float.MaxValue, the same as on the board path.
          if (this._Measurement.dStrom != 0)
          {
            float new_Rx;
            new_Rx = this._Measurement.Ch[i].dSpannung / this._Measurement.dStrom;   // R = U / I
            // The uncorrected value stays uncorrected as on the board path (GetResults); the
            // length factor is applied once, to dWidKorrLC/dWidKorrLCTC below.
            if (new_Rx == 0)
              new_Rx = 1e-12f;

            this._Measurement.Ch[i].dWidUnkorrigiert = new_Rx;

            if (float.IsNaN(this._Measurement.Ch[i].dWidUnkorrigiert))
              this._Measurement.Ch[i].dWidUnkorrigiert = 1e-9f;

            this._Measurement.Ch[i].dWidKorrLC = this._Measurement.Ch[i].dWidUnkorrigiert * this._fLengthKorr;
            this._Measurement.Ch[i].dWidKorrLCTC = this._Measurement.Ch[i].dWidUnkorrigiert * this._fLengthKorr * this._fTempKorr;
          }
          else
          {
            this._Measurement.Ch[i].dWidUnkorrigiert = float.MaxValue;
            this._Measurement.Ch[i].dWidKorrLCTC = float.MaxValue;
            this._Measurement.Ch[i].dWidKorrLC = float.MaxValue;
          }
        }
      }
      // newTemp is the value from the last channel in the loop. The first branch is taken only
      // when channel 0's starting temperature equals ambient, which the SimCommandCharge values do
      // not produce.
      if (this._SimulationValues.Tamb == this._SimulationValues.UU[0].Tanf)
      {
        this._Measurement.fTemp1 = SimulateTemperature(newTemp, this._Measurement.fTemp1, 0f, -0.02f);
        this._Measurement.fTemp2 = SimulateTemperature(newTemp, this._Measurement.fTemp2, 0f, 0.01f);
      }
      else
      {
        this._Measurement.fTemp1 = SimulateTemperature(newTemp, this._Measurement.fTemp1, 0f, 0.001f);
        this._Measurement.fTemp2 = SimulateTemperature(newTemp, this._Measurement.fTemp2, 0f, -0.001f);
      }

      // The third sensor follows ambient at 1 % below it.
      this._Measurement.fTemp3 = SimulateTemperature(this._SimulationValues.Tamb, this._Measurement.fTemp3, 0f, -0.01f);

      // Sub-state sequence when simulated On: Init shows results and starts a 2 s timer, Wait1
      // waits for it to end, Wait3 passes through and Ready enables storing.
      switch (this._Status.SubStatus)
      {
        case eDeviceSubStatus.Init:
          this._Measurement.bShowResults = true;
          this.CommandOnTimer.Begin(2000);
          this._Status.SubStatus = DeviceControl.eDeviceSubStatus.Wait1;
          break;
        case eDeviceSubStatus.Wait1:
          if (this.CommandOnTimer.IF_End())
            this._Status.SubStatus = eDeviceSubStatus.Wait3;
          break;
        case eDeviceSubStatus.Wait2:
          this._Measurement.bShowResults = true;
          this._Measurement.bStoreResults = false;
          this._Status.SubStatus = eDeviceSubStatus.Wait3;
          break;
        case eDeviceSubStatus.Wait3:
          this._Status.SubStatus = eDeviceSubStatus.Ready;
          break;
        case eDeviceSubStatus.Ready:
          this._Measurement.bShowResults = true;
          this._Measurement.bStoreResults = true;
          break;
      }
    }
    /// <summary>
    /// Discharges the simulated coil with 15 steps per cycle. The step factor 0.07111111 is four
    /// times the charging factor, so the current falls faster than it rose. When the current
    /// reaches zero the state moves to Off.
    /// </summary>
    private void SimCommandDischarge()
    {
      this._Measurement.bShowResults = false;
      this._Measurement.bStoreResults = false;
      float x;
      float dydx;
      float tempNewI;
      for (int cycleCount = 1; cycleCount <= 15; cycleCount++)
      {
        if (this._Iold > 0)
        {
          this._Result.PCU.Uout = 0;
          dydx = Uldu(this._Iold);
          x = Inductivity(this._Iold);
          float u_R;
          u_R = dydx + (_Iold * this.getOhms());

          float u_t = u_R / x * 0.07111111f;

          tempNewI = this._Iold - u_t;
          tempNewI = Math.Max(0f, tempNewI);
          this._Result.IU.Itest = tempNewI;
        }
        else
        {
          this._Result.IU.Itest = 0f;
          this._Result.PCU.Uout = 0f;
          // NewMainStatus resets the sub-state to Init. Any steps left in the loop then repeat
          // this branch, because the current stays at zero.
          this._Status.NewMainStatus(DeviceControl.eDeviceStatus.Off);
        }
        this._Iold = this._Result.IU.Itest;
      }
    }
    /// <summary>
    /// Handles only Init, where it zeroes the output voltage and the results of Ok channels and
    /// then parks in Idle. Idle has no work in simulation.
    /// </summary>
    private void SimCommandProblem()
    {
      switch (this._Status.SubStatus)
      {
        case eDeviceSubStatus.Init:
          this._Result.PCU.Uout = 0f;
          for (byte i = 0; i < this._UChannels; i++)
          {
            if (this._Result.UU[i].ChannelStatus == eChannelState.Ok)
            {
              this._Result.UU[i].Utest = 0f;
              this._Measurement.Ch[i].dWidUnkorrigiert = 0f;
              this._Measurement.Ch[i].dWidKorrLCTC = 0f;
              this._Measurement.Ch[i].dWidKorrLC = 0f;
            }
          }
          this._Status.SubStatus = eDeviceSubStatus.Idle;
          break;
      }
    }

    #region Simulation Helper
    /// <summary>
    /// Fills the version fields with fixed values so that the type checks and screens have data
    /// without boards. Each channel's board name ends in a letter that advances with the channel
    /// index.
    /// </summary>
    private bool GetAllVersionsSim()
    {
        this._Result.LDU.Version.fltVersion = 2.01f;
        this._Result.LDU.Version.Version = "2.01";
        this._Result.PCU.Version.fltVersion = 2.05f;
        for (byte i = 0; i < this._UChannels; i++)
        {
            this._Result.UU[i].Version.Board = "UU" + Convert.ToString(Convert.ToChar(0x61 + i));
            this._Result.UU[i].Version.VersionLong = "UU" + Convert.ToString(Convert.ToChar(0x61 + i)) + ",2.00,29.05.08";
            this._Result.UU[i].Version.fltVersion = 2.00f;
            this._Result.UU[i].Version.Version = "2.00";
            this._Result.UU[i].VersionBoard = "0.00";
            this._Result.UU[i].VersionPCB = "UU 10122.xx";
            this._Result.UU[i].FreeText = "";
        }
        this._Result.IU.Version.Version = "2.05";
        this._Result.IU.VersionBoard = "4.20";
        this._Result.IU.VersionPowerUnit = "1.05";
        this._Result.IU.VersionPCB = "4.00";
        this._Result.IU.SerialNumber = "283099";
        this._Result.IU.FreeText = "Simulator";
        return true;
    }
    /// <summary>
    /// Moves a reading one eighth of the way toward the target, after scaling the target by (1 +
    /// abweichung). Example: old 25, target 80 with abweichung 0.001 gives 80.08, a step of 6.885
    /// and a new value of 31.885. Every caller here passes a tolerance of 0. The random jitter then
    /// multiplies to 0 and the snap test can never be met, so the value approaches the target
    /// geometrically.
    /// </summary>
    private float SimulateTemperature(float sollTemperature, float oldTemperature, float tolorance, float abweichung)
    {
      float newTemperature;
      // A new Random is created on each call.
      Random rand = new Random();
      sollTemperature = sollTemperature * (1 + abweichung);

      // An exact match only happens after repeated steps have converged in float precision. With
      // zero tolerance the target is returned unchanged.
      if (oldTemperature == sollTemperature)
      {
        double rnd = rand.Next(10000);
        float rndV = (float)rnd / 10000;
        if (rndV > 0.5f)
          rndV = (rndV - 0.5f) * -1f;

        rndV *= tolorance;
        rndV = Math.Max(rndV, tolorance / 2);
        rndV = Math.Min(rndV, -tolorance / 2);
        newTemperature = sollTemperature * (1 + rndV);

      }
      else
      {
        float difference = sollTemperature - oldTemperature;
        float lessTemp = difference / 8;
        if (Math.Abs(lessTemp) < Math.Abs(tolorance) / 4)
        {
          newTemperature = sollTemperature;
        }
        else
        {
          newTemperature = oldTemperature + lessTemp;
        }
      }
      return newTemperature;
    }
    /// <summary>
    /// Simulated source voltage: a flat 50 below 30 A, and above that proportional to the current,
    /// scaled by the set current over 50.
    /// </summary>
    private float UKniel(float Ix)
    {
      if (Ix < 30f)
      {
        return 50f;
      }
      else
        return _Result.PCU.Isoll / 50 * Ix;
    }
    /// <summary>
    /// Simulated discharge voltage: 50 below 2 A, and 100 / Ix above, so it falls as the current
    /// rises. At 4 A it is 25.
    /// </summary>
    private float Uldu(float Ix)
    {
      if (Ix < 2f)
      {
        return 50f;
      }
      else
        return 100f / Ix;
    }
    // Induk.
    private float Inductivity(float Ix)
    {
      if ((_SimulationValues.ILmax == 0) || (_SimulationValues.Lmax == 0))
        return 1e-6f;

      Ix = Math.Abs(Ix);
      float Val;
      if (Ix < _SimulationValues.ILmax)
        Val = Math.Max(0.1f, Ix / _SimulationValues.ILmax);
      else
        Val = Math.Max(0.001f, _SimulationValues.ILmax / Ix);

      return _SimulationValues.Lmax  * Val;
    }
    /// <summary>
    /// Series resistance of the simulated circuit: the resistors of the first _UChannels channels
    /// plus Rs. With three channels and the SimCommandCharge values the total is 0.368521.
    /// </summary>
    private float getOhms()
    {
      float ret_val = 0;
      for (byte i = 0; i < _UChannels; i++)
      {
        ret_val += _SimulationValues.UU[i].resistor;
      }
      return ret_val + _SimulationValues.Rs;

    }
    #endregion
    #endregion

    #region ATOS / WR Mux
    /// <summary>
    /// Runs at the start of ThreadProc. It hooks the static mux and state-change events, fires one
    /// state change so the handlers start from the current state, and enables crowbar detection for
    /// the two types listed.
    /// </summary>
    private void InitATOS()
    {
      WRMuxProtectActivated = 0;
      Peldetix.Library.CE.SerialPort.WR.WRMUX.evtWRMuxProtect += new Peldetix.Library.CE.SerialPort.WR.WRMUX.delWRMuxProtected(WRMUX_evtWRMuxProtect);
      Peldetix.Library.CE.SerialPort.WR.WRxx.evtWRxxStateChange += new Peldetix.Library.CE.SerialPort.WR.WRxx.delWRxxState(WRxx_evtWRxxStateChange);
      Peldetix.Library.CE.SerialPort.WR.WRxx.OnWRStateChange();
      CrowBarDetectActive = _cfg.Type == Config.WRTypes.WR100 || _cfg.Type == Config.WRTypes.WR50_12;
      // The "as" cast yields null when the printer port uses a different provider type.
      // WRMUX_evtWRMuxProtect dereferences MuxProv for any non-null mux.
      MuxProv = Peldetix.Firmware.WR.Drivers.Prt.Printer.GetInstance._portPrinter._provider as Peldetix.Library.CE.SerialPort.WR.SerialPortWRMUXProvider;
    }

    /// <summary>
    /// Mirrors the reported ATOS state into _Result.ATOS and reacts to it. Protect reports are
    /// written only when ATOSSwitchOff actually changed the status.
    /// </summary>
    void WRxx_evtWRxxStateChange(char wr, Peldetix.Library.CE.SerialPort.WR.WRxx.WrAtosState state, Peldetix.Library.CE.SerialPort.WR.WRxx.WrAtosState old_state)
    {
      if (_cfg.WRMuxProtecDisable.Value)
        return;

      _Result.ATOS.AtosState = state;
      _Result.ATOS.AtosAdr = wr;

      // A change from StandBy to Locking while the device is Off opens the LDU relays.
      if ((old_state.State == Peldetix.Library.CE.SerialPort.WR.WRxx.eWrAtosState.StandBy) &&
          (state.State == Peldetix.Library.CE.SerialPort.WR.WRxx.eWrAtosState.Locking) &&
          Status == eDeviceStatus.Off)
        this._LDU.SetRelais(LDU.eRelaisCodes.Open, false);

      if (state.State == Peldetix.Library.CE.SerialPort.WR.WRxx.eWrAtosState.Protecting)
      {
        _Result.ATOS.ProtectVonMux = false;
      }
      else if (state.State == Peldetix.Library.CE.SerialPort.WR.WRxx.eWrAtosState.ProtectingOther)
      {
        // An emergency on another unit switches this device off if it is On or in ChangeIset.
        if (ATOSSwitchOff())
          _Result.ATOS.ReportProtect = Result.eAtosReport.Emergency;
      }
      else
      {
        // Any other locked state counts as a master switch-off.
        if (state.Locked)
        {
          if (ATOSSwitchOff())
            _Result.ATOS.ReportProtect = Result.eAtosReport.MasterOff;
        }
      }
    }

    /// <summary>
    /// Handles a mux protect event. If the mux address is in this unit's chain and the mux is not
    /// bypassed, the device is switched off and Stop is set. A mux outside the chain or a bypassed
    /// one clears both flags. Every non-null event starts the three-cycle ProtectActive countdown.
    /// </summary>
    void WRMUX_evtWRMuxProtect(Peldetix.Library.CE.SerialPort.WR.WRMUX mux)
    {
      if (_cfg.WRMuxProtecDisable.Value)
        return;
      Peldetix.Library.CE.SerialPort.WR.WRMUX.DebugReport(mux);

      // A null mux means no mux is protecting, so the mux address and both flags are cleared.
      if (mux != null)
      {
        if (MuxProv.WRMuxChain.IndexOf(((Peldetix.Library.CE.SerialPort.WR.WRMUXUnit)mux).cAdr) >= 0)
        {
          if (mux.isBypass)
          {
            _Result.ATOS.EigenerMux = false;
            _Result.ATOS.Stop = false;
          }
          else
          {
            _Result.ATOS.EigenerMux = true;
            if (ATOSSwitchOff())
              _Result.ATOS.ReportProtect = Result.eAtosReport.Protect;
            _Result.ATOS.Stop = true;
          }
        }
        else
        {
          _Result.ATOS.EigenerMux = false;
          _Result.ATOS.Stop = false;
        }
        this.WRMuxProtectActivated = 3;
        _Result.ATOS.WrMuxLast = _Result.ATOS.WrMux = ((Peldetix.Library.CE.SerialPort.WR.WRMUXUnit)mux).cAdr;
        _Result.ATOS.ProtectVonMux = true;
      }
      else
      {
        _Result.ATOS.WrMux = ' ';
        _Result.ATOS.EigenerMux = false;
        _Result.ATOS.ProtectVonMux = false;
      }
    }

    /// <summary>
    /// Assigns through the Status setter. From On that setter turns Off into Discharge, so the coil
    /// discharges first.
    /// </summary>
    private bool ATOSSwitchOff()
    {
      if ((Status == eDeviceStatus.On) || (Status == eDeviceStatus.ChangeIset))
      {
        Status = eDeviceStatus.Off;
        return true;
      }
      return false;
    }
    public bool AllWRChannelsDisable { get => _AllWRChannelsDisable; set => _AllWRChannelsDisable = value; }

    /// <summary>
    /// Runs once per cycle after HandleStatus. It checks for crowbar faults, counts down the
    /// protect indication and publishes this unit's ATOS state and lock request to the shared WRxx
    /// state.
    /// </summary>
    private void ATOSHandler()
    {
      if (CrowBarDetectActive)
      {
        bool fail; ;
        // Current of more than 2 A against the expected polarity is a fault. Which sign counts as
        // wrong follows I_Invers.
        if (this._LDU.I_Invers)
          fail = _Result.IU.Itest > 2f;
        else
          fail = _Result.IU.Itest < -2f;

        // More than 48 V at the output while Off is also a fault.
        if (Status == eDeviceStatus.Off && _Result.PCU.Uout > 48)
          fail = true;
        if (CheckPowerSupplyOff())
          fail = true; 

        // On a fault the relays are opened and the device enters Problem, which the Status setter
        // can change only according to PCU errors.
        if (fail)
        {
          this._LDU.SetRelais(LDU.eRelaisCodes.Open, true);
          Status = eDeviceStatus.Problem;
        }
      }

      if (WRMuxProtectActivated > 0)
      {
        WRMuxProtectActivated--;
        _Result.ATOS.ProtectActive = true;
      }
      else
      {
        _Result.ATOS.ProtectActive = false;
      }

      Peldetix.Library.CE.SerialPort.WR.WRxx.eWrAtosState state;
      // Maps the PCU function status to this unit's ATOS state. Off counts as Locking until the
      // PCU reports Safe.
      switch (_Result.PCU.Status.FunctionStatus)
      {
        case PCU.eFunctionStatus.Emergency:
          state = Peldetix.Library.CE.SerialPort.WR.WRxx.eWrAtosState.ProtectingOther;
          break;
        case PCU.eFunctionStatus.ProtectCircuit:
          state = Peldetix.Library.CE.SerialPort.WR.WRxx.eWrAtosState.Protecting;
          break;
        case PCU.eFunctionStatus.On:
          state = Peldetix.Library.CE.SerialPort.WR.WRxx.eWrAtosState.Locking;
          break;
        case PCU.eFunctionStatus.Ramp:
          state = Peldetix.Library.CE.SerialPort.WR.WRxx.eWrAtosState.Locking;
          break;
        case PCU.eFunctionStatus.Off:
          if (_Result.PCU.Status.SaveStatus != PCU.eSaveStatus.Safe)
            state = Peldetix.Library.CE.SerialPort.WR.WRxx.eWrAtosState.Locking;
          else
            state = Peldetix.Library.CE.SerialPort.WR.WRxx.eWrAtosState.StandBy;
          break;
        default:
          state = Peldetix.Library.CE.SerialPort.WR.WRxx.eWrAtosState.StandBy;
          break;
      }
      // Other units are locked unless all WR channels are disabled or the PCU is On. The shared
      // flag is written only when it changes.
      bool new_lock = !AllWRChannelsDisable && _Result.PCU.Status.FunctionStatus != PCU.eFunctionStatus.On;
      if (new_lock != Peldetix.Library.CE.SerialPort.WR.WRxx.LockAllOtherWR)
        Peldetix.Library.CE.SerialPort.WR.WRxx.LockAllOtherWR = new_lock;
      Peldetix.Library.CE.SerialPort.WR.WRxx.OwnState = new Peldetix.Library.CE.SerialPort.WR.WRxx.WrAtosState(state, new_lock);
    }

    /// <summary>
    /// A power-off sign is any one of: current above 5 %, more than 2 V output, or Umax_actual
    /// below 5. While the PCU is On, four calls in a row without a sign (counter 0 to 4) lead on
    /// the fifth call to PowerFail and Problem. A sign moves the counter to 10. Four calls without
    /// a sign from there reach 14, and the next call returns true, which ATOSHandler treats as a
    /// fault. In any other PCU state the counter resets to 0.
    /// </summary>
    private bool CheckPowerSupplyOff()
    {
      bool powerOffCriteria = Math.Abs(this.GetCurrentPercent()) > 5U || this._Result.PCU.Uout > 2.0 || this._PCU.Umax_actual < 5f;
      if (this._Result.PCU.Status.FunctionStatus == PCU.eFunctionStatus.On)
      {
        switch (this.CPSOCnt)
        {
          case 0:
          case 1:
          case 2:
          case 3:
          case 10:
          case 11:
          case 12:
          case 13:
            if (powerOffCriteria)
            {
              // Each new sign restarts the second count at 10, so only four consecutive quiet
              // cycles reach 14.
              this.CPSOCnt = 10;
              break;
            }
            this.CPSOCnt++;
            break;
          case 4:
            // The counter stays at 4, so this repeats on every call while the PCU still reports
            // On.
            this._Result.PCU.Status.FunctionStatus = PCU.eFunctionStatus.PowerFail;
            this.Status = eDeviceStatus.Problem;
            break;
          case 14:
            return true;
          default:
            this.CPSOCnt = 0;
            break;
        }
      }
      else
        this.CPSOCnt = 0;
      return false;
    }
    #endregion

    #region WR14
    public int WR14BatCurrentVoltage_mV { get => _Result.WR14.UBat; }
    public int WR14BatCurrentPercent
    {
      get
      {
        // Linear scale from battery millivolts to percent, clamped to 0 to 100. The simulated
        // 16010 mV gives 1810/18 = 100 with integer division, and 15000 mV gives 44.
        int perc = (WR14BatCurrentVoltage_mV - 14200) / 18;
        return Math.Max(Math.Min(perc, 100), 0);
      }
    }
    public bool WR14ChargerOn { get => _Result.WR14.ChargerOn; }
    public WR14.ePowerStates WR14PowerState { get => _Result.WR14.PowerState; }
    public WR14.WRType WR14Type
    {
      get
      {
        return _WR14Type;
      }
    }
    /// <summary>
    /// Returns true only once per key press. Reading the property sets KeyOnRead, and
    /// GetWR14Results clears it again only after the board reports KeyOn.
    /// </summary>
    public bool WR14KeyOn
    {
      get
      {
        bool ret = _Result.WR14.KeyOn && !_Result.WR14.KeyOnRead;
        _Result.WR14.KeyOnRead = true;
        return ret;
      }
    }
    public bool WR14InContact { get => _Result.WR14.InKontakt; }
    
    public void WR14PowerOff() { this._WR14.ShutdownSetRelaisOpen(); }
    public void WR14SetRelA(bool On){ this._WR14.SetTCOut(On);}
    public void WR14SetRelB(bool On){ this._WR14.SetRelaisB(On);}
    #endregion

    #region Private Methods

    #region Getting Results
    private void GetResults()
    {
      // HoldResults goes first so that every board latches its values before they are read in the
      // same cycle.
      this.HoldResults();
      this.GetIUResults();
      this.GetUUResults();
      this.GetPCUResults();
      this.GetLDUResults();
      this.GetWR14Results();

      
      // An LDU in Protect overrides the PCU status read just before, so the state handlers see
      // ProtectCircuit.
      if (this._Result.LDU.Status == LDU.Status.Protect)
        this._Result.PCU.Status = new PCU.Status(PCU.eFunctionStatus.ProtectCircuit, PCU.eSaveStatus.ProtectActive);

      // The counter is checked before it is incremented, so temperatures are read on the fifth
      // call and then on every fourth call.
      if (_TempCounter == 4)
      { 
        this.GetIUTemps();
        this._TempCounter = 0;
      }
      if (_cfg.DebugHostTrace)
        _IU.GetInfo();

      _TempCounter++;

      // QueryVersions is volatile so that another thread can request a full version read. That
      // read happens here on the measurement thread before the flag is cleared.
      if (QueryVersions)
      {
        GetUUVersion(true);
        GetIUVersion(true);
        QueryVersions = false;
      }
    }
    //===================================================================
    private void HoldResults()
    {
		// Simulation has no boards to hold, so nothing is sent.
		if (_cfg.SimulationActive) return;
		try
		{
		    if (!this._Global.HoldResult())
			  this.RaiseCommandExceptionEvent();
		}
		catch (Exception ex)
		{
		    this.RaiseExceptionEvent(ex);
		}
    }
    //===================================================================
    private void GetWR14Results()
    {
      // In simulation with WR14 the status is fixed, and KeyOn is cleared only after it has been
      // read, so the key never appears pressed.
      if (_cfg.SimulationActive)
      {
        if (_cfg.bWR14)
        {
          _Result.WR14.ChargerOn = false;
          _Result.WR14.InKontakt = false;
          _Result.WR14.Jumper1 = false;
          _Result.WR14.Jumper2 = false;
          if (_Result.WR14.KeyOnRead)
          {
            _Result.WR14.KeyOnRead = false;
            _Result.WR14.KeyOn = false;
          }
          _Result.WR14.PowerState = WR14.ePowerStates.ePwrActPS;
          _Result.WR14.UBat = 16010;
        }
        return;
      }
      if (_cfg.bWR14)
      {
        try
        {
          WR14.WR14State ws = this._WR14.getState();

          _Result.WR14.ChargerOn = ws.ChargerOn;
          _Result.WR14.InKontakt = ws.InKontakt;
          _Result.WR14.Jumper1 = ws.Jumper1;
          _Result.WR14.Jumper2 = ws.Jumper2;
          // KeyOn is refreshed only after the previous value was read through WR14KeyOn. KeyOnRead
          // then stays false until a key-on report has been consumed.
          if (_Result.WR14.KeyOnRead)
          {
            _Result.WR14.KeyOnRead = !ws.KeyOn; // mit dem wiederlesen des KeyOn so lange warten,
                                                // bis der letzte KeyOn nachgeflogen ist
            _Result.WR14.KeyOn = ws.KeyOn;
          }
          _Result.WR14.PowerState = ws.PowerState;
          _Result.WR14.UBat = ws.UBat;
        }
        catch { return; }
      }
    }
    //===================================================================
    private void GetIUResults()
    {
      if (_cfg.SimulationActive) return;
      try
      {
          // float.MinValue marks "no result". The previous Itest is kept in that case, and the
          // sign is inverted when the LDU reports inverse current.
          float newTemp = this._IU.GetResultHold();

		  if (newTemp != float.MinValue)
			this._Result.IU.Itest = _LDU.I_Invers ? -1 * newTemp: newTemp;
      }
      catch (Exception ex)
      {
        this.RaiseExceptionEvent(ex);
      }
    }
    //===================================================================
    private void GetIUTemps()
    { 
      if (_cfg.SimulationActive)
          return;

      try
      {
        IU.Temperature tempIU = this._IU.GetTemperature();
        if (tempIU.Valid)
        {
          this._Result.IU.TempSensor1 = tempIU.Temperature1;
          this._Result.IU.TempSensor2 = tempIU.Temperature2;
          this._Result.IU.TempSensor3 = tempIU.Temperature3;

          // Base-board sensor readings at or below -30 are treated as absent and replaced by the
          // matching IU sensor.
          float[] temps = Library.CE.BaseBoards.BBTemp.GetActTemp();
          this._Measurement.fTemp1 = (temps[0] <= -30) ? this._Result.IU.TempSensor1 : temps[0];
          this._Measurement.fTemp2 = (temps[1] <= -30) ? this._Result.IU.TempSensor2 : temps[1];
          this._Measurement.fTemp3 = (temps[2] <= -30) ? this._Result.IU.TempSensor3 : temps[2];
        }
        else
          this.RaiseCommandExceptionEvent();
      }
      catch (Exception ex)
      {
        this.RaiseExceptionEvent(ex);
      }
    }
    //===================================================================
    private void GetUUResults()
    {
      if (_cfg.SimulationActive)
        return;
      try
      {
        // Per-channel handshake. Init or ReInit channels are unlocked first; then Ok or Failed
        // channels are read. Five read errors in a row send a channel back to ReInit. NotAvailable
        // channels are skipped until CommandCharge sets them to ReInit.
        for (byte i = 0; i < this._UChannels; i++)
        {
          bool cmdOk = true;
          if ((_Result.UU[i].ChannelStatus == eChannelState.Init) ||
              (_Result.UU[i].ChannelStatus == eChannelState.ReInit))
          {
            this._Result.UU[i].CommErrorCounter = 0;
            if (this._UU[i].UnlockAll())
            {
              this._Result.UU[i].ChannelStatus = eChannelState.Ok;
              _UU[i].ReConfigMode();
            }
            else
            {
              // This counter is shared by all channels and is reset only when it reaches the
              // limit.
              _ReInitCounter++;
              // A channel failing its first unlock goes straight to Failed, so the read below
              // still tries it. A ReInit channel stays Failed until the shared counter reaches 10,
              // and then channels above 0 become NotAvailable.
              if (_Result.UU[i].ChannelStatus == eChannelState.Init)
                _Result.UU[i].ChannelStatus = eChannelState.Failed;
              else if (_ReInitCounter < TIME_LIMIT_BREAK)
                _Result.UU[i].ChannelStatus = eChannelState.Failed;
              else
              {
                _ReInitCounter = 0;
                if (i >= 1) _Result.UU[i].ChannelStatus = eChannelState.NotAvailable;
              }
            }
          }
          if ((this._Result.UU[i].ChannelStatus == eChannelState.Ok) ||
              (this._Result.UU[i].ChannelStatus == eChannelState.Failed))
          {
            float newTemp = this._UU[i].GetResultHold();
            // A valid value makes a Failed channel Ok again and clears its error count. A missing
            // value with a Calibration response is not counted as an error.
            if (newTemp != float.MinValue)
            {
              this._Result.UU[i].Utest = newTemp;
              this._Result.UU[i].ChannelStatus = eChannelState.Ok;
              this._Result.UU[i].CommErrorCounter = 0;
            }
            else if(this._UU[i].ResponseCode != ResponseCode.Calibration)
              cmdOk = false;
          }
          if (!cmdOk)
          {
            this._Result.UU[i].ChannelStatus = eChannelState.Failed;
            this._Result.UU[i].CommErrorCounter++;
            // Exactly the fifth consecutive error triggers ReInit. The Init block then resets the
            // count before the unlock is retried.
            if (this._Result.UU[i].CommErrorCounter == 5)
              this._Result.UU[i].ChannelStatus = eChannelState.ReInit;
          }
        }
      }
      catch (Exception ex)
      {
        this.RaiseExceptionEvent(ex);
      }
    }
    //===================================================================
    private void GetPCUResults()
    {
      if (_cfg.SimulationActive)
        return;
      try
      {
        // On a valid answer all PCU fields are copied. With WR14, the TC output follows the safe
        // state, but it is only written when SaveStatus changes.
        PCU.Result2 newResult = this._PCU.GetResult2();
        if (newResult.Valid)
        {
          this._Result.PCU.Status = newResult.Status;
          this._Result.PCU.Uout = newResult.Uout;
          this._Result.PCU.Udut = newResult.Udut;
          this._Result.PCU.IWR50fast = newResult.Iout;
          this._Result.PCU.TempCooler = newResult.Temperature;
          this._Result.PCU.StatusDelOff = newResult.StausPre;
          if (_cfg.bWR14)
          {
            if (this._Result.PCU.Status.SaveStatus != this.oldSaveStatus)
            {
              this._WR14.SetTCOut(!this.isSafe(eWRSystem.WR));
              this.oldSaveStatus = this._Result.PCU.Status.SaveStatus;
            }
          }
          return;
        }
        this.RaiseCommandExceptionEvent();
      }
      catch (Exception ex)
      {
        this.RaiseExceptionEvent(ex);
      }
      // Reached after an invalid answer or an exception, so the state handlers see an Unknown
      // status instead of the stale one.
      this._Result.PCU.Status.FunctionStatus = PCU.eFunctionStatus.Unknown;
      this._Result.PCU.Status.SaveStatus = PCU.eSaveStatus.Unknown;
    }
    //===================================================================
    private void GetLDUResults()
    {
      if (_cfg.SimulationActive)
        return;
      try
      {
        // An invalid answer leaves the previous LDU values in place and only raises the command
        // exception.
        LDU.Result newResult = this._LDU.GetResult();
        if (newResult.Valid)
        {
          this._Result.LDU.fUd = newResult.Uldu;
          this._Result.LDU.fIx = newResult.Ildu;
          this._Result.LDU.sTempKK = newResult.TempKK;
          this._Result.LDU.Status = newResult.Status;
        }
        else
          this.RaiseCommandExceptionEvent();
        return;
      }
      catch (Exception ex)
      {
        this.RaiseExceptionEvent(ex);
      }
    }
    //===================================================================
    private bool GetAllVersions()
    {
      try
      {
        // Captures the time taken by each part of the version read.
        Peldetix.Library.CE.Misc.Zeitmessung zm = new Library.CE.Misc.Zeitmessung();
        this._Result.LDU.Version = this._LDU.GetVersionInfo();
        zm.Capture();
        this._Result.PCU.Version = this._PCU.GetVersionInfo();
        // The shunt sequence and switch-off run between the PCU and IU reads, once the PCU version
        // is known.
        PCUShuntSet();
        PCUSwitchOff();
        zm.Capture();
        this.GetIUVersion(false);
        zm.Capture();
        this._Result.FCI.Version = this._FCI.GetVersionInfo();
        // The FCI version is marked invalid when the licence option is missing or FCI detection is
        // disabled, so callers treat FCI as absent.
        if (!RentTime.GetInstance().IsValidLicense(RentTimeOption.FCIDetect) || _cfg.WRFCIDDisable.Value)
          this._Result.FCI.Version.Valid = false;

        this.GetUUVersion(false);
        zm.Capture();

        return true;
      }
      catch (Exception ex)
      {
        this.RaiseExceptionEvent(ex);
        return false;
      }
    }
    //===================================================================
    public void GetIUVersion(bool ReadInAll)
    {
      if (_cfg.SimulationActive)
        return;
      this._Result.IU.Version = this._IU.GetVersionInfo();
      this._Result.IU.VersionBoard = this._IU.GetVersionBoard();
      this._Result.IU.VersionPowerUnit = this._IU.GetVersionPowerUnit();
      this._Result.IU.VersionPCB = this._IU.GetVersionPCB();
      this._Result.IU.SerialNumber = this._IU.GetSerialNumber();
      // ReadInAll adds shunt, correction and offset data to the basic version strings. GetResults
      // passes true when QueryVersions is set.
      if (ReadInAll)
      {
        this._Result.IU.ShuntA = this._IU.GetShunt(IU.ShuntType.A);
        this._Result.IU.ShuntB = this._IU.GetShunt(IU.ShuntType.B);
        this._Result.IU.ShuntC = this._IU.GetShunt(IU.ShuntType.C);
        this._Result.IU.ShuntD = this._IU.GetShunt(IU.ShuntType.D);
        this._Result.IU.TempCorrection = this._IU.GetTempCorrection();
        this._Result.IU.FreeText = this._IU.GetFreeText();
        this._Result.IU.OffsetDut = this._IU.GetOffsetUdut();
      }
    }
    //===================================================================
    public void GetUUVersion(bool ReadInAll)
    {
      if (_cfg.SimulationActive)
        return;
      // With ReadInAll false only the version is read, which is all that GetWRxxType and the
      // start-up checks need.
      for (byte i = 0; i < this._UChannels; i++)
      {
        this._Result.UU[i].Version = this._UU[i].GetVersionInfo();
        if (ReadInAll)
        {
          this._Result.UU[i].VersionBoard = this._UU[i].GetVersionBoard();
          this._Result.UU[i].VersionPCB = this._UU[i].GetVersionPCB();
          this._Result.UU[i].GainA = this._UU[i].GetGain(UU.GainType.A);
          this._Result.UU[i].GainB = this._UU[i].GetGain(UU.GainType.B);
          this._Result.UU[i].GainC = this._UU[i].GetGain(UU.GainType.C);
          this._Result.UU[i].FreeText = this._UU[i].GetFreeText();

        }
      }
    }
    //===================================================================
    #endregion
    //===================================================================
    //===================================================================
    //===================================================================
    #region Accessing Results
    //===================================================================
    //===================================================================
    public Result.LDUData GetLDUData()
    {
      return _Result.LDU;
    }
    //===================================================================
    public Result.PCUData GetPCUData()
    {
      return _Result.PCU;
    }
    //===================================================================
    public Result.IUData GetIUData()
    {
      return _Result.IU;
    }
    //===================================================================
    public Result.FCIData GetFCIData()
    {
      return _Result.FCI;
    }
    //===================================================================
    public Result.UUData GetUUData(byte byChannel)
    {
      // Result and its members are structs, so these getters return copies. The UU array inside a
      // returned Result is the same array instance, however.
      return _Result.UU[byChannel];
    }
    //===================================================================
    public eChannelState GetChannelStatus(byte byChannel)
    {
      return _Result.UU[byChannel].ChannelStatus;
    }

    public void SetChannelInUse(int iChannel, bool InUse)
    {
      _Result.UU[iChannel].ChannelInUse = InUse;
    }

    public float Umax
    {
      set { _Umax = value; }
      // With WR14 the value is capped at 20 whatever was set. For example, setting 50 reads back
      // as 20.
      get
      {
        if (_cfg.bWR14)
          return Math.Min(20f, _Umax);
        else
          return _Umax;
      }
    }
    //===================================================================
    //===================================================================
    public event NotificationDelegate Notification;
    //===================================================================
    //===================================================================
    private void RaiseDebugEvent(string Message)
    {
      lock (mutex)
      {
        // Messages are appended only while the buffer holds fewer than 1500 characters, and later
        // ones are dropped until LastDebugMessage drains it. The event is set even for a dropped
        // message.
        if (_lastDebugMessage.Length < 1500)
        {
          if (_lastDebugMessage.Length != 0)
            _lastDebugMessage.Append("\r\n");
          _lastDebugMessage.Append(Message);
        }
      }
      _sigNewDebug.Set();
    }
    //===================================================================
    private void RaiseExceptionEvent(Exception ex)
    {
      // The exception is stored before the notification so that a handler can read it through
      // LastException.
      _lastException = ex;
      RaiseNotificationEvent(eEventMessage.Exception);
    }
    //===================================================================
    private void RaiseCommandExceptionEvent()
    {
      // Uses the command recorded by Executing and the response recorded by Executet, which belong
      // to the last command sent on any board. The raw response is shown only when the command's
      // response code is Terminator; otherwise the code name is used.
      string errorMsg = String.Format("Cmd: {0} ({1}) -> {2}", _Command.Caption, _Command.Command, _Command.ResponseCode == ResponseCode.Terminator ? _Response : _ResponseCode.ToString());
      RaiseExceptionEvent(new InvalidOperationException(errorMsg));
    }
    //===================================================================
    private void RaiseNotificationEvent(eEventMessage eventMessage)
    {
      // The message is recorded only when a subscriber exists. Notification runs on the calling
      // thread, usually the measurement thread.
      if (Notification != null)
      {
        _lastEventMessage = eventMessage;
        Notification();
      }
    }
    //===================================================================
    #endregion
    //===================================================================
    #region Measurement
    //===================================================================
    private void InitializeSerialPort()
    {
      try
      {
        _portBoards = new SerialPort(new Library.CE.SerialPort.WR.SerialPortOptimizedProvider());
        _portBoards.ComPort = _cfg.ComPortWR50;
        // The boards are driven at 19200 baud, 8 data bits, even parity and one stop bit. An open
        // failure is reported but initialisation continues.
        _portBoards.BaudRate = 19200;
        _portBoards.Parity = Parity.Even;
        _portBoards.DataBits = 8;
        _portBoards.StopBits = StopBits.One;
        if (!_portBoards.Open()) this.RaiseExceptionEvent(new InvalidOperationException(String.Format(ResWR.MainRes.DevControl_COMOpenError, _portBoards.ComPort)));
      }
      catch (Exception ex)
      {
        this.RaiseExceptionEvent(ex);
      }
    }
    //===================================================================
    private void InitializeBoards(int UChannels)
    {
      try
      {
        // Every board object shares the one port and the same three handlers, so _Command and
        // _Response always reflect the most recent command on the bus.
        this._Global = new Global(_portBoards);
        this._Global.Executing += new GeneralBoard.ExecutingDelegate(this.Executing);
        this._Global.Executet += new GeneralBoard.ExecutetDelegate(this.Executet);
        this._Global.CommandError += new GeneralBoard.CommandErrorDelegate(this.CommandError);

        this._WR14 = new WR14(_portBoards);
        this._WR14.Executing += new GeneralBoard.ExecutingDelegate(this.Executing);
        this._WR14.Executet += new GeneralBoard.ExecutetDelegate(this.Executet);
        this._WR14.CommandError += new GeneralBoard.CommandErrorDelegate(this.CommandError);

        this._IU = new IU(_portBoards);
        this._IU.Executing += new GeneralBoard.ExecutingDelegate(this.Executing);
        this._IU.Executet += new GeneralBoard.ExecutetDelegate(this.Executet);
        this._IU.CommandError += new GeneralBoard.CommandErrorDelegate(this.CommandError);

        this._LDU = new LDU(_portBoards);
        this._LDU.Executing += new GeneralBoard.ExecutingDelegate(this.Executing);
        this._LDU.Executet += new GeneralBoard.ExecutetDelegate(this.Executet);
        this._LDU.CommandError += new GeneralBoard.CommandErrorDelegate(this.CommandError);

        this._PCU = new PCU(_portBoards);
        this._PCU.Executing += new GeneralBoard.ExecutingDelegate(this.Executing);
        this._PCU.Executet += new GeneralBoard.ExecutetDelegate(this.Executet);
        this._PCU.CommandError += new GeneralBoard.CommandErrorDelegate(this.CommandError);

        this._FCI = new FCI(_portBoards);
        this._FCI.Executing += new GeneralBoard.ExecutingDelegate(this.Executing);
        this._FCI.Executet += new GeneralBoard.ExecutetDelegate(this.Executet);
        this._FCI.CommandError += new GeneralBoard.CommandErrorDelegate(this.CommandError);
        InitSimulation();


        // The channel count fixes the sizes of the UU boards, filters, result entries and
        // measurement channels. These are read later by index up to _UChannels.
        this._UChannels = UChannels;
        this._UU = new UU[_UChannels];
        this._UUFilter = new Filter[_UChannels];
        this._Result.UU = new DeviceControl.Result.UUData[_UChannels];
        this._Measurement.Ch = new DeviceControl.ChannelData[_UChannels];

        for (byte i = 0; i < this._UChannels; i++)
        {
          this._UU[i] = new UU(_portBoards, (UU.Channel)i);
          this._UU[i].Executing += new GeneralBoard.ExecutingDelegate(this.Executing);
          this._UU[i].Executet += new GeneralBoard.ExecutetDelegate(this.Executet);
          this._UU[i].CommandError += new GeneralBoard.CommandErrorDelegate(this.CommandError);
          this._Result.UU[i] = new Result.UUData();
          this._UUFilter[i] = new Filter();
        }
        // If the PCU cannot be unlocked the method returns before the channels are unlocked. Their
        // status then stays at the enum default of 0, which is NotAvailable.
        if (!this._PCU.UnlockAll()) 
        {
          this.RaiseCommandExceptionEvent();
          return;
        }
        // Init makes GetUUResults repeat the unlock and configuration on the first polling cycle.
        for (byte i = 0; i < this._UChannels; i++)
        {
          this._UU[i].UnlockAll();
          this._Result.UU[i].ChannelStatus = eChannelState.Init;
        }
      }
      catch (Exception ex)
      {
        this.RaiseExceptionEvent(ex);
      }
    }
    //===================================================================
    private void Executing(BaseCommand cmd, params object[] Parameter)
    {
      this._Command = cmd;
    }
    //===================================================================
    private void Executet(BaseCommand cmd, object[] Parameter, string Response, ResponseCode ResponseCode, bool Simulation)
    {
      this._Response = Response;
      this._ResponseCode = ResponseCode;
      // Overload and Calibration responses are replaced with short labels for error and debug
      // text.
      if (ResponseCode == ResponseCode.Overload)
        this._Response = "Ovld";
      if (ResponseCode == ResponseCode.Calibration)
        _Response = "Cal";

	  if (_cfg.DebugHostTrace)
	  {
		  string sParams;
		  // Command strings may contain format placeholders for the parameters. If formatting
		  // fails, the raw command string is logged instead.
		  try
		  {
		      sParams = string.Format(cmd.Command, Parameter);
		  }
		  catch
		  {
		      sParams = cmd.Command;

		  }
		  string strDebug = string.Format("{0} [{1}]\t{2}", cmd.Caption, sParams, this._Response);
		  this.RaiseDebugEvent(strDebug);
	  }
    }
    //===================================================================
    private void CommandError(BaseCommand cmd, string Response, ResponseCode ResponseCode, string ErrMessage)
    {
      // Unlock and result-hold failures on the UU boards are excluded because GetUUResults tracks
      // them per channel with its own counters.
      if ((cmd != Peldetix.Firmware.WR50.BaseCommands.UU.UnlockAll) && (cmd != Peldetix.Firmware.WR50.BaseCommands.UU.GetResultHold))
        this.RaiseCommandExceptionEvent();
    }
    //===================================================================
    //===================================================================

    private void GetWRxxType()
    {
      int Versioncount = 0;
      Config.WRTypes WrType = Config.WRTypes.WR_ukn;
      _WR14Type = WR14.WRType.Unknown;

      // In simulation mode the PCU version is retried up to three times. Reaching the third
      // attempt activates simulation with fixed versions and a serial number that depends on the
      // configured type. Fewer attempts mean hardware answered, so simulation is switched off in
      // the configuration.
      if (_cfg.Simulation.Value)
      {
        int cntVers = 0;
        do
        {
          _Result.PCU.Version = _PCU.GetVersionInfo();
          ++cntVers;
        } while ((_Result.PCU.Version.fltVersion == 0) && (cntVers < 3));
        if (cntVers == 3)
        {
          GetAllVersionsSim();
          _cfg.SimulationActive = true;
          _WR14Type = WR14.WRType.FindType(2);
          switch ((Config.WRTypes)_cfg._WRType.Value)
          {
            case Config.WRTypes.WR100:
              _Result.IU.SerialNumber = "283099";
              _cfg.Type = Config.WRTypes.WR100;
              break;
            case Config.WRTypes.WR14:
              _Result.IU.SerialNumber = "283098";
              _cfg.Type = Config.WRTypes.WR14;
              break;
            default:
              _Result.IU.SerialNumber = "283097";
              _cfg.Type = Config.WRTypes.WR50_12;
              break;
          }
          return;
        }
        else
          _cfg.Simulation.Value = false;
      }
      _cfg.SimulationActive = false;
      
        // Up to three full version reads, until one of them identifies the type.
        do
        {
          ++Versioncount;
          GetAllVersions();
          // Classification order is WR14 by the IU PCB text, then WR100, WR50_12 and WR50_2 by
          // version numbers. Example: PCU 2.05 with LDU 2.01 fails WR100 (2.05 < 2.07) and matches
          // WR50_12.
          bool Is_WR50_12 = _Result.PCU.Version.fltVersion > 2 && _Result.LDU.Version.fltVersion >= 2;
          bool Is_WR50_2 = _Result.PCU.Version.fltVersion > 1 && _Result.LDU.Version.fltVersion >= 1;
          bool Is_WR100 = _Result.PCU.Version.fltVersion >= 2.07 && _Result.LDU.Version.fltVersion >= 3;
          bool Is_WR14 = !(string.IsNullOrEmpty(this._Result.IU.VersionPCB)) ? this._Result.IU.VersionPCB.StartsWith("WR14") : false;

          if (Is_WR14)
          {
            WrType = Config.WRTypes.WR14;
            _WR14Type = _WR14.getWR14Type();
          }
          else if (Is_WR100)
          {
            WrType = Config.WRTypes.WR100;
          }
          else if (Is_WR50_12)
          {
            WrType = Config.WRTypes.WR50_12;
          }
          else if (Is_WR50_2)
            WrType = Config.WRTypes.WR50_2;
        } while (WrType == Config.WRTypes.WR_ukn && Versioncount < 3);

        // An unknown result leaves the configured type unchanged.
        if (WrType == Config.WRTypes.WR_ukn)
        {
          this._cfg.Type = _cfg.Type;
        }
        else
          _cfg.Type = WrType;
    }

    //===================================================================
    private void DoH8Update(string strA20File)
    {
      // Versions are re-read only when the updater reports success.
      if (H8Updater.DoH8Update(_portBoards, strA20File))
        GetAllVersions();
    }
    //===================================================================
    private void InitializeMeasurementThread()
    {
      // Type detection must come first because the branch below, the version warnings and
      // CrowBarDetectActive in InitATOS all depend on _cfg.Type.
      GetWRxxType();
      if (_cfg.Type == Config.WRTypes.WR14)
      {
        
        // The simulated WR14 uses a fixed type record with a battery, so an IdleManager is created
        // for it as well.
        if (_cfg.SimulationActive)
        {
          _WR14Type = new WR14.WRType(2, "WR14 Sim", false, true);
        }
        else
        {                            
          // On real WR14 hardware the IU is reset and the buffers cleared before the firmware
          // update. The update uses the newest image for the current IU version, followed by 550
          // ms of waiting before the type is read.
          this._IU.Reset();
          this._portBoards.ClearBuffers();

          float tmpV = (float)this._Result.IU.Version.fltVersion;
          DoH8Update(H8Updater.GetNewestA20(tmpV));
          System.Threading.Thread.Sleep(500);

          System.Threading.Thread.Sleep(50);
          _WR14Type = _WR14.getWR14Type();
          _cfg.AutoPrintAllow = false;
        }
        if(_WR14Type.hasBattery)
          _IdleManager = new IdleManager();

        _cfg.LoadConfigRanges();
      }
      else if(_cfg.Type==Config.WRTypes.WR_ukn)
      {
        // An unknown type gets an update from the temporary image and a second detection pass.
        DoH8Update(H8Updater.GetA20Tmp());
        GetWRxxType();
      }
      else
      {
        H8Updater.DeleteA20Files();
      }
      switch(_cfg.Type)
      {
        case Config.WRTypes.WR50_12:
        case Config.WRTypes.WR100:
          // WR50_12 and WR100 with a UU version between 0 and 1.2 show a warning. A version of 0
          // (not read) does not.
          if (_Result.UU[0].Version.fltVersion > 0 && _Result.UU[0].Version.fltVersion < 1.2)
          {
            System.Windows.Forms.MessageBox.Show("UU Version < 1.20");
          }
          break;
      }
      // A PCU version of 0 means no PCU answered. A caution box is shown, but start-up continues.
      if (_Result.PCU.Version.fltVersion == 0)
      { 
        MessageBox2.Show(ResWR.MainRes2.Status_Caution, ResWR.MainRes2.DeviceControl_NoPCU, MessageBoxButtons.OK);
      }
      try
      {
        // On Tegra-based boards ActiveSync is turned off when the USB serial number is invalid.
        // Exceptions from this check are ignored.
        if (Library.CE.BaseBoards.Colibri.GetKernelInfo.Family == Library.CE.BaseBoards.ColibriFamily.TegraBased)
        {
          Peldetix.Firmware.BaseBoards.WR.WRColibriT20 board = Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard as Peldetix.Firmware.BaseBoards.WR.WRColibriT20;
          if (board != null && !board.isUSBSerialNumberValid())
          {
            this._cfg.EnableActiveSync(false);
          }
        }
      }
      catch { }
      // AboveNormal priority helps keep the 250 ms cycle.
      _t = new Thread(new ThreadStart(this.ThreadProc));
      _t.Priority = ThreadPriority.AboveNormal;
      _t.Name = "ThreadProc";
      _t.Start();
    }
    //===================================================================
   //===================================================================
    private void ThreadProc()
    {
      int threadTimeEnd;
      int waitTime = 0;
      int threadTimeStart = Environment.TickCount;

      // Handlers for mux and state events are registered here, once the thread is running.
      this.InitATOS();

      Peldetix.Library.CE.Misc.Zeitmessung timegraph = new Peldetix.Library.CE.Misc.Zeitmessung();
      while (true)
      {
        // wait for newresults to arrive 
        if (_cfg.SimulationActive)
        {
          // Simulation has no data-ready signal, so each cycle runs straight away.
          waitTime = 0;
        }
        else
        {
          try
          {
            // Buffers are cleared before each wait so that leftover bytes from the last cycle are
            // not taken as new data.
            _portBoards.ClearBuffers();
            waitTime = this.WaitForNewResults();
          }
          catch (Exception)
          {
            // A board port that cannot be used (not opened, no device behind it) counts as a
            // failed poll like a missing answer; the loop keeps running so the status shows the
            // communication error instead of the thread ending.
            this._FailCounter++;
            this.RaiseCommandExceptionEvent();
            waitTime = int.MinValue;
            System.Threading.Thread.Sleep(WAITFORRESULT_TIMEOUT);
          }
        }
        timegraph.Capture(2);
        threadTimeStart = Environment.TickCount;
        timegraph.Start = Environment.TickCount;
        // new results might be here - in the meantime the HOLD command have been sent
        // (Only if no timeout has occurred - do not send the HOLD command twice)
        
        if (waitTime != int.MinValue)
          this.RefreshResults();                              
        this.HandleStatus();

        // Hook for other code to run once per cycle on this thread, after the state machine.
        if (OnMainLoop != null)
          OnMainLoop();

        timegraph.Capture(0);
        // The ATOS handler runs after the state machine so that it sees the status set in this
        // cycle. The status event is set after it.
        this.ATOSHandler();
        _sigNewStatus.Set();

        // hold the cycle to 250 ms:
        threadTimeEnd = Environment.TickCount - threadTimeStart;
        // The cycle is measured from the end of the wait. Example: 80 ms of processing gives a 170
        // ms sleep, and processing over 250 ms gives no sleep, so the period is the wait plus at
        // least 250 ms.
        int sleepTime = 250 - threadTimeEnd;
        if (sleepTime > 0)
        {
          System.Threading.Thread.Sleep(sleepTime);
        }
        timegraph.Capture(1);
      }
    }
    //===================================================================
    private int WaitForNewResults()
    {
      int waitStartTime = Environment.TickCount;
      int currentWaitTime = 0;
      int waitTimeOut = 0;
      bool newDataReady;
      bool oldHost = _cfg.DebugHostTrace;
      // Polls for new IU data every 5 ms. Each poll also checks the global response code: a
      // default value counts as a failure. After more than two failures the PCU status becomes
      // Unknown and an unlock is sent on each further poll.
      do
      {
        currentWaitTime = Environment.TickCount;
        waitTimeOut = currentWaitTime - waitStartTime;
        newDataReady = this._IU.NewDataReady();
        if (!newDataReady)
        {
          Thread.Sleep(5);
        }
        if (this._Global.ResponseCode != default(ResponseCode))
        {
          this._FailCounter = 0;
        }
        else
        {
          this._FailCounter++;
          this.RaiseCommandExceptionEvent();
        }
        if (_FailCounter > 2)
        {
          _Result.PCU.Status.FunctionStatus = PCU.eFunctionStatus.Unknown;
          _PCU.UnlockAll();
        }
      } while (!newDataReady && waitTimeOut < WAITFORRESULT_TIMEOUT);
      _cfg.DebugHostTrace |= oldHost;
      // Returns the time waited in milliseconds, or int.MinValue after 440 ms without data, which
      // tells ThreadProc to skip reading results.
      if(waitTimeOut < WAITFORRESULT_TIMEOUT)
        return waitTimeOut;
      else
        return int.MinValue;
    }
    //===================================================================
    private void RefreshResults()
    {
      // The counter is incremented only after a successful read, so it counts result cycles rather
      // than loop passes.
      this.GetResults();
      this._MeasurementDataCounter++;
    }
    //===================================================================
    private void HandleStatus()
    {
      this.StatusHandler();
      // Four residues out of 15, spaced four cycles apart, wake result waiters. Example: counters
      // 15, 19, 23 and 27 signal, and 16 to 18 do not.
      switch (_MeasurementDataCounter % RESULT_EVENT_CYCLE)
      {
        case 0:
        case 4:
        case 8:
        case 12:
          this._sigNewResult.Set();
          break;
      } 
    }
    //===================================================================
    //===================================================================
    #endregion
    private void PCUShuntSet()
    {
        // Switches the automatic discharge resistance to 0, then 8, then back to 0, with 50 ms
        // pauses so each setting is applied before the next.
        _LDU.DischargeAuto(LDU.DischargeAutoMode.Resistance, 0);
        Thread.Sleep(50);
        _LDU.DischargeAuto(LDU.DischargeAutoMode.Resistance, 8);
        Thread.Sleep(50);
        _LDU.DischargeAuto(LDU.DischargeAutoMode.Resistance, 0);
    }
    //===================================================================
    public void PCUSwitchOff()
    {
      _PCU.xSwitchOff();
      _cfg.IsLowRange(Range);
    }
    //===================================================================
    public bool PCUSwitchOff_DelayedSafe()
    {
      return _PCU.xSwitchOff_DelayedSafe();
    }
    //===================================================================
    //===================================================================
    public bool HasProblem()
    {
      // These three PCU states are the same ones that make the Status setter force Problem.
      return (this._Result.PCU.Status.FunctionStatus == PCU.eFunctionStatus.Emergency) ||
             (this._Result.PCU.Status.FunctionStatus == PCU.eFunctionStatus.ProtectCircuit) ||
             (this._Result.PCU.Status.FunctionStatus == PCU.eFunctionStatus.Hot);
    }
    //===================================================================
    //===================================================================
    //===================================================================
    /// <summary>
    /// Returns the overall device status
    /// </summary>
    /// <returns>Structure containing status values</returns>
    public Result getResults()
    {
      return this._Result;
    }
    //===================================================================
    /// <summary>
    /// Returns the current (test current divided by range) in percent.
    /// </summary>
    /// <returns>current in percent</returns>
    public int GetCurrentPercent()
    {
      // The set-current scale is 100 / Isoll, and the result is truncated toward zero. Example:
      // 4.96 A at Isoll 10 gives 49.
      return (int)(this._Result.IU.Itest * this._Result.PCU.fSkalIRat);
    }
    //===================================================================
    //===================================================================
    public bool LimitRange(ref float Range)
    {
      // The configuration limit is applied first. Range is passed by ref, so the caller receives
      // the limited value, or the current Isoll when the change is refused.
      Range = _cfg.LimitUserCurrent(Range);
      // bei ungültigem Switch Mode direkt Übernahme
      if (this.Status == eDeviceStatus.Off || this.Status == eDeviceStatus.Problem || !_cfg.bWR50_12)
        return true;

      // Above this the change is refused while the device is energised: on a polarity change, or
      // when the new magnitude falls on the other side of the threshold from the present Isoll.
      bool IsNeg = Range < 0f;
      float tempAbs = (float)Math.Abs(Range); 

      float begrenzung; //Bereichsbegrenzung für WR50_1.2
      // The threshold is 0.205 for WR14 and 1.05 otherwise.
      if(_cfg.Type == Config.WRTypes.WR14)
        begrenzung= 0.205f;
      else
        begrenzung= 1.05f;

      // wenn polarität wechselt
      if (_LDU.I_Invers != IsNeg)
      {
        // Example: I_Invers false with a requested -2 restores Isoll and returns false.
        Range = _Result.PCU.Isoll;
        return false;
      }
      // Example on a non-WR14 unit: Isoll 0.5 and a request of 2.0 crosses 1.05 and is refused;
      // Isoll 5 and a request of 1.0 is refused too.
      if (Math.Abs(_Result.PCU.Isoll) < begrenzung)
      {
        if (tempAbs >= begrenzung)
        {
          Range = _Result.PCU.Isoll;
          return false;
        }
      }
      else
      {
        if (tempAbs <= begrenzung)
        {
          Range = _Result.PCU.Isoll;
          return false;
        }
      }
      return true;
    }
    //===================================================================
    public PCU.Status GetStatus(eWRSystem sys)
    {
      // The PCU status is a struct, so the ATOS adjustments below change only the copy that is
      // returned.
      PCU.Status stat = this._Result.PCU.Status;

      switch (sys)
      {
        case eWRSystem.ATOS:
          // For the ATOS view, a protect from this unit's own mux reads as ProtectCircuit, and an
          // emergency elsewhere reads as Emergency. A safe Off is reported as Unsafe while the
          // ATOS state is not StandBy.
          if (_Result.ATOS.ProtectVonMux && _Result.ATOS.EigenerMux)
            stat.FunctionStatus = PCU.eFunctionStatus.ProtectCircuit;
          if (_Result.ATOS.AtosState.State == Library.CE.SerialPort.WR.WRxx.eWrAtosState.ProtectingOther)
            stat.FunctionStatus = PCU.eFunctionStatus.Emergency;
          else if (stat.FunctionStatus == PCU.eFunctionStatus.Off && stat.SaveStatus == PCU.eSaveStatus.Safe && _Result.ATOS.AtosState.State != Library.CE.SerialPort.WR.WRxx.eWrAtosState.StandBy)
            stat.SaveStatus = PCU.eSaveStatus.Unsafe;
          stat.Locked = _Result.ATOS.AtosState.Locked;
          break;
        case eWRSystem.WR:
          break;
      }
      return stat;
    }
    #endregion

    #region Construction / Public Interface
    private DeviceControl()
    {
      // Private: instances come only from GetInstance. The state starts Off with sub-state Init,
      // so the first cycle runs CommandOff's Init step.
      this._cfg = Config.GetInstance;
      this._Status.NewMainStatus(eDeviceStatus.Off);
      this._lastEventMessage = eEventMessage.None;
      this._lastDebugMessage = new StringBuilder(2000);
      // Current correction factor used in CommandOn for ranges up to 1.05.
      this._GinputKorr = 9.910597E-07f;
      this._sigNewResult = new AutoResetEvent(false);
      this._sigNewStatus = new AutoResetEvent(false);
      this._sigNewDebug = new AutoResetEvent(false);
      this.Umax = 50f;
    }

    public static DeviceControl GetInstance()
    {
      // The instance is created on the first call and returned on every later call until Close
      // clears it.
      if (_this == null)
      {
        _this = new DeviceControl();
      }
      return _this;
    }

    public void Close()
    {
      if (this._portBoards != null)
      {
        this._portBoards.Close();
      }
      // The thread is aborted after the port closes, and the singleton is cleared so that the next
      // GetInstance builds a new controller.
      this._t.Abort();
      _this = null;
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        this._sigNewDebug.Close();
        this._sigNewResult.Close();
        this._sigNewStatus.Close();
        if (this._IdleManager != null)
          this._IdleManager.Dispose();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    public float Range
    {
      get { return _Range; }
      set
      {
        // Zero and unchanged values are ignored. LimitRange may replace _Range with the current
        // Isoll. The scale is updated either way; for example, Range 10 gives fSkalIRat 10.
        if (_Range != value && value != 0f)
        {
          _Range = value;
          LimitRange(ref _Range);
          _NewRangeValue = true;
          _Result.PCU.fSkalIRat = 100f / _Range;
        }
      }
    }

    public float TempCorr
    {
      get { return _fTempKorr; }
      set { _fTempKorr = value; }
    }

    public float LengthCorr
    {
      get { return _fLengthKorr; }
      set { _fLengthKorr = value; }
    }

    public eDeviceStatus Status
    {
      get { return _Status.MainStatus; }
      set
      {
        // A PCU error forces Problem. This applies to every requested value, including one equal
        // to the current state.
        if (_Status.MainStatus != eDeviceStatus.Problem && HasPCUError())
          value = eDeviceStatus.Problem;
        if (value == _Status.MainStatus)
          return;

        if (HasPCUError())
          value = eDeviceStatus.Problem;
        else
        {
          // Requests are turned into legal transitions: Off from Charge or On becomes Discharge,
          // On from Off becomes Charge, Demag is only allowed from Off and outside the WR14 aux
          // power states, and ChangeIset is ignored from Idle, Off, Discharge and Problem.
          switch (value)
          {
            case eDeviceStatus.Off:
              if (_Status.MainStatus == eDeviceStatus.Charge || _Status.MainStatus == eDeviceStatus.On)
                value = eDeviceStatus.Discharge;
              break;
            case eDeviceStatus.On:
              if (_Status.MainStatus == eDeviceStatus.Off)
                value = eDeviceStatus.Charge;
              break;
            case eDeviceStatus.Demag:
              bool demagAllowed = !_cfg.bWR14 ||
                                  (WR14PowerState != WR14.ePowerStates.ePwrOnAux && WR14PowerState != WR14.ePowerStates.ePwrOnPSAux);
              if (_Status.MainStatus != eDeviceStatus.Off || !demagAllowed)
                return;
              break;
            case eDeviceStatus.ChangeIset:
              switch (_Status.MainStatus)
              {
                case eDeviceStatus.Idle:
                case eDeviceStatus.Off:
                case eDeviceStatus.Discharge:
                case eDeviceStatus.Problem:
                  return;
              }
              break;
            case eDeviceStatus.Charge:
              // Charging reads Range itself, so a pending range change needs no separate
              // ChangeIset.
              _NewRangeValue = false;
              break;
          }
        }
        // NewMainStatus also resets the sub-state to Init, so each accepted transition starts the
        // new state from its first step.
        _Status.NewMainStatus(value);
      }
    }

    public eDeviceSubStatus SubStatus
    {
      get { return _Status.SubStatus; }
      set { _Status.SubStatus = value; }
    }

    public bool isSafe(eWRSystem sys)
    {
      return GetStatus(sys).isSave();
    }

    public bool isSafeWR4Change()
    {
      return isSafe(eWRSystem.WR) && Status != eDeviceStatus.Charge;
    }

    public static bool IsSafeUserActions
    {
      get
      {
        // Reads the static instance directly, so an instance must exist before this is used.
        return _this.Status != eDeviceStatus.ChangeIset &&
               _this.Status != eDeviceStatus.Charge &&
               _this.Status != eDeviceStatus.Demag &&
               _this.Status != eDeviceStatus.Discharge &&
               _this.Status != eDeviceStatus.On;
      }
    }

    public static string SerialNumber
    {
      get
      {
        // A fixed fallback string is returned while no instance exists.
        if (_this != null)
          return _this._Result.IU.SerialNumber;
        return "100-100";
      }
    }

    public string xSerialNumber
    {
      get { return _Result.IU.SerialNumber; }
    }

    public byte UUChannels
    {
      // This is the length of the result array, set by InitializeBoards from the channel count.
      get { return (byte)_Result.UU.Length; }
    }

    public MeasurementData LastMeasurementData
    {
      // Clone copies the channel array, and ChannelData is a struct. The caller's copy therefore
      // stays unchanged when the thread writes new values.
      get { return _Measurement.Clone(); }
    }

    public eEventMessage LastEventMessage
    {
      get { return _lastEventMessage; }
    }

    public string LastDebugMessage
    {
      get
      {
        string message;
        // Reading drains the buffer under the same lock as RaiseDebugEvent, so each message is
        // returned once.
        lock (mutex)
        {
          message = _lastDebugMessage.ToString();
          _lastDebugMessage.Length = 0;
        }
        return message;
      }
    }

    public Exception LastException
    {
      get { return _lastException; }
    }

    public void Initialize(int iUChannels)
    {
      // The order is required: boards need the open port, and the thread needs the boards and the
      // detected type.
      this.InitializeSerialPort();
      this.InitializeBoards(iUChannels);
      this.InitializeMeasurementThread();
    }

    public void AuxThreadDebugWaitOne()
    {
      // AutoResetEvent releases one waiter per Set, and several Sets before a wait count as one.
      this._sigNewDebug.WaitOne();
    }

    public void AuxThreadResultWaitOne()
    {
      this._sigNewResult.WaitOne();
    }

    public void AuxThreadStatusWaitOne()
    {
      this._sigNewStatus.WaitOne();
    }
    #endregion

    #region Status Handling
    private void StatusHandler()
    {
      if (this._cfg.DebugHostTrace)
      {
        string message = string.Format("*** {0} : {1} ***\n\r ", this._Status.MainStatus.ToString(), this._Status.SubStatus.ToString());
        this.RaiseDebugEvent(message);
      }
      // A pending range change is applied according to the state. While Charge is at or before
      // Wait1, the charge step still reads Range when it sets the current.
      if (this._NewRangeValue)
      {
        switch (this.Status)
        {
          case eDeviceStatus.Charge:
            // Relies on the declared order of eDeviceSubStatus. Up to Wait1 the flag is only
            // cleared; later in Charge, and always in On, the new current is applied through
            // ChangeIset.
            if (this._Status.SubStatus <= eDeviceSubStatus.Wait1)
            {
              this._NewRangeValue = false;
            }
            else
            {
              this.Status = eDeviceStatus.ChangeIset;
              this._NewRangeValue = false;
            }
            break;
          case eDeviceStatus.On:
            this.Status = eDeviceStatus.ChangeIset;
            this._NewRangeValue = false;
            break;
        }
      }
      // Both dispatchers call the handler for the current main status, once per cycle.
      if (this._cfg.SimulationActive)
      {
        this.SimMainDispatch();
      }
      else
      {
        this.MainDispatch();
      }
    }

    private void MainDispatch()
    {
      switch (this.Status)
      {
        case eDeviceStatus.Off:
          this.CommandOff();
          break;
        case eDeviceStatus.Charge:
          this.CommandCharge();
          break;
        case eDeviceStatus.On:
          this.CommandOn();
          break;
        case eDeviceStatus.Discharge:
          this.CommandDischarge();
          break;
        case eDeviceStatus.Problem:
          this.CommandProblem();
          break;
        case eDeviceStatus.Demag:
          if (this.OnCommandDemag == null)
          {
            this.Status = eDeviceStatus.Off;
          }
          else
          {
            this.OnCommandDemag();
          }
          break;
        case eDeviceStatus.ChangeIset:
          this.CommandIChange();
          break;
      }
    }

    private void CommandOff()
    {
      // The PCU is switched off on every Off cycle in which it still reports On or Ramp.
      if ((this._Result.PCU.Status.FunctionStatus == PCU.eFunctionStatus.On) || (this._Result.PCU.Status.FunctionStatus == PCU.eFunctionStatus.Ramp))
      {
        this.PCUSwitchOff();
      }
      switch (this._Status.SubStatus)
      {
        case eDeviceSubStatus.Idle:
          // OffTimer counts consecutive safe cycles, except on WR14. At 19 cycles of at least 250
          // ms each, about 4.75 s or more, the relays open once.
          if (!this._cfg.bWR14 && (this._Result.PCU.Status.SaveStatus == PCU.eSaveStatus.Safe))
          {
            this.OffTimer++;
          }
          else
          {
            this.OffTimer = 0;
          }
          // A new range while Off pre-selects the measurement relay for its polarity, with 220 ms
          // to settle, as long as the relays have not been opened by the timer.
          if (this._NewRangeValue)
          {
            if (this.OffTimer <= 19)
            {
              this._LDU.SetRelais(this.Range >= 0f ? LDU.eRelaisCodes.MessStrom : LDU.eRelaisCodes.MessStrom_Rev, true);
              Thread.Sleep(220);
            }
            this._NewRangeValue = false;
          }
          if (this.OffTimer == 19)
          {
            this._LDU.SetRelais(LDU.eRelaisCodes.Open, false);
          }
          break;
        case eDeviceSubStatus.Init:
          // Entering Off: the beeper is enabled, display and storing are stopped, the LDU
          // discharges at Pmin and the PCU is switched off before idling.
          this._LDU.BeeperEnable(true);
          this._Measurement.bStoreResults = false;
          this._Measurement.bShowResults = false;
          this._Status.SubStatus = eDeviceSubStatus.Idle;
          this._LDU.Discharge(LDU.DischargeMode.Pmin);
          this.OffTimer = 0;
          this.PCUSwitchOff();
          break;
        case eDeviceSubStatus.Wait1:
          this._Status.SubStatus = eDeviceSubStatus.Wait2;
          break;
        case eDeviceSubStatus.Wait2:
          this._Status.SubStatus = eDeviceSubStatus.Idle;
          break;
      }
    }

    private void CommandCharge()
    {
      // Init falls through into the Wait1 work in the same cycle, after setting the current and
      // closing the measurement relay once.
      switch (this._Status.SubStatus)
      {
        case eDeviceSubStatus.Init:
        case eDeviceSubStatus.Wait1:
          if (this._Status.SubStatus == eDeviceSubStatus.Init)
          {
            this._PCU.SetSupplyIset(this.Range);
            // The 200 ms settle time applies only when SetRelais returns true.
            if (this._LDU.SetRelais(this.Range >= 0f ? LDU.eRelaisCodes.MessStrom : LDU.eRelaisCodes.MessStrom_Rev, true))
            {
              Thread.Sleep(200);
            }
            this._Status.SubStatus = eDeviceSubStatus.Wait1;
          }
          this._StoreResults = false;
          this._Measurement.SamplingTimeFirst_Ticks = Environment.TickCount;
          this._Measurement.SamplingTime_Ticks = this._Measurement.SamplingTimeFirst_Ticks;
          this._IU.SetMode(IU.Mode.Normal);
          // NotAvailable channels are given another chance at each charge. They are set to ReInit
          // and all channels are polled at once so the unlock can run.
          for (byte i = 0; i < this._UChannels; i++)
          {
            if (this._Result.UU[i].ChannelStatus == eChannelState.NotAvailable)
            {
              this._Result.UU[i].ChannelStatus = eChannelState.ReInit;
              this.GetUUResults();
            }
            if (this._Result.UU[i].ChannelStatus == eChannelState.Ok)
            {
              this._UU[i].SetMode(UU.Mode.Normal);
            }
          }
          // Gain B is fixed only on channels that return a result, since FixGainStatus tests each
          // with a read.
          this.FixGainStatus(UU.GainType.B);
          this._LDU.DischargeAuto(LDU.DischargeAutoMode.Automatic);
          this._Global.SyncAll();
          this._Result.PCU.Isoll = this.Range;
          this._Result.PCU.fSkalIRat = 100f / this._Result.PCU.Isoll;
          // WR50_12 ramps slowly: Umax is limited to 20 V (WR14) or 4 V, di/dt is 0.1 for 400 ms,
          // then SwitchOn5 and di/dt 100. Other hardware uses a 55 V limit, and a set current of
          // exactly 0.01 uses SwitchOn2 without setting the current.
          if (this._cfg.bWR50_12)
          {
            this._LDU.Kompensation(this.GetLDUCompensation(this._Result.PCU.Isoll));
            if (this._cfg.bWR14)
            {
              this._PCU.SetSupplyUmax(20f);
            }
            else
            {
              this._PCU.SetSupplyUmax(4f);
            }
            this._PCU.SetSupplyIset(this._Result.PCU.Isoll);
            this._PCU.SetSupplydidt(0.1f);
            Thread.Sleep(400);
            this._PCU.SwitchOn5();
            this._PCU.SetSupplydidt(100f);
          }
          else
          {
            this._PCU.SetSupplyUmax(PCU.eSupplyUmaxValue.ubUmax_55V);
            if (this._Result.PCU.Isoll != 0.01f)
            {
              this._PCU.SetSupplyIset(this._Result.PCU.Isoll);
              this._PCU.SetSupplydidt(10f);
              this._PCU.SwitchOn1();
            }
            else
            {
              this._PCU.SwitchOn2();
            }
          }
          this._Status.SubStatus = eDeviceSubStatus.Wait2;
          this._CounterOn = 0;
          break;

        case eDeviceSubStatus.Wait2:
          // After two Wait2 cycles the full Umax is applied. The step then waits until the PCU
          // leaves Ramp.
          this._CounterOn++;
          if (this._CounterOn >= 2)
          {
            this._PCU.SetSupplyUmax(this.Umax);
            if (this._Result.PCU.Status.FunctionStatus != PCU.eFunctionStatus.Ramp)
            {
              this._Status.SubStatus = eDeviceSubStatus.Wait3;
            }
          }
          break;

        case eDeviceSubStatus.Wait3:
          // The detector is reset here so that Ready counts stable cycles from scratch. Gain C is
          // fixed on all channels.
          this.CheckTrafoCharged(true);
          this.FixGainStatus(UU.GainType.C);
          this._Status.SubStatus = eDeviceSubStatus.Ready;
          break;

        case eDeviceSubStatus.Ready:
          if (this.CheckTrafoCharged(false))
          {
            this._Measurement.Clear(this._UChannels);
            // Goes straight to On, bypassing the Status setter, after clearing the old
            // measurement.
            this._Status.NewMainStatus(eDeviceStatus.On);
          }
          break;
      }
    }

    public LDU.eKompensation GetLDUCompensation(float Range)
    {
      // Example: Range 0.5 gives KompB. Range 5 with power unit "1.04" gives KompA. An LDU version
      // of 2.05 or lower gives KompB. Otherwise the configuration's PDU_KompB decides.
      Range = Math.Abs(Range);
      if (Range < 1.05)
      {
        return LDU.eKompensation.KompB;
      }
      if ((this._Result.IU.VersionPowerUnit == "1.01") || (this._Result.IU.VersionPowerUnit == "1.04"))
      {
        return LDU.eKompensation.KompA;
      }
      if (this._Result.LDU.Version.fltVersion <= 2.05)
      {
        return LDU.eKompensation.KompB;
      }
      return (this._cfg.PDU_KompB ? LDU.eKompensation.KompB : LDU.eKompensation.KompA);
    }

    private void CommandIChange()
    {
      switch (this._Status.SubStatus)
      {
        case eDeviceSubStatus.Init:
          this._StoreResults = false;
          this._IU.SetMode(IU.Mode.Normal);
          this._LDU.DischargeAuto(LDU.DischargeAutoMode.Automatic);
          this.FixGainStatus(UU.GainType.B);
          this._Global.SyncAll();
          // WR50_12 takes Range unchanged as the new set current and keeps the fast di/dt of 100.
          if (this._cfg.bWR50_12)
          {
            this._Result.PCU.Isoll = this.Range;
            this._PCU.SetSupplyUmax(Umax);

            this._PCU.SetSupplyIset(this._Result.PCU.Isoll);
            this._PCU.SetSupplydidt(100f);
          }
          else
          {
            // A set current of 0.01 is left unchanged; otherwise the new current is at least 0.5 A
            // in magnitude on this hardware branch and keeps the sign of Range.
            if (this._Result.PCU.Isoll != 0.01f)
            {
              // Examples: Range -0.2 gives -0.5, 0.3 gives 0.5 and 3 stays 3.
              this._Result.PCU.Isoll = this.Range < 0 ? Math.Min(-0.5f, this.Range) : Math.Max(0.5f, this.Range);

              this._PCU.SetSupplyIset(this._Result.PCU.Isoll);
              this._PCU.SetSupplydidt(10f);
            }
            this._PCU.SetSupplyUmax(PCU.eSupplyUmaxValue.ubUmax_55V);
          }
          this._Result.PCU.fSkalIRat = 100f / this._Result.PCU.Isoll;
          this._Status.SubStatus = eDeviceSubStatus.Wait1;
          break;

        case eDeviceSubStatus.Wait1:
          this._Status.SubStatus = eDeviceSubStatus.Wait2;
          break;

        case eDeviceSubStatus.Wait2:
          // The charge detector is reset and gain C fixed only after the PCU leaves Ramp.
          if (this._Result.PCU.Status.FunctionStatus != PCU.eFunctionStatus.Ramp)
          {
            this._Status.SubStatus = eDeviceSubStatus.Ready;
            this.CheckTrafoCharged(true);
            this.FixGainStatus(UU.GainType.C);
          }
          break;

        case eDeviceSubStatus.Ready:
          if (this.CheckTrafoCharged(false))
          {
            this._Measurement.Clear(this._UChannels);
            this._Status.NewMainStatus(eDeviceStatus.On);
          }
          break;
      }
    }

    private void CommandOn()
    {
      // The previous percentage is saved before the update so that the Init step can compare the
      // two cycles.
      float lastIRat = this._Measurement.dIRat;
      float rx;
      byte stableCount = 0;
      this._Measurement.dStrom = this._Result.IU.Itest;
      this._Measurement.dIRat = this._Measurement.dStrom * this._Result.PCU.fSkalIRat;
      // An Off PCU means it was switched off outside this state machine, for example after a power
      // failure, so the next step is Discharge.
      if (this._Result.PCU.Status.FunctionStatus == PCU.eFunctionStatus.Off)
      {
        this._Status.NewMainStatus(eDeviceStatus.Discharge);
        return;
      }
      this._Measurement.SamplingTime_Ticks = Environment.TickCount;
      for (byte i = 0; i < this._UChannels; i++)
      {
        if (this._Result.UU[i].ChannelStatus == eChannelState.Ok)
        {
          this._Measurement.Ch[i].dSpannung = this._Result.UU[i].Utest;
          this._Measurement.Ch[i].bValid = true;
          this._Measurement.Ch[i].dWidUnkorrigiert_1 = this._Measurement.Ch[i].dWidUnkorrigiert;
          if (this._Measurement.dStrom != 0f)
          {
            // Up to 1.05 A the voltage-dependent correction is subtracted from the current
            // magnitude and the sign follows I_Invers. Example: 1 V at 0.1 A gives 1 / (0.1 -
            // 9.91e-7) ≈ 10.0001 Ω. Above 1.05 A it is simply U / I.
            if (Math.Abs(this.Range) <= 1.05f)
            {
              rx = this._Measurement.Ch[i].dSpannung /
                   (Math.Abs(this._Measurement.dStrom) - (Math.Abs(this._Measurement.Ch[i].dSpannung) * this._GinputKorr)) *
                   (this._LDU.I_Invers ? -1 : 1);
            }
            else
            {
              rx = this._Measurement.Ch[i].dSpannung / this._Measurement.dStrom;
            }
            // A resistance of exactly zero is raised to 1e-12, which keeps it nonzero for later
            // ratios.
            if (rx == 0)
              rx = 0.000000000001f;

            // Only Ready results go through the filter. Earlier sub-states keep the raw value and
            // restart the filter, so the filtering starts once the readings have settled.
            if (this._Status.SubStatus == eDeviceSubStatus.Ready)
            {
              this._Measurement.Ch[i].dWidUnkorrigiert = this._UUFilter[i].GetFilteredValue(rx);
            }
            else
            {
              this._Measurement.Ch[i].dWidUnkorrigiert = rx;
              this._UUFilter[i].Init();
              if (this._cfg.MeasurementMode.Value == "I")
                this._UUFilter[i].MinFiltKoeff = 0.25f;
              else
                this._UUFilter[i].MinFiltKoeff = 0.25f;
            }

            if (float.IsNaN(this._Measurement.Ch[i].dWidUnkorrigiert))
              this._Measurement.Ch[i].dWidUnkorrigiert = 0.000000001f;

            // Length correction only, then length and temperature correction. Both use the same
            // uncorrected value.
            this._Measurement.Ch[i].dWidKorrLC = this._Measurement.Ch[i].dWidUnkorrigiert * this._fLengthKorr;
            this._Measurement.Ch[i].dWidKorrLCTC = ((this._Measurement.Ch[i].dWidUnkorrigiert * this._fLengthKorr) * this._fTempKorr);
          }
          else
          {
            this._Measurement.Ch[i].dWidUnkorrigiert = float.MaxValue;
            this._Measurement.Ch[i].dWidKorrLCTC = float.MaxValue;
            this._Measurement.Ch[i].dWidKorrLC = float.MaxValue;
          }
        }
      }
      // Recalib and ReSync are requests from other threads. Each is handled once here and then
      // cleared.
      if (Recalib)
      {
        _UU[0].ReCalib();
        Recalib = false;
      }
      if (ReSync)
      {
        _Global.SyncAll();
        ReSync = false;
      }
      switch (this._Status.SubStatus)
      {
        case eDeviceSubStatus.Init:
          stableCount = 0;
          // Averaging starts when two tests pass: the current percentage changed by less than 0.1
          // since the last cycle, and CheckResultsStable reports the largest channel as steady.
          if (Math.Abs(lastIRat - this._Measurement.dIRat) < 0.1)
          {
            stableCount = 1;
          }
          stableCount += this.CheckResultsStable();
          if (stableCount >= 2)
          {
            this._Global.SyncAll();
            this._IU.SetMode(IU.Mode.AveragedA);
            // Averaged modes are switched on for all boards, gain C is fixed on WR50_12 and the
            // filters restart. The 200 ms sleep lets the new modes take effect.
            for (byte j = 0; j < this._UChannels; j++)
            {
              this._UU[j].SetMode(UU.Mode.AveragedB);
              if (this._cfg.bWR50_12)
              {
                this._UU[j].FixGain(UU.GainType.C);
              }
              this._UUFilter[j].Init();
              if (this._cfg.MeasurementMode.Value == "I")
                this._UUFilter[j].MinFiltKoeff = 0.25f;
              else
                this._UUFilter[j].MinFiltKoeff = 0.25f;
            }
            this._MeasurementDataCounter = 0;
            this._Status.SubStatus = eDeviceSubStatus.Wait1;
            Thread.Sleep(200);
          }
          this._Measurement.bShowResults = false;
          this._Measurement.bStoreResults = false;
          this._CounterOn = 0;
          break;

        case eDeviceSubStatus.Wait1:
          // Results are shown from Wait1 on, and storing waits for Ready and the stability test.
          this._Measurement.bShowResults = true;
          this._Measurement.bStoreResults = false;
          this._Status.SubStatus = eDeviceSubStatus.Wait2;
          break;

        case eDeviceSubStatus.Wait2:
          this._Status.SubStatus = eDeviceSubStatus.Wait3;
          break;

        case eDeviceSubStatus.Wait3:
          this._Status.SubStatus = eDeviceSubStatus.Ready;
          break;

        case eDeviceSubStatus.Ready:
          this._CounterOn++;
          // Storing is decided once per On phase: _StoreResults stays set until the next charge or
          // current change.
          if (!this._StoreResults && (this._Result.PCU.Status.FunctionStatus == PCU.eFunctionStatus.On))
          {
            for (byte k = 0; k < this._UChannels; k++)
            {
              if (this._Result.UU[k].ChannelInUse)
              {
                float diff = Math.Abs(this._Measurement.Ch[k].dWidUnkorrigiert_1 - this._Measurement.Ch[k].dWidUnkorrigiert);
                // A channel is stable when its change is below 0.1 % of its value or below 2.5e-5
                // / |Range|. Example at Range 10: a 0.05 Ω channel passes if it changes by less
                // than 5e-5. Channels not in use always count as stable.
                if ((diff < (Math.Abs(this._Measurement.Ch[k].dWidUnkorrigiert) * 0.001)) || (diff < (2.5E-05 / Math.Abs(this.Range))))
                {
                  stableCount++;
                }
              }
              else
              {
                stableCount++;
              }
            }
            // Storing starts when every channel is stable, or after more than 40 Ready cycles,
            // which is over 10 s at 250 ms.
            if ((stableCount == this._UChannels) || (this._CounterOn > 40))
            {
              this._StoreResults = true;
              this._Measurement.bStoreResults = true;
            }
          }
          break;
      }
    }

    private void CommandDischarge()
    {
      this._Measurement.bShowResults = false;
      this._Measurement.bStoreResults = false;
      // The PCU is switched off on every Discharge cycle while it still reports On or Ramp.
      if ((this._Result.PCU.Status.FunctionStatus == PCU.eFunctionStatus.On) || (this._Result.PCU.Status.FunctionStatus == PCU.eFunctionStatus.Ramp))
      {
        this.PCUSwitchOff();
      }
      switch (this._Status.SubStatus)
      {
        case eDeviceSubStatus.Init:
          // Voltages are zeroed and the boards returned to normal mode, and automatic discharge
          // starts. The last current and voltages are captured in Wait1.
          this._Result.PCU.Uout = 0f;
          for (byte i = 0; i < this._UChannels; i++)
          {
            if (this._Result.UU[i].ChannelStatus == eChannelState.Ok)
            {
              this._Result.UU[i].Utest = 0f;
              this._UU[i].SetMode(UU.Mode.Normal);
            }
          }
          this._IU.SetMode(IU.Mode.Normal);
          this._LDU.DischargeAuto(LDU.DischargeAutoMode.Automatic);
          this._Status.SubStatus = eDeviceSubStatus.Wait1;
          break;

        case eDeviceSubStatus.Wait1:
          this._Measurement.dStrom = this._Result.IU.Itest;
          for (byte j = 0; j < this._UChannels; j++)
          {
            if (this._Result.UU[j].ChannelStatus == eChannelState.Ok)
            {
              this._Measurement.Ch[j].dSpannung = this._Result.UU[j].Utest;
            }
          }
          this._Measurement.dIRat = this._Measurement.dStrom * this._Result.PCU.fSkalIRat;
          this._Status.SubStatus = eDeviceSubStatus.Wait2;
          break;

        case eDeviceSubStatus.Wait2:
          // Off is reached only once the PCU reports Safe. In the low range the set current is
          // first set to 2.
          if (this._Result.PCU.Status.SaveStatus == PCU.eSaveStatus.Safe)
          {
            if (this._cfg.IsLowRange(this.Range))
            {
              this._PCU.SetSupplyIset(2f);
            }
            this._LDU.Discharge(LDU.DischargeMode.Pmin);
            this._Status.NewMainStatus(eDeviceStatus.Off);
          }
          break;
      }
    }

    private void CommandProblem()
    {
      switch (this._Status.SubStatus)
      {
        // Entering Problem: readings are zeroed, the LDU discharges automatically and the PCU is
        // switched off. A protect condition uses the delayed safe switch-off.
        case eDeviceSubStatus.Init:
          this._Result.PCU.Uout = 0f;
          for (byte i = 0; i < this._UChannels; i++)
          {
            if (this._Result.UU[i].ChannelStatus == eChannelState.Ok)
            {
              this._Result.UU[i].Utest = 0f;
              this._Measurement.Ch[i].dWidUnkorrigiert = 0f;
              this._Measurement.Ch[i].dWidKorrLCTC = 0f;
              this._Measurement.Ch[i].dWidKorrLC = 0f;
            }
          }
          this._LDU.DischargeAuto(LDU.DischargeAutoMode.Automatic);
          if ((this._Result.PCU.Status.FunctionStatus == PCU.eFunctionStatus.ProtectCircuit) || (this._Result.LDU.Status == LDU.Status.Protect))
          {
            this.PCUSwitchOff_DelayedSafe();
          }
          else
          {
            this.PCUSwitchOff();
          }
          this._LDU.BeeperEnable(true);
          this._Status.SubStatus = eDeviceSubStatus.Idle;
          this.OffTimer = 0;
          break;

        case eDeviceSubStatus.Idle:
          // Idle repeats the switch-off on every cycle. Bit value 2 of StatusDelOff or a protect
          // condition selects the delayed variant. The relays open after 19 safe cycles, as in
          // Off.
          if (((this._Result.PCU.StatusDelOff & 2) != 0) || (this._Result.PCU.Status.FunctionStatus == PCU.eFunctionStatus.ProtectCircuit) || (this._Result.LDU.Status == LDU.Status.Protect))
          {
            this.PCUSwitchOff_DelayedSafe();
          }
          else
          {
            this.PCUSwitchOff();
          }
          if (!this._cfg.bWR14 && (this._Result.PCU.Status.SaveStatus == PCU.eSaveStatus.Safe))
          {
            this.OffTimer++;
          }
          else
          {
            this.OffTimer = 0;
          }
          if (this.OffTimer == 19)
          {
            this._LDU.SetRelais(LDU.eRelaisCodes.Open, false);
          }
          break;
      }
    }

    private bool IsEmergencyPressed()
    {
      return (this._Result.PCU.Status.FunctionStatus == PCU.eFunctionStatus.Emergency);
    }

    public bool IsCharging()
    {
      // On counts as still charging until it reaches Ready.
      return ((this._Status.MainStatus == eDeviceStatus.Charge) || ((this._Status.MainStatus == eDeviceStatus.On) && (this._Status.SubStatus != eDeviceSubStatus.Ready)));
    }

    public bool IsIsetChange()
    {
      return (this._Status.MainStatus == eDeviceStatus.ChangeIset);
    }

    public bool IsDischarging()
    {
      return (this._Status.MainStatus == eDeviceStatus.Discharge);
    }

    private void SyncAll()
    {
      try
      {
        if (!this._Global.SyncAll())
        {
          this.RaiseCommandExceptionEvent();
        }
      }
      catch (Exception exception)
      {
        this.RaiseExceptionEvent(exception);
      }
    }

    private bool HasPCUError()
    {
      return (((this._Result.PCU.Status.FunctionStatus == PCU.eFunctionStatus.ProtectCircuit) || (this._Result.PCU.Status.FunctionStatus == PCU.eFunctionStatus.Emergency)) || (this._Result.PCU.Status.FunctionStatus == PCU.eFunctionStatus.Hot));
    }

    private bool CheckTrafoCharged(bool bReset)
    {
      // Reset is passed on entering Wait3 or Ready, so earlier history does not count toward the
      // stable cycles.
      if (bReset)
      {
        this.CTC_Rx_1 = 1E+09f;
        this.CTC_Ix_1 = 0f;
        this.CTC_Ux_1 = 0f;
        this.CTC_cnt = 0;
        this.CTC_StartTime = 0;
      }
      float current = Math.Abs(this._Result.IU.Itest);
      float voltage = this._Result.PCU.Uout;
      // The apparent resistance is capped at 1e9, so a near-zero current does not produce a huge
      // value.
      float resistance = Math.Min(1E+09f, Math.Abs(voltage / current));
      float delta = Math.Abs(resistance - this.CTC_Rx_1);
      // Above 80 % of Range, charging is done immediately. Example: Range 10 with 8.5 A sets the
      // count to 3 and returns true.
      if (current > (Math.Abs(this.Range) * 0.8f))
      { // Hochspiel fertig
        this.CTC_cnt = 3;
      }
      else if (delta < (resistance * 0.1f))
      {
        // A resistance change under 10 %, a small change scaled by Range, or a voltage at or below
        // the Kniel limit each count as one stable cycle. Any other reading restarts the count.
        this.CTC_cnt++;
      }
      else if ((Math.Abs(this.Range) * delta) < 0.1f)
      {
        this.CTC_cnt++;
      }
      else if (voltage <= this.WR50KnielUmax(current))
      {
        this.CTC_cnt++;
      }
      else
      {
        this.CTC_cnt = 0;
      }
      this.CTC_Rx_1 = resistance;
      this.CTC_Ux_1 = voltage;
      this.CTC_Ix_1 = current;
      this.CTC_StartTime++;
      // True after three consecutive stable cycles, or at once above the 80 % current threshold.
      return (this.CTC_cnt > 2);
    }

    private float WR50KnielUmax(float Ix)
    {
      // The voltage limit is 48 below 24 A and 72 - Ix above. Example: 30 A gives 42.
      if (Ix < 24f)
      {
        return 48f;
      }
      return (72f - Ix);
    }

    private byte CheckResultsStable()
    {
      float maxValue = 0f;
      byte maxChannel = 0;
      // Only the in-use Ok channel with the largest resistance is tested. With none, channel 0 is
      // used.
      for (byte i = 0; i < this._UChannels; i++)
      {
        if (this._Result.UU[i].ChannelInUse && (this._Result.UU[i].ChannelStatus == eChannelState.Ok))
        {
          float value = Math.Abs(this._Measurement.Ch[i].dWidUnkorrigiert);
          if (maxValue < value)
          {
            maxChannel = i;
            maxValue = value;
          }
        }
      }
      float diff = Math.Abs(this._Measurement.Ch[maxChannel].dWidUnkorrigiert_1 - this._Measurement.Ch[maxChannel].dWidUnkorrigiert);
      // Stable when the change is under 1 % of the previous value, or when the change times
      // |Range| is under 2.5e-5.
      if ((diff < (Math.Abs(this._Measurement.Ch[maxChannel].dWidUnkorrigiert_1) * 0.01f)) || ((diff * Math.Abs(this.Range)) < 2.5E-05f))
      {
        return 1;
      }
      return 0;
    }

    private void FixGainStatus(UU.GainType Gain)
    {
      for (byte i = 0; i < this._UChannels; i++)
      {
        // Gain C is fixed on every channel. Other gains are fixed only on channels that return a
        // value, which costs one extra read per channel.
        if ((Gain == UU.GainType.C) || (this._UU[i].GetResultHold() != float.MinValue))
        {
          this._UU[i].FixGain(Gain);
        }
      }
    }
    #endregion

    #region Types
    public delegate void delCommand();

    public delegate void delWRAtosLockStateChanged(bool LockState);

    public delegate void NotificationDelegate();

    public struct MeasurementData
    {
      public ChannelData[] Ch;
      public float dStrom;
      public float dIRat;
      public float fTemp1;
      public float fTemp2;
      public float fTemp3;
      public int SamplingTimeFirst_Ticks;
      public int SamplingTime_Ticks;
      public bool bShowResults;
      public bool bStoreResults;
      /// <summary>
      /// Ch must already hold at least UChannels entries. InitializeBoards allocates it.
      /// </summary>
      public void Clear(int UChannels)
      {
        this.dStrom = 0f;
        this.dIRat = 0f;
        this.bStoreResults = false;
        this.bShowResults = false;
        for (int i = 0; i < UChannels; i++)
        {
          this.Ch[i].Clear();
        }
      }
      /// <summary>
      /// Returns a copy of the measurement with its own channel array, so the thread's later writes
      /// do not change it.
      /// </summary>
      public MeasurementData Clone()
      {
        MeasurementData data = new MeasurementData();
        data.Ch = new ChannelData[Ch.Length];
        data.bShowResults = this.bShowResults;
        data.bStoreResults = this.bStoreResults;
        data.dIRat = this.dIRat;
        data.dStrom = this.dStrom;
        data.SamplingTimeFirst_Ticks = this.SamplingTimeFirst_Ticks;
        data.SamplingTime_Ticks = this.SamplingTime_Ticks;
        data.fTemp1 = this.fTemp1;
        data.fTemp2 = this.fTemp2;
        data.fTemp3 = this.fTemp3;
        for (int i = 0; i < this.Ch.Length; i++)
        {
          data.Ch[i] = this.Ch[i];
        }
        return data;
      }
    }

    public enum eChannelState
    {
      /// <summary>
      /// NotAvailable is 0, the enum default, so channels whose status was never set read as
      /// NotAvailable.
      /// </summary>
      NotAvailable = 0,
      Ok = 1,
      Init = 2,
      ReInit = 3,
      Failed = 99
    }

    public enum eDeviceStatus
    {
      Unknown = -3,
      FirstInit = -2,
      Idle = -1,
      Off = 0,
      Charge = 1,
      On = 2,
      Discharge = 3,
      Problem = 4,
      Demag = 5,
      ChangeIset = 6
    }

    /// <summary>
    /// The declared order matters: StatusHandler compares sub-states with &lt;=, and Init must
    /// follow Idle.
    /// </summary>
    public enum eDeviceSubStatus
    {
      Idle,
      Init,
      Wait1,
      Wait2,
      Wait3,
      Ready
    }

    public enum eEventMessage
    {
      None,
      Status,
      NewResult,
      Debug,
      Exception
    }

    public enum eWRSystem
    {
      ATOS,
      WR
    }

    /// <summary>
    /// Shared result record. The thread writes it and callers read copies, except for the UU array,
    /// which is shared by reference.
    /// </summary>
    public struct Result
    {
      public WR14Data WR14;
      public LDUData LDU;
      public PCUData PCU;
      public UUData[] UU;
      public IUData IU;
      public FCIData FCI;
      public ATOSData ATOS;
      public enum eAtosReport
      {
        No,
        Emergency,
        Protect,
        MasterOff
      }
      public struct ATOSData
      {
        public bool ProtectActive;
        public bool ProtectVonMux;
        public bool EigenerMux;
        public char WrMux;
        public char WrMuxLast;
        public Peldetix.Library.CE.SerialPort.WR.WRxx.WrAtosState AtosState;
        public char AtosAdr;
        public eAtosReport ReportProtect;
        public bool Stop;
        public string Source;
      }
      public struct FCIData
      {
        public VersionInfo Version;
        public FCI.Mode Mode;
      }
      public struct IUData
      {
        public float Itest;
        public VersionInfo Version;
        public string VersionBoard;
        public string VersionPowerUnit;
        public string VersionPCB;
        public string SerialNumber;
        public float TempSensor1;
        public float TempSensor2;
        public float TempSensor3;
        public IU.Shunt ShuntA;
        public IU.Shunt ShuntB;
        public IU.Shunt ShuntC;
        public IU.Shunt ShuntD;
        public float TempCorrection;
        public string FreeText;
        public float OffsetDut;
      }
      public struct LDUData
      {
        public float fIx;
        public float fUd;
        public VersionInfo Version;
        public float sTempKK;
        public LDU.Status Status;
      }
      public struct PCUData
      {
        public float TempCooler;
        public float Uout;
        public float Udut;
        public float Isoll;
        public VersionInfo Version;
        public float IWR50fast;
        public float fSkalIRat;
        public PCU.Status Status;
        public byte StatusDelOff;
      }
      public struct UUData
      {
        public float Utest;
        public VersionInfo Version;
        public string VersionBoard;
        public string VersionPCB;
        public UU.Gain GainA;
        public UU.Gain GainB;
        public UU.Gain GainC;
        public string FreeText;
        public DeviceControl.eChannelState ChannelStatus;
        public int CommErrorCounter;
        public bool ChannelInUse;
      }
      public struct WR14Data
      {
        public WR14.ePowerStates PowerState;
        public bool ChargerOn;
        public bool KeyOn;
        public bool KeyOnRead;
        public bool InKontakt;
        public bool Jumper1;
        public bool Jumper2;
        public int UBat;
      }
    }

    public struct ChannelData
    {
      public bool bValid;
      public float dWidKorrLC;
      public float dWidKorrLCTC;
      public float dWidUnkorrigiert;
      public float dWidUnkorrigiert_1;
      public float dSpannung;
      public string strRxShow;
      public void Clear()
      {
        this.dWidKorrLC = 0f;
        this.dWidKorrLCTC = 0f;
        this.dWidUnkorrigiert = 0f;
        this.dWidUnkorrigiert_1 = 0f;
        this.dSpannung = 0f;
        this.bValid = false;
        this.strRxShow = string.Empty;
      }
    }

    /// <summary>
    /// NewMainStatus always restarts the sub-state at Init. The one-argument constructor does the
    /// same.
    /// </summary>
    private struct StatusControl
    {
      public DeviceControl.eDeviceStatus _MainStatus;
      public DeviceControl.eDeviceSubStatus SubStatus;
      public StatusControl(DeviceControl.eDeviceStatus newStatus, DeviceControl.eDeviceSubStatus newSubStatus)
      {
        this._MainStatus = newStatus;
        this.SubStatus = newSubStatus;
      }

      public StatusControl(DeviceControl.eDeviceStatus newStatus)
        : this(newStatus, DeviceControl.eDeviceSubStatus.Init)
      {
      }

      public DeviceControl.eDeviceStatus MainStatus
      {
        get
        {
          return this._MainStatus;
        }
      }
      public void NewMainStatus(DeviceControl.eDeviceStatus newStatus)
      {
        this._MainStatus = newStatus;
        this.SubStatus = DeviceControl.eDeviceSubStatus.Init;
      }
    }
    #endregion
  }
}
