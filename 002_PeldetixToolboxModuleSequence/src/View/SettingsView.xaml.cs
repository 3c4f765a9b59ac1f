using System.Windows.Controls;
using Peldetix.Toolbox.Module.Sequence.ViewModel;

namespace Peldetix.Toolbox.Module.Sequence.View
{
    /// <summary>
    /// Einstellungen des Sequenz-Moduls: Verzögerung vor/nach jeder Anweisung und die
    /// E-Mail-Benachrichtigung.
    /// </summary>
    public partial class SettingsView : UserControl
    {
        public SettingsView()
        {
            InitializeComponent();
            DataContext = new SettingsViewModel();
        }
    }
}
