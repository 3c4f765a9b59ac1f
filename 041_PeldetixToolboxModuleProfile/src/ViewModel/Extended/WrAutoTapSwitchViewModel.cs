/*
 * Offers fixed choices for the automatic tap-switch interval and the relay time as collection
 * views, preselects the values stored in the settings, and saves a new choice to the settings
 * whenever the current item changes.
 */
using System;
using System.ComponentModel;
using System.Windows.Data;
using GalaSoft.MvvmLight;
using Peldetix.Toolbox.Module.Profile.Properties;

namespace Peldetix.Toolbox.Module.Profile.ViewModel.Extended
{
    public class WrAutoTapSwitchViewModel : ViewModelBase, IWrAutoTapSwitchViewModel
    {
        #region Fields

        private readonly Settings settings;

        #endregion //Fields

        #region Constructors

        public WrAutoTapSwitchViewModel()
        {
            settings = new Settings();
            #region TapSwitchIntervalTimeCollection
            var intervalCollection = new[] { 1, 2, 3, 4, 5, 10 };
            TapSwitchIntervalTimeCollection = CollectionViewSource.GetDefaultView(intervalCollection);
            // Positioning happens before the handler is attached, so preselecting the stored value
            // does not trigger a save.
            TapSwitchIntervalTimeCollection.MoveCurrentTo(settings.AutoTapSwitchInterval);
            TapSwitchIntervalTimeCollection.CurrentChanged += TapSwitchIntervalTimeCollection_CurrentChanged;
            #endregion
            #region TapSwitchRelayTimeCollection
            // The 1.0f literal makes this a float array, which the handler's cast of CurrentItem
            // to float relies on.
            var relayCollection = new[] { 1.0f, 2, 3, 4, 5, 10 };
            TapSwitchRelayTimeCollection = CollectionViewSource.GetDefaultView(relayCollection);
            TapSwitchRelayTimeCollection.MoveCurrentTo(settings.TapSwitchRelayTime);
            TapSwitchRelayTimeCollection.CurrentChanged += TapSwitchRelayTimeCollection_CurrentChanged;
            #endregion
        }

        #endregion //Constructors

        public ICollectionView TapSwitchIntervalTimeCollection { get; private set; }
        public ICollectionView TapSwitchRelayTimeCollection { get; private set; }

        private void TapSwitchIntervalTimeCollection_CurrentChanged(object sender, EventArgs e)
        {
            var selectedValue = (int)TapSwitchIntervalTimeCollection.CurrentItem;
            // An unchanged value is not saved again.
            if (selectedValue == settings.AutoTapSwitchInterval) return;
            settings.AutoTapSwitchInterval = selectedValue;
            settings.Save();
        }

        private void TapSwitchRelayTimeCollection_CurrentChanged(object sender, EventArgs e)
        {
            var selectedValue = (float)TapSwitchRelayTimeCollection.CurrentItem;
            if (selectedValue == settings.TapSwitchRelayTime) return;
            settings.TapSwitchRelayTime = selectedValue;
            settings.Save();
        }
    }
}
