using System;
using System.Drawing;
using System.Windows.Forms;

namespace Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base
{
    /// <summary>
    /// Window shown between the taps of a tap changer run: it tells what the run waits for (State);
    /// Go measures the tap without waiting for the tap changer input, Stop ends the run.
    /// </summary>
    public class TapControl : Form
    {
        private readonly Label lblState = new Label { Location = new Point(12, 12), Size = new Size(260, 20) };
        private readonly Button btnGo = new Button { Text = "Go", Location = new Point(116, 44), Size = new Size(75, 24) };
        private readonly Button btnStop = new Button { Text = "Stop", Location = new Point(197, 44), Size = new Size(75, 24) };

        public TapControl()
        {
            Text = "Tap Changer";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(284, 80);
            TopMost = true;
            ShowInTaskbar = false;
            Controls.Add(lblState);
            Controls.Add(btnGo);
            Controls.Add(btnStop);
            btnGo.Click += delegate { Go = true; };
            btnStop.Click += delegate { Stop = true; };
        }

        public bool Go { get; private set; }

        public bool Stop { get; private set; }

        public string State
        {
            get { return lblState.Text; }
            set { lblState.Text = value; }
        }

        /// <summary>
        /// Clears Go and Stop before the next tap.
        /// </summary>
        public void Reset()
        {
            Go = false;
            Stop = false;
        }
    }
}
