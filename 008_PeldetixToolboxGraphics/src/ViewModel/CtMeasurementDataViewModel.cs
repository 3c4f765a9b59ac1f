/*
 * Shows CT measurement data as two linked lists: the headers, and for the selected header a
 * summary plus one partial view per setup tap. Headers come either from an id range given at
 * construction or from the trafo check carried by a NavigationMessage. Changing the selected
 * header starts an async query of its CTResults, and a request counter lets only the newest query
 * fill the results. The headers collection is cleared and refilled under headerSyncRoot, and a
 * profile change or an unrelated navigation clears the view.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;

namespace Peldetix.Toolbox.Graphics.ViewModel
{
    public class CtMeasurementDataViewModel : ViewModelBase
    {
        #region Private Fields
        private static readonly ILog log = LogManager.GetLogger(typeof(CtMeasurementDataViewModel));
        private ObservableCollection<CTHeader> headers;
        /// <summary>
        /// Holds the SyncRoot of headers, and every Clear and refill of that collection takes this
        /// lock.
        /// </summary>
        private Object headerSyncRoot;

        private NavigationTarget lastNavigationTargetType;
        private Profile masterProfile;

        private ObservableCollection<Object> results;
        /// <summary>
        /// Increments on each selection change, and a query whose captured number no longer matches
        /// has been overtaken and is dropped.
        /// </summary>
        private Int32 resultsRequest;
        private TrafoCheck trafoCheck;
        #endregion

        #region Constructor
        /// <summary>
        /// Blocks on LoadHeadersAsync to fill the given headers, and registers no messenger
        /// handlers on this path.
        /// </summary>
        public CtMeasurementDataViewModel(int[] headerIdRange)
        {
            Initialize();
            LoadHeadersAsync(headerIdRange).Wait();
        }

        public CtMeasurementDataViewModel()
        {
            Initialize();
            // Passing null keeps the MessengerInstance the base class already has.
            InitializeMessenger(null);
        }

        public CtMeasurementDataViewModel(IMessenger messenger)
        {
            Initialize();
            InitializeMessenger(messenger);

        }
        #endregion

        #region Properties
        public ICollectionView HeaderCollectionView { get; private set; }

        public ICollectionView ResultCollectionView { get; private set; }
        #endregion

        #region Private Methods
        #region Event Handler
        /// <summary>
        /// Runs whenever the current header changes, including when LoadHeadersAsync moves to the
        /// first header.
        /// </summary>
        private async void HeaderCollectionViewCurrentChangedAsync(object sender, EventArgs e)
        {
            results.Clear();
            // Example: selecting header A sets request 1, then selecting B sets 2 before A's query
            // returns, so A's continuation sees 1 != 2 and adds nothing.
            Int32 request = ++resultsRequest;

            if (HeaderCollectionView.CurrentItem != null)
            {
                Int32 headerId = ((CTHeader)HeaderCollectionView.CurrentItem).Id;

                using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
                {
                    // The Include eager-loads SetupTap and its winding system, and the grouping
                    // below reads SetupTap.Description.
                    List<CTResult> currentHeader = await context.CTResults.Where(x => x.CTHeaderId == headerId).Include(x => x.SetupTap.WindingSystem.VectorGroups_1).ToListAsync();
                    if (request != resultsRequest)
                        return;
                    // The summary always comes first, followed by one CtPartialViewModel per
                    // distinct SetupTap.Description.
                    results.Add(new CtSummaryViewModel(currentHeader));

                    foreach (var group in currentHeader.GroupBy(x => x.SetupTap.Description))
                    {
                        this.results.Add(new CtPartialViewModel(group));
                    }
                }
            }
        }
        #endregion

        private void Initialize()
        {
            headers = new ObservableCollection<CTHeader>();
            headerSyncRoot = ((ICollection)this.headers).SyncRoot;

            this.HeaderCollectionView = CollectionViewSource.GetDefaultView(this.headers);
            // Subscribing to the default view's CurrentChanged makes header selection drive the
            // result loading.
            this.HeaderCollectionView.CurrentChanged += this.HeaderCollectionViewCurrentChangedAsync;

            this.results = new ObservableCollection<object>();
            this.ResultCollectionView = CollectionViewSource.GetDefaultView(this.results);
        }

        private void InitializeMessenger(IMessenger messengerInstance)
        {
            if (messengerInstance != null)
                this.MessengerInstance = messengerInstance;

            this.MessengerInstance.Register<NavigationMessage>(this, NavigationMessageReceivedAsync);
            this.MessengerInstance.Register<NotificationMessageWithCallback>(this, this.NotificationMessageWithCollbackReceived);
        }

        /// <summary>
        /// Replies only to the notification with this identifier and only while a header is
        /// selected, handing the callback a one-element collection with that header's id.
        /// </summary>
        private void NotificationMessageWithCollbackReceived(NotificationMessageWithCallback m)
        {
            //Outgoing message
            if (m.Notification == "{EBE0B2F0-B78D-4C92-B16D-625AE9CD69F7}")
            {
                if (HeaderCollectionView.CurrentItem != null)
                {
                    Int32 id = ((CTHeader)HeaderCollectionView.CurrentItem).Id;
                    Collection<Int32> buffer = new Collection<Int32> { id };
                    m.Execute(buffer);
                }
            }
        }

        private async Task LoadHeadersAsync(int[] headerRange = null)
        {
            using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
            {
                List<CTHeader> fillBuffer = new List<CTHeader>();

                // A non-empty id range takes precedence, and otherwise the current trafoCheck is
                // queried, so it has to be set first, as the TrafoChecks navigation does.
                if (headerRange != null && headerRange.Length > 0)
                {
                    fillBuffer = await context.CTHeaders.Where(x => headerRange.Contains(x.Id)).ToListAsync();
                }
                else
                {
                    fillBuffer = await context.CTHeaders.Where(h => h.TrafoCheckId == this.trafoCheck.Id).ToListAsync();
                }

                // Replaces the headers in one locked step, and moving to the first header raises
                // CurrentChanged, which loads that header's results.
                lock (this.headerSyncRoot)
                {
                    this.headers.Clear();
                    fillBuffer.ForEach(h => this.headers.Add(h));

                    if (this.headers.Count > 0)
                        HeaderCollectionView.MoveCurrentToFirst();
                }
            }
        }

        private async void NavigationMessageReceivedAsync(NavigationMessage m)
        {
            // Navigation about tearing down or switching the control device communication is
            // ignored, and the loaded data stays.
            if (m.Type == NavigationTarget.ControlDevice &&
                (m.Action == NavigationAction.NavigationAfterControlDeviceCommunicationDestruction ||
                 m.Action == NavigationAction.NavigationBeforeControlDeviceCommunicationDestruction ||
                 m.Action == NavigationAction.NavigationBeforeControlDeivceCommunicationSwitch))
                return;

            //Profile was changed => loaded data not valid => reset view in order to avoid problems
            if (this.masterProfile != null && m.MasterProfile != null && m.MasterProfile.Id != this.masterProfile.Id) { this.ResetView(); }
            lastNavigationTargetType = m.Type;

            switch (m.Type)
            {
                case NavigationTarget.TrafoChecks:
                    this.masterProfile = m.MasterProfile;
                    this.trafoCheck = (TrafoCheck)m.SelectionObject;
                    await LoadHeadersAsync();
                    break;
                case NavigationTarget.Header:
                    {
                        // A reverse selection only swaps the stored trafoCheck when one is already
                        // set and its id differs, and no headers are reloaded here.
                        if (m.Action == NavigationAction.NavigationReverseSelection)
                        {
                            var trafoCheckReloadItem = (TrafoCheck)m.SelectionObject;

                            if (trafoCheck != null && trafoCheck.Id != trafoCheckReloadItem.Id)
                                this.trafoCheck = trafoCheckReloadItem;
                        }
                    }
                    break;
                // Any other navigation target clears the view.
                default:
                    ResetView(); break;
            }
        }

        private void ResetView()
        {
            // Broadcasts a null CTResult list under this token, then empties the headers under the
            // lock without clearing results directly.
            this.MessengerInstance.Send(new NotificationMessage<IEnumerable<CTResult>>(null, "{4A8B675E-B1A7-42CD-9300-DF75123CFD9E}"));

            lock (this.headerSyncRoot)
            {
                this.headers.Clear();
            }
        }
        #endregion
    }
}
