using System.Activities.Presentation.PropertyEditing;

namespace Peldetix.Toolbox.Module.Sequence.Editors
{
    /// <summary>
    /// Inline editor for the TR test voltage ("Auto" or a voltage), from the shared resources.
    /// </summary>
    class TrUtestEditor : PropertyValueEditor
    {
        public TrUtestEditor()
        {
            InlineEditorTemplate = ResourceHelper.Instance.GetItem<System.Windows.DataTemplate>("trUtestEditorTemplate");
        }
    }
}
