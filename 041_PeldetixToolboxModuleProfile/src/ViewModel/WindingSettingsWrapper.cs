using System;
using System.ComponentModel;
using GalaSoft.MvvmLight;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    /// <summary>
    /// One winding system row of the profile settings dialog: its number and the winding type
    /// chosen for it (the empty placeholder until a type is dropped on it). The texts stored with
    /// the new profile are read from the chosen type.
    /// </summary>
    public class WindingSettingsWrapper : ObservableObject
    {
        private WindingTypeModel windingType;

        public WindingSettingsWrapper(int windingSystem)
        {
            WS = windingSystem;
            WindingType = WindingTypeModel.EmptyWindingTypeModel;
        }

        /// <summary>
        /// Raised when the validation result of the chosen winding type changes, or another type
        /// is chosen.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public int WS { get; }

        public WindingTypeModel WindingType
        {
            get { return windingType; }
            set
            {
                if (windingType != null)
                {
                    windingType.ErrorsChanged -= OnWindingTypeErrorsChanged;
                }

                windingType = value ?? WindingTypeModel.EmptyWindingTypeModel;
                windingType.ErrorsChanged += OnWindingTypeErrorsChanged;
                RaisePropertyChanged(nameof(WindingType));
                RaisePropertyChanged(nameof(IsValid));
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(WindingType)));
            }
        }

        public bool IsValid => WindingType.IsValid;

        /// <summary>
        /// The winding text (e.g. "∆", "yn"), stored as the winding system's WSystem.
        /// </summary>
        public string WindingDescription => WindingType.Description;

        /// <summary>
        /// The chosen vector group number ("?" when unknown), null on the primary winding.
        /// </summary>
        public string VectorSelectionValue => WindingType.SelectedVectorGroups?.Bez;

        /// <summary>
        /// The chosen test voltage text, null on the primary winding.
        /// </summary>
        public string VoltageSelectionValue => WindingType.SelectedVoltageType?.Bez;

        public void ResetValues()
        {
            WindingType = WindingTypeModel.EmptyWindingTypeModel;
        }

        private void OnWindingTypeErrorsChanged(object sender, DataErrorsChangedEventArgs e)
        {
            RaisePropertyChanged(nameof(IsValid));
            ErrorsChanged?.Invoke(this, e);
        }
    }
}
