/*
 * Holds the state of a data ribbon tab: two profile-column filters with keywords, a trafo-check
 * date range, a template-exclusion flag and two result toggles. While the filter is activated,
 * every change to a filter value makes SendUpdateMessage send a ResetViewMessage and then a fresh
 * parameter container on the default messenger. The tab's own PropertyChanged handler triggers
 * most of these resends, and the date setters call SendUpdateMessage directly. The current profile
 * comes from navigation messages and from the controller's CurrentProfileChanged event, and each
 * update re-evaluates the controller's open-profile command. Import and export dialogs are not
 * shown here; they are sent as CustomContentDialog messages.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Peldetix.Toolbox.Component.Dialog;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Command;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Data.Common;
using Peldetix.Toolbox.Module.Data.Properties;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Peldetix.Toolbox.Module.Data.ViewModel
{
	internal class DataTabViewModel : ViewModelBase
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(DataTabViewModel));
		private Profile currentProfile;
		private string firstKeyword;
		private string importPath;
		private bool isDataFilterActivated;
		private bool isShowTrResultsChecked;
		private bool isShowWrResultsChecked;
		private readonly DataModuleController moduleController;
		private string profileFilterFirstSelection;
		/// <summary>
		/// Set only when the first selection is non-empty, to the trimmed text after its colon.
		/// </summary>
		private string profileFilterFirstSelectionValue;
		private string profileFilterSecondSelection;
		private string profileFilterSecondSelectionValue;
		private string secondKeyword;
		private DateTime? trafoCheckFilterEndDate;
		private DateTime? trafoCheckFilterStartDate;

		public DataTabViewModel()
		{
			// OnPropertyChanged is attached only after LoadSettings, so loading the saved toggles
			// does not save them again, clear the controller selection or send reset and update
			// messages.
			moduleController = DataModuleController.Instance;
			InitializeMessenger();
			InitializeCommands();
			LoadSettings();

			PropertyChanged += OnPropertyChanged;
			moduleController.CurrentProfileChanged += Instance_CurrentProfileChanged;
		}

		public bool CurrentSelectedProfileIsNotTemplate
		{
			get
			{
				// With no current profile the result is true, and a null IsTemplate also counts as
				// not a template.
				bool returnValue = true;

				if (currentProfile != null)
				{
					returnValue &= currentProfile.IsTemplate == null || !(bool)currentProfile.IsTemplate;
				}

				return returnValue;
			}
		}

		public RelayCommand ExportProfilesCommand { get; private set; }

		public string FirstFilterKeyword
		{
			get { return firstKeyword; }

			set
			{
				firstKeyword = value;
				RaisePropertyChanged(nameof(FirstFilterKeyword));
			}
		}

		public RelayCommand ImportArchiveCommand { get; private set; }

		public RelayCommand ImportFromDeviceCommand { get; private set; }

		public string ImportPathText
		{
			get
			{
				return importPath;
			}

			private set
			{
				importPath = value;
				RaisePropertyChanged(nameof(ImportPathText));
			}
		}

		public bool IsDataFilterActivated
		{
			get { return isDataFilterActivated; }

			set
			{
				isDataFilterActivated = value;
				RaisePropertyChanged(nameof(IsDataFilterActivated));
			}
		}

		public bool IsShowTrResultsChecked
		{
			get { return isShowTrResultsChecked; }

			set
			{
				isShowTrResultsChecked = value;
				RaisePropertyChanged(nameof(IsShowTrResultsChecked));
			}
		}

		public bool IsShowWrResultsChecked
		{
			get { return isShowWrResultsChecked; }

			set
			{
				isShowWrResultsChecked = value;
				RaisePropertyChanged(nameof(IsShowWrResultsChecked));
			}
		}

		public RelayCommand OpenXmlFileCommand { get; private set; }

		public string ProfileFilterFirstSelection
		{
			get { return profileFilterFirstSelection; }

			set
			{
				profileFilterFirstSelection = value;
				RaisePropertyChanged(nameof(ProfileFilterFirstSelection));
			}
		}

		public string ProfileFilterSecondSelection
		{
			get { return profileFilterSecondSelection; }
			set
			{
				profileFilterSecondSelection = value;
				RaisePropertyChanged(nameof(ProfileFilterSecondSelection));
			}
		}

		/// <summary>
		/// Backed directly by application settings and saved on each real change; assigning the
		/// value it already has raises nothing, so no filter update is sent.
		/// </summary>
		public bool ExcludeTemplatesFromDataFilter
		{
			get
			{
				return Settings.Default.FilterExcludeTemplates;
			}
			set
			{
				if (Settings.Default.FilterExcludeTemplates != value)
				{
					Settings.Default.FilterExcludeTemplates = value;
					Settings.Default.Save();
					RaisePropertyChanged(nameof(ExcludeTemplatesFromDataFilter));
				}
			}
		}

		public RelayCommand ResetFirstDateFilter { get; private set; }

		public RelayCommand ResetSecondDateFilter { get; private set; }

		public RelayCommand RibbonUnloading { get; private set; }

		public string SecondFilterKeyword
		{
			get { return secondKeyword; }

			set
			{
				secondKeyword = value;
				RaisePropertyChanged(nameof(SecondFilterKeyword));
			}
		}

		public DateTime? TrafoCheckFilterEndDate
		{
			get { return trafoCheckFilterEndDate; }
			set
			{
				// The dates are not handled in OnPropertyChanged, so this direct call is the only
				// thing that resends the filter when a date changes; here it runs before the
				// change notification, while the start-date setter notifies first.
				trafoCheckFilterEndDate = value;

				if (IsDataFilterActivated)
				{
					SendUpdateMessage();
				}

				RaisePropertyChanged(nameof(TrafoCheckFilterEndDate));
			}
		}

		public DateTime? TrafoCheckFilterStartDate
		{
			get { return trafoCheckFilterStartDate; }

			set
			{
				trafoCheckFilterStartDate = value;
				RaisePropertyChanged(nameof(TrafoCheckFilterStartDate));

				if (IsDataFilterActivated)
				{
					SendUpdateMessage();
				}
			}
		}

		/// <summary>
		/// An unset selection gives a null column; a set one must contain a colon, otherwise indexing [1] throws. The
		/// column is the text after the first colon and before any second one, trimmed: "Col: Name"
		/// gives "Name".
		/// </summary>
		public IRibbonFilterParameterContainer GetFilterParameters()
		{
			var retVal = new RibbonFilterParameterContainer();

			retVal.FirstProfileColumn = ProfileFilterFirstSelection?.Split(':')[1].Trim();
			retVal.SecondProfileColumne = ProfileFilterSecondSelection?.Split(':')[1].Trim();

			retVal.FirstProfileColumnKeyword = FirstFilterKeyword;
			retVal.SecondProfileColumntKeyword = SecondFilterKeyword;

			retVal.TrafoCheckStartDate = TrafoCheckFilterStartDate;
			retVal.TrafoCheckEndDate = TrafoCheckFilterEndDate;
			retVal.ExcludeTemplatesFromFilter = ExcludeTemplatesFromDataFilter;

			return retVal;
		}

		private void ExportProfilesCommandExecuted()
		{
			// The dialog is handed to whatever listens for CustomContentDialog on the messenger;
			// this view model does not display it itself.
			var dialogSize = new System.Windows.Size(640, 629);
			var export = new DirectExportDialogView();
			var customContentDialog = new CustomContentDialog(Resources.StaticUi.DATA_EXPORT, dialogSize, export);

			MessengerInstance.Send(customContentDialog);
		}

		private void ImportArchiveCommandExecuted()
		{
			var fileDialog = DialogFactory.ProfileArchiveImportDialog;

			// ShowDialog returns a nullable bool, and comparing with true treats both cancel
			// (false) and null as no selection.
			if (fileDialog.ShowDialog() == true)
			{
				ImportPathText = fileDialog.FileName;
				OpenFileOrFolderLocation();
			}
		}

		private void ImportFromDeviceCommandExecuted()
		{
			var dialogSize = new System.Windows.Size(640, 629);
			var export = new DirectImportDialogView();
			var customContentDialog = new CustomContentDialog(Resources.StaticUi.DATA_IMPORT, dialogSize, export);

			MessengerInstance.Send(customContentDialog);
		}

		private void InitializeCommands()
		{
			// Both resets go through the property setters, so clearing a date also resends the
			// filter when it is active.
			ResetFirstDateFilter = new RelayCommand(() =>
			{
				TrafoCheckFilterStartDate = null;
			});

			ResetSecondDateFilter = new RelayCommand(() =>
			{
				TrafoCheckFilterEndDate = null;
			});

			OpenXmlFileCommand = new RelayCommand(OpenXmlFileCommandExecuted);
			ImportArchiveCommand = new RelayCommand(ImportArchiveCommandExecuted);
			ImportFromDeviceCommand = new RelayCommand(ImportFromDeviceCommandExecuted);
			ExportProfilesCommand = new RelayCommand(ExportProfilesCommandExecuted);
			// Persisting the toggles when the ribbon unloads covers any state that was not saved
			// earlier.
			RibbonUnloading = new RelayCommand(SaveSettings);
		}

		private void InitializeMessenger()
		{
			// Using the default messenger puts registrations and sends on the same channel as the
			// other view models that listen for these messages.
			MessengerInstance = Messenger.Default;
			MessengerInstance.Register<NavigationMessage>(this, m =>
			{
				// Only ProfileView navigation matters here; a reset clears the profile, a simple
				// selection adopts the master profile, and other actions are ignored.
				if (m.Type == NavigationTarget.ProfileView)
				{
					switch (m.Action)
					{
						case NavigationAction.ProfileReset:
							currentProfile = null;
							RaiseCommandCanExecuteChanged();
							break;

						case NavigationAction.SimpleSelected:
							currentProfile = m.MasterProfile;
							RaiseCommandCanExecuteChanged();
							break;
					}
				}
			});
		}

		private void Instance_CurrentProfileChanged(object sender, EventArgs e)
		{
			// The profile is read from the singleton again rather than from the event arguments.
			currentProfile = DataModuleController.Instance.CurrentProfile;
			RaiseCommandCanExecuteChanged();
		}

		private void LoadSettings()
		{
			IsShowTrResultsChecked = Settings.Default.RibbonShowTrResults;
			IsShowWrResultsChecked = Settings.Default.RibbonShowWrResults;
		}

		private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case nameof(IsDataFilterActivated):
					// Switching on sends the current parameters; switching off sends a view reset
					// and then the Empty container, so listeners drop any active filter.
					if (IsDataFilterActivated)
					{
						SendUpdateMessage();
					}
					else
					{
						MessengerInstance.Send(new ResetViewMessage(this, true));
						MessengerInstance.Send<IRibbonFilterParameterContainer>(RibbonFilterParameterContainer.Empty);
					}

					break;

				case nameof(ProfileFilterFirstSelection):

					// Clearing a selection sends nothing; the column becomes null only in the next
					// update triggered by another change.
					if (!string.IsNullOrEmpty(ProfileFilterFirstSelection))
					{
						profileFilterFirstSelectionValue = ProfileFilterFirstSelection.Split(':')[1].Trim();
						SendUpdateMessage();
					}

					break;

				case nameof(ProfileFilterSecondSelection):

					if (!string.IsNullOrEmpty(ProfileFilterSecondSelection))
					{
						profileFilterSecondSelectionValue = ProfileFilterSecondSelection.Split(':')[1].Trim();
						SendUpdateMessage();
					}

					break;

				case nameof(ExcludeTemplatesFromDataFilter):
					SendUpdateMessage();
					break;

				case nameof(FirstFilterKeyword):
				case nameof(SecondFilterKeyword):
					SendUpdateMessage();
					break;

				// Toggling either result type saves both flags, clears the controller's profile,
				// trafo check and selection type, resets the view and asks for a data update,
				// whether or not the filter is active.
				case nameof(IsShowTrResultsChecked):
				case nameof(IsShowWrResultsChecked):
					SaveSettings();
					ResetSelectionInController();
					MessengerInstance.Send(new ResetViewMessage(this, true));
					MessengerInstance.Send(DataHandlingAction.Update);

					break;
			}
		}

		private void OpenFileOrFolderLocation()
		{
			// An empty path, such as a cancelled directory choice, opens no import dialog.
			if (!string.IsNullOrEmpty(ImportPathText))
			{
				var dialogSize = new System.Windows.Size(640, 526);
				var import = new ProfileImportView(ImportPathText);
				var customContentDialog = new CustomContentDialog(Resources.StaticUi.DATA_IMPORT, dialogSize, import);

				MessengerInstance.Send(customContentDialog);
			}
		}

		private void OpenXmlFileCommandExecuted()
		{
			// The selector's result replaces the previous path even when nothing was chosen.
			ImportPathText = DialogFactory.DirectorySelector();
			OpenFileOrFolderLocation();
		}

		private void RaiseCommandCanExecuteChanged()
		{
			moduleController.OpenProfileCommand.RaiseCanExecuteChanged();
		}

		private void ResetSelectionInController()
		{
			moduleController.CurrentProfile = null;
			moduleController.CurrentTrafoCheck = null;
			moduleController.CurrentSelectionType = SelectionType.NoSelection;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception handled")]
		private void SaveSettings()
		{
			// A failed save is only logged as a warning; the toggles keep their in-memory values.
			try
			{
				Settings.Default.RibbonShowTrResults = IsShowTrResultsChecked;
				Settings.Default.RibbonShowWrResults = IsShowWrResultsChecked;
				Settings.Default.Save();
			}
			catch (Exception e)
			{
				log.Warn(e.Message, e);
			}
		}

		private void SendUpdateMessage()
		{
			// Does nothing while the filter is off. When it is on, the reset is sent before the
			// parameters so listeners clear the view before filtering.
			if (IsDataFilterActivated)
			{
				MessengerInstance.Send(new ResetViewMessage(this, true));
				MessengerInstance.Send(GetFilterParameters());
			}
		}
	}
}
