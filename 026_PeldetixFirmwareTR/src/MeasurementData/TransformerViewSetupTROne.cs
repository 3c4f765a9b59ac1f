/*
 * Editor row for the rated turns ratio of a transformer's first vector group, computed as primary
 * Unom / (secondary Unom × FakVRTR). SetTrafo must be called first, because it loads the vector
 * group, both windings and their tap rows that every other member relies on. When each winding has
 * a single tap, a text box edits the ratio and writes it back as the primary tap voltage.
 * Otherwise a button shows the ratio range from the first to the last tap and opens the tap viewer
 * for the winding that has taps. UpdateLabels recomputes the shown ratios from the tap voltages
 * after each change.
 */
using Peldetix.Library.CE.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.Firmware.TR.Controls;
using Peldetix.Firmware.TR.TapChanger;
namespace Peldetix.Firmware.TR.MeasurementData
{
    // 017 bringt den Namensraum Peldetix.Control; hier ist System.Windows.Forms.Control gemeint
    using Control = System.Windows.Forms.Control;
    /// <summary>
    /// Übersetzung statt Nennspannungen (TransformerViewSetup, "TR anzeigen"): ohne Stufen wird
    /// das Nennübersetzungsverhältnis direkt eingegeben (als Primärspannung gespeichert), mit
    /// Stufen zeigt der Knopf den Bereich und öffnet die Stufen im Übersetzungsmodus.
    /// </summary>
    public class TransformerViewSetupTROne : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblDes;
        private System.Windows.Forms.Label lblUnit;
        private System.Windows.Forms.Label lblValues;
        public Peldetix.Firmware.TR.Controls.TextBox2NomVoltage txbTRnom;
        public Peldetix.Firmware.TR.Controls.VistaButton btnTaps;

        Transformer Transformer;
        WindingSystemRow WindingP;
        WindingSystemRow WindingS;
        /// <summary>
        /// The first vector group of the transformer; only this one is used.
        /// </summary>
        VectorGroupsRow VG;
        SetupTapsRow[] TapsP;
        SetupTapsRow[] TapsS;


        /// <summary>
        /// Copied from the first vector group in SetTrafo; it scales the secondary voltage in every
        /// ratio calculation.
        /// </summary>
        float FakVRTR;


        bool bAllowEdit;

        #region Vom Designer generiert

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblDes = new System.Windows.Forms.Label();
            this.lblUnit = new System.Windows.Forms.Label();
            this.lblValues = new System.Windows.Forms.Label();
            this.btnTaps = new Peldetix.Firmware.TR.Controls.VistaButton();
            this.txbTRnom = new Peldetix.Firmware.TR.Controls.TextBox2NomVoltage();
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
            this.btnTaps.BorderColor = System.Drawing.Color.FromArgb(211, 105, 211);
            this.btnTaps.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.RoundedRectangle;
            this.btnTaps.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.btnTaps.GradientColors = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.LightGray, Resco.Controls.OutlookControls.FillDirection.Vertical);
            this.btnTaps.GradientColorsPressed = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.LightGreen, Resco.Controls.OutlookControls.FillDirection.Vertical);
            this.btnTaps.Location = new System.Drawing.Point(74, 22);
            this.btnTaps.Name = "btnTaps";
            this.btnTaps.Selected = false;
            this.btnTaps.Size = new System.Drawing.Size(118, 25);
            this.btnTaps.TabIndex = 3;
            this.btnTaps.TextDefault = "{0}...{1}";
            this.btnTaps.UseDefaultFont = true;
            // 
            // txbTRnom
            // 
            this.txbTRnom.Location = new System.Drawing.Point(117, 22);
            this.txbTRnom.Name = "txbUnom";
            this.txbTRnom.Size = new System.Drawing.Size(75, 20);
            this.txbTRnom.TabIndex = 5;
            this.txbTRnom.Title = "{0} {1} [{2}]";
            // 
            // TransformerViewSetupTROne
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblValues);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.btnTaps);
            this.Controls.Add(this.lblDes);
            this.Controls.Add(this.txbTRnom);
            this.Controls.Add(this.lblUnit);
            this.Name = "TransformerViewSetupOne";
            this.Size = new System.Drawing.Size(238, 50);
            ((System.ComponentModel.ISupportInitialize)(this.btnTaps)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public TransformerViewSetupTROne()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Wdg is only checked against 1 and is otherwise unused.
        /// </summary>
        public void SetTrafo(int Wdg, Transformer Transformer)
        {
            if (Wdg > 1)
            {
                throw new ArgumentException("SetTrafo: Nur Prim/Sec");
            }

            this.Transformer = Transformer;
            VG = Transformer.VectorGroups[0];
            WindingP = Transformer.GetWindingSystem(VG.WindingSystemId1);
            WindingS = Transformer.GetWindingSystem(VG.WindingSystemId2);
            TapsP = Transformer.GetTaps(WindingP);
            TapsS = Transformer.GetTaps(WindingS);

            string sDetail = "TR rated";
            string sUnit = "";
            // The format string uses only argument {1}, so the title is just sDetail.
            txbTRnom.Title = string.Format("{1}", WindingP.WindingSystem, sDetail, sUnit);

            lblTitle.Text = string.Format("{0} {1} {2}",WindingP.Schaltgruppe , WindingS.Schaltgruppe, VG.Kennzahl);
            lblUnit.Text = sUnit;
            lblDes.Text = sDetail;

            FakVRTR = Transformer.VectorGroups[0].FakVRTR;

            // The product is greater than 1 when at least one winding has more than one tap.
            if(TapsS.Length*TapsP.Length>1)
            {
                btnTaps.Click += new EventHandler(btnTaps_Click);
                if (TapsP.Length > 1)
                {
                    // The button's Name carries the winding id, which btnTaps_Click parses. The
                    // primary winding is preferred when it has the taps.
                    btnTaps.Name = WindingP.WindingSystemId.ToString();
                }
                else
                {
                    btnTaps.Name = WindingS.WindingSystemId.ToString();
                }
                txbTRnom.Visible = false;
                UpdateLabels();
            }
            else
            {
                txbTRnom.Faktor = 1f;
                UpdateLabels();
             
                // Attached after UpdateLabels, so filling in the initial ratio text does not write
                // back into the tap rows.
                txbTRnom.TextChanged+=new EventHandler(txbTRnom_TextChanged);
                btnTaps.Visible = false;
                lblValues.Visible = false;
            }
         }

        /// <summary>
        /// Stores the typed ratio as primary Unom = ratio × secondary Unom × FakVRTR. Example: a
        /// ratio of 20 with secondary 0.4 and FakVRTR 1 gives primary 8. A secondary below 0.01 is
        /// first set to FakVRTR × 0.001, so the result is not zero. Text that does not parse is
        /// ignored and leaves the rows unchanged.
        /// </summary>
        void txbTRnom_TextChanged(object sender, EventArgs e)
        {
            try
            {
                float v = Convert.ToSingle(txbTRnom.Text);
                if (TapsS[0].Unom < 0.01)
                {
                    TapsS[0].Unom = VG.FakVRTR * 0.001f;
                }
                TapsP[0].Unom = v * TapsS[0].Unom * VG.FakVRTR;
            }
            catch
            {
            }

        }

        /// <summary>
        /// f1 uses the first taps and f2 the last ones. Example: 110 / (10 × 1) gives 11.00. Float
        /// division by zero yields Infinity or NaN, and both are shown as 0.
        /// </summary>
        public void UpdateLabels()
        {
            float f1=0, f2=0;
            try
            {
                f1 = TapsP[0].Unom / (TapsS[0].Unom * FakVRTR);
                f2 = TapsP[TapsP.Length - 1].Unom / (TapsS[TapsS.Length - 1].Unom * FakVRTR);
            }
            catch 
            {
                // If reading the taps throws, the first tap voltages are reset to 0 and both
                // ratios stay 0.
                TapsP[0].Unom = 0;
                TapsS[0].Unom = 0;
            }
            if (float.IsInfinity(f1) || float.IsNaN(f1)) f1=0;
            if (float.IsInfinity(f2) || float.IsNaN(f2)) f2=0;
            

            if (TapsP.Length > 1 || TapsS.Length > 1)
            {
                SetupTapsRow[] Taps = TapsP.Length > 1 ? TapsP : TapsS;
                lblValues.Text = string.Format("Taps {0}...{1}", Taps[0].Bezeichnung, Taps[Taps.Length - 1].Bezeichnung);
                btnTaps.TextDefault = string.Format("{0:F2}..{1:F2}", f1, f2);
            }
            else
            {
                txbTRnom.Text = f1.ToString();
            }
        }
        /// <summary>
        /// Only direct children whose exact type is TextBox2 or TextBox2NomVoltage are switched;
        /// subclasses are not. The tap button stays enabled and passes AllowEdit on to the tap
        /// viewer instead.
        /// </summary>
        public bool AllowEdit
        {
            get
            {
                return bAllowEdit;
            }
            set
            {
                bAllowEdit = value;
                foreach (Control oControl in this.Controls)
                {
                    if (oControl.GetType() == typeof(TextBox2)||oControl.GetType()==typeof(TextBox2NomVoltage))
                    {
                        oControl.Enabled = value;
                    }
                }
            }
        }

        /// <summary>
        /// The winding id comes from the button's Name, as set in SetTrafo. The labels are
        /// refreshed after the modal viewer closes because tap voltages may have changed.
        /// </summary>
        void btnTaps_Click(object sender, EventArgs e)
        {
            Peldetix.Firmware.TR.Controls.VistaButton btn=(Peldetix.Firmware.TR.Controls.VistaButton)sender;
            int iWdg=Convert.ToInt32(btn.Name);
            TapViewer wndTV = new TapViewer(Transformer, Transformer.GetWindingSystem(iWdg), AllowEdit, true);
            wndTV.ShowDialog();
            UpdateLabels();
        }
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // The base colour is set first, and the tap button then gets the same value.
                btnTaps.BackColor = base.BackColor=value ;
            }
        }
    }
}
