/*
 * Property editor that shows the "demagChannelSelectionTemplate" DataTemplate inline, taken from
 * the ResourceHelper dictionary at construction.
 */
using System.Activities.Presentation.PropertyEditing;

namespace Peldetix.Toolbox.Module.Sequence.Editors
{
    class DemagChannelSelectionEditor : PropertyValueEditor
    {
        public DemagChannelSelectionEditor()
        {
            InlineEditorTemplate = ResourceHelper.Instance.GetItem<System.Windows.DataTemplate>("demagChannelSelectionTemplate");
        }
    }
}
