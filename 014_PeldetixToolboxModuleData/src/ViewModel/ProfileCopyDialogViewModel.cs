/*
 * Backs a dialog that takes a name, plus a serial when IsProfile is set, and enables OkCommand
 * only while the required text is non-empty. Each text setter stores its value, notifies and
 * re-queries the command, then throws FormatException for empty input.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Peldetix.Toolbox.Module.Data.Resources;
using System;

namespace Peldetix.Toolbox.Module.Data.ViewModel
{
    public class ProfileCopyDialogViewModel : ViewModelBase
    {
        #region Construction
        public ProfileCopyDialogViewModel(string currentName, bool isProfile)
        {
            // OkCommand must exist before ProfileName is assigned, because the setter calls
            // OkCommand.RaiseCanExecuteChanged; an empty currentName makes this constructor throw
            // FormatException.
            OkCommand = new RelayCommand(() =>
            {
            }, OkCommandCanExecute);
            IsProfile = isProfile;
            ProfileName = currentName;
            OpenAfterSave = true;
        }
        #endregion

        #region Construction Registrations
        #endregion

        #region Event Handlers
        #endregion

        #region Properties
        public bool IsProfile { get; }
        public RelayCommand OkCommand { get; }
        public bool OpenAfterSave
        {
            get => openAfterSave;
            set
            {
                openAfterSave = value;
                RaisePropertyChanged(nameof(OpenAfterSave));
            }
        }
        private bool openAfterSave;

        public string ProfileName
        {
            get => profileName;
            set
            {
                // The finally block runs before the FormatException leaves, so a null or empty
                // value is still stored and announced.
                try
                {
                    if (String.IsNullOrEmpty(value))
                        throw new FormatException(StaticUi.PROFILE_NAME_EMPTY_ERROR);
                }
                finally
                {
                    profileName = value;
                    RaisePropertyChanged(nameof(ProfileName));
                    OkCommand.RaiseCanExecuteChanged();
                }
            }
        }
        private string profileName;

        /// <summary>
        /// Serial starts null, so with IsProfile true OkCommand stays disabled until a serial is
        /// entered.
        /// </summary>
        public string Serial
        {
            get => serial;
            set
            {
                try
                {
                    if (String.IsNullOrEmpty(value))
                        throw new FormatException(StaticUi.SERIAL_NUMBER_EMTY_ERROR);
                }
                finally
                {
                    serial = value;
                    RaisePropertyChanged(nameof(Serial));
                    OkCommand.RaiseCanExecuteChanged();
                }
            }
        }
        private string serial;
        #endregion

        #region Methods
        /// <summary>
        /// Example: IsProfile true, name "X" and serial null gives false; with IsProfile false,
        /// only the name counts.
        /// </summary>
        private bool OkCommandCanExecute()
        {
            if (IsProfile)
                return !String.IsNullOrEmpty(ProfileName) && !String.IsNullOrEmpty(Serial);
            else
                return !String.IsNullOrEmpty(ProfileName);
        }
        #endregion
    }
}
