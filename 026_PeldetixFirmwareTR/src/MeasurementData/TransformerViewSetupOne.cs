/*
 * Shows the setup of one transformer winding: a title with the winding name, its connection code
 * and, when present, a vector group, plus either a rated-value text box or a button showing the
 * tap range. SetTrafo must run first, because it fills Transformer, Winding and Taps, which
 * UpdateLabels, AllowEdit and the button handler all read. A winding with several taps hides the
 * text box, and its button opens a TapViewer dialog, after which UpdateLabels rewrites the range.
 * A winding with one tap binds the text box to that tap row's Unom column.
 */
using System;
using System.Windows.Forms;
using Peldetix.DataAdapter;
using System.Drawing;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.TR.Controls;
using Peldetix.Firmware.TR.TapChanger;
using Peldetix.Firmware.TR.Res;

namespace Peldetix.Firmware.TR.MeasurementData
{
    // 017 bringt den Namensraum Peldetix.Control; hier ist System.Windows.Forms.Control gemeint
    using Control = System.Windows.Forms.Control;
    public class TransformerViewSetupOne : UserControl
    {
        private Transformer Transformer;
        private TrafoProfilStructure.WindingSystemRow Winding;
        /// <summary>
        /// Tap rows of the shown winding. Its length picks button mode (more than one row) or
        /// text-box mode (exactly one row).
        /// </summary>
        private TrafoProfilStructure.SetupTapsRow[] Taps;
        /// <summary>
        /// Backing field for AllowEdit. It is also passed to TapViewer as the dialog's edit flag.
        /// </summary>
        private bool bAllowEdit = false;
        private System.ComponentModel.IContainer components;
        private Label lblTitle;
        private Label lblDes;
        private Label lblUnit;
        private Label lblValues;
        public TextBox2NomVoltage txbUnom;
        public VistaButton btnTaps;

        public TransformerViewSetupOne()
        {
            InitializeComponent();
        }

        public void SetTrafo(int Wdg, Transformer Transformer)
        {
            this.Transformer = Transformer;
            // Wdg indexes WindingSystems directly, so it must be a valid array index.
            Winding = Transformer.WindingSystems[Wdg];
            Taps = Transformer.GetTaps(Winding);
            
            ProfilTypes.strWinding wnd = ProfilTypes.GetWinding(Winding.Schaltgruppe);

            string sNom = (wnd.Unit == ProfilTypes.eUnit.Volt)  ? MainRes.Gen_Urated : MainRes.Gen_Irated;
            string sUnit = (wnd.Unit == ProfilTypes.eUnit.Volt) ? "kV" : "A";

            txbUnom.Title = string.Format("{0} {1} [{2}]",Winding.WindingSystem, sNom, sUnit);
            string szVg = string.Empty;
            // Winding Wdg takes vector group Wdg - 1, so winding 0 gets none and winding 2 shows
            // VectorGroups[1]. An index past the end of the array also leaves the suffix empty.
            if (Wdg > 0 && (Wdg - 1) < Transformer.VectorGroups.Length)
                szVg = "- " + Transformer.VectorGroups[Wdg - 1].VectorGroup;
            lblTitle.Text = string.Format("{0} {1} {2}", Winding.WindingSystemShort, Winding.Schaltgruppe, szVg);
            lblUnit.Text = sUnit; lblDes.Text = sNom;

            if (Taps.Length > 1)
            {
                btnTaps.Click += new System.EventHandler(btnTaps_Click);
                // The button's Name carries the winding system id as text, so btnTaps_Click can
                // parse it back and look up the row.
                btnTaps.Name = Winding.WindingSystemId.ToString();
                txbUnom.Visible = false;
            }
            else
            {
                // Ampere windings set Faktor to 1, which matches the unscaled display that
                // UpdateLabels uses for them.
                if ( wnd.Unit == ProfilTypes.eUnit.Ampere )
                    txbUnom.Faktor = 1 ;
                // This branch expects at least one tap row, since Taps[0] is bound directly.
                txbUnom.DataSource = Taps[0];
                txbUnom.DataColumn = Transformer._structure.SetupTaps.UnomColumn.ColumnName;
                btnTaps.Visible = lblValues.Visible = false;
            }
            UpdateLabels();
        }

        public void UpdateLabels()
        {
            if (Taps.Length > 1)
            {
                lblValues.Text = string.Format("Taps {0}...{1}", Taps[0].Bezeichnung, Taps[Taps.Length - 1].Bezeichnung);
                // For kV windings Unom is multiplied by 0.001 to match the kV shown in the title; for
                // example, a Unom of 110000 displays as 110.00. Ampere windings show Unom as is.
                float fScale = (ProfilTypes.GetWinding(Winding.Schaltgruppe).Unit == ProfilTypes.eUnit.Ampere) ? 1f : 0.001f;
                btnTaps.TextDefault = string.Format("{0:F2}..{1:F2}", Taps[0].Unom * fScale, Taps[Taps.Length - 1].Unom * fScale);
            }
            else
            {
                txbUnom.DataSource = Taps[0];
                // A Unom below 0.01, for example a value of 0 that has not been entered yet, is
                // shown as an empty box instead of a number.
                if ( Taps[0].Unom < 0.01)
                    txbUnom.Text = "";
            }
        }

        public bool AllowEdit
        {
            get { return bAllowEdit; }
            set
            {
                bAllowEdit = value;
                // Only direct children whose exact runtime type is one of the two text-box types
                // are toggled. Subclasses and btnTaps keep their state.
                foreach (Control ctl in Controls)
                    if (typeof(Peldetix.Library.CE.Controls.TextBox2) == ctl.GetType() ||
                        typeof(TextBox2NomVoltage) == ctl.GetType())
                        ctl.Enabled = value;
            }
        }

        void btnTaps_Click(object sender, EventArgs e)
        {
            VistaButton sbtn = (VistaButton)sender;
            // Reverses the id-to-Name encoding made in SetTrafo.
            int id = Convert.ToInt32(sbtn.Name);
            TrafoProfilStructure.WindingSystemRow ws = Transformer.GetWindingSystem(id);
            TapViewer wndTV = new TapViewer(Transformer, ws, AllowEdit, false);
            // The dialog is modal, so UpdateLabels runs only after it closes and tap edits made
            // there then show in the range label and button text.
            wndTV.ShowDialog();
            this.UpdateLabels();
        }

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // Passes the colour on to btnTaps so the button matches the panel. This also runs
                // from InitializeComponent when Transparent is assigned.
                btnTaps.BackColor = base.BackColor = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblDes = new System.Windows.Forms.Label();
            this.lblUnit = new System.Windows.Forms.Label();
            this.lblValues = new System.Windows.Forms.Label();
            this.btnTaps = new Peldetix.Firmware.TR.Controls.VistaButton();
            this.txbUnom = new Peldetix.Firmware.TR.Controls.TextBox2NomVoltage();
            ((System.ComponentModel.ISupportInitialize)(this.btnTaps)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(5, 2);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(100, 20);
            this.lblTitle.Text = "Primary Yn";
            // 
            // lblDes
            // 
            this.lblDes.Location = new System.Drawing.Point(14, 24);
            this.lblDes.Name = "lblDes";
            this.lblDes.Size = new System.Drawing.Size(85, 20);
            this.lblDes.Text = "U nom";
            // 
            // lblUnit
            // 
            this.lblUnit.Location = new System.Drawing.Point(198, 24);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(39, 20);
            this.lblUnit.Text = "[kV]";
            // 
            // lblValues
            // 
            this.lblValues.Location = new System.Drawing.Point(100, 2);
            this.lblValues.Name = "lblValues";
            this.lblValues.Size = new System.Drawing.Size(118, 20);
            this.lblValues.Text = "Taps -1 .. +1";
            // 
            // btnTaps
            // 
            this.btnTaps.BackColor = System.Drawing.Color.Yellow;
            this.btnTaps.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(105)))), ((int)(((byte)(211)))));
            this.btnTaps.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.roundedGradient;
            this.btnTaps.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.btnTaps.GradientColors = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.LightGray, Resco.Controls.OutlookControls.FillDirection.ToRight);
            this.btnTaps.GradientColorsPressed = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.LightGreen, Resco.Controls.OutlookControls.FillDirection.ToRight);
            this.btnTaps.Location = new System.Drawing.Point(74, 22);
            this.btnTaps.Name = "btnTaps";
            this.btnTaps.Selected = false;
            this.btnTaps.Size = new System.Drawing.Size(118, 25);
            this.btnTaps.TabIndex = 3;
            this.btnTaps.TextDefault = "{0}...{1}";
            this.btnTaps.UseDefaultFont = true;
            // 
            // txbUnom
            // 
            this.txbUnom.Location = new System.Drawing.Point(117, 22);
            this.txbUnom.Name = "txbUnom";
            this.txbUnom.Size = new System.Drawing.Size(75, 20);
            this.txbUnom.TabIndex = 5;
            this.txbUnom.Title = "{0} {1} [{2}]";
            // 
            // TransformerViewSetupOne
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblValues);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.btnTaps);
            this.Controls.Add(this.lblDes);
            this.Controls.Add(this.txbUnom);
            this.Controls.Add(this.lblUnit);
            this.Name = "TransformerViewSetupOne";
            this.Size = new System.Drawing.Size(238, 50);
            ((System.ComponentModel.ISupportInitialize)(this.btnTaps)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion


    }
}
