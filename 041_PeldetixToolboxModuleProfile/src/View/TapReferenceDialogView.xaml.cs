using System.Data;
using System.Windows;
using Peldetix.Toolbox.Extensibility;
using Peldetix.Toolbox.Module.Profile.ViewModel;

namespace Peldetix.Toolbox.Module.Profile.View
{
    /// <summary>
    /// The tap reference wizard of a winding system. The dialog result is the view model
    /// (IsCanceled, Data, ConfigurationString).
    /// </summary>
    public partial class TapReferenceDialogView : DialogControlBase
    {
        public TapReferenceDialogView(DataTable data, string savedConfiguration)
        {
            InitializeComponent();
            var model = new TapReferenceDialogViewModel(data, savedConfiguration);
            DataContext = model;
            DialogResult = new object[] { model };
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this)?.Close();
        }
    }
}
