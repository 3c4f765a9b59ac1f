/*
 * Property editor whose inline editor is the "tapSelectionTemplate" DataTemplate fetched from
 * ResourceHelper.
 */
using System.Activities.Presentation.PropertyEditing;

namespace Peldetix.Toolbox.Module.Sequence.Editors
{
    class TapSelectionEditor : PropertyValueEditor
    {
        public TapSelectionEditor()
        {
            InlineEditorTemplate = ResourceHelper.Instance.GetItem<System.Windows.DataTemplate>("tapSelectionTemplate");
        }
    }
}
