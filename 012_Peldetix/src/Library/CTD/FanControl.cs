/*
 * Chooses the fan speed of a CAPO unit from board temperatures and test current, and sends it as
 * an OACSFAN command. The constructor subscribes to device messages and results, keeping the
 * latest OOC and main data. Check must be called repeatedly; once OOC data exists it acts at most
 * every 5 seconds. It takes the highest demand from three current-driven FanTimeLag stages, the
 * internal temperature map and an ACS temperature latch. In auto mode that value becomes
 * FanManualSpeed, and in either mode the current FanManualSpeed is then sent.
 */
using System;
using System.Linq;
using Peldetix.Library.CE;
using Peldetix.Library.CE.DeviceControl;

namespace Peldetix.Library.CTD
 {
 public class FanControl
  {
  private DeviceControlDev _dc;
  public class FanEventArgs : EventArgs
   {
   public int FanSpeed;
   public FanEventArgs(int FanSpeed)
    {
    this.FanSpeed = FanSpeed;
    }
   }

  public event EventHandler<FanEventArgs> NewFanSettings;

  private class FanTimeLag
   {
   private int _FanSetInit;
   private int _TimeMax;
   private float _ILimit;
   private int _TimeStep;

   public int Time { get; private set; }

   public FanTimeLag(int FanSet, int TimeMax, float Ilimit, int TimeStep)
    {
    _FanSetInit = FanSet;
    _TimeMax = TimeMax;
    _ILimit = Ilimit;
    _TimeStep = TimeStep;
    }

   public void CheckOn(float It)
    {
    CheckOn(It, _TimeStep);
    }
   /// <summary>
   /// Time rises twice as fast as it falls: at or above the limit it gains 2*dTime, below it loses
   /// dTime, clamped to 0..TimeMax. For FTL_100, a single reading of 120 gives Time 10, which
   /// survives one more check below the limit (leaving 5) and clears on the next.
   /// </summary>
   public void CheckOn(float It, int dTime)
    {
    if (It >= _ILimit) AddTime(2 * dTime);
    else { AddTime(-dTime); }
    }

   public void AddTime(int tm)
    {
    Time = Math.Max(0, Math.Min(Time + tm, _TimeMax));
    }
   /// <summary>
   /// Returns Fan Set
   /// </summary>
   public int FanSet
    {
    get
     {
     if (Time <= 0) return 0;
     return _FanSetInit;
     }
    }
   }

  FanTimeLag FTL_100 = new FanTimeLag(100, 600, 100, 5);
  FanTimeLag FTL_60 = new FanTimeLag(60, 600, 50, 5);
  FanTimeLag FTL_30 = new FanTimeLag(30, 600, 20, 5);

  public FanControl(DeviceControlDev dc)
   {
   // Auto mode is set first, so assigning the initial speed takes the event branch and does not
   // send a command.
   ModeAuto = true;
   FanManualSpeed = 15;
   _dc = dc;
   _dc.MsgHandler.MessageHandler += new DCMessage.delMessageHandler(MsgHandler_MessageHandler);
   _dc.GotResult += (s, e) => { LastMainData = e; };
   }

  void MsgHandler_MessageHandler(DCMessage.Data message)
   {
   if (message.ErrorCode == CAPOMessage.DataOOCResults)
    {
    object[] o = (object[])message.Obj;
    DeviceControl.GotResultEventArgsOOC oo = o[0] as DeviceControl.GotResultEventArgsOOC;
    if (oo != null)
     {
     LastOOCData = oo;
     }
    }
   }

  #region
  /// <summary>
  /// On auto mode, FanManuelSpeed can not be set manually
  /// </summary>

  public bool ModeAuto { get; set; }
  private int _FanManuelSpeed;
  public int FanManualSpeed
   {
   get
    {
    return _FanManuelSpeed;
    }
   set
    {
    // An unchanged value does nothing; in manual mode a change is sent at once, while in auto mode
    // it only raises NewFanSettings.
    if (_FanManuelSpeed == value) return;
    _FanManuelSpeed = value;
    if (!ModeAuto)
     {
     SetFan(_FanManuelSpeed);
     return;
     }
    else if (NewFanSettings != null)
     {
     NewFanSettings(this, new FanEventArgs(_FanManuelSpeed));
     }
    }
   }

  private int Max(int a, int b, int c, int d, int e)
   {
   return Math.Max(Math.Max(Math.Max(Math.Max(a, b), c), d), e);
   }

  private int TempToFanSpeed(double temp)
   {
   // Example: 55 degrees fails the >60 test and matches >50, giving 50.
   if (temp > 60) return 100;
   if (temp > 50) return 50;
   if (temp > 40) return 30;
   return 15;
   }
  #endregion

  bool ACS_IntFanOn;

  DeviceControl.GotResultEventArgsOOC LastOOCData;
  DeviceControl.GotResultEventArgs LastMainData;

  int nexttick = Environment.TickCount;
  public void Check()
   {
   if (LastOOCData == null) return;
   // TickCount wraps after about 24.9 days. The difference is compared instead, so the wrap does
   // not stall the check.
   if (unchecked(Environment.TickCount - nexttick) >= 0)
    {
    nexttick = Environment.TickCount + 5000;

    // OOC Board
    float TINTmax = LastOOCData.GetTempIntMax;

    // Main Desk
    float Itrms = 0;
    if (DeviceControlDev.CapoFlgs.ACS_On.Value && (LastMainData != null))
     {
     Itrms = LastMainData.Itrms_mA;
     }
    int FanTempACS;
    if (ACS_IntFanOn)
     {
     // Low Fanspeed until ACS temp is under 40°
     if (LastOOCData.TempACS < 40) ACS_IntFanOn = false;
     FanTempACS = 30;
     }
    else
     {
     // Acts as a latch with hysteresis: it is set above 50, cleared below 40, and adds a demand of
     // 30 while set.
     if (LastOOCData.TempACS > 50) ACS_IntFanOn = true;
     FanTempACS = 0;
     }

    // Calc Fanspeed
    FTL_100.CheckOn(Itrms);
    FTL_60.CheckOn(Itrms);
    FTL_30.CheckOn(Itrms);

    int FanSet_Temp = TempToFanSpeed(TINTmax);
    int FanSet = Max(FTL_100.FanSet, FTL_60.FanSet, FTL_30.FanSet, FanSet_Temp, FanTempACS);

    if (ModeAuto) FanManualSpeed = FanSet;
    SetFan(FanManualSpeed);
    }
   }

  public void SetFan(int speed)
   {
   DeviceControlDev.GetInstance().AsyncCommand.Enqueue(String.Format("OACSFAN,{0}", speed));
   }
  }
 }
