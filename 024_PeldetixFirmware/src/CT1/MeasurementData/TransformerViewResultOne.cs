/*
 * Shows one transformer check as a selectable row with a radio button, a title line and a
 * description line. SetCheck looks for the check's measurement headers in a fixed order: TR, then
 * WR, then CAPO, then CT. The first kind found fills the labels and sets the matching header flag.
 * Clicking the radio button is passed on as the control's own Click. The Active property keeps the
 * radio button's checked state in step with a stored flag.
 */
namespace Peldetix.Firmware.CT1.MeasurementData
{
    using Peldetix.Library.CE.Settings;
    using Peldetix.DataAdapter;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class TransformerViewResultOne : UserControl
    {
        /// <summary>
        /// Transformer and TrafoCheck are assigned by SetCheck before any lookup, so they hold the
        /// last values passed in even when the lookups throw.
        /// </summary>
        public Transformer Transformer;
        public TrafoProfilStructure.TrafoCheckRow TrafoCheck;
        public int Index;
        /// <summary>
        /// SetCheck resets TRHeader, CapoHeader and CTHeader to false on every call and then sets
        /// at most one of them. A check with only WR headers leaves all three false.
        /// </summary>
        public bool TRHeader;
        public bool CapoHeader;
        public bool CTHeader;
        private IContainer components;
        private Label lblTitle;
        private Label lblDes;
        public RadioButton rbActive;
        private bool _Active;

        public TransformerViewResultOne()
        {
            this.InitializeComponent();
            this.rbActive.Click += new EventHandler(this.rbActive_Click);
        }

        /// <summary>
        /// Returns "" only when both names are null or empty. Otherwise both are joined with a
        /// space, so a first name "A" with no surname gives "A ".
        /// </summary>
        private string Operators(TrafoProfilStructure.TrafoCheckRow chk)
        {
            if (string.IsNullOrEmpty(chk.OperatorFirstName) && string.IsNullOrEmpty(chk.OperatorSurName))
            {
                return "";
            }
            return string.Format("{0} {1}", chk.OperatorFirstName, chk.OperatorSurName);
        }

        public void SetCheck(TrafoProfilStructure.TrafoCheckRow chk, Transformer Transformer)
        {
            this.Transformer = Transformer;
            this.TrafoCheck = chk;
            try
            {
                this.TRHeader = false;
                this.CapoHeader = false;
                this.CTHeader = false;
                // The check date is formatted with the user's configured date/time format and used
                // in the title in every branch.
                string date = Config.GetInstance.UserDateTimeFormat.ToStringDateTime(chk.Date);
                TrafoProfilStructure.TRHeaderRow[] measurementsTR = Transformer.GetMeasurementsTR(chk);
                if (measurementsTR.Length > 0)
                {
                    this.TRHeader = true;
                    // The nominal voltage comes from the results of the first TR header and is
                    // padded to 6 characters, so "400" becomes "400   " and the date starts in the
                    // same column on every row.
                    string nomVoltage = Transformer.GetResultTRUNomVG(Transformer.GetResultsTR(measurementsTR[0])).PadRight(6);
                    this.lblTitle.Text = $"{nomVoltage} {date}";
                    // If the first TR header was recorded by a device whose serial differs from
                    // this device's, that device's name and serial are shown instead of the
                    // operator names.
                    if ((measurementsTR.Length > 0) && (measurementsTR[0].DeviceSerial != Config.GetInstance.SerialNumber))
                    {
                        this.lblDes.Text = $"({measurementsTR[0].DeviceName} {measurementsTR[0].DeviceSerial})";
                    }
                    else
                    {
                        this.lblDes.Text = this.Operators(chk);
                        if (this.lblDes.Text.Length == 0)
                        {
                            this.lblDes.Visible = false;
                            // With no operator names, the description line is hidden and the
                            // control shrinks from its designer height 0x29 (41 px) to 0x1f (31
                            // px), leaving only the title line.
                            base.Height = 0x1f;
                        }
                    }
                }
                else
                {
                    TrafoProfilStructure.WRHeaderRow[] measurementsWR = Transformer.GetMeasurementsWR(chk);
                    if (measurementsWR.Length > 0)
                    {
                        this.lblTitle.Text = $" {date}";
                        this.lblDes.Text = $"({measurementsWR[0].DeviceName} {measurementsWR[0].DeviceSerial})";
                    }
                    else
                    {
                        TrafoProfilStructure.CAPOHeaderRow[] capoHeaders = Transformer.GetCAPOHeaders(chk);
                        if (capoHeaders.Length > 0)
                        {
                            this.CapoHeader = true;
                            this.lblTitle.Text = $" {date}";
                            this.lblDes.Text = $"({capoHeaders[0].DeviceName} {capoHeaders[0].DeviceSerial})";
                        }
                        else
                        {
                            // CT headers are fetched for the whole transformer, not filtered by
                            // the check as the TR, WR and CAPO lookups are.
                            TrafoProfilStructure.CTHeaderRow[] ctHeaders = Transformer.GetCTHeaders();
                            if (ctHeaders.Length > 0)
                            {
                                this.CTHeader = true;
                                this.lblTitle.Text = $" {date}";
                                this.lblDes.Text = $"({ctHeaders[0].DeviceName} {ctHeaders[0].DeviceSerial})";
                            }
                            else
                            {
                                // When no header of any kind exists, only the date is shown and
                                // the description is "?".
                                this.lblTitle.Text = " " + date;
                                this.lblDes.Text = "?";
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any exception in the lookups or formatting sets both labels to "?". Header flags
                // already set before the throw keep their values.
                this.lblDes.Text = "?";
                this.lblTitle.Text = "?";
            }
        }

        /// <summary>
        /// Passing the radio button's click to OnClick lets a parent that subscribes to this
        /// control's Click also handle clicks that land on the button.
        /// </summary>
        private void rbActive_Click(object sender, EventArgs e)
        {
            this.OnClick(e);
        }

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
            this.lblTitle = new Label();
            this.lblDes = new Label();
            this.rbActive = new RadioButton();
            base.SuspendLayout();
            this.lblTitle.Location = new System.Drawing.Point(0x1d, 4);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(0xb1, 0x13);
            this.lblTitle.Text = "Results";
            this.lblDes.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.lblDes.Location = new System.Drawing.Point(0x2d, 0x15);
            this.lblDes.Name = "lblDes";
            this.lblDes.Size = new System.Drawing.Size(0xa1, 15);
            this.lblDes.Text = "Results";
            this.rbActive.Location = new System.Drawing.Point(3, 5);
            this.rbActive.Name = "rbActive";
            this.rbActive.Size = new System.Drawing.Size(20, 20);
            this.rbActive.TabIndex = 4;
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            base.Controls.Add(this.rbActive);
            base.Controls.Add(this.lblDes);
            base.Controls.Add(this.lblTitle);
            base.Name = "TransformerViewResultOne";
            base.Size = new System.Drawing.Size(0xee, 0x29);
            base.ResumeLayout(false);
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

        /// <summary>
        /// The setter changes the radio button only when the value differs from _Active. A direct
        /// click on rbActive changes the button but not _Active, so the getter returns the last
        /// assigned value.
        /// </summary>
        public bool Active
        {
            get
            {
                return this._Active;
            }
            set
            {
                if (this._Active != value)
                {
                    this.rbActive.Checked = value;
                    this._Active = value;
                }
            }
        }
    }
}
