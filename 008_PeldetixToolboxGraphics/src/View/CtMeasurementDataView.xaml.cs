using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Graphics.ViewModel;
using System.Windows.Controls;

namespace Peldetix.Toolbox.Graphics.View
{
    /// <summary>
    /// CT data view: the CT headers of the check and, per result group, the summary or the tap
    /// group with its excitation graph.
    /// </summary>
    public partial class CtMeasurementDataView : UserControl
    {
        public CtMeasurementDataView()
        {
            InitializeComponent();
            DataContext = new CtMeasurementDataViewModel();
        }

        public CtMeasurementDataView(IMessenger messengerInstance)
        {
            InitializeComponent();
            DataContext = new CtMeasurementDataViewModel(messengerInstance);
        }
    }
}
