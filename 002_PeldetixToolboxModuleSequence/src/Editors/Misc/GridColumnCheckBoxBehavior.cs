/*
 * Turns a check box in a data grid column header into a set-all switch for that column of the auto
 * measurement DataTable. Checking or unchecking it writes the value to every row. A change in that
 * column recomputes the header state, which is checked when at least one row is true. Handlers are
 * detached around each programmatic write so that the two directions do not trigger each other.
 */
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;

using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Module.Sequence.Design;

using AutoMeasurement = Peldetix.Toolbox.Module.Sequence.Statements.WrAutoMeasurement;

namespace Peldetix.Toolbox.Module.Sequence.Editors.Misc
{
    public class GridColumnCheckBoxBehavior : Behavior<CheckBox>
    {
        DataTable dataSource = null;
        string column = null;

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.IsChecked = true;

            // The header's content string names the column. It is matched against column captions
            // and used as the field name in rows.
            column = (string)UiHelper.FindVisualParent<DataGridColumnHeader>(AssociatedObject).Content;
            var data = (WrAutoMeasurementDesign)UiHelper.FindVisualParent<DataGrid>(AssociatedObject).DataContext;
            var sequence = (AutoMeasurement)data.ModelItem.GetCurrentValue();
            dataSource = sequence.Data;

            SetIsChecked();

            AssociatedObject.Checked -= AssociatedObject_Checked;
            AssociatedObject.Checked += AssociatedObject_Checked;
            AssociatedObject.Unchecked += AssociatedObject_Unchecked;

            dataSource.ColumnChanged += dataSource_ColumnChanged;
        }

        private void dataSource_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // The comparison uses the column's Caption, which equals ColumnName only when left at
            // its default or set to the same text.
            if (e.Column.Caption.Equals(column))
            {
                SetIsChecked();
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.Checked -= AssociatedObject_Checked;
            AssociatedObject.Unchecked -= AssociatedObject_Unchecked;

            dataSource.ColumnChanged -= dataSource_ColumnChanged;
        }

        void AssociatedObject_Checked(object sender, RoutedEventArgs e)
        {
            SetValues(true);
        }

        void AssociatedObject_Unchecked(object sender, RoutedEventArgs e)
        {
            SetValues(false);
        }

        void SetIsChecked()
        {
            // Detaching Checked keeps the IsChecked assignment below from re-entering SetValues
            // and overwriting every row. It is re-attached once the assignment is done.
            AssociatedObject.Checked -= AssociatedObject_Checked;

            var checkBoxes = dataSource.Rows
                .Cast<DataRow>()
                .Select(r => r.Field<bool>(column))
                .ToList();

            // For example, rows true, false, false give checked, while all false or no rows give
            // unchecked.
            AssociatedObject.IsChecked = checkBoxes.Any(b => b);

            AssociatedObject.Checked += AssociatedObject_Checked;
        }

        private void SetValues(bool value)
        {
            // ColumnChanged is unsubscribed while the rows are written, so SetIsChecked runs once
            // at the end instead of once per row.
            dataSource.ColumnChanged -= dataSource_ColumnChanged;

            foreach (var dataRow in dataSource.Rows)
            {
                ((DataRow)dataRow).SetField(column, value);
            }

            dataSource.ColumnChanged += dataSource_ColumnChanged;

            SetIsChecked();

            AssociatedObject.Checked -= AssociatedObject_Checked;
            AssociatedObject.Checked += AssociatedObject_Checked;
        }
    }
}
