/*
 * Shows a small dialog that reads four values from the device at address 0x4d and displays them,
 * under the labels Version, Umax, Imax and Pmax, in disabled text boxes. SetupGetPCU does the
 * reading. It sends one command at a time through WR50.SendCmd and takes each reply with
 * WR50.RecData. The read runs when the form loads and again from the Ask and hidden Set buttons.
 * Exit closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VB = Microsoft.VisualBasic;
namespace WR50.config
{
	[Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	internal class FrmSetupPCU	:System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private Button _Command3;
		private Button _Command2;
		private Button _Command1;

		public FrmSetupPCU()
		{
			// The handler is attached before the controls are built, but Load only fires when the
			// form is shown, so the text boxes already exist by the time SetupGetPCU writes to
			// them.
			Load += new System.EventHandler(Form4_Load);
			InitializeComponent();
		}

		protected override void Dispose(bool Disposing)
		{
			if (Disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(Disposing);
		}

		/// <summary>
		/// Assigning a button here detaches Click from the old one and attaches it to the new one.
		/// This is how InitializeComponent's assignment wires Command3_Click, and it keeps a
		/// replaced button from firing twice.
		/// </summary>
		public virtual Button Command3
		{
			get { return _Command3; }
			set
			{
				if (_Command3 != null)
				{
					_Command3.Click -= Command3_Click;
				}
				_Command3 = value;
				if (_Command3 != null)
				{
					_Command3.Click += Command3_Click;
				}
			}
		}

		public virtual Button Command2
		{
			get { return _Command2; }
			set
			{
				if (_Command2 != null)
				{
					_Command2.Click -= Command2_Click;
				}
				_Command2 = value;
				if (_Command2 != null)
				{
					_Command2.Click += Command2_Click;
				}
			}
		}

		public virtual TextBox txtPmax { get; set; }
		public virtual TextBox txtImax { get; set; }
		public virtual TextBox txtUmax { get; set; }
		public virtual TextBox txtVersion { get; set; }

		public virtual Button Command1
		{
			get { return _Command1; }
			set
			{
				if (_Command1 != null)
				{
					_Command1.Click -= Command1_Click;
				}
				_Command1 = value;
				if (_Command1 != null)
				{
					_Command1.Click += Command1_Click;
				}
			}
		}

		public virtual Label _Label1_3 { get; set; }
		public virtual Label _Label1_2 { get; set; }
		public virtual Label _Label1_1 { get; set; }
		public virtual Label _Label1_0 { get; set; }

		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			Command3 = new Button();
			Command2 = new Button();
			txtPmax = new TextBox();
			txtImax = new TextBox();
			txtUmax = new TextBox();
			txtVersion = new TextBox();
			Command1 = new Button();
			_Label1_3 = new Label();
			_Label1_2 = new Label();
			_Label1_1 = new Label();
			_Label1_0 = new Label();
			this.SuspendLayout();
			//
			// Command3
			//
			Command3.Location = new Point(192, 8);
			Command3.Name = "Command3";
			Command3.Size = new Size(41, 21);
			Command3.TabIndex = 10;
			Command3.Text = "Ask";
			//
			// Command2
			//
			Command2.Location = new Point(192, 40);
			Command2.Name = "Command2";
			Command2.Size = new Size(41, 21);
			Command2.TabIndex = 9;
			Command2.Text = "Set";
			Command2.Visible = false;
			//
			// txtPmax
			//
			txtPmax.AcceptsReturn = true;
			txtPmax.Enabled = false;
			txtPmax.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			txtPmax.Location = new Point(63, 80);
			txtPmax.MaxLength = 0;
			txtPmax.Name = "txtPmax";
			txtPmax.Size = new Size(122, 19);
			txtPmax.TabIndex = 8;
			txtPmax.Text = "txtPmax";
			//
			// txtImax
			//
			txtImax.AcceptsReturn = true;
			txtImax.Enabled = false;
			txtImax.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			txtImax.Location = new Point(63, 56);
			txtImax.MaxLength = 0;
			txtImax.Name = "txtImax";
			txtImax.Size = new Size(122, 19);
			txtImax.TabIndex = 7;
			txtImax.Text = "txtImax";
			//
			// txtUmax
			//
			txtUmax.AcceptsReturn = true;
			txtUmax.Enabled = false;
			txtUmax.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			txtUmax.Location = new Point(63, 32);
			txtUmax.MaxLength = 0;
			txtUmax.Name = "txtUmax";
			txtUmax.Size = new Size(122, 19);
			txtUmax.TabIndex = 6;
			txtUmax.Text = "txtUmax";
			//
			// txtVersion
			//
			txtVersion.AcceptsReturn = true;
			txtVersion.Enabled = false;
			txtVersion.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			txtVersion.Location = new Point(63, 8);
			txtVersion.MaxLength = 0;
			txtVersion.Name = "txtVersion";
			txtVersion.Size = new Size(122, 19);
			txtVersion.TabIndex = 5;
			txtVersion.Text = "txtVersion";
			//
			// Command1
			//
			Command1.Location = new Point(192, 78);
			Command1.Name = "Command1";
			Command1.Size = new Size(41, 21);
			Command1.TabIndex = 11;
			Command1.Text = "Exit";
			//
			// _Label1_3
			//
			_Label1_3.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			_Label1_3.Location = new Point(8, 80);
			_Label1_3.Name = "_Label1_3";
			_Label1_3.Size = new Size(49, 17);
			_Label1_3.Text = "Pmax";
			//
			// _Label1_2
			//
			_Label1_2.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			_Label1_2.Location = new Point(8, 56);
			_Label1_2.Name = "_Label1_2";
			_Label1_2.Size = new Size(49, 17);
			_Label1_2.Text = "Imax";
			//
			// _Label1_1
			//
			_Label1_1.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			_Label1_1.Location = new Point(8, 32);
			_Label1_1.Name = "_Label1_1";
			_Label1_1.Size = new Size(49, 17);
			_Label1_1.Text = "Umax";
			//
			// _Label1_0
			//
			_Label1_0.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			_Label1_0.Location = new Point(8, 8);
			_Label1_0.Name = "_Label1_0";
			_Label1_0.Size = new Size(49, 17);
			_Label1_0.Text = "Version";
			//
			// FrmSetupPCU
			//
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.ClientSize = new Size(238, 109);
			this.Controls.Add(Command3);
			this.Controls.Add(Command2);
			this.Controls.Add(txtPmax);
			this.Controls.Add(txtImax);
			this.Controls.Add(txtUmax);
			this.Controls.Add(txtVersion);
			this.Controls.Add(Command1);
			this.Controls.Add(_Label1_3);
			this.Controls.Add(_Label1_2);
			this.Controls.Add(_Label1_1);
			this.Controls.Add(_Label1_0);
			this.Font = new Font("Arial", 8f, FontStyle.Regular);
			this.Location = new Point(40, 50);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmSetupPCU";
			this.Text = "Setup PCU";
			this.ResumeLayout(false);
		}

		private void Command1_Click(Object eventSender, System.EventArgs eventArgs)
		{
			Close();
		}

		public void SetupGetPCU()
		{ string a = "";
          WR50.GALDAVIK_Responds result;
            // adr, str and Vmode are all passed by ref, so each is set again before every call in
            // case the callee changed it. The four command strings differ only in their text.
            byte adr = 0x4d;
            string str = "v1\r";
            bool Vmode = true;
            WR50.SendCmd(ref adr, ref str, ref Vmode);
            Vmode = true;
            // The reply lands in a, which is shared by all four reads and never cleared between
            // them.
            result = WR50.RecData(ref a, ref Vmode);
            // A field changes only when the reply ends in GALDAVIK_Terminator. On any other result it
            // keeps its earlier text, which is the designer placeholder until a first good read.
            if (result == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
            {
                txtVersion.Text = a;
            }
            // Each query repeats the same send-then-receive pair, so the fields are filled in the
            // fixed order Version, Umax, Imax, Pmax.
            adr = 0x4d;
            str = "m7\r";
            Vmode = true;
            WR50.SendCmd(ref adr, ref str, ref Vmode);
            Vmode = true;
            result = WR50.RecData(ref a, ref Vmode);
            if (result == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
            {
                txtUmax.Text = a;
            }
            adr = 0x4d;
            str = "m6\r";
            Vmode = true;
            WR50.SendCmd(ref adr, ref str, ref Vmode);
            Vmode = true;
            result = WR50.RecData(ref a,ref Vmode);
            if (result == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
            {
                txtImax.Text = a;
            }
            adr = 0x4d;
            str = "m8\r";
            Vmode = true;
            WR50.SendCmd(ref adr, ref str, ref Vmode);
            Vmode = true;
            result = WR50.RecData(ref a, ref Vmode);
            if (result == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
            {
                txtPmax.Text = a;
            }
        }
        public void SetupSetPCU()
        {
        }

		/// <summary>
		/// This button is created with Visible set to false, and it runs the same read as Ask.
		/// </summary>
		private void Command2_Click(Object eventSender, System.EventArgs eventArgs)
		{
			SetupGetPCU();
		}

		private void Command3_Click(Object eventSender, System.EventArgs eventArgs)
		{
			SetupGetPCU();
		}

		private void Form4_Load(Object eventSender, System.EventArgs eventArgs)
		{
			SetupGetPCU();
		}
	}
}
