/*
 * Manages a list of TR measurement headers for one TrafoCheck and the calculated results of the
 * selected header, mostly in response to messenger notifications. A TrafoCheck message loads
 * headers from the database into headerCollection. That collection's default view provides
 * selection, an optional vector-group filter and the CurrentChanged event. Each selection change
 * loads calculated results asynchronously and broadcasts them, or broadcasts a null payload to
 * clear them. Other messages add, replace, remove or select headers, and the skipResultLoad flag
 * keeps those list edits from starting result loads. Removal asks for confirmation, deletes the
 * header and its results from the database, and restores the list entry on most failures.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Database.Queries;
using Peldetix.Toolbox.Graphics.Resources;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;

namespace Peldetix.Toolbox.Graphics.ViewModel
{
    public class TrMeasurementDataViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the headers currently listed. All view selection, filtering and CurrentChanged
        /// events come from the default view built over this collection in the constructor.
        /// </summary>
        private readonly ObservableCollection<TRHeader> headerCollection;
        /// <summary>
        /// Lock object taken from the collection's ICollection.SyncRoot. The add, replace and
        /// bulk-load paths lock it while they change the list.
        /// </summary>
        private readonly object headerSyncRoot;
        /// <summary>
        /// True while ReloadHeader runs. A second ReloadHeader polls this flag until it clears, so
        /// header replacements happen one at a time.
        /// </summary>
        private bool headerReloadSscheduled;
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(TrMeasurementDataViewModel));
        /// <summary>
        /// Set by CheckProfileLockStatus; while true, RemoveHeaderCommand cannot execute.
        /// </summary>
        private bool isProfileLocked;
        private Visibility isWaitAnimationVisible;
        /// <summary>
        /// Gates which messages are handled: TrafoCheck loads and the callback query act only when
        /// this is TapChanger.
        /// </summary>
        private NavigationTarget lastNavigationTargetType;
        /// <summary>
        /// While true, CurrentChanged only refreshes the remove command and loads no results. It is
        /// set around list edits that move the current item as a side effect.
        /// </summary>
        private bool skipResultLoad;
        private TrafoCheck trafoCheck;
        private IEnumerable<TrResultCalculated> trResultCollection;
        /// <summary>
        /// Allowed vector strings for the filter; null until the first filter message arrives.
        /// </summary>
        private ICollection<string> validVectorCollection;

        /// <summary>
        /// Passes null, so InitializeMessenger keeps the base class messenger and
        /// lastNavigationTargetType stays at its default until a NavigationMessage arrives.
        /// </summary>
        public TrMeasurementDataViewModel() : this(null)
        {
        }

        /// <summary>
        /// Builds the view over the list before registering for messages, so a load that arrives
        /// later already feeds the view and its CurrentChanged handler.
        /// </summary>
        public TrMeasurementDataViewModel(IMessenger messengerInstance)
        {
            headerCollection = new ObservableCollection<TRHeader>();
            HeaderCollectionView = CollectionViewSource.GetDefaultView(headerCollection);
            HeaderCollectionView.CurrentChanged += HeaderCollectionViewCurrentChangedAsync;
            headerSyncRoot = ((System.Collections.ICollection)headerCollection).SyncRoot;

            // The command is created before InitializeMessenger and CheckProfileLockStatus because
            // both the lock check and the CurrentChanged handler call RaiseCanExecuteChanged on
            // it.
            RemoveHeaderCommand = new RelayCommand(RemoveHeaderCommandExecuted, RemoveHeaderCommandCanExecute);

            InitializeMessenger(messengerInstance);

            CheckProfileLockStatus();

            // Selection starts enabled; only a notification key in NotificationMessageReceived
            // turns it off.
            SelectionEnabled = true;
        }

        /// <summary>
        /// Picks the GraphFactory overload that takes this view model's messenger when one is
        /// available. The other graph and table properties follow the same pattern.
        /// </summary>
        public FrameworkElement ActualGraph => MessengerInstance != null
            ? GraphFactory.GetTrActualView(MessengerInstance)
            : GraphFactory.GetTrActualView();

        public FrameworkElement AngleGraph => MessengerInstance != null
            ? GraphFactory.GetTrAngleView(MessengerInstance)
            : GraphFactory.GetTrAngleView();

        public FrameworkElement DataTable => MessengerInstance != null
            ? GraphFactory.GetTrMeasurementDataTableView(MessengerInstance)
            : GraphFactory.GetTrMeasurementDataTableView();

        public FrameworkElement DeviationGraph => MessengerInstance != null
            ? GraphFactory.GetTrDeviationView(MessengerInstance)
            : GraphFactory.GetTrDeviationView();

        public ICollectionView HeaderCollectionView { get; private set; }

        /// <summary>
        /// Shown and hidden by InitializeResultLoadAsync around the database header load.
        /// </summary>
        public Visibility IsWaitAnimationVisible
        {
            get => isWaitAnimationVisible;
            private set
            {
                isWaitAnimationVisible = value;
                RaisePropertyChanged(nameof(IsWaitAnimationVisible));
            }
        }

        public FrameworkElement ItestGraph => MessengerInstance != null
            ? GraphFactory.GetTrItestView(MessengerInstance)
            : GraphFactory.GetTrItestView();

        public RelayCommand RemoveHeaderCommand { get; private set; }

        /// <summary>
        /// Switched off and on by two notification keys; RemoveHeaderCommandCanExecute refuses
        /// while it is false.
        /// </summary>
        public bool SelectionEnabled { get; private set; }

        /// <summary>
        /// Asks for the open profile ids through a callback message, but only on the default
        /// messenger with a TrafoCheck set. If no receiver answers, openProfileIdCollection stays
        /// null and isProfileLocked keeps its previous value.
        /// </summary>
        private void CheckProfileLockStatus()
        {
            if (MessengerInstance.Equals(Messenger.Default) && trafoCheck != null)
            {
                IEnumerable<int> openProfileIdCollection = null;
                Action<IEnumerable<int>> callback = r => openProfileIdCollection = r;
                // Messenger sends synchronously, so any receiver's call to callback has already
                // assigned openProfileIdCollection before the next line reads it.
                Messenger.Default.Send(new NotificationMessageWithCallback("{E7C193E3-280C-4F43-80CD-D33C071FDB22}", callback));
                if (openProfileIdCollection != null)
                {
                    // Example: ProfileId 12 with open ids {3, 12} locks removal; with {3} alone it
                    // unlocks it.
                    isProfileLocked = openProfileIdCollection.Any(id => trafoCheck.ProfileId == id);
                    RemoveHeaderCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Sends the results notification with null content so receivers of that key clear their
        /// results.
        /// </summary>
        private void ClearResultCollection()
        {
            trResultCollection = null;
            MessengerInstance.Send(
                new NotificationMessage<IReadOnlyCollection<TrResultCalculated>>(this, null,
                    "{9E979CA9-66A2-4E32-AA7C-CBD0DC22B481}"));
        }

        /// <summary>
        /// Returns the current TrafoCheck's headers, each with Vector set from its first result's
        /// vector group. Returns an empty list when no TrafoCheck is set or a TargetException is
        /// thrown.
        /// </summary>
        private async Task<IEnumerable<TRHeader>> GetTrHeadersAsync()
        {
            List<TRHeader> headers = new List<TRHeader>();

            try
            {
                if (trafoCheck != null)
                {
                    using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities(disableLazyLoading: true))
                    {
                        List<TRHeader> dbHeaders = await context.TRHeaders.Where(h => h.TrafoCheck.Id == trafoCheck.Id)
                                                       .ToListAsync();


                        foreach (TRHeader h in dbHeaders)
                        {
                            // The first result and its VectorGroup are read inside Task.Run, so
                            // any database access caused by these property reads stays off the
                            // calling thread.
                            TRResult firstResult = await Task.Run(() => h.TRResults.FirstOrDefault());
                            if (firstResult != null)
                            {
                                await Task.Run(() => firstResult.VectorGroup);
                                // A header without results keeps the Vector value it was loaded
                                // with.
                                h.Vector = SelectionDataFactory.GetWsExpressionString(firstResult.VectorGroup);
                            }

                            headers.Add(h);
                        }
                    }
                }
            }
            catch (System.Reflection.TargetException)
            {
                // Discards the headers gathered so far, so the caller gets an empty list and loads
                // nothing.
                headers.Clear();
            }

            return headers;
        }

        /// <summary>
        /// Runs on every selection change of the header view. It loads calculated results for the
        /// new current header and broadcasts them ordered by TRResultId, or broadcasts a clear when
        /// nothing is selected.
        /// </summary>
        private async void HeaderCollectionViewCurrentChangedAsync(object sender, EventArgs e)
        {
            RemoveHeaderCommand.RaiseCanExecuteChanged();
            // List edits that set skipResultLoad stop here, after the remove command state has
            // been refreshed.
            if (skipResultLoad) return;

            trResultCollection = null;

            if (HeaderCollectionView.CurrentItem != null)
            {
                TRHeader selectedHeader = (TRHeader)HeaderCollectionView.CurrentItem;
                IEnumerable<TrResultCalculated> calculated = await TrResultCalculated.GetCalculatedResultAsync(selectedHeader);
                // Drops stale results. If the user moves from header 5 to header 7 while header
                // 5's results load, this Id check fails and those results are never sent.
                if ((HeaderCollectionView.CurrentItem as TRHeader)?.Id != selectedHeader.Id)
                {
                    return;
                }

                trResultCollection = calculated;
                trResultCollection = trResultCollection.OrderBy(x => x.TRResultId);
                if (trResultCollection != null)
                {
                    lock (trResultCollection)
                    {

                        // Receivers get a materialized read-only copy, not the lazy ordered
                        // sequence.
                        ReadOnlyCollection<TrResultCalculated> resultCollection =
                            new ReadOnlyCollection<TrResultCalculated>(trResultCollection.ToList());
                        MessengerInstance.Send(
                            new NotificationMessage<IReadOnlyCollection<TrResultCalculated>>(this,
                                resultCollection,
                                "{9E979CA9-66A2-4E32-AA7C-CBD0DC22B481}"));
                    }
                }
            }
            else
            {
                ClearResultCollection();
            }
        }

        /// <summary>
        /// With a null argument, registration uses the base class messenger and
        /// lastNavigationTargetType is left unchanged. A supplied messenger also marks this
        /// instance as already on the TapChanger target.
        /// </summary>
        private void InitializeMessenger(IMessenger messengerInstance)
        {
            if (messengerInstance != null)
            {
                MessengerInstance = messengerInstance;
                lastNavigationTargetType = NavigationTarget.TapChanger;
            }

            // Each message type is registered once; the handlers below then filter by notification
            // key.
            MessengerInstance.Register<NotificationMessage<KeyValuePair<TrafoCheck, int>>>(this,
                TrafoCheckVectorGroupNotificationMessageReceived);

            MessengerInstance
                .Register<NotificationMessage<TRHeader>>(this, TrHeaderNotificationReceivedAsync);
            MessengerInstance.Register<ResetViewMessage>(this, ResetViewMessageReceived);
            MessengerInstance.Register<NavigationMessage>(this, NavigationMessageReceived);
            MessengerInstance.Register<NotificationMessageAction<TRHeader[]>>(this,
                NotificationMessageActionReceived);
            MessengerInstance.Register<NotificationMessage<string>>(this, NotificationMessageWithStringReceived);
            MessengerInstance.Register<NotificationMessage>(this, NotificationMessageReceived);
            MessengerInstance.Register<NotificationMessage<ICollection<string>>>(this,
                NotificationMessageWithValidVectorCollection);
            MessengerInstance.Register<NotificationMessageWithCallback>(this,
                NotificationMessageWithCollbackReceived);
        }

        /// <summary>
        /// Answers a query with a collection holding only the current header's Id. It answers only
        /// on the TapChanger target with a header selected; otherwise the callback is not invoked.
        /// </summary>
        private void NotificationMessageWithCollbackReceived(NotificationMessageWithCallback m)
        {
            if (m.Notification == "{B2B69948-90F1-4BE0-90DE-D1AAA6DEC707}"
                && lastNavigationTargetType == NavigationTarget.TapChanger 
                && HeaderCollectionView.CurrentItem != null)
            {
                Collection<int> profileIdCollection = new Collection<int> { ((TRHeader)HeaderCollectionView.CurrentItem).Id };
                m.Execute(profileIdCollection);
            }
        }

        /// <summary>
        /// Loads the headers for args.Key when the list is empty and selects the first one. Through
        /// CurrentChanged, that selection also loads the first header's results.
        /// </summary>
        private async Task InitializeResultLoadAsync(KeyValuePair<TrafoCheck, int> args)
        {
            // The default messenger always starts from an empty list. Other instances keep their
            // list while it belongs to the same TrafoCheck, and the count check below then skips
            // the reload.
            if (MessengerInstance == Messenger.Default || headerCollection.Any(h => h.TrafoCheckId != args.Key.Id))
            {
                headerCollection.Clear();
            }

            // trafoCheck is set before the load because GetTrHeadersAsync and
            // CheckProfileLockStatus both read it.
            trafoCheck = args.Key;
            // The wait animation is shown and hidden only inside this branch.
            if (headerCollection.Count < 1)
            {
                IsWaitAnimationVisible = Visibility.Visible;
                // The lock status is checked here because trafoCheck now refers to the new
                // TrafoCheck.
                CheckProfileLockStatus();
                try
                {
                    IEnumerable<TRHeader> headers = await GetTrHeadersAsync();
                    if (headers != null)
                    {
                        lock (headerSyncRoot)
                        {
                            headers.ToList()
                                .ForEach(h =>
                                {
                                    headerCollection.Add(h);
                                });
                            // Selecting the first header fires CurrentChanged, which starts the
                            // result load for it.
                            HeaderCollectionView.MoveCurrentToFirst();
                        }
                    }
                }
                finally
                {
                    // Hidden in finally so a failed load does not leave the animation visible.
                    IsWaitAnimationVisible = Visibility.Hidden;
                }
            }

            // Raised in both branches, since the header count and the current item decide whether
            // removal is allowed.
            RemoveHeaderCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// MasterProfile Loaded, Unloading and Closing messages are ignored. Any other message
        /// records its target and clears results. For targets other than TapChanger it also forgets
        /// the TrafoCheck, so the next TrafoCheck message reloads even for the same Id.
        /// </summary>
        private void NavigationMessageReceived(NavigationMessage m)
        {
            if (m.Type == NavigationTarget.MasterProfile && (m.Action == NavigationAction.Unloading
                || m.Action == NavigationAction.Closing || m.Action == NavigationAction.Loaded))
            {
                return;
            }

            lastNavigationTargetType = m.Type;
            ClearResultCollection();
            if (lastNavigationTargetType != NavigationTarget.TapChanger)
            {
                trafoCheck = null;
            }
        }

        /// <summary>
        /// Hands a snapshot array of the listed headers to the message's callback while holding the
        /// list lock. With an empty list the callback is not called.
        /// </summary>
        private void NotificationMessageActionReceived(NotificationMessageAction<TRHeader[]> notification)
        {
            if (notification.Notification == "{1C6A474C-0577-49E4-83BD-59D9FCE22514}" &&
                headerCollection != null)
            {
                lock (headerSyncRoot)
                {
                    if (headerCollection.Count > 0)
                    {
                        notification.Execute(headerCollection.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the filter's vector list only when the content differs as a set. It then
        /// installs FilterPredicate on first use and re-evaluates every header.
        /// </summary>
        private void NotificationMessageWithValidVectorCollection(
            NotificationMessage<ICollection<string>> notification)
        {
            if (notification.Notification == "{03F97DBE-8F4B-41A7-B27B-F1A7CE0FFE40}" &&
                !CollectionsAreEqual(validVectorCollection, notification.Content))
            {
                validVectorCollection = notification.Content.ToList();

                if (HeaderCollectionView.Filter == null)
                {
                    HeaderCollectionView.Filter = new Predicate<object>(FilterPredicate);
                }

                HeaderCollectionView.Refresh();
            }
        }

        /// <summary>
        /// Headers with no Vector always pass. Otherwise the text before the first '-' must start
        /// some allowed vector: Vector "AB-1" gives "AB", which passes for "ABC" but not for "XAB".
        /// With an empty allowed list, every header that has a Vector is hidden.
        /// </summary>
        private bool FilterPredicate(object arg)
        {
            TRHeader h = (TRHeader)arg;
            if (string.IsNullOrEmpty(h.Vector))
            {
                return true;
            }

            return validVectorCollection.Any(v => v.StartsWith(h.Vector.Split('-')[0]));
        }

        /// <summary>
        /// Null equals only null. Otherwise counts must match and each element must appear in the
        /// other, so multiplicity is not compared: {"a","a","b"} and {"a","b","b"} count as equal.
        /// </summary>
        private static bool CollectionsAreEqual(ICollection<string> a, ICollection<string> b)
        {
            if (a == null && b == null)
            {
                return true;
            }

            if (a == null && b != null)
            {
                return false;
            }

            if (a != null && b == null)
            {
                return false;
            }

            if (a.Count != b.Count)
            {
                return false;
            }

            return a.All(o => b.Contains(o)) && b.All(o => a.Contains(o));
        }

        /// <summary>
        /// Two keys switch SelectionEnabled off and on and notify the view; other notifications are
        /// ignored.
        /// </summary>
        private void NotificationMessageReceived(NotificationMessage n)
        {

            switch (n.Notification)
            {
                case "{9B59724B-5DC2-492E-8877-A81D6AFC6B7C}":
                    {
                        SelectionEnabled = false;
                        RaisePropertyChanged(() => SelectionEnabled);
                        break;
                    }
                case "{ECBB1DA0-D34E-45E1-A6E8-3C82DEA2A65E}":
                    {
                        SelectionEnabled = true;
                        RaisePropertyChanged(() => SelectionEnabled);
                        break;
                    }
            }
        }

        /// <summary>
        /// Selects the first header whose Testvoltage equals the content, ignoring case. With no
        /// match the selection is unchanged.
        /// </summary>
        private void NotificationMessageWithStringReceived(NotificationMessage<string> notification)
        {
            if (notification.Notification == "{08DA6FC3-3A6F-4F92-B197-7C8CCE5C7641}")
            {
                TRHeader header =
                    headerCollection.FirstOrDefault(h => h.Testvoltage.Equals(notification.Content, StringComparison.OrdinalIgnoreCase));
                if (header != null)
                {
                    HeaderCollectionView.MoveCurrentTo(header);
                }
            }
        }


        /// <summary>
        /// Refreshes the header's Vector from the database, then puts this instance in place of the
        /// listed header with the same Id, keeping its position and selection. Overlapping calls
        /// wait for the running reload and run one after another.
        /// </summary>
        private async Task ReloadHeader(TRHeader header)
        {
            if(headerReloadSscheduled)
            {
                await WaitForSheduledReloadToFinishAsync();
            }

            headerReloadSscheduled = true;
            try
            {
                // The database read happens before the lock, since await is not allowed inside a
                // lock block.
                await UpdateHeaderVectorStringAsync(header);

                lock (headerSyncRoot)
                {
                    // Replacing the item and calling MoveCurrentTo can change the current item;
                    // skipResultLoad stops those changes from reloading results.
                    skipResultLoad = true;
                    try
                    {
                        // The reload ends here if the header is no longer in the collection.
                        TRHeader listedHeader = headerCollection.FirstOrDefault(h => h.Id == header.Id);
                        if (listedHeader == null)
                        {
                            return;
                        }

                        int index = headerCollection.IndexOf(listedHeader);
                        // Whether the header was selected is read before the replace, because the
                        // replace can move or clear the current item.
                        bool isCurrent = HeaderCollectionView.CurrentItem?.Equals(header) ?? false;
                        headerCollection[index] = header;
                        HeaderCollectionView.Refresh();
                        // Selection moves to the new instance if the header was current before, or
                        // if nothing is current after the refresh.
                        if (isCurrent || HeaderCollectionView.CurrentItem == null)
                        {
                            bool success = HeaderCollectionView.MoveCurrentTo(header);
                            if (!success)
                            {
                                log.Error("Failed to set current item collection view");
                            }
                        }
                    }
                    finally
                    {
                        skipResultLoad = false;
                    }
                }
            }
            finally
            {
                // Cleared in finally, including after the early return, so waiting reloads are
                // released.
                headerReloadSscheduled = false;
            }
        }

        /// <summary>
        /// Removal needs a current header, at least two headers (so the last one can never be
        /// removed), selection enabled and an unlocked profile.
        /// </summary>
        private bool RemoveHeaderCommandCanExecute()
        {
            if (HeaderCollectionView.CurrentItem == null)
            {
                return false;
            }

            if (headerCollection.Count < 2)
            {
                return false;
            }

            if (!SelectionEnabled)
            {
                return false;
            }

            if (isProfileLocked)
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// Asks for confirmation through the default messenger even when this instance uses another
        /// one. The delete runs in the async callback only for Yes.
        /// </summary>
        private void RemoveHeaderCommandExecuted()
        {
            QuestionDialogMessage questionMessage = new QuestionDialogMessage(
                StaticUi.DELETE_RESULT_HEADER_CONFIRMATION_QUESTION, async r =>
                {
                    if (r == MessageBoxResult.Yes)
                    {
                        // The header leaves the list before the database delete. A row already
                        // gone is only logged; any other failure puts the header back in the list.
                        TRHeader header = (TRHeader)HeaderCollectionView.CurrentItem;
                        // Removing the header first updates the list at once. The header reference
                        // is kept for the restore path and the log messages.
                        headerCollection.Remove(header);
                        if (headerCollection.Count > 0)
                        {
                            HeaderCollectionView.MoveCurrentToFirst();
                        }

                        RemoveHeaderCommand.RaiseCanExecuteChanged();
                        try
                        {
                            using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
                            {
                                // Results are loaded with the header and removed before it, so no
                                // deleted result is left pointing at the header.
                                TRHeader h = await context.TRHeaders.Include(x => x.TRResults)
                                                 .SingleAsync(t => t.Id == header.Id);
                                int resultCount = h.TRResults.Count;
                                context.TRResults.RemoveRange(h.TRResults);
                                context.TRHeaders.Remove(h);
                                await LongTimeoutSaver.SaveAsync(context);
                                log.Info(string.Format("TR measurement id: {0} removed. {1} results removed.", h.Id,
                                    resultCount));
                            }
                        }
                        catch (InvalidOperationException ex)
                        {
                            // The row is already gone, so the header stays out of the list.
                            log.Error(string.Format("TR measurement id: {0} not found.", header.Id), ex);
                        }
                        catch (Exception ex)
                        {
                            log.Error(string.Format("TR measurement id: {0} could not be removed.", header.Id), ex);
                            lock (headerSyncRoot)
                            {
                                // Add appends, so a restored header comes back at the end of the
                                // collection rather than at its old position.
                                headerCollection.Add(header);
                            }

                            RemoveHeaderCommand.RaiseCanExecuteChanged();
                        }
                    }
                },
                MessageBoxButton.YesNo);

            Messenger.Default.Send(questionMessage);
        }

        /// <summary>
        /// Only a reset with IsReset set empties the list.
        /// </summary>
        private void ResetViewMessageReceived(ResetViewMessage m)
        {
            if (m.IsReset)
            {
                headerCollection.Clear();
            }
        }

        /// <summary>
        /// Starts a header load for a new TrafoCheck while on the TapChanger target. A null key, or
        /// the Id of the TrafoCheck already loaded, is ignored, so a repeated message does not
        /// reload.
        /// </summary>
        private async void TrafoCheckVectorGroupNotificationMessageReceived(
            NotificationMessage<KeyValuePair<TrafoCheck, int>> m)
        {
            if (m.Notification == "{15C102F2-C567-49C3-A65F-C6DE82C44FCB}" 
                && lastNavigationTargetType == NavigationTarget.TapChanger)
            {
                if (m.Content.Key == null)
                {
                    return;
                }

                if (trafoCheck != null)
                {
                    if (trafoCheck.Id == m.Content.Key.Id)
                    {
                        return;
                    }
                }

                await InitializeResultLoadAsync(m.Content);
            }
        }

        /// <summary>
        /// Handles four header notifications: add or refresh, remove, remove without result load,
        /// and select. Each one finds listed headers by Id, not by reference.
        /// </summary>
        private async void TrHeaderNotificationReceivedAsync(NotificationMessage<TRHeader> m)
        {
            switch (m.Notification)
            {
                case "{F48EEFB4-C342-4FC4-A1E7-E8D472E0F738}":
                    TRHeader header = m.Content;
                    // Headers of another TrafoCheck are ignored.
                    if (trafoCheck != null && header.TrafoCheckId == trafoCheck.Id)
                    {
                        // A new header is added and selected, which loads its results;
                        // ReloadHeader then swaps in this instance and refreshes its Vector.
                        if (!headerCollection.Any(h => h.Id == header.Id))
                        {
                            lock (headerSyncRoot)
                            {
                                headerCollection.Add(header);
                                HeaderCollectionView.MoveCurrentTo(header);
                            }
                        }

                        await ReloadHeader(header);
                    }

                    break;
                case "{377D87C2-1B2D-4071-A5E1-8221087CE87A}":
                    if (headerCollection.Any(h => h.Id == m.Content.Id))
                    {
                        lock (headerSyncRoot)
                        {
                            // Single expects exactly one header per Id; the Any check before
                            // adding in the first case keeps Ids unique.
                            TRHeader removeItem = headerCollection.Single(h => h.Id == m.Content.Id);
                            headerCollection.Remove(removeItem);
                            // After the removal the first remaining header becomes current, which
                            // reloads results; an empty list leaves no current item.
                            HeaderCollectionView.MoveCurrentToFirst();
                        }

                    }

                    break;
                case "{34AC190F-99AA-406B-8613-F8D23BFB495E}":
                    if (headerCollection.Any(h => h.Id == m.Content.Id))
                    {
                        // Unlike the case above, this path removes the header without a result
                        // load and without choosing a new current header.
                        skipResultLoad = true;
                        lock (headerSyncRoot)
                        {
                            // Checked again under the lock, since the list may have changed
                            // between the first check and taking the lock.
                            if (headerCollection.Any(h => h.Id == m.Content.Id))
                            {
                                TRHeader updateItem = headerCollection.Single(h => h.Id == m.Content.Id);
                                headerCollection.Remove(updateItem);
                            }
                        }

                        skipResultLoad = false;
                    }

                    break;
                case "{08DA6FC3-3A6F-4F92-B197-7C8CCE5C7641}":
                    TRHeader listedHeader = headerCollection.SingleOrDefault(h => h.Id == m.Content.Id);
                    // Nothing happens when the header is not listed or is already current.
                    if (listedHeader != null && HeaderCollectionView.CurrentItem != listedHeader)
                    {
                        HeaderCollectionView.MoveCurrentTo(listedHeader);
                    }

                    break;
            }
        }

        /// <summary>
        /// Loads all of the header's results with their vector group and both winding systems, then
        /// sets Vector from the first result's group. A header without results keeps its Vector.
        /// </summary>
        private static async Task UpdateHeaderVectorStringAsync(TRHeader header)
        {
            using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
            {
                List<TRResult> dbResult = await context.TRResults.Include(r => r.VectorGroup)
                                              .Include(r => r.VectorGroup.WindingSystem)
                                              .Include(r => r.VectorGroup.WindingSystem_1)
                                              .Where(r => r.TRHeaderId.Equals(header.Id)).ToListAsync();
                VectorGroup vectorGroup = dbResult?.FirstOrDefault()?.VectorGroup;
                if (vectorGroup != null)
                {
                    header.Vector = SelectionDataFactory.GetWsExpressionString(vectorGroup);
                }
            }
        }

        /// <summary>
        /// Polls the flag every millisecond on a thread-pool thread, so the caller's thread stays
        /// free while it waits. The wait ends when the running reload's finally clears the flag.
        /// </summary>
        private async Task WaitForSheduledReloadToFinishAsync()
        {
            await Task.Run(() =>
            {
                while (headerReloadSscheduled)
                {
                    Thread.Sleep(1);
                }
            });
        }
    }
}
