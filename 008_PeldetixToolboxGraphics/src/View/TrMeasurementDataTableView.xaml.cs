using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Graphics.ViewModel;
using Peldetix.Toolbox.Library.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Peldetix.Toolbox.Graphics.View
{
    /// <summary>
    /// Interaction logic for TrMeasurementDataTableView.xaml
    /// </summary>
    public partial class TrMeasurementDataTableView : UserControl
    {
        private readonly TrResultViewModel model;

        /// <summary>
        /// Turn ratio measurement data table view ctor
        /// </summary>
        public TrMeasurementDataTableView()
        {
            this.InitializeComponent();

            this.model = new TrResultViewModel();
            // Only items added after this subscription get a PropertyChanged handler; items
            // already in the view at this point are not hooked.
            this.model.TrResultCollectionView.CollectionChanged += this.TrResultCollectionView_CollectionChanged;
            this.DataContext = this.model;
        }

        /// <summary>
        /// Turn ratio measurement data table view ctor
        /// </summary>
        /// <param name="messengerInstance">Mvvm messenger</param> 
        public TrMeasurementDataTableView(IMessenger messengerInstance)
        {
            this.InitializeComponent();

            this.model = new TrResultViewModel(messengerInstance);
            this.model.TrResultCollectionView.CollectionChanged += this.TrResultCollectionView_CollectionChanged;
            this.DataContext = this.model;

            // Only this constructor hooks TargetUpdated, so cells flash on update only for views
            // built with a messenger.
            this.dgMeasures.TargetUpdated += this.DgMeasures_TargetUpdatedAsync;
        }

        /// <summary>
        /// Collection changed event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameter</param>
        private void TrResultCollectionView_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            System.Collections.Specialized.NotifyCollectionChangedAction action = e.Action;
            // Only Add and Remove attach or detach handlers; Replace, Move and Reset leave
            // existing subscriptions as they are.
            switch (action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    foreach (TrResultCalculated item in e.NewItems.Cast<TrResultCalculated>())
                    {
                        // Attach PropertyChanged to the new item
                        item.PropertyChanged += this.Item_PropertyChanged;
                    }

                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (TrResultCalculated item in e.OldItems.Cast<TrResultCalculated>())
                    {
                        // Detach PropertyChanged from old item
                        item.PropertyChanged -= this.Item_PropertyChanged;
                    }

                    break;
            }
        }

        /// <summary>
        /// Row changed event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameter</param>
        private void Item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Rows are scrolled into view only while a measurement runs. Invoke runs the scroll on
            // the UI thread and blocks the thread that raised the change until it completes.
            if (this.model.IsMeasuring)
            {
                this.Dispatcher.Invoke(new System.Action(() =>
                {
                    this.dgMeasures.ScrollIntoView(sender);
                }));
            }
        }

        /// <summary>
        /// Target of the binding changed event handler.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameter</param>
        private async void DgMeasures_TargetUpdatedAsync(object sender, DataTransferEventArgs e)
        {
            if (this.model.IsMeasuring)
            {
                // The casts require the binding target to be a TextBlock whose parent is a
                // DataGridCell; any other target throws InvalidCastException.
                TextBlock target = (TextBlock)e.TargetObject;
                // Empty text does not flash, so cells that are cleared stay unhighlighted.
                if (!string.IsNullOrEmpty(target.Text))
                {
                    DataGridCell cell = (DataGridCell)target.Parent;
                    cell.Background = Brushes.Yellow;
                    // The cell stays yellow for 100 ms, then is set to Transparent, not back to
                    // any background it had before.
                    await Task.Delay(100);
                    cell.Background = Brushes.Transparent;
                }
            }
        }
    }
}
