/*
 * Property editor using the "atosDeviceSelectionTemplate" DataTemplate from ResourceHelper's
 * dictionary as its inline editor.
 */
using System.Activities.Presentation.PropertyEditing;

namespace Peldetix.Toolbox.Module.Sequence.Editors
{
    class DemagDeviceEditor : PropertyValueEditor
    {
        public DemagDeviceEditor()
        {
            InlineEditorTemplate = ResourceHelper.Instance.GetItem<System.Windows.DataTemplate>("atosDeviceSelectionTemplate");
        }
    }
}
