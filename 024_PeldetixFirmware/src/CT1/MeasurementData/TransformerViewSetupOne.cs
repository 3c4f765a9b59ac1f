/*
 * Shows one winding of a transformer: a title, the rated quantity and its unit, and either a
 * single nominal value box or a button showing the tap range. SetTrafo must run first, because it
 * stores the transformer, winding and taps that UpdateLabels and the tap button handler read.
 * AllowEdit enables or disables the value text boxes.
 */
using System;
using System.Windows.Forms;
using Peldetix.Controls;
using Peldetix.Library.CE.Controls;
using Peldetix.Firmware.TR.Controls;

namespace Peldetix.Firmware.CT1.MeasurementData
{
    public partial class TransformerViewSetupOne : UserControl
    {

        /// <summary>
        /// These fields stay null until SetTrafo sets them, so UpdateLabels before SetTrafo would
        /// fail on Taps.
        /// </summary>
        DataAdapter.Transformer Transformer;
        DataAdapter.TrafoProfilStructure.WindingSystemRow Winding;
        DataAdapter.TrafoProfilStructure.SetupTapsRow[] Taps;

        bool bAllowEdit;

        public TransformerViewSetupOne()
        {
            InitializeComponent();
        }
        public void SetTrafo(int Wdg, DataAdapter.Transformer Transformer)
        {
            this.Transformer = Transformer;
            Winding = Transformer.WindingSystems[Wdg];
            Taps = Transformer.GetTaps(Winding);
            
            DataAdapter.ProfilTypes.strWinding prop = DataAdapter.ProfilTypes.GetWinding(Winding.Schaltgruppe);
            var unit = prop.Unit == DataAdapter.ProfilTypes.eUnit.Voltage ? "U rated" : "I rated";
            var unitValue = prop.Unit == DataAdapter.ProfilTypes.eUnit.Voltage ? "kV" : "A";

              
            var VgState = string.Empty;
            // Vector groups are offset by one from windings, so winding 2 shows VectorGroups[1].
            // Winding 0, or an index past the array, shows nothing.
            if (Wdg > 0 && Wdg -1 < Transformer.VectorGroups.Length)
            {
                VgState = "- " + Transformer.VectorGroups[Wdg-1].VectorGroup;
            }

            this.lblTitle.Text = string.Format("{0} {1} {2}", Winding.WindingSystemShort, Winding.Schaltgruppe,VgState);
            this.lblUnit.Text = unitValue;
            this.lblDes.Text = unit;

            if (Taps.Length > 1)
            {
                // The handler is attached only when there are several taps. The winding id is
                // stored in the button's Name so the handler can read it back.
                this.btnTaps.Click += new EventHandler(btnTaps_Click);
                this.btnTaps.Name = Winding.WindingSystemId.ToString();
            }
            else
            {
                // With a single tap, the range button and label are hidden and the value box is
                // used instead.
                this.btnTaps.Visible = false;
                this.lblValues.Visible = false;
            }
            UpdateLabels();            
        }
        public void UpdateLabels()
        {
            if (Taps.Length > 1)
            {
                this.lblValues.Text = String.Format("Taps {0}...{1}", Taps[0].Bezeichnung, Taps[Taps.Length-1].Bezeichnung);
                // Unom is scaled by 0.001 and shown with two decimals, so 110000 and 121000
                // display as "110.00..121.00".
                btnTaps.TextDefault = String.Format("{0:F2}..{1:F2}",
                    Taps[0].Unom * 0.001f, Taps[Taps.Length - 1].Unom * 0.001f);
            }
            else
            {
                this.txbUnom.DataSource = Taps[0];
                // Values below 0.01, such as 0, leave the box blank instead of showing a zero.
                if (Taps[0].Unom < 0.01)
                {
                    this.txbUnom.Text = "";
                }
            }
        }
        public bool AllowEdit
        {
            get { return bAllowEdit; }
            set
            {
                bAllowEdit = value;
                // Only direct children whose exact type is TextBox2 or TextBox2NomVoltage are
                // switched, because subclasses fail the type equality test.
                foreach (System.Windows.Forms.Control ctl in Controls)
                {
                    if (typeof(TextBox2) == ctl.GetType() || typeof(TextBox2NomVoltage) == ctl.GetType())
                    {
                        ctl.Enabled = value;
                    }
                }
            }
        }
        void btnTaps_Click(object sender, EventArgs e)
        {
            VistaButton btn = (VistaButton)sender;
            // Parses the id written into Name by SetTrafo.
            int Id = Convert.ToInt32(btn.Name);
            Transformer.GetWindingSystem(Id); 
            UpdateLabels();
        }

        public override System.Drawing.Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // Also colours the tap button so it matches the control; the getter still returns
                // the control's colour.
                this.btnTaps.BackColor = base.BackColor = value;
            }
        }
    }
}
