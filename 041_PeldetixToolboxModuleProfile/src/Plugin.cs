using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Peldetix.Toolbox.Extensibility;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.View;

namespace Peldetix.Toolbox.Module.Profile
{
    /// <summary>
    /// The profile module ("profile_edit"). The host calls Initialize(profile, NavigationAction)
    /// for every profile it opens; each call creates the profile's module controller under a new
    /// id, its ribbon tab (the first of TabCollection) and its application view. Closing a profile
    /// (PluginMessage with the id) removes its controller.
    /// </summary>
    [PluginMetadata("Profile", "3.2.0", false, false, false, false, " ", "profile_edit")]
    public class Plugin : IPlugin
    {
        public const string PLUGIN_NAME = "Profile";

        private static readonly ILog log = LogManager.GetLogger(typeof(Plugin));

        private readonly List<string> openIds = new List<string>();

        public Plugin()
        {
            UniqueInstanceId = Guid.NewGuid().ToString();
            TabCollection = new ObservableCollection<RibbonTabBase>();
            Helper.Initialize();
            Messenger.Default.Register<PluginMessage>(this, OnPluginMessage);
        }

        /// <summary>
        /// The id of the profile opened last; the host matches it with Application.CurrentModuleID.
        /// </summary>
        public string UniqueInstanceId { get; private set; }

        public ObservableCollection<RibbonTabBase> TabCollection { get; private set; }

        public IApplication Application { get; private set; }

        public IReadOnlyCollection<IStatusBarItem> StatusBarItemCollection => null;

        public IReadOnlyCollection<ISettingsDialog> SettingsDialogCollection => null;

        /// <summary>
        /// Opens a profile: parameter[0] the profile, parameter[1] the NavigationAction.
        /// </summary>
        public void Initialize(params object[] parameter)
        {
            var profile = (Database.Entities.Profile)parameter[0];
            var mode = (NavigationAction)parameter[1];
            var id = Guid.NewGuid().ToString();
            log.Info($"Opening profile {profile.Name}, mode {mode}, module id {id}");

            Helper.CreateControllerInstance(profile, id, mode);
            openIds.Add(id);

            TabCollection = new ObservableCollection<RibbonTabBase> { new ProfileTabView(profile, mode, PLUGIN_NAME, id) };
            Application = new Extensibility.Application
            {
                CurrentModuleID = id,
                ApplicationName = PLUGIN_NAME,
                ApplicationView = new MainApplicationView(id)
            };
            UniqueInstanceId = id;
        }

        public object[] GetValues(params object[] args)
        {
            return Array.Empty<object>();
        }

        public bool CanCloseApplication()
        {
            return Helper.CanCloseControllers();
        }

        /// <summary>
        /// A profile closed by its tab, or whose new-profile dialog was cancelled: its controller is
        /// told and removed.
        /// </summary>
        private void OnPluginMessage(PluginMessage message)
        {
            if (message.Action != PluginAction.MODULE_CLOSE || !openIds.Remove(message.PluginId))
            {
                return;
            }

            var controller = Helper.GetControllerInstance(message.PluginId);
            if (controller != null && !controller.IsClosing)
            {
                controller.SetModuleIsClosing(true);
            }

            Helper.RemoveControllerInstance(message.PluginId);
            log.Info($"Profile module {message.PluginId} closed");
        }
    }
}
