/*
 * Shows a full-screen, topmost form while the device is under host control, and while it is active
 * forwards device events, device messages and message-box texts to the host as text lines through
 * HostDrv.HostWriteLine. LockOut attaches the static handlers and shows the shared form.
 * ReleaseLock detaches the same handlers and hides the form, and the Set Local button calls
 * ReleaseLock. The static isActive flag pairs attaching with detaching, so repeated LockOut calls
 * attach each handler only once and ReleaseLock detaches only what was attached.
 */
using System;
using System.Windows.Forms;
using Peldetix.Library.CTD;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Firmware.Capo.Drivers.DrvHost.CMD;
using DeviceControl = Peldetix.Library.CTD.DeviceControl;

namespace Peldetix.Firmware.Capo.Drivers.DrvHost
{
    public partial class UserLockOut : Library.CE.Forms.ExtendedForm
    {
        /// <summary>
        /// Single shared form, created on first access to GetInstance; LockOut and ReleaseLock both
        /// reach it through that property.
        /// </summary>
        private static UserLockOut _this;
        public static bool isActive;
        /// <summary>
        /// Read by dc_EventNewSettings; while false, settings changes are not sent to the host.
        /// </summary>
        public static bool SendNewSettingsEvents;
        private UserLockOut()
        {
            this.InitializeComponent();
            // Replaces the designer's background with the configured background colour.
            this.BackColor = Library.CE.Settings.Config._config.ColorBackground.Value;
        }
        public static UserLockOut GetInstance
        {
            get
            {
                if (_this == null) _this = new UserLockOut();
                return _this;
            }
        }

        public static void LockOut()
        {
            UserLockOut frm = GetInstance;
            frm.TopMost = true;
            IDeviceControl dc = Main.GetInstance().DC;
            // Without this guard a second LockOut would subscribe every handler again, and each
            // event would then be written to the host twice.
            if (!isActive)
            {
                Library.CE.Forms.MessageBox1.RedirectMessage += MessageBox1_RedirectMessage;
                Library.CE.Forms.MessageBox2.RedirectMessage += MessageBox2_RedirectMessage;
                dc.EventNewSettings += new EventHandler<NewSettingsEventArgs>(dc_EventNewSettings);
                dc.GotResult += new EventHandler<DeviceControl.GotResultEventArgs>(dc_GotResult);
                dc.MeasureStarted += new EventHandler(dc_MeasureStarted);
                dc.MeasureEnded += new EventHandler(dc_MeasureEnded);
                dc.MsgHandler.MessageHandler += MsgHandler_MessageDel;
                isActive = true;
            }
            // Runs on every call, even when the handlers are already attached, so a repeated
            // LockOut shows and repaints the form again.
            frm.Show();
            frm.Refresh();
        }
        static void dc_MeasureStarted(object sender, EventArgs e)
        {
            HostDrv.HostWriteLine(string.Format("{0}", "@*20 Start"));
        }
        static void dc_MeasureEnded(object sender, EventArgs e)
        {
            HostDrv.HostWriteLine(string.Format("{0}", "@*21 End"));
        }

        static void dc_GotResult(object sender, DeviceControl.GotResultEventArgs e)
        {
        }
        static void dc_EventNewSettings(object sender, NewSettingsEventArgs e)
        {
            // The line carries the fixed prefix followed by the changed parameter's ToString text.
            if (SendNewSettingsEvents)
                HostDrv.HostWriteLine(string.Format("{0},{1}", "@*15 Settings,", e.parameter.ToString()));
        }
        /// <summary>
        /// Turns each device message into one host line chosen by its category. Categories with no
        /// case, and Info codes not listed, send nothing.
        /// </summary>
        static void MsgHandler_MessageDel(DCMessage.Data message)
        {
            switch (message.Kat)
            {
                case DCMessage.eMessageCat.Warning:
                    {
                        HostDrv.HostWriteLine("@*12 Wrn,," + message.Message);
                        break;
                    }
                case DCMessage.eMessageCat.Error:
                    {
                        // Error and Exception messages set HostCMD.CMDStartOKSent to true before
                        // the line is written.
                        HostCMD.CMDStartOKSent = true;
                        HostDrv.HostWriteLine("@*11 Err,," + message.Message);
                        break;
                    }
                case DCMessage.eMessageCat.Exception:
                    {
                        if (message.ErrorCode == DCMessage.ExcEmergencyPressed)
                        {
                            HostCMD.CMDStartOKSent = true;
                            HostDrv.HostWriteLine("@*10 Exc,," + message.Message);
                        }
                        else
                        {
                            HostCMD.CMDStartOKSent = true;
                            HostDrv.HostWriteLine("@*10 Exc,," + message.Message);
                        }
                        break;
                    }
                case DCMessage.eMessageCat.Info:
                    {
                        // The Safety and HVGnd lines expect message.Obj to be an object array with
                        // at least two elements; the second element's text is appended to the
                        // line.
                        if (message.ErrorCode == DCMessage.DataSafetySwitchPressed)
                            HostDrv.HostWriteLine("@*30 Safety," + ((object[])message.Obj)[1].ToString());
                        else if (message.ErrorCode == CAPOMessage.DataHVGndOpen)
                            HostDrv.HostWriteLine("@*31 HVGnd," + ((object[])message.Obj)[1].ToString());
                        else if (message.ErrorCode == CAPOMessage.DataOOCResults)
                        {
                        }
                        else if (message.ErrorCode.Code == 1001)
                        {

                        }
                        break;
                    }
                default:
                    break;
            }
        }

        static void MessageBox1_RedirectMessage(string Title, string Message)
        {
            // Only "\r\n" pairs become spaces, so a multi-line message stays on one host line; a
            // lone "\n" and the title pass unchanged.
            HostDrv.HostWriteLine(string.Format("{0},{1},{2}", "@*13 Msg", Title, Message.Replace("\r\n", " ")));
        }

        static void MessageBox2_RedirectMessage(string Title, string Message)
        {
            HostDrv.HostWriteLine(string.Format("{0},{1},{2}", "@*13 Msg", Title, Message.Replace("\r\n", " ")));
        }

        /// <summary>
        /// A new delegate for the same static method compares equal to the one added in LockOut, so
        /// each -= removes the matching subscription. When the form is not active, the only effect
        /// is hiding the form.
        /// </summary>
        public static void ReleaseLock()
        {
            if (isActive)
            {
                IDeviceControl dc = Main.GetInstance().DC;
                Library.CE.Forms.MessageBox1.RedirectMessage -= MessageBox1_RedirectMessage;
                Library.CE.Forms.MessageBox2.RedirectMessage -= MessageBox2_RedirectMessage;
                dc.EventNewSettings -= new EventHandler<NewSettingsEventArgs>(dc_EventNewSettings);
                dc.GotResult -= new EventHandler<DeviceControl.GotResultEventArgs>(dc_GotResult);
                dc.MeasureEnded -= new EventHandler(dc_MeasureEnded);
                dc.MeasureStarted -= new EventHandler(dc_MeasureStarted);
                dc.MsgHandler.MessageHandler -= MsgHandler_MessageDel;
                isActive = false;
            }
            GetInstance.Hide();
        }

        private void btnSetLocal_Click(object sender, EventArgs e)
        {
            // The notice goes out only while handlers are attached, so clicking again after a
            // release sends nothing.
            if (isActive)
                HostDrv.HostWriteLine("@*19 Set to Local");
            ReleaseLock();
        }
    }
}
