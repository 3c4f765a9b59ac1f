using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace WR50.config
{
    [DesignerGenerated]
    internal partial class FrmSetupUU : Form
    {
        private IContainer components;

        private TextBox _txtPCUb;
        public virtual TextBox txtPCUb
        {
            [DebuggerNonUserCode]
            get => _txtPCUb;
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set => _txtPCUb = value;
        }

        private TextBox _txtVersUU;
        public virtual TextBox txtVersUU
        {
            [DebuggerNonUserCode]
            get => _txtVersUU;
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set => _txtVersUU = value;
        }

        private Button _Command3;
        public virtual Button Command3
        {
            [DebuggerNonUserCode]
            get => _Command3;
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set
            {
                EventHandler handler = Command3_Click;
                if (_Command3 != null)
                {
                    _Command3.Click -= handler;
                }

                _Command3 = value;
                if (_Command3 != null)
                {
                    _Command3.Click += handler;
                }
            }
        }

        private Button _Command2;
        public virtual Button Command2
        {
            [DebuggerNonUserCode]
            get => _Command2;
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set
            {
                EventHandler handler = Command2_Click;
                if (_Command2 != null)
                {
                    _Command2.Click -= handler;
                }

                _Command2 = value;
                if (_Command2 != null)
                {
                    _Command2.Click += handler;
                }
            }
        }

        private TextBox _txtGainC;
        public virtual TextBox txtGainC
        {
            [DebuggerNonUserCode]
            get => _txtGainC;
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set
            {
                CancelEventHandler handler = txtGainA_Validating;
                if (_txtGainC != null)
                {
                    _txtGainC.Validating -= handler;
                }

                _txtGainC = value;
                if (_txtGainC != null)
                {
                    _txtGainC.Validating += handler;
                }
            }
        }

        private TextBox _txtGainB;
        public virtual TextBox txtGainB
        {
            [DebuggerNonUserCode]
            get => _txtGainB;
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set
            {
                CancelEventHandler handler = txtGainA_Validating;
                if (_txtGainB != null)
                {
                    _txtGainB.Validating -= handler;
                }

                _txtGainB = value;
                if (_txtGainB != null)
                {
                    _txtGainB.Validating += handler;
                }
            }
        }

        private TextBox _txtRemark;
        public virtual TextBox txtRemark
        {
            [DebuggerNonUserCode]
            get => _txtRemark;
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set => _txtRemark = value;
        }

        private TextBox _txtGainA;
        public virtual TextBox txtGainA
        {
            [DebuggerNonUserCode]
            get => _txtGainA;
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set
            {
                CancelEventHandler handler = txtGainA_Validating;
                if (_txtGainA != null)
                {
                    _txtGainA.Validating -= handler;
                }

                _txtGainA = value;
                if (_txtGainA != null)
                {
                    _txtGainA.Validating += handler;
                }
            }
        }

        private TextBox _txtVersion;
        public virtual TextBox txtVersion
        {
            [DebuggerNonUserCode]
            get => _txtVersion;
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set => _txtVersion = value;
        }

        private Button _Command1;
        public virtual Button Command1
        {
            [DebuggerNonUserCode]
            get => _Command1;
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set
            {
                EventHandler handler = Command1_Click;
                if (_Command1 != null)
                {
                    _Command1.Click -= handler;
                }

                _Command1 = value;
                if (_Command1 != null)
                {
                    _Command1.Click += handler;
                }
            }
        }

        private Label __Label1_7;
        public virtual Label _Label1_7
        {
            [DebuggerNonUserCode]
            get => __Label1_7;
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set => __Label1_7 = value;
        }

        private Label __Label1_6;
        public virtual Label _Label1_6
        {
            [DebuggerNonUserCode]
            get => __Label1_6;
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set => __Label1_6 = value;
        }

        private Label __Label1_5;
        public virtual Label _Label1_5
        {
            [DebuggerNonUserCode]
            get => __Label1_5;
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set => __Label1_5 = value;
        }

        private Label __Label1_4;
        public virtual Label _Label1_4
        {
            [DebuggerNonUserCode]
            get => __Label1_4;
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set => __Label1_4 = value;
        }

        private Label __Label1_3;
        public virtual Label _Label1_3
        {
            [DebuggerNonUserCode]
            get => __Label1_3;
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set => __Label1_3 = value;
        }

        private Label __Label1_2;
        public virtual Label _Label1_2
        {
            [DebuggerNonUserCode]
            get => __Label1_2;
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set => __Label1_2 = value;
        }

        private Label __Label1_1;
        public virtual Label _Label1_1
        {
            [DebuggerNonUserCode]
            get => __Label1_1;
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set => __Label1_1 = value;
        }

        private Label __Label1_0;
        public virtual Label _Label1_0
        {
            [DebuggerNonUserCode]
            get => __Label1_0;
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set => __Label1_0 = value;
        }

        [DebuggerNonUserCode]
        protected override void Dispose(bool Disposing)
        {
            if (Disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(Disposing);
        }

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.txtGainA = new TextBox();
            this.txtPCUb = new TextBox();
            this.txtVersUU = new TextBox();
            this.Command3 = new Button();
            this.Command2 = new Button();
            this.txtGainC = new TextBox();
            this.txtGainB = new TextBox();
            this.txtRemark = new TextBox();
            this.txtVersion = new TextBox();
            this.Command1 = new Button();
            this._Label1_7 = new Label();
            this._Label1_6 = new Label();
            this._Label1_5 = new Label();
            this._Label1_4 = new Label();
            this._Label1_3 = new Label();
            this._Label1_2 = new Label();
            this._Label1_1 = new Label();
            this._Label1_0 = new Label();
            this.SuspendLayout();
            this.txtGainA.AcceptsReturn = true;
            this.txtGainA.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            var d = this.txtGainA;
            var a = new Point(135, 141);
            d.Location = a;
            this.txtGainA.MaxLength = 0;
            this.txtGainA.Name = "txtGainA";
            var e = this.txtGainA;
            var c = new Size(118, 19);
            e.Size = c;
            this.txtGainA.TabIndex = 7;
            this.txtGainA.Text = "txtGainA";
            this.txtPCUb.AcceptsReturn = true;
            this.txtPCUb.Enabled = false;
            this.txtPCUb.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            var f = this.txtPCUb;
            a = new Point(135, 77);
            f.Location = a;
            this.txtPCUb.MaxLength = 0;
            this.txtPCUb.Name = "txtPCUb";
            var i = this.txtPCUb;
            c = new Size(118, 19);
            i.Size = c;
            this.txtPCUb.TabIndex = 15;
            this.txtPCUb.Text = "txtPCUb";
            this.txtVersUU.AcceptsReturn = true;
            this.txtVersUU.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            var j = this.txtVersUU;
            a = new Point(135, 53);
            j.Location = a;
            this.txtVersUU.MaxLength = 0;
            this.txtVersUU.Name = "txtVersUU";
            var k = this.txtVersUU;
            c = new Size(118, 19);
            k.Size = c;
            this.txtVersUU.TabIndex = 14;
            this.txtVersUU.Text = "txtVersUU";
            var l = this.Command3;
            a = new Point(259, 5);
            l.Location = a;
            this.Command3.Name = "Command3";
            var m = this.Command3;
            c = new Size(51, 25);
            m.Size = c;
            this.Command3.TabIndex = 12;
            this.Command3.Text = "Ask";
            var n = this.Command2;
            a = new Point(259, 40);
            n.Location = a;
            this.Command2.Name = "Command2";
            var o = this.Command2;
            c = new Size(51, 25);
            o.Size = c;
            this.Command2.TabIndex = 11;
            this.Command2.Text = "Set";
            this.txtGainC.AcceptsReturn = true;
            this.txtGainC.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            var p = this.txtGainC;
            a = new Point(135, 189);
            p.Location = a;
            this.txtGainC.MaxLength = 0;
            this.txtGainC.Name = "txtGainC";
            var q = this.txtGainC;
            c = new Size(118, 19);
            q.Size = c;
            this.txtGainC.TabIndex = 10;
            this.txtGainC.Text = "txtGainC";
            this.txtGainB.AcceptsReturn = true;
            this.txtGainB.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            var r = this.txtGainB;
            a = new Point(135, 165);
            r.Location = a;
            this.txtGainB.MaxLength = 0;
            this.txtGainB.Name = "txtGainB";
            var s = this.txtGainB;
            c = new Size(118, 19);
            s.Size = c;
            this.txtGainB.TabIndex = 9;
            this.txtGainB.Text = "txtGainB";
            this.txtRemark.AcceptsReturn = true;
            this.txtRemark.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            var t = this.txtRemark;
            a = new Point(135, 29);
            t.Location = a;
            this.txtRemark.MaxLength = 0;
            this.txtRemark.Name = "txtRemark";
            var u = this.txtRemark;
            c = new Size(118, 19);
            u.Size = c;
            this.txtRemark.TabIndex = 8;
            this.txtRemark.Text = "txtRemark";
            this.txtVersion.AcceptsReturn = true;
            this.txtVersion.Enabled = false;
            this.txtVersion.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            var v = this.txtVersion;
            a = new Point(135, 5);
            v.Location = a;
            this.txtVersion.MaxLength = 0;
            this.txtVersion.Name = "txtVersion";
            var w = this.txtVersion;
            c = new Size(118, 19);
            w.Size = c;
            this.txtVersion.TabIndex = 6;
            this.txtVersion.Text = "txtVersion";
            var x = this.Command1;
            a = new Point(259, 73);
            x.Location = a;
            this.Command1.Name = "Command1";
            var y = this.Command1;
            c = new Size(51, 25);
            y.Size = c;
            this.Command1.TabIndex = 0;
            this.Command1.Text = "Exit";
            this._Label1_7.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            var z = this._Label1_7;
            a = new Point(3, 121);
            z.Location = a;
            this._Label1_7.Name = "_Label1_7";
            var aa = this._Label1_7;
            c = new Size(225, 17);
            aa.Size = c;
            this._Label1_7.Text = "Gain Adjustment (Voltage Mesurement)";
            this._Label1_6.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            var ab = this._Label1_6;
            a = new Point(3, 81);
            ab.Location = a;
            this._Label1_6.Name = "_Label1_6";
            var ac = this._Label1_6;
            c = new Size(145, 17);
            ac.Size = c;
            this._Label1_6.Text = "WR50-UU Nr.";
            this._Label1_5.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            var ad = this._Label1_5;
            a = new Point(3, 57);
            ad.Location = a;
            this._Label1_5.Name = "_Label1_5";
            var ae = this._Label1_5;
            c = new Size(145, 17);
            ae.Size = c;
            this._Label1_5.Text = "Version WR50-UU";
            this._Label1_4.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            var af = this._Label1_4;
            a = new Point(3, 33);
            af.Location = a;
            this._Label1_4.Name = "_Label1_4";
            var ag = this._Label1_4;
            c = new Size(145, 17);
            ag.Size = c;
            this._Label1_4.Text = "Remark";
            this._Label1_3.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            var ah = this._Label1_3;
            a = new Point(3, 193);
            ah.Location = a;
            this._Label1_3.Name = "_Label1_3";
            var ai = this._Label1_3;
            c = new Size(145, 17);
            ai.Size = c;
            this._Label1_3.Text = "Gain C ( <150mV )";
            this._Label1_2.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            var aj = this._Label1_2;
            a = new Point(3, 169);
            aj.Location = a;
            this._Label1_2.Name = "_Label1_2";
            var ak = this._Label1_2;
            c = new Size(145, 17);
            ak.Size = c;
            this._Label1_2.Text = "Gain B ( 150mV...2.5V )";
            this._Label1_1.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            var al = this._Label1_1;
            a = new Point(3, 145);
            al.Location = a;
            this._Label1_1.Name = "_Label1_1";
            var am = this._Label1_1;
            c = new Size(145, 17);
            am.Size = c;
            this._Label1_1.Text = "Gain A ( >2.5V )";
            this._Label1_0.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            var an = this._Label1_0;
            a = new Point(3, 9);
            an.Location = a;
            this._Label1_0.Name = "_Label1_0";
            var ao = this._Label1_0;
            c = new Size(145, 17);
            ao.Size = c;
            this._Label1_0.Text = "Version Firmware";
            this.AutoScaleMode = AutoScaleMode.Inherit;
            var ap = this;
            c = new Size(318, 215);
            ap.ClientSize = c;
            this.Controls.Add(this.txtPCUb);
            this.Controls.Add(this.txtVersUU);
            this.Controls.Add(this.Command3);
            this.Controls.Add(this.Command2);
            this.Controls.Add(this.txtGainC);
            this.Controls.Add(this.txtGainB);
            this.Controls.Add(this.txtRemark);
            this.Controls.Add(this.txtGainA);
            this.Controls.Add(this.txtVersion);
            this.Controls.Add(this.Command1);
            this.Controls.Add(this._Label1_7);
            this.Controls.Add(this._Label1_6);
            this.Controls.Add(this._Label1_5);
            this.Controls.Add(this._Label1_4);
            this.Controls.Add(this._Label1_3);
            this.Controls.Add(this._Label1_2);
            this.Controls.Add(this._Label1_1);
            this.Controls.Add(this._Label1_0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSetupUU";
            this.Text = "Setup UU";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
