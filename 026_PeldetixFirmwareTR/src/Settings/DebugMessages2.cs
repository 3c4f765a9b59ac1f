/*
 * Shows debug messages taken from a queue shared with Main in a list of at most 300 lines, and can
 * write that list to a log file on the USB key. One shared form instance is created on first use,
 * and its constructor switches debug messages on in Config. While the dialog is open, a one-second
 * timer drains the queue into the list; the timer stops when the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.Library.CE.Forms;
using Peldetix.Library.TR;

namespace Peldetix.Firmware.TR.Settings
{
    public class DebugMessages2 : ExtendedForm
    {
        private System.ComponentModel.IContainer components;
        private Button btnQuit;
        private Button btnSaveUSB;
        private ListBox lstBox;

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer Code
        private void InitializeComponent()
        {
            this.btnQuit = new System.Windows.Forms.Button();
            this.btnSaveUSB = new System.Windows.Forms.Button();
            this.lstBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // btnQuit
            // 
            this.btnQuit.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnQuit.Location = new System.Drawing.Point(261, 217);
            this.btnQuit.Name = "btnQuit";
            this.btnQuit.Size = new System.Drawing.Size(56, 20);
            this.btnQuit.TabIndex = 1;
            this.btnQuit.Text = "Cancel";
            this.btnQuit.Click += new System.EventHandler(this.btnQuit_Click);
            // 
            // btnSaveUSB
            // 
            this.btnSaveUSB.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnSaveUSB.Location = new System.Drawing.Point(199, 217);
            this.btnSaveUSB.Name = "btnSaveUSB";
            this.btnSaveUSB.Size = new System.Drawing.Size(56, 20);
            this.btnSaveUSB.TabIndex = 2;
            this.btnSaveUSB.Text = "Save USB";
            this.btnSaveUSB.Click += new System.EventHandler(this.btnSaveUSB_Click);
            // 
            // lstBox
            // 
            this.lstBox.Font = new System.Drawing.Font("Courier New", 8F, System.Drawing.FontStyle.Regular);
            this.lstBox.Location = new System.Drawing.Point(2, 2);
            this.lstBox.Name = "lstBox";
            this.lstBox.Size = new System.Drawing.Size(315, 206);
            this.lstBox.TabIndex = 3;
            this.lstBox.SelectedIndexChanged += new System.EventHandler(this.lstBox_SelectedIndexChanged);
            // 
            // DebugMessages
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.ControlBox = false;
            this.Controls.Add(this.lstBox);
            this.Controls.Add(this.btnSaveUSB);
            this.Controls.Add(this.btnQuit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.FullScreen = false;
            this.MaximizeBox = false;
            this.Name = "DebugMessages2";
            this.Text = "Debug Messasges";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// A non-generic queue whose items are cast to TRMessage.Data when they are read.
        /// </summary>
        private static Queue Q { get { return Main._Queue; } }
        private System.Windows.Forms.Timer _Timer = new System.Windows.Forms.Timer();

        private static DebugMessages2 _this;
        private Config _config;

        private DebugMessages2()
            : base()
        {
            InitializeComponent();
            _config = Config.GetInstance;
            _config.DebugMessages = true;

            _Timer = new System.Windows.Forms.Timer();
            _Timer.Interval = 1000;
            _Timer.Tick += (s, e) => ProcessQueue();
        }


        /// <summary>
        /// Hides the base ShowDialog. The queue is drained once before showing, so waiting messages
        /// appear at once instead of after the first tick.
        /// </summary>
        public DialogResult ShowDialog()
        {
            _Timer.Enabled = true;
            ProcessQueue();
            DialogResult d = base.ShowDialog();
            _Timer.Enabled = false;
            return d;
        }
        public static DebugMessages2 GetInstance
        {
            get
            {
                if (_this == null)
                {
                    _this = new DebugMessages2();
                }
                return _this;
            }
        }

        /// <summary>
        /// Each line is the category name, padded or cut to exactly five characters, followed by
        /// the message text. Any exception ends the loop silently and leaves the remaining items
        /// queued for the next tick.
        /// </summary>
        private void ProcessQueue()
        {
            try
            {
                while (Q.Count > 0)
                {
                    string Cat, Msg;
                    TRMessage.Data d = (TRMessage.Data)Q.Dequeue();
                    Cat = TRMessage.ToCatName(d.Kat).PadRight(5).Substring(0, 5);
                    Msg = d.Message;
                    lstBox.Items.Add(Cat + Msg); // 5 + Msg
                    if (lstBox.Items.Count > 300)
                    {
                        lstBox.Items.RemoveAt(0);
                    }
                }
            }
            catch
            {
            }
        }

        private void btnQuit_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Shows the chosen line in full. When the selection is cleared, SelectedItem is null and
        /// the resulting exception is ignored.
        /// </summary>
        private void lstBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                MessageBox2.Show("Info", lstBox.SelectedItem.ToString(), MessageBoxButtons.OK);
            }
            catch (NullReferenceException)
            {
            }
        }

        /// <summary>
        /// The saved text starts with the four-part application version, followed by one line per
        /// list entry, oldest first. It goes under Peldetix\logs\ on the USB key, using a file name
        /// pattern with a yyMMdd_HHmm field, and the serial number is passed along with it.
        /// </summary>
        private void btnSaveUSB_Click(object sender, EventArgs e)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendLine(_config.GetApplicationVersion.ToString(4));
            try
            {
                foreach (object o in lstBox.Items)
                {
                    sb.AppendLine(o.ToString());
                }
            }
            catch { }
            Peldetix.Firmware.BaseBoards.IBoard b = Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard;
            string DirName = System.IO.Path.Combine(b.PathUSBKey, @"PELDETIX\EXCEPTIONS\");
            StringSaver.SaveString(BaseBoards.ActualBoard.GetBoard.PathUSBKey, @"Peldetix\logs\",
                                        "LogFile_{0}_{1:yyMMdd_HHmm}.log", sb.ToString(), _config.SerialNumber);
        }
    }


}
