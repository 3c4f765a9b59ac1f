/*
 * Extends a SmartGrid so that it keeps its own row selection in a bool array with one entry per
 * row, independent of the grid's current cell, and can sort an array of DataRow by clicking column
 * headers. Assigning DataSource sorts the rows by the current sort column and rebuilds the
 * selection array, which discards any previous selection. OnHeaderClick changes the sort column or
 * direction and then assigns DataSource to itself, so every header click re-sorts the rows and
 * clears the selection. OnCustomizeCell draws the sort arrow on the header, fills the cell text
 * from a table column or from a property, and colours each cell by its selection state and by
 * MarkedRow. OnCellClick changes the selection according to Multiselect and DeselectOne, then
 * raises SelectionChangedAfter.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Reflection;

using Peldetix.Library.CE;

using Resco.Controls.SmartGrid;

namespace Peldetix.Controls
{
  #region SmartGrid A KONSTRUKTOR
  public class AdvSmartGrid : Resco.Controls.SmartGrid.SmartGrid
  {
    /// <summary>
    /// One flag per row index of the current DataSource; it is rebuilt by every DataSource
    /// assignment and is never shorter than one entry.
    /// </summary>
    private bool[] bSelection;
    /// <summary>
    /// Set by SelectAll(true); the next cell click then clears all rows instead of doing its usual
    /// toggle or select.
    /// </summary>
    private bool SelectAllClicked = false;
    public bool Multiselect { get; set; }
    public bool DeselectOne { get; set; }
    public bool isSelected(int n)
    {
      // An index outside the array, or a grid that has never been given a DataSource, gives false
      // rather than an exception.
      return (bSelection != null) && (n >= 0) && (n < bSelection.Length) && (bSelection[n]);
    }

    private Resco.Controls.SmartGrid.Style StyleSelected;
    private Resco.Controls.SmartGrid.Style StyleDeSelected;
    private Resco.Controls.SmartGrid.Style StyleActive;
    private Resco.Controls.SmartGrid.Style StyleActiveSel;
    public event SelectionChangingHandler SelectionChangedAfter;

    public int NumOfSelected
    {
      get
      {
        // Before any DataSource has been assigned there are no flags, so the count falls back to
        // whether the grid has a current cell: 0 or 1.
        if (bSelection == null)
        {
          return (this.SelectedCell.RowIndex == -1) ? 0 : 1;
        }
        int result = 0;
        foreach (bool selected in bSelection)
        {
          if (selected) result++;
        }
        return result;
      }
    }

    public DataRow SelectedRow
    {
      get
      {
        // Returns the first flagged row in row order, or null when no row is flagged.
        for (int i = 0; i < bSelection.Length; i++)
        {
          if (bSelection[i])
            return ((DataRow[])this.DataSource)[i];
        }
        return null;
      }
    }

    private DataRow _MarkedRow = null;

    /// <summary>
    /// The row drawn with a blue foreground in OnCustomizeCell, whether or not it is selected; it
    /// does not change the selection.
    /// </summary>
    public DataRow MarkedRow
    {
      get { return _MarkedRow; }
      set { _MarkedRow = value; }
    }

    public DataRow[] SelectedRows
    {
      get
      {
        // Rows are copied in their display order; for example, with flags {true, false, true} the
        // result holds rows 0 and 2. Returns null, not an empty array, when nothing is selected.
        if (this.NumOfSelected == 0) return null;
        DataRow[] oldRows = (DataRow[])this.DataSource;
        if (oldRows == null || oldRows.Length == 0) return null;
        DataRow[] newDT = new DataRow[this.NumOfSelected];
        int nn = 0;
        for (int i = 0; i < bSelection.Length; i++)
        {
          if (bSelection[i])
          {
            newDT[nn] = oldRows[i];
            nn++;
          }
        }
        return newDT;
      }
    }

    public AdvSmartGrid()
    {
      InitializeComponent();

      // Selected and deselected rows are black on white, swapped; the two Active styles keep those
      // backgrounds but use blue text for MarkedRow.
      StyleSelected = new Resco.Controls.SmartGrid.Style();
      StyleSelected.BackColor = Color.Black;
      StyleSelected.ForeColor = Color.White;
      this.Styles.Add(StyleSelected);

      StyleDeSelected = new Resco.Controls.SmartGrid.Style();
      StyleDeSelected.BackColor = Color.White;
      StyleDeSelected.ForeColor = Color.Black;
      this.Styles.Add(StyleDeSelected);

      StyleActive = new Resco.Controls.SmartGrid.Style();
      StyleActive.BackColor = Color.White;
      StyleActive.ForeColor = Color.Blue;

      StyleActiveSel = new Resco.Controls.SmartGrid.Style();
      StyleActiveSel.BackColor = Color.Black;
      StyleActiveSel.ForeColor = Color.Blue;
    }
    #endregion

    private Resco.Controls.SmartGrid.Style StyleHeaderSort;

    private DataMemberColumn[] _DataMembers;
    public DataMemberColumn SortColumnBound;
    public bool SortAsc = true;
    private ImageList iLSorting;

    public DataMemberColumn[] GetDataMembers()
    {
      return this._DataMembers;
    }

    /// <summary>
    /// The first column becomes the initial sort column, so at least one column must be passed.
    /// Each column's header gets a shared style whose name OnCustomizeCell uses to recognise
    /// sortable headers.
    /// </summary>
    public void SetDataMembers(params DataMemberColumn[] value)
    {
      this._DataMembers = value;
      this.SortColumnBound = value[0];

      StyleHeaderSort = new Resco.Controls.SmartGrid.Style();
      StyleHeaderSort.Font = this.HeaderFont;
      StyleHeaderSort.BackColor = this.HeaderBackColor;
      StyleHeaderSort.ForeColor = this.HeaderForeColor;
      StyleHeaderSort.ImageAlignment = Alignment.LeftCenter;
      StyleHeaderSort.ImagePosition = ImagePosition.Right;
      StyleHeaderSort.Name = "styleHeaderSorting";
      StyleHeaderSort.AutoTransparent = true;
      StyleHeaderSort.FormatString = "{0}";

      this.Styles.Add(StyleHeaderSort);

      foreach (DataMemberColumn column in this._DataMembers)
      {
        column.SmartGridColumn.HeaderStyle = this.StyleHeaderSort.Name;
      }
    }

    /// <summary>
    /// Pairs a grid column with the name used to sort it and to fill its cells; the one-argument
    /// constructor reuses the column's own DataMember.
    /// </summary>
    public class DataMemberColumn
    {
      public Column SmartGridColumn;
      public string DataRowMember;
      public DataMemberColumn(Column smartGridColumn)
      {
        this.SmartGridColumn = smartGridColumn;
        this.DataRowMember = smartGridColumn.DataMember;
      }
      public DataMemberColumn(Column smartGridColumn, string dataRowMember)
      {
        this.SmartGridColumn = smartGridColumn;
        this.DataRowMember = dataRowMember;
      }
    };


    /// <summary>
    /// Hides the base property, so the sorting and selection reset happen only when it is set
    /// through an AdvSmartGrid reference.
    /// </summary>
    public new object DataSource
    {
      get { return base.DataSource; }
      set
      {
        try
        {
          // Sorting needs a sort column, which only SetDataMembers sets; without one the rows are
          // used in the order given.
          if ((value != null) && (this.SortColumnBound != null))
          {
            DataRow[] drsNew = (DataRow[])value;
            ArrayList lilist = new ArrayList();
            for (int jj = 0; jj < drsNew.Length; jj++)
            {
              lilist.Add(drsNew[jj]);
            }

            DataSortHandle[] dhs = new DataSortHandle[1];
            dhs[0] = new DataSortHandle(this.SortColumnBound.DataRowMember, this.SortAsc);
            // Handlers may replace or extend the handle array through the ref parameter, for
            // example to add secondary sort keys after the clicked column.
            if (this.SortDataMember != null) this.SortDataMember(ref dhs);

            lilist.Sort(new SortComparer(dhs));

            value = (DataRow[])lilist.ToArray(typeof(DataRow));
          }
        }
        catch { }

        if (value == null)
        { base.DataSource = null; bSelection = new bool[1]; return; }

        try
        {
          // DataRow[] converts to object[] through array covariance; anything else throws and
          // falls back to a single flag. An empty array also gets one flag, from Max(1, 0).
          int n = ((object[])value).Length;
          bSelection = new bool[System.Math.Max(1, n)];
        }
        catch
        { bSelection = new bool[1]; }
        try { base.DataSource = value; }
        catch { }
      }
    }

    private void InitializeComponent()
    {
      Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(AdvSmartGrid));
      this.iLSorting = new ImageList();
      this.SuspendLayout();
      // 
      // iLSorting
      // 
      this.iLSorting.Images.Clear();
      this.iLSorting.Images.Add((Image)(resources.GetObject("resource")));
      this.iLSorting.Images.Add((Image)(resources.GetObject("resource1")));
      // 
      // AdvSmartGrid
      // 
      this.AutoScaleMode = AutoScaleMode.Inherit;
      this.Name = "AdvSmartGrid";
      this.ResumeLayout(false);

    }

    /// <summary>
    /// Raised while the sort keys are built, just before sorting, with the handle array passed by
    /// reference.
    /// </summary>
    public delegate void DataMemberHandle(ref DataSortHandle[] dataHandles);    
    public event DataMemberHandle SortDataMember;

    #region Events
    protected override void OnDoubleClick(EventArgs e)
    {
      base.OnDoubleClick(e);
    }

    protected override void OnHeaderClick(CellEventArgs e)
    {
      // Only columns registered through SetDataMembers react; clicking any other header just
      // reaches the base handler.
      if (_DataMembers == null) { return; }

      DataMemberColumn newSortDataMember = null;
      foreach (DataMemberColumn member in this._DataMembers)
      {
        if (member.SmartGridColumn == e.Cell.Column)
        {
          newSortDataMember = member;
          break;
        }
      }
      if (newSortDataMember != null)
      {
        // Clicking the current sort column reverses its direction; clicking a different column
        // starts that column ascending.
        if (newSortDataMember == this.SortColumnBound)
        { SortAsc = !(SortAsc); }
        else
        { SortAsc = true; }
        SortColumnBound = newSortDataMember;

        // Assigning the property to itself runs the sorting setter again, which reorders the rows
        // and clears the selection.
        DataSource = DataSource;
        Refresh();
      }
      base.OnHeaderClick(e);
    }

    protected override void OnCustomizeCell(CustomizeCellEventArgs e)
    {
      try
      {
        if (e.Cell.Header == true)
        {
          // Only headers carrying the style from SetDataMembers get an arrow, and only the current
          // sort column's header shows one.
          if ((StyleHeaderSort != null) && (e.Cell.Column.HeaderStyle == StyleHeaderSort.Name))
          {

            e.Cell.Image = null;
            if (e.Cell.Column == SortColumnBound.SmartGridColumn)
            {
              if (this.SortAsc)
                e.Cell.Image = iLSorting.Images[0];
              else
                e.Cell.Image = iLSorting.Images[1];
            }
          }
        }
        else
        {
          DataRow dr = (DataRow)e.Cell.Row.Data;
          // Deleted rows are unselected and masked, and styling is skipped. Detached rows get a
          // marker that the column text below can overwrite.
          if (dr.RowState == DataRowState.Deleted)
          {
            bSelection[e.Cell.RowIndex] = false;
            e.Cell.Text = "**";
            return;
          }
          if (dr.RowState == DataRowState.Detached)
          {
            e.Cell.Text = "***";
          }
          // Names that are not table columns are read as public properties of the row's runtime
          // type, using the DataRowMember registered for this column.
          if (dr.Table.Columns.Contains(e.Cell.Column.DataMember) == true)
          {
            e.Cell.Text = dr[e.Cell.Column.DataMember].ToString();
          }
          else
          {
            DataMemberColumn dmSelected = null;
            if (this._DataMembers != null)
            {
              foreach (DataMemberColumn member in this._DataMembers)
              {
                if (member.SmartGridColumn == e.Cell.Column)
                {
                  dmSelected = member;
                  break;
                }
              }

              if (dmSelected != null)
              {
                PropertyInfo prop = dr.GetType().GetProperty(dmSelected.DataRowMember);
                if (prop.CanRead == true)
                {
                  e.Cell.Text = prop.GetValue(dr, null).ToString();
                }
              }
            }
          }
          int n = e.Cell.RowIndex;
          DataRow row = (DataRow)e.Cell.Row.Data;

          // Four combinations: selected or not, and whether this row is MarkedRow.
          if ((n >= 0) && (n < bSelection.Length))
          {
            if (bSelection[n])
            {
              e.Cell.Style = (MarkedRow == row) ? StyleActiveSel : StyleSelected;
            }
            else
            {
              e.Cell.Style = (MarkedRow == row) ? StyleActive : StyleDeSelected;
            }
          }
        }
      }
      catch
      {
      }
      base.OnCustomizeCell(e);
    }

    protected override void OnCellClick(CellEventArgs e)
    {
      try
      {
        // After SelectAll(true) the next click only clears every flag and resets SelectAllClicked;
        // the clicked row is not selected.
        if (SelectAllClicked == true)
        {
          SelectAll(false);
        }
        else if (!Multiselect)
        {
          int n = e.Cell.RowIndex;
          // In single-select mode with DeselectOne, clicking the one selected row clears it;
          // otherwise the clicked row becomes the only selected row.
          if (DeselectOne && bSelection[n] == true)
          {
            bSelection[n] = false;
          }
          else
          {
            SelectOne(n);
          }
        }
        else
        {
          // In multiselect mode each click toggles only the clicked row.
          bSelection[e.Cell.RowIndex] = !bSelection[e.Cell.RowIndex];
        }
        // Redraws the layout so OnCustomizeCell applies the new selection styles before listeners
        // are notified.
        this.UpdateLayout();
        base.OnCellClick(e);
        if (SelectionChangedAfter != null) SelectionChangedAfter(this, null);
      }
      catch { }
    }

    public void SelectOne(int s)
    {
      for (int i = 0; i < bSelection.Length; i++)
        bSelection[i] = (s == i);
    }

    /// <summary>
    /// Also records the state in SelectAllClicked, which decides how the next cell click behaves.
    /// </summary>
    public void SelectAll(bool Select)
    {
      SelectAllClicked = Select;
      for (int i = 0; i < bSelection.Length; i++)
        bSelection[i] = Select;
    }

    public void SelectAll()
    {
      SelectAll(true);
    }
    #endregion
  }

  #region DataSortHandle
  /// <summary>
  /// One sort key: the column or property name and its direction.
  /// </summary>
  public class DataSortHandle
  {
    public string Column;
    public bool Ascending;
    public DataSortHandle(string column, bool ascending)
    {
      this.Column = column;
      this.Ascending = ascending;
    }
  }
  #endregion

  #region SortComparer
  /// <summary>
  /// Compares two DataRows key by key; the first key that differs decides the order.
  /// </summary>
  public class SortComparer : IComparer
  {
    private DataSortHandle[] Columns;

    public SortComparer(DataSortHandle[] Columns)
    {
      this.Columns = Columns;
    }

    public int Compare(object x, object y)
    {
      // A null row compares equal to anything, so it stays wherever the sort places it.
      if (x == null || y == null)
        return 0;

      DataRow drx = (DataRow)x;
      DataRow dry = (DataRow)y;

      object eX = null;
      object eY = null;
      int result = 0;

      for (int i = 0; i < Columns.Length; i++)
      {
        GetValue(ref eX, drx, Columns[i].Column);
        GetValue(ref eY, dry, Columns[i].Column);

        // DBNull becomes null, which Comparer.Default places before any value. Descending flips
        // the sign: comparing 3 and 5 gives a negative result ascending and a positive one
        // descending.
        result = (Comparer.Default.Compare((eX is DBNull) ? null : eX, (eY is DBNull) ? null : eY)) * ((Columns[i].Ascending) ? 1 : -1);
        if (result != 0)
        {
          return result;
        }
      }

      return 0;
    }

    private void GetValue(ref object value, DataRow rRow, string Column)
    {

      // Reads the table column when it exists; otherwise reads a public property of the row's
      // runtime type, as OnCustomizeCell does.
      if (rRow.Table.Columns.Contains(Column))
      {
        value = rRow[Column];
      }
      else
      {
        PropertyInfo prop = rRow.GetType().GetProperty(Column);
        if (prop.CanRead == true)
        {
          value = prop.GetValue(rRow, null);
        }
      }

    }
  }
  #endregion
}
