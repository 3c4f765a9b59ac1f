/*
 * Builds the inline editor of a property grid entry as a choice list over SelectionSource. It does
 * this by creating, through reflection, a choice editor type that is internal to the workflow
 * designer assembly. Each constructor fills SelectionSource first and then calls Initialize. This
 * order matters because the items binding captures the collection object itself. Items added to
 * that collection later still appear. A collection assigned later through the protected setter is
 * not seen until Initialize runs again.
 */
using System.Activities.Presentation;
using System.Activities.Presentation.PropertyEditing;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Peldetix.Toolbox.Module.Sequence.Editors
{
    abstract class SelectionEditorBase : PropertyValueEditor
    {
        public ObservableCollection<object> SelectionSource { get; protected set; }

        protected SelectionEditorBase()
        {
            SelectionSource = new ObservableCollection<object>();
            Initialize();
        }

        protected SelectionEditorBase(params object[] selectionSource)
        {
            SelectionSource = new ObservableCollection<object>(selectionSource);
            Initialize();
        }

        protected void Initialize()
        {
            // The type is resolved by its full name from the assembly that contains
            // WorkflowDesigner. Its dependency properties are read as public static fields
            // declared on its base type.
            var automatedChoiceEditorType = typeof(WorkflowDesigner).Assembly.GetType("System.Activities.Presentation.Internal.PropertyEditing.Automation.AutomatedChoiceEditor");
            var automationEditorType = new FrameworkElementFactory(automatedChoiceEditorType);

            if (SelectionSource != null)
            {
                var automationEditorItemsSourceProp = automatedChoiceEditorType.BaseType.GetField("ItemsSourceProperty", BindingFlags.Public | BindingFlags.Static);
                // The binding's Source is the collection instance present now, not a path, so it
                // points at this exact object.
                automationEditorType.SetBinding((DependencyProperty)automationEditorItemsSourceProp.GetValue(null), new Binding { Source = SelectionSource });
            }

            var itemTemplate = new FrameworkElementFactory(typeof(TextBlock))
            {
                Name = "part_TEXT_CUSTOM"
            };

            // Empty bindings bind to the item itself, so each choice shows its own text and is
            // rendered in itself as a font family.
            itemTemplate.SetBinding(TextBlock.TextProperty, new Binding());
            itemTemplate.SetBinding(TextBlock.FontFamilyProperty, new Binding());
            itemTemplate.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);

            var automationEditorItemTemplateProp = automatedChoiceEditorType.BaseType.GetField("ItemTemplateProperty", BindingFlags.Public | BindingFlags.Static);
            automationEditorType.SetValue((DependencyProperty)automationEditorItemTemplateProp.GetValue(null), new DataTemplate { VisualTree = itemTemplate });

            var automationEditorCursorProp = automatedChoiceEditorType.BaseType.GetField("ComboBoxLoadingCursorProperty", BindingFlags.Public | BindingFlags.Static);
            automationEditorType.SetValue((DependencyProperty)automationEditorCursorProp.GetValue(null), Cursors.Wait);

            var automationEditorValueProp = automatedChoiceEditorType.BaseType.GetField("ValueProperty", BindingFlags.Public | BindingFlags.Static);
            // Two-way binding to "Value" on the PropertyValue data context writes the chosen item
            // straight back to the edited property.
            automationEditorType.SetBinding((DependencyProperty)automationEditorValueProp.GetValue(null), new Binding("Value") { Mode = BindingMode.TwoWay });

            var template = new DataTemplate(typeof(FontFamily))
            {
                VisualTree = automationEditorType
            };

            InlineEditorTemplate = template;
        }
    }
}
