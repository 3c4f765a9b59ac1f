/*
 * Attaches to a TextBlock and runs only the base attach logic, adding no behavior.
 */
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Peldetix.Toolbox.Component.Behaviors
{
    public class TextBoxAutoScrollDownBehavior : Behavior<TextBlock>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
        }
    }
}
