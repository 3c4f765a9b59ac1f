/*
 * Base view model for a split button whose dropdown lists float values labelled with an "A"
 * suffix. FillItemsSource builds the items once and hooks each one, so checking an item copies its
 * label to ButtonLabel and any item change raises ItemChanged. SelectedValue reads the first
 * checked item. Derived classes can set ActionAfterDataIsLoaded to run after every fill call.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using Peldetix.Toolbox.Module.Profile.Common;

namespace Peldetix.Toolbox.Module.Profile.ViewModel.Extended
{
    public abstract class SplitButtonBase : ViewModelBase
    {
        private string buttonLabel;

        protected SplitButtonBase()
        {
            this.Items = new ObservableCollection<DropDownItem>();
            // Shows "-" until an item is checked; unchecking later does not put it back.
            this.ButtonLabel = "-";
        }

        public event EventHandler ItemChanged;

        public ObservableCollection<DropDownItem> Items { get; private set; }

        public string ButtonLabel
        {
            get { return this.buttonLabel; }
            set
            {
                this.buttonLabel = value;
                RaisePropertyChanged(() => this.ButtonLabel);
            }
        }

        /// <summary>
        /// Gets the checked item value in the dropdown items.
        /// </summary>
        public float SelectedValue
        {
            // Null items are skipped, and with nothing checked the value is 0.
            get { return this.Items.FirstOrDefault(i => i?.IsChecked ?? false)?.Value ?? 0f; }
        }

        /// <summary>
        /// Fills the drop down content from float array.
        /// </summary>
        public void FillItemsSource(float[] args)
        {
            // Items are built only on the first call; later calls keep the existing list and
            // ignore args, but still run ActionAfterDataIsLoaded.
            if (this.Items.Count < 1)
            {
                foreach (float arg in args)
                {
                    // The label uses up to two decimals and a literal "A", e.g. 1.5f gives "1.5 A"
                    // and 10f gives "10 A".
                    DropDownItem ddItem = new DropDownItem { Value = arg, Label = arg.ToString("0.## A", CultureInfo.InvariantCulture) };

                    ddItem.PropertyChanged += (sender, e) =>
                    {
                        DropDownItem item = (DropDownItem)sender;

                        if (item.IsChecked)
                        {
                            this.ButtonLabel = item.Label;
                        }

                        // ItemChanged fires for every property change on any item, checked or not.
                        this.ItemChanged?.Invoke(this, EventArgs.Empty);
                    };

                    this.Items.Add(ddItem);
                }
            }

            this.ActionAfterDataIsLoaded?.Invoke();
        }


        protected Action ActionAfterDataIsLoaded { get; set; }
    }
}
