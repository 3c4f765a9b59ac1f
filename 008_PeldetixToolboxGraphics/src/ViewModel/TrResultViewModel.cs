/*
 * Keeps a bindable list of TrResultCalculated items that is filled from messenger notifications,
 * and shows every item in either turn-ratio or voltage-ratio mode. A collection message replaces
 * the whole list and publishes WSExpression from its first item. A single-item message replaces
 * the entry that has the same TRResultId. Plain notifications set IsMeasuring.
 * TrVrViewSelectedIndex chooses the mode, and each path that changes items applies that mode
 * again, so incoming items match the current selection.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Library.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;

namespace Peldetix.Toolbox.Graphics.ViewModel
{
    public class TrResultViewModel : ViewModelBase
    {
        private readonly ObservableCollection<TrResultCalculated> trResultCollection;
        private readonly object mlock;
        private int trvrSelectedIndex;
        /// <summary>
        /// Passing null keeps the messenger that the base class provides.
        /// </summary>
        public TrResultViewModel() : this(null)
        {
        }

        public bool IsMeasuring { get; set; }

        public TrResultViewModel(IMessenger messengerInstance)
        {
            if (messengerInstance != null) MessengerInstance = messengerInstance;
            mlock = new object(); 
            trResultCollection = new ObservableCollection<TrResultCalculated>();
            // The default view wraps the live collection, so Clear, Add and index replacement show
            // up in bound views without copying.
            TrResultCollectionView = CollectionViewSource.GetDefaultView(trResultCollection);
            MessengerInstance.Register<NotificationMessage<TrResultCalculated>>(this, TrResultNotificationReceived);
            MessengerInstance.Register<NotificationMessage<IReadOnlyCollection<TrResultCalculated>>>(this, TrCalculatedCollectionReceived);
            MessengerInstance.Register<NotificationMessage>(this, NotificationMessageReceived);
        }

        private void NotificationMessageReceived(NotificationMessage m)
        {
            // Any other notification string is ignored, and IsMeasuring stays as it was.
            switch (m.Notification)
            {
                case "{9B59724B-5DC2-492E-8877-A81D6AFC6B7C}":
                    IsMeasuring = true;
                    break;
                case "{ECBB1DA0-D34E-45E1-A6E8-3C82DEA2A65E}":
                    IsMeasuring = false;
                    break;
            }
        }

        public ICollectionView TrResultCollectionView { get; private set; }
        public int TrVrViewSelectedIndex { 
            get => trvrSelectedIndex; 
            set 
            { 
                // Storing the value before the mode switch matters, because
                // SetVoltageOrTurnRatioViewMode reads the mode back through the getter.
                trvrSelectedIndex = value;
                SetVoltageOrTurnRatioViewMode();
                RaisePropertyChanged(nameof(TrVrViewSelectedIndex));
            }
        }
        public string WSExpression { get; private set; }

        private void SetVoltageOrTurnRatioViewMode()
        {
            // Index 0 gives TurnRatio; any other value, such as 1 or -1, gives VoltageRatio.
            var mode = (TrVrViewSelectedIndex == 0) ? TrResultCalculated.Mode.TurnRatio : TrResultCalculated.Mode.VoltageRatio;
            trResultCollection.ToList().ForEach(r => r.SwitchMode(mode));
        }

        private void TrCalculatedCollectionReceived(NotificationMessage<IReadOnlyCollection<TrResultCalculated>> obj)
        {
            // The list is cleared even for null or empty content, so such a message empties the
            // view and leaves WSExpression unchanged.
            trResultCollection.Clear();
            if (obj.Content?.Count > 0)
            {
                foreach (var trResult in obj.Content)
                    trResultCollection.Add(trResult);
                WSExpression = trResultCollection.First().WSExpression;
                RaisePropertyChanged(nameof(WSExpression));
                SetVoltageOrTurnRatioViewMode();
            }
        }

        private void TrResultNotificationReceived(NotificationMessage<TrResultCalculated> m)
        {
            if (trResultCollection != null)
            {
                // Only the first item with a matching id is replaced; if none matches, the
                // incoming item is not added.
                var rtr = trResultCollection.FirstOrDefault(r => r.TRResultId == m.Content.TRResultId);
                if (rtr != null)
                {
                    var index = trResultCollection.IndexOf(rtr);
                    // The replacement is switched to the current view mode here.
                    trResultCollection[index] = m.Content;
                    SetVoltageOrTurnRatioViewMode();
                }
            }
        }

    }

}
