/*
 * A single-instance debug window that drains DCMessage.Data items from the queue owned by Main
 * into a list box and can save the list as a log file on the USB key. Creating the form turns on
 * Config.DebugMessages and starts a 2-second timer. Each tick refreshes the USB indicator and
 * drains the queue. Quit stops the timer and closes the form, and GetInstance restarts the timer
 * whenever the instance is fetched again.
 */
namespace Peldetix.Firmware.Settings
{
    using Peldetix.Firmware;
    using Peldetix.Firmware.BaseBoards;
    using Peldetix.Firmware.CT1;
    using Peldetix.Library.CE.DeviceControl;
    using Peldetix.Library.CE.Forms;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    public class DebugMessages2 : ExtendedForm
    {
        private static DebugMessages2 _this;
        private Button btnQuit;
        private Button btnSaveUSB;
        private Config _config;
        private IContainer components;
        private Label label1;
        private ListBox lstBox;
        private Timer _Timer;

        /// <summary>
        /// Q returns the queue held by Main. This form only dequeues from it.
        /// </summary>
        private static Queue Q => 
            Main._Queue;

        private DebugMessages2()
        {
            this.InitializeComponent();
            this._config = Config.GetInstance;
            // Debug messages are switched on in the config when the single instance is first
            // built. Nothing in this form switches them off.
            this._config.DebugMessages = true;
            this._Timer = new Timer();
            // 0x7d0 is 2000 ms.
            this._Timer.Interval = 0x7d0;
            this._Timer.Tick += delegate (object o, EventArgs e) {
                // label1 shows "USB" while the USB key directory exists and is blank otherwise.
                this.label1.Text = Directory.Exists(ActualBoard.GetBoard.PathUSBKey) ? "USB" : "";
                this.ProcessQueue();
            };
            this._Timer.Enabled = true;
            // Draining once right away shows queued messages without waiting for the first tick.
            this.ProcessQueue();
        }

        ~DebugMessages2()
        {
        }

        private void btnQuit_Click(object sender, EventArgs e)
        {
            // The timer is stopped before closing. GetInstance re-enables it when the form is
            // requested again.
            this._Timer.Enabled = false;
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        private void btnSaveUSB_Click(object sender, EventArgs e)
        {
            // The file holds the application version with four components first, then one line per
            // list entry. An exception while enumerating is swallowed, so the file may hold only
            // part of the list.
            StringBuilder content = new StringBuilder();
            content.AppendLine(this._config.GetApplicationVersion.ToString(4));
            try
            {
                foreach (object item in this.lstBox.Items)
                {
                    content.AppendLine(item.ToString());
                }
            }
            catch
            {
            }
            IBoard getBoard = ActualBoard.GetBoard;
            Path.Combine(getBoard.PathUSBKey, @"PELDETIX\EXCEPTIONS\");
            // The file goes under Peldetix\logs\ on the USB key. The name pattern has placeholders
            // for the device serial and a yyMMdd_HHmm timestamp.
            StringSaver.SaveString(ActualBoard.GetBoard.PathUSBKey, @"Peldetix\logs\", "LogFile_{0}_{1:yyMMdd_HHmm}.log", content.ToString(), this._config.SerialNumber);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnQuit = new Button();
            this.btnSaveUSB = new Button();
            this.lstBox = new ListBox();
            this.label1 = new Label();
            base.SuspendLayout();
            this.btnQuit.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.btnQuit.Location = new Point(0x105, 0xd9);
            this.btnQuit.Name = "btnQuit";
            this.btnQuit.Size = new Size(0x38, 20);
            this.btnQuit.TabIndex = 1;
            this.btnQuit.Text = "Cancel";
            this.btnQuit.Click += new EventHandler(this.btnQuit_Click);
            this.btnSaveUSB.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.btnSaveUSB.Location = new Point(0xc7, 0xd9);
            this.btnSaveUSB.Name = "btnSaveUSB";
            this.btnSaveUSB.Size = new Size(0x38, 20);
            this.btnSaveUSB.TabIndex = 2;
            this.btnSaveUSB.Text = "Save USB";
            this.btnSaveUSB.Click += new EventHandler(this.btnSaveUSB_Click);
            this.lstBox.Font = new Font("Courier New", 8f, FontStyle.Regular);
            this.lstBox.Location = new Point(2, 2);
            this.lstBox.Name = "lstBox";
            this.lstBox.Size = new Size(0x13b, 0xce);
            this.lstBox.TabIndex = 3;
            this.lstBox.SelectedIndexChanged += new EventHandler(this.lstBox_SelectedIndexChanged);
            this.label1.Location = new Point(3, 0xd9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x21, 20);
            this.label1.Text = "USB";
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.AutoScroll = true;
            base.ClientSize = new Size(320, 240);
            base.ControlBox = false;
            base.Controls.Add(this.label1);
            base.Controls.Add(this.lstBox);
            base.Controls.Add(this.btnSaveUSB);
            base.Controls.Add(this.btnQuit);
            base.FormBorderStyle = FormBorderStyle.None;
            base.FullScreen = false;
            base.MaximizeBox = false;
            base.Name = "DebugMessages2";
            this.Text = "Debug Messasges";
            base.ResumeLayout(false);
        }

        private void lstBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Selecting a row shows its full text in a message box. A NullReferenceException
                // during this is ignored.
                if (this.lstBox.SelectedIndex != -1)
                {
                    MessageBox2.Show("Info", this.lstBox.SelectedItem.ToString(), MessageBoxButtons.OK);
                }
            }
            catch (NullReferenceException)
            {
            }
        }

        private void ProcessQueue()
        {
            try
            {
                while (Q.Count > 0)
                {
                    DCMessage.Data data = (DCMessage.Data)Q.Dequeue();
                    // The category name is padded or cut to exactly 5 characters, e.g. "ERR"
                    // becomes "ERR  " and "WARNING" becomes "WARNI". Messages therefore start in
                    // column 6 of the monospace list.
                    string category = DCMessage.ToCatName(data.Kat).PadRight(5).Substring(0, 5);
                    StringBuilder line = new StringBuilder();
                    line.Append(category);
                    line.Append(data.Message);
                    this.lstBox.Items.Add(line.ToString());
                    // The list is capped at 100 entries, and each add beyond that removes the
                    // oldest entry.
                    if (this.lstBox.Items.Count > 100)
                    {
                        this.lstBox.Items.RemoveAt(0);
                    }
                }
            }
            catch
            {
            }
        }

        public static DebugMessages2 GetInstance
        {
            get
            {
                if (_this == null)
                {
                    _this = new DebugMessages2();
                }
                // The timer is re-enabled on every access because Quit disables it.
                _this._Timer.Enabled = true;
                return _this;
            }
        }
    }
}
