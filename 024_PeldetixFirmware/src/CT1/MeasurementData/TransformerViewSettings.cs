/*
 * Edits the measurement limits: maximum turns-ratio deviation, maximum applied voltage, maximum
 * applied current, and the flag for drawing the long curve. The constructor sets each input's
 * range and wires its change event. Each handler writes the new value into the shared Config
 * singleton and saves it at once. SetTrafoProfil binds the ratio-deviation box to the
 * transformer's profile table and loads voltage and current from the config. It also enables or
 * disables all four inputs from AllowEdit, so AllowEdit must be set before calling it for the
 * state to apply.
 */
namespace Peldetix.Firmware.CT1.MeasurementData
{
    using Peldetix.Firmware;
    using Peldetix.Firmware.CT1;
    using Peldetix.Firmware.CT1.Res;
    using Peldetix.Library.CE.Controls;
    using Peldetix.Library.CE.Settings;
    using Config = Peldetix.Firmware.Config;
    using Peldetix.Library.CT1;
    using Peldetix.DataAdapter;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;

    public class TransformerViewSettings : UserControl
    {
        private Config _cfg;
        private IContainer components;
        private TextBox2 txtMaxRatioDev;
        private Label label3;
        private Label lblMaxRatioDev;
        private TextBox2 txbUlimit;
        private Label label1;
        private Label lblUlimit;
        private TextBox2 txbILimit;
        private Label label4;
        private Label lblILimit;
        private CheckBox chkbxAlwaysGotoLimit;
        private Label lblAlwaysGotoLimit;
        private Transformer actTrafo;
        /// <summary>
        /// bAllowEdit backs AllowEdit and is read again by SetTrafoProfil.
        /// </summary>
        private bool bAllowEdit;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.txtMaxRatioDev = new TextBox2();
            this.label3 = new Label();
            this.lblMaxRatioDev = new Label();
            this.txbUlimit = new TextBox2();
            this.label1 = new Label();
            this.lblUlimit = new Label();
            this.txbILimit = new TextBox2();
            this.label4 = new Label();
            this.lblILimit = new Label();
            this.chkbxAlwaysGotoLimit = new CheckBox();
            this.lblAlwaysGotoLimit = new Label();
            base.SuspendLayout();
            this.txtMaxRatioDev.Location = new System.Drawing.Point(0x67, 0x79);
            this.txtMaxRatioDev.Name = "txtMaxRatioDev";
            this.txtMaxRatioDev.Size = new System.Drawing.Size(0x4b, 20);
            this.txtMaxRatioDev.TabIndex = 0x54;
            this.txtMaxRatioDev.Title = "Max. Ratio Deviation [%]";
            this.label3.Location = new System.Drawing.Point(0xb5, 0x79);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(30, 20);
            this.label3.Text = "%";
            this.lblMaxRatioDev.Location = new System.Drawing.Point(7, 0x79);
            this.lblMaxRatioDev.Name = "lblMaxRatioDev";
            this.lblMaxRatioDev.Size = new System.Drawing.Size(0x6a, 20);
            this.lblMaxRatioDev.Text = "Max Ratio Dev.";
            this.txbUlimit.Location = new System.Drawing.Point(0x67, 8);
            this.txbUlimit.Name = "txbUlimit";
            this.txbUlimit.Size = new System.Drawing.Size(0x4b, 20);
            this.txbUlimit.TabIndex = 0x5b;
            this.txbUlimit.Title = "Max. Ratio Deviation [%]";
            this.label1.Location = new System.Drawing.Point(0xb5, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(30, 20);
            this.label1.Text = "V";
            this.lblUlimit.Location = new System.Drawing.Point(7, 8);
            this.lblUlimit.Name = "lblUlimit";
            this.lblUlimit.Size = new System.Drawing.Size(0x6a, 20);
            this.lblUlimit.Text = "U Limit";
            this.txbILimit.Location = new System.Drawing.Point(0x67, 0x20);
            this.txbILimit.Name = "txbILimit";
            this.txbILimit.Size = new System.Drawing.Size(0x4b, 20);
            this.txbILimit.TabIndex = 96;
            this.txbILimit.Title = "Max. Ratio Deviation [%]";
            this.label4.Location = new System.Drawing.Point(0xb5, 0x21);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(30, 20);
            this.label4.Text = "A";
            this.lblILimit.Location = new System.Drawing.Point(7, 0x20);
            this.lblILimit.Name = "lblILimit";
            this.lblILimit.Size = new System.Drawing.Size(0x6a, 20);
            this.lblILimit.Text = "I Limit";
            this.chkbxAlwaysGotoLimit.Location = new System.Drawing.Point(0x99, 0x3a);
            this.chkbxAlwaysGotoLimit.Name = "chkbxAlwaysGotoLimit";
            this.chkbxAlwaysGotoLimit.Size = new System.Drawing.Size(0x19, 20);
            this.chkbxAlwaysGotoLimit.TabIndex = 0x67;
            this.lblAlwaysGotoLimit.Location = new System.Drawing.Point(7, 0x3a);
            this.lblAlwaysGotoLimit.Name = "lblAlwaysGotoLimit";
            this.lblAlwaysGotoLimit.Size = new System.Drawing.Size(140, 20);
            this.lblAlwaysGotoLimit.Text = "Draw long curve";
            base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.Controls.Add(this.chkbxAlwaysGotoLimit);
            base.Controls.Add(this.txbILimit);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.lblILimit);
            base.Controls.Add(this.txbUlimit);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.lblUlimit);
            base.Controls.Add(this.txtMaxRatioDev);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.lblMaxRatioDev);
            base.Controls.Add(this.lblAlwaysGotoLimit);
            base.Name = "TransformerViewSettings";
            base.Size = new System.Drawing.Size(0xee, 0x9d);
            base.ResumeLayout(false);
        }

        public TransformerViewSettings()
        {
            this.InitializeComponent();
            this._cfg = Config.GetInstance;
            this.lblAlwaysGotoLimit.Text = MainResCT.TransformerViewSetting_NiceCurve;
            this.txtMaxRatioDev.Validation = SipEnums.eValidation.NumberAllowed;
            // Accepted ranges are: ratio deviation 0 to 5 %, voltage 1 to 2000 V, and current 0.01
            // to 10 A. All are positive only.
            this.txtMaxRatioDev.SetLimits(0f, 5f);
            this.txtMaxRatioDev.PosNeg = SipEnums.eNegPos.Positive;
            this.txtMaxRatioDev.TextChangedSIP += new EventHandler(this.txtMaxRatioDev_TextChangedSIP);
            this.txtMaxRatioDev.Title = "Max Turns Ratio deviation [%]";
            this.txbUlimit.Validation = SipEnums.eValidation.NumberAllowed;
            this.txbUlimit.SetLimits(1f, 2000f);
            this.txbUlimit.PosNeg = SipEnums.eNegPos.Positive;
            this.txbUlimit.TextChangedSIP += new EventHandler(this.txbUlimit_TextChangedSIP);
            this.txbUlimit.Title = "Max applied Voltage [V]";
            this.txbILimit.Validation = SipEnums.eValidation.NumberAllowed;
            this.txbILimit.SetLimits(0.01f, 10f);
            this.txbILimit.PosNeg = SipEnums.eNegPos.Positive;
            this.txbILimit.TextChangedSIP += new EventHandler(this.txbILimit_TextChangedSIP);
            this.chkbxAlwaysGotoLimit.CheckStateChanged += new EventHandler(this.chkbxAlwaysGotoLimit_CheckStateChanged);
            // The handler is subscribed before Checked is set. If the stored flag is true, the
            // change from the default unchecked state runs the handler during construction, which
            // writes the flag and saves the config.
            this.chkbxAlwaysGotoLimit.Checked = this._cfg.CurrentMeasurement.AlwaysGotoLimit;
            this.txbILimit.Title = "Max applied Current [A]";
        }

        /// <summary>
        /// The raw text is passed to SetValue and the config is saved on every accepted edit.
        /// Conversion of the text is left to the setting object.
        /// </summary>
        private void txbILimit_TextChangedSIP(object sender, EventArgs e)
        {
            this._cfg.Ix_A_max.SetValue(this.txbILimit.Text);
            this._cfg.Save();
        }

        private void txbUlimit_TextChangedSIP(object sender, EventArgs e)
        {
            this._cfg.Ux_V_max.SetValue(this.txbUlimit.Text);
            this._cfg.Save();
        }

        /// <summary>
        /// Copies the checkbox into the global AlwaysGotoLimit setting and falls back to its
        /// default if the assignment throws. It then mirrors the result into the current
        /// measurement, so both always end up equal before the save.
        /// </summary>
        private void chkbxAlwaysGotoLimit_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                this._cfg.AlwaysGotoLimit.Value = this.chkbxAlwaysGotoLimit.Checked;
            }
            catch
            {
                this._cfg.AlwaysGotoLimit.SetDefault();
            }
            this._cfg.CurrentMeasurement.AlwaysGotoLimit = this._cfg.AlwaysGotoLimit.Value;
            this._cfg.Save();
        }

        /// <summary>
        /// Non-numeric text makes Convert.ToSingle throw, so the setting is restored to its
        /// default. The final value is copied into the current transformer profile before saving.
        /// </summary>
        private void txtMaxRatioDev_TextChangedSIP(object sender, EventArgs e)
        {
            try
            {
                this._cfg.MaxRatioDev.Value = Convert.ToSingle(this.txtMaxRatioDev.Text);
            }
            catch
            {
                this._cfg.MaxRatioDev.SetDefault();
            }
            this._cfg.CurrentTransformerProfil.MaxRatioDev = this._cfg.MaxRatioDev.Value;
            this._cfg.Save();
        }

        public void SetTrafoProfil(Transformer Trafo)
        {
            this.actTrafo = Trafo;
            // The chained assignment gives all four inputs, including the checkbox, the current
            // AllowEdit value. The AllowEdit setter alone changes only the text boxes.
            this.chkbxAlwaysGotoLimit.Enabled = this.txbILimit.Enabled = this.txbUlimit.Enabled = this.txtMaxRatioDev.Enabled = this.AllowEdit;
            this.txtMaxRatioDev.DataSource = Trafo.Profil;
            // The box is bound to the MaxRatioDev column of the transformer's profile table, so it
            // shows the value stored in that profile.
            this.txtMaxRatioDev.DataColumn = Trafo._structure.Profiles.MaxRatioDevColumn.ColumnName;
            Trafo.GetCTHeaders().LastOrDefault<TrafoProfilStructure.CTHeaderRow>();
            // Current is shown with two decimals and voltage with one, e.g. 0.5 becomes "0.50" and
            // 1000 becomes "1000.0".
            this.txbILimit.Text = this._cfg.Ix_A_max.Value.ToString("F2");
            this.txbUlimit.Text = this._cfg.Ux_V_max.Value.ToString("F1");
        }

        public bool AllowEdit
        {
            get
            {
                return this.bAllowEdit;
            }
            set
            {
                this.bAllowEdit = value;
                // Only controls whose runtime type is exactly TextBox2 are switched. Subclasses,
                // the checkbox and the labels keep their state.
                foreach (Control control in base.Controls)
                {
                    if (typeof(TextBox2) == control.GetType())
                    {
                        control.Enabled = value;
                    }
                }
            }
        }
    }
}
