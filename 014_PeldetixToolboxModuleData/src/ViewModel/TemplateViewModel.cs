/*
 * Root tree node listing template profiles as TemplateItemViewModel children. When expanded, it
 * loads them from the database, filtered by the last ribbon filter received. When collapsed, it
 * only keeps a dummy child so it can be expanded. Messenger messages keep the list current: a
 * profile import adds a child, a removal deletes one, and a refresh or new filter clears the list
 * and reloads it on a background task. Children is guarded by syncRoot, and database-loaded
 * children are added through the UI dispatcher. Selecting this node clears the controller's
 * current profile, test and selection type, then sends a reset-view message.
 */
using System.Collections.Generic;
using System.Linq;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using GalaSoft.MvvmLight.Messaging;
using System.Threading.Tasks;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.Command;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Data.Common;

namespace Peldetix.Toolbox.Module.Data.ViewModel
{
    /// <summary>
    /// TreeViewItemViewModel for templates
    /// </summary>
    public class TemplateViewModel : TreeViewItemViewModel
    {
        /// <summary>
        /// Set only by the filter message and kept across reloads. Null means no filtering.
        /// </summary>
        private IRibbonFilterParameterContainer filterParams;

        /// <summary>
        /// Initializes a new instance of the TemplateViewModel class.
        /// </summary>
        public TemplateViewModel() : base(null, null, true)
        {
            OptionalDescription = Resources.StaticUi.TEMPLATES;
            // Registered in the constructor, so the node receives messages from the moment it
            // exists.
            InitializeMessanger();

            PropertyChanged += (s, e) =>
            {
                // Set currently selected node to null
                if (e.PropertyName.Equals("IsSelected"))
                {
                    if (IsSelected)
                    {
                        Controller.CurrentProfile = null;
                        Controller.CurrentTrafoCheck = null;
                        Controller.CurrentSelectionType = SelectionType.NoSelection;
                        MessengerInstance.Send(new ResetViewMessage(this, true));
                    }
                }
            };
        }

        /// <summary>
        /// Load profiles with all dependencies
        /// </summary>
        protected override void LoadChildren()
        {
            // Reload runs this on a thread-pool task. The query runs there, and the tree is
            // changed only inside the dispatcher callback.
            if (IsExpanded)
            {
                List<Profile> itemList;
                // load all items
                using (var context = new ToolboxDatabaseEntities())
                {
                    var profiles = context.Profiles.Where(p => p.IsTemplate.HasValue && p.IsTemplate.Value);
                    // check here for incoming filtering
                    if (filterParams != null)
                    {
                        // The builder can replace the query through the ref parameter, so its
                        // conditions are added to the template restriction.
                        DataFilterBuilder.BuildFilter(context, filterParams, ref profiles);
                    }

                    // Materialised while the context is still open. The UI callback then uses only
                    // this list.
                    itemList = profiles.ToList();
                    ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
                    {
                        lock (syncRoot)
                        {
                            foreach (var p in itemList)
                            {
                                // Profiles already shown are skipped by Id, and dummy children are
                                // left out because their ActualObject is null. Example: with
                                // children Ids 1 and 2 and a query returning 1, 2 and 3, only 3 is
                                // added.
                                if (Children.Where(c => c.ActualObject != null).Select(c => c.ActualObject).OfType<Profile>()
                                    .Any(c => c.Id == p.Id))
                                {
                                    continue;
                                }

                                Children.Add(new TemplateItemViewModel(this, this, p));
                            }
                        }
                    });
                }
            }
            else
            {
                // A collapsed node keeps exactly one dummy child, so the expander stays visible.
                // After Reload on a collapsed node, this branch restores it.
                if (!HasDummyChild)
                {
                    AddDummyChild();
                }
            }
        }

        /// <summary>
        /// Checks if profile is template and imports it
        /// </summary>
        /// <param name="profile">imported profile</param>
        private void CheckAndImportTemplate(Profile profile)
        {
            // While collapsed, nothing is added. The next expansion loads the template from the
            // database anyway.
            if (IsExpanded)
            {
                lock (syncRoot)
                {
                    // A null profile or a null IsTemplate is ignored. Unlike LoadChildren, this
                    // path does not check for an existing child with the same Id.
                    if (profile?.IsTemplate != null)
                    {
                        if (profile.IsTemplate.Value)
                        {
                            Children.Add(new TemplateItemViewModel(Root, this, profile));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Initialies the messanger
        /// </summary>
        private void InitializeMessanger()
        {
            // Uses the shared default messenger, so messages sent on Messenger.Default anywhere
            // reach this node.
            MessengerInstance = GalaSoft.MvvmLight.Messaging.Messenger.Default;

            MessengerInstance.Register(this, (NavigationMessage message) =>
            {
                // Only profile navigation messages are handled, and only Import and Remove act.
                // Other actions fall through.
                if (message.Type != NavigationTarget.Profile)
                {
                    return;
                }

                switch (message.Action)
                {
                    case NavigationAction.Import:
                        CheckAndImportTemplate(message.MasterProfile);
                        break;
                    case NavigationAction.Remove:
                        RemoveObject(message.MasterProfile);
                        break;
                }
            });

            MessengerInstance.Register<DataHandlingAction>(this, message =>
            {
                if (message == DataHandlingAction.Refresh)
                {
                    Reload();
                }
            });

            // The lambda parameter shadows the field, hence the explicit this.
            MessengerInstance.Register<IRibbonFilterParameterContainer>(this, filterParams =>
            {
                this.filterParams = filterParams;
                Reload();
            });
        }

        /// <summary>
        /// Reload all the items from database
        /// </summary>
        private async void Reload()
        {
            // Children is cleared synchronously under the lock before the background load starts,
            // so the old entries disappear at once.
            lock (syncRoot)
            {
                Children.Clear();
            }

            await Task.Run(() =>
            {
                LoadChildren();
            });
        }

        /// <summary>
        /// Remove the object from the treeview hierarcy
        /// </summary>
        /// <param name="profile">selected profile</param>
        private void RemoveObject(Profile profile)
        {
            // Matching is by Id, not by reference. Each child is expected to carry its Profile as
            // ActualObject.
            lock (syncRoot)
            {
                if (profile.IsTemplate != null)
                {
                    if (profile.IsTemplate.Value)
                    {
                        foreach (var child in Children)
                        {
                            var p = (Profile) child.ActualObject;

                            if (p.Id == profile.Id)
                            {
                                var index = Children.IndexOf(child);

                                // A neighbour is selected before removal whenever more than one
                                // child exists. Example: with three children, removing index 0
                                // selects index 1, and removing index 2 selects index 1. A single
                                // child is removed with no new selection. Every child's
                                // CanBeSelected is then set to false.
                                if (Children.Count > 1)
                                {
                                    if (index == 0)
                                    {
                                        Children.ElementAt(index + 1).IsSelected = true;
                                        foreach (var t in Children)
                                        {
                                            ((IProfileViewModel) t).CanBeSelected = false;
                                        }
                                    }
                                    else if (Children.Count >= 1)
                                    {
                                        Children.ElementAt(index - 1).IsSelected = true;
                                        foreach (var t in Children)
                                        {
                                            ((IProfileViewModel) t).CanBeSelected = false;
                                        }
                                    }
                                }

                                // The loop must stop right after Remove, because enumerating the
                                // collection further after changing it would throw.
                                Children.Remove(child);
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
}
