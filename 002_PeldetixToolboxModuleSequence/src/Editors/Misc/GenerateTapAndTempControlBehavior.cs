/*
 * Fills the tap changer and temperature correction placeholders of the measurement settings wizard
 * view with tab contents from ContentProvider, each bound to the matching part of the view model's
 * Root. The contents are set once: at attach time if a data context already exists, otherwise on
 * the first data context change.
 */
using System.Windows;
using System.Windows.Interactivity;
using Peldetix.Toolbox.Module.Sequence.View.WizardParts;
using Peldetix.Toolbox.Module.Sequence.ViewModel.Wizard;

namespace Peldetix.Toolbox.Module.Sequence.Editors.Misc
{
    /// <summary>
    /// Behavior for loading the tap and temp correction content.
    /// </summary>
    class GenerateTapAndTempControlBehavior : Behavior<MeasurementSettingsWizardView>
    {
        #region Methods

        protected override void OnAttached()
        {
            base.OnAttached();

            if(AssociatedObject.DataContext != null)
            {
                SetContents();
            }
            else
            {
                AssociatedObject.DataContextChanged += AssociatedObject_DataContextChanged;
            }
        }

        private void AssociatedObject_DataContextChanged(object                           sender,
                                                         DependencyPropertyChangedEventArgs e)
        {
            SetContents();
            // The handler removes itself after the first change, so a later data context swap does
            // not build the contents again.
            AssociatedObject.DataContextChanged -= AssociatedObject_DataContextChanged;
        }

        private void SetContents()
        {
            var model = (MeasurementSettingsWizardViewModel)this.AssociatedObject.DataContext;
            AssociatedObject.cpTapChanger.Content = ContentProvider.GetTapChangerTabContent(model.Root.TapChanger);
            AssociatedObject.cpTempCorrection.Content = ContentProvider.GetTempCorrectionTabContent(model.Root.TempCorrection);
        }
        #endregion
    }
}
