/*
 * Hosts the SAP Crystal Reports WPF viewer in a Metro window and adapts the viewer's built-in
 * parts to the editor's ReportWindowModel. When the viewer finishes loading, its open button is
 * switched to the model's open-profile command and its side-panel toggle is hooked. After each
 * report load, or each time the toggle is checked, HandleEditTab shows or hides a profile edit tab
 * in the viewer's side panel, depending on whether the document came from a Crystal file or from a
 * profile. Parts of the viewer are found by name in its element tree, so the name constants below
 * must match the viewer's template. Window bounds are restored from settings at construction and
 * saved when closing is confirmed.
 */
namespace Peldetix.Toolbox.Lite.Edit
{
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using Library.Helpers;
    using Library.MVVM;
    using MahApps.Metro.Controls;
    using Microsoft.Win32;
    using Properties;
    using SAPBusinessObjects.WPF.Viewer;
    using SAPBusinessObjects.WPF.Viewer.Constants;
    using Xceed.Wpf.Toolkit;
    using TabControl = System.Windows.Controls.TabControl;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// The window's data context: its Document is handed to the viewer, and its
        /// DocumentImportType decides how the edit tab is handled.
        /// </summary>
        private readonly ReportWindowModel model;
        /// <summary>
        /// Resource key of the ready-made edit TabItem kept in this window's resources.
        /// </summary>
        private const string EDIT_TAB_ITEM = "tabEditPanel";
        private const string GRID = "grid";
        private const string MAIN_TOOLBAR = "mainToolbar";
        private const string OPEN_FILE_BUTTON = "btnOpen";
        /// <summary>
        /// Tag value that identifies the edit tab; it is compared against the first item in the
        /// side panel.
        /// </summary>
        private const string PROFILE_EDIT_TAB = "profile_edit_tab";
        private const string SIDE_PANEL_CONTAINER = "sidePanelContainer";
        private const string TAB_VIEWS = "tabViews";
        private const string TOGGLE_SIDE_BUTTON = "btnToggleSidePanel";
        /// <summary>
        /// Assigned only once the viewer has loaded, so it is null before then.
        /// </summary>
        private ToggleButton sidePaneButton;

        public MainWindow()
        {
            InitializeComponent();
            model = new ReportWindowModel();
            DataContext = model;
            // A one-shot handler that removes itself after its first run.
            crystalViewer.Loaded += CrystalViewerLoaded;
            crystalViewer.ViewerCore.ReportLoaded += ViewerCore_ReportLoaded;
            // The viewer shows the model's document; one set before the viewer is loaded is handed
            // on in CrystalViewerLoaded.
            model.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(ReportWindowModel.Document) && crystalViewer.IsLoaded)
                    crystalViewer.ViewerCore.ReportSource = model.Document;
            };
            RestoreWindowStateAndSize();
            using var key = Registry.CurrentUser.CreateSubKey(App.DATA_FOLDER_REG_KEY);
            // The dissipation mode comes from the same registry key and falls back to "PF" when no
            // value is stored; it is copied into the graphics settings and saved on every
            // construction.
            var value = key.GetValue(@"Dissipation");
            value ??= @"PF";
            Graphics.Properties.Settings.Default.CapoDissipation = (string)value;
            Graphics.Properties.Settings.Default.Save();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // Answering No cancels the close and skips saving the window bounds.
            if (Xceed.Wpf.Toolkit.MessageBox.Show(this, Properties.Resources.EXIT_CONFIRMATION_MESSAGE, Properties.Resources.REPORT_VIEWER, MessageBoxButton.YesNo, MessageBoxImage.Question) ==
                MessageBoxResult.No)
            {
                e.Cancel = true;
            }
            else
            {
                SaveWindowStateAndSize();
            }
        }

        private static void SetTabControlWidth(FrameworkElement e)
        {
            // The side panel sits in the first column of the nearest Grid above it; a width of 320
            // opens that column, and CloseEditTabClick sets it to 0.
            var grid = e.FindVisualParent<Grid>();

            if (grid != null)
            {
                grid.ColumnDefinitions[0].Width = new GridLength(320);
            }
        }

        private bool AddEditTab()
        {
            // The side-panel container is nested inside the viewer's tab views, so it is looked up
            // in two steps.
            var tabViews = crystalViewer.FindChild<TabControl>(TAB_VIEWS);
            var tabContainer = tabViews.FindChild<TabControl>(SIDE_PANEL_CONTAINER);

            if (tabContainer != null)
            {
                // Inserting only when the first item is not already tagged as the edit tab keeps
                // repeated calls from adding the tab twice.
                if ((string)((FrameworkElement)tabContainer.Items[0]).Tag != PROFILE_EDIT_TAB)
                {
                    var editTab = (TabItem)Resources[EDIT_TAB_ITEM];
                    tabContainer.Items.Insert(0, editTab);
                    // Widening the column and selecting the tab wait for Loaded, when the tab is
                    // actually in the visual tree.
                    editTab.Loaded += (s, e) =>
                    {
                        SetTabControlWidth(tabContainer);
                        editTab.IsSelected = true;
                    };
                }

                // Returns true once the container exists, whether or not an insert was needed;
                // false tells HandleEditTab to retry.
                return true;
            }

            return false;
        }

        private void CloseEditTabClick(object sender, RoutedEventArgs e)
        {
            // Closing collapses the side column to zero width, hides the tab control and unchecks
            // the toggle so the button matches the panel.
            var tabControlParent = ((Button)sender).FindVisualParent<TabControl>();
            var gridParent = tabControlParent.FindVisualParent<Grid>();
            gridParent.ColumnDefinitions[0].Width = new GridLength(0);
            tabControlParent.Visibility = Visibility.Collapsed;
            sidePaneButton.IsChecked = false;
        }

        private void CrystalViewerLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadOpenProfileButton();
                HandleSidePanelToggleButton();
                // Applies a document that the model set before the viewer finished loading.
                if (model.Document != null)
                    crystalViewer.ViewerCore.ReportSource = model.Document;
            }
            finally
            {
                // Unsubscribing in finally keeps this setup to a single run even if one of the
                // steps throws.
                crystalViewer.Loaded -= CrystalViewerLoaded;
            }
        }

        private async void HandleEditTab()
        {
            // Crystal documents get no side panel and no edit tab; profile documents get the group
            // tree panel with the edit tab inserted at the front.
            switch (model.DocumentImportType)
            {
                case Common.ImportType.Crystal:
                    crystalViewer.ToggleSidePanel = SidePanelKind.None;
                    sidePaneButton.IsChecked = false;
                    RemoveEditTab();
                    break;
                case Common.ImportType.Profile:
                    crystalViewer.ToggleSidePanel = SidePanelKind.GroupTree;
                    // If the toggle was unchecked, this raises Checked and re-enters
                    // HandleEditTab; the Tag check in AddEditTab stops the second pass from
                    // inserting the tab again.
                    sidePaneButton.IsChecked = true;
                    // If the container is not in the tree yet, a background task retries: each
                    // pass runs AddEditTab on the UI thread, waits for it, then sleeps 1 ms. For
                    // example, if the container appears on the third pass, the loop ends there.
                    if (!AddEditTab())
                        await Task.Run(() =>
                        {
                            var isLoaded = false;
                            do
                            {
                                ExtendedDispatcher.RunAsync(() =>
                                {
                                    isLoaded = AddEditTab();
                                }).Wait();
                                Thread.Sleep(1);
                            } while (!isLoaded);
                        });

                    break;
            }
        }

        private void HandleSidePanelToggleButton()
        {
            // The null-forgiving operator assumes the viewer's template always contains this
            // toggle button.
            sidePaneButton = crystalViewer.FindChild<ToggleButton>(TOGGLE_SIDE_BUTTON)!;

            sidePaneButton.Checked += (s, e) =>
            {
                // Each time the user checks the toggle, the edit tab is recomputed for the current
                // document type.
                HandleEditTab();
            };
        }

        private void LoadOpenProfileButton()
        {
            var commandButton = crystalViewer.FindChild<Button>(OPEN_FILE_BUTTON);
            if (commandButton != null)
            {
                // Click handlers are cleared before the command is attached, so a click runs the
                // model's open-profile command.
                commandButton.RemoveRoutedEventHandlers(ButtonBase.ClickEvent);
                commandButton.Command = model.OpenProfileFileCommand;
            }
        }

        private void RemoveEditTab()
        {
            var tabViews = crystalViewer.FindChild<TabControl>(TAB_VIEWS);
            var tabContainer = tabViews.FindChild<TabControl>(SIDE_PANEL_CONTAINER);

            if (tabContainer != null)
            {
                // Only an item tagged as the edit tab is removed; the viewer's own tabs stay.
                if ((string)((FrameworkElement)tabContainer.Items[0]).Tag == PROFILE_EDIT_TAB)
                {
                    tabContainer.Items.RemoveAt(0);
                }
            }
        }

        private void RestoreWindowStateAndSize()
        {
            Height = Settings.Default.WindowHeight;
            Width = Settings.Default.WindowWidth;
            Left = Settings.Default.WindowLeft;
            Top = Settings.Default.WindowTop;

            // Maximizing after the bounds are set means that restoring the window down returns it
            // to the saved size and position.
            if (Settings.Default.WindowMaximized)
            {
                WindowState = WindowState.Maximized;
            }
        }

        private void SaveWindowStateAndSize()
        {
            // While maximized, RestoreBounds gives the normal-state bounds, so the maximized
            // screen size is never saved as the normal size.
            if (WindowState == WindowState.Maximized)
            {
                Settings.Default.WindowHeight = RestoreBounds.Height;
                Settings.Default.WindowWidth = RestoreBounds.Width;
                Settings.Default.WindowLeft = RestoreBounds.Left;
                Settings.Default.WindowTop = RestoreBounds.Top;
                Settings.Default.WindowMaximized = true;
            }
            else
            {
                Settings.Default.WindowHeight = Height;
                Settings.Default.WindowWidth = Width;
                Settings.Default.WindowLeft = Left;
                Settings.Default.WindowTop = Top;
                Settings.Default.WindowMaximized = false;
            }

            Settings.Default.Save();
        }

        private void ViewerCore_ReportLoaded(object source, ReportLoadedEventArgs e)
        {
            // Every report load reruns the edit-tab logic for the new document's import type.
            HandleEditTab();
        }
    }
}
