/*
 * Shows the CAPO headers of the current TrafoCheck and, for the headers the user selects, their
 * results split into two lists by IsInductive, reading and writing rows through
 * ToolboxDatabaseEntities. Navigation and TrafoCheck messages on the messenger set the TrafoCheck
 * and trigger LoadHeadersAsync, which fills mHeaders. A header selection then fills mSelectedItems
 * and the two result lists, broadcasts the results and rebuilds the config and terminal filter
 * choices. Removing items from the header or result collections deletes the matching database
 * rows, and cell edits copy the selected result back to its row. The graph views share this
 * object's messenger instance, and Cleanup unregisters it.
 */
#region Imports

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Peldetix.Toolbox.Component.Behaviors;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Graphics.Properties;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

#endregion

namespace Peldetix.Toolbox.Graphics.ViewModel
{
    public class CapoMeasurementDataViewModel : ViewModelBase
    {
        private static readonly ILog mLogger = LogManager.GetLogger(typeof(CapoMeasurementDataViewModel));

        #region PublicMembers

        /// <summary>
        /// Default view over mHeaders; its CurrentChanged drives LoadResults and its
        /// CollectionChanged deletes removed headers from the database.
        /// </summary>
        public ICollectionView HeaderCollectionView { get; private set; }
        /// <summary>
        /// FilterResults and ResetFilter give a filter only to this Cap view; the Ind view shows
        /// every item in mResultsInd.
        /// </summary>
        public ICollectionView CapResultCollectionView { get; private set; }
        public ICollectionView IndResultCollectionView { get; private set; }

        /// <summary>
        /// Each header is paired with an Identity holding a running number and a brush; the
        /// selection handler orders results by that number.
        /// </summary>
        private readonly ObservableCollection<IdentDataSource<CAPOHeader>> mHeaders;
        private ObservableCollection<IdentDataSource<CAPOResult>> mResultsInd;
        private ObservableCollection<IdentDataSource<CAPOResult>> mResultsCap;
        private NavigationTarget mLastNavigationTargetType;

        /// <summary>
        /// Set on Test navigation; a message for a different profile Id resets the view and clears
        /// this and mTrafoCheck.
        /// </summary>
        private Profile mMasterProfile;
        /// <summary>
        /// The TrafoCheck whose headers are shown; LoadHeadersAsync and FillFilterSources query by
        /// its Id, so it must be set before either runs.
        /// </summary>
        private TrafoCheck mTrafoCheck;
        /// <summary>
        /// Each lock object is the SyncRoot of the collection it guards, taken in the constructor;
        /// mutations of that collection happen under the matching lock.
        /// </summary>
        private readonly Object lHeaderSyncRoot;
        private readonly Object lSelectionSyncRoot;
        private readonly object lIndResultsSyncRoot;
        private readonly object lCapResultsSyncRoot;

        #endregion

        #region pulic properties
        /// <summary>
        /// Set by LoadHeadersAsync during its query and emptied again in its finally block.
        /// </summary>
        private string busyText;
        public string BusyText
        {
            get => busyText;
            set
            {
                busyText = value;
                RaisePropertyChanged(nameof(BusyText));
            }
        }

        /// <summary>
        /// True only while LoadHeadersAsync runs; reset in its finally block even when the query
        /// throws.
        /// </summary>
        private bool isBusy;
        public bool IsBusy
        {
            get => isBusy;
            set
            {
                isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
            }
        }
        public CapoMeasurementDataViewModel()
            : this(Messenger.Default)
        {
        }

        /// <summary>
        /// This initial value is overwritten in the constructor.
        /// </summary>
        private AutoSelectionType mDataGridAutoSelectionType = AutoSelectionType.Last;

        public CapoMeasurementDataViewModel(IMessenger pMessenger)
        {
          // The parameterless constructor passes Messenger.Default, so it gets First; only an
          // explicit null gives Last.
          DataGridAutoSelectionType = pMessenger == null ? AutoSelectionType.Last : AutoSelectionType.First;


            mHeaders = new ObservableCollection<IdentDataSource<CAPOHeader>>();
            // SyncRoot is exposed by the non-generic ICollection interface, hence the cast.
            lHeaderSyncRoot = ((System.Collections.ICollection)mHeaders).SyncRoot;
            HeaderCollectionView = CollectionViewSource.GetDefaultView(mHeaders);
            // Moving the current header reloads results; removing a header from the list deletes
            // its row.
            HeaderCollectionView.CurrentChanged += HeaderCollectionViewCurrentChanged;
            HeaderCollectionView.CollectionChanged += HeaderCollectionView_CollectionChanged;
            
            mResultsInd = new ObservableCollection<IdentDataSource<CAPOResult>>();
            mResultsCap = new ObservableCollection<IdentDataSource<CAPOResult>>();
            lIndResultsSyncRoot = ((System.Collections.ICollection)mResultsInd).SyncRoot;
            lCapResultsSyncRoot = ((System.Collections.ICollection)mResultsCap).SyncRoot;
            CapResultCollectionView = CollectionViewSource.GetDefaultView(mResultsCap);
            CapResultCollectionView.CollectionChanged += ResultCollectionView_CollectionChanged;
            IndResultCollectionView = CollectionViewSource.GetDefaultView(mResultsInd);
            IndResultCollectionView.CollectionChanged += ResultCollectionView_CollectionChanged;
            // The selection list must exist before InitializeMessenger, since the registered
            // handlers read it.
            mSelectedItems = new List<IdentDataSource<CAPOHeader>>();
            lSelectionSyncRoot = ((System.Collections.ICollection)mSelectedItems).SyncRoot;
            // The messenger is set up before the graphs are built so each graph gets the same
            // MessengerInstance this object sends on.
            InitializeMessenger(pMessenger);
            InitializeCommands();

            FrequencyGraph = GraphFactory.GetCapoFrequencyGraphView(MessengerInstance);
            TimeGraph = GraphFactory.GetCapoTimeGraphView(MessengerInstance);
            UGraph = GraphFactory.GetCapoUGraphView(MessengerInstance);
            TempGraph = GraphFactory.GetCapoTempGraphView(MessengerInstance);
            CustomGraph = GraphFactory.GetCapoCustomGraphView(MessengerInstance);
            CapGraph = GraphFactory.GetCapoCapGraphView(MessengerInstance);

        }

        /// <summary>
        /// Unregistering stops the messenger from calling into this object after cleanup; the graph
        /// references created by GraphFactory are dropped.
        /// </summary>
        public override void Cleanup()
        {
            MessengerInstance.Unregister(this);
            FrequencyGraph = null;
            TimeGraph = null; UGraph = null; TempGraph = null; CustomGraph = null;
            CapGraph = null;
            base.Cleanup();
        }

        /// <summary>
        /// Only the one notification key is handled; the callback receives the Ids of the selected
        /// headers in selection order.
        /// </summary>
        private void NotificationMessageWithCollbackReceived(NotificationMessageWithCallback m)
        {
            if (m.Notification != "{BB7C1B35-2B2C-46F7-A71A-12CCA1E75D55}")
                return;

            Collection<int> headerIds = new Collection<int>(mSelectedItems.Select(x => x.Key.Id).ToList());
            m.Execute(headerIds);
        }

        /// <summary>
        /// Only Remove or Replace changes carry OldItems; Clear on an ObservableCollection raises
        /// Reset with OldItems null, so clearing the lists during a reload deletes nothing. Each
        /// removed result is looked up by Id with Single, which throws if the row is gone, and all
        /// deletions are saved in one SaveChanges.
        /// </summary>
        private void ResultCollectionView_CollectionChanged(object pSender, System.Collections.Specialized.NotifyCollectionChangedEventArgs pArgs)
        {
            if (pArgs.OldItems == null) return;
            using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
            {
                foreach (IdentDataSource<CAPOResult> result in pArgs.OldItems)
                {
                    var res = context.CAPOResults.Single(r => r.Id == result.Key.Id);
                    context.CAPOResults.Remove(res);
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Same rule for headers: the Clear calls in LoadHeadersAsync and ResetView never reach the
        /// database, while removing one header deletes its row.
        /// </summary>
        private void HeaderCollectionView_CollectionChanged(object pSender, System.Collections.Specialized.NotifyCollectionChangedEventArgs pArgs)
        {
            if (pArgs.OldItems == null) return;
            using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
            {
                foreach (IdentDataSource<CAPOHeader> header in pArgs.OldItems)
                {
                    var head = context.CAPOHeaders.Single(h => h.Id == header.Key.Id);
                    context.CAPOHeaders.Remove(head);
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Also fires when CapoHeaderReceived moves to a newly added header.
        /// </summary>
        private void HeaderCollectionViewCurrentChanged(object pSender, EventArgs pArgs)
        {
            LoadResults();
        }

        /// <summary>
        /// Rebuilds both result lists from the CapoResults already loaded on the selected headers,
        /// without a database query. With no selection the lists keep their content, but the views
        /// are still refreshed, the current union is still sent and ShowPf and ShowTand are
        /// re-raised.
        /// </summary>
        private void LoadResults()
        {
            if (mSelectedItems.Count > 0)
            {
                lock (lCapResultsSyncRoot)
                {
                    mResultsCap.Clear();
                }
                lock (lIndResultsSyncRoot)
                {
                    mResultsInd.Clear();
                }
                mSelectedItems.ForEach(i =>
                {
                    i.Key.CapoResults.ToList().ForEach(r =>
                    {
                        IdentDataSource<CAPOResult> result = new IdentDataSource<CAPOResult>(r, i.Value);
                        // IsInductive false puts the result in the Cap list, true in the Ind list.
                        if (!result.Key.IsInductive)
                        {
                            lock (lCapResultsSyncRoot)
                            {
                                mResultsCap.Add(result);
                            }
                        }
                        else
                        {
                            lock (lIndResultsSyncRoot)
                            {
                                mResultsInd.Add(result);
                            }
                        }
                    });
                });
            }
            CapResultCollectionView.Refresh();
            IndResultCollectionView.Refresh();
            // Union drops items equal under the item type's equality; Cap results come first.
            MessengerInstance.Send(mResultsCap.Union(mResultsInd).ToList());
            RaisePropertyChanged(nameof(ShowPf));
            RaisePropertyChanged(nameof(ShowTand));
        }

        /// <summary>
        /// Replaces the selection, rebuilds both result lists, broadcasts them and then rebuilds
        /// the filter choices. If pArgs is not an IEnumerable&lt;object&gt;, the as cast yields
        /// null and Cast throws.
        /// </summary>
        private async void OnHeaderSelectionChangedCommandExecutedAsync(object pArgs)
        {

            lock (lSelectionSyncRoot)
            {
                mSelectedItems.Clear();
                var args = (pArgs as IEnumerable<object>).Cast<IdentDataSource<CAPOHeader>>();
                mSelectedItems.AddRange(args);
            }
            lock (lCapResultsSyncRoot)
            {
                mResultsCap.Clear();
            }
            lock (lIndResultsSyncRoot)
            {
                mResultsInd.Clear();
            }
            using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
            {
                // Ordering by the identity number groups results by header in load order:
                // selecting headers numbered 2 and then 1 still lists header 1's results first.
                // The new Identity also carries the header's Mode.
                mSelectedItems.OrderBy(h => h.Value.Key).ToList().ForEach(h =>
                {
                    h.Key.CapoResults.ToList().ForEach(r =>
                    {
                        Identity<int, SolidColorBrush> identity = new Identity<int, SolidColorBrush>(h.Value.Key, h.Value.Value, h.Key.Mode);
                        IdentDataSource<CAPOResult> result = new IdentDataSource<CAPOResult>(r, identity);
                        if (!result.Key.IsInductive)
                        {
                            lock (lCapResultsSyncRoot)
                            {
                                mResultsCap.Add(result);
                            }
                        }
                        else
                        {
                            lock (lIndResultsSyncRoot)
                            {
                                mResultsInd.Add(result);
                            }
                        }
                    });
                });
            }

            // The IdentDataSource list goes out as one message, then the bare CAPOResult entities
            // as a read-only collection under a notification key; ResetView sends null under the
            // same key.
            var resultSource = mResultsCap.Union(mResultsInd).ToList();
            MessengerInstance.Send(resultSource);
            var results = new List<CAPOResult>();
            resultSource.ForEach(r => results.Add(r.Key));
            MessengerInstance.Send(new NotificationMessage<IReadOnlyCollection<CAPOResult>>(new System.Collections.ObjectModel.ReadOnlyCollection<CAPOResult>(results), "{887E059E-2070-4936-8E1B-8526CB8899D8}"));

            // Filter choices depend on the new selection, so they are rebuilt before the views
            // refresh.
            await FillFilterSources();
            CapResultCollectionView.Refresh();
            IndResultCollectionView.Refresh();
        }

       
        #endregion

        #region Filter


        /// <summary>
        /// Index 0 is always "All"; FillFilterSources replaces the whole list.
        /// </summary>
        private IList<string> mConfigFilterComboSource;
        public IList<string> ConfigFilterComboSource
        {
            get => mConfigFilterComboSource;
            private set
            {
                mConfigFilterComboSource = value;
                RaisePropertyChanged(nameof(ConfigFilterComboSource));
            }
        }
        /// <summary>
        /// Index into ConfigFilterComboSource, where 0 means no config filter.
        /// </summary>
        private int mConfigFilter = 0;
        public int ConfigFilter
        {
            get => mConfigFilter;
            set
            {
                // -1, the index a selector reports when nothing is chosen, is treated as 0.
                if (value == -1)
                    value = 0;
                mConfigFilter = value;
                // A positive index stores its text as the keyword, while 0 leaves the keyword
                // unchanged so FillFilterSources can restore the choice after rebuilding the list.
                // An index past the end of the list throws here.
                if (mConfigFilterComboSource != null && value > 0)
                {
                    mConfigFilterKeyword = mConfigFilterComboSource[value];
                }
                RaisePropertyChanged(nameof(ConfigFilter));
                // Every set reapplies all result filters.
                FilterResults();
            }
        }
        /// <summary>
        /// Text of the last positive config choice; only ResetFilter clears it.
        /// </summary>
        private string mConfigFilterKeyword;



        /// <summary>
        /// Same layout as the config list, without null or empty entries.
        /// </summary>
        private IList<string> mTerminalFilterComboSource;
        public IList<string> TerminalFilterComboSource
        {
            get => mTerminalFilterComboSource;
            private set
            {

                mTerminalFilterComboSource = value;
                RaisePropertyChanged(nameof(TerminalFilterComboSource));
            }
        }
        private int mTerminalFilter = 0;
        /// <summary>
        /// Same rules as ConfigFilter, applied to the terminal list and mTerminalFilterKeyword.
        /// </summary>
        public int TerminalFilter
        {
            get => mTerminalFilter;
            set
            {
                if (value == -1)
                    value = 0;
                mTerminalFilter = value;
                if (mTerminalFilterComboSource != null && value > 0)
                {
                    mTerminalFilterKeyword = mTerminalFilterComboSource[value];
                }
                RaisePropertyChanged(nameof(TerminalFilter));
                FilterResults();
            }
        }
        private string mTerminalFilterKeyword;

        /// <summary>
        /// Rebuilds both choice lists from the selected headers and re-selects the previously
        /// chosen keywords if they still occur.
        /// </summary>
        private async Task FillFilterSources()
        {
            // Setting both to 0 first drops the config and terminal predicates while the lists are
            // rebuilt, and leaves the keywords untouched.
            ConfigFilter = 0;
            TerminalFilter = 0;
            int configIndex = 0;
            int terminalIndex = 0;
            List<string> configs = new List<string>();
            configs.Add("All");
            List<string> terminals = new List<string>();
            terminals.Add("All");
            using (var context = new ToolboxDatabaseEntities())
            {
                // Headers of the current TrafoCheck are reloaded with their results, but only
                // those matching a selected header by Id add entries.
                var headers = await context.CAPOHeaders.Where(h => h.TrafoCheckId == mTrafoCheck.Id).Include(h => h.CapoResults).ToListAsync();
                foreach (CAPOHeader header in headers)
                {
                    if (mSelectedItems.Exists(s => s.Key.Id == header.Id))
                    {
                        // Sorting is per header, so header one with B and C and header two with A
                        // give All, B, C, A. A config seen earlier is not added again.
                        foreach (CAPOResult result in header.CapoResults.OrderBy(r => r.Config))
                        {
                            if (!configs.Contains(result.Config))
                            {
                                configs.Add(result.Config);
                                // With keyword B and the list All, B, C, A, configIndex becomes 1,
                                // and setting ConfigFilter to 1 at the end reapplies the B filter;
                                // if B is absent the index stays 0 and the keyword is kept.
                                if (mConfigFilterKeyword != null && result.Config.Equals(mConfigFilterKeyword))
                                {
                                    // The index in the new list is applied after the lists are
                                    // assigned at the end of this method.
                                    configIndex = configs.IndexOf(result.Config);
                                }
                            }
                        }
                        foreach (CAPOResult result in header.CapoResults.OrderBy(r => r.Terminals))
                        {
                            // Unlike configs, null or empty terminal values are left out.
                            if (!terminals.Contains(result.Terminals) && !String.IsNullOrEmpty(result.Terminals))
                            {
                                terminals.Add(result.Terminals);
                                if (mTerminalFilterKeyword != null && result.Terminals.Equals(mTerminalFilterKeyword))
                                {
                                    terminalIndex = terminals.IndexOf(result.Terminals);
                                }
                            }
                        }
                    }
                }
            }
            // The lists are assigned before the indices because the setters read the new lists to
            // look up the keyword, and FilterResults indexes them.
            ConfigFilterComboSource = configs;
            TerminalFilterComboSource = terminals;
            ConfigFilter = configIndex;
            TerminalFilter = terminalIndex;
        }

        /// <summary>
        /// Builds a new GroupFilter each time, always with ShowResultPredicate and with a config or
        /// terminal predicate only when that index is above 0. The predicates read the index and
        /// list when they run, not when they are built.
        /// </summary>
        private void FilterResults()
        {
            GroupFilter filter = new GroupFilter();
            filter.AddFilter(ShowResultPredicate);
            if (ConfigFilter > 0)
            {
                Predicate<object> predicate = (object arg) => { return (arg as IdentDataSource<CAPOResult>).Key.Config.Equals(mConfigFilterComboSource.ToArray()[ConfigFilter]); };
                filter.AddFilter(predicate);
            }
            if (TerminalFilter > 0)
            {
                // The static String.Equals compares without calling a method on the item's
                // Terminals value, so a null there does not throw.
                Predicate<object> predicate = (object arg) => { return String.Equals((arg as IdentDataSource<CAPOResult>).Key.Terminals, mTerminalFilterComboSource.ToArray()[TerminalFilter]); };
                filter.AddFilter(predicate);
            }
            // Only the Cap view receives the combined filter.
            CapResultCollectionView.Filter = filter.Filter;
            ResetResultFilterCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Restores the plain selection filter, then the two index setters run FilterResults again
        /// with no config or terminal predicate. Clearing the keywords afterwards stops
        /// FillFilterSources from restoring the old choices.
        /// </summary>
        private void ResetFilter()
        {
            CapResultCollectionView.Filter = ShowResultPredicate;
            ConfigFilter = 0;
            TerminalFilter = 0;
            mConfigFilterKeyword = null;
            mTerminalFilterKeyword = null;
        }
        #endregion

        #region Predicates

        /// <summary>
        /// Keeps a result only if its CAPOHeaderId matches the Id of a selected header; the hard
        /// cast throws for any other item type.
        /// </summary>
        private bool ShowResultPredicate(object pObject)
        {
            IdentDataSource<CAPOResult> result = (IdentDataSource<CAPOResult>)pObject;
            return mSelectedItems.Any(h => h.Key.Id == result.Key.CAPOHeaderId);
        }
        #endregion

        #region Dissipationfactor Settings

        /// <summary>
        /// Both flags read the CapoDissipation setting on each get; any other value leaves both
        /// false. LoadResults re-raises them so bindings read the setting again.
        /// </summary>
        public bool ShowPf => "PF".Equals(Settings.Default.CapoDissipation);
        public bool ShowTand => "TAND".Equals(Settings.Default.CapoDissipation);
        #endregion

        #region Commands
        /// <summary>
        /// No command here is given a CanExecute condition.
        /// </summary>
        private void InitializeCommands()
        {
            HeaderSelectionChangedCommand = new RelayCommand<object>(OnHeaderSelectionChangedCommandExecutedAsync);
            IndResultSelectionChangedCommand = new RelayCommand<object>(OnIndResultSelectionChangedCommandExecutedAsync);
            CapResultSelectionChangedCommand = new RelayCommand<object>(OnCapResultSelectionChangedCommandExecutedAsync);
            IndResultCellEditCommand = new RelayCommand<object>(OnIndResultCellEditCommandExecutedAsync);
            CapResultCellEditCommand = new RelayCommand<object>(OnCapResultCellEditCommandExecutedAsync);
            ResetResultFilterCommand = new RelayCommand(ResetFilter);
        }

        /// <summary>
        /// Copies the values of the selected inductive result onto a freshly loaded row with the
        /// same Id and saves it; SetValues matches properties by name. With no single selection
        /// nothing is written, and the early return still disposes the context.
        /// </summary>
        private void OnIndResultCellEditCommandExecutedAsync(object obj)
        {
            using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
            {
                if (mSelectedMeasurementInd == null)
                    return;
                var result = context.CAPOResults.Single(r => r.Id == mSelectedMeasurementInd.Id);
                context.Entry(result).CurrentValues.SetValues(mSelectedMeasurementInd);
                context.SaveChanges();
            }
        }
        /// <summary>
        /// Same write-back for the selected capacitive result; Single throws if its row no longer
        /// exists.
        /// </summary>
        private void OnCapResultCellEditCommandExecutedAsync(object obj)
        {
            using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
            {
                if (mSelectedMeasurementCap == null)
                    return;
                var result = context.CAPOResults.Single(r => r.Id == mSelectedMeasurementCap.Id);
                context.Entry(result).CurrentValues.SetValues(mSelectedMeasurementCap);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Exactly one selected result becomes SelectedMeasurementInd, the target of cell edits.
        /// Zero or several clear it and broadcast the selected list instead; a single selection is
        /// not broadcast.
        /// </summary>
        private void OnIndResultSelectionChangedCommandExecutedAsync(object obj)
        {
            var args = (obj as IEnumerable<object>).Cast<IdentDataSource<CAPOResult>>();
            if (args.Count() == 1)
            {
                SelectedMeasurementInd = args.First().Key;
            }
            else
            {
                SelectedMeasurementInd = null;
                MessengerInstance.Send(args.ToList());
            }
        }

        /// <summary>
        /// Same rule for the Cap list and SelectedMeasurementCap.
        /// </summary>
        private void OnCapResultSelectionChangedCommandExecutedAsync(object obj)
        {
            var args = (obj as IEnumerable<object>).Cast<IdentDataSource<CAPOResult>>();
            if (args.Count() == 1)
            {
                SelectedMeasurementCap = args.First().Key;
            }
            else
            {
                SelectedMeasurementCap = null;
                MessengerInstance.Send(args.ToList());
            }
        }


        /// <summary>
        /// Set by the selection handler and cleared by SwitchTab; the Ind cell edit command writes
        /// this entity back.
        /// </summary>
        private CAPOResult mSelectedMeasurementInd;
        public CAPOResult SelectedMeasurementInd
        {
            get => mSelectedMeasurementInd;
            set
            {
                mSelectedMeasurementInd = value;
                RaisePropertyChanged(nameof(SelectedMeasurementInd));
            }
        }

        /// <summary>
        /// Cap counterpart, written back by the Cap cell edit command.
        /// </summary>
        private CAPOResult mSelectedMeasurementCap;
        public CAPOResult SelectedMeasurementCap
        {
            get => mSelectedMeasurementCap;
            set
            {
                mSelectedMeasurementCap = value;
                RaisePropertyChanged(nameof(SelectedMeasurementCap));
            }
        }


        /// <summary>
        /// LoadHeadersAsync switches it to None and then Last around its reload before restoring
        /// it; CapoHeaderReceived sets it to None.
        /// </summary>
        public AutoSelectionType DataGridAutoSelectionType
        {
            get => mDataGridAutoSelectionType;
            set
            {
                mDataGridAutoSelectionType = value;
                RaisePropertyChanged(nameof(DataGridAutoSelectionType));
            }
        }

        #endregion

        #region Private


        /// <summary>
        /// The current header selection, replaced by the header selection command and read by
        /// LoadResults, FillFilterSources, ShowResultPredicate and the callback reply.
        /// </summary>
        private readonly List<IdentDataSource<CAPOHeader>> mSelectedItems;

        #endregion

        #region Inter-ViewModel-Communication

        /// <summary>
        /// With null, the base class's MessengerInstance stays in use. Each of the four message
        /// types is routed to one handler.
        /// </summary>
        private void InitializeMessenger(IMessenger pMessengerInstance)
        {
            if (pMessengerInstance != null)
            {
                MessengerInstance = pMessengerInstance;
            }
            MessengerInstance.Register<NavigationMessage>(this, NavigationMessageReceived);
            MessengerInstance.Register<IdentDataSource<CAPOHeader>>(this, CapoHeaderReceived);
            MessengerInstance.Register<NotificationMessageWithCallback>(this, NotificationMessageWithCollbackReceived);
            MessengerInstance.Register<NotificationMessage<TrafoCheck>>(this, NotificationTrafoCheck);
        }

        /// <summary>
        /// Only the one notification key is handled; its content becomes the current TrafoCheck and
        /// the headers are reloaded for it.
        /// </summary>
        private async void NotificationTrafoCheck(NotificationMessage<TrafoCheck> notification)
        {
            if (notification.Notification == "{94460A7F-033C-4BE5-BBB8-8D8CDC7BC0EF}")
            {
                mTrafoCheck = notification.Content;
                await LoadHeadersAsync();
            }
        }

        /// <summary>
        /// Adds a header not yet listed, or updates the results of one that is. Without a current
        /// TrafoCheck, it is read from the database by the header's TrafoCheckId.
        /// </summary>
        private void CapoHeaderReceived(IdentDataSource<CAPOHeader> capoHeader)
        {
            DataGridAutoSelectionType = AutoSelectionType.None;
            if (mTrafoCheck == null)
            {
                using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
                {
                    mTrafoCheck = context.TrafoChecks.Single(t => t.Id == capoHeader.Key.TrafoCheckId);
                }
            }

            // The header list is bound to the view, so it is changed on the UI thread; Invoke
            // waits until the delegate has run.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var header = mHeaders.SingleOrDefault(h => h.Key.Id == capoHeader.Key.Id);
                if (header == null)
                {
                    lock (lHeaderSyncRoot)
                    {
                        // The new header gets the next number (4 when three are listed) and keeps
                        // the brush it arrived with.
                        Identity<int, SolidColorBrush> identity = new Identity<int, SolidColorBrush>(mHeaders.Count + 1, capoHeader.Value.Value);
                        IdentDataSource<CAPOHeader> h = new IdentDataSource<CAPOHeader>(capoHeader.Key, identity);
                        mHeaders.Add(h);
                    }

                    // Moving to the last item raises CurrentChanged, which runs LoadResults.
                    HeaderCollectionView.MoveCurrentToLast();

                }
                else
                {
                    // The incoming results replace the stored ones, then the result lists are
                    // rebuilt from the selection.
                    header.Key.CapoResults = capoHeader.Key.CapoResults;
                    LoadResults();
                    RaisePropertyChanged(nameof(CapResultCollectionView));
                }
            });
        }

        /// <summary>
        /// New, Edit or Copy on a master profile leave this view alone. A message for another
        /// profile than the current one resets the view before the target is handled.
        /// </summary>
        private async void NavigationMessageReceived(NavigationMessage pMessage)
        {
            if (pMessage.Type == NavigationTarget.MasterProfile &&
                (pMessage.Action == NavigationAction.New ||
                 pMessage.Action == NavigationAction.Edit ||
                 pMessage.Action == NavigationAction.Copy))
            {
                return;
            }

            if (mMasterProfile != null && pMessage.MasterProfile != null && pMessage.MasterProfile.Id != mMasterProfile.Id)
            {
                // ResetView returns early unless both mMasterProfile and mTrafoCheck are set, so
                // it must run before they are cleared.
                ResetView();
                mMasterProfile = null;
                mTrafoCheck = null;
            }

            mLastNavigationTargetType = pMessage.Type;
            switch (pMessage.Type)
            {
                case NavigationTarget.Test:
                    {
                        mMasterProfile = pMessage.MasterProfile;
                        // SelectionObject must be a TrafoCheck here, or the cast throws.
                        mTrafoCheck = (TrafoCheck)pMessage.SelectionObject;
                        await LoadHeadersAsync();
                        break;
                    }
                // A Result Select switches the TrafoCheck only when one is held and its Id
                // differs; headers are not reloaded here.
                case NavigationTarget.Result:
                    {
                        if (pMessage.Action == NavigationAction.Select)
                        {


                            TrafoCheck trafoCheckFromMessage = (TrafoCheck)pMessage.SelectionObject;

                            if (mTrafoCheck != null && mTrafoCheck.Id != trafoCheckFromMessage.Id)
                            {
                                mTrafoCheck = trafoCheckFromMessage;
                            }
                        }
                        break;
                    }
                default:
                    {
                        // Any other target clears the view through ResetView.
                        ResetView();
                        break;
                    }
            }
        }

        /// <summary>
        /// Loads the current TrafoCheck's headers in date order with their results included, so
        /// CapoResults can still be read after this context is disposed.
        /// </summary>
        private async Task LoadHeadersAsync()
        {
            BusyText = "Loading...";
            IsBusy = true;

            try
            {
                using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
                {
                    List<CAPOHeader> headers = await context.CAPOHeaders.Where(h => h.TrafoCheckId == mTrafoCheck.Id)
                        .OrderBy(h => h.Date)
                        .Include(h => h.CapoResults)
                        .ToListAsync();

                    // The query is awaited before the lock is taken, as an await can't occur
                    // inside a lock block.
                    lock (lHeaderSyncRoot)
                    {
                        // The caller's auto-selection type is saved, set to None while the list is
                        // cleared and refilled, set to Last for the refresh, and then restored.
                        var defaultDataGridAutoSelection = DataGridAutoSelectionType;
                        DataGridAutoSelectionType = AutoSelectionType.None;
                        mHeaders.Clear();
                        int identNumber = 0;
                        RandomPastelColorGenerator colorGenerator = new RandomPastelColorGenerator();
                        headers.ForEach(h =>
                        {
                            // The pre-increment numbers headers 1, 2, 3 in date order, and each
                            // takes the next brush from colorGenerator.
                            SetHeaderProgressTest(++identNumber);
                            Identity<int, SolidColorBrush> identity = new Identity<int, SolidColorBrush>(identNumber, colorGenerator.GetNextFromFixedColorList());
                            IdentDataSource<CAPOHeader> header = new IdentDataSource<CAPOHeader>(h, identity);
                            mHeaders.Add(header);
                        });
                        DataGridAutoSelectionType = AutoSelectionType.Last;
                        HeaderCollectionView.Refresh();
                        DataGridAutoSelectionType = defaultDataGridAutoSelection;
                    }
                }
            }
            finally
            {
                BusyText = string.Empty;
                IsBusy = false;
            }
        }
        void SetHeaderProgressTest(int current)
        {
            // Uses the invariant culture; header 3 gives "Loading header 3".
            BusyText = string.Format(CultureInfo.InvariantCulture, "Loading header {0}", current);
        }
        void SetResultProgressTest(int current)
        {
            // Same format for results, e.g. 5 gives "Loading result 5".
            BusyText = string.Format(CultureInfo.InvariantCulture, "Loading result {0}", current);
        }
        #endregion

        #region Public

        /// <summary>
        /// Does nothing unless both a master profile and a TrafoCheck are set. Otherwise sends a
        /// null results collection under the key the header selection handler uses, then clears the
        /// headers; the clear raises Reset, so no rows are deleted.
        /// </summary>
        public void ResetView()
        {
            if (mMasterProfile == null || mTrafoCheck == null)
                return;
            MessengerInstance.Send(new NotificationMessage<IReadOnlyCollection<CAPOResult>>(null, "{887E059E-2070-4936-8E1B-8526CB8899D8}"));

            lock (lHeaderSyncRoot)
            {
                mHeaders.Clear();
            }
        }

        /// <summary>
        /// With both cleared, the cell edit commands return without writing until a single result
        /// is selected again.
        /// </summary>
        public void SwitchTab()
        {
            SelectedMeasurementInd = null;
            SelectedMeasurementCap = null;
        }

        #endregion

        #region Commands
        /// <summary>
        /// Created in InitializeCommands, called from the constructor.
        /// </summary>
        public RelayCommand<object> HeaderSelectionChangedCommand { get; private set; }
        public RelayCommand<object> IndResultSelectionChangedCommand { get; private set; }
        public RelayCommand<object> CapResultSelectionChangedCommand { get; private set; }
        public RelayCommand<object> IndResultCellEditCommand { get; private set; }
        public RelayCommand<object> CapResultCellEditCommand { get; private set; }
        public RelayCommand ResetResultFilterCommand { get; private set; }

        #endregion

        /// <summary>
        /// Built by GraphFactory in the constructor with this object's messenger, and set to null
        /// in Cleanup.
        /// </summary>
        public FrameworkElement FrequencyGraph { get; private set; }
        public FrameworkElement TimeGraph { get; private set; }
        public FrameworkElement UGraph { get; private set; }
        public FrameworkElement TempGraph { get; private set; }
        public FrameworkElement CustomGraph { get; private set; }
        public FrameworkElement CapGraph { get; private set; }
    }
}
