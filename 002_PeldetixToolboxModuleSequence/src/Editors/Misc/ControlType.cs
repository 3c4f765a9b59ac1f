/*
 * Kinds of editor control: None, WsSelectionCombo or TapSelectionCombo.
 */
namespace Peldetix.Toolbox.Module.Sequence.Editors.Misc
{
    internal enum ControlType
    {
        None, WsSelectionCombo, TapSelectionCombo
    }
}
