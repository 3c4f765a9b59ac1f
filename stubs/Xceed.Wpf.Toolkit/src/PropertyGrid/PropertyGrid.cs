// Stand-in for the property grid of the Extended WPF Toolkit (Xceed.Wpf.Toolkit.PropertyGrid):
// the grid, the attribute, property items and editor contract 007 (Lite Edit) uses.
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace Xceed.Wpf.Toolkit.PropertyGrid
{
    /// <summary>
    /// Lists the browsable properties of SelectedObject, ordered by category and PropertyOrder, each as a
    /// name beside a text box bound to its value.
    /// </summary>
    public class PropertyGrid : ItemsControl
    {
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register(
            "SelectedObject", typeof(object), typeof(PropertyGrid),
            new PropertyMetadata(null, (d, e) => ((PropertyGrid)d).Fill(e.NewValue)));

        public object SelectedObject
        {
            get { return GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        }

        private void Fill(object selected)
        {
            Items.Clear();
            if (selected == null)
                return;
            var properties = TypeDescriptor.GetProperties(selected).Cast<PropertyDescriptor>()
                .Where(p => p.IsBrowsable)
                .OrderBy(p => p.Category)
                .ThenBy(p => p.Attributes.OfType<PropertyOrderAttribute>().Select(a => a.Order).FirstOrDefault());
            foreach (PropertyDescriptor property in properties)
            {
                var item = new PropertyItem();
                item.IsReadOnly = property.IsReadOnly;
                BindingOperations.SetBinding(item, PropertyItem.ValueProperty, new Binding(property.Name)
                {
                    Source = selected,
                    Mode = property.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay
                });
                var box = new TextBox { IsReadOnly = property.IsReadOnly };
                box.SetBinding(TextBox.TextProperty, new Binding("Value") { Source = item, Mode = BindingMode.TwoWay });
                var row = new DockPanel();
                var name = new TextBlock { Text = property.DisplayName, Width = 160, ToolTip = property.Description };
                DockPanel.SetDock(name, Dock.Left);
                row.Children.Add(name);
                row.Children.Add(box);
                item.Content = row;
                Items.Add(item);
            }
        }
    }

    /// <summary>One property of the edited object, with its value.</summary>
    public class PropertyItem : ContentControl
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
