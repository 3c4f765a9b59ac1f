/*
 * Wraps a database device record as a view model for the ATOS module. It takes a device type and
 * interface from the record, and its edit, remove and interface commands raise events or send
 * dialog messages. For WR devices in ATOS mode it also manages three channel selection views. A
 * static list shared by all instances holds the WR wrappers currently in ATOS mode, and a value
 * selected in one of their views is withdrawn from the choices of the other views. SetMode adds or
 * removes a wrapper, builds or tears down its views, and then reapplies every active wrapper's
 * channels from its Mux text in Mux order.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Atos.Resources;
using Peldetix.Toolbox.Module.Atos.View;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;

namespace Peldetix.Toolbox.Module.Atos.Common
{
    using Device = Peldetix.Toolbox.Database.Entities.Device;

    internal class DeviceItemWrapper : ViewModelBase, IDeviceItemWrapper
    {
        /// <summary>
        /// Channel labels are the entries offered in each selection list; NO_SELECTION is the
        /// neutral entry and is never removed from any list.
        /// </summary>
        public const string CHANNEL_A = "Ch. A";
        public const string CHANNEL_B = "Ch. B";
        public const string CHANNEL_C = "Ch. C";
        public const string CHANNEL_D = "Ch. D";
        public const string NO_SELECTION = "---";
        /// <summary>
        /// Markers searched for in the device's Type text to set DeviceType.
        /// </summary>
        public const string TR = "TR";
        public const string WR = "WR";
        /// <summary>
        /// Shared by every instance: it holds the WR wrappers in ATOS mode, and their views are
        /// what the local lists are trimmed against.
        /// </summary>
        private static readonly ICollection<IDeviceItemWrapper> activeWrappers = new Collection<IDeviceItemWrapper>();
        private AtosMember associatedAtosMemberObject;
        private InterfaceType interfaceType;
        private bool isAdvancedEditEnabled;
        private readonly object mlock = new object();

        /// <summary>
        /// DbDeviceObject must be assigned first, because SetDeviceType and the Tag parse both read
        /// it; a null device throws ArgumentNullException.
        /// </summary>
        public DeviceItemWrapper(Device deviceObj)
        {
            if (deviceObj == null)
            {
                throw new ArgumentNullException(nameof(deviceObj), "Argument cannot be null");
            }

            DbDeviceObject = deviceObj;
            SetDeviceType();
            Interface = Helper.InterfaceTypeParser(deviceObj.Tag);
            EditCommand = new RelayCommand(EditCommandExecuted);
            RemoveCommand = new RelayCommand(RemoveCommandExecuted);
            SetInterfaceCommand = new RelayCommand(SetInterfaceCommandExecuted);
        }

        public event EventHandler Changed;

        public event EventHandler Remove;

        public enum Mode
        {
            None,
            ATOS
        }

        /// <summary>
        /// The change is raised before the null check, so clearing the member still notifies
        /// bindings.
        /// </summary>
        public AtosMember AssociatedAtosMemberObject
        {
            get => associatedAtosMemberObject;
            set
            {
                associatedAtosMemberObject = value;
                RaisePropertyChanged(nameof(AssociatedAtosMemberObject));
                if (value is null)
                {
                    return;
                }

                // A member already tied to a different device (by Id) is repointed to this
                // wrapper's device; a member whose Device is null is left unchanged.
                if (associatedAtosMemberObject.Device != null && associatedAtosMemberObject.Device.Id != DbDeviceObject.Id)
                {
                    associatedAtosMemberObject.Device = DbDeviceObject;
                }

                // Interface text is matched case-insensitively, so "com3" becomes "COM3" and
                // selects Serial; text with neither "USB" nor "COM" leaves the wrapper's interface
                // as it was.
                if (!string.IsNullOrEmpty(value.Interface))
                {
                    var intf = value.Interface.ToUpperInvariant();
                    if (intf.Contains("USB"))
                    {
                        Interface = InterfaceType.USB;
                    }
                    else if (intf.Contains("COM"))
                    {
                        Interface = InterfaceType.Serial;
                    }
                }
                else if (Interface == InterfaceType.USB || Interface == InterfaceType.Serial)
                {
                    associatedAtosMemberObject.Interface = Helper.ParseInterfaceName(DbDeviceObject.Tag);
                }
            }
        }

        public Device DbDeviceObject { get; private set; }

        public string DeviceType { get; private set; }
        public RelayCommand EditCommand { get; private set; }

        /// <summary>
        /// These three views exist only while a WR device is in ATOS mode; otherwise they are null.
        /// </summary>
        public ICollectionView FirstChannelView { get; private set; }

        public InterfaceType Interface
        {
            get => interfaceType;
            private set
            {
                interfaceType = value;
                RaisePropertyChanged(nameof(Interface));
            }
        }

        public bool IsAdvancedEditEnabled
        {
            get => isAdvancedEditEnabled;
            set
            {
                isAdvancedEditEnabled = value;
                RaisePropertyChanged(nameof(IsAdvancedEditEnabled));
            }
        }

        public Mode ItemState { get; private set; }

        public bool NotifyChanges { get; set; }

        public RelayCommand RemoveCommand { get; private set; }
        public ICollectionView SecondChannelView { get; private set; }

        public RelayCommand SetInterfaceCommand { get; private set; }

        public ICollectionView ThirdChannelView { get; private set; }

        /// <summary>
        /// Empties the shared list under its SyncRoot and throws ToolboxException if entries remain
        /// after Clear; the removed wrappers' views are not touched.
        /// </summary>
        public static void HardResetActiveList()
        {
            lock (((ICollection)activeWrappers).SyncRoot)
            {
                if (activeWrappers.Count > 0)
                {
                    activeWrappers.Clear();
                }

                if (activeWrappers.Count > 0)
                {
                    throw new ToolboxException("Hard reset active wrappers list failed");
                }
            }
        }

        /// <summary>
        /// Moves each view to its first item. Each move that changes the current item raises
        /// CurrentChanged, so HandleSelectionChange returns the previous value to the other lists.
        /// The views must exist.
        /// </summary>
        public void SetAllSelectionsToNeutral()
        {
            FirstChannelView.MoveCurrentToFirst();
            SecondChannelView.MoveCurrentToFirst();
            ThirdChannelView.MoveCurrentToFirst();
        }

        /// <summary>
        /// Expects r[0] to be an InterfaceType and, for Serial, r[1] to be the port name. USB and
        /// Serial need a non-null associated member. Changed is raised for every interface type.
        /// </summary>
        public void SetInterface(params object[] r)
        {
            Interface = (InterfaceType)r[0];
            switch (Interface)
            {
                case InterfaceType.Serial:
                    AssociatedAtosMemberObject.Interface = (string)r[1];
                    break;

                case InterfaceType.USB:
                    AssociatedAtosMemberObject.Interface = "USB";
                    break;

                default:
                    break;
            }
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Does nothing when the mode is unchanged. For devices that are not WR, only ItemState
        /// changes, plus the interface check when entering ATOS.
        /// </summary>
        public void SetMode(Mode mode)
        {
            if (ItemState != mode)
            {
                ItemState = mode;
                switch (mode)
                {
                    case Mode.None:
                        if (DeviceType.Equals(WR))
                        {
                            // The wrapper leaves the shared list before its views are reset. This
                            // way its neutral selections are returned to the other wrappers'
                            // lists, and the reorder that follows no longer includes it.
                            if (activeWrappers.Contains(this))
                            {
                                activeWrappers.Remove(this);
                            }

                            IsAdvancedEditEnabled = false;
                            ResetCollectionViews();
                            ReorderAndSetMuxChannelConfiguration();
                            AssociatedAtosMemberObject = null;
                        }

                        break;

                    case Mode.ATOS:
                        if (DeviceType.Equals(WR))
                        {
                            // Adding before building the views is harmless, because the trimming
                            // step skips this wrapper. The reorder then also applies this
                            // wrapper's own Mux configuration.
                            if (!activeWrappers.Contains(this))
                            {
                                activeWrappers.Add(this);
                            }

                            IsAdvancedEditEnabled = true;
                            InitializeCollectionViews();
                            ReorderAndSetMuxChannelConfiguration();
                        }

                        CheckAndSetInterface();
                        break;
                }
            }
        }

        /// <summary>
        /// Mux is semicolon-separated entries, each a channel letter followed by a view number. For
        /// "A1;C3": A finds "A1" and sets the first view; B and D find nothing; C finds "C3" and
        /// sets the third view. The letter only selects an entry, because the value picked is the
        /// lowest choice still offered.
        /// </summary>
        public void SetMuxChannelConfiguration()
        {
            if (string.IsNullOrEmpty(DbDeviceObject.Mux)) return;
            var muxes = DbDeviceObject.Mux.Split(';');
            if (muxes.Length == 0) return;
            var channels = new[] { 'A', 'B', 'C', 'D' };
            foreach (var ch in channels)
            {
                // Parse string with patterns of eg. A1
                var expr = muxes.FirstOrDefault(m => m[0].Equals(ch));
                // Automatically set the channel selection
                AutoSetChannel(expr);
            }
        }

        /// <summary>
        /// A fresh list on every call gives each view its own source collection, so trimming one
        /// list leaves the others alone.
        /// </summary>
        private static ObservableCollection<string> NewSelectionItemsSource() => new ObservableCollection<string>(new[] { NO_SELECTION, CHANNEL_A, CHANNEL_B, CHANNEL_C, CHANNEL_D });

        /// <summary>
        /// All active wrappers are cleared to neutral before any are configured, so earlier
        /// selections cannot block values. Wrappers are then configured in ascending Mux order, and
        /// those with lower Mux text pick first.
        /// </summary>
        private static void ReorderAndSetMuxChannelConfiguration()
        {
            lock (((ICollection)activeWrappers).SyncRoot)
            {
                var wrappers = activeWrappers.OrderBy(w => w.DbDeviceObject.Mux);
                foreach (var wrapper in wrappers)
                {
                    wrapper.SetAllSelectionsToNeutral();
                }
                foreach (var wrapper in wrappers)
                {
                    wrapper.SetMuxChannelConfiguration();
                }
            }
        }

        /// <summary>
        /// Picks the first entry in sorted order that is not NO_SELECTION. If "Ch. A" was trimmed
        /// from the source, "Ch. B" is chosen. Moving to it raises CurrentChanged, which withdraws
        /// it from the other views.
        /// </summary>
        private static void SetChannelValueAuto(ICollectionView view)
        {
            if (view is null) return;
            var value = ((ICollection<string>)view.SourceCollection).OrderBy(v => v).FirstOrDefault(s => !s.Equals(NO_SELECTION));
            if (!string.IsNullOrEmpty(value))
            {
                view.MoveCurrentTo(value);
            }
        }

        /// <summary>
        /// The entry must have at least two characters. '1', '2' and '3' select the first, second
        /// and third view, any other digit is ignored, and so the default branch is reached only by
        /// '3'.
        /// </summary>
        private void AutoSetChannel(string expr)
        {
            if (string.IsNullOrEmpty(expr)) return;
            if (!(expr[1] == '1' || expr[1] == '2' || expr[1] == '3')) return;
            var num = expr[1];
            switch (num)
            {
                case '1':
                    SetChannelValueAuto(FirstChannelView);
                    break;

                case '2':
                    SetChannelValueAuto(SecondChannelView);
                    break;

                default:
                    SetChannelValueAuto(ThirdChannelView);
                    break;
            }
        }

        /// <summary>
        /// Any interface other than USB or Serial is forced to USB, and the member receives the
        /// enum name "USB".
        /// </summary>
        private void CheckAndSetInterface()
        {
            if (Interface != InterfaceType.USB && Interface != InterfaceType.Serial)
            {
                Interface = InterfaceType.USB;
                if (AssociatedAtosMemberObject != null)
                {
                    AssociatedAtosMemberObject.Interface = Enum.GetName(typeof(InterfaceType), InterfaceType.USB);
                }
            }
        }

        /// <summary>
        /// Opens a 300x287 edit dialog through the messenger; Changed is raised only when the
        /// dialog's first result is true.
        /// </summary>
        private void EditCommandExecuted()
        {
            var size = new Size(300, 287);
            var content = new DeviceEditView(DbDeviceObject);
            Messenger.Default.Send(new CustomContentDialog(StaticUi.EDITOR_TITLE_EDIT_DEVICE, size, content, r =>
            {
                if ((bool)r[0] == true)
                    Changed?.Invoke(this, EventArgs.Empty);
            }));
        }

        /// <summary>
        /// Lazily yields the non-null views of every other active wrapper. It is re-evaluated on
        /// each enumeration, so it reflects the list at that moment.
        /// </summary>
        private IEnumerable<ICollectionView> GetAllButLocalCollectionViews()
        {
            foreach (var w in activeWrappers.Where(w => w != this).Cast<DeviceItemWrapper>())
            {
                if (w.FirstChannelView != null) yield return w.FirstChannelView;
                if (w.SecondChannelView != null) yield return w.SecondChannelView;
                if (w.ThirdChannelView != null) yield return w.ThirdChannelView;
            }
        }

        /// <summary>
        /// Removes from this view's list every value currently selected in another wrapper's view,
        /// keeping NO_SELECTION.
        /// </summary>
        private void GetExternUsedValuesAndTrimCollection(ICollectionView view)
        {
            foreach (var externView in GetAllButLocalCollectionViews())
            {
                var usedValue = (string)externView.CurrentItem;
                var collection = (ObservableCollection<string>)view.SourceCollection;
                if (usedValue != NO_SELECTION && collection.Contains(usedValue))
                {
                    collection.Remove(usedValue);
                }
            }
        }

        /// <summary>
        /// A new value is withdrawn from this wrapper's other two views and from all other
        /// wrappers' views; a null current item is ignored.
        /// </summary>
        private void HandleSelectionChange(object sender, EventArgs e)
        {
            string value = null;
            if (sender == FirstChannelView)
            {
                if (FirstChannelView.CurrentItem != null)
                {
                    value = (string)FirstChannelView.CurrentItem;
                    SetCollection(value, SecondChannelView, ThirdChannelView);
                }
            }
            else if (sender == SecondChannelView)
            {
                if (SecondChannelView.CurrentItem != null)
                {
                    value = (string)SecondChannelView.CurrentItem;
                    SetCollection(value, FirstChannelView, ThirdChannelView);
                }
            }
            else if (sender == ThirdChannelView)
            {
                if (ThirdChannelView.CurrentItem != null)
                {
                    value = (string)ThirdChannelView.CurrentItem;
                    SetCollection(value, FirstChannelView, SecondChannelView);
                }
            }
        }

        /// <summary>
        /// The steps run in order: create over a fresh list, notify, trim, sort on the item itself
        /// (empty property path), then move to the first item. The handler is attached last, so the
        /// initial positioning does not trigger HandleSelectionChange.
        /// </summary>
        private void InitFirstView()
        {
            SortDescription sd = new SortDescription("", ListSortDirection.Ascending);
            FirstChannelView = CollectionViewSource.GetDefaultView(NewSelectionItemsSource());
            RaisePropertyChanged(() => FirstChannelView);
            GetExternUsedValuesAndTrimCollection(FirstChannelView);
            FirstChannelView.SortDescriptions.Add(sd);
            FirstChannelView.MoveCurrentToFirst();
            FirstChannelView.CurrentChanged += HandleSelectionChange;
        }

        /// <summary>
        /// The views are built in order, so each later view is trimmed against the same external
        /// selections as the first.
        /// </summary>
        private void InitializeCollectionViews()
        {
            InitFirstView();
            InitSecondView();
            InitThirdView();
        }

        private void InitSecondView()
        {
            SortDescription sd = new SortDescription("", ListSortDirection.Ascending);
            SecondChannelView = CollectionViewSource.GetDefaultView(NewSelectionItemsSource());
            RaisePropertyChanged(() => SecondChannelView);
            GetExternUsedValuesAndTrimCollection(SecondChannelView);
            SecondChannelView.SortDescriptions.Add(sd);
            SecondChannelView.MoveCurrentToFirst();
            SecondChannelView.CurrentChanged += HandleSelectionChange;
        }

        private void InitThirdView()
        {
            SortDescription sd = new SortDescription("", ListSortDirection.Ascending);
            ThirdChannelView = CollectionViewSource.GetDefaultView(NewSelectionItemsSource());
            RaisePropertyChanged(() => ThirdChannelView);
            GetExternUsedValuesAndTrimCollection(ThirdChannelView);
            ThirdChannelView.SortDescriptions.Add(sd);
            ThirdChannelView.MoveCurrentToFirst();
            ThirdChannelView.CurrentChanged += HandleSelectionChange;
        }

        private void RemoveCommandExecuted()
        {
            Remove?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Views are set to neutral while still subscribed, so this wrapper's selections flow back
        /// to the other active wrappers. Only then are the handlers detached and the views dropped.
        /// </summary>
        private void ResetCollectionViews()
        {
            SetAllSelectionsToNeutral();
            FirstChannelView.CurrentChanged -= HandleSelectionChange;
            FirstChannelView = null;
            RaisePropertyChanged(() => FirstChannelView);
            SecondChannelView.CurrentChanged -= HandleSelectionChange;
            SecondChannelView = null;
            RaisePropertyChanged(() => SecondChannelView);
            ThirdChannelView.CurrentChanged -= HandleSelectionChange;
            ThirdChannelView = null;
            RaisePropertyChanged(() => ThirdChannelView);
        }

        /// <summary>
        /// Each target view loses the new value, unless it is NO_SELECTION. Every standard entry
        /// that is not the new value, not current in any target view and not already present is
        /// then added back. For example, switching the first view from "Ch. A" to "---" returns
        /// "Ch. A" to the other lists unless a target view currently holds it.
        /// </summary>
        private void SetCollection(string value, params ICollectionView[] args)
        {
            // Union removes duplicate views. The sequence is lazy, so the current items in
            // selectedItems are read afresh for each entry.
            var localArgs = args.Union(GetAllButLocalCollectionViews());
            foreach (var ch in localArgs)
            {
                var collection = (ObservableCollection<string>)ch.SourceCollection;
                lock (((ICollection)collection).SyncRoot)
                {
                    if (value != NO_SELECTION && collection.Contains(value))
                    {
                        collection.Remove(value);
                    }
                    var items = NewSelectionItemsSource().Where(s => s != value);
                    var selectedItems = localArgs.Select(v => (string)v.CurrentItem);
                    foreach (var item in items)
                    {
                        if (!selectedItems.Contains(item) && !collection.Contains(item))
                        {
                            collection.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The check is case-insensitive, and WR is tested first, so a type containing both markers
        /// becomes WR. A type containing neither leaves DeviceType null.
        /// </summary>
        private void SetDeviceType()
        {
            var dType = DbDeviceObject.Type.ToUpperInvariant();
            if (dType.Contains(WR))
            {
                DeviceType = WR;
            }
            else if (dType.Contains(TR))
            {
                DeviceType = TR;
            }
        }

        /// <summary>
        /// Opens a 300x150 dialog preset with the current interface; any non-null result is passed
        /// to SetInterface.
        /// </summary>
        private void SetInterfaceCommandExecuted()
        {
            var size = new Size(300, 150);
            if (Interface == InterfaceType.Serial)
            {
                Helper.ParseInterfaceName(DbDeviceObject.Tag);
            }

            var content = new InterfaceSelectionDialog(Interface, null);
            Messenger.Default.Send(new CustomContentDialog(StaticUi.COMMUNICATION_CONFIGURATION, size, content, r =>
            {
                if (r != null)
                {
                    SetInterface(r);
                }
            }));
        }
    }
}
