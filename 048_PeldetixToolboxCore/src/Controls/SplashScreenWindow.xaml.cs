using System.Windows;
using System.Windows.Threading;

namespace Peldetix.Toolbox.Core.Controls
{
    /// <summary>
    /// Splash screen shown on its own STA thread during start-up. The start-up steps run on the
    /// main thread, so every member marshals to the splash thread's dispatcher.
    /// </summary>
    public partial class SplashScreenWindow : Window, ISplashScreenWindow
    {
        private volatile bool splashIsActive;

        public SplashScreenWindow()
        {
            InitializeComponent();
            splashIsActive = true;
        }

        public bool SplashIsActive => splashIsActive;

        public void SetProgress(string action, int progressValue)
        {
            Dispatcher.Invoke(() =>
            {
                actionText.Text = action;
                progress.Value = progressValue;
            });
        }

        /// <summary>
        /// Closes the splash and ends the message loop of its thread.
        /// </summary>
        public void LoadComplete()
        {
            splashIsActive = false;
            Dispatcher.Invoke(() =>
            {
                Close();
                Dispatcher.InvokeShutdown();
            });
        }

        public void Minimize()
        {
            Dispatcher.Invoke(() => WindowState = WindowState.Minimized);
        }

        public void Restore()
        {
            Dispatcher.Invoke(() => WindowState = WindowState.Normal);
        }
    }
}
