/*
 * Code-behind for a user control whose constructor only loads its XAML content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Peldetix.Toolbox.Module.Sequence.Editors.UI
{
    /// <summary>
    /// Interaction logic for MeasurementSettingsDialogView.xaml
    /// </summary>
    public partial class MeasurementSettingsDialogView : UserControl
    {
        public MeasurementSettingsDialogView()
        {
            InitializeComponent();
        }
    }
}
