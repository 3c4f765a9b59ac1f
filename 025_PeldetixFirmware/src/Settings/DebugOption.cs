/*
 * Dialog that shows and edits device option flags and the serial number. The constructor reads
 * device system info, fills the check boxes and, for non-CAPO25 devices, hides and clears the
 * voltage-limit and battery boxes. The 250V and 500V limits exclude each other. When the dialog is
 * editable, OK copies the boxes into the device model, adjusts the battery end voltage and logs
 * each changed option. It then runs six system-info writes and rereads on success, staying open on
 * any error.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Library.CTD;
using Peldetix.Firmware.BaseBoards;

namespace Peldetix.Firmware.Settings
{
    public class DebugOption : Peldetix.Library.CE.Forms.ExtendedForm
    {
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox ckb_Battery;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Label lblSpare;
		private System.Windows.Forms.CheckBox ckb_OVP;
		private Peldetix.Library.CE.Controls.TextBox2 txbSN;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox ckb_500V;
		IBoard _baseBoard;
		private System.Windows.Forms.CheckBox ckb_HVGC;
		private System.Windows.Forms.CheckBox ckb_250V;
		private System.Windows.Forms.CheckBox ckb_ICL;
        DeviceControlDev DC;

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.ckb_Battery = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.lblSpare = new System.Windows.Forms.Label();
            this.ckb_OVP = new System.Windows.Forms.CheckBox();
            this.txbSN = new Peldetix.Library.CE.Controls.TextBox2();
            this.label1 = new System.Windows.Forms.Label();
            this.ckb_500V = new System.Windows.Forms.CheckBox();
            this.ckb_HVGC = new System.Windows.Forms.CheckBox();
            this.ckb_250V = new System.Windows.Forms.CheckBox();
            this.ckb_ICL = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // ckb_Battery
            // 
            this.ckb_Battery.Location = new System.Drawing.Point(19, 47);
            this.ckb_Battery.Name = "ckb_Battery";
            this.ckb_Battery.Size = new System.Drawing.Size(250, 22);
            this.ckb_Battery.TabIndex = 0;
            this.ckb_Battery.Text = "Option Battery";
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
            // lblSpare
            // 
            this.lblSpare.Location = new System.Drawing.Point(19, 122);
            this.lblSpare.Name = "lblSpare";
            this.lblSpare.Size = new System.Drawing.Size(219, 17);
            this.lblSpare.Text = "label1";
            // 
            // ckb_OVP
            // 
            this.ckb_OVP.Location = new System.Drawing.Point(19, 19);
            this.ckb_OVP.Name = "ckb_OVP";
            this.ckb_OVP.Size = new System.Drawing.Size(250, 22);
            this.ckb_OVP.TabIndex = 2;
            this.ckb_OVP.Text = "Option Over Voltage Protection";
            // 
            // txbSN
            // 
            this.txbSN.Location = new System.Drawing.Point(67, 142);
            this.txbSN.Name = "txbSN";
            this.txbSN.Size = new System.Drawing.Size(63, 20);
            this.txbSN.TabIndex = 6;
            this.txbSN.Text = "textBox21";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(22, 142);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 24);
            this.label1.Text = "S/N";
            // 
            // ckb_500V
            // 
            this.ckb_500V.Location = new System.Drawing.Point(19, 75);
            this.ckb_500V.Name = "ckb_500V";
            this.ckb_500V.Size = new System.Drawing.Size(111, 22);
            this.ckb_500V.TabIndex = 8;
            this.ckb_500V.Text = "Limit 500V";
            // 
            // ckb_HVGC
            // 
            this.ckb_HVGC.Location = new System.Drawing.Point(19, 103);
            this.ckb_HVGC.Name = "ckb_HVGC";
            this.ckb_HVGC.Size = new System.Drawing.Size(250, 22);
            this.ckb_HVGC.TabIndex = 11;
            this.ckb_HVGC.Text = "HVGnd Chk";
            // 
            // ckb_250V
            // 
            this.ckb_250V.Location = new System.Drawing.Point(136, 75);
            this.ckb_250V.Name = "ckb_250V";
            this.ckb_250V.Size = new System.Drawing.Size(111, 22);
            this.ckb_250V.TabIndex = 14;
            this.ckb_250V.Text = "Limit 250V";
            // 
            // ckb_ICL
            // 
            this.ckb_ICL.Location = new System.Drawing.Point(228, 19);
            this.ckb_ICL.Name = "ckb_ICL";
            this.ckb_ICL.Size = new System.Drawing.Size(76, 22);
            this.ckb_ICL.TabIndex = 17;
            this.ckb_ICL.Text = "ICL";
            // 
            // DebugOption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(318, 183);
            this.Controls.Add(this.ckb_ICL);
            this.Controls.Add(this.ckb_250V);
            this.Controls.Add(this.ckb_HVGC);
            this.Controls.Add(this.ckb_500V);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txbSN);
            this.Controls.Add(this.ckb_OVP);
            this.Controls.Add(this.lblSpare);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.ckb_Battery);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DebugOption";
            this.Text = "Set Options";
            this.ResumeLayout(false);
        }
		#endregion

		#region Public Methods
		/// <summary>
		/// parameter[0] must be a bool, otherwise the cast throws. The result is always OK,
		/// whatever happened in the dialog.
		/// </summary>
		public static DialogResult ShowForm( params object[] parameter )
		{
			bool Enabled = (bool)parameter[0];

            using (DebugOption df = new DebugOption( Enabled ))
				df.ShowDialog();

			return DialogResult.OK;
		}
        /// <summary>
        /// Enabled false leaves the boxes and S/N read-only, and OK then just closes.
        /// </summary>
        public DebugOption(bool Enabled)
		{
			InitializeComponent();

			_baseBoard = ActualBoard.GetBoard;
			
			lblSpare.Text = "";
            DC = DeviceControlDev.GetInstance();

			// Both reads happen before the boxes are filled, with pending UI messages processed in
			// between.
			DC.CheckSysReadWait( 97 );
			
            Application.DoEvents();

            DC.CheckSysReadWait( 4 );
			ckb_Battery.Checked = DC.Device.OptBatt;
			ckb_OVP.Checked = DC.Device.OptOVP;
			ckb_ICL.Checked = DC.Device.OptICL;
			ckb_HVGC.Checked = DC.Device.OptHVGChk;
			
			// 250V wins when both limits are set; for example, with Opt250V and Opt500V both true,
			// only the 250V box is checked.
			if( DC.Device.Opt250V ){
                ckb_500V.Checked = false;
                ckb_250V.Checked = true;
			}
            else if (DC.Device.Opt500V)
            {
                ckb_500V.Checked = true;
                ckb_250V.Checked = false;
            } else
            {
                ckb_500V.Checked = false;
                ckb_250V.Checked = false;
            }

			txbSN.Enabled = ckb_OVP.Enabled = ckb_ICL.Enabled = ckb_Battery.Enabled = ckb_500V.Enabled = ckb_250V.Enabled = Enabled;

			ckb_HVGC.Enabled = Enabled;

			txbSN.Text = DC.Device.Equip.iSN.ToString();

			if( DC.Device.isCAPO25)
			{
				ckb_500V.Visible = true;
				ckb_250V.Visible = true;
			}else
			{
				// Clearing these boxes means OK writes false for the limit and battery options on
				// such devices. Hiding ckb_Battery does not change its Enabled state, which
				// btnOK_Click uses as its test.
				ckb_250V.Checked = false;
				ckb_250V.Visible = false;
				ckb_500V.Checked = false;
				ckb_500V.Visible = false;
				ckb_Battery.Visible = false;
				ckb_Battery.Checked = false;
			}

			// One handler serves both limit boxes; sender decides which box is cleared.
			ckb_250V.Click += new EventHandler(ckb_250V_Click);
			ckb_500V.Click += new EventHandler(ckb_250V_Click);

			CenterForm();
		}

		/// <summary>
		/// Checking one box unchecks the other. Unchecking leaves both clear, which is allowed.
		/// </summary>
		private void ckb_250V_Click(object sender, EventArgs e)
		{
			if( sender == ckb_500V )
				if( ckb_500V.Checked == true )
					ckb_250V.Checked = false;

			if( sender == ckb_250V )
				if( ckb_250V.Checked == true )
					ckb_500V.Checked = false;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// ckb_Battery.Enabled stands for the whole dialog being editable.
			if( ckb_Battery.Enabled )
			{
                // Each change flag compares the old device value before the assignments below
                // overwrite it.
                bool op_ovp = (DC.Device.OptOVP != ckb_OVP.Checked);
                bool op_icl = (DC.Device.OptICL != ckb_ICL.Checked);
                bool op_batt = (DC.Device.OptBatt != ckb_Battery.Checked);
                // The S/N text must be an integer, otherwise the dialog stays open.
                int newSN;
                try { newSN = Convert.ToInt32(txbSN.Text); }
                catch (Exception)
                {
                    Peldetix.Library.CE.Forms.MessageBox1.Show("Invalid S/N", "Error");
                    return;
                }
                bool op_SN = (DC.Device.Equip.iSN != newSN);
                bool op_500 = (DC.Device.Opt500V != ckb_500V.Checked);
				bool op_250 = (DC.Device.Opt250V != ckb_250V.Checked);
                // When the 250V limit changes, no 500V entry is logged; for example, switching
                // from 500V to 250V changes both flags but logs only Limit250V.
                if (op_250) op_500 = false;
                bool op_hvg = (DC.Device.OptHVGChk != ckb_HVGC.Checked);

				DC.Device.OptOVP = ckb_OVP.Checked;
                DC.Device.OptICL = ckb_ICL.Checked;
				DC.Device.OptBatt = ckb_Battery.Checked;
				DC.Device.Opt500V = ckb_500V.Checked;
				DC.Device.Opt250V = ckb_250V.Checked;
				DC.Device.OptHVGChk = ckb_HVGC.Checked;

				// With the battery option set, an end voltage of exactly 49200 mV becomes 50000
				// and other values are kept. With the option cleared, the end voltage becomes 0.
				if (DC.Device.OptBatt)
				{
					if (DC.Device.UBatEnd_mV == 49200)
					{
						DC.Device.UBatEnd_mV = 50000;
					}
				} else
				{
					DC.Device.UBatEnd_mV = 0;
				}
                if (op_SN)
                {
                    // iSN is assigned before strSN is read, so SN is taken after the new number is
                    // in place.
                    DC.Device.Equip.SN = "";
                    DC.Device.Equip.iSN = newSN;
                    DC.Device.Equip.SN = DC.Device.Equip.strSN;
                }

                // Log change
                if ((op_ovp) || (op_batt) || (op_SN) || (op_hvg) || (op_icl) || (op_500) || (op_250))
                {
                    // Entries are written after the assignments, so they show the new values.
                    Peldetix.Library.CE.Log.WriteLogFileTimeStamp();
                    if (op_ovp) Peldetix.Library.CE.Log.WriteLogFile(string.Format("Option OVP set to {0}", DC.Device.OptOVP));
                    if (op_icl) Peldetix.Library.CE.Log.WriteLogFile(string.Format("Option ICL set to {0}", DC.Device.OptICL));
                    if (op_batt) Peldetix.Library.CE.Log.WriteLogFile(string.Format("Option Batt set to {0} {1}mV", DC.Device.OptBatt, DC.Device.UBatEnd_mV));
                    if (op_SN) Peldetix.Library.CE.Log.WriteLogFile(string.Format("S/N changed to {0}", DC.Device.Equip.SN));
                    if (op_500) Peldetix.Library.CE.Log.WriteLogFile(string.Format("Option Limit500V set to {0}", DC.Device.Opt500V));
                    if (op_250) Peldetix.Library.CE.Log.WriteLogFile(string.Format("Option Limit250V set to {0}", DC.Device.Opt250V));
                    if (op_hvg) Peldetix.Library.CE.Log.WriteLogFile(string.Format("Option HVGndCheck set to {0}", DC.Device.OptHVGChk));
                }

                // write to Device eeprom data and read to check
				bool Fehler = false;

				// Errors are OR-ed, so a failed write does not stop the later writes. The last
				// three are given 2000 instead of 1000 as their first argument.
				Fehler |= 0 != DC.exeWriteSysInfoSingle.GOandWAIT(1000, 2, true);
				Application.DoEvents();
                Fehler |= 0 != DC.exeWriteSysInfoSingle.GOandWAIT(1000, 3, true);
				Application.DoEvents();
                Fehler |= 0 != DC.exeWriteSysInfoSingle.GOandWAIT(1000, 4, true);
				Application.DoEvents();
				Fehler |= 0 != DC.exeWriteSysInfoSingle.GOandWAIT(2000, 97, true);
				Application.DoEvents();
				Fehler |= 0 != DC.exeWriteSysInfoSingle.GOandWAIT(2000, 98, true);
				Application.DoEvents();
				Fehler |= 0 != DC.exeWriteSysInfoSingle.GOandWAIT(2000, 99, true);
				// reread EEPROM data from Device
				if( Fehler )
				{
					// The device model already holds the new values at this point. Only the dialog
					// stays open, so the user can retry.
					Peldetix.Library.CE.Forms.MessageBox1.Show("Error writing EEPROM", "Error");
					return;
				}else
				{
					DC.CheckSysReadWait( 4 );
				}
			}
			// Reached when the dialog is read-only, or after the writes succeed and the reread is
			// done.
			Close();
		}
		#endregion
    }
}
