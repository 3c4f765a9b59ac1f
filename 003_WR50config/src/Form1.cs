/*
 * Main window of the configuration tool for the WR50 module bus. On load it builds one serial port
 * that six module objects share with the static WR50 command layer, fills the port and module
 * pickers, picks a port by which storage directory exists, and opens it. Scan Adr sends an unlock
 * command to the global address and then polls each address from 0x40 to 0x4D with a version
 * command, listing every answer. Setup asks once for an access code, then hides this form while a
 * modal setup dialog for the module chosen in Combo4 runs. ProgRunning gates scanning and setup,
 * and it turns the first close request into a stop.
 */
namespace WR50.config
{
    using global::System.Runtime.InteropServices;
    using global::Peldetix.Library.SerialDriver;
    using global::System.IO.Ports;
    using global::System.IO;
    using global::System.Reflection;
    using global::WR50.config.Peldetix.Library.CE;
    using global::System.Threading;
    using global::Microsoft.VisualBasic;
    using global::Microsoft.VisualBasic.CompilerServices;
    using global::System;
    using global::System.Collections;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Drawing;
    using global::System.Windows.Forms;
    [DesignerGenerated()]
    internal partial class Form1 : System.Windows.Forms.Form
    {

        /// <summary>
        /// Entry point; the message loop runs until this form closes.
        /// </summary>
        [STAThread()]
        public static void Main()
        {
            Application.Run(My.MyProject.Forms.Form1);
        }
        /// <summary>
        /// Load and Closing are hooked before InitializeComponent runs. The objUU slots stay null
        /// until Form1_Load fills them, so nothing may use them before the form has loaded.
        /// </summary>
        public Form1()
            : base()
        {
            this.Closing += Form1_Closing;
            this.Load += Form1_Load;
            objUU = new ClModuleUU[3];
            //This call is required by the designer.
            InitializeComponent();
        }
        public enum Units
        {
            UnitUU,
            UnitUUb,
            UnitUUc,
            UnitIU,
            UnitLDU,
            UnitPCU
        }
        public enum eLogModxx
        {
            eLogNo,
            eLogAll,
            eLogUUa,
            eLogUUb,
            eLogUUc,
            eLogLDU,
            eLogPCU,
            eLogIU
        }
        /// <summary>
        /// Filled in Form1_Load; every module object here is built on the same SerialPort2 whose
        /// inner port is MsComm1.
        /// </summary>
        public ClModuleUU[] objUU;
        //UUa,UUb,UUc
        public ClModuleIU objIU;
        public ClModulePCU objPCU;
        public ClModuleLDU objLDU;
        /// <summary>
        /// The SerialPort inside the shared SerialPort2. WR50.InitComm sets its line settings and
        /// Command1_Click opens it, so the module objects and the WR50 commands all go through this
        /// one open port.
        /// </summary>
        public SerialPort MsComm1;

        /// <summary>
        /// While true, Scan Adr and Setup return at once, and a close request is refused once and
        /// clears this flag.
        /// </summary>
        private bool ProgRunning;
        private bool bExit;
        /// <summary>
        /// Set by the first correct access code and never cleared, so later Setup clicks skip the
        /// prompt for the rest of the session.
        /// </summary>
        private bool bServiceModeUnlocked;

        /// <summary>
        /// Makes the first five entries of a exactly Align characters long: each entry is padded
        /// with 100 spaces and then cut from the left, so "IU" with Align 6 becomes "IU    ". The
        /// array needs at least five elements.
        /// </summary>
        public void AlignStrings(ref string[] a, ref int Align)
        {
            short i;
            var loopTo = (short)4;
            for (i = 0; i <= loopTo; i++)
                a[i] = Strings.Left(a[i] + Strings.Space(100), Align);
        }

        /// <summary>
        /// Sends UnlockAll to the global address without waiting for a reply; ScanBus begins with
        /// the same command.
        /// </summary>
        private void Command_Connect_Click(object eventSender, EventArgs eventArgs)
        {
            byte adr;
            string Data;
            bool logging;
            adr = (byte)WR50.Modules.ModGlbA;
            Data = "UnlockAll" + Constants.vbCr;
            logging = true;
            WR50.SendCmd(ref adr, ref Data, ref logging);
        }

        /// <summary>
        /// Set in Form1_Load from which storage directory exists: false for \ffsdisk, true for
        /// \FlashDisk, and left false when neither exists.
        /// </summary>
        private bool T20;

        /// <summary>
        /// Opens the port picked in Combo1, closing it first if it is open, so another pick can be
        /// opened. With no port picked nothing is opened; a port that cannot be opened is reported.
        /// </summary>
        private void Command1_Click(object eventSender, EventArgs eventArgs)
        {
            if (Combo1.SelectedIndex < 0)
                return;
            try
            {
                // Closing first is needed because PortName cannot be changed while a SerialPort is
                // open.
                if (MsComm1.IsOpen)
                    MsComm1.Close();
                MsComm1.PortName = Conversions.ToString(Combo1.SelectedItem);
                MsComm1.Open();
            }
            catch (Exception ex)
            {
                // After a failure the port stays closed. The caption shows the current PortName,
                // which is still the old name if setting the new one threw.
                Interaction.MsgBox(ex.Message, MsgBoxStyle.Critical, MsComm1.PortName);
            }
        }

        /// <summary>
        /// Lists the version each module reports to "v1" through its module object, e.g.
        /// "UUa: UU,1.95,10.11.07"; a module that does not answer shows "?".
        /// </summary>
        private void Command8_Click(object eventSender, EventArgs eventArgs)
        {
            // Fixed order, UU modules first. Each slot must already be filled by Form1_Load.
            ClModule[] modules = { objUU[0], objUU[1], objUU[2], objIU, objLDU, objPCU };
            List1.Items.Clear();
            foreach (ClModule m in modules)
            {
                List1.Items.Add(m.ToString() + ": " + m.GetVersion().strVersion);
                // Repaints the list between module queries, since each GetVersion call runs on the
                // UI thread.
                Application.DoEvents();
            }
        }

        private void Command10_Click(object eventSender, EventArgs eventArgs)
        {
            Form newForm;
            if (ProgRunning)
                return;
            // The code prompt appears only until the first correct entry.
            if (!bServiceModeUnlocked)
                // Only serive has access
                if (NumericKeyboard.Check("Enter Accesscode", "131199"))
                    bServiceModeUnlocked = true;
            if (bServiceModeUnlocked)
            {
                // Any item other than the six listed names opens the PCU dialog, and so does a
                // null selection.
                object keyValue = Combo4.SelectedItem;
                if (Operators.ConditionalCompareObjectEqual(keyValue, "UUa", false))
                    newForm = (Form)new FrmSetupUU((byte)WR50.Modules.ModUUa);
                else if (Operators.ConditionalCompareObjectEqual(keyValue, "UUb", false))
                    newForm = (Form)new FrmSetupUU((byte)WR50.Modules.ModUUb);
                else if (Operators.ConditionalCompareObjectEqual(keyValue, "UUc", false))
                    newForm = (Form)new FrmSetupUU((byte)WR50.Modules.ModUUc);
                else if (Operators.ConditionalCompareObjectEqual(keyValue, "IU", false))
                    newForm = new FrmSetupIU();
                else if (Operators.ConditionalCompareObjectEqual(keyValue, "PCU", false))
                    newForm = (Form)new FrmSetupPCU();
                else if (Operators.ConditionalCompareObjectEqual(keyValue, "LDU", false))
                    newForm = (Form)new FrmSetupLDU();
                else
                    newForm = (Form)new FrmSetupPCU();
                // This form is hidden while the modal dialog runs and shown again after it closes.
                // The dialog is disposed explicitly because closing a form shown with ShowDialog
                // does not dispose it.
                Hide();
                newForm.Update();
                newForm.ShowDialog();
                Show();
                newForm.Dispose();
            }
        }

        /// <summary>
        /// Toggles ProgRunning and swaps the enabled buttons: starting disables Scan Adr and Setup
        /// and enables Version; stopping re-enables the first two and stops Timer3.
        /// </summary>
        private void Command2_Click(object eventSender, EventArgs eventArgs)
        {
            ProgRunning = !ProgRunning;
            if (ProgRunning)
            {
                Command4.Enabled = false;
                Command10.Enabled = false;
                Command8.Enabled = true;
                if (bExit)
                    Close();
            }
            else
            {
                Command4.Enabled = true;
                Command10.Enabled = true;
                Timer3.Enabled = false;
            }
        }
        private string outBuf;
        /// <summary>
        /// Appends s to outBuf with no separator; outBuf starts null, which string concatenation
        /// treats as empty.
        /// </summary>
        public void print(string s)
        {
            outBuf += s;
        }

        /// <summary>
        /// Open and Scan Adr are disabled during the scan, so the DoEvents calls inside ScanBus
        /// cannot reopen the port or start a second scan. The text log is flushed to file once,
        /// after the whole scan.
        /// </summary>
        private void Command4_Click(object eventSender, EventArgs eventArgs)
        {
            if (ProgRunning)
                return;
            Command4.Enabled = false;
            Command1.Enabled = false;
            ScanBus();
            WR50.LogBufferFlush();
            Command4.Enabled = true;
            Command1.Enabled = true;
        }

        private void CommandSaveSetup_Click(object eventSender, EventArgs eventArgs)
        {
            SaveConfigFile.WerteSpeichern();
        }

        /// <summary>
        /// A close while ProgRunning is true is refused once and the flag is cleared, so the next
        /// close request succeeds.
        /// </summary>
        private void Form1_Closing(object sender, CancelEventArgs e)
        {
            if (ProgRunning)
            {
                ProgRunning = false;
                e.Cancel = true;
            }
        }

        private void Form1_Load(object eventSender, EventArgs eventArgs)
        {
            // One port for all: the module objects drive it through SerialPort2, WR50 through MsComm1.
            ISerialPort2 modulePort = new SerialPort2();
            // MsComm1 is the same SerialPort object the module objects use, so InitComm's settings
            // and Command1_Click's Open apply to both paths.
            MsComm1 = modulePort.SerPort;
            objUU[0] = new ClModuleUU(modulePort, GALDAVIK_Module.ModUUa);
            objUU[1] = new ClModuleUU(modulePort, GALDAVIK_Module.ModUUb);
            objUU[2] = new ClModuleUU(modulePort, GALDAVIK_Module.ModUUc);
            objIU = new ClModuleIU(modulePort, GALDAVIK_Module.ModIU);
            objPCU = new ClModulePCU(modulePort, GALDAVIK_Module.ModPCU);
            objLDU = new ClModuleLDU(modulePort, GALDAVIK_Module.ModLDU);

            // Init Com Select List
            {
                // Only indexes 0 and 1 are ever selected automatically below.
                var withBlock = Combo1.Items;
                withBlock.Clear();
                withBlock.Add("Com1:");
                withBlock.Add("Com2:");
                withBlock.Add("Com3:");
                withBlock.Add("Com4:");
            }
            // The COM port is picked by which storage directory exists: Com1 for the first, Com2
            // for the second. If neither exists, no item is selected and no port name is set.
            if (Directory.Exists(@"\ffsdisk"))
            {
                // Windows CE 5.0
                Combo1.SelectedIndex = 0;
                T20 = false;
            }
            else if (Directory.Exists(@"\FlashDisk"))
            {
                // Water WM 6.x
                // Windowd 6.1
                Combo1.SelectedIndex = 1;
                T20 = true;
            }
            // When nothing is selected, the SerialPort keeps its default name.
            if (Combo1.SelectedIndex >= 0)
                MsComm1.PortName = Conversions.ToString(Combo1.SelectedItem);
            // Runs before the port is opened, so the line settings are in place when it opens. It
            // also stores MsComm1 as the port that SendCmd and RecData use.
            WR50.InitComm(MsComm1);

            ProgRunning = false;

            // Open Com Port
            Command1_Click(Command1, new EventArgs());

            // Init Combobox
            {
                var withBlock1 = Combo4;
                withBlock1.Items.Clear();
                withBlock1.Items.Add("UUa");
                withBlock1.Items.Add("UUb");
                withBlock1.Items.Add("UUc");
                withBlock1.Items.Add("IU");
                withBlock1.Items.Add("LDU");
                withBlock1.Items.Add("PCU");
                // Index 0 makes UUa the default target of Setup.
                withBlock1.SelectedIndex = 0;
            }
            {
                var withBlock = Assembly.GetExecutingAssembly().GetName();
                var assemblyvers = withBlock.Version;
                // The title is the assembly name plus Major.Minor with the minor part padded to
                // two digits, e.g. Major 1 and Minor 5 give "   V1.05" after the name.
                Text = withBlock.Name.ToString() + "   V" + assemblyvers.Major.ToString() + "." + assemblyvers.Minor.ToString("D2");
            }
        }

        private void Start()
        {
            ProgRunning = !ProgRunning;
            if (ProgRunning)
            {
                Command4.Enabled = false;
                Command10.Enabled = false;
                Command8.Enabled = true;
                if (bExit)
                    Close();
            }
            else
            {
                Command4.Enabled = true;
                Command10.Enabled = true;
                Timer3.Enabled = false;
            }
        }

        /// <summary>
        /// Sends UnlockAll to the global address, then for module numbers 0 to 13 sends "v1" to
        /// address 64 plus the number and waits for each reply in turn. Every reply except Error or
        /// NoCom is listed with its decimal address, e.g. "... [77]" for number 13; a parity-error
        /// reply is listed too, with "?" for each bad character. Silent addresses are skipped.
        /// </summary>
        public void ScanBus()
        {
            string reply;
            byte i;
            byte adr;
            string Data;
            bool logging;

            // Clear List
            List1.Items.Clear();

            // Scan all Modules
            // Global  Address
            // [UUa, UUb, UUc, UUd, ,   IU,   LDU,  PCU, GlbA,GlbB]
            // [0x40,0x41,0x42,0x43,0x44,0x4B,0x4C,0x4D,0x4E,0x4F]
            // Module Address
            // [UUa, UUb, UUc, UUd, ,   IU,   LDU,  PCU]
            // [  0,   1,   2,   3,4,   5,    6,    7]

            // Unlock sercive card
            adr = (byte)WR50.Modules.ModGlbA;
            Data = "UnlockAll" + Constants.vbCr;
            logging = true;
            // Do not log UnlockAll
            WR50.SendCmd(ref adr, ref Data, ref logging);

            // Scan all modules
            var moduleAdr = 0;
            do
            {
                reply = "";
                // 64 plus 0 to 13 stays within 64 to 77, so the byte conversion cannot overflow.
                adr = Conversions.ToByte(moduleAdr + 64); // 64= 0x40 Global  Address
                Data = "v1" + Constants.vbCr; // Version Command
                logging = true; // Do not log commands
                WR50.SendCmd(ref adr, ref Data, ref logging);
                logging = true;
                // RecData puts the reply text into reply and returns its terminator code. It
                // returns NoCom at once when the port is closed, and Error after 75 empty polls 2
                // ms apart.
                switch (WR50.RecData(ref reply, ref logging))
                {
                    case WR50.GALDAVIK_Responds.GALDAVIK_Error:
                    case WR50.GALDAVIK_Responds.GALDAVIK_NoCom:
                        {
                            Application.DoEvents();
                            break;
                        }

                    default:
                        {
                            List1.Items.Add(reply + "  [" + Conversions.ToString(moduleAdr + 64) + "]");
                            Application.DoEvents();
                            break;
                        }
                }
                moduleAdr++;
            }
            while (moduleAdr <= 13);
        }
    }
}
