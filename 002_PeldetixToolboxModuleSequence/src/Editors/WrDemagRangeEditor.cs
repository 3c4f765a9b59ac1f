/*
 * Property editor that uses ResourceHelper's "wrDemagRangeEditorTemplate" entry as its inline
 * DataTemplate.
 */
using System.Activities.Presentation.PropertyEditing;

namespace Peldetix.Toolbox.Module.Sequence.Editors
{
    class WrDemagRangeEditor : PropertyValueEditor
    {
        public WrDemagRangeEditor()
        {
            InlineEditorTemplate = ResourceHelper.Instance.GetItem<System.Windows.DataTemplate>("wrDemagRangeEditorTemplate");
        }
    }
}
