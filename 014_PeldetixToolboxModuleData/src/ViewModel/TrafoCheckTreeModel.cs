/*
 * Tree node for one test (TrafoCheck) under a profile node. Its ActualObject is the parent's
 * profile, while TrafoCheckObject holds the test itself. On expansion, it asks the database which
 * result header kinds exist and adds one measurement child per kind (TR, WR, CT, CAPO), gated by
 * ribbon settings and skipping kinds already present. It listens on the default messenger: a
 * removal message for a result kind drops the matching children, removal of this test unregisters
 * the node, and a winding-resistance update rebuilds the children or adds a dummy child. Selecting
 * the node publishes the profile and test to the Controller and sends a select message.
 */
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Data.Common;
using System.ComponentModel;
using System.Linq;

namespace Peldetix.Toolbox.Module.Data.ViewModel
{
    public class TrafoCheckTreeModel : TreeViewItemViewModel
    {
        private readonly Profile profile;
        /// <summary>
        /// Shared by all instances and read on every expansion, so a settings change applies the
        /// next time a node is expanded.
        /// </summary>
        private static readonly Properties.Settings settings = Properties.Settings.Default;

        public TrafoCheckTreeModel(TreeViewItemViewModel root, TreeViewItemViewModel parent, TrafoCheck trafoCheck) : base(root, parent, true)
        {
            // Null when the parent's object is not a Profile. The controller then receives a null
            // profile on selection.
            profile = parent.ActualObject as Profile;
            TrafoCheckObject = trafoCheck;
            ActualObject = profile;
            PropertyChanged += TrafoCheckTreeModelPropertyChanged;

            // Both registrations stay until a TrafoCheck remove message for this test arrives.
            Messenger.Default.Register<NavigationMessage>(this, OnNavigationMessageReceived);
            Messenger.Default.Register<WrResultUpdateMessage>(this, OnWrResultUpdateMessage);
        }

        public string CheckName => TrafoCheckObject.Date.ToString();

        public TrafoCheck TrafoCheckObject { get; }

        protected override void LoadChildren()
        {
            if (IsExpanded)
            {
                using (var context = new ToolboxDatabaseEntities())
                {
                    // A single query returns four existence flags instead of loading the header
                    // collections. Nothing is loaded if the test is no longer in the database.
                    var queryResult = context.TrafoChecks.Where(tc => tc.Id == TrafoCheckObject.Id)
                        .Select(tc => new
                        {
                            HasTr = tc.TRHeaders.Any(),
                            HasWr = tc.WRHeaders.Any(),
                            HasCt = tc.CTHeaders.Any(),
                            HasCapo = tc.CAPOHeaders.Any()
                        }).SingleOrDefault();
                    if (queryResult == null)
                    {
                        return;
                    }
                    // load corresponding (WR/TR/CAPO/CT) header
                    ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
                    {
                        // The existence flags are captured in the closure, so the UI callback does
                        // not touch the disposed context.
                        lock (syncRoot)
                        {
                            // load tr header in case of showing is deactivated
                            if (!settings.RibbonShowTrResults && queryResult.HasTr)
                            {
                                // All over an empty sequence is true, so the first TR child is
                                // added. On a repeated expansion, the existing child with the same
                                // Master, compared by reference to TrafoCheckObject, blocks a
                                // duplicate.
                                if (Children.OfType<TrMeasurementTreeModel>().All(c => (c as TrMeasurementTreeModel)?.Master != TrafoCheckObject))
                                {
                                    Children.Add(new TrMeasurementTreeModel(Root, this, TrafoCheckObject));
                                }
                            }

                            // load wr header in case of showing is deactivated
                            if (!settings.RibbonShowWrResults && queryResult.HasWr)
                            {
                                if (Children.OfType<WrMeasurementTreeModel>()
                                    .All(c => (c as WrMeasurementTreeModel)?.Master != TrafoCheckObject))
                                {
                                    Children.Add(new WrMeasurementTreeModel(Root, this, TrafoCheckObject));
                                }
                            }
                            // CT and CAPO children are gated by the winding-resistance setting
                            // rather than a setting of their own. Each still needs its own headers
                            // to exist.
                            if (!settings.RibbonShowWrResults && queryResult.HasCt)
                            {
                                if (Children.OfType<CtMeasurementTreeModel>().All(c => (c as CtMeasurementTreeModel)?.Master != TrafoCheckObject))
                                {
                                    Children.Add(new CtMeasurementTreeModel(Root, this, TrafoCheckObject));
                                }
                            }
                            if (!settings.RibbonShowWrResults && queryResult.HasCapo)
                            {
                                if (Children.OfType<CAPOMeasurementTreeModel>()
                                    .All(c => (c as CAPOMeasurementTreeModel)?.Master != TrafoCheckObject))
                                {
                                    Children.Add(new CAPOMeasurementTreeModel(Root, this, TrafoCheckObject));
                                }
                            }
                        }
                    });
                }
            }
        }

        private void OnNavigationMessageReceived(NavigationMessage m)
        {
            // Messages without a TrafoCheck selection object, or for another test compared by Id,
            // are ignored.
            var tc = m.SelectionObject as TrafoCheck;
            if (tc != null && tc.Id == TrafoCheckObject.Id)
            {
                // Matches are collected first and removed after the switch, so Children is not
                // changed while OfType enumerates it.
                var itemsToBeDeleted = new System.Collections.Generic.List<TreeViewItemViewModel>();

                switch (m.Type)
                {
                    case NavigationTarget.TrafoCheck:
                        {
                            switch (m.Action)
                            {
                                // Only removal of this test is handled here. The node drops every
                                // messenger registration and its selection handler but keeps its
                                // children.
                                case NavigationAction.Remove:
                                    {
                                        // we unregister from this message, because this treemodel is going to be
                                        // deleted
                                        Messenger.Default.Unregister(this);
                                        PropertyChanged -= TrafoCheckTreeModelPropertyChanged;
                                        break;
                                    }
                            }
                            break;
                        }
                    case NavigationTarget.TurnRatio:
                        {
                            switch (m.Action)
                            {
                                case NavigationAction.Remove:
                                    {
                                        // Every TR child is removed, whatever its Master. Other
                                        // actions for this target do nothing.
                                        itemsToBeDeleted.AddRange(Children.OfType<TrMeasurementTreeModel>());
                                        break;
                                    }
                            }
                            break;
                        }
                    case NavigationTarget.WindingResistance:
                        {
                            switch (m.Action)
                            {
                                case NavigationAction.Remove:
                                    {
                                        itemsToBeDeleted.AddRange(Children.OfType<WrMeasurementTreeModel>());
                                        break;
                                    }
                            }
                            break;
                        }
                    case NavigationTarget.CT:
                        {
                            switch (m.Action)
                            {
                                case NavigationAction.Remove:
                                    {
                                        itemsToBeDeleted.AddRange(Children.OfType<CtMeasurementTreeModel>());
                                        break;
                                    }
                            }
                            break;
                        }
                    case NavigationTarget.CAPO:
                        {
                            switch (m.Action)
                            {
                                case NavigationAction.Remove:
                                    {
                                        itemsToBeDeleted.AddRange(Children.OfType<CAPOMeasurementTreeModel>());
                                        break;
                                    }
                            }
                            break;
                        }
                }

                // Removes the collected children. The list stays empty for the TrafoCheck target
                // and for actions other than Remove.
                itemsToBeDeleted.ForEach(x => { Children.Remove(x); });
            }
        }

        private void OnWrResultUpdateMessage(WrResultUpdateMessage m)
        {
            // Matched by Id, so a different entity instance of the same test still triggers the
            // update.
            if (m.CurrentCheckObj.Id == TrafoCheckObject.Id)
            {
                ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
                {
                    if (IsExpanded)
                    {
                        // If the node is expanded and has no WR child yet, it collapses and
                        // expands again so its children are built anew, including the new WR
                        // header.
                        if (!Children.Any(c => c is WrMeasurementTreeModel))
                        {
                            CollapseAll();
                            ExpandAll();
                            return;
                        }
                    }

                    // In every other case, whether collapsed or already holding a WR child, a
                    // dummy child is added.
                    AddDummyChild();
                });
            }
        }

        private void TrafoCheckTreeModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("IsSelected"))
            {
                if (IsSelected)
                {
                    // The controller is updated with profile, selection type and test before the
                    // select message is sent, so receivers can read the new state.
                    Controller.CurrentProfile = profile;
                    Controller.CurrentSelectionType = SelectionType.TrafoCheck;
                    Controller.CurrentTrafoCheck = TrafoCheckObject;
                    Messenger.Default.Send(new NavigationMessage(this, profile, TrafoCheckObject,
                        NavigationTarget.TrafoCheck, NavigationAction.Select));
                }
            }
        }
    }
}
