/*
 * Wizard host view model that keeps the profile controller, workflow data service and workflow
 * designer it receives. It builds the measurement-settings wizard view model from the profile
 * controller and exposes it as MainSettingsModel.
 */
using GalaSoft.MvvmLight;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Sequence.Common;
using Peldetix.Toolbox.Module.Sequence.ViewModel.Wizard;
using System.Activities.Presentation;

namespace Peldetix.Toolbox.Module.Sequence.ViewModel
{
    internal class SequenceGeneratorWizardControlModel : ViewModelBase
    {
        private readonly IModuleController profileController;
        private readonly IWorkflowDataService dataService;
        private readonly WorkflowDesigner designer;
        
        public SequenceGeneratorWizardControlModel(
            IModuleController profileController,
            IWorkflowDataService dataService,
            WorkflowDesigner designer)
        {
            this.profileController = profileController;
            this.dataService = dataService;
            this.designer = designer;
            // The wizard model reads the profile controller's current profile in its constructor,
            // so a current profile must exist before this object is created.
            MainSettingsModel = new MeasurementSettingsWizardViewModel(profileController);
        }

        public MeasurementSettingsWizardViewModel MainSettingsModel { get; private set; }
    }
}
