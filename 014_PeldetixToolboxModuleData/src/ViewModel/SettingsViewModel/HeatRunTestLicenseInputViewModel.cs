/*
 * Lets the user enter a serial number and a license code and, once the shared RentTime instance
 * accepts the pair, records a heat run test license for that serial in the
 * HeatRunTestLicenseManager singleton and closes the dialog window. Both property setters re-raise
 * the save command's CanExecuteChanged, so the save button is re-evaluated on every edit.
 */
using System;
using System.Windows;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using Peldetix.Device.Driver.Helpers;
using Peldetix.Toolbox.Library.Device;
using static Peldetix.Toolbox.Library.LicenseCode.RentTimeWRxx;

namespace Peldetix.Toolbox.Module.Data.ViewModel.SettingsViewModel
{
    internal class HeatRunTestLicenseInputViewModel : ViewModelBase, IHeatRunTestLicenseInputViewModel
    {
        private string license;
        private readonly RentTime renttime;

        private string serial;

        public HeatRunTestLicenseInputViewModel()
        {
            renttime = RentTime.GetInstance();
            SaveCommand = new RelayCommand<UIElement>(SaveCommandExecuted, SaveCommandCanExecute);
        }

        public string License
        {
            get => license;

            set
            {
                license = value;
                RaisePropertyChanged("License");
                SaveCommand.RaiseCanExecuteChanged();
            }
        }

        public RelayCommand<UIElement> SaveCommand { get; }

        public string Serial
        {
            get => serial;

            set
            {
                serial = value;
                RaisePropertyChanged("Serial");
                SaveCommand.RaiseCanExecuteChanged();
            }
        }

        #region Command

        /// <summary>
        /// Enabled only while RentTime.CheckLicense accepts the current License and Serial pair;
        /// both fields are null until the first edit.
        /// </summary>
        private bool SaveCommandCanExecute(UIElement ui)
        {
            return renttime.CheckLicense(License, Serial);
        }

        private void SaveCommandExecuted(UIElement ui)
        {
            // The entered license text is not stored; the record holds the serial passed through
            // DriverHelper.GetValidSerialNumber, the current time and a fixed count of 999.
            var license = HeatRunTestLicense.Create(DriverHelper.GetValidSerialNumber(Serial), DateTime.Now, 999);
            HeatRunTestLicenseManager.Instance.Add(license);

            if (ui != null)
            {
                Window.GetWindow(ui).Close();
            }
        }

        #endregion
    }
}
