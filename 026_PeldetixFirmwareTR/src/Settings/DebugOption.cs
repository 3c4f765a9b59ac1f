/*
 * Dialog that shows and writes the option flags held in Mk3Info. The constructor reads them with
 * SysInfoNum 2 through the DeviceControlDev singleton and fills the checkboxes. OK writes the
 * edited flags back with SysInfoNum 2 and then 99, and closes unless either write reports an
 * error. The Enabled argument decides whether the safety and OVP boxes are editable and, through
 * that, whether OK writes anything.
 */
using System;
using System.Windows.Forms;

using Peldetix.Firmware.BaseBoards;

using Peldetix.Library.TR;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.TR.Settings
{
    public class DebugOption : ExtendedForm
    {
        Peldetix.Firmware.BaseBoards.IBoard _baseBoard;
        private Peldetix.Library.TR.DeviceControlDev DC;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox ckbSafety;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox ckbOVP;
        private System.Windows.Forms.CheckBox ckb250V;
        private System.Windows.Forms.CheckBox ckb1VT;
        private System.Windows.Forms.CheckBox ckbICL;

        public DebugOption(Boolean Enabled)
        {
            InitializeComponent();
            _baseBoard = ActualBoard.GetBoard;

            label1.Text = ""; 
            DC = DeviceControlDev.GetInstance();
            // The read runs with SysInfoNum 2, the same number used for the first write in
            // btnOK_Click.
            DC.SysInfoNum = 2;
            DeviceControlDev.ProceedAndWait(ref DC.boolReadSysInfoSingle);

            ckbSafety.Checked = DC.Device.Mk3Info.OptSafety;
            ckbOVP.Checked = DC.Device.Mk3Info.OptOVP;
            ckbICL.Checked = DC.Device.Mk3Info.OptICL;   
            ckb250V.Checked = DC.Device.Mk3Info.Opt250V;
            // The 250V box is display only. Its stored value decides whether 1VTrafo is editable,
            // and without 250V the 1VTrafo box shows unchecked whatever is stored.
            ckb250V.Enabled = false;

            if (ckb250V.Checked == true)
            {
                ckb1VT.Enabled = true; 
                ckb1VT.Checked = DC.Device.Mk3Info.Opt1VTrafo;  
            }
            else
            {
                ckb1VT.Enabled = false;
                ckb1VT.Checked = false; 
            }

            // Only safety and OVP follow Enabled; ICL and 1VTrafo stay editable but are saved only
            // when ckbSafety is enabled.
            ckbOVP.Enabled = ckbSafety.Enabled = Enabled;

            CenterForm(); 
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // If the dialog was opened with Enabled false, OK closes without writing. Opt250V is
            // never written back.
            if (ckbSafety.Enabled)
            {
                DC.Device.Mk3Info.OptOVP = ckbOVP.Checked;
                DC.Device.Mk3Info.OptICL = ckbICL.Checked;
                DC.Device.Mk3Info.Opt1VTrafo = ckb1VT.Checked;
                DC.Device.Mk3Info.OptSafety = ckbSafety.Checked;

                DC.SysInfoNum = 2;
                // Both writes always run, first with SysInfoNum 2 and then 99. Their results are
                // OR-ed, so a true result from either keeps the dialog open with the error
                // message.
                Boolean BoolError = DeviceControlDev.ProceedAndWait(ref DeviceControlDev.GetInstance().boolWriteSysInfoSingle);
                DC.SysInfoNum = 99;
                BoolError |= DeviceControlDev.ProceedAndWait(ref DeviceControlDev.GetInstance().boolWriteSysInfoSingle);
                if (BoolError)
                {
                    MessageBox1.Show("Error writing EEPROM", "Error");
                    return;
                }
            }
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ckbSafety = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.ckbOVP = new System.Windows.Forms.CheckBox();
            this.ckb250V = new System.Windows.Forms.CheckBox();
            this.ckb1VT = new System.Windows.Forms.CheckBox();
            this.ckbICL = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // ckbSafety
            // 
            this.ckbSafety.Location = new System.Drawing.Point(19, 14);
            this.ckbSafety.Name = "ckbSafety";
            this.ckbSafety.Size = new System.Drawing.Size(250, 22);
            this.ckbSafety.TabIndex = 0;
            this.ckbSafety.Text = "Option Ext Safety Circuit";
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(228, 142);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(66, 24);
            this.btnOk.TabIndex = 5;
            this.btnOk.Text = "Ok";
            this.btnOk.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(19, 122);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(219, 17);
            this.label1.Text = "label1";
            // 
            // ckbOVP
            // 
            this.ckbOVP.Location = new System.Drawing.Point(19, 42);
            this.ckbOVP.Name = "ckbOVP";
            this.ckbOVP.Size = new System.Drawing.Size(250, 22);
            this.ckbOVP.TabIndex = 2;
            this.ckbOVP.Text = "Option Over Voltage Protection";
            // 
            // ckb250V
            // 
            this.ckb250V.Location = new System.Drawing.Point(19, 70);
            this.ckb250V.Name = "ckb250V";
            this.ckb250V.Size = new System.Drawing.Size(250, 22);
            this.ckb250V.TabIndex = 6;
            this.ckb250V.Text = "Option 250V";
            // 
            // ckb1VT
            // 
            this.ckb1VT.Location = new System.Drawing.Point(19, 98);
            this.ckb1VT.Name = "ckb1VT";
            this.ckb1VT.Size = new System.Drawing.Size(250, 22);
            this.ckb1VT.TabIndex = 8;
            this.ckb1VT.Text = "Option 1VTrafo";
            // 
            // ckbICL
            // 
            this.ckbICL.Location = new System.Drawing.Point(228, 42);
            this.ckbICL.Name = "ckbICL";
            this.ckbICL.Size = new System.Drawing.Size(250, 22);
            this.ckbICL.TabIndex = 10;
            this.ckbICL.Text = "ICL";
            // 
            // DebugOption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(318, 183);
            this.Controls.Add(this.ckbICL);
            this.Controls.Add(this.ckb1VT);
            this.Controls.Add(this.ckb250V);
            this.Controls.Add(this.ckbOVP);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.ckbSafety);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DebugOption";
            this.Text = "Set Options";
            this.ResumeLayout(false);
        }
    }
}
