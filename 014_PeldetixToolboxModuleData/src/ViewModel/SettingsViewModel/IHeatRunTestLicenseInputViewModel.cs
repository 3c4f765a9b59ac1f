/*
 * Contract for a view model that holds a serial and a license string and saves them through a
 * command that takes a UI element.
 */
using System.Windows;
using GalaSoft.MvvmLight.Command;

namespace Peldetix.Toolbox.Module.Data.ViewModel.SettingsViewModel
{
    internal interface IHeatRunTestLicenseInputViewModel
    {
        string License { get; set; }

        RelayCommand<UIElement> SaveCommand { get; }

        string Serial { get; set; }
    }
}
