// Stand-in for DevExpress.XtraGrid (DevExpress data grid), written from the calls of the
// RemoteApp (044). GridControl shows the rows of its DataSource (a list, a DataTable or DataView,
// a BindingSource) in a framework DataGridView, one column per visible GridColumn: bound columns
// read the row's field, unbound columns ask CustomUnboundColumnData. The view's sort order and the
// focused row follow the DevExpress view; editing is off.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : Control, ISupportInitialize
    {
        private object _dataSource;
        private BaseView _mainView;

        public GridControl()
        {
            // ReadOnly is fixed here, and OptionsBehavior.Editable, AllowAddRows and
            // AllowDeleteRows are never read. So no cell can be edited and no row can be added or
            // deleted. In DevExpress a grid view is editable by default.
            Grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                RowHeadersVisible = false
            };
            Grid.CurrentCellChanged += delegate
            {
                if (!_filling && MainView is GridView)
                    ((GridView)MainView).OnGridRowChanged(Grid.CurrentCell == null ? -1 : Grid.CurrentCell.RowIndex);
            };
            Controls.Add(Grid);
        }

        internal DataGridView Grid { get; }

        private bool _filling;

        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                RefreshDataSource();
            }
        }

        public BaseView MainView
        {
            get { return _mainView; }
            set
            {
                _mainView = value;
                if (value != null) value.GridControl = this;
                RefreshDataSource();
            }
        }

        public BaseView DefaultView
        {
            get { return MainView; }
        }

        /// <summary>
        /// Always the main view in this stub, whereas DevExpress gives the view that has focus,
        /// which can be a detail view.
        /// </summary>
        public BaseView FocusedView
        {
            get { return MainView; }
        }

        public ViewCollection ViewCollection { get; } = new ViewCollection();

        /// <summary>
        /// Reads the rows of the data source again and shows them.
        /// </summary>
        public void RefreshDataSource()
        {
            GridView view = MainView as GridView;
            if (view == null)
                return;
            view.Load(ListOf(_dataSource));
            Fill(view);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            RefreshDataSource();
        }

        private static IList ListOf(object source)
        {
            try
            {
                IListSource listSource = source as IListSource;
                if (listSource != null)
                    return listSource.GetList();
                IList list = source as IList;
                if (list != null)
                    return list;
                IEnumerable e = source as IEnumerable;
                if (e != null && !(source is string))
                    return new ArrayList(e.Cast<object>().ToArray());
            }
            catch
            {
            }
            return new object[0];
        }

        internal void Fill(GridView view)
        {
            _filling = true;
            try
            {
                int focused = view.FocusedRowHandle;
                Grid.Rows.Clear();
                Grid.Columns.Clear();
                // Here a column shows whenever Visible is true, and one left at VisibleIndex -1
                // comes last. In DevExpress a VisibleIndex of -1 hides the column, so a new
                // GridColumn with only FieldName set is shown here but hidden there.
                List<GridColumn> columns = view.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex).ToList();
                foreach (GridColumn c in columns)
                {
                    int index = Grid.Columns.Add(c.Name ?? c.FieldName, c.Caption ?? c.FieldName);
                    // MinWidth and AppearanceCell are not applied to the grid column in this stub.
                    if (c.Width > 0) Grid.Columns[index].Width = c.Width;
                }
                for (int row = 0; row < view.DataRowCount; row++)
                {
                    object[] cells = columns.Select(c => (object)c.DisplayFormat.GetDisplayText(view.GetRowCellValue(row, c))).ToArray();
                    Grid.Rows.Add(cells);
                }
                if (focused >= 0 && focused < Grid.Rows.Count && Grid.Columns.Count > 0)
                    Grid.CurrentCell = Grid.Rows[focused].Cells[0];
            }
            finally
            {
                _filling = false;
            }
        }

        internal void ShowFocusedRow(int rowHandle)
        {
            if (rowHandle >= 0 && rowHandle < Grid.Rows.Count && Grid.Columns.Count > 0 && (Grid.CurrentCell == null || Grid.CurrentCell.RowIndex != rowHandle))
            {
                _filling = true;
                try { Grid.CurrentCell = Grid.Rows[rowHandle].Cells[0]; }
                finally { _filling = false; }
            }
        }
    }

    public class ViewCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views)
        {
            foreach (BaseView v in views) Add(v);
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        public string Name { get; set; }

        public string Caption { get; set; }

        public string FieldName { get; set; } = string.Empty;

        public bool Visible { get; set; } = true;

        public int VisibleIndex { get; set; } = -1;

        public int Width { get; set; }

        public int MinWidth { get; set; }

        public UnboundColumnType UnboundType { get; set; }

        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn c in columns) Add(c);
        }
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder)
        {
            Column = column;
            SortOrder = sortOrder;
        }

        public GridColumn Column { get; }

        public ColumnSortOrder SortOrder { get; }
    }

    public class GridColumnSortInfoCollection : Collection<GridColumnSortInfo>
    {
        public void AddRange(GridColumnSortInfo[] infos)
        {
            foreach (GridColumnSortInfo i in infos) Add(i);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }

        public GridControl GridControl { get; set; }

        /// <summary>
        /// The data source row shown at the row handle; null outside the rows.
        /// </summary>
        public virtual object GetRow(int rowHandle)
        {
            return null;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

    /// <summary>
    /// Asks for the value of an unbound column in a row (IsGetData) or hands over an edited one.
    /// </summary>
    public class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(GridColumn column, int rowHandle, object row, bool isGetData)
        {
            Column = column;
            RowHandle = rowHandle;
            Row = row;
            IsGetData = isGetData;
        }

        public GridColumn Column { get; }

        public int RowHandle { get; }

        public object Row { get; }

        public bool IsGetData { get; }

        public bool IsSetData
        {
            get { return !IsGetData; }
        }

        public object Value { get; set; }
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    public class RowCellCustomDrawEventArgs : EventArgs
    {
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class OptionsBehavior
    {
        public DefaultBoolean AllowAddRows { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean AllowDeleteRows { get; set; } = DefaultBoolean.Default;

        public bool Editable { get; set; } = true;
    }

    /// <summary>
    /// Rows of the data source in the order of SortInfo; a row handle is the position in that order.
    /// </summary>
    public class GridView : BaseView
    {
        private List<object> _rows = new List<object>();
        private int _focused;

        public GridView()
        {
        }

        public GridView(GridControl grid)
        {
            GridControl = grid;
        }

        public event CustomColumnDataEventHandler CustomUnboundColumnData;

        /// <summary>
        /// Never raised in this stub, unlike DevExpress, which raises it for each cell it paints.
        /// </summary>
        public event RowCellCustomDrawEventHandler CustomDrawCell;

        public event EventHandler FocusedRowChanged;

        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public GridColumnSortInfoCollection SortInfo { get; } = new GridColumnSortInfoCollection();

        public OptionsBehavior OptionsBehavior { get; } = new OptionsBehavior();

        /// <summary>
        /// Stored only: no group panel is shown and rows are never grouped. So every row handle is
        /// a data row position from 0 to DataRowCount - 1, without the negative group row handles
        /// DevExpress uses.
        /// </summary>
        public string GroupPanelText { get; set; }

        public int DataRowCount
        {
            get { return _rows.Count; }
        }

        public int FocusedRowHandle
        {
            // With no rows this gives -1, where DevExpress gives GridControl.InvalidRowHandle.
            get { return _rows.Count == 0 ? -1 : _focused; }
            set
            {
                if (_rows.Count == 0 || value < 0)
                    return;
                int handle = Math.Min(value, _rows.Count - 1);
                if (handle == _focused)
                    return;
                _focused = handle;
                GridControl?.ShowFocusedRow(handle);
                FocusedRowChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public override object GetRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < _rows.Count ? _rows[rowHandle] : null;
        }

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            object row = GetRow(rowHandle);
            if (row == null)
                return null;
            // Only asked with IsGetData true. Since the grid is read-only, edited values are never
            // handed back through IsSetData as DevExpress does.
            if (column.UnboundType != UnboundColumnType.Bound)
            {
                CustomColumnDataEventArgs e = new CustomColumnDataEventArgs(column, rowHandle, row, true);
                CustomUnboundColumnData?.Invoke(this, e);
                return e.Value;
            }
            return FieldValue(row, column.FieldName);
        }

        public void MoveNext()
        {
            FocusedRowHandle = FocusedRowHandle + 1;
        }

        public void MovePrev()
        {
            if (FocusedRowHandle > 0)
                FocusedRowHandle = FocusedRowHandle - 1;
        }

        internal void Load(IList rows)
        {
            _rows = rows.Cast<object>().ToList();
            foreach (GridColumnSortInfo sort in SortInfo.Reverse())
            {
                GridColumn column = sort.Column;
                Func<object, object> key = r => FieldValue(r, column.FieldName);
                List<object> sorted = sort.SortOrder == ColumnSortOrder.Descending
                    ? _rows.OrderByDescending(key, Comparer<object>.Default).ToList()
                    : _rows.OrderBy(key, Comparer<object>.Default).ToList();
                _rows = sorted;
            }
            if (_focused >= _rows.Count)
                _focused = Math.Max(0, _rows.Count - 1);
        }

        internal void OnGridRowChanged(int rowHandle)
        {
            if (rowHandle >= 0 && rowHandle != _focused)
            {
                _focused = rowHandle;
                FocusedRowChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private static object FieldValue(object row, string field)
        {
            if (row == null || string.IsNullOrEmpty(field))
                return null;
            System.Data.DataRow dataRow = row as System.Data.DataRow;
            if (dataRow != null && dataRow.Table.Columns.Contains(field))
                return dataRow.RowState == System.Data.DataRowState.Detached || dataRow.RowState == System.Data.DataRowState.Deleted ? null : dataRow[field];
            PropertyDescriptor pd = TypeDescriptor.GetProperties(row).Find(field, true);
            try
            {
                return pd == null ? null : pd.GetValue(row);
            }
            catch
            {
                return null;
            }
        }
    }
}
