/*
 * A tree entry for the CAPO measurement of one trafo check. Selecting it makes the parent profile,
 * the check and the CAPOCheck selection type current, then sends a NavigatedTo message. The main
 * view answers that message by opening the CAPO tab.
 */
using GalaSoft.MvvmLight.Messaging;

using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;

namespace Peldetix.Toolbox.Module.Data.ViewModel
{
    public class CAPOMeasurementTreeModel : BaseMeasurementTreeModel
    {
        public CAPOMeasurementTreeModel(TreeViewItemViewModel root, TreeViewItemViewModel parent, TrafoCheck trafoCheck) : base(root, parent, trafoCheck)
        {
            // A parent that does not hold a Profile throws an InvalidCastException here.
            var p = (Profile) parent.ActualObject;

            Identifier = "CAPO";

            OnSelectionAction = () => { NavigateTo(); };

            void NavigateTo()
            {
                Controller.CurrentProfile = p;
                Controller.CurrentTrafoCheck = trafoCheck;
                Controller.CurrentSelectionType = Common.SelectionType.CAPOCheck;

                Messenger.Default.Send(new NavigationMessage(this, p, trafoCheck, Library.Helpers.NavigationTarget.CAPO, NavigationAction.NavigatedTo));
            }
        }
    }
}
