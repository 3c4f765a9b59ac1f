/*
 * Code-behind for a wizard page view, whose constructor only loads the XAML-defined content
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace Peldetix.Toolbox.Module.Sequence.View.WizardParts
{
    /// <summary>
    /// Interaction logic for MeasurementSettingsWizardView.xaml
    /// </summary>
    internal partial class MeasurementSettingsWizardView : UserControl
    {
        public MeasurementSettingsWizardView()
        {
            InitializeComponent();
        }
    }
}
