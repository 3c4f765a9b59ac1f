/*
 * Split-button model for demagnetization values. After the base class loads its items, a callback
 * removes leading values below 1, makes sure an item with value 1 exists and checks the item that
 * matches the stored setting. Any later item change saves SelectedValue to the shared settings.
 */
using System;
using System.Linq;
using log4net;
using Peldetix.Toolbox.Module.Profile.Common;

namespace Peldetix.Toolbox.Module.Profile.ViewModel.Extended
{
    public class WrDemagButtonViewModel : SplitButtonBase
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WrDemagButtonViewModel));
        private static readonly object mlock = new object();

        #region Constructors
        public WrDemagButtonViewModel()
        {
            // Order matters: invalid values are removed before the minimum of 1 is added, and the
            // selection is restored last, when the list is complete.
            ActionAfterDataIsLoaded = () =>
            {
                RemoveInvalidValues();
                AddMinimalDemagValue();
                SetSelectionFromSettings();
            };
            ItemChanged += WrDemagButtonViewModelItemChanged;
        }

        #endregion

        private void AddMinimalDemagValue()
        {
            // 1 muss als Minimalwert vorhanden sein!
            if (Items.ToList().FirstOrDefault(d => d != null && d.Value == 1) == null)
            {
                var defaultDemag = new DropDownItem
                {
                    Value = 1
                };

                Items.Add(defaultDemag);

                // Einzigartiger Fall, normalerweise wird ButtonLabel und SelectValue zeitgleich gesetzt.
                ButtonLabel = defaultDemag.Label;
                RaisePropertyChanged(() => SelectedValue);
            }
        }

        private void RemoveInvalidValues()
        {
            try
            {
                lock (mlock)
                {
                    // TakeWhile stops at the first item not below 1, so only a leading run is
                    // removed: [0, 2, 0] loses only the first 0. A null item makes ToList throw
                    // before anything is removed, and the exception is logged.
                    Items.TakeWhile(d => d.Value < 1).ToList().ForEach(d => Items.Remove(d));
                }
            }
            catch (NullReferenceException e)
            {
                log.Error(e.Message, e);
            }
        }

        private void SetSelectionFromSettings()
        {
            // Es existiert kein gültiger Wert in den Setting
            if (Helper.SettingsObj.SelectedDemagValue == -1)
            {
                var firstDemagValue = Items.FirstOrDefault();
                if (firstDemagValue != null) firstDemagValue.IsChecked = true;
            }

            // In den Settings existiert bereits ein gültiger Wert, welcher verwendet werden soll.
            var definedDemagValue = Items.Where(i => i != null).FirstOrDefault(i => i.Value == Helper.SettingsObj.SelectedDemagValue);
            // Checks the stored item only if it exists and is not already checked.
            if (definedDemagValue?.IsChecked == false)
            {
                definedDemagValue.IsChecked = true;
            }
        }

        private void WrDemagButtonViewModelItemChanged(object sender, EventArgs e)
        {
            // Locking the shared settings object keeps the assignment and the save together when
            // changes happen concurrently.
            lock (Helper.SettingsObj)
            {
                Helper.SettingsObj.SelectedDemagValue = SelectedValue;
                Helper.SettingsObj.Save();
            }
        }
    }
}
