/*
 * A tree entry for the CT measurement of one trafo check. Selecting it sets the parent profile and
 * the check as current, then sends a NavigatedTo message that the main view answers with the CT
 * tab.
 */
using GalaSoft.MvvmLight.Messaging;

using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;

namespace Peldetix.Toolbox.Module.Data.ViewModel
{
    public class CtMeasurementTreeModel : BaseMeasurementTreeModel
    {
        public CtMeasurementTreeModel(TreeViewItemViewModel root, TreeViewItemViewModel parent, TrafoCheck trafoCheck) : base(root, parent, trafoCheck)
        {
            // A parent that does not hold a Profile throws an InvalidCastException here.
            var p = (Profile) parent.ActualObject;

            Identifier = "CT";

            OnSelectionAction = () => { NavigateTo(); };

            void NavigateTo()
            {
                Controller.CurrentProfile = p;
                Controller.CurrentTrafoCheck = trafoCheck;
                // This is set before the send, since the main view picks the tab from the current
                // selection type.
                Controller.CurrentSelectionType = Common.SelectionType.CTCheck;

                Messenger.Default.Send(new NavigationMessage(this, p, trafoCheck, Library.Helpers.NavigationTarget.CT, NavigationAction.NavigatedTo));
            }
        }
    }
}
