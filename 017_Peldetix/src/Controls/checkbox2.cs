/*
 * A user control that pairs a small CheckBox with a Label and exposes the box's checked and
 * enabled state and the label's text as its own properties. Clicking the control's own surface
 * toggles the box when it is enabled. Every change of check state, whether from a click or from
 * code through Checked, raises this control's Click event unless DisableClick is set. Click
 * therefore reports state changes rather than mouse clicks.
 */
namespace Peldetix.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class CheckBox2 : UserControl
    {
        private EventHandler clickHandler;
        private bool _DisableClick;
        private IContainer components = null;
        private Label lbl;
        private CheckBox _ckb;

        public CheckBox2()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs for programmatic changes too, so DisableClick lets callers set Checked without
        /// notifying subscribers; the sender passed on is this control, not the inner box.
        /// </summary>
        private void ckb_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.DisableClick && (this.clickHandler != null))
            {
                this.clickHandler(this, e);
            }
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
            this._ckb = new CheckBox();
            this.lbl = new Label();
            base.SuspendLayout();
            this._ckb.Location = new Point(-1, -1);
            this._ckb.Name = "ckb";
            this._ckb.Size = new Size(20, 20);
            this._ckb.TabIndex = 0;
            this._ckb.CheckStateChanged += new EventHandler(this.ckb_CheckStateChanged);
            this.lbl.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.lbl.Location = new Point(0x15, 1);
            this.lbl.Name = "lbl";
            this.lbl.Size = new Size(0x55, 0x11);
            this.lbl.Text = "label";
            base.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = Color.Transparent;
            base.Controls.Add(this._ckb);
            base.Controls.Add(this.lbl);
            base.Name = "CheckBox2";
            base.Size = new Size(90, 0x12);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Only clicks landing outside the child box and label reach here; base.OnClick is not
        /// called, so handlers attached to the base Click never run.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (this._ckb.Enabled)
            {
                this._ckb.Checked = !this._ckb.Checked;
            }
        }

        public CheckBox ChkBox
        {
            get
            {
                return this._ckb;
            }
        }

        public bool Checked
        {
            get
            {
                return this._ckb.Checked;
            }
            set
            {
                this._ckb.Checked = value;
            }
        }

        public bool DisableClick
        {
            get
            {
                return this._DisableClick;
            }
            set
            {
                this._DisableClick = value;
            }
        }

        /// <summary>
        /// Hides Control.Enabled and affects only the inner box; the label and the control itself
        /// stay enabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return this._ckb.Enabled;
            }
            set
            {
                this._ckb.Enabled = value;
            }
        }

        public override string Text
        {
            get
            {
                return this.lbl.Text;
            }
            set
            {
                this.lbl.Text = value;
            }
        }

        /// <summary>
        /// Hides Control.Click; handlers collect in clickHandler and are invoked from
        /// ckb_CheckStateChanged.
        /// </summary>
        public event EventHandler Click
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.clickHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.clickHandler -= value;
            }
        }
    }
}
