/*
 * Hides the close button of the window it is attached to while it stays attached, handing the work
 * to CloseButtonHider and showing the button again on detach.
 */
using Peldetix.Toolbox.Library.Windows;
using System.Windows;
using i = System.Windows.Interactivity;

namespace Peldetix.Toolbox.Component.Behaviors
{
    public sealed class HideCloseButtonBehaiviour : i.Behavior<Window>
    {
        private CloseButtonHider hider;

        protected override void OnAttached()
        {
            hider = new CloseButtonHider(AssociatedObject);
            hider.Hide();
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            hider.Show();
            base.OnDetaching();
        }
    }
}
