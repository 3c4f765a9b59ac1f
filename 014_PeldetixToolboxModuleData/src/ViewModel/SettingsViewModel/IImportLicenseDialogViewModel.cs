/*
 * Contract for a license import dialog: a command to import and a command to close (given a UI
 * element), a device connection view model, a settable status text and the parent view.
 */
using System.Windows;
using GalaSoft.MvvmLight.Command;
using Peldetix.Toolbox.Component.Dialog;

namespace Peldetix.Toolbox.Module.Data.ViewModel.SettingsViewModel
{
    internal interface IImportLicenseDialogViewModel
    {
        RelayCommand<UIElement> CloseDialogCommand { get; }

        IDeviceConnectionViewModel ConnectionViewModel { get; }

        RelayCommand ImportLicenseCommand { get; }

        string LiceseStatusText { get; set; }

        UIElement ParentView { get; set; }
    }
}
