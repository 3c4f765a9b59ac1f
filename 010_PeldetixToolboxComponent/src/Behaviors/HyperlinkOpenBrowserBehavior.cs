/*
 * Opens a Hyperlink's target through Process.Start, so the operating system's default handler for
 * the URI opens it and WPF does not navigate.
 */
using System.Diagnostics;
using System.Windows.Documents;
using System.Windows.Interactivity;
using System.Windows.Navigation;

namespace Peldetix.Toolbox.Component.Behaviors
{
    public class HyperlinkOpenBrowserBehavior : Behavior<Hyperlink>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.RequestNavigate += this.AssociatedObject_RequestNavigate;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.RequestNavigate -= this.AssociatedObject_RequestNavigate;
        }

        private void AssociatedObject_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // A null Uri leaves the event unhandled so normal navigation proceeds.
            if (e.Uri != null)
            {
                Process.Start(e.Uri.ToString());
                // Marking the event handled stops it from being routed further.
                e.Handled = true;
            }
        }
    }
}
