// Stand-in for the property grid of the Extended WPF Toolkit (Xceed.Wpf.Toolkit.PropertyGrid):
// the attribute, property items and editor contract 007 (Lite Edit) uses.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit.PropertyGrid
{
    /// <summary>One property of the edited object, with its value.</summary>
    public class PropertyItem : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(object), typeof(PropertyItem),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public bool IsReadOnly { get; set; }

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }

    public class CustomPropertyItem : PropertyItem
    {
    }
}

namespace Xceed.Wpf.Toolkit.PropertyGrid.Attributes
{
    /// <summary>Order of a property within its category.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; }
    }
}

namespace Xceed.Wpf.Toolkit.PropertyGrid.Editors
{
    /// <summary>An editor control for one property item.</summary>
    public interface ITypeEditor
    {
        FrameworkElement ResolveEditor(PropertyItem propertyItem);
    }
}
