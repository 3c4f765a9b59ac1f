using System.Windows;
using Peldetix.Toolbox.Extensibility;
using Peldetix.Toolbox.Module.Profile.ViewModel;

namespace Peldetix.Toolbox.Module.Profile.View
{
    /// <summary>
    /// Choice of the removable drives a profile is exported to. The dialog result is the view
    /// model, whose Result lists the chosen drives (empty when cancelled).
    /// </summary>
    public partial class UsbExportHandler : DialogControlBase
    {
        public UsbExportHandler()
        {
            InitializeComponent();
            var model = new UsbExportHandlerViewModel();
            DataContext = model;
            DialogResult = new object[] { model };
            model.CloseDialog += (s, e) => Window.GetWindow(this)?.Close();
        }
    }
}
