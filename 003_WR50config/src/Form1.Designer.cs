namespace WR50.config
{
    using global::System.Runtime.CompilerServices;
    using global::Microsoft.VisualBasic;
    using global::Microsoft.VisualBasic.CompilerServices;
    using global::System;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Drawing;
    using global::System.Windows.Forms;
    internal partial class Form1 : Form
    {
        private global::System.ComponentModel.IContainer components;

        [DebuggerNonUserCode()]
        protected override void Dispose(bool Disposing)
        {
            if (Disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(Disposing);
        }

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.CommandSaveSetup = new global::System.Windows.Forms.Button();
            this.Command_Connect = new global::System.Windows.Forms.Button();
            this.Command10 = new global::System.Windows.Forms.Button();
            this.Combo4 = new global::System.Windows.Forms.ComboBox();
            this.Command8 = new global::System.Windows.Forms.Button();
            this.Timer3 = new global::System.Windows.Forms.Timer();
            this.List1 = new global::System.Windows.Forms.ListBox();
            this.Command4 = new global::System.Windows.Forms.Button();
            this.Combo1 = new global::System.Windows.Forms.ComboBox();
            this.Command1 = new global::System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            //CommandSaveSetup
            //
            this.CommandSaveSetup.Location = new global::System.Drawing.Point(143, 31);
            this.CommandSaveSetup.Name = "CommandSaveSetup";
            this.CommandSaveSetup.Size = new global::System.Drawing.Size(81, 25);
            this.CommandSaveSetup.TabIndex = 56;
            this.CommandSaveSetup.Text = "Save Setup";
            //
            //Command_Connect
            //
            this.Command_Connect.Location = new global::System.Drawing.Point(184, 208);
            this.Command_Connect.Name = "Command_Connect";
            this.Command_Connect.Size = new global::System.Drawing.Size(81, 25);
            this.Command_Connect.TabIndex = 55;
            this.Command_Connect.Text = "Connect";
            this.Command_Connect.Visible = false;
            //
            //Command10
            //
            this.Command10.Location = new global::System.Drawing.Point(230, 31);
            this.Command10.Name = "Command10";
            this.Command10.Size = new global::System.Drawing.Size(76, 25);
            this.Command10.TabIndex = 39;
            this.Command10.Text = "Setup";
            //
            //Combo4
            //
            this.Combo4.Location = new global::System.Drawing.Point(230, 4);
            this.Combo4.Name = "Combo4";
            this.Combo4.Size = new global::System.Drawing.Size(76, 23);
            this.Combo4.TabIndex = 37;
            //
            //Command8
            //
            this.Command8.Enabled = false;
            this.Command8.Location = new global::System.Drawing.Point(46, 208);
            this.Command8.Name = "Command8";
            this.Command8.Size = new global::System.Drawing.Size(65, 25);
            this.Command8.TabIndex = 36;
            this.Command8.Text = "Version";
            this.Command8.Visible = false;
            //
            //Timer3
            //
            this.Timer3.Interval = 1;
            //
            //List1
            //
            this.List1.Location = new global::System.Drawing.Point(2, 72);
            this.List1.Name = "List1";
            this.List1.Size = new global::System.Drawing.Size(298, 130);
            this.List1.TabIndex = 8;
            //
            //Command4
            //
            this.Command4.Location = new global::System.Drawing.Point(2, 31);
            this.Command4.Name = "Command4";
            this.Command4.Size = new global::System.Drawing.Size(65, 25);
            this.Command4.TabIndex = 7;
            this.Command4.Text = "Scan Adr";
            //
            //Combo1
            //
            this.Combo1.Location = new global::System.Drawing.Point(2, 3);
            this.Combo1.Name = "Combo1";
            this.Combo1.Size = new global::System.Drawing.Size(65, 23);
            this.Combo1.TabIndex = 1;
            //
            //Command1
            //
            this.Command1.Location = new global::System.Drawing.Point(73, 4);
            this.Command1.Name = "Command1";
            this.Command1.Size = new global::System.Drawing.Size(64, 25);
            this.Command1.TabIndex = 0;
            this.Command1.Text = "Open";
            //
            //Form1
            //
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new global::System.Drawing.Size(318, 215);
            this.Controls.Add(this.CommandSaveSetup);
            this.Controls.Add(this.Command_Connect);
            this.Controls.Add(this.Command10);
            this.Controls.Add(this.Combo4);
            this.Controls.Add(this.Command8);
            this.Controls.Add(this.List1);
            this.Controls.Add(this.Command4);
            this.Controls.Add(this.Combo1);
            this.Controls.Add(this.Command1);
            this.Icon = (global::System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "WR50-Config";
            this.ResumeLayout(false);

        }
        public virtual global::System.Windows.Forms.Button CommandSaveSetup
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (this._CommandSaveSetup != null)
                {
                    this._CommandSaveSetup.Click -= CommandSaveSetup_Click;
                }
                this._CommandSaveSetup = value;
                if (this._CommandSaveSetup != null)
                {
                    this._CommandSaveSetup.Click += CommandSaveSetup_Click;
                }
            }

            [DebuggerNonUserCode()]
            get
            {
                return this._CommandSaveSetup;
            }
        }
        private global::System.Windows.Forms.Button _CommandSaveSetup;

        public virtual global::System.Windows.Forms.Button Command_Connect
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (this._Command_Connect != null)
                {
                    this._Command_Connect.Click -= Command_Connect_Click;
                }
                this._Command_Connect = value;
                if (this._Command_Connect != null)
                {
                    this._Command_Connect.Click += Command_Connect_Click;
                }
            }

            [DebuggerNonUserCode()]
            get
            {
                return this._Command_Connect;
            }
        }
        private global::System.Windows.Forms.Button _Command_Connect;

        public virtual global::System.Windows.Forms.Button Command10
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (this._Command10 != null)
                {
                    this._Command10.Click -= Command10_Click;
                }
                this._Command10 = value;
                if (this._Command10 != null)
                {
                    this._Command10.Click += Command10_Click;
                }
            }

            [DebuggerNonUserCode()]
            get
            {
                return this._Command10;
            }
        }
        private global::System.Windows.Forms.Button _Command10;

        public virtual global::System.Windows.Forms.ComboBox Combo4
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Combo4 = value;
            }

            [DebuggerNonUserCode()]
            get
            {
                return this._Combo4;
            }
        }
        private global::System.Windows.Forms.ComboBox _Combo4;

        public virtual global::System.Windows.Forms.Button Command8
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (this._Command8 != null)
                {
                    this._Command8.Click -= Command8_Click;
                }
                this._Command8 = value;
                if (this._Command8 != null)
                {
                    this._Command8.Click += Command8_Click;
                }
            }

            [DebuggerNonUserCode()]
            get
            {
                return this._Command8;
            }
        }
        private global::System.Windows.Forms.Button _Command8;

        public virtual global::System.Windows.Forms.Timer Timer3
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Timer3 = value;
            }

            [DebuggerNonUserCode()]
            get
            {
                return this._Timer3;
            }
        }
        private global::System.Windows.Forms.Timer _Timer3;

        public virtual global::System.Windows.Forms.ListBox List1
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._List1 = value;
            }

            [DebuggerNonUserCode()]
            get
            {
                return this._List1;
            }
        }
        private global::System.Windows.Forms.ListBox _List1;

        public virtual global::System.Windows.Forms.Button Command4
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (this._Command4 != null)
                {
                    this._Command4.Click -= Command4_Click;
                }
                this._Command4 = value;
                if (this._Command4 != null)
                {
                    this._Command4.Click += Command4_Click;
                }
            }

            [DebuggerNonUserCode()]
            get
            {
                return this._Command4;
            }
        }
        private global::System.Windows.Forms.Button _Command4;

        public virtual global::System.Windows.Forms.ComboBox Combo1
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Combo1 = value;
            }

            [DebuggerNonUserCode()]
            get
            {
                return this._Combo1;
            }
        }
        private global::System.Windows.Forms.ComboBox _Combo1;

        public virtual global::System.Windows.Forms.Button Command1
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (this._Command1 != null)
                {
                    this._Command1.Click -= Command1_Click;
                }
                this._Command1 = value;
                if (this._Command1 != null)
                {
                    this._Command1.Click += Command1_Click;
                }
            }

            [DebuggerNonUserCode()]
            get
            {
                return this._Command1;
            }
        }
        private global::System.Windows.Forms.Button _Command1;
    }
}
