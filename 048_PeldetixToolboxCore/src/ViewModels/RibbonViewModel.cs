/*
 * Builds the contents of a ribbon-style main window from the module and plugin controllers and
 * keeps them in step with messenger traffic. Once a controller reports composition, its tabs and
 * application-menu items are loaded into the bound collections. Changing the selected tab swaps
 * the central content between the main view and an application view. Navigation messages open
 * profile editor tabs, and plugin close messages remove tabs and release their applications. The
 * tab collection, the application cache and the profile-to-tab map are shared by all of these
 * paths.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using log4net;
using Peldetix.Toolbox.Core.Common;
using Peldetix.Toolbox.Core.StaticResources;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Extensibility;
using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Peldetix.Toolbox.Core.ViewModels
{
    public class RibbonViewModel : ViewModelBase
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(RibbonViewModel));

        /// <summary>
        /// Cache of applications handed out by GetApplication, matched by CurrentModuleID against a
        /// tab Id, so that reselecting a tab returns the same instance; entries leave only through
        /// the MODULE_CLOSE handling in OnPluginMessage.
        /// </summary>
        private readonly List<IApplication> activeApplications;
        private System.Windows.Controls.ContentControl currentWindowApplicationAreaContent;
        /// <summary>
        /// View shown for tabs with no ContainingPluginName; LoadModules sets it to the dataview
        /// view and each opened profile editor replaces it.
        /// </summary>
        private System.Windows.Controls.ContentControl mainViewContent;
        private readonly IModuleController moduleController;
        private readonly IModuleController pluginController;
        /// <summary>
        /// Maps the first tab of each opened profile editor to its profile; TryFindProfileTab looks
        /// it up by profile Guid, and module close removes entries whose tab Id equals the closed
        /// id.
        /// </summary>
        private readonly IDictionary<RibbonTabBase, Peldetix.Toolbox.Database.Entities.Profile> profileRibbonTabPairs;
        private FrameworkElement selectedTab;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Unknown method")]
        public RibbonViewModel()
        {
            // In the designer nothing is built, so the controllers, collections and cache all stay
            // null.
            if (IsInDesignMode)
                return;

            moduleController = ModuleController.Instance;
            pluginController = PluginController.Instance;

            // Both handlers load only when the controller's IsComposed is true; otherwise the
            // event is ignored.
            moduleController.Composed += ControllerComposedModule;
            pluginController.Composed += ControllerComposedPlugIn;

            this.InitializeCommands();
            this.InitMessageCommunication();

            this.profileRibbonTabPairs = new Dictionary<RibbonTabBase, Peldetix.Toolbox.Database.Entities.Profile>();
            this.RibbonTabsCollection = new System.Collections.ObjectModel.ObservableCollection<FrameworkElement>();
            this.RibbonApplicationMenuItemCollection = new System.Collections.ObjectModel.ObservableCollection<Fluent.MenuItem>();

            this.activeApplications = new List<IApplication>();

            this.SetMainWindowTitle();

            // Reacts to every SelectedTab assignment (the setter raises even for an unchanged
            // value) by choosing what the central area shows.
            this.PropertyChanged += (sender, e) => 
            {
                if (e.PropertyName == nameof(SelectedTab))
                {
                    if (this.SelectedTab == null)
                        return;

                    // The cast requires every element of RibbonTabsCollection to be a
                    // RibbonTabBase; any other FrameworkElement throws InvalidCastException here.
                    var tabBase = (RibbonTabBase)this.SelectedTab;
                    if (string.IsNullOrEmpty(tabBase.ContainingPluginName))
                    {
                        this.WindowContent = this.mainViewContent;
                    }
                    else
                    {
                        var app = this.GetApplication();
                        if (app?.ApplicationView != null)
                        {
                            this.WindowContent = app.ApplicationView;
                        }
                        else
                        {
                            // When no live application matches the tab's plugin, the dataview
                            // module's application view is shown instead.
                            var dataView = moduleController.GetModule("dataview");
                            this.WindowContent = dataView.Value.Application.ApplicationView;
                        }
                    }
                }
            };
        }

        public RelayCommand OpenSettingsViewCommand { get; private set; }

        public System.Collections.ObjectModel.ObservableCollection<Fluent.MenuItem> RibbonApplicationMenuItemCollection { get; }
        public System.Collections.ObjectModel.ObservableCollection<FrameworkElement> RibbonTabsCollection { get; }
        public FrameworkElement SelectedTab
        {
            get { return this.selectedTab; }
            set
            {
                // No equality check, so assigning the same tab again still fires the
                // content-switching handler.
                this.selectedTab = value;
                this.RaisePropertyChanged(nameof(SelectedTab));
            }
        }
        public ContentControl WindowContent
        {
            get { return this.currentWindowApplicationAreaContent; }
            private set
            {
                currentWindowApplicationAreaContent = value;
                this.RaisePropertyChanged(nameof(WindowContent));
            }
        }
        public string WindowTitle { get; private set; }

        #region [Controller Events]
        private void ControllerComposedModule(object sender, EventArgs e)
        {
            if (this.moduleController.IsComposed)
            {
                this.LoadModules();
            }
        }
        private void ControllerComposedPlugIn(object sender, EventArgs e)
        {
            if (this.pluginController.IsComposed)
            {
                this.LoadPlugins();
            }
        }
        #endregion
        #region [Tab Navigation Methods]
        /// <summary>
        /// Finds the application for the selected tab's ContainingPluginName. Module matches win
        /// over plugin matches, and only entries whose UniqueInstanceId equals their application's
        /// CurrentModuleID count. If the cache already holds an application whose CurrentModuleID
        /// equals the tab's Id, that cached one is returned instead. For example, a tab with Id "x"
        /// and a cached application with CurrentModuleID "x" returns the cached application.
        /// Otherwise the found application is cached and returned. Null is returned when neither
        /// controller matches, and then nothing is cached.
        /// </summary>
        private IApplication GetApplication()
        {
            IApplication result = null;


            var thisActiveApplication = from m in this.moduleController.Collection
                                        where m.Metadata.Name == ((RibbonTabBase)this.SelectedTab).ContainingPluginName &&
                                              m.Value.Application != null &&
                                              m.Value.UniqueInstanceId == m.Value.Application.CurrentModuleID
                                        select m.Value.Application;

            if (thisActiveApplication.Any())
            {
                result = thisActiveApplication.FirstOrDefault();
            }
            else
            {
                result = (from p in this.pluginController.Collection
                          where p.Metadata.Name == ((RibbonTabBase)this.SelectedTab).ContainingPluginName &&
                                p.Value.Application != null &&
                                p.Value.UniqueInstanceId == p.Value.Application.CurrentModuleID
                          select p.Value.Application).FirstOrDefault();
            }

            if (result != null)
            {
                var existingApplication = from apl in this.activeApplications
                                          where apl.CurrentModuleID == ((RibbonTabBase)this.SelectedTab).Id
                                          select apl;

                if (existingApplication.Any())
                {
                    return existingApplication.First();
                }
                this.activeApplications?.Add(result);
            }

            return result;
        }
        /// <summary>
        /// Builds an application-menu entry showing the entry's name and an icon loaded from
        /// IconUrl, which may be relative or absolute.
        /// </summary>
        private Fluent.MenuItem GetSplitMenuItem(Lazy<IPlugin, IPluginMetadata> plugin)
        {
            var i = new Fluent.MenuItem();

            var bmp = new BitmapImage();
            bmp.BeginInit();
            bmp.UriSource = new Uri(plugin.Metadata.IconUrl, UriKind.RelativeOrAbsolute);
            bmp.EndInit();
            i.Icon = new Image
            {
                Source = bmp,
            };

            i.Header = plugin.Metadata.Name;
            i.Click += (a, c) =>
            {
                // Initialize runs on every click, even when the tab is already present.
                plugin.Value.Initialize(Array.Empty<object>());
                if (plugin.Value.TabCollection != null)
                {
                    foreach (RibbonTabBase tab in plugin.Value.TabCollection)
                    {
                        // The count depends only on the plugin name, not on the loop variable. If
                        // any tab of this plugin is already in the ribbon, nothing is added.
                        // Otherwise only the first tab is added and selected, and the break ends
                        // the loop. Example: a plugin with tabs A and B adds and selects A on the
                        // first click, and adds nothing on later clicks.
                        if (this.RibbonTabsCollection.Count(t => ((RibbonTabBase)t).ContainingPluginName == plugin.Metadata.Name) < 1)
                        {
                            this.RibbonTabsCollection.Add(tab);
                            tab.IsSelected = true;
                            break;
                        }
                    }
                }
            };
            return i;
        }
        #endregion
        #region [Handle Messages]
        /// <summary>
        /// Open edits message.MasterProfile, New edits a fresh Profile entity, and Remove checks
        /// the database. Other actions do nothing.
        /// </summary>
        private async void HandleMessageActionAsync(NavigationMessage message)
        {
            if (message.Type == NavigationTarget.Profile)
            {
                switch (message.Action)
                {
                    case NavigationAction.Open:
                        this.HandleOpenProfile(message, message.MasterProfile);
                        break;
                    case NavigationAction.New:
                        this.HandleOpenProfile(message, new Peldetix.Toolbox.Database.Entities.Profile());
                        break;
                    case NavigationAction.Remove:
                        // The context lives only for the count query; when no profiles remain, a
                        // ResetViewMessage is sent.
                        using (var context = new ToolboxDatabaseEntities())
                        {
                            if (await context.Profiles.CountAsync() < 1)
                            {
                                this.MessengerInstance.Send(new ResetViewMessage(this, true));
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Opens a profile editor unless one for the same profile Guid is already open, in which
        /// case that tab is selected and the method returns.
        /// </summary>
        private void HandleOpenProfile(NavigationMessage message, Peldetix.Toolbox.Database.Entities.Profile profile)
        {
            log.Info($"Opening profile {profile.Name}, id {profile.Id}, action {message.Action}");

            if (TryFindProfileTab(profile))
            {
                log.Info($"Profile {profile.Name} allready opened, aborting...");
                return;
            }

            var module = moduleController.GetModule("profile_edit");
            if (module == null)
            {
                // A missing profile_edit module is reported through an error dialog message rather
                // than thrown.
                this.MessengerInstance.Send(new ExtendedErrorDialogMessage(this.GetType(), "OpenProfile", new ToolboxException("Open Profile View module load error")));
                return;
            }

            // The editor receives the profile and the action, so one module serves both Open and
            // New.
            module.Value.Initialize(new object[] { profile, message.Action });
            // Only the first tab is recorded; Dictionary.Add throws if that tab object is already
            // a key.
            this.profileRibbonTabPairs.Add(module.Value.TabCollection.First(), profile);

            foreach (var tab in module.Value.TabCollection)
            {
                this.RibbonTabsCollection.Add(tab);
            }
            // Selection happens after the tabs are in the collection.
            module.Value.TabCollection.First().IsSelected = true;
            // From now on, tabs without a ContainingPluginName show this profile editor instead of
            // the dataview view.
            mainViewContent = module.Value.Application.ApplicationView;
        }
        private void InitializeCommands()
        {
            this.OpenSettingsViewCommand = new RelayCommand(() => this.MessengerInstance.Send(CoreAction.OpenSettingsWindow));
        }
        private void InitMessageCommunication()
        {
            MessengerInstance.Register<PluginMessage>(this, OnPluginMessage);
            MessengerInstance.Register<NavigationMessage>(this, OnNavigationMessage);
        }
        /// <summary>
        /// The dataview module loads first, so its tabs lead the ribbon and its view becomes the
        /// initial main content.
        /// </summary>
        private void LoadModules()
        {
            var dataView = moduleController.GetModule("dataview");
            log.Info($"Loading module {dataView.Metadata.Name}, version {dataView.Metadata.Version}");
            foreach (var tab in dataView.Value.TabCollection)
            {
                this.RibbonTabsCollection.Add(tab);
            }
            mainViewContent = dataView.Value.Application.ApplicationView;

            // dataview is already handled above, and profile_edit is instantiated per profile by
            // HandleOpenProfile, so both are excluded from generic loading.
            var mods = moduleController.Collection.Where(m => m.Metadata.Key != "dataview")
                                                     .Where(m => m.Metadata.Key != "profile_edit");
            foreach (var module in mods)
            {
                log.Info($"Loading module {module.Metadata.Name}, version {module.Metadata.Version}");
                // The three flags are independent. A module can get a menu entry, start-up tabs
                // and an immediate argument-less Initialize, in any combination.
                if (module.Metadata.IsRibbonApplicationMenuItem)
                {
                    this.RibbonApplicationMenuItemCollection.Add(GetSplitMenuItem(module));
                }

                if (module.Metadata.IsVisibleAtStart)
                {
                    foreach (var tab in module.Value.TabCollection)
                    {
                        this.RibbonTabsCollection.Add(tab);
                    }
                }

                if (module.Metadata.IsBackground)
                {
                    module.Value.Initialize(Array.Empty<object>());
                }
            }
        }
        /// <summary>
        /// Same flag-driven loading as for modules, with no excluded keys; a null plugin collection
        /// loads nothing.
        /// </summary>
        private void LoadPlugins()
        {
            if (this.pluginController.Collection != null)
            {
                foreach (var plugin in this.pluginController.Collection)
                {
                    log.Info($"Loading addon {plugin.Metadata.Name}, version {plugin.Metadata.Version}");
                    if (plugin.Metadata.IsRibbonApplicationMenuItem)
                    {
                        this.RibbonApplicationMenuItemCollection.Add(GetSplitMenuItem(plugin));
                    }

                    if (plugin.Metadata.IsVisibleAtStart)
                    {
                        foreach (var tab in plugin.Value.TabCollection)
                        {
                            this.RibbonTabsCollection.Add(tab);
                        }
                    }

                    if (plugin.Metadata.IsBackground)
                    {
                        plugin.Value.Initialize(Array.Empty<object>());
                    }
                }
            }
        }
        /// <summary>
        /// Forwards profile Open, New and Remove to the async handler. Because that handler is
        /// async void, this returns at its first await, and only Remove awaits.
        /// </summary>
        private void OnNavigationMessage(NavigationMessage message)
        {
            if (message.Type == NavigationTarget.Profile)
            {
                switch (message.Action)
                {
                    case NavigationAction.Open:
                    case NavigationAction.New:
                    case NavigationAction.Remove:
                        this.HandleMessageActionAsync(message);
                        break;
                    default:
                        break;
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void OnPluginMessage(PluginMessage message)
        {
            // PluginId is compared with both a tab's Id and its ContainingPluginName. Passing one
            // instance id closes that tab, while passing a plugin name closes every tab of that
            // plugin.
            if (message.Action == PluginAction.MODULE_CLOSE)
            {
                log.Info($"Closing module with id {message.PluginId}");
                // The query is deferred, so it is re-evaluated by Any and by the loop below.
                // Removal from RibbonTabsCollection is postponed to tabsToCleanup because changing
                // the collection during that enumeration would throw.
                var tabsToRemove = from t in this.RibbonTabsCollection
                                   let tab = (RibbonTabBase)t
                                   let pluginName = tab.ContainingPluginName
                                   where tab.Id == message.PluginId ||
                                         pluginName == message.PluginId
                                   select t;

                var activeProfileTabsToRemove = new List<RibbonTabBase>();
                // Matching keys are copied to a list first, since removing from a dictionary while
                // enumerating it throws.
                foreach (var kvp in this.profileRibbonTabPairs.Where(p => p.Key.Id == message.PluginId))
                {
                    activeProfileTabsToRemove.Add(kvp.Key);
                }
                activeProfileTabsToRemove.ForEach(item =>
                {
                    this.profileRibbonTabPairs.Remove(item);
                });

                var tabsToCleanup = new List<FrameworkElement>();

                if (tabsToRemove.Any())
                {
                    foreach (var item in tabsToRemove)
                    {
                        var existingApplication = from a in this.activeApplications
                                                  where a.CurrentModuleID == ((RibbonTabBase)item).Id
                                                  select a;

                        IApplication applicationToRemove = null;
                        if (existingApplication.Any())
                        {
                            applicationToRemove = existingApplication.First();
                        }
                        else
                        {
                            // If no cached application matches the tab's Id, the search falls back
                            // to one whose CurrentModuleID equals the closed id itself.
                            applicationToRemove = this.activeApplications.Find(a => a.CurrentModuleID == message.PluginId);
                        }

                        if (applicationToRemove != null)
                        {
                            if (this.activeApplications.Contains(applicationToRemove))
                            {
                                // The view model behind the application view gets Cleanup before
                                // the application leaves the cache.
                                var view = applicationToRemove.ApplicationView;
                                if (view != null)
                                {
                                    (view.DataContext as ICleanup)?.Cleanup();
                                }

                                this.activeApplications.Remove(applicationToRemove);
                            }
                        }
                        tabsToCleanup.Add(item);
                    }
                }

                // Each tab's own DataContext is cleaned up before the tab leaves the ribbon.
                tabsToCleanup.ForEach(item =>
                {
                    (item.DataContext as ICleanup)?.Cleanup();
                    this.RibbonTabsCollection.Remove(item);
                });
            }
        }

        #endregion
        #region [Main Window Title] 
        private void SetMainWindowTitle()
        {
            var appName = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            this.WindowTitle = string.Format(CultureInfo.InvariantCulture, StaticUi.MAIN_WINDOW_TITLE, appName);
            log.Info($"Main window title: {this.WindowTitle}");

            this.RaisePropertyChanged(nameof(SetMainWindowTitle));
        }

        #endregion
        #region [Tabs]
        /// <summary>
        /// Returns whether a profile with the same Guid already has an editor tab and, as a side
        /// effect, selects that tab.
        /// </summary>
        private bool TryFindProfileTab(Peldetix.Toolbox.Database.Entities.Profile profile)
        {
            var profileTab = this.profileRibbonTabPairs.Where(t => t.Value.Guid == profile.Guid).Select(t => t.Key).FirstOrDefault();
            if (profileTab != null)
            {
                profileTab.IsSelected = true;
                return true;
            }
            return false;
        }
        #endregion
    }
}
