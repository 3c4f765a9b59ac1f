/*
 * Holds the length-correction options for a WRxx device: the unit choices with display labels, the
 * selected index, the unit text derived from it, the enable flag and the test object length.
 * WriteConfigurationValues copies these into a device configuration.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using Peldetix.Device.Driver.WRxx;

namespace Peldetix.Toolbox.Module.Profile.ViewModel.Extended
{
    public class WrLenghtCorrectionViewModel : ViewModelBase
    {
        #region Constructors

        public WrLenghtCorrectionViewModel()
        {
            // Only additions are made, in this order, and SelectedValue reads them by position, so
            // index 0 is Ω/m and index 5 is Ω/kft.
            RCorrectedToSelectionSource = new Dictionary<WRxxLenghtCorrectionUnit, string>();
            RCorrectedToSelectionSource.Add(WRxxLenghtCorrectionUnit.Ohm_1m, "Ω/m");
            RCorrectedToSelectionSource.Add(WRxxLenghtCorrectionUnit.Ohm_100m, "Ω/100m");
            RCorrectedToSelectionSource.Add(WRxxLenghtCorrectionUnit.Ohm_1km, "Ω/km");
            RCorrectedToSelectionSource.Add(WRxxLenghtCorrectionUnit.Ohm_1ft, "Ω/ft");
            RCorrectedToSelectionSource.Add(WRxxLenghtCorrectionUnit.Ohm_100ft, "Ω/100ft");
            RCorrectedToSelectionSource.Add(WRxxLenghtCorrectionUnit.Ohm_1kft, "Ω/kft");
            // Prepare view
            SelectedIndex = 0;
        }

        #endregion

        #region Fileds

        private bool activated;
        private float lenghtTestObject;
        private string measurementUnit;
        private int rcSelectedIndex;
        private KeyValuePair<WRxxLenghtCorrectionUnit, string> selectedItem;

        public bool Activated
        {
            get { return activated; }
            set
            {
                activated = value;
                RaisePropertyChanged("Activated");
            }
        }

        #endregion // Fileds

        public float LenghtTestObject
        {
            get { return lenghtTestObject; }
            set
            {
                lenghtTestObject = value;
                RaisePropertyChanged("LenghtTestObject");
            }
        }

        public string MeasurementUnit
        {
            get { return measurementUnit; }
            private set
            {
                measurementUnit = value;
                RaisePropertyChanged("MeasurementUnit");
            }
        }

        public Dictionary<WRxxLenghtCorrectionUnit, string> RCorrectedToSelectionSource { get; private set; }

        public int SelectedIndex
        {
            get { return rcSelectedIndex; }
            set
            {
                rcSelectedIndex = value;
                RaisePropertyChanged("SelectedIndex");
                // The unit is the text after the slash in the label, so index 4 ("Ω/100ft") gives
                // "100ft". An index outside 0 to 5 makes ElementAt throw.
                MeasurementUnit = SelectedValue.Split('/')[1];
            }
        }

        public KeyValuePair<WRxxLenghtCorrectionUnit, string> SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }

        public string SelectedValue
        {
            get { return RCorrectedToSelectionSource.ElementAt(SelectedIndex).Value; }
        }
        /// <summary>
        /// Uses SelectedItem, not SelectedIndex, so the key written is whatever the view bound to
        /// SelectedItem; correction is passed as enabled or disabled according to Activated.
        /// </summary>
        public void WriteConfigurationValues(ref WRxxConfiguration configuration)
        {
            // The configuration is passed by ref, so the caller's variable sees the change even if
            // the type is a value type.
            configuration.SetLenghtCorrection(Activated,SelectedItem.Key, LenghtTestObject);
        }
    }
}
