/*
 * Lets the user choose a material coefficient in °C from two presets or a typed value, and exposes
 * the result as one float through EditValue. The radio handler sends each new selection back
 * through the EditValue setter, which selects the matching item and enables the text box only for
 * a user value.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig
{    
    public partial class CoefficientEditor : DevExpress.XtraEditors.XtraUserControl
    {
        public CoefficientEditor()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The radio items hold 234.5, 225 and 0, where 0 marks the User item, so the getter then
        /// parses the text box instead; text that is not a number throws a FormatException.
        /// </summary>
        public float EditValue
        {
            get
            {
                if (Convert.ToSingle(rGTemperature.EditValue) == 0)
                    return Convert.ToSingle(txtCoefficient.Text);
                return Convert.ToSingle(rGTemperature.EditValue);
            }
            // A value equal to a preset selects that item, so a typed 225 lands on Al; any other
            // value selects User and is written into the text box.
            set
            {
                txtCoefficient.Enabled = (value != 234.5f && value != 225f);

                float grp = Convert.ToSingle(rGTemperature.EditValue);

                if (value == 234.5f)
                {
                    rGTemperature.SelectedIndex = 0;
                    txtCoefficient.Enabled = false;
                }
                else if (value == 225f)
                {
                    rGTemperature.SelectedIndex = 1;
                    txtCoefficient.Enabled = false;
                }
                else
                {
                    rGTemperature.SelectedIndex = 2;
                    txtCoefficient.Text = value.ToString();
                    txtCoefficient.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Picking User feeds the current text back through the setter, for example "180" gives
        /// EditValue 180 with the text box enabled.
        /// </summary>
        private void rGTemperature_SelectedIndexChanged(object sender, EventArgs e)
        {
            float TempMaterial = Convert.ToSingle(rGTemperature.EditValue);
            if (TempMaterial != 0)
                EditValue = TempMaterial;
            else
                EditValue = Convert.ToSingle(txtCoefficient.Text);
        }

    }
}
