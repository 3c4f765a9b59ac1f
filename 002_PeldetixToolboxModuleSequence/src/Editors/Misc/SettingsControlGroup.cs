/*
 * Couples two combo boxes: a winding system selector, whose items are pairs of winding system and
 * label, and a tap selector, whose items follow the chosen winding system. Setup runs once both
 * boxes are assigned. LoadData builds one collection view of taps per pair via
 * SelectionDataFactory and then sets the tap box's source; it runs again whenever the module
 * messenger reports DialogLoaded. Text changes in the winding system box reselect the tap source.
 * The messenger registration and the ModuleClosing subscription are both dropped when the module
 * closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Module.Profile.Common;

namespace Peldetix.Toolbox.Module.Sequence.Editors.Misc
{
    /// <summary>
    /// Controller class for handling the behavior between ComboBoxes ws selector and tap tap selector
    /// in <see cref="WizardParts.SettingsTapIntervalWizardView"/>.
    /// </summary>
    class SettingsControlGroup
    {
        #region Fields

        /// <summary>
        /// Keyed by the same pairs the winding system box lists, so a pair found among that box's
        /// items indexes its tap view directly.
        /// </summary>
        private Dictionary<KeyValuePair<WindingSystem, string>, ICollectionView> tapViewSourceCollection;

        private readonly IModuleController profileController;

        private ComboBox wsselector;
        private ComboBox tapselector;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsControlGroup"/> class.
        /// </summary>
        public SettingsControlGroup(IModuleController profileController)
        {
            this.profileController = profileController;
            tapViewSourceCollection = new Dictionary<KeyValuePair<WindingSystem, string>, ICollectionView>();

            if(!UnitTestDetector.IsInUnitTest)
            {
                profileController.ModuleMessenger
                    .Register<InternalMessage<Actions>>(this, m =>
                    {
                        // Rebuilds the tap views when the dialog reports it has loaded, so they
                        // match the winding system box's current items.
                        if(m.Content == Actions.DialogLoaded)
                        {
                            LoadData();
                        }
                    });
            }

            profileController.ModuleClosing += profileController_ModuleClosing;
        }

        #endregion

        #region Properties

        public ComboBox WsSelector
        {
            get => wsselector;
            set
            {
                wsselector = value;
                PropertyChanged();
            }
        }

        public ComboBox TapSelector
        {
            get => tapselector;
            set
            {
                tapselector = value;
                PropertyChanged();
            }
        }

        #endregion

        #region Private Methods

        private void PropertyChanged()
        {
            // Setup waits until both boxes are assigned, in whichever order they are set.
            if(WsSelector == null || TapSelector == null)
            {
                return;
            }

            HandleUnsupportedComboBoxTextChangedEvent();
            LoadData();
        }

        private void HandleUnsupportedComboBoxTextChangedEvent()
        {
            // PART_EditableTextBox is the standard name of the editable text part in a WPF
            // ComboBox template; its text changes both when typed and when an item is selected.
            var editableTextBox = WsSelector.FindChild<TextBox>("PART_EditableTextBox");
            editableTextBox.TextChanged += (s, e) =>
                                            {
                                                SetTapSelectionSource();
                                            };
        }

        private void LoadData()
        {
            ICollection<KeyValuePair<WindingSystem, string>> selectionCollection = WsSelector.ItemsSource
                                                                                              as ICollection<KeyValuePair<WindingSystem, string>>;
            var tapSelectionDataSources = SelectionDataFactory.GetTapSelectionSources((IDictionary<WindingSystem, string>)selectionCollection);
            // Clearing first avoids duplicate-key exceptions from Dictionary.Add when LoadData
            // runs again for the same pairs.
            tapViewSourceCollection.Clear();
            foreach(var tapSelectionDataSource in tapSelectionDataSources)
            {
                tapViewSourceCollection.Add(tapSelectionDataSource.Key, CollectionViewSource.GetDefaultView(tapSelectionDataSource.Value));
            }

            SetTapSelectionSource();
        }

        private void SetTapSelectionSource()
        {
            // The tap list is emptied first, so it stays empty when the text is empty or matches
            // no entry.
            TapSelector.ItemsSource = null;

            if(!String.IsNullOrEmpty(WsSelector.Text))
            {
                // Only first characters are compared: with text "1 yn", the first entry whose
                // label also starts with '1' is taken.
                var firstMatch = ((Dictionary<WindingSystem, string>)WsSelector.ItemsSource)
                                .FirstOrDefault(i => i.Value[0] == WsSelector.Text[0]);
                // FirstOrDefault yields a pair with a null key when nothing matches, which is what
                // this tests.
                if(firstMatch.Key != null)
                {
                    TapSelector.ItemsSource = tapViewSourceCollection[firstMatch];
                }
            }
        }

        private void profileController_ModuleClosing(object sender, EventArgs e)
        {
            profileController.ModuleClosing -= profileController_ModuleClosing;
            profileController.ModuleMessenger.Unregister(this);
        }
        #endregion
    }
}
