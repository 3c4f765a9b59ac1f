/*
 * Fills a channel's combo box with the mux configurations of the winding system assigned to that
 * channel, and keeps the combo and a shared mux model in step. On attach it gets the controller
 * and data service, reads the root activity's channel setting, and loads the matching
 * WindingSystem for the current profile. It keeps one MuxSettingsGridViewModel in the parent's Tag
 * so that sibling elements share it. A user selection marks the matching configuration active, and
 * a model change selects the active configuration in the combo. The isupdate and selectionChanged
 * flags stop each direction from re-triggering the other.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.ViewModel.Extended;

using WS = Peldetix.DataAdapter.DataAdapter.WS;

using Seq = Peldetix.Toolbox.Module.Sequence.Common;

using System;

using System.Collections.Generic;
using System.Globalization;

namespace Peldetix.Toolbox.Module.Sequence.Editors.Misc
{
    class CaptionSelectionComboBoxBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// The lock is static, so one lock serves every instance; it guards creating the shared
        /// model in a parent's Tag.
        /// </summary>
        static object mlock = new object();

        /// <summary>
        /// isupdate is true while muxmodelChanged sets the combo selection, so the SelectionChanged
        /// handler ignores that programmatic change.
        /// </summary>
        bool isupdate;
        bool selectionChanged;

        IMuxSettingsGridViewModel muxmodel = null;
        Statements.GlobalSettings root = null;
        Seq.IWorkflowDataService dataService = null;
        IModuleController profileController = null;

        /// <summary>
        /// Channel must be non-empty. Only its first character counts, case-insensitively, and 'A'
        /// to 'D' pick a channel setting.
        /// </summary>
        public string Channel { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();

            // Under unit tests nothing is looked up or subscribed.
            if (!UnitTestDetector.IsInUnitTest)
            {
                profileController = BehaviorHelper.FindProfileControllerObject(AssociatedObject);
                dataService = BehaviorHelper.GetDataService(profileController);

                // getRoot re-reads RootActivity, subscribes to its Changed event and loads the
                // data. It runs now, and again when the messenger delivers the notification
                // checked below, so whatever root object is current at that point is used.
                Action getRoot = () =>
                {
                    root = dataService.RootActivity;
                    root.Changed += new System.EventHandler(root_Changed);
                    GetData(profileController, dataService);

                };

                getRoot();

                profileController.ModuleMessenger.Register(this, new Action<NotificationMessage>((m) =>
                {
                    if (m.Notification == "{656FD50F-52F4-4441-B2A7-84E3995BF4C1}")
                    {
                        getRoot();
                    }
                }));
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            profileController.ModuleMessenger.Unregister(this);
            root.Changed -= root_Changed;
        }

        void root_Changed(object sender, System.EventArgs e)
        {
            GetData(profileController, dataService);
        }

        private void GetData(IModuleController profileController, Seq.IWorkflowDataService dataService)
        {
            string wsconf = string.Empty;

            // For example, Channel "b" becomes 'B' and reads WindingSystemChannelB. Any other
            // letter leaves wsconf empty, and the method returns below.
            switch (Channel.ToUpperInvariant()[0])
            {
                case 'A': wsconf = root.WindingSystemChannelA; break;
                case 'B': wsconf = root.WindingSystemChannelB; break;
                case 'C': wsconf = root.WindingSystemChannelC; break;
                case 'D': wsconf = root.WindingSystemChannelD; break;
            }

            // "OFF" disables a Button host and re-enables any other host that is disabled. In both
            // cases no data is loaded.
            if (wsconf == "OFF")
            {
                if (AssociatedObject is Button)
                {
                    AssociatedObject.IsEnabled = false;
                }
                else
                {
                    if (AssociatedObject.IsEnabled == false)
                    {
                        AssociatedObject.IsEnabled = true;
                    }
                }
                return;
            }

            if (string.IsNullOrWhiteSpace(wsconf))
                return;

            // The winding system number is the first non-space character of the setting, so a
            // setting beginning with "2" gives 2. A non-digit there makes int.Parse throw
            // FormatException.
            var wsno = int.Parse(wsconf.Trim()[0].ToString(CultureInfo.InvariantCulture), NumberStyles.AllowLeadingWhite);
            WindingSystem ws = null;

            using (var ctx = new ToolboxDatabaseEntities())
            {
                ws = ctx.WindingSystems
                    .Where(w => w.ProfileId == profileController.CurrentProfile.Id)
                    .Where(w => w.WS == wsno)
                    .FirstOrDefault();
            }

            if (ws == null)
                return;

            // Only the first element under a parent creates the shared model and subscribes
            // muxmodelChanged. Later elements reuse the model from the Tag.
            lock (mlock)
            {
                var parent = (FrameworkElement)AssociatedObject.Parent;
                muxmodel = parent.Tag as MuxSettingsGridViewModel;
                if (muxmodel == null)
                {
                    muxmodel = new MuxSettingsGridViewModel(null, ws.TermNames);
                    muxmodel.ActivateGroup();
                    muxmodel.WindingSystem = (WS)wsno;
                    muxmodel.Changed += muxmodelChanged;
                    parent.Tag = muxmodel;
                }
            }

            InitializeControl(ws);
        }

        void InitializeControl(WindingSystem ws)
        {
            // A ComboBox host is refilled with display strings. Any other host gets the shared
            // model as its DataContext instead.
            var combo = AssociatedObject as ComboBox;
            if (combo != null)
            {
                combo.Items.Clear();

                // With no stored WRConfigs, every configuration of the model is listed. Otherwise
                // the semicolon-separated list is used, so "x;y" gives two items.
                if (string.IsNullOrEmpty(ws.WRConfigs))
                {
                    foreach (MuxConfigCombi muxconfig in muxmodel.ConfigurationCollection)
                    {
                        combo.Items.Add(
                            muxmodel.GetDisplayString(muxconfig.Configuration));
                    }
                }
                else
                {
                    foreach (var item in ws.WRConfigs.Split(';'))
                    {
                        combo.Items.Add(
                            muxmodel.GetDisplayString(item));
                    }
                }

                // Removing the handler before adding it keeps a single subscription however often
                // GetData reruns.
                combo.SelectionChanged -= selectionCombo_SelectionChanged;
                combo.SelectionChanged += selectionCombo_SelectionChanged;

                return;
            }

            AssociatedObject.DataContext = muxmodel;
        }

        void selectionCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isupdate)
                return;

            try
            {
                selectionChanged = true;
                var selecteditem = (string)((ComboBox)sender).SelectedItem;
                if (!string.IsNullOrEmpty(selecteditem))
                {
                    var muxmodel = (IMuxSettingsGridViewModel)((FrameworkElement)
                        AssociatedObject.Parent).Tag;

                    // The first configuration whose display string equals the selected text is
                    // marked active, and the loop stops there.
                    foreach (var config in muxmodel.ConfigurationCollection)
                    {
                        if (selecteditem.Equals(muxmodel.GetDisplayString(config.Configuration))
                            )
                        {
                            config.IsActiv = true;
                            break;
                        }
                    }
                }
            }
            finally
            {
                selectionChanged = false;
            }
        }

        void muxmodelChanged(object sender, System.EventArgs e)
        {
            // Super dirty hack, but when the sender fires caused by changing the selection
            // it has to be finished so that the correct value can be set to the combobox
            // I hate asynchronous code!!!!
            if (selectionChanged)
                return;

            try
            {
                this.isupdate = true;

                // This takes the first ComboBox found under the parent, which is not necessarily
                // AssociatedObject when several elements share that parent.
                var combo = UiHelper.FindChild<ComboBox>(AssociatedObject.Parent);
                if (combo != null)
                {
                    var model = (IMuxSettingsGridViewModel)sender;

                    List<string> currentitems = combo.Items.SourceCollection.Cast<string>().ToList();

                    // A combo that InitializeControl has not yet filled is left alone.
                    if (currentitems.Count > 0)
                    {
                        //Select the configuration which is currently active
                        var configview = model.ConfigurationCollection.FirstOrDefault(c => c.IsActiv);
                        if (configview != null)
                        {
                            var currentconfig = model.GetDisplayString(configview.Configuration).Trim();
                            // An active configuration that is missing from the list, such as one
                            // outside the stored WRConfigs, is appended so that it can be
                            // selected. The trimmed string is used both for this check and for the
                            // selection.
                            if (!string.IsNullOrEmpty(currentconfig)
                                && !currentitems.Contains(currentconfig))
                            {
                                combo.Items.Add(currentconfig);
                            }

                            combo.SelectedItem = currentconfig;
                        }
                    }
                }
            }
            finally
            {
                this.isupdate = false;
            }
        }
    }
}
