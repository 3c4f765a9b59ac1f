/*
 * Lets the user choose removable drives for an export. At construction it lists ready removable
 * drives, then a RemovableDeviceWatcher reports insertions and removals. Each change builds a copy
 * of SelectionSource and swaps it in on the UI scheduler, instead of editing the bound collection
 * in place. When exactly one drive is listed, it is checked automatically. OK appends the checked
 * drive names to Result and Cancel clears it; both raise CloseDialog. ItemCheckedCommand must be
 * invoked on each check change so OK's enabled state is re-evaluated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Interop;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.USB;
using Peldetix.Toolbox.Module.Profile.Common;
using System.Collections.ObjectModel;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
	public class UsbExportHandlerViewModel : ViewModelBase
	{
		private IRemovableDeviceWatcher driveWatcher;

		public UsbExportHandlerViewModel()
		{
            // Created first because InitializeSelectionSource calls SetFirstDriveSelected, which
            // locks on it; lock on a null reference throws ArgumentNullException.
            mlock = new object();
			InitializeSelectionSource();
			InitializeCommands();
			InitializeDriveWatch();
			Result = new List<string>();
		}

		public event EventHandler CloseDialog;

		public RelayCommand CancelCommand { get; private set; }

		public RelayCommand ItemCheckedCommand { get; private set; }

		public RelayCommand OkCommand { get; private set; }

		public List<string> Result { get; }

		public ObservableCollection<RemovableDriveSelection> SelectionSource { get; set; }

		private void DriveWatcherOnDeviceConnected(object sender, RemovableDeviceEventArgs e)
		{
			// Drives are matched by prefix of DriveInfo.Name, which ends in a separator such as
			// "E:\". SingleOrDefault throws if more than one entry matches.
			var existing = SelectionSource.SingleOrDefault(d => d.DriveName.StartsWith(e.DriveName));
            // The copy holds the same items, so the view keeps its current check states after the
            // swap.
            var newSelSource = new ObservableCollection<RemovableDriveSelection>(SelectionSource.ToList());

			if (existing == null)
			{
                // Only a ready removable drive whose name starts with the reported name is added;
                // a drive that is not ready yet adds nothing.
                var newDrive = DriveInfo.GetDrives().Where(d => d.IsReady == true).Where(d => d.DriveType == DriveType.Removable).Where(d => d.Name.StartsWith(e.DriveName));
                if (newDrive.Count() > 0)
				{


					var driveInfo = newDrive.First();
                    var sel = new RemovableDriveSelection()
                    {
                        DisplayExpression = 
                                String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} ({1})", driveInfo.VolumeLabel, driveInfo.Name),
                        DriveName = driveInfo.Name,
                        IsSelected = false
                    };
                    newSelSource.Add(sel);

					TaskHelper.WaitIfNotMainThread(TaskHelper.RunFromUiTaskSchedulerAsync(() =>
					{
                        this.SelectionSource = newSelSource;

                        RaisePropertyChanged(() => SelectionSource);                    
					}, GetType(), "RemovableDeviceEventArgs"));
				}

			}

			// Runs even when the drive was already listed.
			SetFirstDriveSelected();
		}
		private void DriveWatcherOnDeviceRemoved(object sender, RemovableDeviceEventArgs e)
		{
            var newSelSource = new ObservableCollection<RemovableDriveSelection>(SelectionSource.ToList());
            // The match is found in the current collection and removed from the copy, which was
            // filled from the same items.
            var toRemove = SelectionSource.SingleOrDefault(d => d.DriveName.StartsWith(e.DriveName));
            if(toRemove != null)
			    newSelSource.Remove(toRemove);
           
            // Unlike insertion, no auto-selection follows a removal.
            TaskHelper.RunFromUiTaskSchedulerAsync(() =>
			{
                this.SelectionSource = newSelSource;
                RaisePropertyChanged(() => SelectionSource);
            }, GetType(), "RemovableDeviceEventArgs");
        }

		private void InitializeCommands()
		{
            OkCommand =  new RelayCommand(OnOkCommandExecuted, OkCommandCanExecute);
            CancelCommand =  new RelayCommand(OnCancelCommandExecuted);
            ItemCheckedCommand =  new RelayCommand(OnitemCheckedCommandExecuted);
        }

		private void InitializeDriveWatch()
		{
			driveWatcher = new RemovableDeviceWatcher(RemovableDeviceEventType.Inserted | RemovableDeviceEventType.Removed);
			driveWatcher.OnDeviceConnected += DriveWatcherOnDeviceConnected;
			driveWatcher.OnDeviceRemoved += DriveWatcherOnDeviceRemoved;
		}

		private void InitializeSelectionSource()
		{
            // The null check lets the method keep an existing collection and only append to it.
            if(SelectionSource == null)
			    SelectionSource = new ObservableCollection<RemovableDriveSelection>();

            lock (SelectionSource)
            {
                foreach (var driveInfo in DriveInfo.GetDrives().Where(d => d.IsReady == true).Where(d => d.DriveType == DriveType.Removable))
                {
                    var sel = new RemovableDriveSelection()
                    {
                        DisplayExpression = driveInfo.VolumeLabel + " (" + driveInfo.RootDirectory.Name + ")",
                        DriveName = driveInfo.Name,
                        IsSelected = false
                    };

                    this.SelectionSource.Add(sel);
                }
            }
            SetFirstDriveSelected();
		}

		/// <summary>
		/// OK is enabled only while at least one drive is checked; an empty list keeps it disabled.
		/// </summary>
		private bool OkCommandCanExecute()
		{
			var ret = false;
			foreach (var sel in SelectionSource)
			{
				if (sel.IsSelected)
				{
					ret = true;
					break;
				}
			}
			return ret;
		}

		private void OnCancelCommandExecuted()
		{
			// Clearing Result lets the caller treat an empty list as a cancelled dialog.
			Result.Clear();
			CloseDialog?.Invoke(this, EventArgs.Empty);
		}

		private void OnitemCheckedCommandExecuted()
		{
			OkCommand.RaiseCanExecuteChanged();
		}

		private void OnOkCommandExecuted()
		{
			// AddRange appends, so Result keeps any names added before.
			Result.AddRange(SelectionSource.Where(s => s.IsSelected).Select(s => s.DriveName));
			CloseDialog?.Invoke(this, EventArgs.Empty);
		}

		// Ensures, that one drive is checked, if the sources count is one
		private void SetFirstDriveSelected()
		{			
			lock (mlock) {
                // With zero or several drives, existing check states are left untouched.
                if (SelectionSource.Count == 1)
                {
                    SelectionSource.First().IsSelected = true;
                }
			}
		}

        private readonly object mlock;
	}
}
