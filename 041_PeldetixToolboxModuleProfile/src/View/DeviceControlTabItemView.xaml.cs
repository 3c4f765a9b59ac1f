using System;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.ViewModel;

namespace Peldetix.Toolbox.Module.Profile.View
{
    /// <summary>
    /// The document tab of one device configuration of a profile. Its view model follows the
    /// configuration: the sequence, an ATOS setup, or one device. Close is raised when the
    /// measurement controller closes the tab (close button, cancelled trafo check dialog).
    /// </summary>
    public partial class DeviceControlTabItemView : TabItem, ITabItem
    {
        private readonly IControlTabItemViewModel model;

        public DeviceControlTabItemView(string id, IMeasurementController controller)
        {
            InitializeComponent();
            Controller = controller;
            controller.CloseTab += ControllerCloseTab;

            switch (controller.Configuration.Mode)
            {
                case ConfigurationMode.Sequence:
                    model = new SequnceControlTabItemViewModel(id, controller);
                    break;
                case ConfigurationMode.ATOS:
                    model = new AtosIntegratedControlViewModel(controller);
                    break;
                default:
                    model = new DeviceControlViewModel(controller);
                    break;
            }

            DataContext = model;
        }

        public event EventHandler Close;

        public IMeasurementController Controller { get; }

        public IConfigurationParameter Parameter => Controller.Configuration;

        /// <summary>
        /// Releases the tab's view model; the tab is not shown any more.
        /// </summary>
        public void CleanupAndClose()
        {
            Controller.CloseTab -= ControllerCloseTab;
            (model as ICleanup)?.Cleanup();
        }

        private void ControllerCloseTab(object sender, EventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                Close?.Invoke(this, EventArgs.Empty);
                CleanupAndClose();
            });
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            model.Disconnect();
            model.SetControllerToClose();
        }
    }
}
