/*
 * Property editor showing "tempCorrectionTemplate" inline. On a dialog request, it sends a
 * temperature-correction dialog through the MVVM Light default messenger instead of opening a
 * window.
 */
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Sequence.Editors.Misc;
using Peldetix.Toolbox.Module.Sequence.Editors.UI;
using System.Activities.Presentation.PropertyEditing;
using System.Windows;

namespace Peldetix.Toolbox.Module.Sequence.Editors
{
    class TempCorrectionEditor : DialogPropertyValueEditor
    {
        public TempCorrectionEditor()
        {
            InlineEditorTemplate = ResourceHelper.Instance.GetItem<System.Windows.DataTemplate>("tempCorrectionTemplate");
        }

        public override void ShowDialog(PropertyValue propertyValue, IInputElement commandSource)
        {
            base.ShowDialog(propertyValue, commandSource);

            var view = new MeasurementSettingsDialogView();
            // The dialog content is built from the value the property holds when the dialog opens.
            view.DialogContent.Content = ContentProvider.GetTempCorrectionTabContent(propertyValue.Value);

            // Shares ContentProvider's single settings dialog size.
            var size = ContentProvider.SettingsDialogSize;

            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new CustomContentDialog("Temperature Correction", size, view));
        }
    }
}
