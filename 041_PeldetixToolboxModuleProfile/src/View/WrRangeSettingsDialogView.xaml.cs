/*
 * Hosts the WR range settings dialog, whose view model is set from outside. It closes its window
 * either plainly or after marking that view model as cancelled.
 */
using System.Windows;
using Peldetix.Toolbox.Extensibility;
using Peldetix.Toolbox.Module.Profile.ViewModel.Extended;

namespace Peldetix.Toolbox.Module.Profile.View
{
    /// <summary>
    /// The eleven user current range values of a WR device (DataContext: WrRangeSettingsDialogViewModel).
    /// </summary>
    public partial class WrRangeSettingsDialogView : DialogControlBase
    {
        public WrRangeSettingsDialogView()
        {
            InitializeComponent();
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this)?.Close();
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            // If the DataContext is not a WrRangeSettingsDialogViewModel, the window still closes
            // but nothing records the cancel.
            if (DataContext is WrRangeSettingsDialogViewModel model)
            {
                model.IsCanceled = true;
            }

            Window.GetWindow(this)?.Close();
        }
    }
}
