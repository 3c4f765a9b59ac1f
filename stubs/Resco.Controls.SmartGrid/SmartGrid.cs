// Stand-in for Resco.Controls.SmartGrid (Resco MobileForms Toolkit data grid for the .NET Compact
// Framework). Written from the calls in the CE firmware and control libraries: the grid takes a
// DataSource (DataTable, DataView, array or list of rows/objects), shows one row per item with the
// Columns bound by DataMember, keeps the active row, raises CustomizeCell for each drawn cell and
// CellClick / SelectionChanging / SelectionChanged / HeaderClick on a click, and offers a text box
// editor for columns with CellEdit = BeginEdit (CustomEdit event).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Resco.Controls.SmartGrid
{
    public enum Alignment
    {
        TopLeft, TopCenter, TopRight,
        MiddleLeft, MiddleCenter, MiddleRight,
        BottomLeft, BottomCenter, BottomRight,
        Left = MiddleLeft,
        LeftCenter = MiddleLeft,
        NearCenter = MiddleLeft,
        Center = MiddleCenter,
        Centered = MiddleCenter,
        Right = MiddleRight,
        NearRight = MiddleRight
    }

    public enum ImagePosition
    {
        Image,
        BeforeText,
        AfterText,
        Left,
        Right,
        Over,
        Overlap
    }

    public enum CellEditType
    {
        None,
        BeginEdit
    }

    public enum EditMode
    {
        Manual,
        OnClick
    }

    public enum AutoSizeColumnMode
    {
        None,
        Fill
    }

    /// <summary>Look of cells that name the style.</summary>
    public class Style
    {
        public Style()
        {
            BackColor = Color.Empty;
            ForeColor = Color.Empty;
            TextAlignment = Alignment.MiddleLeft;
            FormatString = "{0}";
        }

        public string Name { get; set; }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get; set; }
        public Alignment TextAlignment { get; set; }
        public Alignment ImageAlignment { get; set; }
        public ImagePosition ImagePosition { get; set; }
        public bool AutoTransparent { get; set; }
        /// <summary>Colour of images drawn transparent.</summary>
        public Color TransparentColor { get; set; }
        /// <summary>Row height follows the text (kept; rows have a fixed height here).</summary>
        public bool AutoResize { get; set; }
        public string FormatString { get; set; }
    }

    public class StyleCollection : Collection<Style>
    {
        public Style this[string name]
        {
            get
            {
                foreach (Style s in this)
                    if (s.Name == name) return s;
                return null;
            }
        }
    }

    public class Column
    {
        public Column()
        {
            Width = 60;
            Visible = true;
            HeaderText = string.Empty;
            CellEdit = CellEditType.None;
        }

        public string Name { get; set; }
        public string HeaderText { get; set; }
        /// <summary>Column or property of the row item shown in this column.</summary>
        public string DataMember { get; set; }
        public int Width { get; set; }
        public bool Visible { get; set; }
        /// <summary>Name of the cell style.</summary>
        public string Style { get; set; }
        /// <summary>Name of the style of the active row's cell.</summary>
        public string SelectionStyle { get; set; }
        /// <summary>Name of the style of every second row.</summary>
        public string AlternatingStyle { get; set; }
        /// <summary>Raise CustomizeCell for the cells of this column.</summary>
        public bool CustomizeCells { get; set; }
        public int MinimumWidth { get; set; }
        /// <summary>Share of the free width for AutoSizeColumnMode.Fill columns.</summary>
        public float FillWeight { get; set; }
        public AutoSizeColumnMode AutoSizeColumnMode { get { return AutoSizeMode; } set { AutoSizeMode = value; } }
        /// <summary>Editor control for CellEdit = BeginEdit (default: a TextBox).</summary>
        public Control CellEditCustomControl { get; set; }
        /// <summary>Name of the header style.</summary>
        public string HeaderStyle { get; set; }
        public CellEditType CellEdit { get; set; }
        public EditMode EditMode { get; set; }
        public AutoSizeColumnMode AutoSizeMode { get; set; }
        public ImagePosition ImagePosition { get; set; }
        public Alignment TextAlignment { get; set; }
        public string FormatString { get; set; }
    }

    public class ColumnCollection : Collection<Column>
    {
        private readonly SmartGrid _owner;

        internal ColumnCollection(SmartGrid owner)
        {
            _owner = owner;
        }

        public Column this[string name]
        {
            get
            {
                foreach (Column c in this)
                    if (c.Name == name) return c;
                return null;
            }
        }

        protected override void InsertItem(int index, Column item)
        {
            base.InsertItem(index, item);
            _owner.Invalidate();
        }
    }

    /// <summary>
    /// One row: the bound item, or for rows added by the program the cell values (one per
    /// column, by column index).
    /// </summary>
    public class Row
    {
        internal Row(int index, object data)
        {
            Index = index;
            Data = data;
        }

        /// <summary>Unbound row of the given height with one value per column.</summary>
        public Row(int height, object[] values)
        {
            Index = -1;
            Height = height;
            Data = values;
        }

        public int Index { get; internal set; }
        public object Data { get; private set; }

        public int Height { get; set; }

        /// <summary>Value of the cell in column index (unbound rows).</summary>
        public object this[int index]
        {
            get
            {
                IList l = Data as IList;
                return l != null && index >= 0 && index < l.Count ? l[index] : null;
            }
            set
            {
                IList l = Data as IList;
                if (l != null && index >= 0 && index < l.Count) l[index] = value;
            }
        }
    }

    public class RowCollection : Collection<Row>
    {
        private readonly SmartGrid _owner;

        internal RowCollection(SmartGrid owner, IList<Row> rows) : base(rows)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, Row item)
        {
            _owner.ManualRows = true;
            base.InsertItem(index, item);
            Renumber();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Renumber();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Renumber();
        }

        private void Renumber()
        {
            for (int i = 0; i < Count; i++)
                this[i].Index = i;
            _owner.RowsChanged();
        }
    }

    /// <summary>A cell while it is drawn, clicked or edited.</summary>
    public class Cell
    {
        internal Cell(Row row, Column column, int rowIndex, int columnIndex, bool header)
        {
            Row = row;
            Column = column;
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
            Header = header;
        }

        public Row Row { get; private set; }
        public Column Column { get; private set; }
        public int RowIndex { get; private set; }
        public int ColumnIndex { get; private set; }
        public bool Header { get; private set; }
        public object Data { get; set; }
        public string Text { get; set; }
        public Image Image { get; set; }
        public string StyleName { get; set; }
        /// <summary>Style set for this cell only (CustomizeCell); wins over StyleName.</summary>
        public Style Style { get; set; }
    }

    public class CellEventArgs : EventArgs
    {
        public CellEventArgs(Cell cell)
        {
            Cell = cell;
        }

        public Cell Cell { get; private set; }
    }

    public class CustomizeCellEventArgs : CellEventArgs
    {
        public CustomizeCellEventArgs(Cell cell) : base(cell) { }
    }

    public class SelectionChangingEventArgs : CellEventArgs
    {
        public SelectionChangingEventArgs(Cell cell) : base(cell) { }

        public bool Cancel { get; set; }
    }

    public class CustomEditEventArgs : CellEventArgs
    {
        public CustomEditEventArgs(Cell cell, Control control) : base(cell)
        {
            Control = control;
        }

        /// <summary>The editor control (a TextBox).</summary>
        public Control Control { get; private set; }
    }

    public delegate void CellClickHandler(object sender, CellEventArgs e);
    public delegate void CustomizeCellHandler(object sender, CustomizeCellEventArgs e);
    public delegate void SelectionChangingHandler(object sender, SelectionChangingEventArgs e);
    public delegate void CustomEditHandler(object sender, CustomEditEventArgs e);

    public class SmartGrid : Control
    {
        /// <summary>Kept for derived grids that set it in their designer code; the grid does not scale.</summary>
        public AutoScaleMode AutoScaleMode { get; set; }

        private object _dataSource;
        private readonly List<Row> _rows = new List<Row>();
        private int _activeRowIndex = -1;
        private int _topRow;
        private readonly VScrollBar _vscroll = new VScrollBar();
        private Control _editor;
        private bool _ownEditor;
        private Cell _editCell;

        public SmartGrid()
        {
            Columns = new ColumnCollection(this);
            Styles = new StyleCollection();
            Rows = new RowCollection(this, _rows);
            SelectionBackColor = SystemColors.Highlight;
            SelectionForeColor = SystemColors.HighlightText;
            RowHeight = 18;
            ColumnHeaderHeight = 18;
            HeaderBackColor = SystemColors.Control;
            HeaderForeColor = SystemColors.ControlText;
            BackgroundColor = SystemColors.Window;
            FullRowSelect = true;
            ScrollBars = ScrollBars.Vertical;
            ScrollWidth = 16;
            ScrollHeight = 16;
            SelectedCell = new Cell(null, null, -1, -1, false);
            _vscroll.Dock = DockStyle.Right;
            _vscroll.Visible = false;
            _vscroll.ValueChanged += delegate { _topRow = _vscroll.Value; Invalidate(); };
            Controls.Add(_vscroll);
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        #region Eigenschaften
        public ColumnCollection Columns { get; private set; }
        public StyleCollection Styles { get; private set; }
        public RowCollection Rows { get; private set; }
        public int RowHeight { get; set; }
        public int ColumnHeaderHeight { get; set; }
        public Font HeaderFont { get; set; }
        public Color HeaderBackColor { get; set; }
        public Color HeaderForeColor { get; set; }
        public Color BackgroundColor { get; set; }
        public Color TooltipBackColor { get; set; }
        public Color TooltipForeColor { get; set; }
        public bool FullRowSelect { get; set; }
        public bool AutoScroll { get; set; }
        public ScrollBars ScrollBars { get; set; }
        public int ScrollWidth { get; set; }
        public int ScrollHeight { get; set; }
        public bool DoubleBuffered { get; set; }
        public Color SelectionBackColor { get; set; }
        public Color SelectionForeColor { get; set; }

        /// <summary>Index of the first visible row.</summary>
        public int TopmostRowIndex
        {
            get { return _topRow; }
            set
            {
                _topRow = Math.Max(0, Math.Min(value, Math.Max(0, _rows.Count - 1)));
                UpdateScroll();
                Invalidate();
            }
        }

        /// <summary>Column of the active cell (-1: none).</summary>
        public int ActiveColumnIndex
        {
            get { return _activeColumnIndex; }
            set
            {
                _activeColumnIndex = value < -1 || value >= Columns.Count ? -1 : value;
                Invalidate();
            }
        }
        private int _activeColumnIndex = -1;

        /// <summary>Cell of the last click (RowIndex -1: none).</summary>
        public Cell SelectedCell { get; private set; }

        /// <summary>
        /// Rows to show: a DataTable or DataView (items are DataRowView), an array or list.
        /// </summary>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                Bind();
            }
        }

        public int ActiveRowIndex
        {
            get { return _activeRowIndex; }
            set
            {
                if (value < -1 || value >= _rows.Count)
                    value = -1;
                _activeRowIndex = value;
                SelectedCell = new Cell(value >= 0 ? _rows[value] : null, null, value, -1, false);
                EnsureVisible(value);
                Invalidate();
            }
        }
        #endregion

        #region Ereignisse
        public event CellClickHandler CellClick;
        public event CustomizeCellHandler CustomizeCell;
        public event SelectionChangingHandler SelectionChanging;
        public event EventHandler SelectionChanged;
        public event CellClickHandler HeaderClick;
        public event CustomEditHandler CustomEdit;
        /// <summary>Before the editor of a cell is shown (the editor already holds the text).</summary>
        public event CustomEditHandler BeforeCustomEdit;
        /// <summary>After the editor was closed and its text taken.</summary>
        public event CustomEditHandler AfterCustomEdit;
        #endregion

        /// <summary>True after Rows.Add by the program (no DataSource).</summary>
        internal bool ManualRows;

        internal void RowsChanged()
        {
            if (_activeRowIndex >= _rows.Count)
                _activeRowIndex = _rows.Count - 1;
            UpdateScroll();
            Invalidate();
        }

        protected virtual void OnCellClick(CellEventArgs e)
        {
            if (CellClick != null)
                CellClick(this, e);
        }

        protected virtual void OnHeaderClick(CellEventArgs e)
        {
            if (HeaderClick != null)
                HeaderClick(this, e);
        }

        protected virtual void OnCustomizeCell(CustomizeCellEventArgs e)
        {
            if (CustomizeCell != null)
                CustomizeCell(this, e);
        }

        protected virtual void OnSelectionChanging(SelectionChangingEventArgs e)
        {
            if (SelectionChanging != null)
                SelectionChanging(this, e);
        }

        protected virtual void OnSelectionChanged(EventArgs e)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, e);
        }

        public Column NewColumn()
        {
            return new Column();
        }

        public Style NewStyle()
        {
            return new Style();
        }

        /// <summary>Reads the rows from DataSource again and redraws.</summary>
        public void UpdateLayout()
        {
            Bind();
        }

        private void Bind()
        {
            if (_dataSource == null && ManualRows)
            {
                // Rows added by the program (Rows.Add) stay when there is no data source.
                RowsChanged();
                return;
            }
            ManualRows = false;
            _rows.Clear();
            IEnumerable items = null;
            if (_dataSource is DataTable)
                items = ((DataTable)_dataSource).DefaultView;
            else if (_dataSource is DataSet && ((DataSet)_dataSource).Tables.Count > 0)
                items = ((DataSet)_dataSource).Tables[0].DefaultView;
            else if (_dataSource is IListSource)
                items = ((IListSource)_dataSource).GetList();
            else if (_dataSource is IEnumerable && !(_dataSource is string))
                items = (IEnumerable)_dataSource;
            if (items != null)
            {
                int i = 0;
                foreach (object o in items)
                    _rows.Add(new Row(i++, o));
            }
            if (_activeRowIndex >= _rows.Count)
                _activeRowIndex = _rows.Count - 1;
            _topRow = Math.Min(_topRow, Math.Max(0, _rows.Count - 1));
            UpdateScroll();
            Invalidate();
        }

        /// <summary>
        /// Value of a bound member of an item (DataRow, DataRowView or object): a column of the row's
        /// table, else a property or field of the item (a typed row's property such as WRResultsRow.Rpre).
        /// A row taken out of its table (removed or deleted while the grid still holds it) has no value.
        /// </summary>
        internal static object GetValue(object item, string member)
        {
            if (item == null || string.IsNullOrEmpty(member))
                return item;
            DataRowView drv = item as DataRowView;
            DataRow dr = drv != null ? drv.Row : item as DataRow;
            if (dr != null && !dr.HasVersion(DataRowVersion.Default))
                return null;
            if (drv != null && drv.Row.Table.Columns.Contains(member))
                return drv[member];
            if (dr != null && dr.Table.Columns.Contains(member))
                return dr[member];
            PropertyInfo p = item.GetType().GetProperty(member);
            if (p != null)
                return p.GetValue(item, null);
            FieldInfo f = item.GetType().GetField(member);
            return f != null ? f.GetValue(item) : null;
        }

        private int VisibleRowCount
        {
            get { return Math.Max(1, (Height - ColumnHeaderHeight) / Math.Max(RowHeight, 1)); }
        }

        private void UpdateScroll()
        {
            bool need = ScrollBars != ScrollBars.None && _rows.Count > VisibleRowCount;
            _vscroll.Visible = need;
            _vscroll.Width = ScrollWidth;
            if (need)
            {
                _vscroll.Minimum = 0;
                _vscroll.LargeChange = VisibleRowCount;
                _vscroll.Maximum = _rows.Count - 1;
                _vscroll.Value = Math.Min(_topRow, _vscroll.Maximum);
            }
            else
            {
                _topRow = 0;
            }
        }

        private void EnsureVisible(int row)
        {
            if (row < 0)
                return;
            if (row < _topRow)
                _topRow = row;
            else if (row >= _topRow + VisibleRowCount)
                _topRow = row - VisibleRowCount + 1;
            UpdateScroll();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScroll();
            Invalidate();
        }

        private Cell MakeCell(int rowIndex, int colIndex, bool header)
        {
            Column col = colIndex >= 0 && colIndex < Columns.Count ? Columns[colIndex] : null;
            Row row = rowIndex >= 0 && rowIndex < _rows.Count ? _rows[rowIndex] : null;
            Cell cell = new Cell(row, col, rowIndex, colIndex, header);
            if (header)
            {
                cell.Text = col == null ? string.Empty : col.HeaderText;
                cell.StyleName = col == null ? null : col.HeaderStyle;
            }
            else
            {
                if (row != null && col != null && string.IsNullOrEmpty(col.DataMember) && row.Data is IList)
                    cell.Data = row[colIndex];
                else if (col != null && string.IsNullOrEmpty(col.DataMember))
                    cell.Data = null; // unbound column: text and image come from CustomizeCell
                else
                    cell.Data = row == null || col == null ? null : GetValue(row.Data, col.DataMember);
                Style st = col == null ? null : Styles[col.Style];
                string fmt = (col != null && !string.IsNullOrEmpty(col.FormatString)) ? col.FormatString : (st != null ? st.FormatString : "{0}");
                try { cell.Text = cell.Data == null || cell.Data is DBNull ? string.Empty : string.Format(fmt ?? "{0}", cell.Data); }
                catch (FormatException) { cell.Text = Convert.ToString(cell.Data); }
                cell.StyleName = col == null ? null : col.Style;
                if (col != null && rowIndex == _activeRowIndex && !string.IsNullOrEmpty(col.SelectionStyle))
                    cell.StyleName = col.SelectionStyle;
                else if (col != null && rowIndex % 2 == 1 && !string.IsNullOrEmpty(col.AlternatingStyle))
                    cell.StyleName = col.AlternatingStyle;
            }
            return cell;
        }

        private int ColumnAt(int x)
        {
            int left = 0;
            for (int i = 0; i < Columns.Count; i++)
            {
                if (!Columns[i].Visible) continue;
                if (x >= left && x < left + Columns[i].Width) return i;
                left += Columns[i].Width;
            }
            return -1;
        }

        private Rectangle CellBounds(int rowIndex, int colIndex)
        {
            int left = 0;
            for (int i = 0; i < colIndex; i++)
                if (Columns[i].Visible) left += Columns[i].Width;
            int top = ColumnHeaderHeight + (rowIndex - _topRow) * RowHeight;
            return new Rectangle(left, top, Columns[colIndex].Width, RowHeight);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (_vscroll.Visible)
                _vscroll.Value = Math.Max(_vscroll.Minimum, Math.Min(_vscroll.Maximum - _vscroll.LargeChange + 1, _vscroll.Value - Math.Sign(e.Delta)));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            EndEdit();
            int col = ColumnAt(e.X);
            if (e.Y < ColumnHeaderHeight)
            {
                if (col >= 0)
                    OnHeaderClick(new CellEventArgs(MakeCell(-1, col, true)));
                return;
            }
            int row = _topRow + (e.Y - ColumnHeaderHeight) / Math.Max(RowHeight, 1);
            if (row < 0 || row >= _rows.Count)
                return;
            Cell cell = MakeCell(row, col, false);
            if (row != _activeRowIndex)
            {
                SelectionChangingEventArgs args = new SelectionChangingEventArgs(cell);
                OnSelectionChanging(args);
                if (args.Cancel)
                    return;
                _activeRowIndex = row;
                EnsureVisible(row);
                Invalidate();
                OnSelectionChanged(EventArgs.Empty);
            }
            SelectedCell = cell;
            OnCellClick(new CellEventArgs(cell));
            if (cell.Column != null && cell.Column.CellEdit == CellEditType.BeginEdit)
                BeginEdit(cell);
        }

        private void BeginEdit(Cell cell)
        {
            _editCell = cell;
            Control custom = cell.Column != null ? cell.Column.CellEditCustomControl : null;
            _editor = custom ?? new TextBox();
            _ownEditor = custom == null;
            _editor.Bounds = CellBounds(cell.RowIndex, cell.ColumnIndex);
            _editor.Text = cell.Text;
            if (_ownEditor)
            {
                _editor.KeyDown += delegate(object s, KeyEventArgs k) { if (k.KeyCode == Keys.Enter) EndEdit(); };
                _editor.LostFocus += delegate { EndEdit(); };
            }
            Controls.Add(_editor);
            _editor.Visible = true;
            _editor.Focus();
            if (BeforeCustomEdit != null)
                BeforeCustomEdit(this, new CustomEditEventArgs(cell, _editor));
        }

        /// <summary>
        /// Closes the open editor: CustomEdit and AfterCustomEdit get the editor with the new text.
        /// </summary>
        public void EndEdit()
        {
            if (_editor == null)
                return;
            Control ed = _editor;
            _editor = null;
            CustomEditEventArgs args = new CustomEditEventArgs(_editCell, ed);
            if (CustomEdit != null)
                CustomEdit(this, args);
            if (AfterCustomEdit != null)
                AfterCustomEdit(this, args);
            Controls.Remove(ed);
            if (_ownEditor)
                ed.Dispose();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            using (SolidBrush back = new SolidBrush(BackgroundColor))
                g.FillRectangle(back, ClientRectangle);
            StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
            sf.LineAlignment = StringAlignment.Center;
            sf.Trimming = StringTrimming.Character;

            // header
            int left = 0;
            for (int c = 0; c < Columns.Count; c++)
            {
                Column col = Columns[c];
                if (!col.Visible) continue;
                Rectangle r = new Rectangle(left, 0, col.Width, ColumnHeaderHeight);
                Cell cell = MakeCell(-1, c, true);
                OnCustomizeCell(new CustomizeCellEventArgs(cell));
                Style st = cell.Style ?? Styles[cell.StyleName];
                using (SolidBrush b = new SolidBrush(st != null && st.BackColor != Color.Empty ? st.BackColor : HeaderBackColor))
                    g.FillRectangle(b, r);
                using (SolidBrush t = new SolidBrush(st != null && st.ForeColor != Color.Empty ? st.ForeColor : HeaderForeColor))
                    g.DrawString(cell.Text ?? string.Empty, (st != null ? st.Font : null) ?? HeaderFont ?? Font, t, r, sf);
                g.DrawRectangle(Pens.Gray, r.X, r.Y, r.Width - 1, r.Height - 1);
                left += col.Width;
            }

            // rows
            for (int i = _topRow; i < _rows.Count && i < _topRow + VisibleRowCount + 1; i++)
            {
                for (int c = 0; c < Columns.Count; c++)
                {
                    Column col = Columns[c];
                    if (!col.Visible) continue;
                    Rectangle r = CellBounds(i, c);
                    Cell cell = MakeCell(i, c, false);
                    OnCustomizeCell(new CustomizeCellEventArgs(cell));
                    Style st = cell.Style ?? Styles[cell.StyleName];
                    bool active = i == _activeRowIndex && cell.Style == null && string.IsNullOrEmpty(col.SelectionStyle);
                    Color bc = active ? SelectionBackColor : (st != null && st.BackColor != Color.Empty ? st.BackColor : BackgroundColor);
                    Color fc = active ? SelectionForeColor : (st != null && st.ForeColor != Color.Empty ? st.ForeColor : ForeColor);
                    using (SolidBrush b = new SolidBrush(bc))
                        g.FillRectangle(b, r);
                    if (cell.Image != null)
                        g.DrawImage(cell.Image, r.X + 1, r.Y + (r.Height - cell.Image.Height) / 2, cell.Image.Width, cell.Image.Height);
                    using (SolidBrush t = new SolidBrush(fc))
                        g.DrawString(cell.Text ?? string.Empty, (st != null ? st.Font : null) ?? Font, t, r, sf);
                    g.DrawRectangle(Pens.LightGray, r.X, r.Y, r.Width - 1, r.Height - 1);
                }
            }
            base.OnPaint(e);
        }
    }
}
