using System.Windows;
using System.Windows.Controls;
using Peldetix.Toolbox.Module.Profile.View;

namespace Peldetix.Toolbox.Module.Sequence.Editors.Misc
{
    /// <summary>
    /// Neue View auf der Basis von : https://msdn.microsoft.com/en-us/library/ee622096.aspx
    /// </summary>
    public static class ContentProvider
    {
        #region Methods

        public static FrameworkElement GetMeasurementModeTabContent(object dataContext)
        {
            // Each call builds a new WrInfoPanelView and takes out one tab's content, so every
            // caller gets its own element tree. Index 0 is the measurement mode tab.
            var view = GetTabContent(0);
            view.DataContext = dataContext;
            return view;
        }

        public static FrameworkElement GetTempCorrectionTabContent(object dataContext)
        {
            // Index 1 must stay the temperature correction tab in WrInfoPanelView.
            var view = GetTabContent(1);
            view.DataContext = dataContext;
            return view;
        }
        public static FrameworkElement GetTapChangerTabContent(object dataContext)
        {
            // Index 2 must stay the tap changer tab in WrInfoPanelView.
            var view = GetTabContent(2);
            view.DataContext = dataContext;
            return view;
        }

        /// <summary>
        /// Gets the size of the settings dialog.
        /// </summary>
        public static Size SettingsDialogSize
        {
            get { return new Size(306, 156); }
        }

        /// <summary>
        /// Gets the size of the muxsettings dialog.
        /// </summary>
        public static Size MuxSettingsDialogSize
        {
            get { return new Size(250, 300); }
        }

        /// <summary>
        /// Returns the child control tor <see cref="WrInfoPanelView"/>.
        /// </summary>
        /// <param name="contexts">Value must contain the data context for the sub controls.</param>
        /// <returns></returns>
        public static TabControl GetTabControl(params object[] contexts)
        {
            // This is a fresh tab control on every call. The tab order 0, 1, 2 (measurement,
            // temperature, tap) fixes which element of contexts goes to which tab.
            var result = WrControlTabControlElement;
            var mCtrl = result.Items[0] as TabItem;
            var tempCtrl = result.Items[1] as TabItem;
            var tapCtrl = result.Items[2] as TabItem;

            // contexts needs at least three entries, or the indexing throws. A null entry leaves
            // that tab without its own data context.
            mCtrl.DataContext = contexts[0];
            tempCtrl.DataContext = contexts[1];
            tapCtrl.DataContext = contexts[2];

            return result;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the muxsettings border (is included in <see cref="WrResultPanelView"/>.
        /// </summary>
        /// <value>
        /// The mux settings view.
        /// </value>
        public static Border MuxSettingsView
        {
            get
            {
                return ExtractMuxPopup();
            }
        }

        #endregion

        #region Private Methods

        private static Border ExtractMuxPopup()
        {
            // A whole WrResultPanelView is built only to hand out its mux settings border. That
            // border is taken out of the view's panel before it is returned.
            var dialogCtrl = new WrResultPanelView();
            var border = dialogCtrl.muxSettingsContent;
            ((Panel)border.Parent).Children.Remove(border);
            return border;
        }

        #region TabControl - ImpedanceView

        /// <summary>
        /// Gets the root tab control from the <see cref="WrInfoPanelView"/>.
        /// </summary>
        /// <value>
        /// The WR control popup tab control element.
        /// </value>
        private static TabControl WrControlTabControlElement
        {
            get
            {
                // The view's root content must be a Grid whose first child is the TabControl. If
                // the layout changes, this cast returns null and callers fail.
                var dialogCtrl = new WrInfoPanelView();
                var grid = dialogCtrl.Content as Grid;

                // Control need a grid element as first control element.
                // To have a look on the complete structure open the source file.
                // "complete control" is surrounded by "Border" element.
                var tabControl = grid.Children[0] as TabControl;
                grid.Children.RemoveAt(0);
                return tabControl;
            }
        }

        /// <summary>
        /// Returns the specific tab content from <see cref="WrInfoPanelView"/> based upon an index.
        /// </summary>
        /// <param name="tabIndex">Index of the tab.</param>
        /// <returns></returns>
        private static FrameworkElement GetTabContent(int tabIndex)
        {
            // The casts assume each tab holds a TabItem whose Content is a FrameworkElement. An
            // index outside 0 to 2 throws.
            var tabItem = (TabItem)WrControlTabControlElement.Items[tabIndex];
            var content = (FrameworkElement)tabItem.Content;
            tabItem.Content = null;
            return content;
        }
        #endregion

        #endregion
    }
}
