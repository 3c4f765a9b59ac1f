/*
 * Property editor that shows "measurementModeTemplate" inline. When its dialog is requested, it
 * does not open a window itself but sends a measurement-mode dialog over the MVVM Light default
 * messenger.
 */
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Sequence.Editors.Misc;
using Peldetix.Toolbox.Module.Sequence.Editors.UI;
using System.Activities.Presentation.PropertyEditing;
using System.Windows;

namespace Peldetix.Toolbox.Module.Sequence.Editors
{

    class MeasurementModeEditor : DialogPropertyValueEditor
    {
        public MeasurementModeEditor()
        {
            InlineEditorTemplate = ResourceHelper.Instance.GetItem<System.Windows.DataTemplate>("measurementModeTemplate");
        }

        public override void ShowDialog(PropertyValue propertyValue, IInputElement commandSource)
        {
            base.ShowDialog(propertyValue, commandSource);

            // The dialog body is built from the property's value at the moment the dialog opens.
            var view = new MeasurementSettingsDialogView();
            view.DialogContent.Content = ContentProvider.GetMeasurementModeTabContent(propertyValue.Value);

            // All settings dialogs share one size from ContentProvider.
            var size = ContentProvider.SettingsDialogSize;

            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new CustomContentDialog("WR Measurement Mode", size, view));
        }
    }
}
