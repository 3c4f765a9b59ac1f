/*
 * A pop-up dialog sets the device clock from a date picker and a time picker and lets the user
 * choose a display format. The format list is filled from DateTimeFormat.AllFormats. Any change of
 * selection is written at once to the shared static DateTimeFormat.DefaultFormat and then applied
 * to both pickers by SetFormat, so the choice persists even if the clock is never set. The Set
 * button reports its outcome through DialogResult.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Peldetix.Library.CE.Res;

namespace Peldetix.Library.CE.Forms
{
    public class ClockSetting2 : PopUpForm
    {
        #region CTor
        public ClockSetting2()
        {
            InitializeComponent();
            
            Text = LibCERes.SysTime_Title;
            lblDate.Text = LibCERes.SysTime_Date;
            lblTime.Text = LibCERes.SysTime_Time;
            lblFormat.Text = LibCERes.SysTime_Format;
            btnSet.Text = LibCERes.MB_btnSet;
            CenterForm();
            // Cancel is the result callers see unless btnSet_Click replaces it with OK or Abort.
            DialogResult = DialogResult.Cancel;

            // Initialize Date and Time Picker-Format
            SetFormat();

            // Füllen der Formateliste
            cbxFormats.Items.Clear();
            foreach (DateTimeFormat fmt in DateTimeFormat.AllFormats)
                cbxFormats.Items.Add(fmt);
            // Assigning the selection raises cbxFormats_SelectedIndexChanged, which writes the
            // same format back and calls SetFormat again.
            cbxFormats.SelectedItem = DateTimeFormat.DefaultFormat;   // Select Default!
        }

        /// <summary>
        /// Reads DefaultFormat rather than the list selection, so DefaultFormat must be updated
        /// first, as cbxFormats_SelectedIndexChanged does.
        /// </summary>
        private void SetFormat()
        {
            this.dtpDate.Format = DateTimePickerFormat.Custom;
            this.dtpDate.CustomFormat = DateTimeFormat.DefaultFormat.fmtDate;
            this.dtpTime.Format = DateTimePickerFormat.Custom;
            this.dtpTime.CustomFormat = DateTimeFormat.DefaultFormat.fmtTime;
        }
        #endregion

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            btnSet.Enabled = false;
            // OK means WinCE.SetLocalTime reported success and Abort means it failed. The designer
            // limits both pickers to 2000 through 2099, and the chosen format is stored either
            // way.
            if (WinCE.SetLocalTime(dtpDate.Value, dtpTime.Value))
                DialogResult = DialogResult.OK;
            else
                DialogResult = DialogResult.Abort;
            // set selected format as default
            DateTimeFormat.DefaultFormat = (DateTimeFormat)cbxFormats.SelectedItem;
            Close();
        }

        private void cbxFormats_SelectedIndexChanged(object sender, EventArgs e)
        {
            DateTimeFormat.DefaultFormat = (DateTimeFormat)cbxFormats.SelectedItem;
            SetFormat();
        }

        #region Dispose

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion

        #region Vom Windows Form Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblDate = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.btnSet = new System.Windows.Forms.Button();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.dtpTime = new System.Windows.Forms.DateTimePicker();
            this.cbxFormats = new System.Windows.Forms.ComboBox();
            this.lblFormat = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblDate
            // 
            this.lblDate.Location = new System.Drawing.Point(8, 6);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(60, 17);
            this.lblDate.Text = "Date";
            // 
            // lblTime
            // 
            this.lblTime.Location = new System.Drawing.Point(8, 56);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(74, 20);
            this.lblTime.Text = "Time";
            // 
            // btnSet
            // 
            this.btnSet.Location = new System.Drawing.Point(197, 127);
            this.btnSet.Name = "btnSet";
            this.btnSet.Size = new System.Drawing.Size(57, 25);
            this.btnSet.TabIndex = 1;
            this.btnSet.Text = "Set";
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // dtpDate
            // 
            this.dtpDate.CustomFormat = "dd'.'MM'.'yyyy";
            this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpDate.Location = new System.Drawing.Point(8, 26);
            this.dtpDate.MaxDate = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            this.dtpDate.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(169, 24);
            this.dtpDate.TabIndex = 11;
            // 
            // dtpTime
            // 
            this.dtpTime.CustomFormat = "HH\':\'mm";
            this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTime.Location = new System.Drawing.Point(8, 76);
            this.dtpTime.MaxDate = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            this.dtpTime.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtpTime.Name = "dtpTime";
            this.dtpTime.ShowUpDown = true;
            this.dtpTime.Size = new System.Drawing.Size(169, 24);
            this.dtpTime.TabIndex = 12;
            // 
            // cbxFormats
            // 
            this.cbxFormats.Location = new System.Drawing.Point(8, 127);
            this.cbxFormats.Name = "cbxFormats";
            this.cbxFormats.Size = new System.Drawing.Size(169, 23);
            this.cbxFormats.TabIndex = 15;
            this.cbxFormats.SelectedIndexChanged += new System.EventHandler(this.cbxFormats_SelectedIndexChanged);
            // 
            // lblFormat
            // 
            this.lblFormat.Location = new System.Drawing.Point(8, 105);
            this.lblFormat.Name = "lblFormat";
            this.lblFormat.Size = new System.Drawing.Size(74, 20);
            this.lblFormat.Text = "Format";
            // 
            // ClockSetting2
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(266, 167);
            this.Controls.Add(this.lblFormat);
            this.Controls.Add(this.cbxFormats);
            this.Controls.Add(this.dtpTime);
            this.Controls.Add(this.dtpDate);
            this.Controls.Add(this.btnSet);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.lblDate);
            this.Location = new System.Drawing.Point(20, 48);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ClockSetting2";
            this.Text = "System Time";
            this.ResumeLayout(false);
        }
        private Label lblDate;
        private Label lblTime;
        private Button btnSet;
        private DateTimePicker dtpDate;
        private DateTimePicker dtpTime;
        private ComboBox cbxFormats;
        private Label lblFormat;
        #endregion
    }
}
