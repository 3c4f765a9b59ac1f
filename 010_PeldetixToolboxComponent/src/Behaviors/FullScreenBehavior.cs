/*
 * Lets XAML switch a Window into or out of borderless, topmost, maximized mode by setting the
 * attached IsFullScreen flag. The change callback applies the window settings and re-subscribes a
 * PreviewKeyUp handler, which clears IsFullScreen when Escape is released and so runs the callback
 * again to restore the normal style. ExitFullScreenOnEscape has no change callback and is only
 * read when IsFullScreen changes, so it must already be set by then to take effect.
 */
using System.Windows;
using System.Windows.Input;

namespace Peldetix.Toolbox.Component.Behaviors
{
public static class FullScreenBehavior
    {
        public static readonly DependencyProperty IsFullScreenProperty =
            DependencyProperty.RegisterAttached(
                "IsFullScreen", typeof(bool), typeof(FullScreenBehavior),
                new PropertyMetadata(false, OnIsFullScreenPropertyChanged));
        private static void OnIsFullScreenPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // On anything other than a Window the flag is stored but nothing else happens.
            var window = d as Window;
            var value = (bool)e.NewValue;
            if (window != null)
            {
                window.WindowStyle = value ? WindowStyle.None : WindowStyle.SingleBorderWindow;
                window.Topmost = value;
                window.WindowState = value ? WindowState.Maximized : WindowState.Normal;
                // Removing first keeps at most one key handler on the window across repeated
                // toggles; delegates to the same static method compare equal, so this matches an
                // earlier add.
                window.RemoveHandler(UIElement.PreviewKeyUpEvent, new KeyEventHandler(OnPreviewKeyUp));
                // The handler is also attached when leaving full screen, but Escape then does
                // nothing because IsFullScreen is already false.
                if (GetExitFullScreenOnEscape(window))
                {
                    window.AddHandler(UIElement.PreviewKeyUpEvent, new KeyEventHandler(OnPreviewKeyUp));
                }
            }
        }
        static void OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Escape) && GetIsFullScreen(sender as Window))
            {
                SetIsFullScreen(sender as Window, false);
            }
        }
        public static bool GetIsFullScreen(UIElement element)
        {
            return (bool)element.GetValue(IsFullScreenProperty);
        }

        public static void SetIsFullScreen(UIElement element, bool value)
        {
            element.SetValue(IsFullScreenProperty, value);
        }
        public static readonly DependencyProperty ExitFullScreenOnEscapeProperty =
            DependencyProperty.RegisterAttached(
                "ExitFullScreenOnEscape", typeof(bool), typeof(FullScreenBehavior),
                new PropertyMetadata(false));

        public static bool GetExitFullScreenOnEscape(UIElement element)
        {
            return (bool)element.GetValue(ExitFullScreenOnEscapeProperty);
        }

        public static void SetExitFullScreenOnEscape(UIElement element, bool value)
        {
            element.SetValue(ExitFullScreenOnEscapeProperty, value);
        }

    }
}
