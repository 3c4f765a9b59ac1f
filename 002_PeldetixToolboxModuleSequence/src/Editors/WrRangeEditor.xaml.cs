/*
 * A property value editor whose inline template is the "wrRangeEditorTemplate" DataTemplate,
 * fetched from ResourceHelper on construction.
 */
using System.Windows;
using System.Activities.Presentation.PropertyEditing;

namespace Peldetix.Toolbox.Module.Sequence.Editors
{
    class WrRangeEditor : PropertyValueEditor
    {
        public WrRangeEditor()
        {
            InlineEditorTemplate = ResourceHelper.Instance.GetItem<DataTemplate>("wrRangeEditorTemplate");
        }
    }
}
