/*
 * Keeps a TextBox scrolled to its end: while the attached ScrollToEndOnChange flag is true, every
 * TextChanged event calls ScrollToEnd.
 */
using System.Windows;
using System.Windows.Controls;

namespace Peldetix.Toolbox.Component.Behaviors
{
    public static class ScrollBehavior
    {
        public static readonly DependencyProperty ScrollToEndOnChangeProperty = DependencyProperty.RegisterAttached("ScrollToEndOnChange", typeof(bool), typeof(ScrollBehavior), new FrameworkPropertyMetadata(OnScrollToEndPropertyChanged));

        public static void SetScrollToEndOnChange(DependencyObject element, bool value)
        {
            element.SetValue(ScrollToEndOnChangeProperty, value);
        }

        public static bool GetScrollToEndOnChange(DependencyObject element)
        {
            return (bool)element.GetValue(ScrollToEndOnChangeProperty);
        }

        public static void OnScrollToEndPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The flag only works on a TextBox, because tb is used without a null check.
            var tb = d as TextBox;
            // The new value is read back from the element; since the callback runs only on an
            // actual change, the handler is added once when the flag turns true and removed when
            // it turns false.
            if ((bool)d.GetValue(ScrollBehavior.ScrollToEndOnChangeProperty))
            {
                tb.TextChanged += tb_TextChanged;
            }
            else
            {
                tb.TextChanged -= tb_TextChanged;
            }
        }

        private static void tb_TextChanged(object sender, TextChangedEventArgs e)
        {
            (sender as TextBox).ScrollToEnd();
        }
    }
}
