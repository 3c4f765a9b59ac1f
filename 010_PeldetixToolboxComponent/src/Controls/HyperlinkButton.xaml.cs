/*
 * A Button subclass that adds three brush properties for a link-like look: a normal color (blue by
 * default), a mouse-over foreground (red) and a pressed foreground (dark red). The brushes take
 * effect only where the control's style template uses them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Peldetix.Toolbox.Component.Controls
{
    public class HyperlinkButton : Button
    {
        public static DependencyProperty HyperlinkColorProperty = DependencyProperty.Register("HyperlinkColor", typeof(Brush), typeof(HyperlinkButton), new PropertyMetadata(Brushes.Blue));
        /// <summary>
        /// The field name differs from the registered name "MouseOverForeground"; bindings and
        /// setters in XAML use the registered name.
        /// </summary>
        public static DependencyProperty IsMouseOverForegroundProperty = DependencyProperty.Register("MouseOverForeground", typeof(Brush), typeof(HyperlinkButton), new FrameworkPropertyMetadata(Brushes.Red));
        public static DependencyProperty IsPressedForegroundProperty = DependencyProperty.Register("MouseDownForeground", typeof(Brush), typeof(HyperlinkButton), new FrameworkPropertyMetadata(Brushes.DarkRed));


        public Brush HyperlinkColor
        {
            get { return (Brush)GetValue(HyperlinkColorProperty); }
            set { SetValue(HyperlinkColorProperty, value); }
        }

        public Brush MouseOverForeground
        {
            get { return (Brush)GetValue(IsMouseOverForegroundProperty); }
            set { SetValue(IsMouseOverForegroundProperty, value); }
        }


        public Brush MouseDownForeground
        {
            get { return (Brush)GetValue(IsPressedForegroundProperty); }
            set { SetValue(IsPressedForegroundProperty, value); }
        }

        /// <summary>
        /// Makes the control look up its default style by the HyperlinkButton type key, not by
        /// Button's, so a theme style for this type applies.
        /// </summary>
        static HyperlinkButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HyperlinkButton), new FrameworkPropertyMetadata(typeof(HyperlinkButton)));
        }
    }
}
