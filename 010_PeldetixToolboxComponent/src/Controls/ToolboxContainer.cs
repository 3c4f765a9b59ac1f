/*
 * A ContentControl with an extra HeaderText value of any type, drawn by the type-keyed default
 * style that the static constructor selects.
 */
using System.Windows;
using System.Windows.Controls;

namespace Peldetix.Toolbox.Component.Controls
{
    public class ToolboxContainer : ContentControl
    {
        public static readonly DependencyProperty HeaderTextProperty = DependencyProperty.Register(
            "HeaderText", typeof(object), typeof(ToolboxContainer));

        public object HeaderText
        {
            get { return GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
        }


        static ToolboxContainer()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToolboxContainer), new FrameworkPropertyMetadata(typeof(ToolboxContainer)));
        }
    }
}
