/*
 * Describes a step that offers a view control and a check for whether it may close.
 */
using System.Windows.Controls;

namespace Peldetix.Toolbox.Library.Sequence
{
    public interface ISequence
    {
        bool CanClose();
        UserControl ControlView { get; }
    }
}
