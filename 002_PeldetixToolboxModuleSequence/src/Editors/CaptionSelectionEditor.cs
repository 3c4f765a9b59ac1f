/*
 * Property value editors for four channel caption properties in the workflow designer. Each one
 * loads its inline template from resources under a channel-specific key. When its dialog opens, it
 * runs the base ShowDialog and then sends a CustomContentDialog titled "Mux" through the MvvmLight
 * default Messenger, sized by ContentProvider.MuxSettingsDialogSize. Whichever recipient handles
 * that message shows the mux settings view. A and B wrap the view in a plain UserControl, while C
 * and D host it in a MeasurementSettingsDialogView.
 */
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Sequence.Editors.Misc;
using Peldetix.Toolbox.Module.Sequence.Editors.UI;
using System.Activities.Presentation.PropertyEditing;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Peldetix.Toolbox.Module.Sequence.Editors
{
    internal static class CaptionSelectionEditor
    {
        internal class ChannelA : DialogPropertyValueEditor
        {
            public ChannelA()
            {
                InlineEditorTemplate = ResourceHelper.Instance.GetItem<DataTemplate>("captionSelectionChannelA");
            }

            public override void ShowDialog(PropertyValue propertyValue, IInputElement commandSource)
            {
                base.ShowDialog(propertyValue, commandSource);
                var ctrl = (Control)commandSource;
                // Only ChannelA sets DataContext to the edited PropertyValue, so bindings in the
                // mux view resolve against that property.
                var content = new UserControl
                {
                    DataContext = propertyValue,
                    Content = ContentProvider.MuxSettingsView
                };
                var sz = ContentProvider.MuxSettingsDialogSize;
                // Messenger.Default delivers only to recipients registered for
                // CustomContentDialog; with none registered, no dialog appears.
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new CustomContentDialog("Mux", sz, content));
            }
        }

        internal class ChannelB : DialogPropertyValueEditor
        {
            public ChannelB()
            {
                InlineEditorTemplate = ResourceHelper.Instance.GetItem<DataTemplate>("captionSelectionChannelB");
            }

            public override void ShowDialog(PropertyValue propertyValue, IInputElement commandSource)
            {
                base.ShowDialog(propertyValue, commandSource);
                // No DataContext is set here, so bindings in the view take whatever the hosting
                // element supplies.
                var content = new UserControl
                {
                    Content = ContentProvider.MuxSettingsView
                };
                var sz = ContentProvider.MuxSettingsDialogSize;
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new CustomContentDialog("Mux", sz, content));
            }
        }

        internal class ChannelC : DialogPropertyValueEditor
        {
            public ChannelC()
            {
                InlineEditorTemplate = ResourceHelper.Instance.GetItem<DataTemplate>("captionSelectionChannelC");
            }

            public override void ShowDialog(PropertyValue propertyValue, IInputElement commandSource)
            {
                base.ShowDialog(propertyValue, commandSource);
                var view = new MeasurementSettingsDialogView();
                // The mux view goes into the dialog view's DialogContent host, and the dialog view
                // itself is sent as the content.
                view.DialogContent.Content = ContentProvider.MuxSettingsView;
                var sz = ContentProvider.MuxSettingsDialogSize;
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new CustomContentDialog("Mux", sz, view));
            }
        }

        internal class ChannelD : DialogPropertyValueEditor
        {
            public ChannelD()
            {
                InlineEditorTemplate = ResourceHelper.Instance.GetItem<DataTemplate>("captionSelectionChannelD");
            }

            public override void ShowDialog(PropertyValue propertyValue, IInputElement commandSource)
            {
                base.ShowDialog(propertyValue, commandSource);
                var view = new MeasurementSettingsDialogView();
                view.DialogContent.Content = ContentProvider.MuxSettingsView;
                var sz = ContentProvider.MuxSettingsDialogSize;
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new CustomContentDialog("Mux", sz, view));
            }
        }
    }
}
