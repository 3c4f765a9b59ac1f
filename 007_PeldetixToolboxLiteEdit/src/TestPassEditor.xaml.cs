/*
 * Property-grid editor that shows a text value as one of four radio buttons: pass, fail, other or
 * none. ResolveEditor checks the button that matches the item's current text, ignoring case, and
 * then binds Value to the item's Value, two-way unless the item is read-only. Checking a button
 * writes its lowercase constant into Value, and the binding carries that text back to the item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;

namespace Peldetix.Toolbox.Lite.Edit
{
    /// <summary>
    /// Interaction logic for TestPassEditor.xaml
    /// </summary>
    public partial class TestPassEditor : UserControl, ITypeEditor
    {
        public TestPassEditor()
        {
            InitializeComponent();

            // Each handler writes the lowercase constant, so a value read as "PASS" is stored as
            // "pass" once the user changes the selection.
            rbPass.Checked += (s, e) => Value = PASS;
            rbFail.Checked += (s, e) => Value = FAIL;
            rbOther.Checked += (s, e) => Value = OTHER;
            rbNone.Checked += (s, e) => Value = NONE;
        }

        /// <summary>
        /// Binds two-way by default, so a binding that does not set a mode still writes changes
        /// back.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof(string),
            typeof(TestPassEditor),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public const string FAIL = "fail";

        public const string OTHER = "other";

        public const string PASS = "pass";

        public const string NONE = "none";

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public FrameworkElement ResolveEditor(PropertyItem propertyItem)
        {
            var value = (string)((CustomPropertyItem)propertyItem).Value;

            // Null or "none" selects None, and matching ignores case; text that matches none of
            // the four leaves every button unchecked. The buttons are checked before the binding
            // exists, so their handlers only set a local Value, which SetBinding then replaces
            // with the item's stored text.
            if (((CustomPropertyItem)propertyItem).Value == null ||
                value.Equals(NONE, StringComparison.OrdinalIgnoreCase))
            {
                rbNone.IsChecked = true;
            }
            else if (value.Equals(PASS, StringComparison.OrdinalIgnoreCase))
            {
                rbPass.IsChecked = true;
            }
            else if (value.Equals(FAIL, StringComparison.OrdinalIgnoreCase))
            {
                rbFail.IsChecked = true;
            }
            else if (value.Equals(OTHER, StringComparison.OrdinalIgnoreCase))
            {
                rbOther.IsChecked = true;
            }

            // setup binding
            var binding = new System.Windows.Data.Binding("Value")
            {
                Source = propertyItem,
                Mode = propertyItem.IsReadOnly ? System.Windows.Data.BindingMode.OneWay : System.Windows.Data.BindingMode.TwoWay
            };

            System.Windows.Data.BindingOperations.SetBinding(this, ValueProperty, binding);

            // The control returns itself as the editor, now bound to this property item.
            return this;
        }
    }
}
