/*
 * Dialog that reads three device option flags (OVP, ICL, TR2) and writes them back on OK. The
 * constructor waits for system info, fills the check boxes from DC.Device and enables them only
 * when the Enabled argument is true. btnOK_Click copies the check states into DC.Device and runs
 * two write commands. If either write fails it shows an error and keeps the dialog open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.Settings
{
    public class DebugOption : ExtendedForm
    {
        private readonly BaseBoards.IBoard _baseBoard;
        private Library.CT1.DeviceControlDev DC;

        public DebugOption(bool Enabled)
        {
            InitializeComponent();
            _baseBoard = BaseBoards.ActualBoard.GetBoard;
            label1.Text = "";
            DC = Library.CT1.DeviceControlDev.GetInstance();
            DC.CheckSysReadWait(3);
            ckbTR2.Checked = DC.Device.OptTR2;
            ckbOVP.Checked = DC.Device.OptOVP;
            ckbICL.Checked = DC.Device.OptICL;
            // One chained assignment enables or disables all three boxes together.
            ckbOVP.Enabled = ckbTR2.Enabled = ckbICL.Enabled = Enabled;

            CenterForm();
        }

        #region BtnOK_Click(object sender, EventArgs e)
        private void btnOK_Click(object sender, EventArgs e)
        {
            // ckbTR2.Enabled stands for all three boxes, since they are enabled together. It still
            // works even though the designer hides ckbTR2. When disabled, OK closes without
            // writing.
            if (ckbTR2.Enabled)
            {
                DC.Device.OptOVP = ckbOVP.Checked;
                DC.Device.OptICL = ckbICL.Checked;
                DC.Device.OptTR2 = ckbTR2.Checked;
                var ret = false;
                // The non-short-circuit |= runs both writes even when the first fails, and it
                // records failure if either result is not OK.
                ret |= DC.exeWriteSysInfoSingle.GOandWAIT(300, 3) != Library.CE.DeviceControl.ExecAsync.eResp.OK;
                ret |= DC.exeWriteSysInfoSingle.GOandWAIT(200, 99) != Library.CE.DeviceControl.ExecAsync.eResp.OK;

                if (ret)
                {
                    Library.CE.Forms.MessageBox1.Show("Error writing EEPROM", "Error");
                    return;
                }
            }
            Close();
        }
        #endregion

        #region InitializeComponent()

        private IContainer components = null;
        private CheckBox ckbTR2;
        private Button btnOk;
        private Label label1;
        private CheckBox ckbOVP;
        private CheckBox ckbICL;

        #region Dispose()
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent()
        {
            this.ckbTR2 = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.ckbOVP = new System.Windows.Forms.CheckBox();
            this.ckbICL = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // ckbTR2
            // 
            this.ckbTR2.Location = new System.Drawing.Point(19, 47);
            this.ckbTR2.Name = "ckbTR2";
            this.ckbTR2.Size = new System.Drawing.Size(250, 22);
            this.ckbTR2.TabIndex = 0;
            this.ckbTR2.Text = "Option TR2";
            this.ckbTR2.Visible = false;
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
            this.ckbOVP.Location = new System.Drawing.Point(19, 19);
            this.ckbOVP.Name = "ckbOVP";
            this.ckbOVP.Size = new System.Drawing.Size(250, 22);
            this.ckbOVP.TabIndex = 2;
            this.ckbOVP.Text = "Over Voltage Protection";
            // 
            // ckbICL
            // 
            this.ckbICL.Location = new System.Drawing.Point(195, 19);
            this.ckbICL.Name = "ckbICL";
            this.ckbICL.Size = new System.Drawing.Size(250, 22);
            this.ckbICL.TabIndex = 6;
            this.ckbICL.Text = "ICL";
            // 
            // DebugOption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(318, 183);
            this.Controls.Add(this.ckbICL);
            this.Controls.Add(this.ckbOVP);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.ckbTR2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DebugOption";
            this.Text = "Set Options";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
