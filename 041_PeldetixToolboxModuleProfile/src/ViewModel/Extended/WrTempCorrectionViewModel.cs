/*
 * Backs the winding-resistance temperature correction panel: a master Activated switch, seven
 * channel switches (T1 to T6 and external), an external temperature kept in application settings,
 * and reference-temperature text taken from the current profile. Turning any channel on turns the
 * master on, and turning the master off clears every channel through SetValues. The controller is
 * optional: without it the view model falls back to fixed answers (IsAtos and ControlEnabled true,
 * reference 25) and registers no messages. With a controller, it refreshes the reference text when
 * a matching trafo-edited message arrives, and Cleanup must run to detach both subscriptions.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Device.Driver.WRxx;
using Peldetix.Toolbox.Extensibility;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.Properties;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Peldetix.Toolbox.Module.Profile.ViewModel.Extended
{
    public class WrTempCorrectionViewModel : ViewModelBase, IDataErrorInfo, IWrTempCorrectionViewModel {

        #region Private Fields
        /// <summary>
        /// Returned by the indexer when ExternalTemperature lies outside -100 to 100.
        /// </summary>
        private const string TEMPERATURE_RANGE_VALIDATION_ERROR = "Values < -100 °C or > 100 °C are not valid.";
        /// <summary>
        /// Formatted with the invariant culture, so a reference of 22.5 shows as "Reference Temp.
        /// 22.5 °C" whatever the user's locale.
        /// </summary>
        private const string REF_TEMP = "Reference Temp. {0} °C";

        /// <summary>
        /// Null when built with the parameterless constructor; every member that reads it checks
        /// for null first.
        /// </summary>
        private readonly IMeasurementController controller;

        private bool activated;

        /// <summary>
        /// Per-channel flags; the matching public properties raise change notifications and can
        /// switch the master on.
        /// </summary>
        private bool T1_activated;
        private bool T2_activated;
        private bool T3_activated;
        private bool T4_activated;
        private bool T5_activated;
        private bool T6_activated;
        private bool externalActivated;

        private string referencTemperature;
        /// <summary>
        /// The numeric reference last shown; trafo-edited messages are compared against it to
        /// decide whether the text needs rebuilding.
        /// </summary>
        private float refTempValue;
        private float externalTemperature;

        #endregion Private Fields

        #region Ctor

        /// <summary>
        /// Loads the saved external temperature; with no controller yet, the reference text is
        /// built from 25.
        /// </summary>
        public WrTempCorrectionViewModel()
        {
            SetInitialTemperatureValues();
        }

        /// <summary>
        /// The chained constructor runs first, while controller is still null, so the reference is
        /// first built from 25 and then rebuilt from the profile once controller is assigned.
        /// </summary>
        public WrTempCorrectionViewModel(IMeasurementController controller)
            : this()
        {
            this.controller = controller;
            // Removed again in Cleanup; while attached, the controller holds a reference to this
            // view model.
            controller.MeasurementStateChanged += Controller_MeasurementStateChanged;
            SetRefTempString();
            InitializeMessenger();
        }

        /// <summary>
        /// Only ControlEnabled depends on the measuring state, so it is the only property
        /// re-announced.
        /// </summary>
        private void Controller_MeasurementStateChanged(object sender, MeasurementStateEventArgs e)
        {
            RaisePropertyChanged(() => ControlEnabled);
        }

        #endregion Ctor

        #region Unregister

        public override void Cleanup()
        {
            if (controller != null)
            {
                controller.MeasurementStateChanged -= Controller_MeasurementStateChanged;
            }

            // Drops the NavigationMessage registration made in InitializeMessenger.
            Messenger.Default.Unregister(this);
            base.Cleanup();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Without a controller this reports ATOS mode.
        /// </summary>
        public bool IsAtos
        {
            get
            {              
                if(controller == null)
                {
                    return true;
                }

                return controller.Configuration.Mode == ConfigurationMode.ATOS;
            }
        }

        /// <summary>
        /// Editing is disabled while the controller is measuring.
        /// </summary>
        public bool ControlEnabled
        {
            get
            {
                if(controller == null)
                {
                    return true; //for tests (no controller reference found)
                }

                return !controller.IsMeasuring;
            }
        }

        public bool Activated
        {
            get
            {
                return activated;
            }
            // The setter raises a notification and calls SetValues even when the value is
            // unchanged.
            set
            {
                activated = value;
                RaisePropertyChanged("Activated");
                SetValues();
            }
        }

        public bool T1_Activated
        {
            get
            {
                return T1_activated;
            }
            set
            {
                T1_activated = value;
                RaisePropertyChanged("T1_Activated");

                // Turning a channel on switches the master on; turning it off leaves the master as
                // it is. Setting the master true makes SetValues do nothing, so no recursion
                // follows.
                if (value && !Activated)
                {
                    Activated = true;
                }
            }
        }

        public bool T2_Activated
        {
            get
            {
                return T2_activated;
            }
            set
            {
                T2_activated = value;
                RaisePropertyChanged("T2_Activated");

                if (value && !Activated)
                {
                    Activated = true;
                }
            }
        }

        public bool T3_Activated
        {
            get
            {
                return T3_activated;
            }
            set
            {
                T3_activated = value;
                RaisePropertyChanged("T3_Activated");

                if (value && !Activated)
                {
                    Activated = true;
                }
            }
        }

        public bool T4_Activated
        {
            get
            {
                return T4_activated;
            }
            set
            {
                T4_activated = value;
                RaisePropertyChanged("T4_Activated");

                if (value && !Activated)
                {
                    Activated = true;
                }
            }
        }

        public bool T5_Activated
        {
            get
            {
                return T5_activated;
            }
            set
            {
                T5_activated = value;
                RaisePropertyChanged("T5_Activated");

                if (value && !Activated)
                {
                    Activated = true;
                }
            }
        }

        public bool T6_Activated
        {
            get
            {
                return T6_activated;
            }
            set
            {
                T6_activated = value;
                RaisePropertyChanged("T6_Activated");

                if (value && !Activated)
                {
                    Activated = true;
                }
            }
        }

        public bool Te_Activated
        {
            get
            {
                return externalActivated;
            }
            set
            {
                externalActivated = value;
                RaisePropertyChanged("Te_Activated");

                if (value && !Activated)
                {
                    Activated = true;
                }
            }
        }

        public string ReferenceTemperature
        {
            get
            {
                return referencTemperature;
            }
            set
            {
                referencTemperature = value;
                RaisePropertyChanged("ReferenceTemperature");
            }
        }

        /// <summary>
        /// No range check happens here; out-of-range values are reported only through the indexer.
        /// </summary>
        public float ExternalTemperature
        {
            get
            {
                return externalTemperature;
            }
            set
            {
                externalTemperature = value;
                RaisePropertyChanged("ExternalTemperature");
            }
        }
        #endregion

        #region ICommands
        public void SaveSettings()
        {
            // Settings are written and saved only when the value differs from the stored one.
            if (Settings.Default.ExternalTemperature != ExternalTemperature)
            {
                Settings.Default.ExternalTemperature = ExternalTemperature;
                Settings.Default.Save();
            }
        }
        #endregion ICommands

        #region IDataErrorInformationImplementation
        /// <summary>
        /// The overall error summary string, default to empty
        /// </summary>
        public string Error { get; private set; }

        /// <summary>
        /// By setting the error string for each property,
        /// error messages will be shown automatically, like NAME field box
        /// </summary>
        /// <param name="columnName">trafo property name</param>
        /// <returns>empty if validation passed, otherwise error string</returns>
        public string this[string columnName]
        {
            get
            {
                var message = string.Empty;
                // Only ExternalTemperature is validated; the bounds are inclusive, so -100 and 100
                // pass while 100.5 fails.
                if (columnName == "ExternalTemperature")
                {
                    if (ExternalTemperature < -100 ||
                        ExternalTemperature > 100)

                    {
                        message = TEMPERATURE_RANGE_VALIDATION_ERROR;
                    }
                }

                // Error is overwritten on each lookup, so it holds the result of the last column
                // asked for, and asking for any other column empties it.
                Error = message;
                return message;
            }
        }
        #endregion IDataErrorInformationImplementation

        #region Methods
        /// <summary>
        /// Set saved temperature values
        /// </summary>
        public void SetInitialTemperatureValues()
        {
            // Going through the property raises a change notification for bindings.
            ExternalTemperature = Settings.Default.ExternalTemperature;

            SetRefTempString();
        }

        private void SetRefTempString()
        {
            if (controller == null)
            {
                this.refTempValue = 25F; //gets only into unit tests
            }
            else
            {
                // Reads WRTCRef from the profile that is current at the time of the call.
                this.refTempValue = controller.ModuleControllerInstance.CurrentProfile.WRTCRef;
            }

            ReferenceTemperature = string.Format(CultureInfo.InvariantCulture, REF_TEMP, refTempValue);
        }

        /// <summary>
        /// Set corrections to each TM option for the winding resistance temperature
        /// corrections
        /// </summary>
        /// <param name="configuration">winding configs</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference",
            MessageId = "0#")]
        public static void WriteConfigurationValues(ref WRxxConfiguration configuration)
        {
            // Uses no instance state: every call writes the same fixed arguments, material None
            // with the correction flags false.
            configuration.SetTemperatureCorrection(WRxxMaterial.None, null, 0f, false, false, false, null);
        }

        /// <summary>
        /// Set values to configs by user values
        /// </summary>
        private void SetValues()
        {
            // Acts only when the master is off; each channel is cleared through its property so
            // bindings get notified, and channels already off are skipped to avoid extra
            // notifications.
            if (Activated == false)
            {
                if (T1_activated)
                {
                    T1_Activated = false;
                }

                if (T2_Activated)
                {
                    T2_Activated = false;
                }

                if (T3_Activated)
                {
                    T3_Activated = false;
                }

                if (T4_Activated)
                {
                    T4_Activated = false;
                }

                if (T5_Activated)
                {
                    T5_Activated = false;
                }

                if (T6_Activated)
                {
                    T6_Activated = false;
                }

                if (Te_Activated)
                {
                    Te_Activated = false;
                }
            }
        }

        private void InitializeMessenger()
        {
            // Without a controller there is no current profile to compare against, so nothing is
            // registered.
            if(controller == null)
            {
                return; 
            }

            Messenger.Default.Register<NavigationMessage>(this, message =>
            {
                // Reacts only to trafo edits aimed at the tool, for the profile that is currently
                // loaded, and only when its reference temperature differs from the one shown.
                if (message.Type == NavigationTarget.Tool && message.Action == NavigationAction.TrafoEdited)
                {
                    if(message.MasterProfile.Id == controller.ModuleControllerInstance.CurrentProfile.Id)
                    {
                        if (message.MasterProfile.WRTCRef != refTempValue)
                        {
                            SetRefTempString();
                        }
                    }
                }
            });
        }
        #endregion Methods
    }
}
