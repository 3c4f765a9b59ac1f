/*
 * Backs a dialog that creates a new device or edits an existing one, exposing the entity's fields
 * as bindable properties validated through IDataErrorInfo. The edit constructor first runs the
 * default one, which builds three channel selection views, a blank device and the save command,
 * and loads every stored name with its serial for the uniqueness check; it then swaps in the given
 * device. An isInitializing flag suppresses validation and Mux rewriting during construction.
 * Choices in the three channel views are encoded into the device's Mux string, such as "B1;A3",
 * and parsed back when the type is set. Saving uses its own short-lived context and then raises
 * CloseView.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Common;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Atos.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Peldetix.Toolbox.Module.Atos.ViewModel
{
    using Device = Peldetix.Toolbox.Database.Entities.Device;

    public class DeviceEditViewModel : ViewModelBase, IDataErrorInfo
    {
        private readonly Device device;
        /// <summary>
        /// True only while a constructor runs. During that time CheckName and CheckSerial report no
        /// error and SetMuxString leaves device.Mux untouched.
        /// </summary>
        private readonly bool isInitializing;
        /// <summary>
        /// Maps the names of all stored devices to their serials, loaded once at construction. Only
        /// the keys are used, for the unique-name check.
        /// </summary>
        private Dictionary<string, string> compareCollection;
        private bool isBusy;

        // Name der Mux-Region
        #region const string -> Mux

        public const string MUX_A = "Mux A";
        public const string MUX_B = "Mux B";
        public const string MUX_C = "Mux C";
        public const string RX = "RX";

        private const string MUX = "MUX";
        /// <summary>
        /// WR is the substring that makes the mux settings visible; ONE to THREE are the channel
        /// digits written into the Mux string.
        /// </summary>
        private const string WR = "WR";
        private const string ONE = "1";
        private const string TWO = "2";
        private const string THREE = "3";

        #endregion const string -> Mux

        /// <summary>
        /// Default Constructor for new devices
        /// </summary>
        public DeviceEditViewModel()
        {
            isInitializing = true;
            IsInEditMode = false;
            isBusy = false;
            // The views are built before the device exists so that the TypeSelection assignment
            // below can position them.
            InitializeMuxDataViews();

            device = new Device();

            // Set the default selection
            TypeSelection = TypeCollection.First();

            // SaveCommand is created after TypeSelection is set. Every later property change
            // re-queries its CanExecute, which reruns the name and serial checks.
            SaveCommand = new RelayCommand(SaveCommandExecutedAsync, SaveCommandCanExecute);
            PropertyChanged += (s, e) => SaveCommand.RaiseCanExecuteChanged();

            // Reads every device name and serial from the database. A duplicate name in the table
            // makes ToDictionary throw ArgumentException.
            GetValidationComapareCollection();

            isInitializing = false;
        }

        /// <summary>
        /// Constructor to start in edit mode
        /// </summary>
        /// <param name="device">The device to edit</param>
        public DeviceEditViewModel(Device device) : this()
        {
            // The chained default constructor has already cleared the flag, so it is set again
            // while the real device is installed.
            isInitializing = true;

            if (device == null)
            {
                throw new ArgumentNullException("device", "device cannot be null");
            }

            this.device = device;

            // The edited device's own name is dropped from the comparison set so that keeping it
            // unchanged is not reported as a duplicate. A null Name makes ContainsKey throw.
            if (compareCollection.ContainsKey(device.Name))
            {
                compareCollection.Remove(device.Name);
            }

            IsInEditMode = true;
            // Setting the type runs InitMuxSettingsControls on the edited device, which moves the
            // channel views to its saved Mux entries; SetMuxString is skipped meanwhile because
            // isInitializing is true.
            TypeSelection = device.Type;
            isInitializing = false;
        }

        /// <summary>
        /// Event to invoke when the view should close automaticaly.
        /// </summary>
        public event EventHandler CloseView;

        #region public properties

        public string Alias
        {
            get
            {
                return device.Alias;
            }

            set
            {
                device.Alias = value;
                RaisePropertyChanged("Alias");
            }
        }

        /// <summary>
        /// Each indexer lookup overwrites this value, so it reflects whichever column was validated
        /// most recently; SaveCommandCanExecute reads it.
        /// </summary>
        public string Error
        {
            get;
            private set;
        }

        public ICollectionView FirstChannelMuxView { get; private set; }

        public bool IsBusy
        {
            get
            {
                return isBusy;
            }

            private set
            {
                isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }

        public bool IsInEditMode
        {
            get;
            private set;
        }

        private bool muxSettingVisible;

        public bool MuxSettingsVisible
        {
            get
            {
                return muxSettingVisible;
            }

            set
            {
                muxSettingVisible = value;
                RaisePropertyChanged("MuxSettingsVisible");
            }
        }

        public string Name
        {
            get
            {
                return device.Name;
            }

            set
            {
                device.Name = value;
                RaisePropertyChanged("Name");
                // Each name change overwrites Alias with the same value. An alias set afterwards
                // stays until the name changes again.
                Alias = value;
            }
        }

        public RelayCommand SaveCommand { get; private set; }

        public ICollectionView SecondChannelMuxView { get; private set; }

        public string Serial
        {
            get
            {
                return device.Serial;
            }

            set
            {
                device.Serial = value;
                RaisePropertyChanged("Serial");
            }
        }

        public ICollectionView ThirdChannelMuxView { get; private set; }

        public IEnumerable<string> TypeCollection
        {
            get
            {
                // A new array is returned on each call; its first entry is the default type for
                // new devices.
                return new[] { "TR-MARK III", "WRxx" };
            }
        }

        public string TypeSelection
        {
            get
            {
                return device.Type;
            }

            set
            {
                device.Type = value;
                RaisePropertyChanged("TypeSelection");
                // Check visibility of the mux settings
                InitMuxSettingsControls();
            }
        }

        /// <summary>
        /// A fresh array on every access matters: GetDefaultView returns one shared view per source
        /// object, so the three calls on separate arrays give three independent channel views.
        /// </summary>
        private string[] SelectionViewSource
        {
            get
            {
                return new[] { RX, MUX_A, MUX_B, MUX_C };
            }
        }

        #endregion public properties

        #region IDataErrorInfo

        /// <summary>
        /// Gets the error message.
        /// </summary>
        public string this[string columnName]
        {
            // Any column other than Name or Serial yields null, and each call also overwrites
            // Error.
            get
            {
                Error = null;

                switch (columnName)
                {
                    case "Name":
                        Error = CheckName();
                        break;

                    case "Serial":
                        Error = CheckSerial();
                        break;

                    case "TypeCollection":
                        break;
                }

                return Error;
            }
        }

        #endregion IDataErrorInfo

        #region helper

        private string CheckName()
        {
            if (isInitializing)
            {
                return null;
            }

            if (string.IsNullOrEmpty(device.Name))
            {
                return StaticUi.NAME_CANNOT_BE_EMPTY;
            }

            // This is an exact, case-sensitive comparison against the names loaded at
            // construction.
            if (compareCollection.Keys.Any(n => n.Equals(device.Name)))
            {
                return StaticUi.NAME_MUST_BE_UNIQUE;
            }

            return null;
        }

        private string CheckSerial()
        {
            if (isInitializing)
            {
                return null;
            }

            if (string.IsNullOrEmpty(device.Serial))
            {
                return StaticUi.SERIAL_CANNOT_BE_EMPTY;
            }

            return null;
        }

        private void GetValidationComapareCollection()
        {
            using (var context = new Database.ToolboxDatabaseEntities())
            {
                compareCollection = context.DeviceSet.ToDictionary(k => k.Name, s => s.Serial);
            }
        }

        private void InitializeMuxDataViews()
        {
            FirstChannelMuxView = CollectionViewSource.GetDefaultView(SelectionViewSource);
            FirstChannelMuxView.MoveCurrentToFirst();
            SecondChannelMuxView = CollectionViewSource.GetDefaultView(SelectionViewSource);
            SecondChannelMuxView.MoveCurrentToFirst();
            ThirdChannelMuxView = CollectionViewSource.GetDefaultView(SelectionViewSource);
            ThirdChannelMuxView.MoveCurrentToFirst();

            // Handlers are attached only after each view is moved to its first entry, RX, so that
            // initial positioning does not run SetMuxString.
            FirstChannelMuxView.CurrentChanged += FirstChannelMuxView_CurrentChanged;
            SecondChannelMuxView.CurrentChanged += SecondChannelMuxView_CurrentChanged;
            ThirdChannelMuxView.CurrentChanged += ThirdChannelMuxView_CurrentChanged;
        }

        private void InitMuxSettingsControls()
        {
            // Visible only for types containing "WR" in any case: "WRxx" shows the settings and
            // "TR-MARK III" hides them. A null Type throws here.
            MuxSettingsVisible = device.Type.ToUpperInvariant().Contains(WR);

            if (MuxSettingsVisible && !string.IsNullOrEmpty(device.Mux))
            {
                // Each entry is a mux letter followed by a channel digit. For "B1;A3", "B1" finds
                // "Mux B", the entry ending in "B", and moves the first view to it, and "A3" moves
                // the third view to "Mux A". An entry shorter than two characters, or one with a
                // letter that no entry ends with, throws; unknown digits are ignored.
                var mux = device.Mux.Split(';');
                foreach (var m in mux)
                {
                    // e.g. "Mux A"
                    var autoChannel = SelectionViewSource.First(s => s.EndsWith(m[0].ToString(CultureInfo.InvariantCulture), StringComparison.Ordinal));
                    // e.g. Channel "2"
                    switch (m[1])
                    {
                        case '1':
                            FirstChannelMuxView.MoveCurrentTo(autoChannel);
                            break;

                        case '2':
                            SecondChannelMuxView.MoveCurrentTo(autoChannel);
                            break;

                        case '3':
                            ThirdChannelMuxView.MoveCurrentTo(autoChannel);
                            break;
                    }
                }
            }
        }

        #endregion helper

        #region command

        private bool SaveCommandCanExecute()
        {
            // Error holds only the last validated column's message, so name and serial are also
            // checked directly; this way both block saving regardless of which column was
            // validated last.
            if (!string.IsNullOrEmpty(Error))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(CheckName()))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(CheckSerial()))
            {
                return false;
            }

            if (string.IsNullOrEmpty(TypeSelection))
            {
                return false;
            }

            return true;
        }

        private async void SaveCommandExecutedAsync()
        {
            try
            {
                IsBusy = true;

                using (var context = new Database.ToolboxDatabaseEntities())
                {
                    // An existing device still referenced by any AtosMember row is not saved. The
                    // early return still runs the finally block, so the view closes anyway.
                    if (IsInEditMode)
                    {
                        var isUsed = await context.AtosMemberSet.AnyAsync(x => x.DeviceId == device.Id);
                        if (isUsed)
                        {
                            Messenger.Default.Send<ErrorDialogMessage>(new ErrorDialogMessage(StaticUi.DEVICE_IS_USED_ERROR, null));
                            return;
                        }

                        // The entity was not loaded by this context, so it is attached and marked
                        // Modified, which makes all its columns part of the update.
                        context.DeviceSet.Attach(device);
                        context.Entry(device).State = EntityState.Modified;
                    }
                    else
                    {
                        context.DeviceSet.Add(device);
                    }

                    await context.SaveChangesAsync();
                }
            }
            catch (DbEntityValidationException exception)
            {
                Messenger.Default.Send<ErrorDialogMessage>(new ErrorDialogMessage(Helpers.GetValidationErrorMessage(exception), null));
            }
            catch (Exception exception)
            {
                Messenger.Default.Send<ErrorDialogMessage>(new ErrorDialogMessage(exception.Message, null));
            }
            finally
            {
                // Runs after success, after a handled error and after the in-use rejection alike,
                // so IsBusy is reset and CloseView is raised in every case.
                IsBusy = false;
                CloseView?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Rebuilds device.Mux from the three views. Each non-RX choice adds its last letter, the
        /// channel digit and ';', and the trailing ';' is then trimmed. Example: first "Mux B",
        /// second RX and third "Mux A" give "B1;A3"; all three RX leave an empty string.
        /// </summary>
        private void SetMuxString()
        {
            if (!isInitializing)
            {
                var culture = CultureInfo.InvariantCulture;

                device.Mux = string.Empty;
                var autoItem = (string)FirstChannelMuxView.CurrentItem;
                if (autoItem != RX)
                {
                    device.Mux += string.Format(culture, "{0}{1}{2}", autoItem.Last(), ONE, ";");
                }

                autoItem = (string)SecondChannelMuxView.CurrentItem;
                if (autoItem != RX)
                {
                    device.Mux += string.Format(culture, "{0}{1}{2}", autoItem.Last(), TWO, ";");
                }

                autoItem = (string)ThirdChannelMuxView.CurrentItem;
                if (autoItem != RX)
                {
                    device.Mux += string.Format(culture, "{0}{1}{2}", autoItem.Last(), THREE, ";");
                }

                if (!string.IsNullOrEmpty(device.Mux))
                {
                    device.Mux = device.Mux.TrimEnd(";".ToCharArray());
                }
            }
        }

        #endregion command

        #region event handling

        /// <summary>
        /// Choosing a mux in one channel resets any other channel holding the same mux to RX, so
        /// each mux sits on at most one channel.
        /// </summary>
        private void FirstChannelMuxView_CurrentChanged(object sender, EventArgs e)
        {
            if ((string)FirstChannelMuxView.CurrentItem != RX)
            {
                // CurrentItem is typed object, so == compares references. The entries still match
                // because every array is filled from the same interned constants.
                if (SecondChannelMuxView.CurrentItem == FirstChannelMuxView.CurrentItem)
                {
                    SecondChannelMuxView.MoveCurrentTo(RX);
                }

                if (ThirdChannelMuxView.CurrentItem == FirstChannelMuxView.CurrentItem)
                {
                    ThirdChannelMuxView.MoveCurrentTo(RX);
                }
            }

            // die Mux string Eigenschaft updaten
            SetMuxString();
        }

        /// <summary>
        /// Example: first is "Mux A" and the user picks "Mux A" for second. First is moved to RX,
        /// and its own handler sees RX and only rebuilds the string; this call then rebuilds it
        /// again, leaving "A2".
        /// </summary>
        private void SecondChannelMuxView_CurrentChanged(object sender, EventArgs e)
        {
            if ((string)SecondChannelMuxView.CurrentItem != RX)
            {
                if (FirstChannelMuxView.CurrentItem == SecondChannelMuxView.CurrentItem)
                {
                    FirstChannelMuxView.MoveCurrentTo(RX);
                }

                if (ThirdChannelMuxView.CurrentItem == SecondChannelMuxView.CurrentItem)
                {
                    ThirdChannelMuxView.MoveCurrentTo(RX);
                }
            }

            // die Mux string Eigenschaft updaten
            SetMuxString();
        }

        /// <summary>
        /// This is the same rule seen from the third channel. Resetting another view to RX raises
        /// that view's handler too, so SetMuxString can run more than once per user change.
        /// </summary>
        private void ThirdChannelMuxView_CurrentChanged(object sender, EventArgs e)
        {
            if ((string)ThirdChannelMuxView.CurrentItem != RX)
            {
                if (FirstChannelMuxView.CurrentItem == ThirdChannelMuxView.CurrentItem)
                {
                    FirstChannelMuxView.MoveCurrentTo(RX);
                }

                if (SecondChannelMuxView.CurrentItem == ThirdChannelMuxView.CurrentItem)
                {
                    SecondChannelMuxView.MoveCurrentTo(RX);
                }
            }

            // die Mux string Eigenschaft updaten
            SetMuxString();
        }

        #endregion event handling
    }
}
