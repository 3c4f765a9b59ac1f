/*
 * Fills a winding system combo box with the current profile's selection source and shares that
 * source among boxes of the same profile. Static maps hold the loaded source per profile id and
 * the profile id per attached box. A box takes the cached source if one exists; otherwise it
 * builds one via SelectionDataFactory, assigns it on the UI thread and caches it. When a box
 * unloads it leaves the map, and the cached source is dropped once no box of that profile remains.
 * Nothing happens in unit tests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

using Peldetix.Toolbox.Database.Entities;

using Peldetix.Toolbox.Library.Data;

using Peldetix.Toolbox.Library.Helpers;

using Peldetix.Toolbox.Library.MVVM;

namespace Peldetix.Toolbox.Module.Sequence.Editors.Misc
{
    /// <summary>
    /// Special behavior
    /// </summary>
    class WsSelectorComboBoxBehavior : Behavior<ComboBox>
    {
        #region Fields

        /// <summary>
        /// Keyed by profile id and shared by all instances, so boxes of one profile get the same
        /// dictionary object.
        /// </summary>
        private static IDictionary<int, IDictionary<WindingSystem, string>> loadedData;

        // BUG-470; Needed to handle different profiles
        private int profileId;

        /// <summary>
        /// Tracks which profile each open box belongs to; this decides when a profile's cached
        /// source can be dropped.
        /// </summary>
        private static IDictionary<ComboBox, int> loadedControls;

        #endregion

        #region Constructor

        static WsSelectorComboBoxBehavior()
        {
            loadedData = new Dictionary<int, IDictionary<WindingSystem, string>>();
            loadedControls = new Dictionary<ComboBox, int>();
        }

        #endregion

        #region Methods

        protected override void OnAttached()
        {
            base.OnAttached();

            if(!UnitTestDetector.IsInUnitTest)
            {
                if(AssociatedObject.IsLoaded)
                {
                    DoAction();
                }
                else
                {
                    AssociatedObject.Loaded += AssociatedObject_Loaded;
                }
            }
        }

        #endregion

        #region Private Methods

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // must be delayed
            DoAction();
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
        }

        private void DoAction()
        {
            var controller = BehaviorHelper.FindProfileControllerObject(AssociatedObject);

            IDictionary<WindingSystem, string> list;

            // Without a controller, profileId keeps its current value and the box is still
            // registered under it.
            if(controller != null)
            {
                // BUG-470
                profileId = controller.CurrentProfile.Id;

                list = null;
                if(loadedData.ContainsKey(profileId))
                {
                    AssociatedObject.ItemsSource = loadedData[profileId];
                }
                else
                {
                    list = SelectionDataFactory.WindingSystemSelectionSource(profileId);
                    ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
                                                            {
                                                                AssociatedObject.ItemsSource = list;
                                                            });

                    loadedData.Add(profileId, list);
                }
            }

            loadedControls.Add(AssociatedObject, profileId);
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
            loadedControls.Remove(AssociatedObject);

            // Only remove data set of profile if this is last "open" control

            // BUG-470
            if(loadedControls.Count(c => c.Value == profileId) == 0)
            {
                // Dropping the cached source when the last box of a profile unloads makes the next
                // box of that profile load it again.
                loadedData.Remove(profileId);
            }
        }
        #endregion
    }
}
