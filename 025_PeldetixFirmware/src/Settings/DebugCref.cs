/*
 * Shows a modal adjustment dialog that loads device calibration values through DeviceControlDev,
 * lets the user edit them as text rows, and writes them back. The constructor runs
 * CheckSysReadWait(2) and (3), then fills each ucSettings row, showing stored fractions as
 * percentages. The two Adj buttons open separate dialogs and then re-read the rows those dialogs
 * affect. OK parses every row back, scales the percentages down, logs a parameter dump, and runs
 * four write steps, closing the form only if all of them finish. Cancel repeats the constructor's
 * reads and closes without writing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Peldetix.Controls.Controls.Gen;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CTD;
using Peldetix.Library.CE.DeviceControl;

namespace Peldetix.Firmware.Settings
{
    using Control = System.Windows.Forms.Control;

    public class DebugCref : ExtendedForm
    {
        /// <summary>
        /// Builds the form from the first parameter, which must be a boxed bool, and blocks in
        /// ShowDialog until the dialog closes.
        /// </summary>
        public static DialogResult ShowForm(params object[] parameters)
        {
            var Enabled = (bool)parameters[0];

            using (var f = new DebugCref(Enabled))
            {
                f.ShowDialog();
            }

            return DialogResult.OK;  //dummy form, always OK
        }

        public DebugCref(bool Enabled)
        {
            InitializeComponent();

            // Only direct children of the form are visited, so every ucSettings row is widened to
            // 240, replacing the designer width of 175.
            foreach (Control c in Controls)
            {
                var u = c as ucSettings;
                if (u != null)
                {
                    u.Width = 240;
                    u.RelSizes = new[] { 20, 50, 20 };
                }
            }

            DC = DeviceControlDev.GetInstance();

            // These reads run before the rows are filled, so the rows show device values instead
            // of the designer placeholder "222.00".
            DC.CheckSysReadWait(2);
            DC.CheckSysReadWait(3);

            ucDspCn.Caption = "Cn";
            ucDspCn.Unit = "pF";
            ucDspCn.Value = DC.Device.Equip.Cn_pF.ToString("F3");

            ucCxe0r.Caption = "Ce0r";
            ucCxe0r.Unit = "pF";
            ucCxe0r.Value = DC.Device.Equip.Cx0_pF.Re.ToString("F3");

            ucCxe0i.Caption = "Ce0i";
            ucCxe0i.Unit = "pFj";
            ucCxe0i.Value = DC.Device.Equip.Cx0_pF.Im.ToString("F3");

            ucCorrNtand.Caption = "CNtd";
            ucCorrNtand.Unit = "ppm/Hz";
            ucCorrNtand.Value = DC.Device.HWFRE.CorrNtand.ToString("F2");

            ucCorrXtand.Caption = "CXtd";
            ucCorrXtand.Unit = "ppm/Hz";
            ucCorrXtand.Value = DC.Device.HWFRE.CorrXtand.ToString("F2");

            ucKorrIn.Caption = "In";
            ucKorrIn.Unit = "%";
            // InKorr is stored as a fraction, so 0.015 is shown as "1.50".
            ucKorrIn.Value = (DC.Device.HWFRE.InKorr * 100.0f).ToString("F2");

            ucKorrIt.Caption = "It";
            ucKorrIt.Unit = "%";
            ucKorrIt.Value = (DC.Device.HWFRE.ItKorr * 100.0f).ToString("F2");

            ucRsx.Caption = "Rsx";
            ucRsx.Unit = "Ohm";
            ucRsx.Value = DC.Device.Equip.Rsx.ToString("F1");

            ucHVCorr.Caption = "HV Corr";
            ucHVCorr.Unit = "%";
            // F0 is also a fraction, so 0.05 is shown as "5.0" with one decimal.
            ucHVCorr.Value = (DC.Device.Equip.F0 * 100.0f).ToString("F1");

            CenterForm();

            btnAdjCorrNtand.Click += btnAdjCorrNtand_Click;
            btnAdjC0e.Click += btnAdjC0e_Click;
            // Setting DialogResult on a modal form closes it, after the same two reads the
            // constructor makes.
            btnQuit.Click += (s, e) =>
                                 {
                                     DC.CheckSysReadWait(2);
                                     DC.CheckSysReadWait(3);
                                     DialogResult = DialogResult.Cancel;
                                 };
            btnOk.Click += btnOK_Click;

            // The hidden row is still parsed and written in btnOK_Click, so it writes back the
            // text loaded here.
            ucCorrXtand.Visible = false;
        }

        void btnAdjC0e_Click(object sender, EventArgs e)
        {
            // When the adjust dialog returns, both rows are reloaded so the text matches the
            // values now in the device model.
            DebugAdjustC0e.ShowForm();
            ucCxe0r.Value = DC.Device.Equip.Cx0_pF.Re.ToString("F3");
            ucCxe0i.Value = DC.Device.Equip.Cx0_pF.Im.ToString("F3");
        }

        void btnAdjCorrNtand_Click(object sender, EventArgs e)
        {
            DebugAdjustCorrNtand.ShowForm();
            ucCorrNtand.Value = DC.Device.HWFRE.CorrNtand.ToString("F2");
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            bool fehler = false;

            try
            {
                // Convert.ToSingle parses with the current culture. If any row fails, the catch
                // returns before any write step runs, but assignments made before the failing row
                // stay in the model.
                DC.Device.Equip.Cn_pF = Convert.ToSingle(ucDspCn.Value);
                DC.Device.Equip.Cx0_pF.Re = Convert.ToSingle(ucCxe0r.Value);
                DC.Device.Equip.Cx0_pF.Im = Convert.ToSingle(ucCxe0i.Value);

                DC.Device.HWFRE.CorrNtand = Convert.ToSingle(ucCorrNtand.Value);
                DC.Device.HWFRE.CorrXtand = Convert.ToSingle(ucCorrXtand.Value);
                // Reverses the display scaling, so "1.50" becomes 0.015.
                DC.Device.HWFRE.ItKorr = Convert.ToSingle(ucKorrIt.Value) * 0.01f;
                DC.Device.HWFRE.InKorr = Convert.ToSingle(ucKorrIn.Value) * 0.01f;
                DC.Device.Equip.F0 = Convert.ToSingle(ucHVCorr.Value) * 0.01f;
                DC.Device.Equip.Rsx = Convert.ToSingle(ucRsx.Value);

                // The log gets a timestamp, the tag line, and then the parameter and adjustment
                // dump.
                Log.WriteLogFileTimeStamp();
                var sb = new System.Text.StringBuilder();
                Log.WriteLogFile("Service Code 1213#");
                DC.Device.ListAllParameter(sb);
                DC.Device.AdjustmentInfo(sb);

                // Splitting on '\r' and '\n' separately leaves an empty entry inside each CRLF
                // pair, and the check below skips those entries.
                foreach (string s in sb.ToString().Split(new[] { '\r', '\n' }))
                    if (!string.IsNullOrEmpty(s)) Log.WriteLogFile(s);
            }
            catch
            {
                fehler = true; // Fehler bey convert
                MessageBox1.Show("Error writing EEPROM", "Error");
                return;
            }

            // write Parameters
            fehler |= (DC.exeWriteSysInfoSingle.GOandWAIT(1500, 2, true) != ExecAsync.eResp.Finished);
            // DoEvents lets the form handle pending messages between the blocking write steps.
            Application.DoEvents();
            // Each result is combined with |=, so all four steps run even after an earlier one
            // fails.
            fehler |= (DC.exeWriteSysInfoSingle.GOandWAIT(1500, 3, true) != ExecAsync.eResp.Finished);
            Application.DoEvents();
            fehler |= (DC.exeWriteSysInfoSingle.GOandWAIT(1000, 99, true) != ExecAsync.eResp.Finished);
            Application.DoEvents();
            fehler |= (DC.exeWriteSysInfoSingle.GOandWAIT(1000, 98, true) != ExecAsync.eResp.Finished);

            // On failure the form stays open, so the user can press OK again to retry.
            if (fehler)
            {
                MessageBox1.Show("Error writing EEPROM", "Error");
                return;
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

        #region Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode fr die Designerunterstt
        /// ndung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor 
        /// ge
        /// ndert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOk = new System.Windows.Forms.Button();
            this.btnQuit = new System.Windows.Forms.Button();
            this.btnAdjCorrNtand = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            this.btnAdjC0e = new System.Windows.Forms.Button();
            this.ucFF0 = new Peldetix.Controls.Controls.Gen.ucSettings();
            this.ucRsx = new Peldetix.Controls.Controls.Gen.ucSettings();
            this.ucHVCorr = new Peldetix.Controls.Controls.Gen.ucSettings();
            this.ucKorrIn = new Peldetix.Controls.Controls.Gen.ucSettings();
            this.ucKorrIt = new Peldetix.Controls.Controls.Gen.ucSettings();
            this.ucDspCn = new Peldetix.Controls.Controls.Gen.ucSettings();
            this.ucCxe0r = new Peldetix.Controls.Controls.Gen.ucSettings();
            this.ucCorrXtand = new Peldetix.Controls.Controls.Gen.ucSettings();
            this.ucCxe0i = new Peldetix.Controls.Controls.Gen.ucSettings();
            this.ucCorrNtand = new Peldetix.Controls.Controls.Gen.ucSettings();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(247, 2);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(49, 25);
            this.btnOk.TabIndex = 33;
            this.btnOk.Text = "Ok";
            // 
            // btnQuit
            // 
            this.btnQuit.Location = new System.Drawing.Point(247, 33);
            this.btnQuit.Name = "btnQuit";
            this.btnQuit.Size = new System.Drawing.Size(49, 25);
            this.btnQuit.TabIndex = 34;
            this.btnQuit.Text = "Cancel";
            // 
            // btnAdjCorrNtand
            // 
            this.btnAdjCorrNtand.Location = new System.Drawing.Point(247, 145);
            this.btnAdjCorrNtand.Name = "btnAdjCorrNtand";
            this.btnAdjCorrNtand.Size = new System.Drawing.Size(49, 25);
            this.btnAdjCorrNtand.TabIndex = 36;
            this.btnAdjCorrNtand.Text = "Adj";
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Underline);
            this.lblInfo.Location = new System.Drawing.Point(1, 7);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(232, 20);
            this.lblInfo.Text = "Adjustment parameter, Take care !";
            // 
            // btnAdjC0e
            // 
            this.btnAdjC0e.Location = new System.Drawing.Point(247, 68);
            this.btnAdjC0e.Name = "btnAdjC0e";
            this.btnAdjC0e.Size = new System.Drawing.Size(49, 54);
            this.btnAdjC0e.TabIndex = 38;
            this.btnAdjC0e.Text = "Adj";
            // 
            // ucFF0
            // 
            this.ucFF0.Caption = "KUI";
            this.ucFF0.Location = new System.Drawing.Point(1, 373);
            this.ucFF0.Name = "ucFF0";
            this.ucFF0.Size = new System.Drawing.Size(175, 24);
            this.ucFF0.TabIndex = 46;
            this.ucFF0.Unit = "ppt";
            this.ucFF0.Value = "222.00";
            // 
            // ucRsx
            // 
            this.ucRsx.Location = new System.Drawing.Point(1, 343);
            this.ucRsx.Name = "ucRsx";
            this.ucRsx.Size = new System.Drawing.Size(175, 24);
            this.ucRsx.TabIndex = 44;
            this.ucRsx.Unit = "pF";
            this.ucRsx.Value = "222.00";
            // 
            // ucHVCorr
            // 
            this.ucHVCorr.Location = new System.Drawing.Point(1, 298);
            this.ucHVCorr.Name = "ucHVCorr";
            this.ucHVCorr.Size = new System.Drawing.Size(175, 24);
            this.ucHVCorr.TabIndex = 42;
            this.ucHVCorr.Unit = "%";
            this.ucHVCorr.Value = "0";
            // 
            // ucKorrIn
            // 
            this.ucKorrIn.Location = new System.Drawing.Point(1, 268);
            this.ucKorrIn.Name = "ucKorrIn";
            this.ucKorrIn.Size = new System.Drawing.Size(175, 24);
            this.ucKorrIn.TabIndex = 32;
            this.ucKorrIn.Unit = "pF";
            this.ucKorrIn.Value = "222.00";
            // 
            // ucKorrIt
            // 
            this.ucKorrIt.Location = new System.Drawing.Point(1, 238);
            this.ucKorrIt.Name = "ucKorrIt";
            this.ucKorrIt.Size = new System.Drawing.Size(175, 24);
            this.ucKorrIt.TabIndex = 31;
            this.ucKorrIt.Unit = "pF";
            this.ucKorrIt.Value = "222.00";
            // 
            // ucDspCn
            // 
            this.ucDspCn.Location = new System.Drawing.Point(1, 33);
            this.ucDspCn.Name = "ucDspCn";
            this.ucDspCn.Size = new System.Drawing.Size(175, 24);
            this.ucDspCn.TabIndex = 20;
            this.ucDspCn.Unit = "pF";
            this.ucDspCn.Value = "222.00";
            // 
            // ucCxe0r
            // 
            this.ucCxe0r.Location = new System.Drawing.Point(1, 68);
            this.ucCxe0r.Name = "ucCxe0r";
            this.ucCxe0r.Size = new System.Drawing.Size(175, 24);
            this.ucCxe0r.TabIndex = 27;
            this.ucCxe0r.Unit = "pF";
            this.ucCxe0r.Value = "222.00";
            this.ucCxe0r.Click += new System.EventHandler(this.ucCxe0r_Click);
            // 
            // ucCorrXtand
            // 
            this.ucCorrXtand.Location = new System.Drawing.Point(1, 175);
            this.ucCorrXtand.Name = "ucCorrXtand";
            this.ucCorrXtand.Size = new System.Drawing.Size(175, 24);
            this.ucCorrXtand.TabIndex = 30;
            this.ucCorrXtand.Unit = "pF";
            this.ucCorrXtand.Value = "222.00";
            // 
            // ucCxe0i
            // 
            this.ucCxe0i.Location = new System.Drawing.Point(1, 98);
            this.ucCxe0i.Name = "ucCxe0i";
            this.ucCxe0i.Size = new System.Drawing.Size(175, 24);
            this.ucCxe0i.TabIndex = 28;
            this.ucCxe0i.Unit = "pF";
            this.ucCxe0i.Value = "222.00";
            // 
            // ucCorrNtand
            // 
            this.ucCorrNtand.Location = new System.Drawing.Point(1, 145);
            this.ucCorrNtand.Name = "ucCorrNtand";
            this.ucCorrNtand.Size = new System.Drawing.Size(175, 24);
            this.ucCorrNtand.TabIndex = 29;
            this.ucCorrNtand.Unit = "pF";
            this.ucCorrNtand.Value = "222.00";
            // 
            // DebugCref
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(318, 199);
            this.Controls.Add(this.ucFF0);
            this.Controls.Add(this.ucRsx);
            this.Controls.Add(this.ucHVCorr);
            this.Controls.Add(this.btnAdjC0e);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnAdjCorrNtand);
            this.Controls.Add(this.btnQuit);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.ucKorrIn);
            this.Controls.Add(this.ucKorrIt);
            this.Controls.Add(this.ucDspCn);
            this.Controls.Add(this.ucCxe0r);
            this.Controls.Add(this.ucCorrXtand);
            this.Controls.Add(this.ucCxe0i);
            this.Controls.Add(this.ucCorrNtand);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DebugCref";
            this.Text = "Adjustment";
            this.ResumeLayout(false);
        }


        #endregion

        private IContainer components;
        private ucSettings ucDspCn;
        private ucSettings ucCxe0r;
        private ucSettings ucCxe0i;
        private ucSettings ucCorrXtand;
        private ucSettings ucCorrNtand;
        private ucSettings ucKorrIn;
        private ucSettings ucKorrIt;
        private Button btnOk;
        private Button btnQuit;
        private Button btnAdjCorrNtand;
        private Label lblInfo;
        private Button btnAdjC0e;
        private ucSettings ucHVCorr;
        private ucSettings ucRsx;
        private ucSettings ucFF0;
        /// <summary>
        /// Assigned in the constructor from DeviceControlDev.GetInstance(); every handler reads and
        /// writes the device model through it.
        /// </summary>
        private DeviceControlDev DC;

        private void ucCxe0r_Click(object sender, EventArgs e)
        {

        }
    }
}
