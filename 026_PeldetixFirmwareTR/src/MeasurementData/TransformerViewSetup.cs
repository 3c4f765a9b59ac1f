/*
 * Builds a stacked panel of per-winding views for a transformer and, for some two-winding
 * transformers, an alternative view behind a checkbox. SetTrafoProfil clears everything, adds one
 * TransformerViewSetupOne per winding system from the top down, tracks them in arrWS and sizes the
 * control to fit. When the alternative view is created it sits hidden at the top and is tracked in
 * arrVG. The checkbox handler then shows either that view or the winding views, never both.
 */
using System;
using System.Windows.Forms;
  using System.Drawing;
using System.Collections;

using resc = Peldetix.Firmware.TR.Res.MainRes;
using Peldetix.DataAdapter;

namespace Peldetix.Firmware.TR.MeasurementData
{
    // 017 bringt den Namensraum Peldetix.Control; hier ist System.Windows.Forms.Control gemeint
    using Control = System.Windows.Forms.Control;
    public partial class TransformerViewSetup : UserControl
    {
        Transformer Transformer;
        private static Font stdFont = new Font("Tahoma", 9, FontStyle.Regular);
        private static Font stdFontB = new Font("Tahoma", 9, FontStyle.Bold);

        /// <summary>
        /// Winding views from the last SetTrafoProfil call; the checkbox handler toggles their
        /// visibility.
        /// </summary>
        ArrayList arrWS = new ArrayList();
        /// <summary>
        /// Holds at most one view, added only in the two-winding case below.
        /// </summary>
        ArrayList arrVG = new ArrayList();
		public TransformerViewSetup()
        {
            InitializeComponent();

        }

        public void SetTrafoProfil(Transformer Transformer)
        {
            Config cfg = Config.GetInstance;
            this.BackColor = cfg.ColorBackground.Value;
            this.Transformer = Transformer;
            TrafoProfilStructure.WindingSystemRow[] ws = Transformer.WindingSystems ;
        
			const int vgap = 4, hgap =4;
            // Clearing the controls and both lists first lets this be called again for another
            // transformer without stacking old views.
            base.Controls.Clear();
            arrWS.Clear();
            arrVG.Clear();
			// Running y position: it starts at vgap and grows by each view's height, so the views
			// stack top to bottom.
			int own_height = vgap ;
            for (int i = 0; i < ws.Length; i++)
            {
                TransformerViewSetupOne tvso = new TransformerViewSetupOne();
                tvso.SetTrafo(i,Transformer);
                tvso.Location = new Point(0, own_height);
                tvso.AllowEdit = this.AllowEdit;
                tvso.BackColor = cfg.ColorBackground.Value;
                base.Controls.Add(tvso);
				own_height += tvso.Height ;
                arrWS.Add(tvso);
                // Gaps between views only with fewer than three windings; two views of height h
                // give own_height 4+h+4+h+4.
                if (ws.Length < 3)
                {
                    own_height += vgap ;
                }
            }

            // The alternative view is offered only for two windings where at least one has exactly
            // one tap and the first winding's PrimId is not "3P".
            if ( Transformer.WindingSystems.Length == 2 )
            {
                if ( Transformer.GetTaps(Transformer.WindingSystems[0]).Length == 1 ||
                     Transformer.GetTaps(Transformer.WindingSystems[1]).Length == 1 )
                {
                    if ( Transformer.WindingSystems[0].WindingStruct.PrimId != "3P" )

                    {
                        CheckBox cb = new CheckBox();
                        cb.Text = resc.TransformerViewSetup_ShowTR;
                        // The layout jumps to a fixed y, whatever the winding views' heights, so
                        // the final height becomes 165 plus the checkbox height plus 1.
                        own_height = 165 ;
                        cb.Top = own_height;
                        cb.Left = hgap+1;
                        cb.Width = 200;
                        base.Controls.Add(cb);
                        cb.CheckStateChanged += new EventHandler(cb_CheckStateChanged);
                        own_height += cb.Height;

                        TransformerViewSetupTROne tvso = new TransformerViewSetupTROne();
                        tvso.SetTrafo(0,Transformer);
                        // Placed at the top over the first winding view; the checkbox keeps only
                        // one of them visible.
                        tvso.Location = new Point(0, vgap);
                        tvso.AllowEdit = this.AllowEdit;
                        tvso.BackColor = cfg.ColorBackground.Value;
                        base.Controls.Add(tvso);
                        arrVG.Add(tvso);
                        tvso.Visible = false;

                        // Checked is set after the handler is attached, so a first-tap Unom
                        // strictly between 0 and 0.01 starts with the alternative view shown.
                        float unom = Transformer.GetTaps(Transformer.WindingSystems[0])[0].Unom;
                        if ( unom > 0 && unom < 0.01 )
                        {
                            cb.Checked = true;
                        }
						
                    }
                }
            }
            base.Height = own_height + 1 ;
        }

        /// <summary>
        /// Labels are refreshed only on the views becoming visible.
        /// </summary>
        private void cb_CheckStateChanged(object sender, EventArgs e)
        {
            bool bVG = ((CheckBox)sender).Checked;
            foreach (TransformerViewSetupTROne tv in arrVG)
            {
                tv.Visible = bVG;
                if (bVG)
                {
                    tv.UpdateLabels();
                }
            }
            foreach (TransformerViewSetupOne tv in arrWS)
            {
                tv.Visible = !bVG;
                if (!bVG)
                {
                    tv.UpdateLabels();
                }

            }
        }

        private bool bAllowEdit = false;
        /// <summary>
        /// Setting this updates existing TransformerViewSetupOne children; SetTrafoProfil copies
        /// the stored value into each view it creates.
        /// </summary>
        public bool AllowEdit
        {
            set
            {
                bAllowEdit = value;
                foreach (Control c in base.Controls)
                {
                    TransformerViewSetupOne tv = c as TransformerViewSetupOne;
                    if (tv != null)
                    {
                        tv.AllowEdit = value;
                    }
                }
            }
            get
            {
                return bAllowEdit;
            }
        }


	} // end clsdef
} // end namespace
