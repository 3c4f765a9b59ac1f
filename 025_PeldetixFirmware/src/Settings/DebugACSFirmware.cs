/*
 * Shows a dialog for programming the ACS board from a hex file on the update path. The file name
 * depends on the main hardware RAN. The constructor blocks the Ok button if the file is missing,
 * the main or OOC firmware is too old, or the file name lacks the part number for that hardware.
 * Ok runs the programmer and echoes its progress messages into the list, then reinitialises device
 * control and closes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.AcsFirmware;
using System.IO.Ports;

namespace Peldetix.Firmware.Settings
{
  public partial class DebugACSFirmware : ExtendedForm
  {
    public static DialogResult ShowForm(params object[] parameter)
    {
      // The first parameter must be a bool, or this cast throws.
      bool dstu = (bool)parameter[0];

      string updateFold = ActualBoard.GetBoard.PathUpdate;
      string fileName;
      {
        DeviceControlDev DC;
        DC = DeviceControlDev.GetInstance();
        // The same RAN test is repeated in the constructor, so a file picked here always passes
        // its part-number check there.
        if (DC.Device.HWMain.RAN == "10193")
        {
          fileName = Path.Combine(updateFold, "80065_P15_Peldetix_V1.06.X.hex");
        }
        else
        {
          fileName = Path.Combine(updateFold, "80074-P44_Peldetix 2.00.hex");
        }
      }
      using (DebugACSFirmware dlg = new DebugACSFirmware(fileName))
      {
        dlg.ShowDialog();
      }
      // The dialog's own result is ignored, so callers always get OK.
      return DialogResult.OK;
    }

    // local declarations
    IBoard _baseBoard;
    DeviceControlDev DC;
    string Filename;

    public DebugACSFirmware(string Filename)
    {
      InitializeComponent();
      _baseBoard = ActualBoard.GetBoard;
      this.Filename = Filename;

      listBox1.Items.Clear();
      listBox1.Items.Add(string.Format("ACS Update"));

      DC = DeviceControlDev.GetInstance();

      // The checks run in order and only the first failure is listed. A missing file is reported
      // even when the firmware is also too old.
      if (!File.Exists(Filename))
      {
        listBox1.Items.Add(string.Format("File {0} missing.", Filename));
        btnOk.Enabled = false;
      }
      else if  (DC.Device.FWMain.Vers < new Version("0.98") || DC.Device.FWOOC.Vers < new Version("0.57"))
      {
        listBox1.Items.Add(string.Format("Please Upgrade FW first"));
        btnOk.Enabled = false;
      }
      else
      {
        if (DC.Device.HWMain.RAN == "10193")
        {
          if (!Filename.Contains("80065"))
          {
            listBox1.Items.Add(string.Format("Wrong Version"));
            btnOk.Enabled = false;
          }
          else
          {
            listBox1.Items.Add(string.Format("File: {0}", Path.GetFileName(Filename)));
          }
        }
        else
        {
          if (!Filename.Contains("80074"))
          {
            listBox1.Items.Add(string.Format("Wrong Version"));
            btnOk.Enabled = false;
          }
          else
          {
            listBox1.Items.Add(string.Format("File: {0}", Path.GetFileName(Filename)));
          }
        }
      }

      this.CenterForm();
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      // Stop sending NoOp messages
      DC.TaskAbort = true;
      using (Pic32_HexFileProgrammer acsfw = new Pic32_HexFileProgrammer())
      {
        acsfw.Notification += acsfw_Notification;

        // The handler is detached before the programmer is disposed, so it cannot be reached after
        // disposal.
        acsfw.DoFirmwareUpdate(Filename);

        acsfw.Notification -= acsfw_Notification;
      }
      DC.Initialize2();
      // Holds the UI thread for 2 s before the form closes.
      System.Threading.Thread.Sleep(2000);
      this.Close();
    }

    private void acsfw_Notification(object sender, EventArgsPic32 e)
    {
      listBox1.Items.Add(e.Message);
      
      // Selecting the last item scrolls the list to the newest message.
      this.listBox1.SelectedIndex = listBox1.Items.Count - 1;
    }
    private void btnCancel_Click(object sender, EventArgs e)
    {
      this.Close();
    }
  }
}
