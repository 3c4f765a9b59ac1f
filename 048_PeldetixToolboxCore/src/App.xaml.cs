using System.Windows;

namespace Peldetix.Toolbox.Core
{
    /// <summary>
    /// The WPF application of tbase.exe. It has no Main of its own: StartUp.Main creates the
    /// AppController, which creates this application and runs it with the main window.
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
        }
    }
}
