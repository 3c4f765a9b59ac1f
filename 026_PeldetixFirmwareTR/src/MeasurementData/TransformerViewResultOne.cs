/*
 * Shows one trafo check as a selectable line with a radio button, a title and a description.
 * SetCheck fills the labels from the check's TR measurements, otherwise from its WR measurements,
 * otherwise from its date alone. A click on the radio button is raised again as this control's
 * Click, and Active pushes the selection into the radio button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.DataAdapter;

namespace Peldetix.Firmware.TR.MeasurementData
{
    // 017 bringt den Namensraum Peldetix.Control; hier ist System.Windows.Forms.Control gemeint
    using Control = System.Windows.Forms.Control;
    public partial class TransformerViewResultOne : System.Windows.Forms.UserControl
    {
        public Transformer Transformer;
        public TrafoCheckRow TrafoCheck;
        public int Index;
        /// <summary>
        /// True once SetCheck has found at least one TR measurement for the check.
        /// </summary>
        public bool TRHeader;
        bool _Active = false;
        public bool Active
        {
            get
            {
                return _Active;
            }
            set
            {
                // Setting the same value again does nothing; _Active tracks only what was set
                // through this property, not direct changes to the public rbActive.
                if (_Active == value)
                    return;
                rbActive.Checked = value;
                _Active = value;
            }
        }
        public TransformerViewResultOne()
        {
            // Once the designer controls exist, the radio button's Click is forwarded through
            // rbActive_Click, so handlers on this control also see clicks on the button.
            InitializeComponent();
            ((Control)rbActive).Click += new EventHandler(rbActive_Click);
        }
        string Operators(TrafoCheckRow chk)
        {
            // Returns an empty string only when both names are missing; with just one name the
            // separating space stays, so an empty first name gives a leading space.
            if (string.IsNullOrEmpty(chk.OperatorFirstName) &&
                string.IsNullOrEmpty(chk.OperatorSurName))
                return "";
            return string.Format("{0} {1}",
                           chk.OperatorFirstName,
                           chk.OperatorSurName);
        }
        public void SetCheck(TrafoCheckRow chk, Transformer Transformer)
        {
            this.Transformer = Transformer;
            this.TrafoCheck = chk;
            try
            {
                TRHeader = false;
                string DateTime = Config.GetInstance.UserDateTimeFormat.ToStringDateTime(chk.Date);
                TRHeaderRow[] TRHs = Transformer.GetMeasurementsTR(chk);
                if (TRHs.Length > 0)
                {
                    TRHeader = true;
                    // The value from GetResultTRUNomVG is padded to six characters before the
                    // date; a 3-character value gets three trailing spaces.
                    string vg = Transformer.GetResultTRUNomVG(Transformer.GetResultsTR(TRHs[0])).PadRight(6);
                    this.lblTitle.Text = string.Format("{0} {1}", vg, DateTime);
                    // If the first measurement came from another device (its serial differs from
                    // Config), that device's name and serial are shown. Otherwise the operator
                    // names appear, and with none the description is hidden and the line shrinks
                    // from the designer height of 41 to 31.
                    if (TRHs.Length > 0 && TRHs[0].DeviceSerial != Config.GetInstance.SerialNumber)
                        this.lblDes.Text = string.Format("({0} {1})", TRHs[0].DeviceName, TRHs[0].DeviceSerial);
                    else
                    {
                        this.lblDes.Text = Operators(chk);
                        if (lblDes.Text.Length == 0)
                        {
                            lblDes.Visible = false;
                            this.Height = 31;
                        }
                    }
                    return;
                }
                WRHeaderRow[] WRHs = Transformer.GetMeasurementsWR(chk);
                if (WRHs.Length > 0)
                {
                    this.lblTitle.Text = string.Format(" {0}", DateTime);
                    this.lblDes.Text = string.Format("({0} {1})", WRHs[0].DeviceName, WRHs[0].DeviceSerial);
                    return;
                }
                this.lblTitle.Text = " " + DateTime;
                this.lblDes.Text = "?";
            }
            catch
            {
                // Any exception while reading the check or its measurements replaces both labels
                // with "?"; TRHeader keeps whatever value it had reached.
                this.lblDes.Text = "?";
                this.lblTitle.Text = "?";
            }
        }

        void rbActive_Click(object sender, EventArgs e)
        {
            OnClick(e);
        }
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }
    }
}
