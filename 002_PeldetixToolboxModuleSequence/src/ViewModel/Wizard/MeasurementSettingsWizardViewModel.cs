/*
 * Measurement-settings wizard model that starts from a new GlobalSettings root. It loads the
 * winding system choices for the profile that is current when it is constructed. It is a plain
 * class, so changes to its properties raise no notifications.
 */
using GalaSoft.MvvmLight;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Sequence.Statements;
using System.Collections.Generic;
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.Module.Sequence.ViewModel.Wizard
{
    internal class MeasurementSettingsWizardViewModel
    {
        private readonly IModuleController profileController;

        public MeasurementSettingsWizardViewModel(IModuleController profileController)
        {
            this.profileController = profileController;
            Root = new GlobalSettings();

            LoadWindingSystemSelectionSouce();
        }

        public IDictionary<WindingSystem, string> WsSelectionSource { get; private set; }

        public GlobalSettings Root { get; private set; }

        private void LoadWindingSystemSelectionSouce()
        {
            // CurrentProfile must be set when this runs. The list is loaded once here and is not
            // reloaded when the current profile changes later.
            var profileId = profileController.CurrentProfile.Id;
            WsSelectionSource = SelectionDataFactory.WindingSystemSelectionSource(profileId);
        }
    }
}
