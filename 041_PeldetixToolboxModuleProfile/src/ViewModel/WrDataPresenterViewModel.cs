using System.Windows;

using GalaSoft.MvvmLight;

using Peldetix.Toolbox.Graphics;
using Peldetix.Toolbox.Module.Profile.Common;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    /// <summary>
    /// Exposes the winding-resistance chart view built from the controller's messenger.
    /// </summary>
    public class WrDataPresenterViewModel : ViewModelBase
    {
        public WrDataPresenterViewModel(IMeasurementController controller)
        {
            DataView = GraphFactory.GetWindingResistanceDataView(controller.ControllerMessenger);
        }

        public FrameworkElement DataView { get; private set; }

        /// <summary>
        /// Release the bindings from memory. Call this method to break the bindings prior to the viewmodel's garbage collection.
        /// </summary>
        public override void Cleanup()
        {
            // Dropping the view reference lets the chart and its bindings be collected with this
            // view model.
            DataView = null;
            base.Cleanup();
        }
    }
}
