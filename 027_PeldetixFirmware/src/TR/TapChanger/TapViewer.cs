/*
 * Shows a pop-up dialog for viewing and editing the taps of one transformer winding system through
 * an embedded TapsViewTR control. The constructor passes the transformer and winding to that
 * control, then derives the title, edit rights and wizard availability from it. Enter follows the
 * OK path, which commits pending edits and closes with OK, while Escape only returns Cancel. The
 * wizard button commits grid edits and opens tapsViewReference on the same winding's taps,
 * refreshing the grid only when the wizard returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Resco.Controls.OutlookControls;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.WR50;
using Peldetix.Firmware.WR50.Commands;
using Peldetix.DataAdapter;



namespace Peldetix.Firmware.TR.TapChanger
{
	internal class TapViewer : Peldetix.Library.CE.Forms.PopUpForm
	{
		#region properties 

		#region objects
		/// <summary>
		/// Kept so the wizard can fetch this winding's taps from the transformer after
		/// construction.
		/// </summary>
		private Transformer _trafo;
		private TrafoProfilStructure.WindingSystemRow _winding;
		#endregion
		#endregion
		#region Constructor/Destructor 

		public TapViewer(Transformer Transformer, TrafoProfilStructure.WindingSystemRow Winding, bool AllowEdit, bool ShowTR)
		{
			
			InitializeComponent();

			// ShowTR is assigned first because the title and the wizard button state below are
			// both derived from it.
			this.tapsView1.ShowTR = ShowTR;
			_trafo = Transformer;
			_winding = Winding;
			tapsView1.SetWinding(Transformer, Winding);

			BackColor = WR50.Config.GetInstance.ColorPanel.Value;
			tapsView1.BackColor = this.BackColor;
			
			CenterForm();
			// Localizetion
			btnOK.Text = Peldetix.Firmware.TR.Res.MainRes.MB_btnOK;
			btnWizzard.Text = Peldetix.Firmware.TR.Res.MainRes.MB_btnWizard;

			// With ShowTR true the title placeholder gets an empty string, otherwise the winding
			// system's name.
			this.Text = string.Format(Res.MainRes.TapChangerSetup_Title, tapsView1.ShowTR ? "" : Winding.WindingSystem.ToString()); // adjusting Form title.
			tapsView1.AllowEdit = AllowEdit;
			this.EnableKeyHandler = true;
			this.KeyPressHdl += new KeyPressEventHandler(c_KeyPress);

			// Example: with AllowEdit true, ShowTR false and two setup tap rows the wizard is
			// enabled, but a single tap row leaves it disabled.
			btnWizzard.Enabled = AllowEdit && !tapsView1.ShowTR && (Winding.GetSetupTapsRows().Length > 1); // allow to edit with wizard when AllowEdit is true and ShowTR is false and there are more than one tap
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing (e);
		}


		#endregion
		#region Widget Event Handlers 
		private void c_KeyPress(object o, KeyPressEventArgs key)
		{
			if (key.KeyChar == (char)Keys.Enter)
			{
				// Enter reuses the OK handler so pending grid edits are committed before closing.
				btnOK_Click(null, null);
			}
			if (key.KeyChar == (char)Keys.Escape)
			{
				this.DialogResult = DialogResult.Cancel;
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Ends editing before setting the result so a value still being typed in the grid is
			// kept.
			tapsView1.EndEdit();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}




		#endregion
		#region constants


		#endregion

		#region components

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code
		private TapsViewTR tapsView1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnWizzard;
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnWizzard = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.tapsView1 = new TapsViewTR();
			this.SuspendLayout();
			// 
			// btnWizzard
			// 
			this.btnWizzard.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.btnWizzard.Location = new System.Drawing.Point(3, 164);
			this.btnWizzard.Name = "btnWizzard";
			this.btnWizzard.Size = new System.Drawing.Size(72, 25);
			this.btnWizzard.TabIndex = 2;
			this.btnWizzard.Text = "Wizzard";
			this.btnWizzard.Click += new System.EventHandler(this.btnWizzard_Click);
			// 
			// btnOK
			// 
			this.btnOK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.btnOK.Location = new System.Drawing.Point(157, 164);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(72, 25);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// tapsView1
			// 
			this.tapsView1.Location = new System.Drawing.Point(0, 0);
			this.tapsView1.Name = "tapsView1";
			this.tapsView1.Size = new System.Drawing.Size(236, 160);
			this.tapsView1.TabIndex = 0;
			// 
			// TapViewer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(234, 193);
			this.ControlBox = false;
			this.Controls.Add(this.btnWizzard);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.tapsView1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TapViewer";
			this.Text = "Edit Taps Unom";
			this.ResumeLayout(false);

		}
		private void btnWizzard_Click(object sender, System.EventArgs e)
		{
			// Commits open grid edits first so the wizard starts from the values currently shown.
			tapsView1.GTaps.EndEdit();

			tapsViewReference window = new tapsViewReference();

			if (window.SetTapRef(_trafo.GetTaps(_winding)) == DialogResult.OK)
			{
				tapsView1.GTaps.Refresh();
			}
		}
		#endregion



	}
}
