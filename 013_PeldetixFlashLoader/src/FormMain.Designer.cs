using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Peldetix.FlashLoader.My;
using static Microsoft.VisualBasic.Interaction;
using static Microsoft.VisualBasic.Strings;

namespace Peldetix.FlashLoader
{
	[DesignerGenerated]
	internal class FormMain : Form
	{
		private IContainer components;

		public ToolTip ToolTip1;

		private Button _Command9;

		private Button _Command1;

		private PictureBox _Picture1;

		private Button _Command3;

		private Button _btnProg;

		private Button _Command10;

		private Button _Command8;

		private Button _Command5_1;

		private Button _Command4_1;

		private Button _Command7;

		private Button _Command6;

		private Button _Command5_0;

		private Button _Command4_0;

		private Button _Command2;

		private Button _Cmd_About;

		private Button _Cmd_PortOpen;

		private Button _Cmd_Exit;

		private Button _cmd_close;

		private ComboBox _cbxCOMx;

		private Button _Cmd_loadfile;

		private ListBox _List1;

		private Label _Label4_1;

		private Label _Lbl_Remaining;

		private Label _Label6_3;

		private Label _Label10_3;

		private Label _Label10_2;

		private Label _lblEqupFBL;

		private Label _Label10_1;

		private Label _Label10_0;

		private Label _Label6_2;

		private Label _Label6_1;

		private Label _Label6_0;

		private Label _lblEquipSN;

		private Label _lblEquipVers;

		private Label _lblApplication;

		private Label _Label11_1;

		private Label _Label11_0;

		private Label _Label9;

		private Label _Label8;

		private Label _Line1;

		private Label _Label7;

		private Label _lblEquipApp;

		private Label _lblFileSize;

		private Label _lblFileNam;

		private short CommFail;

		private string DeviceType;

		public bool FileLoaded;

		public int FileLoadedSize;

		public DateTime FileLoadedDate;

		public string FileLoadedName;

		public string FileLoadedNameShort;

		public bool bForEver;

		private const bool TETTEX = false;

		private bool FirstTime;

		public StreamWriter LogFile;

		private bool AutoStart;

		private OpenFileDialog _OpenFileDialog1;

		private Button _btnReload;

		private Label _lblFlag;

		private ComboBox _cmbFileList;

		private Label _lblFileDate;

		private Button _Button1;

		private SerPort _MSComm1;

		private MySettings sett;

		internal virtual OpenFileDialog OpenFileDialog1
		{
			get
			{
				return _OpenFileDialog1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_OpenFileDialog1 = value;
			}
		}

		internal virtual Button btnReload
		{
			get
			{
				return _btnReload;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = btnReload_Click;
				Button btnReload2 = _btnReload;
				if (btnReload2 != null)
				{
					btnReload2.Click -= value2;
				}
				_btnReload = value;
				btnReload2 = _btnReload;
				if (btnReload2 != null)
				{
					btnReload2.Click += value2;
				}
			}
		}

		internal virtual Label lblFlag
		{
			get
			{
				return _lblFlag;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblFlag = value;
			}
		}

		internal virtual ComboBox cmbFileList
		{
			get
			{
				return _cmbFileList;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = cmbFileList_SelectedIndexChanged;
				ComboBox cmbFileList2 = _cmbFileList;
				if (cmbFileList2 != null)
				{
					cmbFileList2.SelectedIndexChanged -= value2;
				}
				_cmbFileList = value;
				cmbFileList2 = _cmbFileList;
				if (cmbFileList2 != null)
				{
					cmbFileList2.SelectedIndexChanged += value2;
				}
			}
		}

		public virtual Label lblFileDate
		{
			get
			{
				return _lblFileDate;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblFileDate = value;
			}
		}

		public virtual Button Button1
		{
			get
			{
				return _Button1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Button1_Click;
				Button button = _Button1;
				if (button != null)
				{
					button.Click -= value2;
				}
				_Button1 = value;
				button = _Button1;
				if (button != null)
				{
					button.Click += value2;
				}
			}
		}

		public virtual SerPort MSComm1
		{
			get
			{
				return _MSComm1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				System.IO.Ports.SerialDataReceivedEventHandler value2 = MSComm1_OnComm;
				SerPort mSComm = _MSComm1;
				if (mSComm != null)
				{
					mSComm.DataReceived -= value2;
				}
				_MSComm1 = value;
				mSComm = _MSComm1;
				if (mSComm != null)
				{
					mSComm.DataReceived += value2;
				}
			}
		}

		[STAThread]
		public static void Main()
		{
			Application.Run(MyProject.Forms.FormMain);
		}

		[DebuggerNonUserCode]
		public FormMain()
		{
			base.Load += FormMain_Load;
			base.FormClosed += FormMain_FormClosed;
			FirstTime = true;
			sett = new MySettings();
			System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
			System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.InvariantCulture;
			InitializeComponent();
		}

		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		public virtual Button Command9
		{
			get
			{
				return _Command9;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Command9_Click;
				Button command = _Command9;
				if (command != null)
				{
					command.Click -= value2;
				}
				_Command9 = value;
				command = _Command9;
				if (command != null)
				{
					command.Click += value2;
				}
			}
		}

		public virtual Button Command1
		{
			get
			{
				return _Command1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Command1_Click;
				Button command = _Command1;
				if (command != null)
				{
					command.Click -= value2;
				}
				_Command1 = value;
				command = _Command1;
				if (command != null)
				{
					command.Click += value2;
				}
			}
		}

		public virtual PictureBox Picture1
		{
			get
			{
				return _Picture1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Picture1 = value;
			}
		}

		public virtual Button Command3
		{
			get
			{
				return _Command3;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Command3_Click;
				Button command = _Command3;
				if (command != null)
				{
					command.Click -= value2;
				}
				_Command3 = value;
				command = _Command3;
				if (command != null)
				{
					command.Click += value2;
				}
			}
		}

		public virtual Button btnProg
		{
			get
			{
				return _btnProg;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = btnProg_Click;
				Button button = _btnProg;
				if (button != null)
				{
					button.Click -= value2;
				}
				_btnProg = value;
				button = _btnProg;
				if (button != null)
				{
					button.Click += value2;
				}
			}
		}

		public virtual Button Command10
		{
			get
			{
				return _Command10;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Command10_Click;
				Button command = _Command10;
				if (command != null)
				{
					command.Click -= value2;
				}
				_Command10 = value;
				command = _Command10;
				if (command != null)
				{
					command.Click += value2;
				}
			}
		}

		public virtual Button Command8
		{
			get
			{
				return _Command8;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Command8_Click;
				Button command = _Command8;
				if (command != null)
				{
					command.Click -= value2;
				}
				_Command8 = value;
				command = _Command8;
				if (command != null)
				{
					command.Click += value2;
				}
			}
		}

		public virtual Button Command5_1
		{
			get
			{
				return _Command5_1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Command5_1_Click;
				Button command5_ = _Command5_1;
				if (command5_ != null)
				{
					command5_.Click -= value2;
				}
				_Command5_1 = value;
				command5_ = _Command5_1;
				if (command5_ != null)
				{
					command5_.Click += value2;
				}
			}
		}

		public virtual Button Command4_1
		{
			get
			{
				return _Command4_1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Command4_1_Click;
				Button command4_ = _Command4_1;
				if (command4_ != null)
				{
					command4_.Click -= value2;
				}
				_Command4_1 = value;
				command4_ = _Command4_1;
				if (command4_ != null)
				{
					command4_.Click += value2;
				}
			}
		}

		public virtual Button Command7
		{
			get
			{
				return _Command7;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Command7_Click;
				Button command = _Command7;
				if (command != null)
				{
					command.Click -= value2;
				}
				_Command7 = value;
				command = _Command7;
				if (command != null)
				{
					command.Click += value2;
				}
			}
		}

		public virtual Button Command6
		{
			get
			{
				return _Command6;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Command6_Click;
				Button command = _Command6;
				if (command != null)
				{
					command.Click -= value2;
				}
				_Command6 = value;
				command = _Command6;
				if (command != null)
				{
					command.Click += value2;
				}
			}
		}

		public virtual Button Command5_0
		{
			get
			{
				return _Command5_0;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Command5_0_Click;
				Button command5_ = _Command5_0;
				if (command5_ != null)
				{
					command5_.Click -= value2;
				}
				_Command5_0 = value;
				command5_ = _Command5_0;
				if (command5_ != null)
				{
					command5_.Click += value2;
				}
			}
		}

		public virtual Button Command4_0
		{
			get
			{
				return _Command4_0;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Command4_0_Click;
				Button command4_ = _Command4_0;
				if (command4_ != null)
				{
					command4_.Click -= value2;
				}
				_Command4_0 = value;
				command4_ = _Command4_0;
				if (command4_ != null)
				{
					command4_.Click += value2;
				}
			}
		}

		public virtual Button Command2
		{
			get
			{
				return _Command2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Command2_Click;
				Button command = _Command2;
				if (command != null)
				{
					command.Click -= value2;
				}
				_Command2 = value;
				command = _Command2;
				if (command != null)
				{
					command.Click += value2;
				}
			}
		}

		public virtual Button Cmd_About
		{
			get
			{
				return _Cmd_About;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Cmd_About_Click;
				Button cmd_About = _Cmd_About;
				if (cmd_About != null)
				{
					cmd_About.Click -= value2;
				}
				_Cmd_About = value;
				cmd_About = _Cmd_About;
				if (cmd_About != null)
				{
					cmd_About.Click += value2;
				}
			}
		}

		public virtual Button Cmd_PortOpen
		{
			get
			{
				return _Cmd_PortOpen;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Cmd_PortOpen_Click;
				Button cmd_PortOpen = _Cmd_PortOpen;
				if (cmd_PortOpen != null)
				{
					cmd_PortOpen.Click -= value2;
				}
				_Cmd_PortOpen = value;
				cmd_PortOpen = _Cmd_PortOpen;
				if (cmd_PortOpen != null)
				{
					cmd_PortOpen.Click += value2;
				}
			}
		}

		public virtual Button Cmd_Exit
		{
			get
			{
				return _Cmd_Exit;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Cmd_Exit_Click;
				Button cmd_Exit = _Cmd_Exit;
				if (cmd_Exit != null)
				{
					cmd_Exit.Click -= value2;
				}
				_Cmd_Exit = value;
				cmd_Exit = _Cmd_Exit;
				if (cmd_Exit != null)
				{
					cmd_Exit.Click += value2;
				}
			}
		}

		public virtual Button cmd_close
		{
			get
			{
				return _cmd_close;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Cmd_close_Click;
				Button cmd_close = _cmd_close;
				if (cmd_close != null)
				{
					cmd_close.Click -= value2;
				}
				_cmd_close = value;
				cmd_close = _cmd_close;
				if (cmd_close != null)
				{
					cmd_close.Click += value2;
				}
			}
		}

		public virtual ComboBox cbxCOMx
		{
			get
			{
				return _cbxCOMx;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_cbxCOMx = value;
			}
		}

		public virtual Button Cmd_loadfile
		{
			get
			{
				return _Cmd_loadfile;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Cmd_LoadFile_Click;
				Button cmd_loadfile = _Cmd_loadfile;
				if (cmd_loadfile != null)
				{
					cmd_loadfile.Click -= value2;
				}
				_Cmd_loadfile = value;
				cmd_loadfile = _Cmd_loadfile;
				if (cmd_loadfile != null)
				{
					cmd_loadfile.Click += value2;
				}
			}
		}

		public virtual ListBox List1
		{
			get
			{
				return _List1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_List1 = value;
			}
		}

		public virtual Label Label4_1
		{
			get
			{
				return _Label4_1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Label4_1 = value;
			}
		}

		public virtual Label Lbl_Remaining
		{
			get
			{
				return _Lbl_Remaining;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Lbl_Remaining = value;
			}
		}

		public virtual Label Label6_3
		{
			get
			{
				return _Label6_3;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Label6_3 = value;
			}
		}

		public virtual Label Label10_3
		{
			get
			{
				return _Label10_3;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Label10_3 = value;
			}
		}

		public virtual Label Label10_2
		{
			get
			{
				return _Label10_2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Label10_2 = value;
			}
		}

		public virtual Label lblEqupFBL
		{
			get
			{
				return _lblEqupFBL;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblEqupFBL = value;
			}
		}

		public virtual Label Label10_1
		{
			get
			{
				return _Label10_1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Label10_1 = value;
			}
		}

		public virtual Label Label10_0
		{
			get
			{
				return _Label10_0;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Label10_0 = value;
			}
		}

		public virtual Label Label6_2
		{
			get
			{
				return _Label6_2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Label6_2 = value;
			}
		}

		public virtual Label Label6_1
		{
			get
			{
				return _Label6_1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Label6_1 = value;
			}
		}

		public virtual Label Label6_0
		{
			get
			{
				return _Label6_0;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Label6_0 = value;
			}
		}

		public virtual Label lblEquipSN
		{
			get
			{
				return _lblEquipSN;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblEquipSN = value;
			}
		}

		public virtual Label lblEquipVers
		{
			get
			{
				return _lblEquipVers;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblEquipVers = value;
			}
		}

		public virtual Label lblApplication
		{
			get
			{
				return _lblApplication;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblApplication = value;
			}
		}

		public virtual Label Label11_1
		{
			get
			{
				return _Label11_1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Label11_1 = value;
			}
		}

		public virtual Label Label11_0
		{
			get
			{
				return _Label11_0;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Label11_0 = value;
			}
		}

		/// <summary>
		/// Control array of the converted form: Label11[0] is Label11_0, Label11[1] is Label11_1.
		/// </summary>
		public Label[] Label11
		{
			get
			{
				return new Label[] { Label11_0, Label11_1 };
			}
		}

		public virtual Label Label9
		{
			get
			{
				return _Label9;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Label9 = value;
			}
		}

		public virtual Label Label8
		{
			get
			{
				return _Label8;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Label8 = value;
			}
		}

		public virtual Label Line1
		{
			get
			{
				return _Line1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Line1 = value;
			}
		}

		public virtual Label Label7
		{
			get
			{
				return _Label7;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Label7 = value;
			}
		}

		public virtual Label lblEquipApp
		{
			get
			{
				return _lblEquipApp;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblEquipApp = value;
			}
		}

		public virtual Label lblFileSize
		{
			get
			{
				return _lblFileSize;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblFileSize = value;
			}
		}

		public virtual Label lblFileNam
		{
			get
			{
				return _lblFileNam;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblFileNam = value;
			}
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.Command9 = new System.Windows.Forms.Button();
			this.Command1 = new System.Windows.Forms.Button();
			this.Picture1 = new System.Windows.Forms.PictureBox();
			this.Command3 = new System.Windows.Forms.Button();
			this.btnProg = new System.Windows.Forms.Button();
			this.Command10 = new System.Windows.Forms.Button();
			this.Command8 = new System.Windows.Forms.Button();
			this.Command5_1 = new System.Windows.Forms.Button();
			this.Command4_1 = new System.Windows.Forms.Button();
			this.Command7 = new System.Windows.Forms.Button();
			this.Command6 = new System.Windows.Forms.Button();
			this.Command5_0 = new System.Windows.Forms.Button();
			this.Command4_0 = new System.Windows.Forms.Button();
			this.Command2 = new System.Windows.Forms.Button();
			this.Cmd_About = new System.Windows.Forms.Button();
			this.Cmd_PortOpen = new System.Windows.Forms.Button();
			this.Cmd_Exit = new System.Windows.Forms.Button();
			this.cmd_close = new System.Windows.Forms.Button();
			this.cbxCOMx = new System.Windows.Forms.ComboBox();
			this.Cmd_loadfile = new System.Windows.Forms.Button();
			this.List1 = new System.Windows.Forms.ListBox();
			this.Label4_1 = new System.Windows.Forms.Label();
			this.Lbl_Remaining = new System.Windows.Forms.Label();
			this.Label6_3 = new System.Windows.Forms.Label();
			this.Label10_3 = new System.Windows.Forms.Label();
			this.Label10_2 = new System.Windows.Forms.Label();
			this.lblEqupFBL = new System.Windows.Forms.Label();
			this.Label10_1 = new System.Windows.Forms.Label();
			this.Label10_0 = new System.Windows.Forms.Label();
			this.Label6_2 = new System.Windows.Forms.Label();
			this.Label6_1 = new System.Windows.Forms.Label();
			this.Label6_0 = new System.Windows.Forms.Label();
			this.lblEquipSN = new System.Windows.Forms.Label();
			this.lblEquipVers = new System.Windows.Forms.Label();
			this.lblApplication = new System.Windows.Forms.Label();
			this.Label11_1 = new System.Windows.Forms.Label();
			this.Label11_0 = new System.Windows.Forms.Label();
			this.Label9 = new System.Windows.Forms.Label();
			this.Label8 = new System.Windows.Forms.Label();
			this.Line1 = new System.Windows.Forms.Label();
			this.Label7 = new System.Windows.Forms.Label();
			this.lblEquipApp = new System.Windows.Forms.Label();
			this.lblFileSize = new System.Windows.Forms.Label();
			this.lblFileNam = new System.Windows.Forms.Label();
			this.OpenFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.btnReload = new System.Windows.Forms.Button();
			this.lblFlag = new System.Windows.Forms.Label();
			this.cmbFileList = new System.Windows.Forms.ComboBox();
			this.lblFileDate = new System.Windows.Forms.Label();
			this.Button1 = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)this.Picture1).BeginInit();
			base.SuspendLayout();
			this.Command9.BackColor = System.Drawing.SystemColors.Control;
			this.Command9.Cursor = System.Windows.Forms.Cursors.Default;
			this.Command9.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Command9.Location = new System.Drawing.Point(459, 572);
			this.Command9.Name = "Command9";
			this.Command9.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Command9.Size = new System.Drawing.Size(33, 33);
			this.Command9.TabIndex = 47;
			this.Command9.Text = "...";
			this.Command9.UseVisualStyleBackColor = false;
			this.Command9.Visible = false;
			this.Command1.BackColor = System.Drawing.SystemColors.Control;
			this.Command1.Cursor = System.Windows.Forms.Cursors.Default;
			this.Command1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Command1.Location = new System.Drawing.Point(459, 532);
			this.Command1.Name = "Command1";
			this.Command1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Command1.Size = new System.Drawing.Size(33, 33);
			this.Command1.TabIndex = 46;
			this.Command1.Text = "1x";
			this.Command1.UseVisualStyleBackColor = false;
			this.Command1.Visible = false;
			this.Picture1.BackColor = System.Drawing.SystemColors.Window;
			this.Picture1.Cursor = System.Windows.Forms.Cursors.Default;
			this.Picture1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.Picture1.Image = global::Peldetix.FlashLoader.My.Resources.Resources.Logo_12;
			this.Picture1.Location = new System.Drawing.Point(113, 588);
			this.Picture1.Name = "Picture1";
			this.Picture1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Picture1.Size = new System.Drawing.Size(200, 48);
			this.Picture1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.Picture1.TabIndex = 42;
			this.Picture1.TabStop = false;
			this.Command3.BackColor = System.Drawing.SystemColors.Control;
			this.Command3.Cursor = System.Windows.Forms.Cursors.Default;
			this.Command3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Command3.Location = new System.Drawing.Point(499, 520);
			this.Command3.Name = "Command3";
			this.Command3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Command3.Size = new System.Drawing.Size(65, 25);
			this.Command3.TabIndex = 41;
			this.Command3.Text = "Command3";
			this.Command3.UseVisualStyleBackColor = false;
			this.Command3.Visible = false;
			this.btnProg.BackColor = System.Drawing.SystemColors.Control;
			this.btnProg.Cursor = System.Windows.Forms.Cursors.Default;
			this.btnProg.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnProg.Location = new System.Drawing.Point(533, 171);
			this.btnProg.Name = "btnProg";
			this.btnProg.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btnProg.Size = new System.Drawing.Size(65, 25);
			this.btnProg.TabIndex = 39;
			this.btnProg.Text = "Prog";
			this.btnProg.UseVisualStyleBackColor = false;
			this.Command10.BackColor = System.Drawing.SystemColors.Control;
			this.Command10.Cursor = System.Windows.Forms.Cursors.Default;
			this.Command10.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Command10.Location = new System.Drawing.Point(373, 588);
			this.Command10.Name = "Command10";
			this.Command10.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Command10.Size = new System.Drawing.Size(81, 17);
			this.Command10.TabIndex = 27;
			this.Command10.Text = "Break";
			this.Command10.UseVisualStyleBackColor = false;
			this.Command8.BackColor = System.Drawing.SystemColors.Control;
			this.Command8.Cursor = System.Windows.Forms.Cursors.Default;
			this.Command8.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Command8.Location = new System.Drawing.Point(29, 564);
			this.Command8.Name = "Command8";
			this.Command8.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Command8.Size = new System.Drawing.Size(105, 17);
			this.Command8.TabIndex = 16;
			this.Command8.Text = "Prog";
			this.Command8.UseVisualStyleBackColor = false;
			this.Command5_1.BackColor = System.Drawing.SystemColors.Control;
			this.Command5_1.Cursor = System.Windows.Forms.Cursors.Default;
			this.Command5_1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Command5_1.Location = new System.Drawing.Point(372, 520);
			this.Command5_1.Name = "Command5_1";
			this.Command5_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Command5_1.Size = new System.Drawing.Size(81, 22);
			this.Command5_1.TabIndex = 23;
			this.Command5_1.Text = "Prog Vector";
			this.Command5_1.UseVisualStyleBackColor = false;
			this.Command4_1.BackColor = System.Drawing.SystemColors.Control;
			this.Command4_1.Cursor = System.Windows.Forms.Cursors.Default;
			this.Command4_1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Command4_1.Location = new System.Drawing.Point(372, 545);
			this.Command4_1.Name = "Command4_1";
			this.Command4_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Command4_1.Size = new System.Drawing.Size(81, 22);
			this.Command4_1.TabIndex = 22;
			this.Command4_1.Text = "CRC All";
			this.Command4_1.UseVisualStyleBackColor = false;
			this.Command7.BackColor = System.Drawing.SystemColors.Control;
			this.Command7.Cursor = System.Windows.Forms.Cursors.Default;
			this.Command7.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Command7.Location = new System.Drawing.Point(141, 532);
			this.Command7.Name = "Command7";
			this.Command7.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Command7.Size = new System.Drawing.Size(105, 17);
			this.Command7.TabIndex = 14;
			this.Command7.Text = "Blank";
			this.Command7.UseVisualStyleBackColor = false;
			this.Command6.BackColor = System.Drawing.SystemColors.Control;
			this.Command6.Cursor = System.Windows.Forms.Cursors.Default;
			this.Command6.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Command6.Location = new System.Drawing.Point(29, 548);
			this.Command6.Name = "Command6";
			this.Command6.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Command6.Size = new System.Drawing.Size(105, 17);
			this.Command6.TabIndex = 15;
			this.Command6.Text = "Erase";
			this.Command6.UseVisualStyleBackColor = false;
			this.Command5_0.BackColor = System.Drawing.SystemColors.Control;
			this.Command5_0.Cursor = System.Windows.Forms.Cursors.Default;
			this.Command5_0.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Command5_0.Location = new System.Drawing.Point(286, 520);
			this.Command5_0.Name = "Command5_0";
			this.Command5_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Command5_0.Size = new System.Drawing.Size(81, 22);
			this.Command5_0.TabIndex = 19;
			this.Command5_0.Text = "Prog Data";
			this.Command5_0.UseVisualStyleBackColor = false;
			this.Command4_0.BackColor = System.Drawing.SystemColors.Control;
			this.Command4_0.Cursor = System.Windows.Forms.Cursors.Default;
			this.Command4_0.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Command4_0.Location = new System.Drawing.Point(286, 545);
			this.Command4_0.Name = "Command4_0";
			this.Command4_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Command4_0.Size = new System.Drawing.Size(81, 22);
			this.Command4_0.TabIndex = 18;
			this.Command4_0.Text = "CRC Data";
			this.Command4_0.UseVisualStyleBackColor = false;
			this.Command2.BackColor = System.Drawing.SystemColors.Control;
			this.Command2.Cursor = System.Windows.Forms.Cursors.Default;
			this.Command2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Command2.Location = new System.Drawing.Point(499, 556);
			this.Command2.Name = "Command2";
			this.Command2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Command2.Size = new System.Drawing.Size(65, 25);
			this.Command2.TabIndex = 13;
			this.Command2.Text = "Load";
			this.Command2.UseVisualStyleBackColor = false;
			this.Command2.Visible = false;
			this.Cmd_About.BackColor = System.Drawing.SystemColors.Control;
			this.Cmd_About.Cursor = System.Windows.Forms.Cursors.Default;
			this.Cmd_About.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Cmd_About.Location = new System.Drawing.Point(464, 8);
			this.Cmd_About.Name = "Cmd_About";
			this.Cmd_About.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Cmd_About.Size = new System.Drawing.Size(65, 25);
			this.Cmd_About.TabIndex = 9;
			this.Cmd_About.Text = "About";
			this.Cmd_About.UseVisualStyleBackColor = false;
			this.Cmd_PortOpen.BackColor = System.Drawing.SystemColors.Control;
			this.Cmd_PortOpen.Cursor = System.Windows.Forms.Cursors.Default;
			this.Cmd_PortOpen.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Cmd_PortOpen.Location = new System.Drawing.Point(136, 8);
			this.Cmd_PortOpen.Name = "Cmd_PortOpen";
			this.Cmd_PortOpen.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Cmd_PortOpen.Size = new System.Drawing.Size(65, 25);
			this.Cmd_PortOpen.TabIndex = 8;
			this.Cmd_PortOpen.Text = "Open Port";
			this.Cmd_PortOpen.UseVisualStyleBackColor = false;
			this.Cmd_Exit.BackColor = System.Drawing.SystemColors.Control;
			this.Cmd_Exit.Cursor = System.Windows.Forms.Cursors.Default;
			this.Cmd_Exit.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Cmd_Exit.Location = new System.Drawing.Point(535, 8);
			this.Cmd_Exit.Name = "Cmd_Exit";
			this.Cmd_Exit.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Cmd_Exit.Size = new System.Drawing.Size(65, 25);
			this.Cmd_Exit.TabIndex = 6;
			this.Cmd_Exit.Text = "Exit";
			this.Cmd_Exit.UseVisualStyleBackColor = false;
			this.cmd_close.BackColor = System.Drawing.SystemColors.Control;
			this.cmd_close.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmd_close.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmd_close.Location = new System.Drawing.Point(141, 548);
			this.cmd_close.Name = "cmd_close";
			this.cmd_close.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmd_close.Size = new System.Drawing.Size(105, 17);
			this.cmd_close.TabIndex = 17;
			this.cmd_close.Text = "Run Application";
			this.cmd_close.UseVisualStyleBackColor = false;
			this.cbxCOMx.BackColor = System.Drawing.SystemColors.Window;
			this.cbxCOMx.Cursor = System.Windows.Forms.Cursors.Default;
			this.cbxCOMx.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cbxCOMx.Location = new System.Drawing.Point(24, 8);
			this.cbxCOMx.Name = "cbxCOMx";
			this.cbxCOMx.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cbxCOMx.Size = new System.Drawing.Size(89, 21);
			this.cbxCOMx.TabIndex = 5;
			this.cbxCOMx.Text = "Combo1";
			this.Cmd_loadfile.BackColor = System.Drawing.SystemColors.Control;
			this.Cmd_loadfile.Cursor = System.Windows.Forms.Cursors.Default;
			this.Cmd_loadfile.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Cmd_loadfile.Location = new System.Drawing.Point(499, 580);
			this.Cmd_loadfile.Name = "Cmd_loadfile";
			this.Cmd_loadfile.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Cmd_loadfile.Size = new System.Drawing.Size(65, 25);
			this.Cmd_loadfile.TabIndex = 1;
			this.Cmd_loadfile.Text = "Load File";
			this.Cmd_loadfile.UseVisualStyleBackColor = false;
			this.Cmd_loadfile.Visible = false;
			this.List1.BackColor = System.Drawing.SystemColors.Window;
			this.List1.Cursor = System.Windows.Forms.Cursors.Default;
			this.List1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.List1.Location = new System.Drawing.Point(24, 298);
			this.List1.Name = "List1";
			this.List1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.List1.Size = new System.Drawing.Size(574, 147);
			this.List1.TabIndex = 0;
			this.List1.TabStop = false;
			this.Label4_1.BackColor = System.Drawing.SystemColors.Control;
			this.Label4_1.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label4_1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label4_1.Location = new System.Drawing.Point(21, 69);
			this.Label4_1.Name = "Label4_1";
			this.Label4_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label4_1.Size = new System.Drawing.Size(193, 17);
			this.Label4_1.TabIndex = 45;
			this.Label4_1.Tag = "Sele";
			this.Label4_1.Text = "Selected File for download";
			this.Lbl_Remaining.BackColor = System.Drawing.SystemColors.Control;
			this.Lbl_Remaining.Cursor = System.Windows.Forms.Cursors.Default;
			this.Lbl_Remaining.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Lbl_Remaining.Location = new System.Drawing.Point(93, 243);
			this.Lbl_Remaining.Name = "Lbl_Remaining";
			this.Lbl_Remaining.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Lbl_Remaining.Size = new System.Drawing.Size(505, 17);
			this.Lbl_Remaining.TabIndex = 40;
			this.Lbl_Remaining.Text = "Lbl_Remaining";
			this.Label6_3.BackColor = System.Drawing.SystemColors.Control;
			this.Label6_3.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label6_3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label6_3.Location = new System.Drawing.Point(21, 139);
			this.Label6_3.Name = "Label6_3";
			this.Label6_3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label6_3.Size = new System.Drawing.Size(66, 17);
			this.Label6_3.TabIndex = 38;
			this.Label6_3.Text = "Application";
			this.Label10_3.BackColor = System.Drawing.SystemColors.Control;
			this.Label10_3.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label10_3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label10_3.Location = new System.Drawing.Point(21, 219);
			this.Label10_3.Name = "Label10_3";
			this.Label10_3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label10_3.Size = new System.Drawing.Size(57, 17);
			this.Label10_3.TabIndex = 37;
			this.Label10_3.Text = "FBL:";
			this.Label10_2.BackColor = System.Drawing.SystemColors.Control;
			this.Label10_2.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label10_2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label10_2.Location = new System.Drawing.Point(21, 203);
			this.Label10_2.Name = "Label10_2";
			this.Label10_2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label10_2.Size = new System.Drawing.Size(57, 17);
			this.Label10_2.TabIndex = 36;
			this.Label10_2.Text = "S/N";
			this.lblEqupFBL.BackColor = System.Drawing.SystemColors.Control;
			this.lblEqupFBL.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblEqupFBL.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblEqupFBL.Location = new System.Drawing.Point(93, 219);
			this.lblEqupFBL.Name = "lblEqupFBL";
			this.lblEqupFBL.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblEqupFBL.Size = new System.Drawing.Size(505, 17);
			this.lblEqupFBL.TabIndex = 35;
			this.lblEqupFBL.Text = "AppName";
			this.Label10_1.BackColor = System.Drawing.SystemColors.Control;
			this.Label10_1.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label10_1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label10_1.Location = new System.Drawing.Point(21, 187);
			this.Label10_1.Name = "Label10_1";
			this.Label10_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label10_1.Size = new System.Drawing.Size(57, 17);
			this.Label10_1.TabIndex = 34;
			this.Label10_1.Text = "Version";
			this.Label10_0.BackColor = System.Drawing.SystemColors.Control;
			this.Label10_0.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label10_0.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label10_0.Location = new System.Drawing.Point(21, 171);
			this.Label10_0.Name = "Label10_0";
			this.Label10_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label10_0.Size = new System.Drawing.Size(66, 17);
			this.Label10_0.TabIndex = 33;
			this.Label10_0.Text = "Application";
			this.Label6_2.BackColor = System.Drawing.SystemColors.Control;
			this.Label6_2.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label6_2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label6_2.Location = new System.Drawing.Point(21, 123);
			this.Label6_2.Name = "Label6_2";
			this.Label6_2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label6_2.Size = new System.Drawing.Size(33, 17);
			this.Label6_2.TabIndex = 32;
			this.Label6_2.Text = "Date:";
			this.Label6_1.BackColor = System.Drawing.SystemColors.Control;
			this.Label6_1.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label6_1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label6_1.Location = new System.Drawing.Point(21, 107);
			this.Label6_1.Name = "Label6_1";
			this.Label6_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label6_1.Size = new System.Drawing.Size(33, 17);
			this.Label6_1.TabIndex = 31;
			this.Label6_1.Text = "Size:";
			this.Label6_0.BackColor = System.Drawing.SystemColors.Control;
			this.Label6_0.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label6_0.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label6_0.Location = new System.Drawing.Point(21, 91);
			this.Label6_0.Name = "Label6_0";
			this.Label6_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label6_0.Size = new System.Drawing.Size(33, 17);
			this.Label6_0.TabIndex = 30;
			this.Label6_0.Text = "File:";
			this.lblEquipSN.BackColor = System.Drawing.SystemColors.Control;
			this.lblEquipSN.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblEquipSN.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblEquipSN.Location = new System.Drawing.Point(93, 203);
			this.lblEquipSN.Name = "lblEquipSN";
			this.lblEquipSN.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblEquipSN.Size = new System.Drawing.Size(505, 17);
			this.lblEquipSN.TabIndex = 26;
			this.lblEquipSN.Text = "AppName";
			this.lblEquipVers.BackColor = System.Drawing.SystemColors.Control;
			this.lblEquipVers.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblEquipVers.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblEquipVers.Location = new System.Drawing.Point(93, 187);
			this.lblEquipVers.Name = "lblEquipVers";
			this.lblEquipVers.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblEquipVers.Size = new System.Drawing.Size(505, 17);
			this.lblEquipVers.TabIndex = 25;
			this.lblEquipVers.Text = "AppName";
			this.lblApplication.BackColor = System.Drawing.SystemColors.Control;
			this.lblApplication.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblApplication.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblApplication.Location = new System.Drawing.Point(93, 139);
			this.lblApplication.Name = "lblApplication";
			this.lblApplication.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblApplication.Size = new System.Drawing.Size(507, 17);
			this.lblApplication.TabIndex = 24;
			this.lblApplication.Text = "lblApplication";
			this.Label11_1.BackColor = System.Drawing.SystemColors.Control;
			this.Label11_1.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label11_1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label11_1.Location = new System.Drawing.Point(285, 568);
			this.Label11_1.Name = "Label11_1";
			this.Label11_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label11_1.Size = new System.Drawing.Size(81, 17);
			this.Label11_1.TabIndex = 21;
			this.Label11_1.Text = "Label11";
			this.Label11_0.BackColor = System.Drawing.SystemColors.Control;
			this.Label11_0.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label11_0.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label11_0.Location = new System.Drawing.Point(373, 568);
			this.Label11_0.Name = "Label11_0";
			this.Label11_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label11_0.Size = new System.Drawing.Size(81, 17);
			this.Label11_0.TabIndex = 20;
			this.Label11_0.Text = "Label11";
			this.Label9.BackColor = System.Drawing.SystemColors.Control;
			this.Label9.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label9.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label9.Location = new System.Drawing.Point(141, 564);
			this.Label9.Name = "Label9";
			this.Label9.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label9.Size = new System.Drawing.Size(121, 17);
			this.Label9.TabIndex = 12;
			this.Label9.Text = "Label9";
			this.Label8.BackColor = System.Drawing.SystemColors.Control;
			this.Label8.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label8.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label8.Location = new System.Drawing.Point(21, 278);
			this.Label8.Name = "Label8";
			this.Label8.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label8.Size = new System.Drawing.Size(73, 17);
			this.Label8.TabIndex = 11;
			this.Label8.Text = "Activity Log";
			this.Line1.BackColor = System.Drawing.SystemColors.WindowText;
			this.Line1.Location = new System.Drawing.Point(21, 162);
			this.Line1.Name = "Line1";
			this.Line1.Size = new System.Drawing.Size(576, 1);
			this.Line1.TabIndex = 49;
			this.Label7.BackColor = System.Drawing.SystemColors.Control;
			this.Label7.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label7.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label7.Location = new System.Drawing.Point(21, 243);
			this.Label7.Name = "Label7";
			this.Label7.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label7.Size = new System.Drawing.Size(57, 17);
			this.Label7.TabIndex = 10;
			this.Label7.Text = "Progress";
			this.lblEquipApp.BackColor = System.Drawing.SystemColors.Control;
			this.lblEquipApp.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblEquipApp.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblEquipApp.Location = new System.Drawing.Point(93, 171);
			this.lblEquipApp.Name = "lblEquipApp";
			this.lblEquipApp.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblEquipApp.Size = new System.Drawing.Size(434, 17);
			this.lblEquipApp.TabIndex = 7;
			this.lblEquipApp.Text = "AppName";
			this.lblFileSize.BackColor = System.Drawing.SystemColors.Control;
			this.lblFileSize.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblFileSize.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblFileSize.Location = new System.Drawing.Point(93, 107);
			this.lblFileSize.Name = "lblFileSize";
			this.lblFileSize.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblFileSize.Size = new System.Drawing.Size(507, 17);
			this.lblFileSize.TabIndex = 3;
			this.lblFileSize.Text = "lblFileSize";
			this.lblFileNam.BackColor = System.Drawing.SystemColors.Control;
			this.lblFileNam.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblFileNam.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblFileNam.Location = new System.Drawing.Point(93, 91);
			this.lblFileNam.Name = "lblFileNam";
			this.lblFileNam.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblFileNam.Size = new System.Drawing.Size(507, 17);
			this.lblFileNam.TabIndex = 2;
			this.lblFileNam.Text = "lblFileName";
			this.OpenFileDialog1.FileName = "OpenFileDialog1";
			this.btnReload.Location = new System.Drawing.Point(535, 62);
			this.btnReload.Name = "btnReload";
			this.btnReload.Size = new System.Drawing.Size(65, 24);
			this.btnReload.TabIndex = 51;
			this.btnReload.Text = "Load...";
			this.btnReload.UseVisualStyleBackColor = true;
			this.lblFlag.AutoSize = true;
			this.lblFlag.Location = new System.Drawing.Point(225, 14);
			this.lblFlag.Name = "lblFlag";
			this.lblFlag.Size = new System.Drawing.Size(37, 13);
			this.lblFlag.TabIndex = 52;
			this.lblFlag.Text = "lblFlag";
			this.cmbFileList.FormattingEnabled = true;
			this.cmbFileList.Location = new System.Drawing.Point(24, 39);
			this.cmbFileList.Name = "cmbFileList";
			this.cmbFileList.Size = new System.Drawing.Size(576, 21);
			this.cmbFileList.TabIndex = 53;
			this.lblFileDate.BackColor = System.Drawing.SystemColors.Control;
			this.lblFileDate.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblFileDate.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblFileDate.Location = new System.Drawing.Point(93, 123);
			this.lblFileDate.Name = "lblFileDate";
			this.lblFileDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblFileDate.Size = new System.Drawing.Size(507, 17);
			this.lblFileDate.TabIndex = 4;
			this.lblFileDate.Text = "lblFileDate";
			this.Button1.BackColor = System.Drawing.SystemColors.Control;
			this.Button1.Cursor = System.Windows.Forms.Cursors.Default;
			this.Button1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Button1.Location = new System.Drawing.Point(288, 492);
			this.Button1.Name = "Button1";
			this.Button1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Button1.Size = new System.Drawing.Size(81, 22);
			this.Button1.TabIndex = 54;
			this.Button1.Text = "?Info";
			this.Button1.UseVisualStyleBackColor = false;
			base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Control;
			base.ClientSize = new System.Drawing.Size(622, 648);
			base.Controls.Add(this.Button1);
			base.Controls.Add(this.cmbFileList);
			base.Controls.Add(this.lblFlag);
			base.Controls.Add(this.btnReload);
			base.Controls.Add(this.Command9);
			base.Controls.Add(this.Command1);
			base.Controls.Add(this.Picture1);
			base.Controls.Add(this.Command3);
			base.Controls.Add(this.btnProg);
			base.Controls.Add(this.Command10);
			base.Controls.Add(this.Command8);
			base.Controls.Add(this.Command5_1);
			base.Controls.Add(this.Command4_1);
			base.Controls.Add(this.Command7);
			base.Controls.Add(this.Command6);
			base.Controls.Add(this.Command5_0);
			base.Controls.Add(this.Command4_0);
			base.Controls.Add(this.Command2);
			base.Controls.Add(this.Cmd_About);
			base.Controls.Add(this.Cmd_PortOpen);
			base.Controls.Add(this.Cmd_Exit);
			base.Controls.Add(this.cmd_close);
			base.Controls.Add(this.cbxCOMx);
			base.Controls.Add(this.Cmd_loadfile);
			base.Controls.Add(this.List1);
			base.Controls.Add(this.Label4_1);
			base.Controls.Add(this.Lbl_Remaining);
			base.Controls.Add(this.Label6_3);
			base.Controls.Add(this.Label10_3);
			base.Controls.Add(this.Label10_2);
			base.Controls.Add(this.lblEqupFBL);
			base.Controls.Add(this.Label10_1);
			base.Controls.Add(this.Label10_0);
			base.Controls.Add(this.Label6_2);
			base.Controls.Add(this.Label6_1);
			base.Controls.Add(this.Label6_0);
			base.Controls.Add(this.lblEquipSN);
			base.Controls.Add(this.lblEquipVers);
			base.Controls.Add(this.lblApplication);
			base.Controls.Add(this.Label11_1);
			base.Controls.Add(this.Label11_0);
			base.Controls.Add(this.Label9);
			base.Controls.Add(this.Label8);
			base.Controls.Add(this.Line1);
			base.Controls.Add(this.Label7);
			base.Controls.Add(this.lblEquipApp);
			base.Controls.Add(this.lblFileDate);
			base.Controls.Add(this.lblFileSize);
			base.Controls.Add(this.lblFileNam);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			base.Location = new System.Drawing.Point(132, 120);
			base.MaximizeBox = false;
			base.Name = "FormMain";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Peldetix's Flash Loader";
			((System.ComponentModel.ISupportInitialize)this.Picture1).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		internal void KeyOnOff()
		{
			bool isOpen = MSComm1.IsOpen;
			cmd_close.Enabled = isOpen;
			if (isOpen)
			{
				Cmd_PortOpen.Text = "Port Close";
			}
			else
			{
				Cmd_PortOpen.Text = "Port Open";
			}
			Command4_0.Enabled = isOpen;
			Command4_1.Enabled = isOpen;
			Command5_0.Enabled = isOpen;
			Command5_1.Enabled = isOpen;
			Command6.Enabled = isOpen;
			Command7.Enabled = isOpen;
			Command8.Enabled = isOpen;
		}

		public void AktivateKeys(ref bool Flag)
		{
			btnProg.Enabled = Flag;
			cmd_close.Enabled = Flag;
		}

		private void Cmd_About_Click(object eventSender, EventArgs eventArgs)
		{
			string text = string.Format(CultureInfo.InvariantCulture, "You are using Version {0}.{1:D02}", MyProject.Application.Info.Version.Major, MyProject.Application.Info.Version.Minor);
			MsgBox(text, MsgBoxStyle.Information, "Peldetix's Flash Boot Loader");
		}

		private void Cmd_close_Click(object eventSender, EventArgs eventArgs)
		{
			bool flag = false;
			AktivateKeys(ref flag);
			if (MSComm1.IsOpen)
			{
				MSComm1.DiscardInBuffer();
				MSComm1.Write("R");
				string text = "Try running Application";
				Misc.LogText(ref text);
				short time50 = 3;
				Misc.Wait_n_50ms(ref time50);
				short num = 2;
				text = Misc.RecString(ref num);
				if (InStr(text, "not", CompareMethod.Binary) != 0)
				{
					Misc.LogText(ref text);
				}
				else
				{
					flag = false;
					Misc.SetCommToHighSpeed(ref flag);
				}
			}
			flag = true;
			AktivateKeys(ref flag);
		}

		private void Cmd_LoadFile_Click(object eventSender, EventArgs eventArgs)
		{
			LoadFileNames();
		}

		public void UpdateFileInfo(ref string FileName)
		{
			try
			{
				FileLoaded = false;
				FileLoadedName = FileName;
				FileLoadedSize = 0;
				FileLoadedDate = Conversions.ToDate("1.1.2000");
				FileLoadedNameShort = "";
				FileInfo fileInfo = new FileInfo(FileName);
				FileLoadedSize = checked((int)fileInfo.Length);
				if (FileLoadedSize != 0)
				{
					FileLoaded = true;
					FileLoadedName = FileName;
					FileLoadedNameShort = Path.GetFileName(FileName);
					FileLoadedDate = fileInfo.LastWriteTime;
				}
			}
			catch (Exception projectError)
			{
				ProjectData.SetProjectError(projectError);
				ProjectData.ClearProjectError();
			}
		}

		private void Cmd_PortOpen_Click(object eventSender, EventArgs eventArgs)
		{
			Cursor = Cursors.WaitCursor;
			Cmd_PortOpen.Enabled = false;
			string text = null;
			if (MSComm1.IsOpen)
			{
				text = "COM:Port " + cbxCOMx.Text + " closed";
				Misc.LogText(ref text);
				MSComm1.Close();
				cbxCOMx.Enabled = true;
			}
			else
			{
				try
				{
					MSComm1.PortName = cbxCOMx.Text;
					MSComm1.Open();
					cbxCOMx.Enabled = false;
					text = "COM:Port " + cbxCOMx.Text + " opened";
					Misc.LogText(ref text);
				}
				catch (Exception projectError)
				{
					ProjectData.SetProjectError(projectError);
					MessageBox.Show(string.Format(CultureInfo.InvariantCulture, "Failed to open Port {0}", cbxCOMx.Text));
					text = "COM:Port Open " + cbxCOMx.Text + "failed";
					Misc.LogText(ref text);
					ProjectData.ClearProjectError();
				}
			}
			KeyOnOff();
			FormSizeControll();
			Misc.FindAppInfo();
			Cursor = Cursors.Default;
			Cmd_PortOpen.Enabled = true;
			if (FirstTime)
			{
				string text2 = Command().ToLower(CultureInfo.InvariantCulture).Replace("/log", "").Trim();
				OpenFileDialog1.FileName = "*.a20";
				if (Directory.Exists(text2))
				{
					OpenFileDialog1.InitialDirectory = text2;
					OpenFileDialog1.FileName = "*.a20";
					btnReload_Click(btnReload, null);
				}
				else if (File.Exists(text2))
				{
					OpenFileDialog1.InitialDirectory = Path.GetDirectoryName(text2);
					OpenFileDialog1.FileName = Path.GetFileName(text2);
				}
				else if (File.Exists(sett.LastPath))
				{
					OpenFileDialog1.InitialDirectory = Path.GetDirectoryName(sett.LastPath);
					OpenFileDialog1.FileName = Path.GetFileName(sett.LastPath);
				}
				else
				{
					OpenFileDialog1.InitialDirectory = Application.StartupPath;
					btnReload_Click(btnReload, null);
				}
				FirstTime = false;
			}
		}

		public void FormSizeControll()
		{
			if (LogFile != null)
			{
				base.Height = 700;
				return;
			}
			if (MSComm1.IsOpen)
			{
				if (FileLoaded)
				{
					base.Height = 310;
				}
				else
				{
					base.Height = 210;
				}
			}
			else
			{
				base.Height = 78;
			}
		}

		private void Command1_Click(object eventSender, EventArgs eventArgs)
		{
			do
			{
				Cursor = Cursors.WaitCursor;
				Misc.ModeFBL = 10;
				Misc.CallMonitor();
				if (Misc.ModeFBL != 2)
				{
					Beep();
					MsgBox("ModeFBL = 0", MsgBoxStyle.Exclamation);
				}
				Prog_2xx.FBLRun_200();
				Cursor = Cursors.Default;
			}
			while (bForEver);
		}

		private void Command10_Click(object eventSender, EventArgs eventArgs)
		{
			Misc.Break = true;
		}

		private void btnProg_Click(object eventSender, EventArgs eventArgs)
		{
			string path = Application.StartupPath + "\\FBL.log";
			StreamWriter streamWriter = new StreamWriter(path, append: true);
			bool flag = false;
			AktivateKeys(ref flag);
			Cursor = Cursors.WaitCursor;
			ReloadFile();
			flag = false;
			Misc.SetCommToHighSpeed(ref flag);
			string text;
			if (!FileLoaded)
			{
				text = "No File loaded";
				Misc.LogText(ref text);
				MsgBox("No File loaded", MsgBoxStyle.Exclamation);
			}
			else
			{
				Lbl_Remaining.Text = "calling monitor...";
				Misc.CallMonitor();
				bool notSupported = false;
				if (Misc.ModeFBL == 0)
				{
					MsgBox("ModeFBL = 0 !!!", MsgBoxStyle.Exclamation);
				}
				else if (Misc.FBLVersionNum < 100)
				{
					text = "Flash Boot Loader not supported !!";
					Misc.LogText(ref text);
					streamWriter.WriteLine("Fail !!");
					notSupported = true;
				}
				else if (Misc.FBLVersionNum < 200)
				{
					streamWriter.Write(Strings.Left(lblEquipSN.Text + "        ", 8) + ",");
					streamWriter.Write("Old:" + lblEquipVers.Text + ",");
					streamWriter.Write("New:" + lblApplication.Text + ",");
					streamWriter.Write("FBL:" + Conversions.ToString(Misc.FBLVersionNum) + ",");
					lblEqupFBL.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", Misc.FBLVersionNum * 0.01f);
					Lbl_Remaining.Text = "Erase Flash ...";
					Prog_1xx.FBLEraseFlash_1xx();
					Lbl_Remaining.Text = "Programm Flash ...";
					if (Prog_1xx.ProgAll_100())
					{
						streamWriter.Write("CRC-Fail,");
					}
					else
					{
						Prog_1xx.FBLRun_100();
						streamWriter.Write("Ok,");
						MsgBox("Programm downloaded", MsgBoxStyle.Information);
					}
				}
				else
				{
					streamWriter.Write(Strings.Left(lblEquipSN.Text + "        ", 8) + ",");
					streamWriter.Write("Old:" + lblEquipVers.Text + ",");
					streamWriter.Write("New:" + lblApplication.Text + ",");
					streamWriter.Write("FBL:" + Conversions.ToString(Misc.FBLVersionNum) + ",");
					lblEqupFBL.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", Misc.FBLVersionNum * 0.01f);
					Prog_2xx.FBLEraseFlash_2xx();
					if (Prog_2xx.ProgAll_200())
					{
						streamWriter.Write("CRC-Fail,");
						MsgBox("CRC-Failure", MsgBoxStyle.Information);
					}
					else if (Prog_2xx.FBLRun_200())
					{
						streamWriter.Write("Fail,");
						MsgBox("Failure ", MsgBoxStyle.Information);
					}
					else
					{
						streamWriter.Write("Ok,");
					}
				}
				if (!notSupported)
				{
					short time = 20;
					Misc.Wait_n_50ms(ref time);
					Misc.FindAppInfo();
					if (InStr(Misc.AppVersionText, "??", CompareMethod.Binary) != 0)
					{
						time = 40;
						Misc.Wait_n_50ms(ref time);
						Misc.FindAppInfo();
					}
				}
			}
			flag = true;
			AktivateKeys(ref flag);
			Cursor = Cursors.Default;
			streamWriter.Close();
		}

		private void Command2_Click(object eventSender, EventArgs eventArgs)
		{
			bool flag = false;
			AktivateKeys(ref flag);
			Cursor = Cursors.WaitCursor;
			Label9.Text = "";
			Misc.ClearFlashData();
			Misc.LoadFlashData(ref FileLoadedName);
			lblApplication.Text = Misc.LoadAppNameFromSRec();
			flag = true;
			AktivateKeys(ref flag);
			Cursor = Cursors.Default;
		}

		public short AskReplace()
		{
			Misc.FindAppInfo();
			string text = "";
			text += "          Would you replace  \r";
			text += "\r";
			text = text + "the Current Firmware Version:  " + Misc.AppVersionText + "    \r";
			text += "\r";
			text += "                with\r";
			text += "\r";
			text = text + "  the new Firmware Version:    " + lblApplication.Text;
			return checked((short)Conversions.ToInteger(MsgBox(text, MsgBoxStyle.OkCancel | MsgBoxStyle.Question)));
		}

		private void Command3_Click(object eventSender, EventArgs eventArgs)
		{
			Misc.FindAppInfo();
		}

		private void Command4_0_Click(object eventSender, EventArgs eventArgs)
		{
			Command4_Click(0);
		}

		private void Command4_1_Click(object eventSender, EventArgs eventArgs)
		{
			Command4_Click(1);
		}

		private void Command4_Click(short index)
		{
			Cursor = Cursors.WaitCursor;
			if (Misc.FBLFlashSize < 64000)
			{
				MsgBox("Use '?Info' First ");
			}
			else if (Prog_2xx.CheckCRC(ref index) != 0)
			{
				string text = "CRC-Error";
				Misc.LogText(ref text);
			}
			Cursor = Cursors.Default;
		}

		private void Command5_0_Click(object eventSender, EventArgs eventArgs)
		{
			Command5_Click(0);
		}

		private void Command5_1_Click(object eventSender, EventArgs eventArgs)
		{
			Command5_Click(1);
		}

		private void Command5_Click(short index)
		{
			if (index == 1)
			{
				short dataIndex = 0;
				if (Prog_2xx.CheckCRC(ref dataIndex) != 0 && Conversions.ToInteger(MsgBox("CRC of Data not correct\rContinue Programming??", MsgBoxStyle.OkCancel | MsgBoxStyle.Critical | MsgBoxStyle.Question)) != 1)
				{
					return;
				}
			}
			Prog_2xx.ProgData_200(ref index);
			if (Prog_2xx.CheckCRC(ref index) != 0)
			{
				string text = "CRC Fail";
				Misc.LogText(ref text);
			}
		}

		private void Command6_Click(object eventSender, EventArgs eventArgs)
		{
			Prog_2xx.FBLEraseFlash_2xx();
		}

		private void Command7_Click(object eventSender, EventArgs eventArgs)
		{
			string text;
			if (Prog_2xx.FBLBlankCheck_2xx())
			{
				text = "Flash Blank";
				Misc.LogText(ref text);
			}
			else
			{
				text = "Flash not Blank";
				Misc.LogText(ref text);
			}
		}

		private void Command8_Click(object eventSender, EventArgs eventArgs)
		{
			Prog_2xx.ProgAll_200();
		}

		private void LoadFileNames()
		{
			if (FileLoaded)
			{
				lblFileNam.Text = FileLoadedName;
				lblFileSize.Text = string.Format(CultureInfo.InvariantCulture, "{0:0} KB", (double)FileLoadedSize / 1024.0);
				lblFileDate.Text = FileLoadedDate.ToShortDateString() + " / " + FileLoadedDate.ToShortTimeString();
			}
			else
			{
				lblFileNam.Text = "not found";
				lblFileSize.Text = " ";
				lblFileDate.Text = " ";
			}
		}

		private void Command9_Click(object eventSender, EventArgs eventArgs)
		{
			bForEver = !bForEver;
		}

		private void FormMain_Load(object eventSender, EventArgs eventArgs)
		{
			Version version = Assembly.GetExecutingAssembly().GetName().Version;
			Text = string.Format(CultureInfo.InvariantCulture, "FlashLoader3    V{0}.{1:00}", version.Major, version.Minor);
			OpenFileDialog1.Filter = "*.a20|*.a20";
			OpenFileDialog1.DefaultExt = "*.a20";
			OpenFileDialog1.Multiselect = false;
			OpenFileDialog1.InitialDirectory = "c:\\";
			MSComm1 = new SerPort();
			MSComm1.WriteTimeout = 10000;
			bool flag = false;
			Misc.SetCommToHighSpeed(ref flag);
			FormSizeControll();
			cbxCOMx.Items.Clear();
			cbxCOMx.Items.AddRange(System.IO.Ports.SerialPort.GetPortNames());
			cbxCOMx.Sorted = true;
			if (sett.ComPort.ToUpper(CultureInfo.InvariantCulture).IndexOf("COM") >= 0)
			{
				cbxCOMx.Text = sett.ComPort;
			}
			else if (cbxCOMx.Items.Count > 0)
			{
				cbxCOMx.SelectedIndex = 0;
			}
			if (cbxCOMx.Items.Count == 0)
			{
				cbxCOMx.Items.Add("No Com");
				Cmd_PortOpen.Enabled = false;
			}
			cmbFileList.Items.Clear();
			cmbFileList.Items.Add(sett.RFile0);
			cmbFileList.Items.Add(sett.RFile1);
			cmbFileList.Items.Add(sett.RFile2);
			cmbFileList.Items.Add(sett.RFile3);
			cmbFileList.Items.Add(sett.RFile4);
			cmbFileList.Items.Add(sett.RFile5);
			cmbFileList.Items.Add(sett.RFile6);
			cmbFileList.Items.Add(sett.RFile7);
			cmbFileList.Items.Add(sett.RFile8);
			cmbFileList.Items.Add(sett.RFile9);
			if (File.Exists(sett.RFile0))
			{
				cmbFileList.SelectedIndex = 0;
			}
			DeviceType = "?";
			KeyOnOff();
			lblEquipApp.Text = "";
			lblEquipVers.Text = "";
			lblEquipSN.Text = "";
			lblEqupFBL.Text = "";
			Label11_0.Text = "";
			Label11_1.Text = "";
			lblApplication.Text = "";
			Label9.Text = "";
			Lbl_Remaining.Text = "";
			Misc.ClearFlashData();
			try
			{
				lblFlag.Text = "";
				if (Command().ToLower(CultureInfo.InvariantCulture).Contains("/log"))
				{
					lblFlag.Text = "P:" + Command();
					LogFile = new StreamWriter(Path.Combine(Application.StartupPath, "FlashLoader.log"), append: true);
					LogFile.WriteLine("");
					LogFile.WriteLine("-------------------------------------------------------------------------");
					LogFile.WriteLine(string.Format(CultureInfo.InvariantCulture, "Date:{0}", DateTime.Now.ToShortDateString()));
				}
			}
			catch (Exception projectError)
			{
				ProjectData.SetProjectError(projectError);
				ProjectData.ClearProjectError();
			}
		}

		private void FormMain_FormClosed(object eventSender, FormClosedEventArgs eventArgs)
		{
			Application.DoEvents();
		}

		private void MSComm1_OnComm(object eventSender, EventArgs eventArgs)
		{
		}

		private void Timer1_Tick(object eventSender, EventArgs eventArgs)
		{
			if (Misc.Timer50ms_Timer1 > 0)
			{
				checked
				{
					Misc.Timer50ms_Timer1 = (short)(Misc.Timer50ms_Timer1 - 1);
				}
			}
		}

		private void lblFileName_Click(object sender, EventArgs e)
		{
		}

		public void ReloadFile()
		{
			string fileName = OpenFileDialog1.FileName;
			UpdateFileInfo(ref fileName);
			OpenFileDialog1.FileName = fileName;
			lblApplication.Text = "";
			LoadFileNames();
			Application.DoEvents();
			Misc.ClearFlashData();
			FileLoaded &= Misc.LoadFlashData(ref FileLoadedName);
			lblApplication.Text = Misc.LoadAppNameFromSRec();
			fileName = "Load: " + lblFileNam.Text + "," + lblApplication.Text + "," + lblFileDate.Text;
			Misc.LogText(ref fileName);
			FormSizeControll();
		}

		private void btnReload_Click(object sender, EventArgs e)
		{
			OpenFileDialog1.ShowDialog();
			cmbFileList.Items.Remove(OpenFileDialog1.FileName);
			cmbFileList.Items.Insert(0, OpenFileDialog1.FileName);
			cmbFileList.SelectedIndex = 0;
		}

		private void Cmd_Exit_Click(object sender, EventArgs e)
		{
			sett.LastPath = OpenFileDialog1.FileName;
			sett.ComPort = cbxCOMx.Text;
			sett.RFile0 = string.Empty;
			sett.RFile1 = string.Empty;
			sett.RFile2 = string.Empty;
			sett.RFile3 = string.Empty;
			sett.RFile4 = string.Empty;
			sett.RFile5 = string.Empty;
			sett.RFile6 = string.Empty;
			sett.RFile7 = string.Empty;
			sett.RFile8 = string.Empty;
			sett.RFile9 = string.Empty;
			try
			{
				sett.RFile0 = cmbFileList.Items[0].ToString();
				sett.RFile1 = cmbFileList.Items[1].ToString();
				sett.RFile2 = cmbFileList.Items[2].ToString();
				sett.RFile3 = cmbFileList.Items[3].ToString();
				sett.RFile4 = cmbFileList.Items[4].ToString();
				sett.RFile5 = cmbFileList.Items[5].ToString();
				sett.RFile6 = cmbFileList.Items[6].ToString();
				sett.RFile7 = cmbFileList.Items[7].ToString();
				sett.RFile8 = cmbFileList.Items[8].ToString();
				sett.RFile9 = cmbFileList.Items[9].ToString();
			}
			catch (Exception projectError)
			{
				ProjectData.SetProjectError(projectError);
				ProjectData.ClearProjectError();
			}
			sett.Save();
			if (MSComm1.IsOpen)
			{
				MSComm1.Close();
			}
			if (LogFile != null)
			{
				LogFile.Close();
			}
			Close();
		}

		private void cmbFileList_SelectedIndexChanged(object sender, EventArgs e)
		{
			OpenFileDialog1.FileName = cmbFileList.Text;
			ReloadFile();
		}

		private void Button1_Click(object sender, EventArgs e)
		{
			Misc.CallMonitor();
		}
	}

}
