/*
 * Shows a full-screen lock form while the PC controls the device. LockOut attaches three static
 * handlers and shows the form, and ReleaseLock detaches them and hides it. The static isActive
 * flag keeps attaching and detaching paired, so repeated LockOut calls never attach twice. While
 * the form is locked, texts from message boxes are forwarded to the host as one line each, and
 * device messages are forwarded with a prefix for their category. The Set Local button tells the
 * host about the change and then releases the lock.
 */
using System;
using System.Windows.Forms;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Firmware.CT1.Drivers.DrvHost.CMD;

namespace Peldetix.Firmware.CT1.Drivers.DrvHost
{
    /// <summary>
    /// Vollbild-Sperre, solange der PC das Gerät fernsteuert (Remote). Meldungen der Messboxen und
    /// des Geräts gehen solange an den PC; "Set Local" gibt das Gerät wieder frei.
    /// </summary>
    public class UserLockOut : ExtendedForm
    {
        /// <summary>
        /// Created on the first GetInstance call and kept afterwards, so the same form is shown and
        /// hidden again on each lock.
        /// </summary>
        private static UserLockOut _this;
        /// <summary>
        /// True only between a LockOut and the next ReleaseLock, which is while the three handlers
        /// are attached.
        /// </summary>
        internal static bool isActive;

        private UserLockOut()
        {
            InitializeComponent();
            this.BackColor = Config.GetInstance.ColorBackground.Value;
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

        public static void LockOut()
        {
            UserLockOut sf = UserLockOut.GetInstance;
            // TopMost is set again on every call so the form comes back above other windows, even
            // when it is only being re-shown.
            sf.TopMost = true;
            // Handler nur einmal anhängen
            if (!UserLockOut.isActive)
            {
                MessageBox1.RedirectMessage += new MessageBox1.delRedirectedMessage(MessageBox_RedirectMessage);
                MessageBox2.RedirectMessage += new MessageBox2.delRedirectedMessage(MessageBox_RedirectMessage);
                Main.GetInstance().DC.MsgHandler.MessageHandler += new DCMessage.delMessageHandler(MsgHandler_MessageDel);
                UserLockOut.isActive = true;
            }
            // Refresh paints the form at once instead of waiting for the message loop.
            sf.Show(); sf.Refresh();
        }

        /// <summary>
        /// Gerätemeldungen an den PC: Ausnahmen als @*10, Fehler als @*11, Warnungen als @*12.
        /// </summary>
        private static void MsgHandler_MessageDel(DCMessage.Data message)
        {
            // Categories other than these three are not forwarded to the host.
            switch (message.Kat)
            {
                case DCMessage.eMessageCat.Exception:
                    // CMDStartOKSent is set for exceptions and errors but not for warnings.
                    HostCMD.CMDStartOKSent = true;
                    HostDrv.HostWriteLine(HostDrv.RSP_ASYNC_EXC_Int + message.Message);
                    break;
                case DCMessage.eMessageCat.Error:
                    HostCMD.CMDStartOKSent = true;
                    HostDrv.HostWriteLine(HostDrv.RSP_ASYNC_ERR_Int + message.Message);
                    break;
                case DCMessage.eMessageCat.Warning:
                    HostDrv.HostWriteLine(HostDrv.RSP_ASYNC_WRN_Int + message.Message);
                    break;
            }
        }

        private static void MessageBox_RedirectMessage(string Title, string Message)
        {
            // Zeilenumbrüche werden Leerzeichen, damit die Meldung eine Zeile bleibt
            HostDrv.HostWriteLine(string.Format("{0},{1},{2}", HostDrv.RSP_ASYNC_MSG, Title, Message.Replace("\r\n", " ")));
        }

        public static void ReleaseLock()
        {
            if (UserLockOut.isActive)
            {
                // Removing a newly created delegate still works, because delegates compare equal
                // when their method and target match, and here the method is static.
                MessageBox1.RedirectMessage -= new MessageBox1.delRedirectedMessage(MessageBox_RedirectMessage);
                MessageBox2.RedirectMessage -= new MessageBox2.delRedirectedMessage(MessageBox_RedirectMessage);
                Main.GetInstance().DC.MsgHandler.MessageHandler -= new DCMessage.delMessageHandler(MsgHandler_MessageDel);
                UserLockOut.isActive = false;
            }
            // The form is hidden even when the lock was not active.
            GetInstance.Hide();
        }

        private void btnSetLocal_Click(object sender, EventArgs e)
        {
            // Der PC erfährt vom Wechsel nur, wenn die Sperre aktiv war
            if (UserLockOut.isActive)
            {
                HostDrv.HostWriteLine(HostDrv.RSP_ASYNC_SETLOCAL);
            }
            ReleaseLock();
        }

        /// <summary>
        /// The form is full screen and has no control box, so this button is the only way on the
        /// device to leave the lock.
        /// </summary>
        private Button btnSetLocal;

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
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.ControlBox = false;
            this.Controls.Add(this.btnSetLocal);
            this.FullScreen = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserLockOut";
            this.Text = "Remote";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
