/*
 * Wraps one sequence instance: it builds an ApplicationView for the given id, bound to an
 * ApplicationViewModel over the profile controller, and hands the close check on to that view
 * model.
 */
using System.Windows.Controls;
using Peldetix.Toolbox.Library.Sequence;
using Peldetix.Toolbox.Module.Sequence.Editors;
using Peldetix.Toolbox.Module.Sequence.View;
using Peldetix.Toolbox.Module.Sequence.ViewModel;
using Peldetix.Toolbox.Module.Profile.Common;

namespace Peldetix.Toolbox.Module.Sequence
{
    public class SequenceController : ISequence
    {
        private readonly ResourceHelper instance;
        private readonly string id;

        public SequenceController(string id, IModuleController profileController)
        {
            // If id is null or empty or profileController is null, nothing is assigned, so both
            // fields and ControlView stay null.
            if (!string.IsNullOrEmpty(id) && profileController != null)
            {
                this.instance = ResourceHelper.Instance;
                this.id = id;

                ControlView = new ApplicationView(id) { DataContext = new ApplicationViewModel(profileController) };
            }
        }

        public UserControl ControlView
        {
            get;
            private set;
        }

        /// <summary>
        /// Finally close sequence controller and application view.
        /// </summary>
        /// <returns>true, if command was successful - otherwise false.</returns>
        public bool CanClose()
        {
            // Relies on the constructor having set DataContext to an ApplicationViewModel, and
            // leaves the close decision to it.
            ApplicationViewModel app = (ApplicationViewModel)this.ControlView.DataContext;
            return app.CanClose();
        }
    }
}
