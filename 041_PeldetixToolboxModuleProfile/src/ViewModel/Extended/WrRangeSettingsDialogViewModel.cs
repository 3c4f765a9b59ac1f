/*
 * Edits eleven range values for a device adapter inside a dialog. The adapter's minimum and
 * maximum range are copied once in the constructor. Each Value_n setter keeps its input only if it
 * lies within those bounds, and otherwise stores the adapter's default at position n-1. The reset
 * command sends all eleven defaults through the same setters, so each one is checked and raises a
 * change notification.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Peldetix.Device.Driver.WRxx;

namespace Peldetix.Toolbox.Module.Profile.ViewModel.Extended
{
    public class WrRangeSettingsDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// Supplies the allowed bounds and the eleven default values used for rejected input and
        /// for reset.
        /// </summary>
        private readonly IWRxxAdapter wrDevice;

        /// <summary>
        /// Backing values for Value_1 to Value_11; Value_n falls back to DefaultRangeValues[n-1].
        /// </summary>
        private float value_1;
        private float value_2;
        private float value_3;
        private float value_4;
        private float value_5;
        private float value_6;
        private float value_7;
        private float value_8;
        private float value_9;
        private float value_10;
        private float value_11;

        /// <summary>
        /// wrDevice is used immediately, so it must not be null; the bounds are copied here and are
        /// not read again.
        /// </summary>
        public WrRangeSettingsDialogViewModel(IWRxxAdapter wrDevice)
        {
            this.wrDevice = wrDevice;
            MinRange = wrDevice.MinimumRangeValue;
            MaxRange = wrDevice.MaximumRangeValue;

            ResetCommand = new RelayCommand(ResetCommandExecuted);
        }

        public RelayCommand OkCommand { get; private set; }

        public RelayCommand ResetCommand { get; private set; }

        public bool IsCanceled { get; set; }

        public float Value_1
        {
            get
            {
                return value_1;
            }

            set
            {
                // Example with MinRange 0 and MaxRange 100: setting 150 stores
                // DefaultRangeValues[0] instead, while 100 is kept. NaN fails both comparisons and
                // is also replaced. A notification is raised in every case.
                if (!CheckValue(value))
                    value_1 = wrDevice.DefaultRangeValues[0];
                else
                    value_1 = value;

                RaisePropertyChanged("Value_1");
            }
        }

        public float Value_2
        {
            get
            {
                return value_2;
            }

            set
            {
                if (!CheckValue(value))
                    value_2 = wrDevice.DefaultRangeValues[1];
                else
                    value_2 = value;

                RaisePropertyChanged("Value_2");
            }
        }

        public float Value_3
        {
            get
            {
                return value_3;
            }

            set
            {
                if (!CheckValue(value))
                    value_3 = wrDevice.DefaultRangeValues[2];
                else
                    value_3 = value;

                RaisePropertyChanged("Value_3");
            }
        }

        public float Value_4
        {
            get
            {
                return value_4;
            }

            set
            {
                if (!CheckValue(value))
                    value_4 = wrDevice.DefaultRangeValues[3];
                else
                    value_4 = value;

                // The lambda form raises the same "Value_4" notification that the other setters
                // raise with a string name.
                RaisePropertyChanged(() => Value_4);
            }
        }

        public float Value_5
        {
            get
            {
                return value_5;
            }

            set
            {
                if (!CheckValue(value))
                    value_5 = wrDevice.DefaultRangeValues[4];
                else
                    value_5 = value;

                RaisePropertyChanged("Value_5");
            }
        }

        public float Value_6
        {
            get
            {
                return value_6;
            }

            set
            {
                if (!CheckValue(value))
                    value_6 = wrDevice.DefaultRangeValues[5];
                else
                    value_6 = value;

                RaisePropertyChanged("Value_6");
            }
        }

        public float Value_7
        {
            get
            {
                return value_7;
            }

            set
            {
                if (!CheckValue(value))
                    value_7 = wrDevice.DefaultRangeValues[6];
                else
                    value_7 = value;

                RaisePropertyChanged("Value_7");
            }
        }

        public float Value_8
        {
            get
            {
                return value_8;
            }

            set
            {
                if (!CheckValue(value))
                    value_8 = wrDevice.DefaultRangeValues[7];
                else
                    value_8 = value;

                RaisePropertyChanged("Value_8");
            }
        }

        public float Value_9
        {
            get
            {
                return value_9;
            }

            set
            {
                if (!CheckValue(value))
                    value_9 = wrDevice.DefaultRangeValues[8];
                else
                    value_9 = value;

                RaisePropertyChanged("Value_9");
            }
        }

        public float Value_10
        {
            get
            {
                return value_10;
            }

            set
            {
                if (!CheckValue(value))
                    value_10 = wrDevice.DefaultRangeValues[9];
                else
                    value_10 = value;

                RaisePropertyChanged("Value_10");
            }
        }

        public float Value_11
        {
            get
            {
                return value_11;
            }

            set
            {
                if (!CheckValue(value))
                    value_11 = wrDevice.DefaultRangeValues[10];
                else
                    value_11 = value;

                RaisePropertyChanged("Value_11");
            }
        }

        public float MinRange { get; private set; }

        public float MaxRange { get; private set; }

        /// <summary>
        /// Both ends are inclusive, so MinRange and MaxRange themselves are accepted.
        /// </summary>
        private bool CheckValue(float value)
        {
            return value >= MinRange && value <= MaxRange;
        }

        /// <summary>
        /// Assigns through the setters, so each default is checked against the bounds again and
        /// raises a notification. DefaultRangeValues needs at least eleven entries. A default
        /// outside the bounds is replaced by the same default, so the result does not change.
        /// </summary>
        private void ResetCommandExecuted()
        {
            Value_1 = wrDevice.DefaultRangeValues[0];
            Value_2 = wrDevice.DefaultRangeValues[1];
            Value_3 = wrDevice.DefaultRangeValues[2];
            Value_4 = wrDevice.DefaultRangeValues[3];
            Value_5 = wrDevice.DefaultRangeValues[4];
            Value_6 = wrDevice.DefaultRangeValues[5];
            Value_7 = wrDevice.DefaultRangeValues[6];
            Value_8 = wrDevice.DefaultRangeValues[7];
            Value_9 = wrDevice.DefaultRangeValues[8];
            Value_10 = wrDevice.DefaultRangeValues[9];
            Value_11 = wrDevice.DefaultRangeValues[10];
        }
    }
}
