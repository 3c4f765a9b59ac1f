/*
 * Collects the CapoCommand settings that make up one measurement and hands them on as a command
 * queue. Each field holds one kind of command. The constructors fill one field, or, with the
 * params overload, sort any mix of commands into their fields by type. EnqueueCommands then queues
 * the set in a fixed order, skipping fields left null.
 */
using System;
using System.Collections.Generic;

namespace Peldetix.Library.CTD.Devices
 {
 public class MeasureParameter
  {
  public CapoTestSetup TestSetup;
  public CapoFrequency Freq;
  public CapoTestVoltageBase Amp;
  public CapoTestCurrent Itest = CapoTestCurrent.Itest0;
  public CapoGainModeN GainN;
  public CapoGainModeX GainX;


  public CapoMeasureMode MeasureMode;
  public CapoTestFreq FreqTest;
  public CapoFrequency.eFreqDevType FreqTypeAct;
  public FreeParameter Tag;
  public CapoCaption Caption;

  public bool NewCapoHeader;

  public MeasureParameter()
    {
    // Only this constructor runs Invalidate, which sets Itest to null, while the other
    // constructors keep the Itest0 field initializer and leave the remaining fields at their
    // defaults.
    Invalidate();
    }
  public MeasureParameter(CapoMeasureMode measmode)
    {
    MeasureMode = measmode;
    }
  public MeasureParameter(CapoTestSetup testsetup)
    {
    TestSetup = testsetup;
    }
  public MeasureParameter(CapoTestVoltageBase amp_V)
    {
    Amp = amp_V;
    }
  public MeasureParameter(CapoFrequency freq_Hz)
    {
    Freq = freq_Hz;
    }
  public MeasureParameter(CapoGainModeN gainN)
    {
    GainN = gainN;
    }
  public MeasureParameter(CapoGainModeX gainX)
    {
    GainX = gainX;
    }
  public MeasureParameter(params CapoCommand[] cmds)
    {
    // A later command of the same kind overwrites an earlier one, and a command deriving from
    // several of the listed types fills each matching field.
    foreach (CapoCommand c in cmds)
     {
     if (c is CapoMeasureMode) MeasureMode = c as CapoMeasureMode;
     if (c is CapoTestSetup) TestSetup = c as CapoTestSetup;
     if (c is CapoFrequency) Freq = c as CapoFrequency;
     if(c is CapoTestVoltageBase) Amp = c as CapoTestVoltageBase;
     if (c is CapoGainModeN) GainN = c as CapoGainModeN;
     if (c is CapoGainModeX) GainX = c as CapoGainModeX;
     if (c is CapoTestFreq) FreqTest = c as CapoTestFreq;
     if (c is CapoTestCurrent) Itest = c as CapoTestCurrent;
     if (c is FreeParameter) Tag = c as FreeParameter;
     if (c is CapoCaption) Caption = c as CapoCaption;
     }
    }

  public void Invalidate()
    {
    MeasureMode = CapoMeasureMode.SingleNormal;

    // Tag is not reset here and keeps any earlier value.
    TestSetup = new CapoTestSetup("?", MeasureSetup.unkn, "");
    Amp = null;
    Freq = null;
    Itest = null;
    FreqTest = null;

    GainN = CapoGainMode.Gain_Nunkn;
    GainX = CapoGainMode.Gain_Xunkn;
    Caption = new CapoCaption("");
    }

  public CapoCommand[] GetCommands
    {
    get
     {
     // Uses the same order as EnqueueCommands, but null fields stay in the array as null entries.
     return new CapoCommand[] {MeasureMode, TestSetup, Amp, Freq, Itest ,GainN,GainX,FreqTest,Tag,Caption};
     }
    }

  void enqu(Queue<CapoCommand> qu, CapoCommand cmd)
    {
    if (cmd != null) qu.Enqueue(cmd);
    }
  public void EnqueueCommands(Queue<CapoCommand> qu)
    {
    enqu(qu, MeasureMode);
    enqu(qu, TestSetup);
    enqu(qu, Amp);
    enqu(qu, Freq);
    enqu(qu, Itest);
    enqu(qu, GainN);
    enqu(qu, GainX);
    enqu(qu, FreqTest);
    enqu(qu, Tag);
    enqu(qu, Caption);
    }

  public string FreqAsString()
    {
    if (Freq != null)
     {
     return Freq.ToString();
     }
    return "";
    }

  public string AmpAsString()
    {
    if (Amp != null)
     {
     return Amp.ToString();
     }
    return "";
    }

  public class FreeParameter : CapoCommand
    {
    /// <summary>
    /// Carries any caller object alongside a caption, so it can travel in the same command queue as
    /// the device settings.
    /// </summary>
    public object Tag;
    public FreeParameter(String Caption, object para)
      : base(Caption)
      {
      Tag = para;
      }
    }
  }
 }
