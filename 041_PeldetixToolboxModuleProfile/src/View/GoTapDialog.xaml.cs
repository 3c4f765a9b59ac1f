using System;
using System.Globalization;
using System.Windows;
using System.Windows.Threading;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.TR;

namespace Peldetix.Toolbox.Module.Profile.View
{
    /// <summary>
    /// One step of the TR Go Tap loop: the user sets the tap changer to the shown tap (directly
    /// or with the device's tap changer output) and confirms, or the timer confirms after its
    /// seconds. NextTap is the tap after this one in the chosen direction (Direction 1 up the list,
    /// -1 down), null at the end of the list. Closing without OK stops the loop.
    /// </summary>
    public partial class GoTapDialog : Window
    {
        private readonly IDriverBase driver;
        private readonly string[] taps;
        private readonly string tap;
        private readonly DispatcherTimer timer;
        private int secondsLeft;

        public GoTapDialog(IDriverBase driver, string[] taps, string tap, bool startTimer, int timerValue, int direction)
        {
            InitializeComponent();
            this.driver = driver;
            this.taps = taps;
            this.tap = tap;
            Owner = Application.Current?.MainWindow;
            txtTap.Text = "Tap: " + tap;
            rbUp.IsChecked = direction >= 0;
            rbDown.IsChecked = direction < 0;
            txtTimer.Text = timerValue.ToString(CultureInfo.InvariantCulture);
            timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            timer.Tick += TimerTick;
            StopExecution = true;
            chkTimer.IsChecked = startTimer;
            Closed += (s, e) => timer.Stop();
        }

        public int Direction => rbDown.IsChecked == true ? -1 : 1;

        public string NextTap
        {
            get
            {
                int index = Array.IndexOf(taps, tap) + Direction;
                return index >= 0 && index < taps.Length ? taps[index] : null;
            }
        }

        public bool StartTimer => chkTimer.IsChecked == true;

        public bool StopExecution { get; private set; }

        public int TimerValue
        {
            get
            {
                return int.TryParse(txtTimer.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) && value > 0 ? value : 0;
            }
        }

        private void TimerChanged(object sender, RoutedEventArgs e)
        {
            timer.Stop();
            txtCountdown.Text = string.Empty;
            if (StartTimer && TimerValue > 0)
            {
                secondsLeft = TimerValue;
                txtCountdown.Text = secondsLeft.ToString(CultureInfo.InvariantCulture);
                timer.Start();
            }
        }

        private void TimerTick(object sender, EventArgs e)
        {
            secondsLeft--;
            txtCountdown.Text = secondsLeft.ToString(CultureInfo.InvariantCulture);
            if (secondsLeft <= 0)
            {
                OkClick(this, null);
            }
        }

        /// <summary>
        /// Moves the tap changer one step with the device's tap changer output (TC2 +1, TC1 -1).
        /// </summary>
        private void SwitchClick(object sender, RoutedEventArgs e)
        {
            (driver as ITRAdapter)?.SetTap(Direction > 0 ? TRTapSetup.Third : TRTapSetup.Second);
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            StopExecution = false;
            Close();
        }

        private void StopClick(object sender, RoutedEventArgs e)
        {
            StopExecution = true;
            Close();
        }
    }
}
