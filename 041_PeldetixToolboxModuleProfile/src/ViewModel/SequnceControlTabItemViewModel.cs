/*
 * Supplies a profile tab whose only content is the control view of the sequence controller taken
 * from the measurement controller's configuration. The constructor caches that controller and its
 * ControlView, and ControlContent hands the view to the host. Most other interface members return
 * null, false or do nothing. Cleanup asks the measurement controller to close the tab, cleans up
 * the view's data context, and drops every reference, after which CanClose reports true.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Peldetix.Toolbox.Library.Sequence;
using Peldetix.Toolbox.Module.Profile.Common;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    public class SequnceControlTabItemViewModel : ViewModelBase, IControlTabItemViewModel
    {
        private ISequence sequenceController;
        private UserControl sequenceControllerControlView = null;

        /// <summary>
        /// The id argument is not read; only the measurement controller feeds the tab.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "id")]
        public SequnceControlTabItemViewModel(string id, IMeasurementController measurementController)
        {
            Controller = measurementController;
            IsActive = true;
            // ControlView is read once here and cached, so ControlContent keeps returning this
            // instance even if the sequence controller later exposes a different view.
            sequenceController = Controller.Configuration.SequenceController;
            sequenceControllerControlView = sequenceController.ControlView;
        }
        
        /// <summary>
        /// Runs the close request before releasing references, because SetControllerToClose needs
        /// Controller. The finally block makes base.Cleanup run even if an earlier step throws.
        /// </summary>
        public override void Cleanup()
        {
            try
            {
                this.Disconnect();
                this.SetControllerToClose();
                (sequenceControllerControlView.DataContext as GalaSoft.MvvmLight.ICleanup)?.Cleanup();

                sequenceControllerControlView = null;
                sequenceController = null;
                Controller = null;
            }
            finally
            {
                base.Cleanup();
            }
        }

        public bool CanClose()
        {
            // After Cleanup has nulled the sequence controller, the tab can always close; before
            // that, the sequence controller decides.
            return sequenceController is null ? true : sequenceController.CanClose();
        }

        public RelayCommand ClosePopupCommand
        {
            get { return null; }
        }

        public FrameworkElement ConnectionControl
        {
            get { return null; }
        }

        public FrameworkElement ControlContent
        {
            get { return sequenceControllerControlView; }
        }

        public RelayCommand CreateNewTrafoCheckCommand
        {
            get { return null; }
        }

        public FrameworkElement DataControlUI
        {
            get { return null; }
        }

        public void Disconnect()
        {
            
        }

        public FrameworkElement DriverControlUI
        {
            get { return null; }
        }

        public RelayCommand EditTrafoCheckCommand
        {
            get { return null; }
        }

        public string HeaderText
        {
            get { return "Sequence"; }
        }

        public bool IsBusy
        {
            get { return false; }
        }
        /// <summary>
        /// Set to true by the constructor and otherwise only changed by callers.
        /// </summary>
        public bool IsActive { get; set; }
       
        public bool IsConnected
        {
            // Reports a constant connected state, so the host never waits for a connection on this
            // tab.
            get { return true; }
        }

        public bool IsMeasuring
        {
            get { return false; }
        }

        public bool IsPopupCloseButtonVisible
        {
            get { return false; }
        }

        public bool IsPopupOpen
        {
            get { return false; }
        }

        public bool IsPopupProgressBarVisible
        {
            get { return false; }
        }

        public string MeasurementDescription
        {
            get { return null; }
        }

        public BitmapImage PopupImage
        {
            get { return null; }
        }

        public void PopupMessageAction(PopupMessage message)
        {
        }

        public string PopupText
        {
            get { return null; }
        }

        /// <summary>
        /// Raises the measurement controller's close-tab event; Cleanup calls this, so cleaning up
        /// also requests that the tab be closed.
        /// </summary>
        public void SetControllerToClose()
        {
            Controller.FireCloseTab();
        }

        public void SetPopupText(DynamicPopupTextMessage message)
        {
        }

        public bool IsAtos
        {
            get { return false; }
        }

        public IMeasurementController Controller
        {
            get;
            private set;
        }
    }
}
