using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Peldetix.Device.Driver.Flash;

namespace TinyFlashLoaderDev
{
    /// <summary>
    /// Fortschrittsanzeige einer Programmierung: hält den Loader für Port, Board und Image,
    /// zeigt die Meldungen und den Fortschritt des Loaders (Loader.EventProgress).
    /// Aufrufer: StartForm (TinyFlashLoaderDev) und die Board-Updates der Geräte-Firmwares.
    /// </summary>
    public class MainForm : Form
    {
        private ListBox lbMessages;
        private ProgressBar pbProgress;

        public Loader _Loader;

        public MainForm(string ComPort, TargetController.eTargetBoard Board, string A20File)
        {
            InitializeComponent();
            Loader.EventProgress += Loader_EventProgress;
            _Loader = new Loader(ComPort, new TargetController(Board), A20File);
        }

        /// <summary>
        /// Programmiert das Image; true wenn es geschrieben wurde.
        /// </summary>
        public bool Program()
        {
            return _Loader.Programm();
        }

        /// <summary>
        /// Version der Firmware auf dem Board, NaN solange das Board keine lesbare Version meldet.
        /// </summary>
        public float Version
        {
            get
            {
                try
                {
                    return float.Parse(_Loader.GetVersionShort(), NumberStyles.Float, CultureInfo.InvariantCulture);
                }
                catch
                {
                    return float.NaN;
                }
            }
        }

        private void Loader_EventProgress(object sender, ProgressEventArgs e)
        {
            if (e.Message != null)
            {
                lbMessages.Items.Add(e.Message);
                lbMessages.SelectedIndex = lbMessages.Items.Count - 1;
            }
            else
            {
                // -1: Flash-Loader läuft bzw. Download fertig
                pbProgress.Value = Math.Max(0, Math.Min(100, e.Progress));
            }
            Application.DoEvents();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Loader.EventProgress -= Loader_EventProgress;
                if (_Loader != null)
                    _Loader.CloseSerialPort();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbMessages = new ListBox();
            this.pbProgress = new ProgressBar();
            this.SuspendLayout();
            //
            // lbMessages
            //
            this.lbMessages.Location = new Point(4, 4);
            this.lbMessages.Size = new Size(312, 200);
            this.lbMessages.Name = "lbMessages";
            //
            // pbProgress
            //
            this.pbProgress.Location = new Point(4, 210);
            this.pbProgress.Size = new Size(312, 24);
            this.pbProgress.Minimum = 0;
            this.pbProgress.Maximum = 100;
            this.pbProgress.Name = "pbProgress";
            //
            // MainForm
            //
            this.ClientSize = new Size(320, 240);
            this.Controls.Add(this.lbMessages);
            this.Controls.Add(this.pbProgress);
            this.Name = "MainForm";
            this.Text = "TinyFlashLoader";
            this.ResumeLayout(false);
        }
    }
}
