// Stand-in for DevExpress.XtraTreeList (DevExpress tree list), written from the calls of the
// RemoteApp (044). The tree list shows its nodes as the rows of a framework DataGridView, one column
// per visible TreeListColumn: appended nodes hold their own values, a DataSource gives one node per
// row. Selecting rows raises SelectionChanged and FocusedNodeChanged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsBehavior
    {
        public bool AutoFocusNewNode { get; set; }

        public bool Editable { get; set; } = true;

        public bool KeepSelectedOnClick { get; set; } = true;

        public bool PopulateServiceColumns { get; set; }
    }

    public class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
    }

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class FocusedNodeChangedEventArgs : EventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node)
        {
            OldNode = oldNode;
            Node = node;
        }

        public TreeListNode OldNode { get; }

        public TreeListNode Node { get; }
    }

    /// <summary>
    /// The selected nodes.
    /// </summary>
    public class TreeListMultiSelection : ReadOnlyCollection<TreeListNode>
    {
        internal TreeListMultiSelection(IList<TreeListNode> nodes)
            : base(nodes)
        {
        }
    }

    /// <summary>
    /// Rows of nodes in a framework DataGridView. Bound to a DataSource, each row of the source is
    /// a node whose cells read and (when Editable) write the fields named by the columns.
    /// </summary>
    public class TreeList : Control, ISupportInitialize
    {
        private readonly DataGridView _grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect
        };
        private readonly List<TreeListNode> _nodes = new List<TreeListNode>();
        private object _dataSource;
        private bool _filling;
        private TreeListNode _focused;

        public TreeList()
        {
            _grid.SelectionChanged += delegate
            {
                if (_filling)
                    return;
                SelectionChanged?.Invoke(this, EventArgs.Empty);
                TreeListNode node = _grid.CurrentRow == null ? null : _nodes[_grid.CurrentRow.Index];
                if (node != _focused)
                {
                    TreeListNode old = _focused;
                    _focused = node;
                    FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, node));
                }
            };
            _grid.CellValueChanged += (sender, e) =>
            {
                if (_filling || e.RowIndex < 0)
                    return;
                TreeListNode node = _nodes[e.RowIndex];
                TreeListColumn column = VisibleColumns[e.ColumnIndex];
                node.SetValueFromGrid(column, _grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
            };
            Controls.Add(_grid);
        }

        public event EventHandler SelectionChanged;

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();

        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();

        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();

        /// <summary>
        /// A list, DataTable, DataView or BindingSource; each of its rows becomes a node.
        /// </summary>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                Refresh();
            }
        }

        public TreeListMultiSelection Selection
        {
            get { return new TreeListMultiSelection(_grid.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index).Select(r => _nodes[r.Index]).ToList()); }
        }

        /// <summary>
        /// Adds a node at the end; nodeData holds the column values in column order (or null).
        /// </summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            TreeListNode node = new TreeListNode(this, null);
            object[] values = nodeData as object[];
            if (values != null)
            {
                for (int i = 0; i < values.Length && i < Columns.Count; i++)
                    node.SetValue(Columns[i], values[i]);
            }
            _nodes.Add(node);
            Fill();
            if (OptionsBehavior.AutoFocusNewNode && _grid.Rows.Count > 0 && _grid.Columns.Count > 0)
                _grid.CurrentCell = _grid.Rows[_grid.Rows.Count - 1].Cells[0];
            return node;
        }

        /// <summary>
        /// Reads the rows of the data source again.
        /// </summary>
        public override void Refresh()
        {
            if (_dataSource != null)
            {
                _nodes.Clear();
                foreach (object row in ListOf(_dataSource))
                    _nodes.Add(new TreeListNode(this, row));
            }
            Fill();
            base.Refresh();
        }

        /// <summary>
        /// Selects exactly the given nodes, as clicking them would.
        /// </summary>
        public void SelectNodes(params TreeListNode[] nodes)
        {
            _grid.ClearSelection();
            foreach (TreeListNode node in nodes)
                _grid.Rows[_nodes.IndexOf(node)].Selected = true;
        }

        internal List<TreeListColumn> VisibleColumns
        {
            get { return Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex).ToList(); }
        }

        internal void Fill()
        {
            _filling = true;
            try
            {
                List<TreeListColumn> columns = VisibleColumns;
                if (_grid.Columns.Count != columns.Count)
                {
                    _grid.Columns.Clear();
                    foreach (TreeListColumn c in columns)
                    {
                        int index = _grid.Columns.Add(c.Name ?? c.FieldName, c.Caption ?? c.FieldName);
                        if (c.Width > 0) _grid.Columns[index].Width = c.Width;
                    }
                }
                _grid.ReadOnly = !OptionsBehavior.Editable;
                _grid.MultiSelect = OptionsSelection.MultiSelect;
                _grid.Rows.Clear();
                foreach (TreeListNode node in _nodes)
                    _grid.Rows.Add(columns.Select(c => (object)c.Format.GetDisplayText(node.GetValue(c))).ToArray());
                _grid.ClearSelection();
            }
            finally
            {
                _filling = false;
            }
        }

        private static IList ListOf(object source)
        {
            IListSource listSource = source as IListSource;
            if (listSource != null)
                return listSource.GetList();
            IList list = source as IList;
            if (list != null)
                return list;
            IEnumerable e = source as IEnumerable;
            return e != null ? new ArrayList(e.Cast<object>().ToArray()) : new ArrayList();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            Fill();
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn
    {
        public string Name { get; set; }

        public string Caption { get; set; }

        public string FieldName { get; set; } = string.Empty;

        public bool Visible { get; set; } = true;

        public int VisibleIndex { get; set; } = -1;

        public int Width { get; set; }

        public FormatInfo Format { get; } = new FormatInfo();
    }

    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        public void AddRange(TreeListColumn[] columns)
        {
            foreach (TreeListColumn c in columns) Add(c);
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>
    /// A row of the tree list: its own values, or the fields of its data source row.
    /// </summary>
    public class TreeListNode
    {
        private readonly TreeList _owner;
        private readonly object _row;
        private readonly Dictionary<TreeListColumn, object> _values = new Dictionary<TreeListColumn, object>();

        internal TreeListNode(TreeList owner, object row)
        {
            _owner = owner;
            _row = row;
        }

        public object GetValue(TreeListColumn column)
        {
            object value;
            if (_values.TryGetValue(column, out value))
                return value;
            PropertyDescriptor pd = Field(column);
            return pd == null ? null : pd.GetValue(_row);
        }

        public void SetValue(TreeListColumn column, object value)
        {
            _values[column] = value;
            _owner.Fill();
        }

        /// <summary>
        /// Takes a value typed into a cell: written to the bound row's field, converted to its type.
        /// </summary>
        internal void SetValueFromGrid(TreeListColumn column, object value)
        {
            PropertyDescriptor pd = Field(column);
            if (pd == null || pd.IsReadOnly)
            {
                _values[column] = value;
                return;
            }
            try
            {
                pd.SetValue(_row, pd.Converter.ConvertFrom(null, System.Globalization.CultureInfo.CurrentCulture, Convert.ToString(value)));
            }
            catch (Exception)
            {
                // A value the field does not take leaves the field unchanged.
            }
        }

        private PropertyDescriptor Field(TreeListColumn column)
        {
            return _row == null || string.IsNullOrEmpty(column.FieldName) ? null : TypeDescriptor.GetProperties(_row).Find(column.FieldName, true);
        }
    }
}
