/*
 * Pop-up dialog that lets the user pick a date and a time and hands both picker values to
 * WinCE.SetLocalTime when Set is tapped. The result goes back to the caller through DialogResult
 * (OK on success, Abort on failure), and the form closes either way. Close dismisses the dialog
 * without touching the clock.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Peldetix.Library.CE;
using System.Resources;
using Peldetix.Library.CE.Resources;


namespace Peldetix.Library.CE.Forms
{
	/// <summary>
	/// ClockSetting 的摘要描述。
	/// </summary>
	public class ClockSetting : PopUpForm
	{
		private System.Windows.Forms.Label lblDate;
		private System.Windows.Forms.Label lblTime;
		private System.Windows.Forms.Button btnSet;
		private System.Windows.Forms.DateTimePicker dtpDate;
		private System.Windows.Forms.DateTimePicker dtpTime;
		private Button btnClose;
		
		public ClockSetting()
		{
			//
			// Windows Form 設計工具支援的必要項
			//
			InitializeComponent();
			// For WindowsCE framework, setting any custom format to the controls results most unpleasant effects.
			// Here we need to ensure no custom format is set, because the CompactFramework have no built-in short date format like "d".
			dtpDate.CustomFormat = null;
			dtpTime.CustomFormat = null;
		}

		#region "GUI Event Handlers"
		
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		
		private void btnSet_Click(object sender, System.EventArgs e)
		{
			// Never re-enabled, because the form closes right after the call whatever its result.
			btnSet.Enabled = false;
			if(WinCE.SetLocalTime(dtpDate.Value, dtpTime.Value))
				this.DialogResult = DialogResult.OK;
			else
				this.DialogResult = DialogResult.Abort;
			
			this.Close();
		}
		#endregion
		#region 清除任何使用中的資源。
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion
		#region Windows Form 設計工具產生的程式碼
		private void InitializeComponent()
		{
			Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(ClockSetting));
			this.lblDate = new System.Windows.Forms.Label();
			this.lblTime = new System.Windows.Forms.Label();
			this.btnSet = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.dtpDate = new System.Windows.Forms.DateTimePicker();
			this.dtpTime = new System.Windows.Forms.DateTimePicker();
			this.SuspendLayout();
			//
			// lblDate
			//
			resources.ApplyResources(this.lblDate, "lblDate");
			this.lblDate.Name = "lblDate";
			//
			// lblTime
			//
			resources.ApplyResources(this.lblTime, "lblTime");
			this.lblTime.Name = "lblTime";
			//
			// btnSet
			//
			resources.ApplyResources(this.btnSet, "btnSet");
			this.btnSet.Name = "btnSet";
			this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
			//
			// btnClose
			//
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.Name = "btnClose";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			//
			// dtpDate
			//
			resources.ApplyResources(this.dtpDate, "dtpDate");
			this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpDate.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.dtpDate.Name = "dtpDate";
			//
			// dtpTime
			//
			resources.ApplyResources(this.dtpTime, "dtpTime");
			this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dtpTime.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.dtpTime.Name = "dtpTime";
			this.dtpTime.ShowUpDown = true;
			//
			// ClockSetting
			//

			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.dtpTime);
			this.Controls.Add(this.dtpDate);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnSet);
			this.Controls.Add(this.lblTime);
			this.Controls.Add(this.lblDate);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ClockSetting";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
