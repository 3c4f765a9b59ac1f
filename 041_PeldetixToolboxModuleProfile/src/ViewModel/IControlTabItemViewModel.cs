/*
 * Declares what a control tab item offers its view: UI elements to host, connection and
 * measurement flags, a popup with text, image, progress bar and close button, and the
 * IMeasurementController behind it. Popup content comes in through PopupMessageAction and
 * SetPopupText.
 */
using GalaSoft.MvvmLight.Command;
using Peldetix.Toolbox.Module.Profile.Common;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    public interface IControlTabItemViewModel
    {
        RelayCommand ClosePopupCommand { get; }
        FrameworkElement ConnectionControl { get; }
        FrameworkElement ControlContent { get; }
        FrameworkElement DataControlUI { get; }
        void Disconnect(); 
        FrameworkElement DriverControlUI { get; }
        RelayCommand EditTrafoCheckCommand { get; }
        string HeaderText { get; }
        /// <summary>
        /// Every state flag here is get-only, so views can bind to it but cannot set it through
        /// this interface.
        /// </summary>
        bool IsBusy { get; }
        bool IsActive { get; }
        bool IsConnected { get; }
        bool IsMeasuring { get; }
        bool IsPopupCloseButtonVisible { get; }
        bool IsPopupOpen { get; }
        bool IsPopupProgressBarVisible { get; }
        string MeasurementDescription { get; }
        BitmapImage PopupImage { get; }
        void PopupMessageAction(PopupMessage message);
        string PopupText { get; }
        void SetControllerToClose();
        void SetPopupText(DynamicPopupTextMessage message);
        bool IsAtos { get; }
        IMeasurementController Controller { get; }
    }
}
