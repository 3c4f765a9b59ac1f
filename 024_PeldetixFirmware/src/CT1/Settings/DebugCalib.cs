/*
 * Shows the main board's adjustment and correction values read-only: the constructor asks the
 * device to write them into a StringBuilder and puts the result into a full-screen multiline text
 * box with an OK button.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.CT1.Settings
{
    /// <summary>
    /// Service-Code 1213 "Corrections": die Abgleich- und Korrekturwerte des Hauptboards
    /// (DeviceParameter.AdjustmentInfo, wie XPARACAL an den PC), nur zum Ansehen.
    /// </summary>
    public class DebugCalib : ExtendedForm
    {
        private TextBox txtInfo;
        private Button btnClose;

        public DebugCalib()
        {
            InitializeComponent();
            StringBuilder sb = new StringBuilder();
            Main.GetInstance().DC.Device.AdjustmentInfo(sb);
            // Line breaks are first reduced to "\n" and then widened to "\r\n", so "a\r\nb\nc"
            // becomes "a\r\nb\r\nc" instead of gaining a stray "\r\r\n".
            txtInfo.Text = sb.ToString().Replace("\r\n", "\n").Replace("\n", "\r\n");
            this.BackColor = Config.GetInstance.ColorBackground.Value;
        }

        private void InitializeComponent()
        {
            this.txtInfo = new TextBox();
            this.btnClose = new Button();
            this.SuspendLayout();
            // 
            // txtInfo
            // 
            this.txtInfo.Location = new Point(3, 3);
            this.txtInfo.Multiline = true;
            this.txtInfo.ReadOnly = true;
            this.txtInfo.ScrollBars = ScrollBars.Vertical;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.Size = new Size(314, 200);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = DialogResult.OK;
            this.btnClose.Location = new Point(243, 209);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(74, 25);
            this.btnClose.Text = Res.MainResCT.MB_btnOK;
            // 
            // DebugCalib
            // 
            this.ClientSize = new Size(320, 240);
            this.Controls.Add(this.txtInfo);
            this.Controls.Add(this.btnClose);
            this.FullScreen = true;
            this.Name = "DebugCalib";
            this.Text = "Corrections";
            this.ResumeLayout(false);
        }
    }
}
