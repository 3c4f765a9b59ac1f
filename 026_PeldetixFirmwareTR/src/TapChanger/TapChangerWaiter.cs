/*
 * Shows a single, top-most, non-modal prompt that waits for the user to confirm a tap change.
 * GetInstance creates one shared form on first use, so Running, Counter and the chosen direction
 * carry over between Show calls. Show clears UserGo and UserStop and displays the tap. The caller
 * then reads those flags, which are set by the Go and Stop buttons, the Auto toggle and the
 * one-second countdown. The countdown length comes from the combo box and is written back to the
 * shared Config.
 */
namespace Peldetix.Firmware.TR.TapChanger
{
    using Peldetix.DataAdapter;
    using Peldetix.Firmware.TR.Res;
    using Peldetix.Library.CE.Forms;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    internal class TapChangerWaiter : PopUpForm
    {
        /// <summary>
        /// Counter holds the seconds left in the countdown; CounterMax is the length parsed from
        /// the combo box.
        /// </summary>
        private int Counter;
        private int CounterMax;
        private static TapChangerWaiter _this;
        private IContainer components;
        /// <summary>
        /// Running is true while the automatic countdown is switched on by the Auto button.
        /// </summary>
        private bool Running;
        private bool ChangeTap;
        private bool _UserStop;
        private bool _Direction;
        private bool _UserGo;
        private System.Windows.Forms.Timer Tmr1s;
        private Label lblMsg;
        private Button btnGo;
        private Button btnStop;
        private Button btnAuto;
        private ComboBox comboBox1;
        private Label label1;
        private RadioButton rbtUp;
        private RadioButton rbtDn;
        public bool DirectionUp
        {
            get
            {
                return this._Direction;
            }
            set
            {
                this._Direction = value;
            }
        }
        public bool EnableRadioButton
        {
            get
            {
                return this.rbtUp.Enabled;
            }
            set
            {
                this.rbtUp.Enabled = value;
                this.rbtDn.Enabled = value;
            }
        }
        /// <summary>
        /// Set by Stop and cleared only by Show. The form does not close itself, so the caller must
        /// check this flag.
        /// </summary>
        internal bool UserStop
        {
            get
            {
                return this._UserStop;
            }
        }
        internal bool UserGo
        {
            get
            {
                return this._UserGo;
            }
        }

        private TapChangerWaiter()
        {
            this.Tmr1s = new System.Windows.Forms.Timer();
            this.InitializeComponent();
            this.CenterForm();
            this.Text = MainRes.TapChangerWaiter_Title;
            this.btnGo.Text = MainRes.MB_btnGo;
            this.btnStop.Text = MainRes.MB_btnAbort;
            this.Tmr1s.Interval = 0x3e8;
            this.Tmr1s.Tick += new EventHandler(this.Tmr1s_Tick);
            this.comboBox1.Items.Clear();
            this.comboBox1.Items.Add("2 s");
            this.comboBox1.Items.Add("5 s");
            this.comboBox1.Items.Add("8 s");
            this.comboBox1.Items.Add("10 s");
            this.comboBox1.Items.Add("20 s");
            // The default index is chosen before the TextChanged handler is attached, so it is not
            // written to Config. The Text set below runs with the handler in place.
            this.comboBox1.SelectedIndex = 1;
            this.comboBox1.TextChanged += new EventHandler(this.comboBox1_TextChanged);
            this.btnAuto.Click += new EventHandler(this.btnAuto_Click);
            this.comboBox1.Text = string.Format("{0} s", Config.GetInstance.TapChangerWaitTime.Value);
        }

        private void btnAuto_Click(object sender, EventArgs e)
        {
            if (this.Running)
            {
                this.Running = false;
                this.Tmr1s.Enabled = false;
                // Turning the countdown off resets Counter to the full length through the combo
                // handler.
                this.comboBox1_TextChanged(null, null);
            }
            else
            {
                this.Running = true;
                this.Tmr1s.Enabled = true;
                this.Counter = this.CounterMax;
            }
            this.SetText(this.Counter);
            // Outside change-tap mode the Auto button also counts as Go, whether it starts or
            // stops the timer.
            if (!this.ChangeTap)
            {
                this._UserGo = true;
            }
        }

        private void btnGo_Click(object sender, EventArgs e)
        {
            this.Tmr1s.Enabled = false;
            this._UserGo = true;
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            this.Tmr1s.Enabled = false;
            this._UserStop = true;
        }

        private void comboBox1_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Strips the unit before parsing: for example "10 s" becomes "10 " and then "10".
                // A valid value is stored in Config.
                this.CounterMax = Convert.ToInt32(this.comboBox1.Text.Trim(new char[] { 's', 'S' }).Trim());
                Config.GetInstance.TapChangerWaitTime.Value = this.CounterMax;
            }
            catch
            {
                // Any text that does not parse, such as an empty box, falls back to 5 seconds and
                // leaves Config unchanged.
                this.CounterMax = 5;
            }
            this.Counter = this.CounterMax;
        }

        private void rbtDn_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbtDn.Checked)
            {
                this.DirectionUp = false;
            }
        }

        private void rbtUp_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbtUp.Checked)
            {
                this.DirectionUp = true;
            }
        }

        private void SetText(int tm)
        {
            if (this.Running)
            {
                this.btnAuto.Text = "Stop Timer";
                // Shown seconds are clamped to 0..CounterMax, so the extra count added in Show
                // does not appear.
                this.btnGo.Text = string.Format("Go ({0} s)", Math.Max(0, Math.Min(tm, this.CounterMax)));
            }
            else
            {
                this.btnAuto.Text = "Start Timer";
                this.btnGo.Text = "Go";
            }
        }

        private void Tmr1s_Tick(object sender, EventArgs e)
        {
            if (this.Counter > 0)
            {
                this.Counter--;
            }
            // Reaching zero acts as a click on Go, which also stops the timer.
            if (this.Counter == 0)
            {
                this.btnGo_Click(null, null);
            }
            this.SetText(this.Counter);
        }

        internal static TapChangerWaiter GetInstance()
        {
            if (_this == null)
            {
                _this = new TapChangerWaiter();
            }
            return _this;
        }

        private void InitializeComponent()
        {
            this.lblMsg = new Label();
            this.btnGo = new Button();
            this.btnStop = new Button();
            this.btnAuto = new Button();
            this.comboBox1 = new ComboBox();
            this.label1 = new Label();
            this.rbtUp = new RadioButton();
            this.rbtDn = new RadioButton();
            base.SuspendLayout();
            this.lblMsg.Font = new Font("Tahoma", 10f, FontStyle.Bold);
            this.lblMsg.Location = new Point(3, 9);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new Size(0x103, 0x26);
            this.lblMsg.Text = "Waiting for external Trigger for Tap +99";
            this.lblMsg.TextAlign = ContentAlignment.TopCenter;
            this.btnGo.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnGo.Font = new Font("Tahoma", 9f, FontStyle.Regular);
            this.btnGo.Location = new Point(0xb7, 0x5e);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new Size(0x4b, 0x19);
            this.btnGo.TabIndex = 0x47;
            this.btnGo.Text = "Go";
            this.btnGo.Click += new EventHandler(this.btnGo_Click);
            this.btnStop.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnStop.Font = new Font("Tahoma", 9f, FontStyle.Regular);
            this.btnStop.Location = new Point(8, 0x5e);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new Size(0x4b, 0x19);
            this.btnStop.TabIndex = 0x48;
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new EventHandler(this.btnStop_Click);
            this.btnAuto.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnAuto.Font = new Font("Tahoma", 9f, FontStyle.Regular);
            this.btnAuto.Location = new Point(0x5f, 0x5e);
            this.btnAuto.Name = "btnAuto";
            this.btnAuto.Size = new Size(0x4b, 0x19);
            this.btnAuto.TabIndex = 0x4a;
            this.btnAuto.Text = "Auto";
            this.comboBox1.Location = new Point(0x5d, 50);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new Size(0x4f, 0x17);
            this.comboBox1.TabIndex = 0x4b;
            this.label1.Location = new Point(13, 0x36);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x2a, 0x12);
            this.label1.Text = "Time";
            this.label1.ParentChanged += new EventHandler(this.label1_ParentChanged);
            this.rbtUp.Location = new Point(0xbb, 40);
            this.rbtUp.Name = "rbtUp";
            this.rbtUp.Size = new Size(0x4b, 0x16);
            this.rbtUp.TabIndex = 0x4d;
            this.rbtUp.Text = "Up";
            this.rbtUp.CheckedChanged += new EventHandler(this.rbtUp_CheckedChanged);
            this.rbtDn.Location = new Point(0xbb, 0x40);
            this.rbtDn.Name = "rbtDn";
            this.rbtDn.Size = new Size(0x40, 0x16);
            this.rbtDn.TabIndex = 0x4e;
            this.rbtDn.Text = "Down";
            this.rbtDn.CheckedChanged += new EventHandler(this.rbtDn_CheckedChanged);
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            base.ClientSize = new Size(0x109, 0x7c);
            base.ControlBox = false;
            base.Controls.Add(this.rbtDn);
            base.Controls.Add(this.rbtUp);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.comboBox1);
            base.Controls.Add(this.btnAuto);
            base.Controls.Add(this.btnStop);
            base.Controls.Add(this.btnGo);
            base.Controls.Add(this.lblMsg);
            base.Name = "TapChangerWaiter";
            this.Text = "Tap Changer";
            base.TopMost = true;
            base.ResumeLayout(false);
        }

        private void label1_ParentChanged(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        internal void Show(bool changeTap, bool Endtap, TrafoProfilStructure.SetupTapsRow NewTap)
        {
            this._UserGo = false;
            this._UserStop = false;
            this.ChangeTap = changeTap;
            // The resource text uses a literal backslash-n, which is turned here into a Windows
            // line break.
            this.lblMsg.Text = string.Format(MainRes.TapChangerWaiter_WaitingTrigger, NewTap.Bezeichnung).Replace(@"\n", "\r\n");
            this.BackColor = Config.GetInstance.ColorBackground.Value;
            this.comboBox1_TextChanged(null, null);
            // Counter is set one above the length. With 5 s, Counter becomes 6, the first tick
            // still shows 5, and Go follows after six ticks.
            this.Counter++;
            if (this.ChangeTap)
            {
                this.EnableRadioButton = false;
                // The timer resumes only if the countdown was left running from an earlier Show of
                // the shared form.
                if (this.Running)
                {
                    this.Tmr1s.Enabled = true;
                }
            }
            else
            {
                // When Endtap is true the direction buttons stay disabled.
                this.EnableRadioButton = !Endtap;
                this.Running = false;
                this.Tmr1s.Enabled = false;
            }
            // Any CheckedChanged this raises writes the same direction back to DirectionUp.
            if (this.DirectionUp)
            {
                this.rbtUp.Checked = true;
            }
            else
            {
                this.rbtDn.Checked = true;
            }
            this.SetText(this.Counter);
            // Non-modal: returns at once, leaving the caller to watch UserGo and UserStop.
            base.Show();
        }

        public class EventArgsBool : EventArgs
        {
            public bool Value;

            public EventArgsBool(bool val)
            {
                this.Value = val;
            }
        }
    }
}
