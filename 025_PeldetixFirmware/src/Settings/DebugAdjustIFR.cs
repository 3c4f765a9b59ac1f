/*
 * Edits and measures the per-gain compensation coefficients a, b and c held in the shared device's
 * CompIFInfo table. The constructor builds one TaskList per key (CoIFX0..5, CoIFN0..2, CoIFS0) and
 * wires the coefficient text boxes to write straight into the matching CompIFInfo entry. Choosing
 * a key in cbxSel fills cbxFreqPts with that side's candidate models and loads the stored values
 * through the chosen model. Go starts a run of two or three measurements, one per frequency point.
 * Results come in through _dc_GotResult, are passed to the UI thread with BeginInvoke, are
 * averaged, and move the Run state on to the next step. Calc fits new coefficients from the
 * entered values, and OK logs the table and writes it to the device if any entry changed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.DeviceControl;
using Peldetix.Library.CTD.Devices;
using static Peldetix.Library.CTD.sParameter;
using Peldetix.Library.CE;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Mathematics;

namespace Peldetix.Firmware.Settings


{
  public partial class DebugAdjustIFR : ExtendedForm
  {
    /// <summary>
    /// Sets the window title, which controls are visible and which CompIFInfo keys appear in
    /// cbxSel. EditOnly hides Go and the message list.
    /// </summary>
    public enum eEditSelect {EditOnly,AdjustX,AdjustN,AdjustS};
    /// <summary>
    /// Shared device-control instance. Every coefficient read and write in this form goes through
    /// its Device.Parameter.CompIFInfo table.
    /// </summary>
    private DeviceControlDev _dc;

    /// <summary>
    /// Candidate models for N keys, all of type Polynom3. The Vector3 holds the three frequency
    /// points that GetFreq returns, here 10, 40 and 200.
    /// </summary>
    CapoModelIFComp N_abc_10__40_200          = new CapoModelIFComp(eFCompModel.Polynom3, new Vector3( 10 , 40 ,200));
    CapoModelIFComp N_abc_30_100_400          = new CapoModelIFComp(eFCompModel.Polynom3, new Vector3( 30 ,100 ,400));
    CapoModelIFComp N_abc_45_100_400          = new CapoModelIFComp(eFCompModel.Polynom3, new Vector3( 45 ,100 ,400));
    CapoModelIFComp N_abc_15__40_70 = new CapoModelIFComp(eFCompModel.Polynom3, new Vector3( 15 , 40 , 70));
    CapoModelIFComp N_abc_15__40_200 = new CapoModelIFComp(eFCompModel.Polynom3, new Vector3(15, 40, 200));
    /// <summary>
    /// Filled in the constructor. cbxSel_SelectedIndexChanged picks ModelX, ModelS or ModelN by the
    /// letter found in the selected key.
    /// </summary>
    CapoModelIFComp[] ModelN ;

    /// <summary>
    /// Candidate models for X keys, all of type Linear.
    /// </summary>
    CapoModelIFComp X_abc_10__20_200 = new CapoModelIFComp(eFCompModel.Linear  , new Vector3(10, 20, 200));
    CapoModelIFComp X_abc_10__40_200 = new CapoModelIFComp(eFCompModel.Linear  , new Vector3(10, 40, 200));
    CapoModelIFComp X_abc_20__40_200 = new CapoModelIFComp(eFCompModel.Linear  , new Vector3(20, 40, 200));
    CapoModelIFComp[] ModelX;

    /// <summary>
    /// The only S model, of type Delt_f, with two frequency points and 0 in the third slot.
    /// </summary>
    CapoModelIFComp S_a__200_400____ = new CapoModelIFComp(eFCompModel.Delt_f  , new Vector3(200, 400, 0 ));
    CapoModelIFComp[] ModelS;


    /// <summary>
    /// One TaskList per CompIFInfo key, keyed by CompIFKey such as "CoIFX2". ActTask looks up the
    /// selected cbxSel key here, so that key must exist in this dictionary.
    /// </summary>
    Dictionary<string, TaskList> AllTsks = new Dictionary<string, TaskList>();

    /// <summary>
    /// Tags attached to each MeasureParameter. _dc_GotResult compares e.MeasParameter.Tag by
    /// reference against these to tell which frequency step a result belongs to.
    /// </summary>
    MeasureParameter.FreeParameter FP1 = new MeasureParameter.FreeParameter(string.Format(" f1 Hz"), eMeas.MeasF1);
    MeasureParameter.FreeParameter FP2 = new MeasureParameter.FreeParameter(string.Format(" f2 Hz"), eMeas.MeasF2);
    MeasureParameter.FreeParameter FP3 = new MeasureParameter.FreeParameter(string.Format(" f3 Hz"), eMeas.MeasF3);

    /// <summary>
    /// Settings for one key: side, gain index, gain mode, preferred model and one Job per frequency
    /// step.
    /// </summary>
    private class TaskList
    {
      /// <summary>
      /// The char value of each member becomes the side letter in CompIFKey.
      /// </summary>
      public enum eSide { GainX = 'X', GainN = 'N', Spec = 'S' }

      /// <summary>
      /// Measurement settings for one frequency step plus the readings collected for it. Defaults
      /// are test voltage 2000, Mode_open__ and SingleLong.
      /// </summary>
      public class Job
      {
        public IFRValues IFRValues;

        public int TestVoltage;

        public CapoMeasureMode MeasureMode;
        public CapoTestSetup TestSetup;



        public Job()
        {
          IFRValues = new IFRValues();

          TestVoltage = 2000;
          TestSetup = Capo25.Mode_open__;
          MeasureMode = CapoMeasureMode.SingleLong;
        }
      }

      public class IFRValues
      {
        public List<double> IFRi_Results = new List<double>();

        /// <summary>
        /// Drops the first two readings before averaging. With [5,7,6,6] the list becomes [6,6],
        /// and with fewer than two readings it is left unchanged.
        /// </summary>
        public void RemoveFirstElements()
        {
          if (IFRi_Results.Count < 2) return;
          IFRi_Results.RemoveRange(0, 2);
        }

        /// <summary>
        /// Arithmetic mean of the remaining readings, or 0 for an empty list, so a step with no
        /// readings shows 0.0.
        /// </summary>
        public double IFRi_avg
        {
          get
          {
            if ( IFRi_Results.Count == 0) return 0;

            double Sum = 0;
            IFRi_Results.ForEach(v => Sum += v);
            return Sum / IFRi_Results.Count;
          }
        }
      }

      /// <summary>
      /// Model preselected in cbxFreqPts when this key is chosen in cbxSel.
      /// </summary>
      public CapoModelIFComp PreferredModel    { get; set; }

      public Dictionary<eMeas, Job> Vals = new Dictionary<eMeas, Job>();

      public eSide Side;
      public int Gain;
      public CapoGainMode GainModeX ;





      /// <summary>
      /// Always creates Jobs for all three steps, so lookups of MeasF1..MeasF3 in Vals never miss,
      /// even for order-2 models.
      /// </summary>
      public TaskList(eSide side, int Gain, CapoGainMode GainMode)
      {
        this.Side = side;
        this.Gain = Gain;
        this.GainModeX = GainMode;
        Vals.Add(eMeas.MeasF1, new Job());
        Vals.Add(eMeas.MeasF2, new Job());
        Vals.Add(eMeas.MeasF3, new Job());
      }

      /// <summary>
      /// Side letter followed by gain, so GainN with Gain 1 gives "CoIFN1".
      /// </summary>
      public string CompIFKey
      {
        get
        {
          string fs = string.Format("CoIF{0}{1}", (char)Side, Gain);
          return fs;
        }
      }

    }


    /// <summary>
    /// Meas_wait is the idle state of Run. MeasF1..MeasF3 mark the step in progress and also serve
    /// as keys into TaskList.Vals.
    /// </summary>
    private enum eMeas { Meas_wait, MeasF1, MeasF2, MeasF3}


    public eEditSelect EditSelect                 { get; set; }
    /// <summary>
    /// para[0] must hold an eEditSelect value, otherwise the cast throws.
    /// </summary>
    public static DialogResult ShowForm(object[] para)
    {
      eEditSelect eEdSel = (eEditSelect)para[0];

      using (DebugAdjustIFR dlg = new DebugAdjustIFR(eEdSel)){DialogResult res = dlg.ShowDialog();}
      return DialogResult.OK;
    }

    /// <summary>
    /// Same dialog as ShowForm, but in a normal sizable 340x280 window instead of full screen.
    /// </summary>
    public static DialogResult ShowFormWin7(eEditSelect EditSelect)
    {
      using (DebugAdjustIFR dlg = new DebugAdjustIFR(EditSelect))
      {
        dlg.FullScreen = false;
        dlg.FormBorderStyle = FormBorderStyle.Sizable;
        dlg.Size = new Size(340, 280);
        dlg.WindowState = FormWindowState.Normal;
        DialogResult res = dlg.ShowDialog();
      }

      return DialogResult.OK;
    }

    private bool isLoaded                         { get; set; }

    /// <summary>
    /// Sets the preferred model and gives all three steps the same test setup, with separate test
    /// voltages V1, V2 and V3.
    /// </summary>
    private void SetDefaults(TaskList task,CapoModelIFComp model , CapoTestSetup testsetup, int V1, int V2, int V3)
    {
      task.PreferredModel = model;

      task.Vals[eMeas.MeasF1].TestVoltage = V1;
      task.Vals[eMeas.MeasF1].TestSetup = testsetup;

      task.Vals[eMeas.MeasF2].TestVoltage = V2;
      task.Vals[eMeas.MeasF2].TestSetup = testsetup;

      task.Vals[eMeas.MeasF3].TestVoltage = V3;
      task.Vals[eMeas.MeasF3].TestSetup = testsetup;
    }
    private void SetDefaults(TaskList task, CapoModelIFComp model)
    {
      task.PreferredModel = model;
    }

    public DebugAdjustIFR()
      :this(eEditSelect.EditOnly)
    {
    }

    /// <summary>
    /// If CompIFInfo is empty, the constructor returns before wiring events, filling the lists or
    /// setting Run, which leaves the form inert.
    /// </summary>
    public DebugAdjustIFR(eEditSelect EditSelect)
    {
      _dc = DeviceControlDev.GetInstance();

      InitializeComponent();

      this.EditSelect = EditSelect;

      ModelN = new CapoModelIFComp[] {N_abc_10__40_200,N_abc_45_100_400,N_abc_30_100_400, N_abc_15__40_70,N_abc_15__40_200 };
      ModelX = new CapoModelIFComp[] { X_abc_10__20_200, X_abc_10__40_200, X_abc_20__40_200 };
      ModelS = new CapoModelIFComp[] { S_a__200_400____ };

 
      switch (EditSelect)
      {
        case eEditSelect.EditOnly:
          Text = "Debug Edit IFR";
          btnGoTest.Visible = false;
          lMessages.Visible = false;
          break;
        case eEditSelect.AdjustN:
          Text = "Debug Adjust N tand";
          cbxFreqPts.Enabled = false;
          break;
        case eEditSelect.AdjustX:
          Text = "Debug Adjust X IFR";
          cbxFreqPts.Enabled = false;
          break;
        case eEditSelect.AdjustS:
          Text = "Debug Adjust S IFR";
          cbxFreqPts.Enabled = false;
          break;
      }

      // Six X tasks with gain indexes 0..5, paired with AllGainX[1]..AllGainX[6], so AllGainX[0]
      // is skipped. Each starts with X_abc_10__20_200 as its preferred model.
      for (int i = 0; i < 6; i++)
      {
        TaskList ImIFRNX = new TaskList(TaskList.eSide.GainX, i, CapoGainMode.AllGainX[i + 1]);
        ImIFRNX.PreferredModel = X_abc_10__20_200;
        AllTsks.Add(ImIFRNX.CompIFKey, ImIFRNX);
      }

      // Three N tasks paired with AllGainN[1]..AllGainN[3]. Their preferred models are set by
      // SetDefaults below.
      for (int i = 0; i < 3; i++)
      {
        TaskList ImIFRNN = new TaskList(TaskList.eSide.GainN, i, CapoGainMode.AllGainN[i + 1]);
        AllTsks.Add(ImIFRNN.CompIFKey, ImIFRNN);
      }

      // The single S task uses AllGainX[3] as its gain mode.
      TaskList ImIFRNS = new TaskList(TaskList.eSide.Spec, 0, CapoGainMode.AllGainX[3]);
      AllTsks.Add(ImIFRNS.CompIFKey, ImIFRNS);




      // These keys must match the CompIFKey strings built above, or the lookup throws. For
      // example, CoIFN2 measures at 3000, 1500 and 300 with the 15/40/200 model.
      SetDefaults(AllTsks["CoIFX2"], X_abc_10__20_200  , Capo25.Mode_open__     , 2000 , 2000, 10000);
      SetDefaults(AllTsks["CoIFN0"], N_abc_45_100_400  , Capo25.Mode_UST_A_     ,10000 ,10000,  5000);
      SetDefaults(AllTsks["CoIFN1"], N_abc_30_100_400  , Capo25.Mode_UST_A_     , 5000 , 2000,  1000);
      SetDefaults(AllTsks["CoIFN2"], N_abc_15__40_200  , Capo25.Mode_UST_A_     , 3000 , 1500,  300);
      SetDefaults(AllTsks["CoIFS0"], S_a__200_400____  , Capo25.Mode_open__     ,10000 ,10000,     0);

 

      if (_dc.Device.Parameter.CompIFInfo.Count == 0)
      {
        return;
      }
      _dc.MsgHandler.MessageHandler += MsgHandler_MessageDel;
      _dc.GotResult += _dc_GotResult;
      CmdButton.SetCmdButtons(pnlCommand, btnGoTest, null, null, btnQuit, btnOK);
      lMessages.Font = new Font("Courier New",8,FontStyle.Regular);
      btnGoTest.Click += btnGoTest_Click;

      cbxFreqPts.Items.Clear();
      foreach (CapoModelIFComp item in ModelX) cbxFreqPts.Items.Add(item);
      // Changing the model relabels the frequencies and recomputes the expected values from the
      // stored coefficients.
      cbxFreqPts.SelectedIndexChanged += (s, e) => { SetFreq(); LoadModelValues(); };

      cbxSel.Items.Clear();
      // Keys are filtered by the letters they contain. EditOnly shows X, S and N keys, AdjustX
      // shows X and S, AdjustS shows only S, and AdjustN shows only N.
      foreach (KeyValuePair<string, clEq> item in _dc.Device.Parameter.CompIFInfo)
      {
        switch (EditSelect)
        {
          case eEditSelect.EditOnly: 
          case eEditSelect.AdjustX:
            if (item.Key.Contains("X")) cbxSel.Items.Add(item.Key);
            if (item.Key.Contains("S")) cbxSel.Items.Add(item.Key);
            break;
          case eEditSelect.AdjustS:
            if (item.Key.Contains("S")) cbxSel.Items.Add(item.Key);
            break;
        }
        
        switch (EditSelect)
        {
          case eEditSelect.EditOnly: 
          case eEditSelect.AdjustN:
            if (item.Key.Contains("N")) cbxSel.Items.Add(item.Key);
            break;
        }
      }
      cbxSel.SelectedIndexChanged += new EventHandler(cbxSel_SelectedIndexChanged);
      // Selecting index 0 fires cbxSel_SelectedIndexChanged, which fills the model list and the
      // text boxes. This needs at least one key to have passed the filter.
      cbxSel.SelectedIndex = 0;




      // Each edit parses the text, stores the value in the live CompIFInfo entry and sets changed,
      // which btnOK_Click checks. A parse failure turns the box red and keeps the old value. Text
      // set later by ShowModelValues also fires these handlers.
      tbxA.TextChanged += (s, e) => 
      { 
        try 
        { 
          clEq cal = _dc.Device.Parameter.CompIFInfo[ActualGain]; 
          cal.a = Convert.ToSingle(tbxA.Text); 
          cal.changed = true;

          // On the N side an a above 0.85 is shown orange but is still stored.
          if (GetActualModel.isNSide && (cal.a>0.85)) tbxA.BackColor = Color.Orange;
          else tbxA.BackColor = SystemColors.Window;
        } 
        catch { tbxA.BackColor = Color.Red; } 
      };
      tbxB.TextChanged += (s, e) => 
      { 
        try 
        {
          clEq cal = _dc.Device.Parameter.CompIFInfo[ActualGain]; 
          cal.b = Convert.ToSingle(tbxB.Text); 
          cal.changed = true;
          tbxB.BackColor = SystemColors.Window;
        } 
        catch { tbxB.BackColor = Color.Red; } 
      };
      tbxC.TextChanged += (s, e) => 
      {
        try 
        { 
          clEq cal = _dc.Device.Parameter.CompIFInfo[ActualGain]; 
          cal.c = Convert.ToSingle(tbxC.Text); 
          cal.changed = true;
          tbxC.BackColor = SystemColors.Window;
        } 
        catch { tbxC.BackColor = Color.Red; } 
      };

      // Setting Run updates the status label, the button text and cbxSel, so the form opens in the
      // idle GO state.
      Run = eMeas.Meas_wait;
      ClientSize = new Size(320, 240);
    }

    /// <summary>
    /// Null until cbxFreqPts has a selection. Only LoadModelValues(clEq) checks for null before
    /// using it.
    /// </summary>
    private CapoModelIFComp GetActualModel
    {
      get
      {
        return cbxFreqPts.SelectedItem as CapoModelIFComp;
      }
    }

    /// <summary>
    /// Order-2 models list two frequencies and disable the third box, while other models list
    /// three. The prefix is IFR for the X and S sides and tanẟ for N.
    /// </summary>
    private void SetFreq()
    {
      CapoModelIFComp mod = GetActualModel;
      if (mod.Order == 2)
      {
        lblF123.Text = string.Format("{0} {1},{2}", mod.isXSide || mod.isSSide ? "IFR" : "tanẟ", GetFreq(eMeas.MeasF1), GetFreq(eMeas.MeasF2));

        txbIFR3.Enabled = false;
        txbIFR3.Text = "";
      }
      else
      {
        lblF123.Text = string.Format("{0} {1},{2},{3}", mod.isXSide || mod.isSSide ? "IFR" : "tanẟ", GetFreq(eMeas.MeasF1), GetFreq(eMeas.MeasF2), GetFreq(eMeas.MeasF3));

        txbIFR3.Enabled = true;
      }
      lblModel.Text = mod.ModelName;
    }

    /// <summary>
    /// Maps a step to an index of FreqPts. Meas_wait falls back to the third point.
    /// </summary>
    private double GetFreq(eMeas meas)
    {
      Vector3 fs = GetActualModel.FreqPts;
      switch (meas)
      {
        case eMeas.MeasF1: return fs[0];
        case eMeas.MeasF2: return fs[1];
        case eMeas.MeasF3: return fs[2];
        default: return fs[2];
      }
    }

    /// <summary>
    /// The selected CompIFInfo key, or an empty string when nothing is selected.
    /// </summary>
    private string ActualGain
    {
      get
      {
        if (cbxSel.SelectedItem != null) return cbxSel.SelectedItem.ToString();

        return "";
      }
    }

    private TaskList ActTask
    {
      get
      {
        return AllTsks[ActualGain];
      }
    }



    /// <summary>
    /// Setting SelectedItem below fires the cbxFreqPts handler, so the values are loaded there and
    /// then loaded again by the call that follows.
    /// </summary>
    private void cbxSel_SelectedIndexChanged(object sender, EventArgs e)
    {
      cbxFreqPts.Items.Clear();

      CapoModelIFComp[] src;
      if (ActualGain.Contains("X")) src = ModelX;
      else if (ActualGain.Contains("S")) src = ModelS;
      else src = ModelN;

      foreach (CapoModelIFComp item in src) cbxFreqPts.Items.Add(item);
      cbxFreqPts.SelectedItem = ActTask.PreferredModel;
      LoadModelValues();
    }

    private void LoadModelValues()
    {
      LoadModelValues(_dc.Device.Parameter.CompIFInfo[ActualGain]);
    }

    /// <summary>
    /// Loads the stored coefficients into the model, shows them, and enables only the boxes whose
    /// letter appears in ModelName. It then fills each frequency box with mod.Calc at that
    /// frequency. The third box is filled even for order-2 models but is left disabled.
    /// </summary>
    private void LoadModelValues(clEq eq)
    {
      CapoModelIFComp mod = GetActualModel;
      if (mod == null) return;

      mod.LoadModelVales(eq);

      ShowModelValues(mod);

      tbxA.Enabled = (mod.ModelName.Contains("a"));
      tbxB.Enabled = (mod.ModelName.Contains("b"));
      tbxC.Enabled = (mod.ModelName.Contains("c"));

      txbIFR1.Text = mod.Calc(GetFreq(eMeas.MeasF1)).ToString("F1");
      txbIFR2.Text = mod.Calc(GetFreq(eMeas.MeasF2)).ToString("F1");
      txbIFR3.Text = mod.Calc(GetFreq(eMeas.MeasF3)).ToString("F1");
      txbIFR3.Enabled = (mod.Order == 3);
    }

    /// <summary>
    /// On the X side a is shown with one decimal. On the N and S sides it is shown with four.
    /// </summary>
    private void ShowModelValues(CapoModelIFComp mod)
    {
      if (mod.isXSide)
      {
        tbxA.Text = mod.IFR_f[0].ToString("F1");
        tbxB.Text = mod.IFR_f[1].ToString("F1");
        tbxC.Text = mod.IFR_f[2].ToString("F1");
      }
      else
      {
        tbxA.Text = mod.IFR_f[0].ToString("F4");
        tbxB.Text = mod.IFR_f[1].ToString("F1");
        tbxC.Text = mod.IFR_f[2].ToString("F1");
      }
    }

    /// <summary>
    /// isLoaded lets MsgHandler_MessageDel ignore messages that arrive before the form has loaded,
    /// since BeginInvoke needs a window handle.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      isLoaded = true;
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);
    }

    /// <summary>
    /// Go toggles the run: from idle it starts the adjustment, and during any step it stops the
    /// measurement and returns to idle.
    /// </summary>
    private void btnGoTest_Click(object sender, EventArgs e)
    {
      switch (Run)
      {
        default: return;

        case eMeas.Meas_wait:
          Run = eMeas.MeasF1;
          StartAdjustment(ActTask.GainModeX);
          break;

        case eMeas.MeasF1:
        case eMeas.MeasF2:
        case eMeas.MeasF3:
          Run = eMeas.Meas_wait;
          _dc.StopMeasurement();
          break;
      }
    }

    /// <summary>
    /// Clears old readings, sets a, b and c of the selected key to zero, and marks the entry nosave
    /// and unchanged. It then writes system info to the device before the measurement list starts.
    /// Frequencies are multiplied by 1000, so 40 becomes CapoFrequency(40000). A third step is
    /// added only when Order &gt; 2.
    /// </summary>
    private void StartAdjustment(CapoGainMode gainx)
    {
      ActTask.Vals[eMeas.MeasF1].IFRValues.IFRi_Results.Clear();
      ActTask.Vals[eMeas.MeasF2].IFRValues.IFRi_Results.Clear();
      ActTask.Vals[eMeas.MeasF3].IFRValues.IFRi_Results.Clear();

      _dc.Device.Parameter.CompIFInfo[ActTask.CompIFKey].a = 0;
      _dc.Device.Parameter.CompIFInfo[ActTask.CompIFKey].b = 0;
      _dc.Device.Parameter.CompIFInfo[ActTask.CompIFKey].c = 0;

      _dc.Device.Parameter.CompIFInfo[ActTask.CompIFKey].nosave = true;
      _dc.Device.Parameter.CompIFInfo[ActTask.CompIFKey].changed = false;

      _dc.exeWriteSysInfoSingle.GOandWAIT(500, 5);

      txbIFR1.Text = "";
      txbIFR2.Text = "";
      txbIFR3.Text = "";


      Collection<MeasureParameter> paras = new Collection<MeasureParameter>();

      paras.Add(new MeasureParameter(ActTask.Vals[eMeas.MeasF1].MeasureMode, 
                                     ActTask.Vals[eMeas.MeasF1].TestSetup, 
                                     new Capo25.CapoTestVoltage(ActTask.Vals[eMeas.MeasF1].TestVoltage),
                                     new CapoFrequency((int)(GetFreq(eMeas.MeasF1) * 1000)),
                                     gainx,FP1));

      paras.Add(new MeasureParameter(ActTask.Vals[eMeas.MeasF2].MeasureMode,
                                    ActTask.Vals[eMeas.MeasF2].TestSetup,
                                    new Capo25.CapoTestVoltage(ActTask.Vals[eMeas.MeasF2].TestVoltage),
                                    new CapoFrequency((int)(GetFreq(eMeas.MeasF2) * 1000)),
                                    gainx,FP2));

      if (GetActualModel.Order > 2)
      {
        paras.Add(new MeasureParameter(ActTask.Vals[eMeas.MeasF3].MeasureMode,
                                       ActTask.Vals[eMeas.MeasF3].TestSetup,
                                       new Capo25.CapoTestVoltage(ActTask.Vals[eMeas.MeasF3].TestVoltage),
                                       new CapoFrequency((int)(GetFreq(eMeas.MeasF3) * 1000)),
                                       gainx, FP3));
      }


      _dc.StartMeasurement(paras);
    }

    /// <summary>
    /// The setter drives the UI. cbxSel is disabled during a step so that ActTask stays fixed while
    /// results arrive. The status shows the voltage in kV, so 10000 appears as 10.
    /// </summary>
    private eMeas Run
    {
      get
      {
        return _Run;
      }
      set
      {
        _Run = value;
        switch (value)
        {
          default: break;
          case eMeas.Meas_wait:
            lblStatus.Text = string.Format("Remove Cables ");
            lblRes.Text = "";
            btnGoTest.Text = "GO";
            cbxSel.Enabled = true;
            break;

          case eMeas.MeasF1:
          case eMeas.MeasF2:
          case eMeas.MeasF3:
            lblStatus.Text = string.Format("U={0}kV f={1}Hz", ActTask.Vals[value].TestVoltage * 0.001, GetFreq(value), ActTask.CompIFKey);
            btnGoTest.Text = "STOP";
            cbxSel.Enabled = false;
            break;
        }
      }
    }

    int Invokecounter = 0;
    private eMeas _Run;

    /// <summary>
    /// Ignores results without a FreeParameter tag. Each reading goes to the current step's Job:
    /// IFRi on the X and S sides, Tand times 1e6 on the N side. On the reading flagged bLast, the
    /// first two readings are dropped, the rest are logged and averaged, and Run moves on.
    /// </summary>
    private void _dc_GotResult(object sender, GotResultEventArgs e)
    {
      Invokecounter++;
      MeasureParameter.FreeParameter freepara = e.MeasParameter.Tag as MeasureParameter.FreeParameter;
      if (freepara == null)
      {
        return;
      }

      // Result handling and all control updates run on the UI thread. The lambda captures e and
      // freepara.
      BeginInvoke(new Action(() =>
      {
        if (freepara == FP1)
        {
          TaskList.Job Act = ActTask.Vals[eMeas.MeasF1];

          if (GetActualModel.isXSide || GetActualModel.isSSide)
            Act.IFRValues.IFRi_Results.Add(e.IFRi);
          else
            Act.IFRValues.IFRi_Results.Add(e.Tand * 1e6);

          if (e.MeasFlgs.bLast)
          {
            Act.IFRValues.RemoveFirstElements();
            LogIFRRawValues(Act.IFRValues);
            txbIFR1.Text = Act.IFRValues.IFRi_avg.ToString("F1");

            if (GetActualModel.isXSide || GetActualModel.isSSide)
              lMessages.Items.Add(string.Format("f={0} G={1} IFRi= {2} ppt ", GetFreq(eMeas.MeasF1), ActTask.Gain, txbIFR1.Text));
            else
              lMessages.Items.Add(string.Format("f={0} G={1} tand= {2} ppm ", GetFreq(eMeas.MeasF1), ActTask.Gain, txbIFR1.Text));

            Run = eMeas.MeasF2;
          }
        }
        if (freepara == FP2)
        {
          TaskList.Job Act = ActTask.Vals[eMeas.MeasF2];

          if (GetActualModel.isXSide || GetActualModel.isSSide)
            Act.IFRValues.IFRi_Results.Add(e.IFRi);
          else
            Act.IFRValues.IFRi_Results.Add(e.Tand * 1e6);

          if (e.MeasFlgs.bLast)
          {
            Act.IFRValues.RemoveFirstElements();
            LogIFRRawValues(Act.IFRValues);
            txbIFR2.Text = Act.IFRValues.IFRi_avg.ToString("F1");

            if (GetActualModel.isXSide || GetActualModel.isSSide)
              lMessages.Items.Add(string.Format("f={0} G={1} IFRi= {2:F1} ppt ", GetFreq(eMeas.MeasF2), ActTask.Gain, txbIFR2.Text));
            else
              lMessages.Items.Add(string.Format("f={0} G={1} tand= {2:F1} ppm ", GetFreq(eMeas.MeasF2), ActTask.Gain, txbIFR2.Text));

            // Order-3 models continue to the third frequency, while others return to idle after
            // two.
            if (GetActualModel.Order == 3) Run = eMeas.MeasF3; 
            else Run = eMeas.Meas_wait;
          }


        }
        if (freepara == FP3)
        {
          TaskList.Job Act = ActTask.Vals[eMeas.MeasF3];

          if (GetActualModel.isXSide || GetActualModel.isSSide)
            Act.IFRValues.IFRi_Results.Add(e.IFRi);
          else
            Act.IFRValues.IFRi_Results.Add(e.Tand * 1e6);

          if (e.MeasFlgs.bLast)
          {
            Act.IFRValues.RemoveFirstElements();
            LogIFRRawValues(Act.IFRValues);
            txbIFR3.Text = Act.IFRValues.IFRi_avg.ToString("F1");
            if (GetActualModel.isXSide || GetActualModel.isSSide)
              lMessages.Items.Add(string.Format("f={0} G={1} IFRi= {2:F1} ppt ", GetFreq(eMeas.MeasF3), ActTask.Gain, txbIFR3.Text));
            else
              lMessages.Items.Add(string.Format("f={0} G={1} tand= {2:F1} ppm ", GetFreq(eMeas.MeasF3), ActTask.Gain, txbIFR3.Text));

            Run = eMeas.Meas_wait;
          }
        }

        // The live reading is shown for every result, not only for the last one.
        if (GetActualModel.isXSide || GetActualModel.isSSide)
          lblRes.Text = string.Format("IFRi= {0:F1} ppt ", e.IFRi);
        else
          lblRes.Text = string.Format("Tanẟ= {0:F1} ppm ", e.Tand * 1e6);


        Invokecounter--;
      }));
    }


    /// <summary>
    /// Stops any running measurement and unhooks both handlers from the shared _dc before the form
    /// closes.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e)
    {
      if (Run != eMeas.Meas_wait) _dc.StopMeasurement();
      _dc.MsgHandler.MessageHandler -= MsgHandler_MessageDel;
      _dc.GotResult -= _dc_GotResult;
      System.Threading.Thread.Sleep(100);
      base.OnClosing(e);
    }

    private delegate void delMsgHdl(DCMessage.Data message);
    /// <summary>
    /// Appends only Info messages received after load, and selects the last item so it stays in
    /// view.
    /// </summary>
    private void MsgHandler_MessageDel(DCMessage.Data message)
    {
      if (!isLoaded)
      {
        return;
      }
      if (message.Kat != DCMessage.eMessageCat.Info)
      {
        return;
      }
      BeginInvoke(new Action(() =>
      {
        if (message.Kat == DCMessage.eMessageCat.Info)
        {
          lMessages.Items.Add(message.Message);
          lMessages.SelectedIndex = lMessages.Items.Count - 1;
        }
      }));
    }

    private void btnQuit_Click(object sender, EventArgs e)
    {
      // Reset all Adjustments

      _dc.exeReadSysInfoSingle.GOandWAIT(500, 96);
      _dc.exeReadSysInfoSingle.GOandWAIT(500, 5);
      Close();
    }

    /// <summary>
    /// Writes to the device only if at least one CompIFInfo entry has changed, after logging the
    /// adjustment report line by line, split on CR and LF and skipping empty lines. Both paths then
    /// read system info back, as Cancel does.
    /// </summary>
    private void btnOK_Click(object sender, EventArgs e)
    {

      bool wasChanged = false;
      foreach (KeyValuePair<string, clEq> item in _dc.Device.Parameter.CompIFInfo)
      {
        wasChanged |= item.Value.changed;
      }

      if (wasChanged)
      {
        // Save Adjustments
        StringBuilder sb = new StringBuilder();

        Log.WriteLogFileTimeStamp();
        sb.AppendLine("IFR Comp Values");
        _dc.Device.AdjustmentInfo(sb);

        foreach (string msg in sb.ToString().Split("\r\n".ToCharArray()))
        {
          if (!string.IsNullOrEmpty(msg))
            Log.WriteLogFile(msg);
        }

        _dc.exeWriteSysInfoSingle.GOandWAIT(500, 5);
      }

      _dc.exeReadSysInfoSingle.GOandWAIT(500, 96);
      _dc.exeReadSysInfoSingle.GOandWAIT(500, 5);
      Close();
    }

    /// <summary>
    /// Parses two or three values and leaves the model unchanged if one is not numeric. The S side
    /// sets a to the second value minus the first, so 12.5 and 10.0 give 2.5, and sets b and c to
    /// 0. Showing the result fires the text-box handlers, which store the values in CompIFInfo.
    /// </summary>
    private void btnCalc_Click(object sender, EventArgs e)
    {
      Vector3 vec = new Vector3();
      try
      {
        vec[0] = Convert.ToSingle(txbIFR1.Text);
        vec[1] = Convert.ToSingle(txbIFR2.Text);

        if (GetActualModel.Order > 2)
          vec[2] = Convert.ToSingle(txbIFR3.Text);
      }
      catch (FormatException)
      {
        return;
      }

      CapoModelIFComp mod = GetActualModel;

      if (GetActualModel.isSSide)
      {
        mod.IFR_f[0] =  vec[1] - vec[0];
        mod.IFR_f[1] = 0.0;
        mod.IFR_f[2] = 0.0;
      }
      else
      {
        mod.CalcNewModelValues(vec);
      }

      ShowModelValues(mod);

      lMessages.Items.Add(string.Format("G={0} I_0={1} I_1={2} I_2={3}", ActTask.Gain, tbxA.Text, tbxB.Text, tbxC.Text));
    }

    /// <summary>
    /// Logs the readings that remain after the first two were removed, as a comma-separated list
    /// with one decimal each.
    /// </summary>
    private void LogIFRRawValues(TaskList.IFRValues ifr)
    {
      StringBuilder Res = new StringBuilder();
      Res.Append("Raw:");
      foreach (double v in ifr.IFRi_Results)
      {
        Res.AppendFormat("{0:F1},", v);
      }
      lMessages.Items.Add(Res.ToString());
    }

    private void lMessages_SelectedIndexChanged(object sender, EventArgs e)
    {

    }
  }
}
