/*
 * Property editor whose inline editor is the "demagCaptionSelectionTemplate" DataTemplate, fetched
 * from ResourceHelper's shared dictionary when constructed.
 */
using System.Activities.Presentation.PropertyEditing;

namespace Peldetix.Toolbox.Module.Sequence.Editors
{
    public class DemagCaptionSelectionEditor : PropertyValueEditor
    {
        public DemagCaptionSelectionEditor()
        {
            InlineEditorTemplate = ResourceHelper.Instance.GetItem<System.Windows.DataTemplate>("demagCaptionSelectionTemplate");
        }
    }
}
