/*
 * Wizard dialog whose view model gets the profile controller, the workflow data service and the
 * designer from the caller; the finish button only closes the hosting window, so any work happens
 * in the view model.
 */
using System.Activities.Presentation;
using System.Windows;
using Peldetix.Toolbox.Extensibility;
using Peldetix.Toolbox.Module.Sequence.Common;
using Peldetix.Toolbox.Module.Sequence.ViewModel;

namespace Peldetix.Toolbox.Module.Sequence.View
{
    using IModuleController = Peldetix.Toolbox.Module.Profile.Common.IModuleController;

    /// <summary>
    /// Assistent für eine neue Sequenz: die Messeinstellungen (Wicklungssysteme je Kanal,
    /// Stufenschalter, Temperaturkorrektur) des aktuellen Profils.
    /// </summary>
    internal partial class SequenceGeneratorWizardControl : DialogControlBase
    {
        public SequenceGeneratorWizardControl(IModuleController profileController, IWorkflowDataService dataService, WorkflowDesigner designer)
        {
            InitializeComponent();
            DataContext = new SequenceGeneratorWizardControlModel(profileController, dataService, designer);
        }

        private void btnFinish_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window without setting a dialog result.
            Window.GetWindow(this).Close();
        }
    }
}
