/*
 * Shows one of two measurement-control view models through a single tab item, and swaps between
 * them at run time. The model built from the injected controller at construction is the default. A
 * second one is built each time a turn-ratio configuration message arrives. Most members forward
 * to whichever model is current, falling back to null or false. Property changes from the current
 * model are passed on under the same names. Notification messages pick which model is current. On
 * the controller's CloseTab event, the messenger registrations and the event handler are removed,
 * and both child models are cleaned up and dropped.
 */
namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Media.Imaging;

    using log4net;

    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;

    using Peldetix.Toolbox.Library.MVVM;
    using Peldetix.Toolbox.Module.Profile.Common;
    using System.Linq.Expressions;

    public class AtosIntegratedControlViewModel : ViewModelBase, IControlTabItemViewModel
    {
        /// <summary>
        /// Injected measurement controller, later used to reach the module controller and its
        /// messengers; set to null on CloseTab, which guards against running teardown twice.
        /// </summary>
        private IMeasurementController controller;
        /// <summary>
        /// Model built from the injected controller at construction; it is current until a
        /// notification switches away from it.
        /// </summary>
        private IControlTabItemViewModel wrModel;
        /// <summary>
        /// Turn-ratio model. It stays null until the first turn-ratio configuration message, and
        /// each later such message replaces it.
        /// </summary>
        private IControlTabItemViewModel trModel;
        /// <summary>
        /// Model that the forwarding members read from, and whose PropertyChanged event this
        /// wrapper listens to; change it only through UpdateCurrent so that listener follows it.
        /// </summary>
        private IControlTabItemViewModel current;

        public AtosIntegratedControlViewModel(IMeasurementController measurementController)
        {
            this.controller = measurementController;
            this.wrModel = new DeviceControlViewModel(controller);
            this.UpdateCurrent(this.wrModel);

            this.controller.ModuleControllerInstance.ModuleMessenger.Register<InternalMessage<IConfigurationParameter>>(this, this.OnMessageReceived);
            this.controller.Configuration.AtosMessengerInstance.Register<NotificationMessage>(this, this.OnNotificationMessageReceived);
            // The handler is detached again both in Cleanup and in the handler itself.
            this.controller.CloseTab += measurementController_CloseTab;
        }

        public override void Cleanup()
        {
            try
            {
                // Disconnect and SetControllerToClose use null-conditional calls, so after
                // CloseTab has cleared both child models they do nothing.
                this.Disconnect();
                this.SetControllerToClose();

                if (this.controller != null)
                {
                    this.controller.CloseTab -= measurementController_CloseTab;
                }
            }
            finally
            {
                // Runs in finally so the base cleanup still happens if a child model throws while
                // disconnecting or closing.
                base.Cleanup();
            }
        }

        private void measurementController_CloseTab(object sender, EventArgs e)
        {
            // The controller is nulled below, so a second CloseTab event, or a call after
            // teardown, returns here.
            if (this.controller == null)
                return;

            this.controller.CloseTab -= measurementController_CloseTab;
            // Unregistering before the child models are cleaned up stops any configuration or
            // notification message from reaching a half-torn-down wrapper.
            this.controller.ModuleControllerInstance.ModuleMessenger.Unregister(this);
            this.controller.Configuration.AtosMessengerInstance.Unregister(this);
            this.controller = null;

            this.Disconnect();

            if (this.wrModel != null)
            {
                // The cast assumes each child model derives from ViewModelBase; any other type
                // throws InvalidCastException.
                ViewModelBase vm = (ViewModelBase)wrModel;
                // Detached before Cleanup so any change events raised during the child's cleanup
                // are not relayed.
                vm.PropertyChanged -= AtosIntegratedControlViewModel_PropertyChanged;
                vm.Cleanup();
            }

            if (this.trModel != null)
            {
                ViewModelBase vm = (ViewModelBase)trModel;
                vm.PropertyChanged -= AtosIntegratedControlViewModel_PropertyChanged;
                vm.Cleanup();
            }

            // After this, every forwarding property returns its null or false fallback.
            // PopupMessageAction is the exception.
            this.current = null;
            this.wrModel = null;
            this.trModel = null;
        }

        #region ICtabItemViewModel

        public RelayCommand ClosePopupCommand
        {
            get
            {
                if (this.current != null)
                {
                    return this.current.ClosePopupCommand;
                }

                return null;
            }
        }

        public FrameworkElement ConnectionControl
        {
            get
            {
                if (this.current != null)
                {
                    return this.current.ConnectionControl;
                }

                return null;
            }
        }

        public FrameworkElement ControlContent
        {
            get
            {
                if (this.current != null)
                {
                    return this.current.ControlContent;
                }

                return null;
            }
        }

        public FrameworkElement DataControlUI
        {
            get
            {
                if (this.current != null)
                {
                    return this.current.DataControlUI;
                }

                return null;
            }
        }

        public void Disconnect()
        {
            this.trModel?.Disconnect();
            this.wrModel?.Disconnect();
        }

        /// <summary>
        /// Like the other forwarders this returns null once current is cleared.
        /// </summary>
        public FrameworkElement DriverControlUI
        {
            get
            {
                return this.current?.DriverControlUI;
            }
        }

        public RelayCommand EditTrafoCheckCommand
        {
            get
            {
                if (this.current != null)
                {
                    return this.current.EditTrafoCheckCommand;
                }

                return null;
            }
        }

        public string HeaderText
        {
            get
            {
                if (this.current != null)
                {
                    return this.current.HeaderText;
                }

                return null;
            }
        }

        public bool IsBusy
        {
            get
            {
                return this.current?.IsBusy ?? false;
            }
        }

        public bool IsActive { get; set; }

        /// <summary>
        /// Not forwarded to current. When both child models exist, the wr result overwrites the tr
        /// one. For example, tr connected and wr disconnected gives false.
        /// </summary>
        public bool IsConnected
        {
            get

            {
                bool isConnected = false;
                if (this.trModel != null)
	            {
                    isConnected = this.trModel.IsConnected;
	            }
                
                if (this.wrModel != null)
	            {
                    isConnected= this.wrModel.IsConnected;
	            }

                return isConnected;
            }
        }

        public bool IsMeasuring
        {
            get
            {
                return this.current?.IsMeasuring ?? false;
            }
        }

        public bool IsPopupCloseButtonVisible
        {
            get
            {
                return this.current?.IsPopupCloseButtonVisible ?? false;
            }
        }

        public bool IsPopupOpen
        {
            get
            {
                return this.current?.IsPopupOpen ?? false;
            }
        }

        public bool IsPopupProgressBarVisible
        {
            get
            {
                return this.current?.IsPopupProgressBarVisible ?? false;
            }
        }

        public string MeasurementDescription
        {
            get
            {
                if (this.current != null)
                {
                    return this.current.MeasurementDescription;
                }

                return null;
            }
        }

        public BitmapImage PopupImage
        {
            get
            {
                if (this.current != null)
                {
                    return this.current.PopupImage;
                }

                return null;
            }
        }

        public void PopupMessageAction(PopupMessage message)
        {
            this.current.PopupMessageAction(message);
        }

        public string PopupText
        {
            get
            {
                if (this.current != null)
                {
                    return this.current.PopupText;
                }

                return null;
            }
        }

        public void SetControllerToClose()
        {
            this.trModel?.SetControllerToClose();
            this.wrModel?.SetControllerToClose();
        }

        public void SetPopupText(DynamicPopupTextMessage message)
        {
            this.current?.SetPopupText(message);
        }

        #endregion ICtabItemViewModel

        #region Custom

        /// <summary>
        /// A constant flag for this wrapper type, unrelated to which child model is current.
        /// </summary>
        public bool IsAtos
        {
            get
            {
                return true;
            }
        }

        public IMeasurementController Controller
        {
            get
            {
                if (this.current != null)
                {
                    return this.current.Controller;
                }

                return null;
            }
        }

        /// <summary>
        /// Moves the relay handler from the old current model to the new one, then raises change
        /// for the forwarded properties so bindings re-read them. Passing null, for example a
        /// turn-ratio switch before any turn-ratio model exists, leaves every forwarder on its
        /// fallback.
        /// </summary>
        private void UpdateCurrent(IControlTabItemViewModel model)
        {
            if (this.current != null)
            {
                ((ViewModelBase)current).PropertyChanged -= AtosIntegratedControlViewModel_PropertyChanged;
            }

            this.current = model;

            if (this.current != null)
            {
                ((ViewModelBase)current).PropertyChanged += AtosIntegratedControlViewModel_PropertyChanged;
            }


            this.RaisePropertyChanged(() => this.ClosePopupCommand);
            this.RaisePropertyChanged(() => this.ConnectionControl);
            this.RaisePropertyChanged(() => this.ControlContent);
            this.RaisePropertyChanged(() => this.DataControlUI);
            this.RaisePropertyChanged(() => this.DriverControlUI);
            this.RaisePropertyChanged(() => this.EditTrafoCheckCommand);
            this.RaisePropertyChanged(() => this.IsBusy);
            // IsActive is this wrapper's own auto-property, so its value does not depend on the
            // model switch, but bindings are still told to re-read it.
            this.RaisePropertyChanged(() => this.IsActive);
            this.RaisePropertyChanged(() => this.IsMeasuring);
            this.RaisePropertyChanged(() => this.IsPopupProgressBarVisible);
            this.RaisePropertyChanged(() => this.MeasurementDescription);
            this.RaisePropertyChanged(() => this.PopupImage);
            this.RaisePropertyChanged(() => this.PopupText);
            this.RaisePropertyChanged(() => this.Controller);
            this.RaisePropertyChanged(() => this.HeaderText);
        }

        /// <summary>
        /// The child's property name is passed on unchanged; this works because the wrapper exposes
        /// the same interface members. Only the current model is hooked, so a non-current child's
        /// changes are not relayed.
        /// </summary>
        private void AtosIntegratedControlViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.RaisePropertyChanged(e.PropertyName);
        }

        private void OnNotificationMessageReceived(NotificationMessage message)
        {
            // The first fixed identifier selects the turn-ratio model and the second the model
            // built at construction; any other notification leaves current unchanged.
            if (message.Notification == "{1AAF2ABE-CA2A-4DD2-B4AA-B4400835AED1}")
            {
                this.UpdateCurrent(trModel);
            }
            else if (message.Notification == "{AD3393FE-BA17-40C2-8B1A-35BF5B84929C}")
            {
                this.UpdateCurrent(wrModel);
            }
            
        }

        private void OnMessageReceived(InternalMessage<IConfigurationParameter> param)
        {
            // Configuration messages in any other mode are ignored.
            if (param.Content.Mode == ConfigurationMode.TurnRatio)
            {
                // The new controller takes its id from the module controller of this wrapper.
                MeasurementController trController = new MeasurementController(this.controller.ModuleControllerInstance.CurrentId, param.Content);
                // The new controller is registered with the module controller before the view
                // model that wraps it is built.
                this.controller.ModuleControllerInstance.RegisterMeasurementController(trController);
                // Any earlier turn ratio model is replaced and cleaned up. If the turn ratio
                // model was current, the new one becomes current.
                IControlTabItemViewModel oldTrModel = this.trModel;
                this.trModel = new DeviceControlViewModel(trController);
                // A reference comparison. If current is null and no turn-ratio model existed yet,
                // both sides are null and the new model becomes current; if the construction-time
                // model is current, the new one waits for a switch notification.
                if (this.current == oldTrModel)
                {
                    // Switching happens before the old model is cleaned up, so forwarders never
                    // point at a cleaned-up model.
                    this.UpdateCurrent(this.trModel);
                }

                if (oldTrModel != null)
                {
                    // The old model's Controller is read here, before its Cleanup runs, to
                    // unregister the controller it was created with.
                    this.controller.ModuleControllerInstance.UnregisterMeasurementController(oldTrModel.Controller);
                    ViewModelBase oldVm = (ViewModelBase)oldTrModel;
                    // If the old model was current, UpdateCurrent already detached this handler,
                    // and detaching it again does nothing; if it was not current, the handler was
                    // never attached.
                    oldVm.PropertyChanged -= AtosIntegratedControlViewModel_PropertyChanged;
                    oldVm.Cleanup();
                }
            }
        }

        #endregion Custom
    }
}
