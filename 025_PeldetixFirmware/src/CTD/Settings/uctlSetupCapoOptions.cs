/*
 * A settings page that shows capacitance test options on a tab page and keeps them in step with
 * the shared Config instance held in cfg. The constructor sets labels and tab images from
 * resources, fills the combo boxes, then selects the stored values. Dissipation factor and quality
 * assistant choices are written to the config as soon as the selection changes. Length correction
 * type and test object length are written only when UpdateConfig is called. ReloadValues shows or
 * hides all length correction controls from one config flag.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Peldetix.Firmware.Res;
using Peldetix.Library.CE.Resources;
using Resco.Controls.CommonControls;
using Resco.Controls.OutlookControls;
using Resco.Controls.SmartGrid;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CTD.LengthCorrection;

#endregion

namespace Peldetix.Firmware.CTD.Settings
{
    /// <summary>
    /// Setup page for capo options
    /// </summary>
    public partial class uctlSetupCapoOptions : UserControl, Peldetix.Firmware.Settings.IuctlSetupPage
    {
        public Resco.Controls.CommonControls.TabPage TapPage
        {
            get { return this.tpgCapoSetup; }
        }
        public uctlSetupCapoOptions()
        {
            InitializeComponent();

            Peldetix.Library.CE.Resources.ComponentResourceManager res = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(OilCorrPictures));
          
            this.tpgCapoSetup.TabItem.CustomSize = new Size(0, 0);
            this.tpgCapoSetup.TabItem.Font = new System.Drawing.Font("Tahoma", 10F, FontStyle.Regular);
            this.tpgCapoSetup.TabItem.ImageDefault = ((System.Drawing.Bitmap)(res.GetObject("picConfigDefault")));
            this.tpgCapoSetup.TabItem.ImagePressed = ((System.Drawing.Bitmap)(res.GetObject("picConfigPressed")));

            //init
            this.lblDissipationFactor.Text = MainRes.SetupCapoOptionDissipationFactor;
            this.lblQualAssist.Text = MainRes.SetupCapoOptionsQualityAssistant;
            this.lblLengthCorrectionType.Text = MainRes.SetupCapoOptionsLengthCorr;
            this.lblLengthDUT.Text = MainRes.SetupCapoOptionsDUTLength;
            this.tpgCapoSetup.TabItem.Name = "";

            cfg = Config.GetInstance;

            this.cbxDisFactor.Items.Clear();
            this.cbxDisFactor.Items.Add(MainRes.SetupCapoOptionsTand);
            this.cbxDisFactor.Items.Add(MainRes.SetupCapoOptionsPowerFactor);
            try
            {
                // The stored display mode is used directly as the item index. If it is not 0 or 1,
                // the SelectedIndex setter throws, and the catch selects the first item instead.
                this.cbxDisFactor.SelectedIndex = (int)cfg.ShowPowerFactor.Value;
            }
            catch
            {
                this.cbxDisFactor.SelectedIndex = 0;
            }

            this.cbxQualAssistant.Items.Clear();
            this.cbxQualAssistant.Items.Add(MainRes.SetupCapoOptionsDisable);
            this.cbxQualAssistant.Items.Add(MainRes.SetupCapoOptionsEnable);
            try
            {
                this.cbxQualAssistant.SelectedIndex = cfg.ShowQualityAssistant.Value;
            }
            catch
            {
                this.cbxQualAssistant.SelectedIndex = 0;
            }
            // The handlers are attached only after the stored values have been selected, so
            // loading the initial selection does not write it straight back to the config.
            this.cbxDisFactor.SelectedIndexChanged += (s, e) =>
                {
                    cfg.ShowPowerFactor.Value = (Config.DisplayMode)this.cbxDisFactor.SelectedIndex;
                };
            this.cbxQualAssistant.SelectedIndexChanged += (s, e) =>
            {
                cfg.ShowQualityAssistant.Value = this.cbxQualAssistant.SelectedIndex;
            };

            // ReloadValues reads cfg, so it must run after cfg is assigned above.
            this.ReloadValues();

            // Length correction
            this.txbLengthDUT.UpperLimit = 100000;
            this.txbLengthDUT.LowerLimit = 1;
            this.txbLengthDUT.Validation = SipEnums.eValidation.Float;
            float f = cfg.LenCorrLengthDUT.Value;
            // Out-of-range values are reset to 1, not clamped. For example, NaN, 0.5 and 100001
            // all become 1, which is shown as "1.000".
            if(float.IsNaN(f) || f < 1 || f > 100000) f = 1;
            this.txbLengthDUT.Text = f.ToString("F3");
            this.cbxLengthCorrection.Items.Clear();
            foreach (LengthCorrection.LenCorrItem item in LengthCorrection.AllLenCorrs)
            {
                this.cbxLengthCorrection.Items.Add(item);
            }
            this.cbxLengthCorrection.SelectedItem = LengthCorrection.GetLenCorrection(cfg.LenCorrType.Value);
        }

        #region IuctlSetupPage
        Config cfg;
        /// <summary>
        /// Update configuration value with current input of user
        /// </summary>
        public void UpdateConfig()
        {
            // The list position is stored, while the constructor restores the selection through
            // GetLenCorrection. The order of AllLenCorrs therefore decides what each saved number
            // means.
            cfg.LenCorrType.Value = this.cbxLengthCorrection.SelectedIndex;
            // Convert.ToSingle throws on text that is not a number, so this depends on the text
            // box holding valid float text.
            cfg.LenCorrLengthDUT.Value = Convert.ToSingle(this.txbLengthDUT.Text);
        }
        public void RefreshPanelColors()
        { }

        public void ReloadValues()
        {
            // A chained assignment gives all five length correction controls the same visibility.
            this.lblLengthCorrectionType.Visible = this.lblLengthUnit.Visible = 
                this.lblLengthDUT.Visible = this.txbLengthDUT.Visible = this.cbxLengthCorrection.Visible = cfg.ShowLengthCorrection.Value;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
