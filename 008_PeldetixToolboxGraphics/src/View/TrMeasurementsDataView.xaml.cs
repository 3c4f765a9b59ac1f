using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Graphics.ViewModel;
using System.Windows.Controls;

namespace Peldetix.Toolbox.Graphics.View
{
    /// <summary>
    /// Interaction logic for TrMeasurementsDataView.xaml
    /// </summary>
    public partial class TrMeasurementsDataView : UserControl
    {
        /// <summary>
        /// Turn ratio measurement data view ctor
        /// </summary>
        /// <param name="messengerInstance">Mvvm messenger</param>
        public TrMeasurementsDataView(IMessenger messengerInstance = null)
        {
            this.InitializeComponent();
            // A null messenger, the default, selects the parameterless view model; otherwise the
            // messenger is handed on.
            if (messengerInstance == null)
            {
                this.DataContext = new TrMeasurementDataViewModel();
            }
            else
            {
                this.DataContext = new TrMeasurementDataViewModel(messengerInstance);
            }
        }
    }
}
