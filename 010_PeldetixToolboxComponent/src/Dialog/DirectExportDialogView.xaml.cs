using System;
using Peldetix.Toolbox.Extensibility;

namespace Peldetix.Toolbox.Component.Dialog
{
    /// <summary>
    /// Export of stored profiles to a device: the connection to the device and the profile selection
    /// share one dialog id, so closing the selection cleans up both.
    /// </summary>
    public partial class DirectExportDialogView : DialogControlBase
    {
        public DirectExportDialogView()
        {
            InitializeComponent();
            DataContext = new DirectExportDialogViewModel(Guid.NewGuid().ToString());
        }
    }
}
