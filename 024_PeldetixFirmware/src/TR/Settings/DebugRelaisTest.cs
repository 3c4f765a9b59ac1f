/*
 * Full-screen form that runs the device self-test and collects its result lines. The constructor
 * subscribes to the device controller's messages and can start the test immediately; OnClosing
 * removes the subscription. Messages are marshalled to the UI thread, formatted, and appended both
 * to the list box and to List, and are optionally passed to a host callback. A line containing
 * "#End" finishes a run: without a host the log file is written, and non-interactive starts close
 * the form with OK. The list box contents can be saved to the USB key or printed.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using Peldetix.Firmware.CT1;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.Drivers.Prt;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE;
using Peldetix.Library.CT1;
using static Peldetix.Library.CT1.DeviceControlDev;
using System.Drawing;

namespace Peldetix.Firmware.TR.Settings
{
    public class DebugRelaisTest : ExtendedForm
    {
        /// <summary>
        /// Interactive waits for a button press and RelaisTest starts the self-test in the
        /// constructor. Both RelaisTest and ParameterTest close the form with OK when "#End"
        /// arrives.
        /// </summary>
        public enum eTestAutoStart
        {
            Interactive,
            RelaisTest,
            ParameterTest
        }
        eTestAutoStart AutoStart;
        /// <summary>
        /// When true, details of passed items and all debug-category messages are logged as well.
        /// </summary>
        public bool ShowAll;
        public delegate void delWriteLine(string s);
        /// <summary>
        /// Null means stand-alone use; in that case, finishing a run writes the log file.
        /// </summary>
        delWriteLine Host;
        private IContainer components;
        private Button btnQuit;
        private Button btnGoTest;
        private ListBox lMessages;
        private Button btnSaveUSB;
        private Button btnPrint;
        private Panel pnlCommand;
        private Button btnGoTest2;
        public DebugRelaisTest():
            this(eTestAutoStart.Interactive,false,null,-1)
        {
            
        }
        public DebugRelaisTest(eTestAutoStart AutoStart, bool ShowAll) :
            this(AutoStart, ShowAll, null, -1)
        {
        }
        /// <summary>
        /// Holds every line passed to Log, is cleared on each relay-test start, and is the content
        /// written to the log file.
        /// </summary>
        public System.Collections.ArrayList List=new System.Collections.ArrayList();
        /// <summary>
        /// RelaisTest is passed as the test number to StartSelftest; -1 is used when a test is
        /// started from the buttons.
        /// </summary>
        public DebugRelaisTest(eTestAutoStart AutoStart, bool ShowAll,delWriteLine hostwriteline, int RelaisTest)
        {
            this.InitializeComponent();
            this.AutoStart = AutoStart;
            this.ShowAll = ShowAll;
            this.Host = hostwriteline;

            // The subscription is made before any test starts, so early results reach this form.
            Main.GetInstance().DC.MsgHandler.MessageHandler += new DCMessage.delMessageHandler(MsgHandler_MessageDel);
            CmdButton.SetCmdButtons(pnlCommand, new Button[] { btnGoTest, btnGoTest2,  btnPrint, btnSaveUSB, btnQuit });
            // This runs before the list box is cleared below. The header lines from
            // StartRelaisTest therefore stay in List but not in the list box.
            if (AutoStart == eTestAutoStart.RelaisTest)
            {
                StartRelaisTest(RelaisTest);
            }
            else if (AutoStart == eTestAutoStart.ParameterTest)
            {
                StartParameterTest(RelaisTest);
            }
            lMessages.Font = new Font("Courier New", 8F, FontStyle.Regular);
            btnGoTest2.Visible = false;
            lMessages.Items.Clear();
            lMessages.Items.Add("Plugin cables X1,X2,X3,X4,X5");
            lMessages.Items.Add("Connect X1 to X5");
            lMessages.Items.Add("Do not put the cables on ground");
            this.FullScreen = true;
        }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // A new delegate instance still unsubscribes, because delegate equality compares
            // target and method.
            Main.GetInstance().DC.MsgHandler.MessageHandler -= new DCMessage.delMessageHandler(MsgHandler_MessageDel);

            Thread.Sleep(100);
            base.OnClosing(e);
        }

        private delegate void delMsgHdl(DCMessage.Data message);
        private void MsgHandler_MessageDel(DCMessage.Data message)
        {
            // Calls from other threads are re-run through Invoke on the list box's thread. They
            // are dropped once the list box is disposed.
            if (this.InvokeRequired)
            {
                if (!lMessages.IsDisposed)
                {
                    lMessages.Invoke(new delMsgHdl(MsgHandler_MessageDel), new object[] { message });
                }
                return;
            }

            // For self-test data, message.Obj is an object array: element 0 is a SelfTestItem or a
            // plain string, and element 1 holds the measurement data.
            if (message.ErrorCode == CT1Message.DataSelfTest)
            {
                //Parameter: 
                //0: Reladaten oder Txt
                //1: Messdaten


                StringBuilder sb = new StringBuilder();

                SelfTestItem oItem=((object[])message.Obj)[0] as SelfTestItem;
                if (oItem!=null)
                {
                    // The caption is padded to 15 characters so that pass results line up in the
                    // fixed-width font. Measurement data is appended only for failed items or when
                    // ShowAll is set.
                    sb.AppendFormat("{0} {1} ", oItem.Caption.PadRight(15), oItem.sPassed);
                    if ((!oItem.bPassed) || ShowAll)
                    {
                        sb.AppendFormat("{0} ", ((object[])message.Obj)[1]);
                    }
                }
                else if (((object[])message.Obj)[0] is String)
                {
                    sb.Append(((object[])message.Obj)[0].ToString());
                }
                Log(sb.ToString());
                if (Host != null)
                {
                    Host.Invoke(sb.ToString());
                }


                // "#End" marks the last line of a test run.
                if (sb.ToString().Contains("#End"))
                {
                    if (Host == null) //Stand alone modus
                    {
                        Peldetix.Library.CE.Log.WriteLogFile(List.ToArray());
                    }
                    if (AutoStart != eTestAutoStart.Interactive)
                    {
                        DialogResult = DialogResult.OK;
                    }
                }
            }
            // This check runs on its own, after the self-test branch, so a message can be logged
            // by both.
            if (ShowAll && message.Kat == DCMessage.eMessageCat.Debug)
            {
                Log(message.Message);
                if (Host != null)
                {
                    Host.Invoke(message.Message);
                }
            }

        }
        /// <summary>
        /// Starts the test and then resets the display and List, writing a header with the dashed
        /// serial number, the firmware version and the current time.
        /// </summary>
        private void StartRelaisTest(int N)
        {
            Main.GetInstance().DC.StartSelftest(N);
            lMessages.Items.Clear();
            List.Clear();
            Log("Selftest");
            Log(string.Format("CTT1: {0}", Config.GetInstance.SerialNumberDash));
            Log(string.Format("FW:   {0}", Config.GetInstance.GetApplicationVersion.ToString()));
            Log(string.Format("{0}", DateTime.Now.ToString("dd.MM.yy HH:mm")));
        }
        /// <summary>
        /// Selecting the newest item keeps the list scrolled to the end.
        /// </summary>
        private void Log(string s)
        {
            lMessages.Items.Add(s);
            lMessages.SelectedIndex = lMessages.Items.Count - 1;
            List.Add(s);
        }
        private void StartParameterTest(int N)
        {
        }


        /// <summary>
        /// Built from the list box items, not from List, so it also includes the cabling
        /// instructions. Each item ends with a line break.
        /// </summary>
        public StringBuilder Message
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (string s in lMessages.Items)
                {
                    sb.AppendLine(s);
                }
                return sb;
            }

        }

        private void btnQuit_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal form.
            DialogResult = DialogResult.Cancel;
        }

        private void btnGoTest_Click(object sender, EventArgs e)
        {
            StartRelaisTest(-1);
        }

        private void btnGoTest2_Click(object sender, EventArgs e)
        {
            StartParameterTest(-1);
        }

        private void btnSaveUSB_Click(object sender, EventArgs e)
        {
            // FullScreen is set again after saving.
            StringSaver.SaveString(ActualBoard.GetBoard.PathUSBKey, @"Peldetix\logs\", "RelTest_{0}_{1:yyMMdd}.log",
                Message.ToString(), Config.GetInstance.SerialNumber);
            this.FullScreen = true;
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // Print failures are swallowed and the form stays open.
                UniversalPrinter.GetInstance.PrintDiagnostics(Message.ToString());
            }
            catch
            {

            }
        }

        #region Vom Designer generiert

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnQuit = new System.Windows.Forms.Button();
            this.btnGoTest = new System.Windows.Forms.Button();
            this.lMessages = new System.Windows.Forms.ListBox();
            this.btnSaveUSB = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.pnlCommand = new System.Windows.Forms.Panel();
            this.btnGoTest2 = new System.Windows.Forms.Button();
            this.pnlCommand.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnQuit
            // 
            this.btnQuit.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnQuit.Location = new System.Drawing.Point(256, 3);
            this.btnQuit.Name = "btnQuit";
            this.btnQuit.Size = new System.Drawing.Size(58, 25);
            this.btnQuit.TabIndex = 4;
            this.btnQuit.Text = "Cancel";
            this.btnQuit.Click += new System.EventHandler(this.btnQuit_Click);
            // 
            // btnGoTest
            // 
            this.btnGoTest.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnGoTest.Location = new System.Drawing.Point(3, 3);
            this.btnGoTest.Name = "btnGoTest";
            this.btnGoTest.Size = new System.Drawing.Size(58, 25);
            this.btnGoTest.TabIndex = 0;
            this.btnGoTest.Text = "Go Test";
            this.btnGoTest.Click += new System.EventHandler(this.btnGoTest_Click);
            // 
            // lMessages
            // 
            this.lMessages.Location = new System.Drawing.Point(3, 3);
            this.lMessages.Name = "lMessages";
            this.lMessages.Size = new System.Drawing.Size(314, 194);
            this.lMessages.TabIndex = 0;
            // 
            // btnSaveUSB
            // 
            this.btnSaveUSB.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnSaveUSB.Location = new System.Drawing.Point(128, 3);
            this.btnSaveUSB.Name = "btnSaveUSB";
            this.btnSaveUSB.Size = new System.Drawing.Size(58, 25);
            this.btnSaveUSB.TabIndex = 2;
            this.btnSaveUSB.Text = "Save USB";
            this.btnSaveUSB.Click += new System.EventHandler(this.btnSaveUSB_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnPrint.Location = new System.Drawing.Point(192, 3);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(58, 25);
            this.btnPrint.TabIndex = 3;
            this.btnPrint.Text = "Print";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // pnlCommand
            // 
            this.pnlCommand.Controls.Add(this.btnGoTest2);
            this.pnlCommand.Controls.Add(this.btnPrint);
            this.pnlCommand.Controls.Add(this.btnSaveUSB);
            this.pnlCommand.Controls.Add(this.btnGoTest);
            this.pnlCommand.Controls.Add(this.btnQuit);
            this.pnlCommand.Location = new System.Drawing.Point(0, 209);
            this.pnlCommand.Name = "pnlCommand";
            this.pnlCommand.Size = new System.Drawing.Size(320, 31);
            // 
            // btnGoTest2
            // 
            this.btnGoTest2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnGoTest2.Location = new System.Drawing.Point(67, 3);
            this.btnGoTest2.Name = "btnGoTest2";
            this.btnGoTest2.Size = new System.Drawing.Size(58, 25);
            this.btnGoTest2.TabIndex = 1;
            this.btnGoTest2.Text = "Go Test 2";
            this.btnGoTest2.Click += new System.EventHandler(this.btnGoTest2_Click);
            // 
            // DebugRelaisTest
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.ControlBox = false;
            this.Controls.Add(this.pnlCommand);
            this.Controls.Add(this.lMessages);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.FullScreen = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DebugRelaisTest";
            this.Text = "v";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.pnlCommand.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }

}
