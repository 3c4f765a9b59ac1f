/*
 * Base tree node for one measurement under a test. It keeps the TrafoCheck it was built for and
 * takes its profile from the parent node. Each time the node becomes selected, it runs an optional
 * action that derived nodes set, along with Identifier. Nothing runs on selection while that
 * action is null.
 */
using System;
using System.ComponentModel;
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.Module.Data.ViewModel
{
    public class BaseMeasurementTreeModel : TreeViewItemViewModel
    {
        private readonly TrafoCheck trafoCheck;

        public BaseMeasurementTreeModel(TreeViewItemViewModel root, TreeViewItemViewModel parent, TrafoCheck trafoCheck) : base(root, parent, true)
        {
            this.trafoCheck = trafoCheck;
            // ActualObject is null when the parent's object is not a Profile.
            ActualObject = parent.ActualObject as Profile;
            PropertyChanged += BaseMeasurementTreeModelPropertyChanged;
        }

        public string Identifier { get; protected set; }

        public TrafoCheck Master => trafoCheck;

        protected Action OnSelectionAction { get; set; }

        private void BaseMeasurementTreeModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("IsSelected", StringComparison.Ordinal))
            {
                // Selection action invocation
                if (OnSelectionAction != null && IsSelected)
                {
                    OnSelectionAction.Invoke();
                }
            }
        }
    }
}
