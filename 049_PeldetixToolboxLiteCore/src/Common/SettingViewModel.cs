/*
 * Backs the settings window. Each option is read from and written to a registry key under the
 * current user, except auto-update, which lives in application settings and is saved on every
 * change. Commands open file or folder dialogs and store a confirmed choice through the matching
 * property. Path setters write and raise PropertyChanged only when the new value differs from the
 * stored one. Report path setters first require the file to exist; otherwise they send an error
 * message on MessengerToken for the view to show and leave the stored path as it was.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Win32;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Lite.Core.Properties;

namespace Peldetix.Toolbox.Lite.Core.Common
{
	internal class SettingViewModel : ViewModelBase
	{
		/// <summary>
		/// The view registers for ErrorDialogMessage with this same token, which ties the error
		/// dialogs to this window.
		/// </summary>
		public const string MessengerToken = "settings";

		public SettingViewModel()
		{
			SelectDataFolderCommand = new RelayCommand(SelectDataFolderCommandExecuted);
			SelectImageFileCommand = new RelayCommand(SelectLogoImageCommandExecuted);
			SelectTrReportFileCommand = new RelayCommand(SelectTrReportFileCommandExecuted);
			SelectWrReportFileCommand = new RelayCommand(SelectWrReportFileCommandExecuted);
			SelectCtReportFileCommand = new RelayCommand(SelectCtReportFileCommandExecuted);
			SelectCapoReportFileCommand = new RelayCommand(SelectCapoReportFileCommandExecuted);
		}

		public RelayCommand SelectDataFolderCommand { get; }

		public RelayCommand SelectImageFileCommand { get; }

		public RelayCommand SelectTrReportFileCommand { get; }

		public RelayCommand SelectWrReportFileCommand { get; }

		public RelayCommand SelectCtReportFileCommand { get; }

		public RelayCommand SelectCapoReportFileCommand { get; }

		public bool AutoUpdateEnabled
		{
			get => Settings.Default.AutoUpdateServiceEnabled;
			set
			{
				Settings.Default.AutoUpdateServiceEnabled = value;
				Settings.Default.Save();
				RaisePropertyChanged();
			}
		}

		public string FileFolder
		{
			get
			{
				// CreateSubKey opens the key or creates it if absent, so on a first run the read
				// returns null rather than failing to find the key.
				using (var regkey = Registry.CurrentUser.CreateSubKey(@"Software\Peldetix\T-BaseLite"))
				{
					return (string)regkey.GetValue("StorageFolder");
				}
			}

			set
			{
				using (var regkey = Registry.CurrentUser.CreateSubKey(@"Software\Peldetix\T-BaseLite"))
				{
					if (!((string)regkey.GetValue("StorageFolder")).Equals(value, StringComparison.Ordinal))
					{
						regkey.SetValue("StorageFolder", value);
						RaisePropertyChanged();
					}
				}
			}
		}

		/// <summary>
		/// Holds the unit as "PF" or "TAND", and a missing value is written as "PF" on first read.
		/// Each set notifies UsePf and UseTand so that both radio-style bindings re-read their
		/// state.
		/// </summary>
		private string Dissipation
		{
			get
			{
				using (var regkey = Registry.CurrentUser.CreateSubKey(@"Software\Peldetix\T-BaseLite"))
				{
					if (regkey.GetValue("Dissipation") == null)
					{
						Dissipation = "PF";
						return "PF";
					}

					return (string)regkey.GetValue("Dissipation");
				}
			}

			set
			{
				using (var regkey = Registry.CurrentUser.CreateSubKey(@"Software\Peldetix\T-BaseLite"))
				{
					regkey.SetValue("Dissipation", value);
					RaisePropertyChanged(nameof(UsePf));
					RaisePropertyChanged(nameof(UseTand));
				}
			}
		}

		public bool UsePf
		{
			get => "PF".Equals(Dissipation);
			// The incoming bool is not read, so any assignment stores PF; UseTand's setter
			// likewise stores TAND.
			set
			{
				Dissipation = "PF";
			}
		}

		public bool UseTand
		{
			get => "TAND".Equals(Dissipation);
			set
			{
				Dissipation = "TAND";
			}
		}

		public string LogoImage
		{
			get
			{
				using (var regkey = Registry.CurrentUser.CreateSubKey(@"Software\Peldetix\T-BaseLite"))
				{
					return (string)regkey.GetValue("LogoImage");
				}
			}

			set
			{
				using (var regkey = Registry.CurrentUser.CreateSubKey(@"Software\Peldetix\T-BaseLite"))
				{
					var oldValue = (string)regkey.GetValue("LogoImage");
					// A missing stored value always counts as a change.
					if (oldValue == null || !oldValue.Equals(value, StringComparison.Ordinal))
					{
						regkey.SetValue("LogoImage", value);
						RaisePropertyChanged();
					}
				}
			}
		}

		/// <summary>
		/// When the registry value is null or empty, the path falls back to a file under the
		/// application folder, for example &lt;assembly folder&gt;\Reporting\TrReport.rpt.
		/// </summary>
		public string TrReportFile
		{
			get
			{
				return GetCurrentReportValue("TurnRationReportFile", @"Reporting\TrReport.rpt");
			}

			set
			{
				SetNewReportValue(value, "TurnRationReportFile");
			}
		}

		public string CtReportFile
		{
			get { return GetCurrentReportValue("CTReportFile", @"Reporting\CTxxReport.rpt"); }

			set
			{
				SetNewReportValue(value, "CTReportFile");
			}
		}

		public string CapoReportFile
		{
			get { return GetCurrentReportValue("CAPOReportFile", @"Reporting\CAPOReport.rpt"); }

			set
			{
				SetNewReportValue(value, "CAPOReportFile");
			}
		}

		public string WrReportFile
		{
			get { return GetCurrentReportValue("WindingResistanceReportFile", @"Reporting\WRxxReport.rpt"); }

			set
			{
				SetNewReportValue(value, "WindingResistanceReportFile");
			}
		}

		private void SelectDataFolderCommandExecuted()
		{
			// A null or empty result, as from a cancelled selection, leaves the folder unchanged.
			var strSelectedFolder = DialogFactory.DataFolderSelector();

			if (!string.IsNullOrEmpty(strSelectedFolder))
			{
				FileFolder = strSelectedFolder;
			}
		}

		private void SelectLogoImageCommandExecuted()
		{
			var openImageFileDialog = DialogFactory.OpenImageFileDialog;
			if (openImageFileDialog.ShowDialog() == true)
			{
				LogoImage = openImageFileDialog.FileName;
			}
		}

		/// <summary>
		/// Starts the report dialog at the current path's folder and file name when there is one.
		/// Returns the chosen path, or null unless the dialog is confirmed.
		/// </summary>
		private string SelectReportFile(string fileName)
		{
			var openDialog = DialogFactory.OpenCrystalFileDialog;

			if (!string.IsNullOrEmpty(fileName))
			{
				openDialog.InitialDirectory = Path.GetDirectoryName(fileName);
				openDialog.FileName = Path.GetFileName(fileName);
			}

			if (openDialog.ShowDialog() == true)
			{
				return openDialog.FileName;
			}

			return null;
		}

		/// <summary>
		/// Assigning through the property rather than writing the registry directly routes the
		/// choice through SetNewReportValue's existence check.
		/// </summary>
		private void SelectTrReportFileCommandExecuted()
		{
			var reportFile = SelectReportFile(TrReportFile);
			if (!string.IsNullOrEmpty(reportFile))
			{
				TrReportFile = reportFile;
			}
		}

		private void SelectWrReportFileCommandExecuted()
		{
			var reportFile = SelectReportFile(WrReportFile);
			if (!string.IsNullOrEmpty(reportFile))
			{
				WrReportFile = reportFile;
			}
		}

		private void SelectCtReportFileCommandExecuted()
		{
			var reportFile = SelectReportFile(CtReportFile);
			if (!string.IsNullOrEmpty(reportFile))
			{
				CtReportFile = reportFile;
			}
		}

		private void SelectCapoReportFileCommandExecuted()
		{
			var reportFile = SelectReportFile(CapoReportFile);
			if (!string.IsNullOrEmpty(reportFile))
			{
				CapoReportFile = reportFile;
			}
		}

		/// <summary>
		/// CallerMemberName fills propertyName with the calling property's name, for example
		/// "TrReportFile" from its setter, so the right binding is notified.
		/// </summary>
		private void SetNewReportValue(string value, string registryEntryName, [CallerMemberName]string propertyName = null)
		{
			if (!File.Exists(value))
			{
				var msg = string.Format(CultureInfo.InvariantCulture, Resources.REPORT_FILE_NOT_EXISTS, value);
				MessengerInstance.Send(new ErrorDialogMessage(this, msg, null), MessengerToken);
				// Raising the change without storing anything makes the binding re-read the old
				// path, so the UI drops the rejected entry.
				RaisePropertyChanged(propertyName);
				return;
			}

			using (var regkey = Registry.CurrentUser.CreateSubKey(@"Software\Peldetix\T-BaseLite"))
			{
				var oldValue = (string)regkey.GetValue(registryEntryName);
				if (oldValue == null || !oldValue.Equals(value, StringComparison.Ordinal))
				{
					regkey.SetValue(registryEntryName, value);
					RaisePropertyChanged(propertyName);
				}
			}
		}

		private static string GetCurrentReportValue(string registryEntryName, string defaultReportFile)
		{
			using (var regkey = Registry.CurrentUser.CreateSubKey(@"Software\Peldetix\T-BaseLite"))
			{
				var value = (string)regkey.GetValue(registryEntryName);

				if (string.IsNullOrEmpty(value))
				{
					value = GetDefaultReportFile(defaultReportFile);
				}

				return value;
			}
		}

		private static string GetDefaultReportFile(string fileName)
		{
			// The path is resolved against the executing assembly's folder, not the current
			// working directory.
			return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), fileName);
		}
	}
}
