/*
 * Shows a full-screen, topmost form while the host holds the unit locked out. During that time it
 * forwards message-box texts and selected TR messages to the host as lines that start with "*".
 * LockOut attaches three handlers, guarded by isActive, and shows the form. ReleaseLock detaches
 * them and hides the form. Pressing Set Local tells the host and then releases the lock. One form
 * instance from GetInstance is reused across lock cycles.
 */
using System;
using System.Windows.Forms;
using Peldetix.Library.CE.Forms;
using MessageBox1 = Peldetix.Library.CE.Forms.MessageBox1;
using MessageBox2 = Peldetix.Library.CE.Forms.MessageBox2;
using Peldetix.Library.TR;
using System.Drawing;

namespace Peldetix.Firmware.TR.Drivers.DrvHost
{
    public class UserLockOut : ExtendedForm
    {
        private static UserLockOut _this;
        /// <summary>
        /// Is true while the handlers are attached. It keeps repeated LockOut calls from
        /// subscribing again, which would send each message to the host more than once.
        /// </summary>
        internal static bool isActive;

        private UserLockOut()
        {
            InitializeComponent();
            this.BackColor = Peldetix.Firmware.TR.Config.GetInstance.ColorBackground.Value;
        }
        public static UserLockOut GetInstance
        {
            get
            {
                if (_this == null)
                {
                    _this = new UserLockOut();
                }
                return _this;
            }
        }

        /// <summary>
        /// May be called repeatedly: only a call made while inactive subscribes, but every call
        /// brings the form to the top, shows it and refreshes it.
        /// </summary>
        public static void LockOut()
        {
            UserLockOut sf = UserLockOut.GetInstance;
            sf.TopMost = true;
            if (!UserLockOut.isActive)
            {
                MessageBox1.RedirectMessage 
                    += new MessageBox1.delRedirectedMessage(MessageBox1_RedirectMessage);
                MessageBox2.RedirectMessage 
                    += new Library.CE.Forms.MessageBox2.delRedirectedMessage(MessageBox2_RedirectMessage);

                Main.GetInstance().DC.MsgHandler.MessageHandler +=new TRMessage.delMessageHandler(MsgHandler_MessageDel);
                
                UserLockOut.isActive = true;
            }
            sf.Show(); sf.Refresh();
        }

        /// <summary>
        /// Warnings go to the host as "*8 Warn,", abortions and inhibits as "*8 Err," after
        /// CMDStartOKSent is set, and tap-switch data as "*7 TapInput,". Other categories and other
        /// data codes are dropped.
        /// </summary>
        private static void MsgHandler_MessageDel(TRMessage.Data message)
        {
            if (message.Kat == TRMessage.eMessageCat.Warning)
            {
                HostDrv.LastCmdHost.WriteLine("*8 Warn," + message.Message);

            }
            else if (message.Kat == TRMessage.eMessageCat.Abortion || message.Kat == TRMessage.eMessageCat.Inhibit)
            {
                Firmware.TR.Drivers.DrvHost.CMD.HostCMD.CMDStartOKSent = true;
                HostDrv.LastCmdHost.WriteLine("*8 Err," + message.Message);
            }
            else if (message.Kat == TRMessage.eMessageCat.Data)
            {
                if (message.ErrorCode == TRMessage.DataTapSwitch)
                {
                    // Obj is cast to object[], and the text of its first element is sent.
                    HostDrv.LastCmdHost.WriteLine("*7 TapInput," + ((object[])message.Obj)[0].ToString());
                }

            }
        }
        
        private static void MessageBox1_RedirectMessage(string Title, string Message)
        {
            // CRLF pairs are replaced by spaces so that a multi-line message box text fits on one
            // host line.
            HostDrv.HostWriteLine(string.Format("{0},{1},{2}", "*9 Msg", Title, Message.Replace("\r\n"," ")));
        }
        private static void MessageBox2_RedirectMessage(string Title, string Message)
        {
            HostDrv.HostWriteLine(string.Format("{0},{1},{2}", "*9 Msg", Title, Message.Replace("\r\n", " ")));
        }

        /// <summary>
        /// Removing a newly created delegate still detaches the handler, because delegate equality
        /// compares target and method. The form is hidden even if the lock was not active.
        /// </summary>
        public static void ReleaseLock()
        {
            if (UserLockOut.isActive)
            {
                MessageBox1.RedirectMessage-=new MessageBox1.delRedirectedMessage(MessageBox1_RedirectMessage);
                Library.CE.Forms.MessageBox2.RedirectMessage -= new MessageBox2.delRedirectedMessage(MessageBox2_RedirectMessage);

                Main.GetInstance().DC.MsgHandler.MessageHandler -= new TRMessage.delMessageHandler(MsgHandler_MessageDel);
                UserLockOut.isActive = false;
            }
            GetInstance.Hide();
        }

        /// <summary>
        /// "*19 Set to Local" is sent only when the lock was active, but the release runs in either
        /// case.
        /// </summary>
        private void btnSetLocal_Click(object sender, EventArgs e)
        {
            if (UserLockOut.isActive)
            {
                HostDrv.HostWriteLine("*19 Set to Local");
            }
            ReleaseLock();
        }


        #region [ Standart Code ]

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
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

        #region Vom Windows Form-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSetLocal = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnSetLocal
            // 
            this.btnSetLocal.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnSetLocal.Location = new System.Drawing.Point(85, 84);
            this.btnSetLocal.Name = "btnSetLocal";
            this.btnSetLocal.Size = new System.Drawing.Size(146, 52);
            this.btnSetLocal.TabIndex = 0;
            this.btnSetLocal.Text = "Set Local";
            this.btnSetLocal.Click += new System.EventHandler(this.btnSetLocal_Click);
            // 
            // UserLockOut
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(368, 265);
            this.ControlBox = false;
            this.Controls.Add(this.btnSetLocal);
            this.FullScreen = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserLockOut";
            this.Text = "Debug Messages";
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        #endregion

        private Button btnSetLocal;


        #endregion

    }
}
