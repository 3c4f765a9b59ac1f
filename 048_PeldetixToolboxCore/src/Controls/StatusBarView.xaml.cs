/*
 * Shows the running jobs in a list: progress messages from the messenger are moved onto the UI
 * thread, then matched by Id so each job keeps at most one entry, which is replaced on each update
 * and removed when the job ends.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;

namespace Peldetix.Toolbox.Core.Controls
{
    /// <summary>
    /// Status bar of the main window: shows the running jobs announced by StatusProgressMessage
    /// (one entry per message id; Show adds or updates it, SetValue moves its progress, Hide
    /// removes it).
    /// </summary>
    public partial class StatusBarView : UserControl
    {
        private readonly ObservableCollection<StatusProgressMessage> items = new ObservableCollection<StatusProgressMessage>();

        public StatusBarView()
        {
            InitializeComponent();
            progressItems.ItemsSource = items;

            // Messages may arrive from any thread, and a collection bound to a list may only
            // change on the UI thread, so each message is handled there.
            Messenger.Default.Register<StatusProgressMessage>(this, m => ExtendedDispatcher.CheckBeginInvokeOnUI(() => OnStatusProgressMessage(m)));
        }

        private void OnStatusProgressMessage(StatusProgressMessage message)
        {
            var existing = items.FirstOrDefault(i => i.Id == message.Id);

            switch (message.Action)
            {
                case ShowProgressAction.Start:
                case ShowProgressAction.SetValue:
                    if (existing != null)
                    {
                        // Swapping the entry at its index raises a replace notice, so the list
                        // redraws that job; a SetValue for an unknown Id adds it like Start does.
                        items[items.IndexOf(existing)] = message;
                    }
                    else
                    {
                        items.Add(message);
                    }

                    break;

                // An End for an Id not in the list does nothing, and any action not listed here
                // leaves the list unchanged.
                case ShowProgressAction.End:
                    if (existing != null)
                    {
                        items.Remove(existing);
                    }

                    break;
            }
        }
    }
}
