/*
 * Property editor taking its inline editor from the "tapChannelSelectionTemplate" entry of
 * ResourceHelper's dictionary at construction.
 */
using System.Activities.Presentation.PropertyEditing;

namespace Peldetix.Toolbox.Module.Sequence.Editors
{
    class TapChangerChannelSelectionEditor : PropertyValueEditor
    {
        public TapChangerChannelSelectionEditor()
        {
            InlineEditorTemplate = ResourceHelper.Instance.GetItem<System.Windows.DataTemplate>("tapChannelSelectionTemplate");
        }
    }
}
