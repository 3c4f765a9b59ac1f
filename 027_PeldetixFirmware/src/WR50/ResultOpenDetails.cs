/*
 * Shows the detail rows of one measurement in a full-screen dialog, where they can be edited,
 * deleted and saved back to the measurement's database file. ShowDetails copies the given header
 * and detail rows into a new DataSet and opens the form modally. OnLoad fills the list view and
 * records which DataRow backs each list item in RowContainer, so menu actions can reach the
 * selected row. Edits are tracked in tmpDataChanged until SaveResults writes them and moves the
 * flags into DataChanged, which ShowDetails returns after the dialog closes.
 */
#region Using Directives
using System;
using System.Data;
using System.Windows.Forms;

using Peldetix.Library.CE.Forms;
#endregion

namespace Peldetix.Firmware.WR50
{
    public class ResultOpenDetails : ExtendedForm
    {
        #region Struct definitions
        /// <summary>
        /// Maps list view item indexes to DataRows. ListViewRows[i] is the row shown by item i, and
        /// CurrentRow follows ListViewIndex.
        /// </summary>
        private struct AdDataRowContainer
        {
            public DataRow[] ListViewRows;
            public DataRow CurrentRow;
            private int _ListViewIndex;
            public int ListViewIndex
            {
                get { return _ListViewIndex; }
                // The index is stored first. If the lookup then throws, for example because the
                // index is out of range or the array is not set yet, the exception is swallowed
                // and CurrentRow keeps its previous value.
                set 
                {
                    _ListViewIndex = value;
                    try
                    {
                        CurrentRow = this.ListViewRows[value];
                    }
                    catch
                    { }
                }
            }
            /// <summary>
            /// These return the neighbours of the current index, or null at either end, where index
            /// -1 or Length throws and the catch returns null. They also return null for a trailing
            /// slot that FillListView left empty.
            /// </summary>
            public DataRow getBeforeRow { get { try { return ListViewRows[_ListViewIndex - 1]; } catch { return null; } } }
            public DataRow getNextRow { get { try { return ListViewRows[_ListViewIndex + 1]; } catch { return null; } } }

        }
        /// <summary>
        /// Returned to the caller of ShowDetails. ShowHeader is not part of DataChanged, so closing
        /// through btnShowDetails with no edits gives ShowHeader true and DataChanged false.
        /// </summary>
        public struct ResultShowResult
        {
            public bool DetailChanged;
            public bool DetailDeleted;
            public bool MeasurmentDeleted;
            public bool DataChanged { get { return DetailChanged || DetailDeleted || MeasurmentDeleted; } }
            public bool ShowHeader;
        }
        #endregion

        #region Global declarations
        /// <summary>
        /// A private copy of the caller's rows. Edits made in this form touch only these copies
        /// until SaveResults writes them to the file.
        /// </summary>
        private DataSet EditDataSet;
        private AdDataRowContainer RowContainer;
        /// <summary>
        /// Holds the flags for changes that have already been saved, plus ShowHeader. This is the
        /// value ShowDetails returns.
        /// </summary>
        private ResultShowResult DataChanged;
        /// <summary>
        /// Holds the flags for changes made since the last save. OnClosing uses it to decide
        /// whether to ask about saving.
        /// </summary>
        private ResultShowResult tmpDataChanged;
        private System.ComponentModel.IContainer components;
        private MainMenu mnuMain;
        private MenuItem mnuFile;
        private MenuItem mnuFileSave;
        private ListView lvwResultGridDetail;
        private MenuItem mnuFileClose;
        private Button btnClose;
        private Button btnShowDetails;
        private MenuItem mnuData;
        private MenuItem mnuDataChange;
        private MenuItem mnuDataDelete;
        #endregion

        #region Constructor
        public ResultOpenDetails()
        {
            //
            // Initialize
            //
            InitializeComponent();
            
            //
            // Align Close Button
            //
            btnClose.Location = new System.Drawing.Point(this.Width / 2 - btnClose.Width / 2, btnClose.Location.Y);
            btnClose.BringToFront();
        }
        #endregion

        #region Public functions
        /// <summary>
        /// Blocks until the dialog closes, then returns the accumulated flags. Both result structs
        /// are reset first, so one instance can be shown more than once.
        /// </summary>
        public ResultShowResult ShowDetails(DataRow RowHeader, DataRow[] RowsDetail)
        {
            //
            // Init Global Vars
            //
            this.DataChanged = new ResultShowResult();
            this.tmpDataChanged = new ResultShowResult();
            
            //
            // Init a Dataset for editing
            //
            Result.InitializeNewMeasurementDataSet(out EditDataSet);

            //
            // Get table structure
            //
            DataTable dtHeader = EditDataSet.Tables["Header"];
            DataTable dtDetail = EditDataSet.Tables["Detail"];

            //
            // Import data into new tables
            //
            dtHeader.ImportRow(RowHeader);
            foreach (DataRow DetailRow in RowsDetail)
            {
                dtDetail.ImportRow(DetailRow);
            }

            //
            // Show the form
            //
            base.ShowDialog();

            dtHeader.Dispose();
            dtDetail.Dispose();
            EditDataSet.Dispose();
            return this.DataChanged;
        }
        #endregion

        #region Private helper functions
        /// <summary>
        /// When the configuration flag is off, the change item is removed from the Data menu rather
        /// than just disabled. Later UpdateMenu calls then only toggle an item that is no longer
        /// shown.
        /// </summary>
        private void MnuFakeResultsEnable()
        {
            if (Config.GetInstance().HRT_Extended_Edit)
                mnuDataChange.Enabled = true;
            else
                mnuData.MenuItems.Remove(mnuDataChange);
        }
        private void FillResultGridDetail()
        {
            // Fill the detail view
            DataRow[] CurrentMeasurements = EditDataSet.Tables["Detail"].Select();
            this.FillListView(lvwResultGridDetail, Result.DetailColumns, CurrentMeasurements);

            // Correct column widths			
            if (Config.GetInstance().UChannels < 3)
                lvwResultGridDetail.Columns[4].Width = 0; //IMR
            
            // Hightlite and scroll to end of gridview and data rows array
            this.RowContainer.CurrentRow = null;
            if (lvwResultGridDetail.Items.Count > 0)
            {
                lvwResultGridDetail.Items[lvwResultGridDetail.Items.Count - 1].Selected = true;
                lvwResultGridDetail.Items[lvwResultGridDetail.Items.Count - 1].Focused = true;
                lvwResultGridDetail.EnsureVisible(lvwResultGridDetail.Items.Count - 1);
                this.RowContainer.ListViewIndex = this.lvwResultGridDetail.FocusedItem.Index;
            }
        }
        /// <summary>
        /// Rebuilds the columns and items from scratch. Columns whose Alignment is None are skipped
        /// for both headers and cells, so cell positions stay aligned with the visible headers.
        /// </summary>
        private void FillListView(ListView lvw, Result.DataSetColumn[] cols, DataRow[] rows)
        {
            // Clear last results
            lvw.Items.Clear();
            lvw.Columns.Clear();

            // Set style for list view
            lvw.View = View.Details;

            // Fill columns list
            HorizontalAlignment hal;
            foreach (Result.DataSetColumn col in cols)
            {
                // Only Center and Right map to matching alignments. Every other value, None
                // included, becomes Left, though None columns are not added anyway.
                switch (col.Alignment)
                {
                    case Result.HorizontalAlignment.Center:
                        hal = HorizontalAlignment.Center;
                        break;
                    case Result.HorizontalAlignment.Right:
                        hal = HorizontalAlignment.Right;
                        break;
                    default:
                        hal = HorizontalAlignment.Left;
                        break;
                }
                if (col.Alignment != Result.HorizontalAlignment.None)
                    lvw.Columns.Add(col.DisplayName, (int)col.Width, hal);
            }

            // Populate the result list view
            this.RowContainer.ListViewRows = new DataRow[rows.Length];
            foreach (DataRow row in rows)
            {
                try
                {
                    if (row.RowState != DataRowState.Deleted)
                    {
                        bool first = false;

                        ListViewItem lvwItem = new ListViewItem();
                        foreach (Result.DataSetColumn col in cols)
                        {
                            if (col.Alignment != Result.HorizontalAlignment.None)
                            {
                                string formatedData;
                                // A non-empty Format string is applied through string.Format, and
                                // otherwise the raw value's ToString is used.
                                if (col.Format.Length != 0 && row[col.ColumnName] != null)
                                    formatedData = string.Format(col.Format, row[col.ColumnName]);
                                else
                                    formatedData = row[col.ColumnName].ToString();

                                // The first visible column becomes the item text and the later
                                // ones become subitems, matching how ListView's Details view lays
                                // out columns.
                                if (!first)
                                {
                                    lvwItem.Text = formatedData;
                                    first = true;
                                }
                                else
                                {
                                    // In the T1, T2 and T3 columns, a cell whose formatted text is
                                    // exactly "-100.0 C" is shown blank. An empty subitem is still
                                    // added, so the following columns do not shift.
                                    if (col.ColumnName == "T1" || col.ColumnName == "T2" || col.ColumnName == "T3")
                                        if (formatedData == "-100.0 C")
                                        {
                                            lvwItem.SubItems.Add("");
                                            continue;
                                        }
                                    lvwItem.SubItems.Add(formatedData);
                                }
                            }
                        }
                        lvw.Items.Add(lvwItem);
                        // lvwItem.Index is valid only after Items.Add. This links list position to
                        // DataRow, which RowContainer relies on for selection, edit and delete.
                        this.RowContainer.ListViewRows[lvwItem.Index] = row;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Rebuilds one existing item's cells with the same formatting rules as FillListView, so an
        /// edited row shows its new values without reloading the whole list.
        /// </summary>
        private void UpdateListViewRow(ListViewItem itm, Result.DataSetColumn[] cols, DataRow dr)
        {
            try
            {
                if (dr.RowState != DataRowState.Deleted)
                {
                    bool first = false;

                    itm.SubItems.Clear();
                    foreach (Result.DataSetColumn col in cols)
                    {
                        if (col.Alignment != Result.HorizontalAlignment.None)
                        {
                            string formatedData;
                            if (col.Format.Length != 0 && dr[col.ColumnName] != null)
                                formatedData = string.Format(col.Format, dr[col.ColumnName]);
                            else
                                formatedData = dr[col.ColumnName].ToString();

                            if (!first)
                            {
                                itm.Text = formatedData;
                                first = true;
                            }
                            else
                            {
                                if (col.ColumnName == "T1" || col.ColumnName == "T2" || col.ColumnName == "T3")
                                    if (formatedData == "-100.0 C")
                                    {
                                        itm.SubItems.Add("");
                                        continue;
                                    }
                                itm.SubItems.Add(formatedData);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void UpdateMenu()
        {
            // Change and Delete are enabled only for a current row that is neither marked Deleted
            // nor detached. So after a delete, the same row cannot be edited or deleted again.
            this.mnuDataChange.Enabled = this.mnuDataDelete.Enabled = this.RowContainer.CurrentRow != null && this.RowContainer.CurrentRow.RowState != DataRowState.Deleted && this.RowContainer.CurrentRow.RowState != DataRowState.Detached;
        }
        private void SaveResults()
        {
            if (this.tmpDataChanged.DataChanged)
            {
                {
                    // An empty detail table is treated as removing the whole measurement and needs
                    // confirmation. Choosing No returns with tmpDataChanged untouched, so the
                    // changes stay pending and the close prompt will still appear.
                    if (this.EditDataSet.Tables["Detail"].Rows.Count < 1)
                    {
                        DialogResult result = MessageBox2.Show(MainRes2.Status_Caution, MainRes2.ResultOpenDetails_ClearMeas_Msg, MessageBoxButtons.YesNo);
                        switch (result)
                        {
                            case DialogResult.Yes:
                                // The header's DBF value identifies which measurement to clear.
                                // The header table always holds the single row imported in
                                // ShowDetails.
                                Result.ClearMeasurement((string)this.EditDataSet.Tables["Header"].Select()[0]["DBF"]);
                                this.tmpDataChanged.MeasurmentDeleted = true;
                                break;
                            case DialogResult.No:
                                return;
                        }
                    }
                    else
                    {
                        // Builds the file path from the database folder and the header's DBF
                        // value. For example, a folder F and a DBF value "A.dbf" give "F\A.dbf".
                        string dbfFilePath = string.Format("{0}\\{1}", Result.DATABASE_FOLDER, this.EditDataSet.Tables["Header"].Select()[0]["DBF"]);
                        Result.SaveResults(this.EditDataSet, dbfFilePath);
                    }
                }
                // Saved flags are ORed into DataChanged so they survive across several saves. The
                // temporary flags are then reset, so OnClosing sees nothing pending.
                if (this.tmpDataChanged.DetailChanged)
                    this.DataChanged.DetailChanged = true;
                if (this.tmpDataChanged.DetailDeleted)
                    this.DataChanged.DetailDeleted = true;
                if (this.tmpDataChanged.MeasurmentDeleted)
                    this.DataChanged.MeasurmentDeleted = true;

                this.tmpDataChanged = new ResultShowResult();
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// The list is filled before the menu is set up, because UpdateMenu reads the CurrentRow
        /// that FillResultGridDetail selects.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Fill list and data array
            this.FillResultGridDetail();

            // Enable extended edit menu entry
            this.MnuFakeResultsEnable();
            this.UpdateMenu();
            
            // Default load handler
            base.OnLoad(e);
        }
        private void lvwResultGridDetail_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is synced only when an item has focus. Otherwise CurrentRow keeps pointing
            // at the last focused row.
            if (this.lvwResultGridDetail.FocusedItem != null)
            {
                // Update the array
                this.RowContainer.ListViewIndex = this.lvwResultGridDetail.FocusedItem.Index;

                // Update the menu
                this.UpdateMenu();
            }
        }
        private void mnuFileSave_Click(object sender, EventArgs e)
        {
            SaveResults();
        }
        private void mnuFileClose_Click(object sender, EventArgs e)
        {
            base.Close();
        }
        private void btnShowClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void mnuDataChange_Click(object sender, EventArgs e)
        {
            ResultEdit ed = new ResultEdit();
            // The rows before and after the current one are passed, with null at the ends, along
            // with the single header row for ResultEdit.Edit to use.
            DataRow before = RowContainer.getBeforeRow;
            DataRow next = RowContainer.getNextRow;
            if (ed.Edit(this.RowContainer.CurrentRow, before, next, this.EditDataSet.Tables["Header"].Rows[0]))
            {
                // On a confirmed edit, the item is redrawn from the changed DataRow and coloured
                // orange to mark it. It is deselected so the colour shows, and the change is
                // flagged as unsaved.
                this.UpdateListViewRow(this.lvwResultGridDetail.FocusedItem, Result.DetailColumns, this.RowContainer.CurrentRow);
                this.lvwResultGridDetail.FocusedItem.BackColor = System.Drawing.Color.Orange;
                this.lvwResultGridDetail.FocusedItem.Selected = false;

                this.tmpDataChanged.DetailChanged = true;
                this.UpdateMenu();
            }
        }
        private void mnuDataDelete_Click(object sender, EventArgs e)
        {
            ResultEdit ed = new ResultEdit();
            // On a confirmed delete, the item stays in the list, coloured red. UpdateMenu runs in
            // every case so the menu reflects the row's new state.
            if (ed.Delete(this.RowContainer.CurrentRow))
            {
                this.lvwResultGridDetail.FocusedItem.BackColor = System.Drawing.Color.Red;
                this.lvwResultGridDetail.FocusedItem.Selected = false;

                this.tmpDataChanged.DetailDeleted = true;
            }
            this.UpdateMenu();
        }
        private void btnShowDetails_Click(object sender, EventArgs e)
        {
            // Tells the caller to show the header view. The close still passes through OnClosing,
            // so unsaved changes are prompted first.
            this.DataChanged.ShowHeader = true;
            this.Close();
        }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Asks only while unsaved changes exist. Yes saves and then closes, No discards the
            // changes, and Cancel keeps the form open.
            if (this.tmpDataChanged.DataChanged)
            {
                DialogResult result = MessageBox2.Show(MainRes2.ResultOpenDetails_SaveChanges_Title, MainRes2.ResultOpenDetails_SaveChanges_Msg, MessageBoxButtons.YesNoCancel);
                switch(result)
                {
                    case DialogResult.Yes:
                        this.SaveResults();
                        e.Cancel = false;
                        break;
                    case DialogResult.No:
                        e.Cancel = false;
                        break;
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
        }

        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // Releases the designer component container only on an explicit dispose, then defers
            // to the base form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(ResultOpenDetails));
            this.mnuMain = new System.Windows.Forms.MainMenu();
            this.mnuFile = new System.Windows.Forms.MenuItem();
            this.mnuFileSave = new System.Windows.Forms.MenuItem();
            this.mnuFileClose = new System.Windows.Forms.MenuItem();
            this.mnuData = new System.Windows.Forms.MenuItem();
            this.mnuDataChange = new System.Windows.Forms.MenuItem();
            this.mnuDataDelete = new System.Windows.Forms.MenuItem();
            this.lvwResultGridDetail = new System.Windows.Forms.ListView();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnShowDetails = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mnuMain
            // 
            this.mnuMain.MenuItems.Add(this.mnuFile);
            this.mnuMain.MenuItems.Add(this.mnuData);
            // 
            // mnuFile
            // 
            resources.ApplyResources(this.mnuFile, "mnuFile");
            this.mnuFile.MenuItems.Add(this.mnuFileSave);
            this.mnuFile.MenuItems.Add(this.mnuFileClose);
            // 
            // mnuFileSave
            // 
            resources.ApplyResources(this.mnuFileSave, "mnuFileSave");
            this.mnuFileSave.Click += new System.EventHandler(this.mnuFileSave_Click);
            // 
            // mnuFileClose
            // 
            resources.ApplyResources(this.mnuFileClose, "mnuFileClose");
            this.mnuFileClose.Click += new System.EventHandler(this.mnuFileClose_Click);
            // 
            // mnuData
            // 
            resources.ApplyResources(this.mnuData, "mnuData");
            this.mnuData.MenuItems.Add(this.mnuDataChange);
            this.mnuData.MenuItems.Add(this.mnuDataDelete);
            // 
            // mnuDataChange
            // 
            resources.ApplyResources(this.mnuDataChange, "mnuDataChange");
            this.mnuDataChange.Click += new System.EventHandler(this.mnuDataChange_Click);
            // 
            // mnuDataDelete
            // 
            resources.ApplyResources(this.mnuDataDelete, "mnuDataDelete");
            this.mnuDataDelete.Click += new System.EventHandler(this.mnuDataDelete_Click);
            // 
            // lvwResultGridDetail
            // 
            resources.ApplyResources(this.lvwResultGridDetail, "lvwResultGridDetail");
            this.lvwResultGridDetail.FullRowSelect = true;
            this.lvwResultGridDetail.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvwResultGridDetail.Name = "lvwResultGridDetail";
            this.lvwResultGridDetail.SelectedIndexChanged += new System.EventHandler(this.lvwResultGridDetail_SelectedIndexChanged);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnShowClose_Click);
            // 
            // btnShowDetails
            // 
            resources.ApplyResources(this.btnShowDetails, "btnShowDetails");
            this.btnShowDetails.Name = "btnShowDetails";
            this.btnShowDetails.Click += new System.EventHandler(this.btnShowDetails_Click);
            // 
            // ResultOpenDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnShowDetails);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lvwResultGridDetail);
            this.FullScreen = true;
            this.MaximizeBox = false;
            this.Menu = this.mnuMain;
            this.MinimizeBox = false;
            this.Name = "ResultOpenDetails";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
