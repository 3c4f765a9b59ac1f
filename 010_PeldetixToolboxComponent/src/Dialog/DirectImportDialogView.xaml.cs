using System;
using Peldetix.Toolbox.Extensibility;

namespace Peldetix.Toolbox.Component.Dialog
{
    /// <summary>
    /// Import of profiles and measurements from a device: the import lists fill once the connection
    /// hands its driver to the import model.
    /// </summary>
    public partial class DirectImportDialogView : DialogControlBase
    {
        public DirectImportDialogView()
        {
            InitializeComponent();
            DataContext = new DirectImportDialogViewModel(Guid.NewGuid().ToString());
        }
    }
}
