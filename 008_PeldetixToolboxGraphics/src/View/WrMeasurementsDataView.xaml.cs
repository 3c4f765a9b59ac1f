/*
 * WPF user control that loads its XAML content and sets a WrResultViewModel as its data context,
 * built either without arguments or with a Messenger passed through to the view model.
 */
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Graphics.ViewModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Peldetix.Toolbox.Graphics.View
{
    /// <summary>
    /// WrMeasurementsDataView.xaml 的互動邏輯
    /// </summary>
    public partial class WrMeasurementsDataView : UserControl
    {
        public WrMeasurementsDataView()
        {
            this.InitializeComponent();
            this.DataContext = new WrResultViewModel();
        }
        /// <summary>
        /// Overload for callers that want the view model bound to a specific Messenger instance.
        /// </summary>
        public WrMeasurementsDataView(Messenger messengerInstance)
        {
            this.InitializeComponent();
            this.DataContext = new WrResultViewModel(messengerInstance);
        }
    }
}
