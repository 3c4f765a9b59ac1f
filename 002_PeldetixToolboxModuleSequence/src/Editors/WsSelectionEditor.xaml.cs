/*
 * A property value editor whose inline template is the "wsSelectionTemplate" DataTemplate, fetched
 * from ResourceHelper on construction.
 */
using System.Windows;
using System.Activities.Presentation.PropertyEditing;

namespace Peldetix.Toolbox.Module.Sequence.Editors
{
    class WsSelectionEditor : PropertyValueEditor
    {
        public WsSelectionEditor()
        {
            InlineEditorTemplate = ResourceHelper.Instance.GetItem<DataTemplate>("wsSelectionTemplate");
        }
    }
}
