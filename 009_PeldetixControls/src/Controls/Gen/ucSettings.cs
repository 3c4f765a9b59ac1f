/*
 * Lays out one settings row: a caption label, an editable TextBox2 and a unit label.
 * CtrlAutoSize.AutoSize resizes the three together whenever the control's Resize event fires.
 * Caption, Value and Unit pass straight through to those child controls, so the row keeps no text
 * of its own. The text box can be swapped at runtime: the old one leaves Controls, the new one
 * joins, and the next resize lays it out.
 */
using System;
using Peldetix.Library.CE.Controls ;
using Peldetix.Library.CE.Settings;
using System.Windows.Forms;

namespace Peldetix.Controls.Controls.Gen {
    // Peldetix.Control verdeckt sonst System.Windows.Forms.Control
    using Control = System.Windows.Forms.Control;
    public class ucSettings : UserControl {
        /// <summary>
        /// Passed unchanged to CtrlAutoSize.AutoSize on every resize, along with the controls in
        /// the order name, text box, unit.
        /// </summary>
        public int[] _relsizes = { 20, 50, 20 };
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblEinheit;
        private System.Windows.Forms.Label lblName;
        public Peldetix.Library.CE.Controls.TextBox2 txbParameter;

        public int[] RelSizes {
            get {
                return _relsizes;
            }
            set {
                _relsizes = value;
                // OnResize raises the Resize event, so a new array takes effect at once rather
                // than at the next real size change.
                base.OnResize(new EventArgs());
            }
        }

        public ucSettings() {
            InitializeComponent();
            // The array is rebuilt on every resize. A text box assigned later through Control or
            // TextBox is therefore laid out as well.
            this.Resize += (s, e) => {
                CtrlAutoSize.AutoSize(this,RelSizes ,
                    new Control[]{lblName, txbParameter ,lblEinheit } ) ;
            };

        }

        public string Unit {
            get {
                return this.lblEinheit.Text;
            }
            set {
                this.lblEinheit.Text = value;
            }


        }

        public string Caption {
            set {
                // The label and the text box's Title both receive the same caption.
                txbParameter.Title = this.lblName.Text = value;
            }
            get {
                return this.lblName.Text;
            }
        }

        public string Value {
            set {
                txbParameter.Text = value;
            }

            get {
                return txbParameter.Text;
            }
        }


        public Control Control {
            get {
                return this.txbParameter;
            }
            set {
                // The explicit cast throws InvalidCastException for any control that is not a
                // TextBox2.
                this.TextBox = (TextBox2)value;
            }
        }

        public TextBox2 TextBox {
            get {
                return txbParameter;
            }
            set {
                // Removing before reassigning keeps exactly one text box in Controls; the field
                // then points at the new one.
                this.Controls.Remove(txbParameter);
                txbParameter = value;
                this.Controls.Add(txbParameter);
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.lblEinheit = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.txbParameter = new Peldetix.Library.CE.Controls.TextBox2();
            this.SuspendLayout();
            // 
            // lblEinheit
            // 
            this.lblEinheit.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.lblEinheit.Location = new System.Drawing.Point(115, 1);
            this.lblEinheit.Name = "lblEinheit";
            this.lblEinheit.Size = new System.Drawing.Size(26, 18);
            this.lblEinheit.Text = "Unit";
            // 
            // lblName
            // 
            this.lblName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.lblName.Location = new System.Drawing.Point(1, 1);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(32, 18);
            this.lblName.Text = "Cap";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txbParameter
            // 
            this.txbParameter.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
            this.txbParameter.Location = new System.Drawing.Point(39, 0);
            this.txbParameter.Name = "txbParameter";
            this.txbParameter.Size = new System.Drawing.Size(74, 20);
            this.txbParameter.TabIndex = 68;
            // 
            // ucSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.txbParameter);
            this.Controls.Add(this.lblEinheit);
            this.Controls.Add(this.lblName);
            this.Name = "ucSettings";
            this.Size = new System.Drawing.Size(153, 20);
            this.ResumeLayout(false);
        }
    }
}
