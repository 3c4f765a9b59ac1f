/*
 * Presents a grid of twelve mux cells, one for each ordered pair of four terminals, and lets the
 * user tick cells. The ticked cells become a caption, a semicolon-separated configuration string
 * and an ordered list of display strings. Every cell change flows through
 * MuxSelectionElementChanged, which renumbers ticked cells, rebuilds CombinationCollection and
 * decides whether the extra (dual mux) option may be used. ConfigurationCollection holds either
 * all twelve cells or only the six without terminal 0, and its order fixes the order of captions,
 * of the configuration string and of key assignment. Terminal names come from a constructor
 * string, the Set methods or a messenger message filtered by WindingSystem, and each name change
 * rebuilds the display list.
 */
using System.Text;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.MVVM;
using static Peldetix.DataAdapter.DataAdapter;
using Peldetix.DataAdapter.Mux;
using System;

namespace Peldetix.Toolbox.Module.Profile.ViewModel.Extended
{
    public class MuxSettingsGridViewModel : ViewModelBase, IMuxSettingsGridViewModel
    {
        private bool extraChecked;

        private bool extraEnabled;

        private bool showNeutrals;

        /// <summary>
        /// Shows neutral cells by default.
        /// </summary>
        public MuxSettingsGridViewModel(Messenger messenger) : this(messenger, true){}

        public MuxSettingsGridViewModel(Messenger messenger, bool showNeutrals) : base(messenger)
        {
            //Set Terminal values as per mux matrix layout
            this.A2 = new MuxConfigCombi("a:1-2");
            // The column follows the first terminal and the row the second, with terminal 0 at
            // index 3: "a:1-2" sits at (0,1) and "d:0-1" at (3,0). SetElementVisibility relies on
            // these positions.
            this.A2.SetPosition(0, 1);
            this.A3 = new MuxConfigCombi("c:1-3");
            this.A3.SetPosition(0, 2);
            this.A4 = new MuxConfigCombi("d:1-0");
            this.A4.SetPosition(0, 3);
            this.B1 = new MuxConfigCombi("a:2-1");
            this.B1.SetPosition(1, 0);
            this.B3 = new MuxConfigCombi("b:2-3");
            this.B3.SetPosition(1, 2);
            this.B4 = new MuxConfigCombi("e:2-0");
            this.B4.SetPosition(1, 3);
            this.C1 = new MuxConfigCombi("c:3-1");
            this.C1.SetPosition(2, 0);
            this.C2 = new MuxConfigCombi("b:3-2");
            this.C2.SetPosition(2, 1);
            this.C4 = new MuxConfigCombi("f:3-0");
            this.C4.SetPosition(2, 3);
            this.D1 = new MuxConfigCombi("d:0-1");
            this.D1.SetPosition(3, 0);
            this.D2 = new MuxConfigCombi("e:0-2");
            this.D2.SetPosition(3, 1);
            this.D3 = new MuxConfigCombi("f:0-3");
            this.D3.SetPosition(3, 2);

            // Must run before the calls below, because setting ShowNeutrals builds
            // ConfigurationCollection.
            this.ShowNeutrals = showNeutrals;

            // Handlers are attached to all twelve cells, so neutral cells work even if
            // ShowNeutrals is later set true.
            foreach (MuxConfigCombi item in new[] { this.A2, this.B1, this.B3, this.C2, this.C1, this.A3, this.A4, this.D1, this.B4, this.D2, this.C4, this.D3 })
            {
                // Any property change on a cell, not only IsActiv, runs this handler, so
                // visibility or group updates also rebuild the list and re-raise SelectionChanged
                // for a ticked cell.
                item.PropertyChanged += (a, e) =>
                {
                    MuxSelectionElementChanged(item);

                    if (item.IsActiv)
                    {
                        SelectionChanged?.Invoke(this, new MuxConfigCombiChangedArgs(item));
                    }
                };
            }

            // Has to exist before the terminal name calls below, because each of them rebuilds
            // this collection through LoadCombinationList.
            this.CombinationCollection = new ObservableDictionary<int, string>();
            this.OkCommand = new RelayCommand(OkCommandExecuted);
            this.CancelCommand = new RelayCommand(CancelCommandExecuted);

            // Starts every terminal name empty, so display strings show only letters and
            // separators until names arrive, e.g. "a:-".
            this.SetFirstTerminalName(string.Empty);
            this.SetSecondTerminalName(string.Empty);
            this.SetThirdTerminalName(string.Empty);
            this.SetFourthTerminalName(string.Empty);

            // With a null messenger, terminal names change only through the public Set methods.
            if (messenger != null)
            {
                this.InitializeMessager();
            }
        }

        /// <summary>
        /// The names are applied after the full two-argument constructor has run, including its
        /// reset to empty names.
        /// </summary>
        public MuxSettingsGridViewModel(Messenger messenger, string terminals) : this(messenger, true)
        {
            this.SetTerminalNames(terminals);
        }

        public string Caption
        {
            get
            {
                // Returns the display string of the first ticked cell in collection order, or an
                // empty string when none is ticked; MuxSelectionElementChanged raises its change
                // notification.
                foreach (MuxConfigCombi item in this.ConfigurationCollection)
                {
                    if (item.IsActiv)
                    {
                        return this.GetDisplayString(item.Configuration);
                    }
                }
                return string.Empty;
            }
        }

        public event EventHandler Changed;

        public event EventHandler Canceled;

        public event EventHandler Reset;

        public event EventHandler<MuxConfigCombiChangedArgs> SelectionChanged;

        public MuxConfigCombi[] ConfigurationCollection { get; private set; }

        public ObservableDictionary<int, string> CombinationCollection { get; private set; }

        public static ObservableDictionary<int, string> AllCombinationsCollection { get; private set; }

        public IEnumerable<string> Captions
        {
            get
            {
                // Lists every cell currently in the collection, ticked or not, and is evaluated
                // afresh on each enumeration.
                foreach (MuxConfigCombi item in this.ConfigurationCollection)
                {
                    yield return this.GetDisplayString(item.Configuration);
                }
                yield break;
            }
        }

        public WS WindingSystem { get; set; }

        public RelayCommand OkCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }

        public string T1 { get; private set; }

        public string T2 { get; private set; }

        public string T3 { get; private set; }

        public string T4 { get; private set; }

        public MuxConfigCombi A2 { get; set; }

        public MuxConfigCombi A3 { get; set; }

        public MuxConfigCombi A4 { get; set; }

        public MuxConfigCombi B1 { get; set; }

        public MuxConfigCombi B3 { get; set; }

        public MuxConfigCombi B4 { get; set; }

        public MuxConfigCombi C1 { get; set; }

        public MuxConfigCombi C2 { get; set; }

        public MuxConfigCombi C4 { get; set; }

        public MuxConfigCombi D1 { get; set; }

        public MuxConfigCombi D2 { get; set; }

        public MuxConfigCombi D3 { get; set; }

        /// <summary>
        /// Turns on or off neutral terminals in the matrix grid
        /// </summary>
        public bool ShowNeutrals
        {
            get { return this.showNeutrals; }
            set
            {
                // No equality check: every set replaces the array, while the cells and their
                // ticked state stay as they are.
                this.showNeutrals = value;
                FillConfigurationCollection();
                RaisePropertyChanged(() => ShowNeutrals);
            }
        }

        public static string[] GetTerminalNames(string arg)
        {
            // E.g. "A;B;C;N" gives four names; empty segments stay as empty names.
            return arg.Split(';');
        }

        /// <summary>
        /// Checks for extra checkbox in dual mux
        /// </summary>
        public bool ExtraChecked
        {
            get { return this.extraChecked; }
            set
            {
                if (this.extraChecked != value)
                {
                    this.extraChecked = value;
                    RaisePropertyChanged(() => ExtraChecked);
                    SetElementVisibility();
                }
            }
        }

        /// <summary>
        /// Enables extra checkbox in dual mux
        /// </summary>
        public bool ExtraEnabled
        {
            get { return this.extraEnabled; }
            set
            {
                if (this.extraEnabled != value)
                {
                    this.extraEnabled = value;

                    RaisePropertyChanged(() => ExtraEnabled);
                }
            }
        }

        public void SetTerminalNames(string terminalNames)
        {
            // Null or empty input leaves the names untouched, fewer than four segments throw, and
            // segments beyond the fourth are ignored.
            if (!string.IsNullOrEmpty(terminalNames))
            {
                string[] terminals = GetTerminalNames(terminalNames);
                if (terminals.Length < 4)
                {
                    throw new System.ArgumentException("Invalid argument string: terminal names", "terminalNames");
                }

                // Only changed names are set, since each setter rebuilds the combination list.
                if (this.T1 != terminals[0])
                {
                    this.SetFirstTerminalName(terminals[0]);
                }

                if (this.T2 != terminals[1])
                {
                    this.SetSecondTerminalName(terminals[1]);
                }

                if (this.T3 != terminals[2])
                {
                    this.SetThirdTerminalName(terminals[2]);
                }

                if (this.T4 != terminals[3])
                {
                    this.SetFourthTerminalName(terminals[3]);
                }
            }
        }

        public void SetFirstTerminalName(string name)
        {
            this.T1 = name;
            RaisePropertyChanged(() => T1);

            // Rebuilds the list so its display strings use the new name; the other three setters
            // do the same.
            this.LoadCombinationList();
        }

        public void SetSecondTerminalName(string name)
        {
            this.T2 = name;
            RaisePropertyChanged(() => T2);

            this.LoadCombinationList();
        }

        public void SetThirdTerminalName(string name)
        {
            this.T3 = name;
            RaisePropertyChanged(() => T3);

            this.LoadCombinationList();
        }

        public void SetFourthTerminalName(string name)
        {
            this.T4 = name;
            RaisePropertyChanged(() => T4);

            this.LoadCombinationList();
        }

        /// <summary>
        /// Creates a display string from profile string i.e. "0:1-2" -> "N:T1-T2".
        /// </summary>
        public string GetDisplayString(string config)
        {
            StringBuilder display = new StringBuilder();

            // Each digit is replaced by its terminal name, with 0 mapped to T4, and every other
            // character is copied; with T1 "X" and T2 "Y", "a:1-2" becomes "a:X-Y".
            foreach (char address in config)
            {
                switch (address)
                {
                    case '0': display.Append(this.T4); break;
                    case '1': display.Append(this.T1); break;
                    case '2': display.Append(this.T2); break;
                    case '3': display.Append(this.T3); break;
                    default: display.Append(address); break;
                }
            }

            return display.ToString();
        }

        /// <summary>
        /// Gives every cell in the collection the shared group name "mux"; ResetGroup clears it to
        /// null, and SetElementVisibility switches between the two.
        /// </summary>
        public void ActivateGroup()
        {
            foreach (MuxConfigCombi item in this.ConfigurationCollection)
            {
                item.GroupName = "mux";
            }
        }

        public void ResetGroup()
        {
            foreach (MuxConfigCombi item in this.ConfigurationCollection)
            {
                item.GroupName = null;
            }
        }

        public void ResetAll()
        {
            // If Extra was checked, clearing it first makes all cells visible again through
            // SetElementVisibility.
            this.ExtraChecked = false;
            this.ExtraEnabled = false;

            foreach (MuxConfigCombi keyValue in this.ConfigurationCollection)
            {
                // Each cell that turns unticked fires its handler, so the list and Extra state are
                // rebuilt once per cell before the Reset event.
                keyValue.Reset();
            }

            this.Reset?.Invoke(this, EventArgs.Empty);
        }

        public string WrConfigString
        {
            get
            {
                // Joins the Configuration of ticked cells with ';' in collection order, e.g. A2
                // and B3 ticked give "a:1-2;b:2-3"; nothing ticked gives an empty string.
                StringBuilder resultBuilder = new StringBuilder();
                bool first = true;

                foreach (MuxConfigCombi item in this.ConfigurationCollection)
                {
                    if (item.IsActiv)
                    {
                        if (!first)
                        {
                            resultBuilder.Append(";");
                        }

                        resultBuilder.Append(item.Configuration);
                        first = false;
                    }
                }

                return resultBuilder.ToString();
            }

            set
            {
                // Ticks each cell whose Configuration matches an entry and numbers the matches 1,
                // 2, ... in the value's order. Unknown entries are skipped and cells not named
                // keep their state. Ticking fires the cell handler before Index is assigned here.
                if (!string.IsNullOrEmpty(value))
                {
                    string[] terminalPairs = value.Split(';');
                    int index = 0;

                    foreach (string config in terminalPairs)
                    {
                        foreach (MuxConfigCombi item in this.ConfigurationCollection)
                        {
                            if (config == item.Configuration)
                            {
                                item.IsActiv = true;
                                item.Index = ++index;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds CombinationCollection from the ticked cells, keyed by their order. A cell keeps
        /// its Index as key unless that key is taken or it has none; then it gets one more than the
        /// highest key so far, or 0 if it is the first entry. E.g. A2 with Index -1 and B1 with
        /// Index 1 give keys 0 and 1; if both had Index 1, B1 would get 2.
        /// </summary>
        private void LoadCombinationList()
        {
            this.CombinationCollection.Clear();
            Dictionary<int, string> tempCollection = new Dictionary<int, string>();
            int index = 0;

            if (this.CombinationCollection.Count > 0)
            {
                index = this.CombinationCollection.Max(c => c.Key);
            }

            foreach (MuxConfigCombi m in this.ConfigurationCollection)
            {
                if (m.IsActiv == true)
                {
                    if (tempCollection.Count < 1 && m.Index == -1)
                    {
                        index = 0;
                    }
                    else if (tempCollection.Keys.Contains(m.Index) || m.Index == -1)
                    {
                        index = tempCollection.Max(t => t.Key) + 1;
                    }
                    else
                    {
                        index = m.Index;
                    }

                    tempCollection.Add(index, GetDisplayString(m.Configuration));
                }
            }

            // Entries are added in key order, so the bound dictionary lists them by selection
            // order rather than grid order.
            foreach (var sortedEntry in tempCollection.OrderBy(k => k.Key))
            {
                this.CombinationCollection.Add(sortedEntry.Key, sortedEntry.Value);
            }
        }

        private void InitializeMessager()
        {
            // Updates the terminal names (as defined in matrix) when they are changed by the user
            this.MessengerInstance.Register<InternalMessage<TerminalNamesChangeMessage>>(this, message =>
            {
                // Only messages for this model's WindingSystem are applied, and only names that
                // differ are set.
                if (message.Content.WS == this.WindingSystem)
                {
                    if (this.T1 != message.Content.T1) { this.SetFirstTerminalName(message.Content.T1); }
                    if (this.T2 != message.Content.T2) { this.SetSecondTerminalName(message.Content.T2); }
                    if (this.T3 != message.Content.T3) { this.SetThirdTerminalName(message.Content.T3); }
                    if (this.T4 != message.Content.T4) { this.SetFourthTerminalName(message.Content.T4); }
                }
            });
        }

        private void OkCommandExecuted()
        {
            // Raises Changed and leaves the selection as it is.
            this.Changed?.Invoke(this, EventArgs.Empty);
        }

        private void CancelCommandExecuted()
        {
            // Canceled is raised before ResetAll, so handlers still see the selection being
            // discarded.
            this.Canceled?.Invoke(this, EventArgs.Empty);
            this.ResetAll();
        }

        /// <summary>
        /// Takes care of displaying and hiding relevant elements when Extra (dual mux) checkbox is checked
        /// </summary>
        private void SetElementVisibility()
        {
            if (ExtraChecked == true)
            {
                // With Extra checked, the group name is cleared and only cells sharing a row or
                // column with the first ticked cell stay visible. E.g. with A2 at (0,1) ticked,
                // A3, A4, C2 and D2 stay visible while B1, B3 and the rest are hidden.
                ResetGroup();
                MuxConfigCombi selected = this.ConfigurationCollection.FirstOrDefault(e => e.IsActiv);
                if (selected != null)
                {
                    foreach (MuxConfigCombi item in this.ConfigurationCollection)
                    {
                        if (item.Column != selected.Column && item.Row != selected.Row)
                        {
                            item.IsVisible = Visibility.Hidden;
                        }
                    }
                }
            }
            else
            {
                // Unchecking restores the shared group and makes every cell in the collection
                // visible.
                ActivateGroup();
                foreach (MuxConfigCombi item in this.ConfigurationCollection)
                {
                    if (item.IsVisible != Visibility.Visible)
                    {
                        item.IsVisible = Visibility.Visible;
                    }
                }
            }
        }

        private void MuxSelectionElementChanged(MuxConfigCombi item)
        {
            // Make sure that the index of this item is -1 in case it has been unticked.
            if (!item.IsActiv)
            {
                item.Index = -1;
            }
            else if (item.Index == -1 && this.CombinationCollection.Count > 0)
            {
                item.Index = this.CombinationCollection.Max(c => c.Key) + 1;
            }

            this.LoadCombinationList();

            int count = this.ConfigurationCollection.Count(m => m.IsActiv);

            // Extra is usable only while exactly one cell is ticked. One ticked cell gives true
            // here, while zero or two or more clear both flags below, which also unchecks Extra
            // and restores visibility.
            this.ExtraEnabled = count > 0;

            if (count >= 2 || count < 1)
            {
                this.ExtraChecked = false;
                this.ExtraEnabled = false;
            }

            RaisePropertyChanged(() => this.Caption);
        }

        private void FillConfigurationCollection()
        {
            if (ShowNeutrals)
            {
                // This order fixes the order of Caption, Captions, WrConfigString and key
                // assignment; the last six cells all use terminal 0.
                this.ConfigurationCollection = new[] { this.A2, this.B1, this.B3, this.C2, this.C1, this.A3, this.A4, this.D1, this.B4, this.D2, this.C4, this.D3 };
                return;
            }

            // Without neutrals only the six cells among terminals 1, 2 and 3 are listed; the
            // others keep their state but are skipped by every loop over the collection.
            this.ConfigurationCollection = new[] { this.A2, this.B1, this.B3, this.C2, this.C1, this.A3 };
        }
    }
}
