/*
 * Tree node for a transformer check's turn ratio measurement. Its parent's ActualObject must be a
 * Profile, cast once at construction; selecting the node stores that profile, the check and the
 * TRCheck selection type on the controller, then broadcasts a NavigatedTo message aimed at the
 * turn ratio view.
 */
using GalaSoft.MvvmLight.Messaging;

using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;

namespace Peldetix.Toolbox.Module.Data.ViewModel
{
    public class TrMeasurementTreeModel : BaseMeasurementTreeModel
    {
        public TrMeasurementTreeModel(TreeViewItemViewModel root, TreeViewItemViewModel parent, TrafoCheck trafoCheck) : base(root, parent, trafoCheck)
        {
            var p = (Profile) parent.ActualObject;

            Identifier = "Turn Ratio";

            OnSelectionAction = () => { NavigateTo(); };

            void NavigateTo()
            {
                Controller.CurrentProfile = p;
                Controller.CurrentTrafoCheck = trafoCheck;
                Controller.CurrentSelectionType = Common.SelectionType.TRCheck;

                Messenger.Default.Send(new NavigationMessage(this, p, trafoCheck, Library.Helpers.NavigationTarget.TurnRatio, NavigationAction.NavigatedTo));
            }
        }
    }
}
