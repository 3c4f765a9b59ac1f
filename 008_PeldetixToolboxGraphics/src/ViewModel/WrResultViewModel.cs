/*
 * Loads the WR headers and results of one trafo check from the database and shows them as a header
 * list and a result grid. The grid shows only results of the selected headers that also match the
 * WS, tap and phase combo filters. Navigation messages start loading: LoadHeadersAsync rebuilds
 * the headers, giving each a numbered colour identity, then LoadResultsAsync loads each header's
 * results tagged with that identity, sends them with the profile's setup taps on the messenger and
 * fills the filter lists. The isLoadingHeaders and isLoadingResults flags keep these steps from
 * overlapping, and three sync-root locks guard the shared collections. Removing a header or result
 * from its collection deletes it in the database, and result removals are broadcast so other
 * instances drop the same rows.
 */
namespace Peldetix.Toolbox.Graphics.ViewModel
{
    using Database;
    using Database.Entities;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;
    using Library.Data;
    using Library.Helpers;
    using Library.MVVM.CommonMessages;
    using Library.MVVM.Extended;
    using Resources;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data.Entity;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;
    using AutoSelectionType = Peldetix.Toolbox.Component.Behaviors.AutoSelectionType;

    [SuppressMessage("Style", "IDE1006:Namensty-Verstöße", Justification = "<Pending>")]
    internal class WrResultViewModel : ViewModelBase
    {
        private string busyText;
        /// <summary>
        /// Hands out one colour per header from a fixed list; LoadHeadersAsync resets it at the
        /// start of each header load so the colours start again from the beginning of the list.
        /// </summary>
        private readonly RandomPastelColorGenerator colorGenerator;
        /// <summary>
        /// Column sort state: null until the column is first sorted, then the direction of the
        /// order the last sort applied; OrderCaptionColumn shows how the toggle works.
        /// </summary>
        private ListSortDirection? columnCaptionSortDirection;
        private ListSortDirection? columnPhaseSortDirection;
        private ListSortDirection? columnRMeasSortDirection;
        private ListSortDirection? columnTapSortDirection;
        private ListSortDirection? columnTimeSortDirection;
        private ListSortDirection? columnWSSortDirection;
        /// <summary>
        /// Check whose headers and results are shown; set on HeatRunTest navigation. Its Id is used
        /// for database removals and to match update messages, so both removal handlers and
        /// OnUpdateMessageAsync need it set.
        /// </summary>
        private TrafoCheck trafoCheck;
        private AutoSelectionType dataGridAutoSelectionType;

        /// <summary>
        /// Each header is paired with an Identity that holds its load number and brush; the number
        /// is the first sort key of the result view.
        /// </summary>
        private readonly ObservableCollection<IdentDataSource<WRHeader>> headers;
        /// <summary>
        /// Lock taken from the collection's ICollection.SyncRoot; LoadHeadersAsync takes
        /// selectionSyncRoot before this one.
        /// </summary>
        private readonly object headersSyncRoot;
        /// <summary>
        /// Load number of the next header; LoadHeadersAsync resets it to 0 and increments it before
        /// each use, so the headers are numbered from 1.
        /// </summary>
        private int identNumber;
        private bool isBusy;
        private bool isHeaderSelectionEnabled;
        /// <summary>
        /// Set during LoadHeadersAsync and ResetView; while it is set, LoadResultsAsync skips
        /// sending and filter filling, and update messages add no results.
        /// </summary>
        private bool isLoadingHeaders;
        /// <summary>
        /// Set while LoadResultsAsync runs; LoadHeadersAsync polls it, so a new header load waits
        /// for a running result load to finish.
        /// </summary>
        private bool isLoadingResults;
        private bool rcorrColumneVisible;
        /// <summary>
        /// Profile of the current check; its Id selects the setup taps sent with the results and is
        /// compared with navigation and update messages.
        /// </summary>
        private Profile parentProfile;
        /// <summary>
        /// Combo entries built by FillFilterSources; entry 0 is "All", so a select index of 0 means
        /// no filter of that kind.
        /// </summary>
        private IList<string> phaseFilterComboSource;
        private int phaseFilterSelectIndex;

        private readonly ObservableCollection<IdentDataSource<WrResultCalculated>> results;
        private readonly object resultsSyncRoot;

        /// <summary>
        /// Headers currently selected in the header grid; ShowResultPredicate shows only results
        /// that belong to one of them.
        /// </summary>
        private readonly List<IdentDataSource<WRHeader>> selectedItems;
        private readonly object selectionSyncRoot;

        private IList<string> tapFilterComboSource;
        private int tapFilterSelectIndex;

        private IList<string> wsFilterComboSource;
        private int wsFilterSelectIndex;

        /// <summary>
        /// With no messenger given, the grid auto-selects its first row and does not auto-scroll.
        /// </summary>
        public WrResultViewModel()
            : this(null)
        {
        }

        /// <summary>
        /// The three Initialize calls run first and build the graph views, message registrations
        /// and commands; the collections and their views are created after them. With a messenger
        /// given, the grid auto-selects its last row and auto-scrolls.
        /// </summary>
        public WrResultViewModel(Messenger messengerInstance)
        {
            if (messengerInstance == null)
            {
                this.DataGridAutoSelectionType = AutoSelectionType.First;
                this.AutoScrollData = false;
            }
            else
            {
                MessengerInstance = messengerInstance;
                this.DataGridAutoSelectionType = AutoSelectionType.Last;
                this.AutoScrollData = true;
            }

            InitializeViews();
            InitializeMessenger();
            InitializeCommands();

            identNumber = 1;
            colorGenerator = new RandomPastelColorGenerator();

            this.IsHeaderSelectionEnabled = true;

            headers = new ObservableCollection<IdentDataSource<WRHeader>>();

            this.HeadersCollectionView = CollectionViewSource.GetDefaultView(headers);
            // Removing a header from the collection deletes it in the database through this
            // handler; Clear raises Reset instead of Remove, so reloads and resets delete nothing.
            this.HeadersCollectionView.CollectionChanged += HadersCollectionViewCollectionChangedAsync;
            headersSyncRoot = ((System.Collections.ICollection)headers).SyncRoot;

            results = new ObservableCollection<IdentDataSource<WrResultCalculated>>();
            ResultsCollectionView = CollectionViewSource.GetDefaultView(results);
            // Like the header handler, a Remove deletes results in the database and broadcasts
            // their Ids, while Clear (a Reset) does not.
            ResultsCollectionView.CollectionChanged += ResultsCollectionViewCollectionChangedAsync;
            // Results are grouped by header number in load order, then by stored result Id. The
            // Order*Column methods clear these sort descriptions and reorder the underlying
            // collection instead.
            ResultsCollectionView.SortDescriptions.Add(new SortDescription("Value.Key", ListSortDirection.Ascending));
            ResultsCollectionView.SortDescriptions.Add(new SortDescription("Key.Result.Id", ListSortDirection.Ascending));
            // At first only results of selected headers pass; FilterResults and ResetFilter
            // replace this filter later.
            ResultsCollectionView.Filter = this.ShowResultPredicate;
            resultsSyncRoot = ((System.Collections.ICollection)results).SyncRoot;

            selectedItems = new List<IdentDataSource<WRHeader>>();
            selectionSyncRoot = ((System.Collections.ICollection)selectedItems).SyncRoot;
        }

        public bool AutoScrollData { get; }

        public string BusyText
        {
            get => this.busyText;
            set
            {
                this.busyText = value;
                RaisePropertyChanged();
            }
        }
        public FrameworkElement CaptionGraphView { get; private set; }

        public ListSortDirection? ColumnCaptionSortDirection
        {
            get => this.columnCaptionSortDirection;
            private set
            {
                this.columnCaptionSortDirection = value;
                RaisePropertyChanged();
            }
        }

        public ListSortDirection? ColumnPhaseSortDirection
        {
            get => this.columnPhaseSortDirection;
            private set
            {
                this.columnPhaseSortDirection = value;
                RaisePropertyChanged();
            }
        }

        public ListSortDirection? ColumnRMeasSortDirection
        {
            get => this.columnRMeasSortDirection;
            private set
            {
                this.columnRMeasSortDirection = value;
                RaisePropertyChanged();
            }
        }

        public ListSortDirection? ColumnTapSortDirection
        {
            get => this.columnTapSortDirection;
            private set
            {
                this.columnTapSortDirection = value;
                RaisePropertyChanged();
            }
        }

        public ListSortDirection? ColumnTimeSortDirection
        {
            get => this.columnTimeSortDirection;
            private set
            {
                this.columnTimeSortDirection = value;
                RaisePropertyChanged();
            }
        }

        public ListSortDirection? ColumnWSSortDirection
        {
            get => this.columnWSSortDirection;
            private set
            {
                this.columnWSSortDirection = value;
                RaisePropertyChanged();
            }
        }

        public bool RCorrVisible
        {
            get => this.rcorrColumneVisible;
            set
            {
                this.rcorrColumneVisible = value;
                RaisePropertyChanged();
            }
        }

        public AutoSelectionType DataGridAutoSelectionType
        {
            get => this.dataGridAutoSelectionType;
            set
            {
                this.dataGridAutoSelectionType = value;
                RaisePropertyChanged();
            }
        }
        public ICollectionView HeadersCollectionView { get; }
        public FrameworkElement HeatRunTestView { get; private set; }

        public bool IsBusy
        {
            get => this.isBusy;
            set
            {
                this.isBusy = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Notifies only on a real change; OnWrEnabledSelectionMessageReceivedAsync may set it from
        /// a thread-pool thread.
        /// </summary>
        public bool IsHeaderSelectionEnabled
        {
            get => this.isHeaderSelectionEnabled;
            private set
            {
                if (this.isHeaderSelectionEnabled != value)
                {
                    this.isHeaderSelectionEnabled = value;
                    RaisePropertyChanged();
                }
            }
        }

        public IList<string> PhaseFilterComboSource
        {
            get => this.phaseFilterComboSource;
            private set
            {
                this.phaseFilterComboSource = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// The field is assigned before FilterResults runs because the phase predicate reads the
        /// current index when rows are tested.
        /// </summary>
        public int PhaseFilterSelectIndex
        {
            get => this.phaseFilterSelectIndex;
            set
            {
                if (this.phaseFilterSelectIndex != value)
                {
                    this.phaseFilterSelectIndex = value;
                    this.FilterResults();
                    RaisePropertyChanged();
                }
            }
        }
        public RelayCommand ResetResultFilterCommand { get; private set; }
        public ICollectionView ResultsCollectionView { get; }
        public RelayCommand<object> SelectionChangedCommand { get; private set; }

        public IList<string> TapFilterComboSource
        {
            get => this.tapFilterComboSource;
            private set
            {
                this.tapFilterComboSource = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Same as the phase index: assign first, then re-apply all filters.
        /// </summary>
        public int TapFilterSelectIndex
        {
            get => this.tapFilterSelectIndex;
            set
            {
                if (this.tapFilterSelectIndex != value)
                {
                    this.tapFilterSelectIndex = value;
                    this.FilterResults();
                    RaisePropertyChanged();
                }
            }
        }

        public FrameworkElement TapGraphView { get; private set; }

        public FrameworkElement TimeGraphView { get; private set; }

        public IList<string> WsFilterComboSource
        {
            get => this.wsFilterComboSource;
            private set
            {
                this.wsFilterComboSource = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Unlike the tap and phase indexes, this setter raises change notification on every set,
        /// even when the index is unchanged.
        /// </summary>
        public int WsFilterSelectIndex
        {
            get => this.wsFilterSelectIndex;
            set
            {
                if (this.wsFilterSelectIndex != value)
                {
                    this.wsFilterSelectIndex = value;
                    FilterResults();
                }

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Sends a header click to the Order method that matches the column name; names are
        /// compared ordinally, so case must match the StaticUi constants. FilterResults then runs
        /// for every name, known or not, and rebuilds the filter over the new order.
        /// </summary>
        public void HandleSorting(string columne)
        {
            if (columne.Equals(StaticUi.COL_TIME, StringComparison.Ordinal))
            {
                OrderTimeColumn();
            }
            else if (columne.Equals(StaticUi.COL_WS, StringComparison.Ordinal))
            {
                OrderWsColumn();
            }
            else if (columne.Equals(StaticUi.COL_TAP, StringComparison.Ordinal))
            {
                OrderTapColumn();
            }
            else if (columne.Equals(StaticUi.COL_CAPTION, StringComparison.Ordinal))
            {
                OrderCaptionColumn();
            }
            else if (columne.Equals(StaticUi.COL_RMEAS, StringComparison.Ordinal))
            {
                OrderRMeasColumn();
            }
            else if (columne.Equals(StaticUi.COL_PHASE, StringComparison.Ordinal))
            {
                OrderPhaseColumn();
            }
            else if (columne.Equals(StaticUi.COL_RCORR, StringComparison.Ordinal))
            {
                OrderRCorrColumn();
            }

            FilterResults();
        }

        /// <summary>
        /// On Remove, collects the stored Ids of the removed results, deletes them for the current
        /// check in the database and then broadcasts them on the default messenger so other
        /// instances drop the same rows. Add and Reset events are ignored.
        /// </summary>
        public async void ResultsCollectionViewCollectionChangedAsync(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // Example: removing rows whose results have Ids 7 and 9 gives idsArr {7, 9}, one
                // database call and one message.
                var idsArr = new int[e.OldItems.Count];
                for (var a = 0; a < e.OldItems.Count; a++)
                {
                    var wrResult = e.OldItems[a] as IdentDataSource<WrResultCalculated>;
                    idsArr[a] = wrResult.Key.Result.Id;
                }

                await ResultRemover.RemoveWrResultAsync(this.trafoCheck.Id, idsArr);
                Messenger.Default.Send(new WrResultsRemoveMessage(this, this.trafoCheck.Id, idsArr, MeasurementActionType.Remove));
            }
        }

        /// <summary>
        /// Returns at once when no result load is running; otherwise it polls the flag every
        /// millisecond on a thread-pool thread until LoadResultsAsync clears it in its finally
        /// block, which keeps the calling thread free.
        /// </summary>
        private async Task CheckAndWaitResultsToLoadAsync()
        {
            if (isLoadingResults)
            {
                await Task.Run(() =>
                {
                    while (isLoadingResults)
                    {
                        System.Threading.Thread.Sleep(1);
                    }
                });
            }
        }

        /// <summary>
        /// Replaces the collection content with the given order; a null order leaves everything
        /// unchanged.
        /// </summary>
        private void ClearAndFillResults(IOrderedEnumerable<IdentDataSource<WrResultCalculated>> orderedCollection)
        {
            if (orderedCollection != null)
            {
                // Materialized first because the ordered sequence is built lazily over results
                // itself; clearing before enumerating would leave nothing to add.
                var list = orderedCollection.ToList();
                lock (resultsSyncRoot)
                {
                    // The sort descriptions are dropped so the view shows the collection order
                    // instead of sorting again by header number and Id; this class never adds them
                    // back.
                    ResultsCollectionView.SortDescriptions.Clear();
                    results.Clear();
                    list.ForEach(i =>
                    {
                        results.Add(i);
                    });
                }
            }
        }

        /// <summary>
        /// Rebuilds the three combo sources from all loaded results, whatever the current filter;
        /// Synchronized locks on the instance, so calls run one at a time.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void FillFilterSources()
        {
            var filterResults = this.results.ToList();

            // WS values are sorted, then duplicates removed; "All" is added in front only when at
            // least one value exists. Example: WS values B, A, B give All, A, B.
            var wsFilter = filterResults.Select(r => r.Key.WS).OrderBy(r => r).Distinct().ToList();
            if (wsFilter.Count > 0)
            {
                wsFilter.Insert(0, "All");
            }
            this.WsFilterComboSource = wsFilter;

            // Taps are ordered by tap Id and listed by description; Distinct keeps the first
            // occurrence, so a description shared by two taps appears once, at the lower Id's
            // position.
            var tapFilter = filterResults.OrderBy(r => r.Key.Tap.Id).Select(r => r.Key.Tap.Description).Distinct().ToList();
            if (tapFilter.Count > 0)
            {
                tapFilter.Insert(0, "All");
            }
            this.TapFilterComboSource = tapFilter;

            var phaseFilter = filterResults.Select(r => r.Key.Result.Phase).OrderBy(r => r).Distinct().ToList();
            // Null and empty phases are dropped. The phase source is replaced only when phases
            // remain, otherwise the previous list stays, while the WS and tap sources are replaced
            // even when they are empty.
            phaseFilter.RemoveAll(s => String.IsNullOrEmpty(s));
            if (phaseFilter.Count > 0)
            {
                phaseFilter.Insert(0, "All");
                this.PhaseFilterComboSource = phaseFilter;
            }
        }

        /// <summary>
        /// Combines ShowResultPredicate with one predicate for each combo whose index is above 0,
        /// sets the result on the view, which refreshes it, and updates whether the reset command
        /// can run.
        /// </summary>
        private void FilterResults()
        {
            var filter = new GroupFilter();
            filter.AddFilter(this.ShowResultPredicate);
            if (this.WsFilterSelectIndex > 0)
            {
                // The predicate reads the combo list and index each time a row is tested, not when
                // it is built. Example: with WsFilterComboSource All, A, B and index 2, only
                // results whose WS is B are kept.
                var wsFilter = new System.Predicate<object>((object arg) => (arg as IdentDataSource<WrResultCalculated>).Key.WS == this.WsFilterComboSource[this.WsFilterSelectIndex]);
                filter.AddFilter(wsFilter);
            }
            if (this.TapFilterSelectIndex > 0)
            {
                var tapFilter = new System.Predicate<object>((object arg) => (arg as IdentDataSource<WrResultCalculated>).Key.Tap.Description == this.TapFilterComboSource[this.TapFilterSelectIndex]);
                filter.AddFilter(tapFilter);
            }
            if (this.PhaseFilterSelectIndex > 0)
            {
                var phaseFilter = new System.Predicate<object>((object arg) => (arg as IdentDataSource<WrResultCalculated>).Key.Result.Phase == this.PhaseFilterComboSource[this.PhaseFilterSelectIndex]);
                filter.AddFilter(phaseFilter);
            }

            this.ResultsCollectionView.Filter = filter.Filter;
            this.ResetResultFilterCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Takes a copy under the headers lock, so LoadResultsAsync can iterate over it while other
        /// code changes the headers.
        /// </summary>
        private IList<IdentDataSource<WRHeader>> GetHeadersList()
        {
            IList<IdentDataSource<WRHeader>> result = null;
            lock (headersSyncRoot)
            {
                result = headers.ToList();
            }

            return result;
        }

        /// <summary>
        /// On Remove, deletes the removed headers for the current check in the database; unlike
        /// result removal, nothing is broadcast.
        /// </summary>
        private async void HadersCollectionViewCollectionChangedAsync(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                var idsArr = new int[e.OldItems.Count];
                for (var a = 0; a < e.OldItems.Count; a++)
                {
                    var wrHeader = (IdentDataSource<WRHeader>)e.OldItems[a];
                    idsArr[a] = wrHeader.Key.Id;
                }

                await ResultRemover.RemoveWrHeadersAsync(this.trafoCheck.Id, idsArr);
            }
        }

        /// <summary>
        /// Loads the setup taps of every winding system in the parent profile. It then sends them
        /// in one WrResultsMessage on this instance's messenger, together with the results the view
        /// currently shows, filtered and in view order. parentProfile must be set.
        /// </summary>
        private async Task HandleSendSetupTapsAsync()
        {
            using (var context = new ToolboxDatabaseEntities())
            {
                var setupTaps = await context.WindingSystems
                        .Where(ws => ws.ProfileId == parentProfile.Id)
                        .Join(context.SetupTaps, ws => ws.Id, st => st.WindingSystemId, (ws, st) => st)
                        .ToArrayAsync();

                lock (resultsSyncRoot)
                {
                    // The view is read under the results lock so the sent list reflects a single
                    // state of the collection.
                    var finalList = ResultsCollectionView.Cast<IdentDataSource<WrResultCalculated>>().ToList();
                    MessengerInstance.Send(new WrResultsMessage(finalList, setupTaps));
                }
            }
        }

        /// <summary>
        /// The reset command can run only while at least one combo filter index is above 0.
        /// </summary>
        private void InitializeCommands()
        {
            SelectionChangedCommand = new RelayCommand<object>(OnSelectionChangedCommandExecutedAsync);
            ResetResultFilterCommand = new RelayCommand(ResetFilter, () => { return this.WsFilterSelectIndex > 0 || TapFilterSelectIndex > 0 || PhaseFilterSelectIndex > 0; });
        }

        /// <summary>
        /// Remove messages go over the default messenger so they reach instances built with other
        /// messengers; all other messages arrive only through this instance's messenger.
        /// </summary>
        private void InitializeMessenger()
        {
            MessengerInstance.Register<ResetViewMessage>(this, OnResetViewMessageReceived);
            MessengerInstance.Register<NavigationMessage>(this, OnNavigationMessageReceivedAsync);
            MessengerInstance.Register<WrResultUpdateMessage>(this, OnUpdateMessageAsync);
            MessengerInstance.Register<WrEnabledSelectionMessage>(this, OnWrEnabledSelectionMessageReceivedAsync);
            Messenger.Default.Register<WrResultsRemoveMessage>(this, OnWrResultRemoveMessageReceived);
            Messenger.Default.Register<WrHeadersRemoveMessage>(this, OnWrHeadersRemoveMessageReceived);
            MessengerInstance.Register<NotificationMessageWithCallback>(this, NotificationMessageWithCollbackReceived);
        }

        /// <summary>
        /// Each graph view is created with this view model's messenger; MessengerInstance must be a
        /// Messenger or the cast throws.
        /// </summary>
        private void InitializeViews()
        {
            var messenger = (Messenger)MessengerInstance;
            this.CaptionGraphView = GraphFactory.GetWrCaptionView(messenger);
            this.TimeGraphView = GraphFactory.GetWrTimeView(messenger);
            this.TapGraphView = GraphFactory.GetWrTapView(messenger);
            this.HeatRunTestView = GraphFactory.GetHeatRunTestView(messenger);
        }

        /// <summary>
        /// Reloads one check completely: shows a busy text, waits for any running result load,
        /// replaces the headers from the database, selects all of them and loads their results. The
        /// outer finally clears the busy state even when a step throws.
        /// </summary>
        private async Task LoadHeadersAsync(int trafoCheckId)
        {
            BusyText = "Loading...";
            IsBusy = true;
            try
            {
                try
                {
                    // Set before waiting, so result sending and update messages stay off until the
                    // new headers are in place.
                    this.isLoadingHeaders = true;

                    await CheckAndWaitResultsToLoadAsync();

                    using (var context = new ToolboxDatabaseEntities())
                    {
                        var headersList = await context.WRHeaders.Where(h => h.TrafoCheckId == trafoCheckId).ToListAsync();
                        // The selection and the header list are rebuilt together while both locks
                        // are held.
                        lock (this.selectionSyncRoot)
                        {
                            lock (this.headersSyncRoot)
                            {
                                // Auto-selection is set to None while the rows are rebuilt and
                                // restored to its previous value afterwards.
                                var lastAutoSelection = this.DataGridAutoSelectionType;
                                this.DataGridAutoSelectionType = AutoSelectionType.None;

                                this.colorGenerator.Reset();
                                this.selectedItems.Clear();
                                this.headers.Clear();
                                this.results.Clear();
                                // Starting at 0 and incrementing before use numbers the headers 1,
                                // 2, 3 and pairs each with the next colour from the start of the
                                // fixed list.
                                this.identNumber = 0;

                                foreach (var h in headersList)
                                {
                                    identNumber++;

                                    this.SetHeaderProgressTest(this.identNumber);

                                    var nextColors = this.colorGenerator.GetNextFromFixedColorList();
                                    var color = new Identity<int, SolidColorBrush>(identNumber, nextColors);
                                    var ident = new IdentDataSource<WRHeader>(h, color);
                                    this.headers.Add(ident);
                                }

                                this.DataGridAutoSelectionType = lastAutoSelection;
                                this.HeadersCollectionView.Refresh();
                                // All loaded headers start selected, so ShowResultPredicate passes
                                // every result until the user changes the selection.
                                this.selectedItems.AddRange(this.headers);
                            }
                        }
                    }
                }
                finally
                {
                    // Cleared before LoadResultsAsync so that its last step, sending the results
                    // and filling the filters, runs.
                    this.isLoadingHeaders = false;
                }

                await this.LoadResultsAsync();
            }
            finally
            {
                BusyText = string.Empty;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Loads each header's results in header order and tags each result with its header's
        /// identity, so the view can sort and colour results by header. It clears the filters
        /// first, and the progress text counts headers, not rows.
        /// </summary>
        private async Task LoadResultsAsync()
        {
            try
            {
                this.isLoadingResults = true;

                ResetFilter();
                var headersList = this.GetHeadersList();
                var currentLoadedIndex = 0;
                using (var context = new ToolboxDatabaseEntities())
                {
                    foreach (var header in headersList)
                    {
                        // SetupTap and its WindingSystem are included because each
                        // WrResultCalculated is built from the tap and the winding system's WS.
                        foreach (var wrResult in await context.WRResults.Include(r => r.SetupTap.WindingSystem).Where(r => r.WRHeaderId == header.Key.Id).OrderBy(r => r.Id).ToListAsync())
                        {
                            var ident = new IdentDataSource<WrResultCalculated>(new WrResultCalculated(wrResult, wrResult.SetupTap, wrResult.SetupTap.WindingSystem.WS), header.Value);
                            this.results.Add(ident);
                        }

                        var loaded = ++currentLoadedIndex;
                        this.SetResultProgressTest(loaded);
                    }
                }

                // Shows the R correction column when any result has a non-empty R that differs
                // from RPre; for example, R "1.2" with RPre "1.1" shows it, while an empty R or R
                // equal to RPre does not.
                RCorrVisible = this.results.Any((x) => !String.IsNullOrEmpty(x.Key.Result.R) && ((x.Key.Result.R) != (x.Key.Result.RPre)));
                // Skipped while a header load or view reset has the flag set.
                if (!isLoadingHeaders)
                {
                    await HandleSendSetupTapsAsync();
                    FillFilterSources();
                }
            }
            finally
            {
                this.isLoadingResults = false;
            }
        }

        /// <summary>
        /// Answers a callback notification carrying one fixed identifier by passing the Ids of the
        /// selected headers; other notifications are ignored.
        /// </summary>
        private void NotificationMessageWithCollbackReceived(NotificationMessageWithCallback m)
        {
            if (m.Notification == "{3A21CA9F-9975-46A2-B254-5C55095F6101}")
            {
                lock (selectionSyncRoot)
                {
                    // The Ids are copied into a new collection and passed to the callback while
                    // the selection lock is held.
                    var selectionList = new System.Collections.ObjectModel.Collection<int>(selectedItems.Select(x => x.Key.Id).ToList());
                    m.Execute(selectionList);
                }
            }
        }

        /// <summary>
        /// Report previews, print previews and sends leave the data untouched; any other message
        /// that names a different profile than the loaded one clears the view first.
        /// </summary>
        private async void OnNavigationMessageReceivedAsync(NavigationMessage m)
        {
            if (m.Type == NavigationTarget.Report && (m.Action == NavigationAction.Preview || m.Action == NavigationAction.PrintPreview || m.Action == NavigationAction.Send))
            {
                return;
            }

            if (this.parentProfile != null && m.MasterProfile != null && m.MasterProfile.Id != this.parentProfile.Id)
            {
                ResetView();
            }

            switch (m.Type)
            {
                // Stores the profile and check and reloads everything for them; SelectionObject
                // must be a TrafoCheck.
                case NavigationTarget.HeatRunTest:

                    parentProfile = m.MasterProfile;
                    trafoCheck = (TrafoCheck)m.SelectionObject;
                    await LoadHeadersAsync(trafoCheck.Id);
                    break;

                case NavigationTarget.DataEntry:
                    // Replaces the check only when one is already loaded and the Id differs;
                    // nothing is reloaded here.
                    if (m.Action == NavigationAction.Select)
                    {
                        var selectionTrafo = (TrafoCheck)m.SelectionObject;
                        if (this.trafoCheck != null && this.trafoCheck.Id != selectionTrafo.Id)
                        {
                            this.trafoCheck = selectionTrafo;
                        }
                    }

                    break;

                // Any other target, including other report actions, clears the view.
                default:
                    ResetView();
                    break;
            }
        }

        private void OnResetViewMessageReceived(ResetViewMessage m)
        {
            if (m.IsReset)
            {
                ResetView();
            }
        }

        /// <summary>
        /// arg is the header grid's selection as an enumerable of header items, and the cast throws
        /// for anything else. After the selection is replaced, Refresh runs the result filter again
        /// and the visible results are sent again.
        /// </summary>
        private async void OnSelectionChangedCommandExecutedAsync(object arg)
        {
            lock (selectionSyncRoot)
            {
                this.selectedItems.Clear();
                var identities = ((IEnumerable<object>)arg).Cast<IdentDataSource<WRHeader>>();
                this.selectedItems.AddRange(identities);
            }

            ResultsCollectionView.Refresh();
            await this.HandleSendSetupTapsAsync();
        }

        /// <summary>
        /// Handles headers and results arriving for the current profile and check; trafoCheck must
        /// be set whenever parentProfile is. A header is added only when no loaded header has the
        /// same load number. A result is added only while no header load runs, and then the filter
        /// lists are rebuilt and the results sent again.
        /// </summary>
        private async void OnUpdateMessageAsync(WrResultUpdateMessage message)
        {
            if (this.parentProfile != null && this.parentProfile.Id == message.ProfileId && this.trafoCheck.Id == message.CurrentCheckObj.Id)
            {
                var amount = this.headers.Count((h) => (h.Value.Key == message.Header.Value.Key));
                if (amount == 0)
                {
                    this.headers.Add((IdentDataSource<WRHeader>)message.Header);
                }

                if (!isLoadingHeaders && message.Result != null)
                {
                    lock (resultsSyncRoot)
                    {
                        this.results.Add((IdentDataSource<WrResultCalculated>)message.Result);
                        FillFilterSources();
                    }

                    await this.HandleSendSetupTapsAsync();
                }
            }
        }

        /// <summary>
        /// Disabling takes effect at once; enabling is applied after a 3-second sleep on a
        /// thread-pool thread.
        /// </summary>
        private async void OnWrEnabledSelectionMessageReceivedAsync(WrEnabledSelectionMessage message)
        {
            if (message.IsSelectionEnabled)
            {
                await Task.Run(() =>
                {
                    System.Threading.Thread.Sleep(3000);
                    this.IsHeaderSelectionEnabled = message.IsSelectionEnabled;
                });
            }
            else
            {
                this.IsHeaderSelectionEnabled = message.IsSelectionEnabled;
            }
        }

        /// <summary>
        /// Removes headers with the listed Ids unless this instance sent the message. It iterates
        /// over a copy because removing from the collection being enumerated would throw, and each
        /// removal raises Remove and so reaches HadersCollectionViewCollectionChangedAsync.
        /// </summary>
        private void OnWrHeadersRemoveMessageReceived(WrHeadersRemoveMessage message)
        {
            if (message.Sender != this && this.headers != null)
            {
                this.headers.ToList().ForEach((item) =>
                {
                    if (message.IdCollection.Contains((item.Key.Id)))
                    {
                        this.headers.Remove(item);
                    }
                });
            }
        }

        /// <summary>
        /// Removes results with the listed Ids under the results lock unless this instance sent the
        /// message; it iterates over a copy, and each removal raises Remove and reaches
        /// ResultsCollectionViewCollectionChangedAsync.
        /// </summary>
        private void OnWrResultRemoveMessageReceived(WrResultsRemoveMessage message)
        {
            if (message.Sender != this && this.results != null)
            {
                lock (resultsSyncRoot)
                {
                    this.results.ToList().ForEach((item) =>
                    {
                        if (message.IdCollection.Contains(item.Key.Result.Id))
                        {
                            this.results.Remove(item);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Sorts by WS, then phase, connection, relative time and setup tap Id, switching direction
        /// on each call. The stored direction names the order just applied: on the first call it is
        /// null and set to Descending, so the ascending branch runs and Ascending is stored; the
        /// next call sorts descending and stores Descending.
        /// </summary>
        private void OrderCaptionColumn()
        {
            IOrderedEnumerable<IdentDataSource<WrResultCalculated>> results = null;

            if (!this.ColumnCaptionSortDirection.HasValue)
            {
                this.ColumnCaptionSortDirection = ListSortDirection.Descending;
            }

            switch (this.ColumnCaptionSortDirection.Value)
            {
                case ListSortDirection.Ascending:
                    results = this.results
                        .OrderByDescending(h => h.Key.WS)
                        .ThenByDescending(h => h.Key.Result.Phase)
                        .ThenByDescending(h => h.Key.Result.Connect)
                        .ThenByDescending(h => h.Key.Result.TimeRel)
                        .ThenByDescending(h => h.Key.Result.SetupTap.Id);

                    this.ColumnCaptionSortDirection = ListSortDirection.Descending;
                    break;
                case ListSortDirection.Descending:
                    results = this.results
                        .OrderBy(h => h.Key.WS)
                        .ThenBy(h => h.Key.Result.Phase)
                        .ThenBy(h => h.Key.Result.Connect)
                        .ThenBy(h => h.Key.Result.TimeRel)
                        .ThenBy(h => h.Key.Result.SetupTap.Id);

                    this.ColumnCaptionSortDirection = ListSortDirection.Ascending;
                    break;
            }

            this.ClearAndFillResults(results);
        }

        /// <summary>
        /// Sorts by phase only, switching direction like OrderCaptionColumn; the first call sorts
        /// ascending.
        /// </summary>
        private void OrderPhaseColumn()
        {
            IOrderedEnumerable<IdentDataSource<WrResultCalculated>> results = null;

            if (!this.ColumnPhaseSortDirection.HasValue)
            {
                this.ColumnPhaseSortDirection = ListSortDirection.Descending;
            }

            switch (this.ColumnPhaseSortDirection.Value)
            {
                case ListSortDirection.Ascending:
                    results = this.results
                        .OrderByDescending(h => h.Key.Result.Phase);
                    this.ColumnPhaseSortDirection = ListSortDirection.Descending;
                    break;
                case ListSortDirection.Descending:
                    results = this.results
                        .OrderBy(h => h.Key.Result.Phase);
                    this.ColumnPhaseSortDirection = ListSortDirection.Ascending;
                    break;
            }

            this.ClearAndFillResults(results);
        }

        /// <summary>
        /// Sorts by RValue, switching direction like OrderCaptionColumn but keeping the direction
        /// in the RMeas field, so it continues whatever toggle state OrderRMeasColumn left.
        /// </summary>
        private void OrderRCorrColumn()
        {
            IOrderedEnumerable<IdentDataSource<WrResultCalculated>> results = null;

            if (!this.ColumnRMeasSortDirection.HasValue)
            {
                this.ColumnRMeasSortDirection = ListSortDirection.Descending;
            }

            switch (this.ColumnRMeasSortDirection.Value)
            {
                case ListSortDirection.Ascending:
                    results = this.results
                        .OrderByDescending(h => h.Key.Result.RValue);
                    this.ColumnRMeasSortDirection = ListSortDirection.Descending;
                    break;
                case ListSortDirection.Descending:
                    results = this.results
                        .OrderBy(h => h.Key.Result.RValue);
                    this.ColumnRMeasSortDirection = ListSortDirection.Ascending;
                    break;
            }

            this.ClearAndFillResults(results);
        }

        /// <summary>
        /// Sorts by RPreValue, switching direction like OrderCaptionColumn; the direction field is
        /// shared with OrderRCorrColumn.
        /// </summary>
        private void OrderRMeasColumn()
        {
            IOrderedEnumerable<IdentDataSource<WrResultCalculated>> results = null;

            if (!this.ColumnRMeasSortDirection.HasValue)
            {
                this.ColumnRMeasSortDirection = ListSortDirection.Descending;
            }

            switch (this.ColumnRMeasSortDirection.Value)
            {
                case ListSortDirection.Ascending:
                    results = this.results.OrderByDescending(h => h.Key.Result.RPreValue);
                    this.ColumnRMeasSortDirection = ListSortDirection.Descending;
                    break;
                case ListSortDirection.Descending:
                    results = this.results.OrderBy(h => h.Key.Result.RPreValue);
                    this.ColumnRMeasSortDirection = ListSortDirection.Ascending;
                    break;
            }

            this.ClearAndFillResults(results);
        }

        /// <summary>
        /// Sorts by WS, then setup tap Id, phase, connection and relative time, switching direction
        /// like OrderCaptionColumn.
        /// </summary>
        private void OrderTapColumn()
        {
            IOrderedEnumerable<IdentDataSource<WrResultCalculated>> results = null;

            if (!this.ColumnTapSortDirection.HasValue)
            {
                this.ColumnTapSortDirection = ListSortDirection.Descending;
            }

            switch (this.ColumnTapSortDirection.Value)
            {
                case ListSortDirection.Ascending:
                    results = this.results
                        .OrderByDescending(h => h.Key.WS)
                        .ThenByDescending(h => h.Key.Result.SetupTap.Id)
                        .ThenByDescending(h => h.Key.Result.Phase)
                        .ThenByDescending(h => h.Key.Result.Connect)
                        .ThenByDescending(h => h.Key.Result.TimeRel);
                    this.ColumnTapSortDirection = ListSortDirection.Descending;
                    break;
                case ListSortDirection.Descending:
                    results = this.results
                        .OrderBy(h => h.Key.WS)
                        .ThenBy(h => h.Key.Result.SetupTap.Id)
                        .ThenBy(h => h.Key.Result.Phase)
                        .ThenBy(h => h.Key.Result.Connect)
                        .ThenBy(h => h.Key.Result.TimeRel);
                    this.ColumnTapSortDirection = ListSortDirection.Ascending;
                    break;
            }

            this.ClearAndFillResults(results);
        }

        /// <summary>
        /// Sorts by relative time first, then WS, phase, connection and setup tap Id, switching
        /// direction like OrderCaptionColumn.
        /// </summary>
        private void OrderTimeColumn()
        {
            IOrderedEnumerable<IdentDataSource<WrResultCalculated>> results = null;

            if (!this.ColumnTimeSortDirection.HasValue)
            {
                this.ColumnTimeSortDirection = ListSortDirection.Descending;
            }

            switch (this.ColumnTimeSortDirection.Value)
            {
                case ListSortDirection.Ascending:
                    results = this.results
                        .OrderByDescending(k => k.Key.Result.TimeRel)
                        .ThenByDescending(h => h.Key.WS)
                        .ThenByDescending(h => h.Key.Result.Phase)
                        .ThenByDescending(h => h.Key.Result.Connect)
                        .ThenByDescending(h => h.Key.Result.SetupTap.Id);
                    this.ColumnTimeSortDirection = ListSortDirection.Descending;
                    break;
                case ListSortDirection.Descending:
                    results = this.results
                        .OrderBy(k => k.Key.Result.TimeRel)
                        .ThenBy(h => h.Key.WS)
                        .ThenBy(h => h.Key.Result.Phase)
                        .ThenBy(h => h.Key.Result.Connect)
                        .ThenBy(h => h.Key.Result.SetupTap.Id);
                    this.ColumnTimeSortDirection = ListSortDirection.Ascending;
                    break;
            }
            this.ClearAndFillResults(results);
        }

        /// <summary>
        /// Sorts by WS, then phase, connection, setup tap Id and relative time, switching direction
        /// like OrderCaptionColumn.
        /// </summary>
        private void OrderWsColumn()
        {
            IOrderedEnumerable<IdentDataSource<WrResultCalculated>> results = null;

            if (!this.ColumnWSSortDirection.HasValue)
            {
                this.ColumnWSSortDirection = ListSortDirection.Descending;
            }

            switch (this.ColumnWSSortDirection.Value)
            {
                case ListSortDirection.Ascending:
                    results = this.results.OrderByDescending(h => h.Key.WS)
                        .ThenByDescending(h => h.Key.Result.Phase)
                        .ThenByDescending(h => h.Key.Result.Connect)
                        .ThenByDescending(h => h.Key.Result.SetupTap.Id)
                        .ThenByDescending(h => h.Key.Result.TimeRel);
                    this.ColumnWSSortDirection = ListSortDirection.Descending;
                    break;
                case ListSortDirection.Descending:
                    results = this.results.OrderBy(h => h.Key.WS)
                        .ThenBy(h => h.Key.Result.Phase)
                        .ThenBy(h => h.Key.Result.Connect)
                        .ThenBy(h => h.Key.Result.SetupTap.Id)
                        .ThenBy(h => h.Key.Result.TimeRel);
                    this.ColumnWSSortDirection = ListSortDirection.Ascending;
                    break;
            }

            this.ClearAndFillResults(results);
        }

        /// <summary>
        /// Restores the selection-only filter and sets all three indexes to 0; each index that
        /// actually changes runs FilterResults again, which with every index at 0 again yields the
        /// selection predicate alone.
        /// </summary>
        private void ResetFilter()
        {
            this.ResultsCollectionView.Filter = this.ShowResultPredicate;
            this.WsFilterSelectIndex = 0;
            this.TapFilterSelectIndex = 0;
            this.PhaseFilterSelectIndex = 0;
        }

        /// <summary>
        /// Sends a null results message, then empties both collections. Clear raises Reset, so no
        /// database rows are removed, and the flag is set only while the clear runs.
        /// </summary>
        private void ResetView()
        {
            MessengerInstance.Send<WrResultsMessage>(null);
            try
            {
                this.isLoadingHeaders = true;
                headers.Clear();
                results.Clear();
            }
            finally
            {
                this.isLoadingHeaders = false;
            }
        }

        private void SetHeaderProgressTest(int current)
        {
            // Formatted with the invariant culture, so "Loading header 3" reads the same under any
            // UI culture.
            this.BusyText = string.Format(CultureInfo.InvariantCulture, "Loading header {0}", current);
        }

        private void SetResultProgressTest(int current)
        {
            this.BusyText = string.Format(CultureInfo.InvariantCulture, "Loading result {0}", current);
        }
        /// <summary>
        /// Shows a result when its WRHeaderId equals the Id of a selected header; with no
        /// selection, no result passes. r must be a result item or the cast throws.
        /// </summary>
        private bool ShowResultPredicate(object r)
        {
            var result = (IdentDataSource<WrResultCalculated>)r;
            return selectedItems.Any(h => h.Key.Id == result.Key.Result.WRHeaderId);
        }
    }
}
