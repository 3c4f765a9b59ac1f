/*
 * Shows the heat run test licenses kept by the HeatRunTestLicenseManager singleton in a table and
 * offers adding, importing and deleting entries. The licenses are copied into an
 * ObservableCollection whose default collection view is exposed for binding. The add and import
 * commands open dialogs through the messenger, and each dialog's close callback, like a confirmed
 * delete, refills that same collection from the manager. Each change of the selected row
 * re-queries the delete command's CanExecute.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using Peldetix.Toolbox.Library.Device;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Data.View.SettingsView;

namespace Peldetix.Toolbox.Module.Data.ViewModel.SettingsViewModel
{
    internal class HeatRunTestSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Bound through LicenseCollectionView, so it is refilled in place rather than replaced; a
        /// new collection would not be seen by the view.
        /// </summary>
        private readonly ObservableCollection<IHeatRunTestLicense> licenseList;
        private readonly IHeatRunTestLicenseManager licenseManger;

        public HeatRunTestSettingsViewModel()
        {
            AddNewCommand = new RelayCommand(AddNewCommandExecuted);
            ImportCommand = new RelayCommand(ImportCommandExecuted);
            DeleteCommand = new RelayCommand(DeleteCommandExecuted, DeleteCommandCanExecute);

            licenseManger = HeatRunTestLicenseManager.Instance;
            licenseList = new ObservableCollection<IHeatRunTestLicense>(licenseManger.GetLicenseCollection());
            LicenseCollectionView = CollectionViewSource.GetDefaultView(licenseList);

            LicenseCollectionView.CurrentChanged += LicenseCollectionView_CurrentChanged;
            // Starts with no row selected, so delete is disabled until the user picks a license.
            LicenseCollectionView.MoveCurrentTo(null);
        }

        public RelayCommand AddNewCommand { get; }

        public RelayCommand DeleteCommand { get; }

        public RelayCommand ImportCommand { get; }

        public ICollectionView LicenseCollectionView { get; }

        #region Commands

        private void AddNewCommandExecuted()
        {
            var view = new HeatRunTestLicenseInputView();
            ShowDialog(view, new Size(300, 220), "License");
        }

        private bool DeleteCommandCanExecute()
        {
            return LicenseCollectionView.CurrentItem != null;
        }

        private void DeleteCommandExecuted()
        {
            if (LicenseCollectionView.CurrentItem == null)
            {
                return;
            }

            // The current item is read when the user answers, not when delete was clicked, and
            // only a Yes removes it, by serial, before the table is reloaded.
            var dialogMessage = new QuestionDialogMessage("Remove license?", r =>
            {
                if (r == MessageBoxResult.Yes)
                {
                    var license = (IHeatRunTestLicense) LicenseCollectionView.CurrentItem;
                    licenseManger.Remove(license.Serial);
                    ReloadTableView();
                }
            }, MessageBoxButton.YesNo);

            MessengerInstance.Send(dialogMessage);
        }

        private void ImportCommandExecuted()
        {
            var view = new ImportLicenseDialogView();
            ShowDialog(view, new Size(600, 183),"TEST");
        }

        private void LicenseCollectionView_CurrentChanged(object sender, EventArgs e)
        {
            DeleteCommand.RaiseCanExecuteChanged();
        }

        private void ReloadTableView()
        {
            licenseList.Clear();

            foreach (var license in licenseManger.GetLicenseCollection())
            {
                licenseList.Add(license);
            }

            // Clearing the selection after a reload also disables delete through the
            // CurrentChanged handler.
            LicenseCollectionView.MoveCurrentTo(null);
        }

        private void ShowDialog(UserControl view, Size size, string title)
        {
            // The dialog result is ignored: the table is reloaded however the dialog was closed,
            // so licenses added inside it show up right away.
            var dialogMessage = new CustomContentDialog(title, size, view, r =>
            {
                ReloadTableView();
            });

            MessengerInstance.Send(dialogMessage);
        }

        #endregion
    }
}
