/*
 * Runs one of five parameter self-tests on the device and shows its log lines. Device messages
 * arrive through the device-control message handler, and the three self-test message codes are
 * queued under a lock. A 250 ms timer drains that queue into the list box. The same timer disables
 * the start, exit, save and test-selection controls while the device is in Test/TestPara. Save
 * writes the list to the USB key, and Exit detaches the handler and stops the timer.
 */
using System;
using System.Windows.Forms;
using Peldetix.Library.CE;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CTD.Devices;
using Peldetix.Library.CTD;
using Peldetix.Library.CE.DeviceControl;
using System.Collections.Generic;
using System.Text;
using Resco.Controls.OutlookControls;

namespace Peldetix.Firmware.Settings
{
  public partial class DebugSelfTest : ExtendedForm
  {
    /// <summary>
    /// Pairs a display name with its test parameters. ToString returns the name, so the combo box
    /// shows it.
    /// </summary>
    class SelfTest
    {
      public string Name;
      public TestParameter Test;

      public SelfTest(string name, TestParameter tst)
      {
        Name = name;
        Test = tst;
      }
      public override string ToString() { return Name; }
    }

    public static DialogResult ShowForm()
    {
      using (DebugSelfTest dlg = new DebugSelfTest())
      {
        dlg.ShowDialog();
      }
      return DialogResult.OK;
    }

    // local declarations
    IBoard _baseBoard;
    DeviceControlDev _dc;
    /// <summary>
    /// Shared between the message handler and the timer tick, and always accessed under lock on
    /// itself.
    /// </summary>
    Queue<DCMessage.Data> Q = new Queue<DCMessage.Data>();

    SelfTest Chk_Null = new SelfTest("Null Check", new TestParameter( ParaTest.PT_NullCheck ));
    SelfTest Chk_Cal = new SelfTest("Cal Check", new TestParameter(ParaTest.PT_CalCheck));
    /// <summary>
    /// The Lin DAC and noise tests pass a null frequency and test current Itest0. The other tests
    /// give only the test kind.
    /// </summary>
    SelfTest Chk_Lin = new SelfTest("Lin DAC Check", new TestParameter(ParaTest.PT_LinDAC, (CapoFrequency)null, CapoTestCurrent.Itest0));
    SelfTest Chk_UFsweep = new SelfTest("U/F sweep Check", new TestParameter(ParaTest.PT_UFsweep));
    SelfTest Chk_Noise = new SelfTest("Noise Check", new TestParameter(ParaTest.PT_Unoise, (CapoFrequency)null, CapoTestCurrent.Itest0));

    public DebugSelfTest()
    {
      InitializeComponent();

      cbxTest.Items.Clear();
      cbxTest.Items.Add(Chk_Null);
      cbxTest.Items.Add(Chk_Cal);
      cbxTest.Items.Add(Chk_Lin);
      cbxTest.Items.Add(Chk_UFsweep);
      cbxTest.Items.Add(Chk_Noise);
      // Selecting the first test means SelectedItem is never null when Go is pressed.
      cbxTest.SelectedIndex = 0;

      _baseBoard = ActualBoard.GetBoard;
      _dc = DeviceControlDev.GetInstance();

      // Replaces the Courier New font set by the designer.
      listBox1.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, (float)7.5, System.Drawing.FontStyle.Regular);

      this.Closing += new System.ComponentModel.CancelEventHandler(this.Form_Close);
      this.timer1.Tick += new EventHandler(this.timer1_Tick);
      btnExit.Click += new EventHandler(btnExit_Click);

      timer1.Interval = 250;
      timer1.Enabled= true;


      // Stays subscribed until Exit is pressed. With the control box hidden, Exit is the form's
      // only close path.
      _dc.MsgHandler.MessageHandler += MsgHandler;
    }

    private void MsgHandler(DCMessage.Data message)
    {
      // InfoCalibEnd, DataCalib and LogResultMessage are queued. All other codes are dropped.
      if ((message.ErrorCode == CAPOMessage.DataCalib) || (message.ErrorCode == CAPOMessage.InfoCalibEnd) || (message.ErrorCode == CAPOMessage.LogResultMessage))
      {
        lock (Q)
        {
          Q.Enqueue(message);
        }
      }
    }

    private void Form_Close(object sender, System.ComponentModel.CancelEventArgs e)
    {
    }

    private void btnExit_Click(object sender, EventArgs e)
    {
      _dc.MsgHandler.MessageHandler -= MsgHandler;
      timer1.Enabled = false;
      timer1.Tick -= new System.EventHandler(this.timer1_Tick);
      this.Close();
    }

    private void timer1_Tick(object sender, EventArgs e)
    {
      // Busy only when the major state is Test and its subgroup is TestPara.
      Boolean busy = _dc.ActState.Major.Actual == Status.Test && _dc.ActState.Major.Actual.SubGrp.Actual ==Status.TestPara;

      // Stop is left enabled so a running test can still be aborted.
      cbxTest.Enabled = btnAdjust.Enabled = btnExit.Enabled = btnSave.Enabled = !busy;
      this.BackColor = busy ? System.Drawing.Color.Blue : System.Drawing.Color.LightGray;  

      // Takes one message at a time under the lock and writes it to the list outside the lock, so
      // the handler is not held up by UI work.
      while (true)
      {
        DCMessage.Data d;
        lock (Q)
        {
          if (Q.Count == 0) break;
          d = Q.Dequeue();
        }
        if (d.ErrorCode == CAPOMessage.DataCalib)
        {
          // Strips the prefix, so "Calib data,1.23" is shown as "1.23".
          LogListBox(d.Message.Replace("Calib data,", ""));
        }
        else if (d.ErrorCode == CAPOMessage.LogResultMessage)
        {
          // Lines carrying the *EOF* marker are not shown.
          if (!d.Message.Contains("*EOF*"))
          {
            LogListBox(d.Message.Replace("LogResultMsg,", ""));
          }
        }
        else
        {
          // InfoCalibEnd messages are shown unchanged.
          LogListBox(d.Message);
        }
      }
    }

    private void btnAdjust_Click(object sender, EventArgs e)
    {
      SelfTest tst = cbxTest.SelectedItem as SelfTest;
      try
      {
        // Writes a header with the test name and the start time before starting the test. Any
        // exception from starting it is shown in a message box.
        listBox1.Items.Add(string.Format("Test {0}", tst.Name));
        listBox1.Items.Add(string.Format("Date {0:yyMMdd HHmmss}", DateTime.Now));
        _dc.StartTestParameter(tst.Test);

      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.ToString(), "Exception");
      }
    }

    private void LogListBox(string s)
    {
      listBox1.Items.Add(s);
      listBox1.SelectedIndex = listBox1.Items.Count - 1;
      // Caps the list at 1000 lines. Adding the 1001st line removes the oldest.
      if (listBox1.Items.Count > 1000) listBox1.Items.RemoveAt(0);
    }

    private void btnSave_Click(object sender, EventArgs e)
    {
      StringBuilder sb = new StringBuilder();
      foreach (var it in listBox1.Items)
      {
        sb.AppendLine(it.ToString());
      }
      // The log goes under Peldetix\logs on the USB key. The file name pattern receives the
      // configured serial number.
      StringSaver.SaveString(ActualBoard.GetBoard.PathUSBKey, @"Peldetix\logs\", "SelfCheck_{0}_{1:yyMMdd}_{1:HHmmss}.log", sb.ToString(), Config.GetInstance.SerialNumber);
    }

    private void btnStop_Click(object sender, EventArgs e)
    {
      _dc.StopMeasurement();
    }

    private void btnClr_Click(object sender, EventArgs e)
    {
      listBox1.Items.Clear();
    }
  }
}
