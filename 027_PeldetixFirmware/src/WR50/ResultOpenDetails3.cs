/*
 * Shows the measurement headers of one transformer check in a header grid and, on request, the
 * results of the selected headers in a detail grid, with delete, graph, print and export actions.
 * ShowDetails or ShowDetailsNoProfil set ActualRow and Trafo, hook the grid events, collect the
 * header rows with their file sizes into AllHeaders and then block in ShowDialog; once the dialog
 * returns they release the grids and unload the results. Results are read from each header's
 * measurement file by CacheResults, capped at MAXFILESIZES bytes per load. Deletions are tracked
 * in ModHeaders and DelHeaders and written by SaveResults when the user agrees on close;
 * m_DataStatus records what changed and is returned by ShowDetails.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;

using Peldetix.Library.CE.Settings;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CE;
using Peldetix.DataAdapter;
using Peldetix.Firmware.WR50.ResWR;
using Peldetix.Firmware.TR.Controls;
using Peldetix.Firmware.WR50.HRTCalc;
using Peldetix.Firmware.TR.MeasurementData;
using WRHeaderRow = Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow;
using WRResultsRow = Peldetix.DataAdapter.TrafoProfilStructure.WRResultsRow;
using SetupTapsRow = Peldetix.DataAdapter.TrafoProfilStructure.SetupTapsRow;

namespace Peldetix.Firmware.WR50
{
	public partial class ResultOpenDetails3 : Peldetix.Library.CE.Forms.ExtendedForm
    {
		/// <summary>
		/// Result of ShowDetails; DataChanged is true when either flag is set, and it decides
		/// whether OnClosing asks to save and whether SaveResults writes anything.
		/// </summary>
		public struct ResultShowResult
		{
			public bool DetailChanged;
			public bool DetailDeleted;
			public bool ShowHeader;
            public bool DataChanged { get { return DetailChanged || DetailDeleted; } }
		}
		private Transformer m_Trafo;
		private ResultShowResult m_DataStatus;
		/// <summary>
		/// Set true by btnHeaderDelete_Click once the header table has no current rows, and reset
		/// to false when the user discards changes on closing.
		/// </summary>
		public bool DeleteTrafoCheck;
        /// <summary>
        /// True when opened through ShowDetails and false through ShowDetailsNoProfil; it decides
        /// whether the WS and Tap columns appear and whether SaveResults may delete the check once
        /// no headers remain.
        /// </summary>
        bool m_boolWithProfile = false;
		#region Constructor, Dispose & Co

        public ResultOpenDetails3()
		{
			this.InitializeComponent();
			this.btnClose.Text = MainRes2.MB_btnClose;
			this.btnClose.Location = new System.Drawing.Point( this.Width / 2 - this.btnClose.Width/2, this.btnClose.Location.Y );
			this.btnClose.BringToFront();

			// Size of SMC smgHeader and smgDetails
			this.smgHeader.Size = this.smgDetails.Size;
			// Both grids take the same rectangle, so only one is visible at a time and ShowButtons
			// switches between them.
			this.smgHeader.Location = smgDetails.Location;
            // Header-view and detail-view buttons are laid out on the same panel in two calls;
            // ShowButtons later hides whichever set does not belong to the current view.
            CmdButton.SetCmdButtons(this.pnlCmdButtons,
                new Button[] { this.btnShowDetails, this.btnHeaderGraph, this.btnHeaderDelete, this.btnHeaderPrint, this.btnClose },
                new string[] { MainRes2.MB_btnDetail, Peldetix.Firmware.TR.Res.MainRes.MB_btnDiagram, MainRes2.MB_btnDelete, MainRes2.MB_btnExport + "..", Peldetix.Firmware.TR.Res.MainRes.MB_btnEsc });
            CmdButton.SetCmdButtons(this.pnlCmdButtons,
                new Button[] { this.btnShowHeader, this.btnDetailGraph, this.btnDetailDelete, this.btnDetailPrint, null },
				new string[] { MainRes2.MB_btnHeader, Peldetix.Firmware.TR.Res.MainRes.MB_btnDiagram, MainRes2.MB_btnDelete, MainRes2.MB_btnPrint + "..", null });
			this.ShowButtons(true); // Default is show header

            this.cHMode.HeaderText = Peldetix.Firmware.TR.Res.MainRes.ColTitle_Mode;
			this.cHRange.HeaderText = Peldetix.Firmware.TR.Res.MainRes.ColTitle_Range;
			this.cHRem.HeaderText = Peldetix.Firmware.TR.Res.MainRes.ColTitle_Remarks;
			this.cTime.HeaderText = this.cHTime.HeaderText = Peldetix.Firmware.TR.Res.MainRes.ColTitle_Time;
			this.cItest.HeaderText = Peldetix.Firmware.TR.Res.MainRes.ColTitle_Itest;
			this.cR1corr.HeaderText = Peldetix.Firmware.TR.Res.MainRes.ColTitle_Rcorr;
			this.cR1meas.HeaderText = Peldetix.Firmware.TR.Res.MainRes.ColTitle_Rmeas;
            this.cWS.HeaderText = Peldetix.Firmware.TR.Res.MainRes.ColTitle_WS;
			this.cTap.HeaderText = Peldetix.Firmware.TR.Res.MainRes.ColTitle_Tap;
			this.cCh.HeaderText = Peldetix.Firmware.TR.Res.MainRes.ColTitle_ch;
			// The designer leaves these two columns uncustomized; turning it on lets
			// smgDetails_CustomizeCell blank Rcorr for headers without LC or TCT.
			this.cR1corr.CustomizeCells = true;
			this.cR1meas.CustomizeCells = true;
		}

        /// <summary>
        /// Must run after ActualRow is set, because it commits pending changes in the table that
        /// holds ActualRow, and before the grids get data sources, because it attaches the
        /// formatting and selection handlers.
        /// </summary>
        private void InitSmartGrid()
        {

            smgHeader.DoubleBuffered = false;
            smgHeader.ScrollWidth = 16;
            smgHeader.FullRowSelect = true;
            // Overrides the designer's single selection so several headers can be chosen for
            // loading, deleting, graphing or export.
            smgHeader.Multiselect = true;
            this.ActualRow.Table.AcceptChanges();
            this.smgHeader.CustomizeCell += new Resco.Controls.SmartGrid.CustomizeCellHandler(smgHeader_CustomizeCell);
            this.smgHeader.SelectionChangedAfter += new Resco.Controls.SmartGrid.SelectionChangingHandler(smgHeader_SelectionChangedAfter);

            this.smgHeader.DoubleClick+=new EventHandler(smgHeader_DoubleClick);

            this.smgDetails.SelectionChanged += new EventHandler(smgDetails_SelectionChanged);
            this.smgDetails.DoubleBuffered = false;
            this.smgDetails.ScrollWidth = 16;
            this.smgDetails.FullRowSelect = true;
            this.smgDetails.CustomizeCell += new Resco.Controls.SmartGrid.CustomizeCellHandler(smgDetails_CustomizeCell);
        }

        /// <summary>
        /// Formats each non-header detail cell by column; any exception is swallowed, so a cell
        /// that cannot be formatted keeps its default text.
        /// </summary>
        void smgDetails_CustomizeCell(object sender, Resco.Controls.SmartGrid.CustomizeCellEventArgs e)
        {
            try
            {
                if (true == e.Cell.Header) return;
                // Rows deleted in the DataSet can no longer be read through their current values,
                // so they are shown as "**" instead.
                DataRow row = (DataRow)e.Cell.Row.Data;
                if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                {
                    e.Cell.Text = "**";
                    return;
                }
                // temps columns need FloatFormat
                if ((e.Cell.Column == cT1) || (e.Cell.Column == cT2) ||
                    (e.Cell.Column == cT3) || (e.Cell.Column == cText))
                {
                    // NaN and exactly -100 are shown blank; other values get one decimal, so 23.46
                    // becomes "23.5".
                    float fTemp = (float)e.Cell.Data;
                    if (float.IsNaN(fTemp) || fTemp == -100.0f)
                        e.Cell.Text = "";
                    else
                        e.Cell.Text = fTemp.ToString("F1");
                }
                else if (e.Cell.Column == cItest)
                {
                    float fita = (float)e.Cell.Data;
                    // Smaller currents get more decimals: 0.005 gives "0.00500", 0.25 gives
                    // "0.2500" and 12.5 gives "12.500".
                    if (Math.Abs(fita) < 0.01f) e.Cell.Text = fita.ToString("F5");
                    else if (Math.Abs(fita) < 1.0f) e.Cell.Text = fita.ToString("F4");
                    else e.Cell.Text = fita.ToString("F3");
                }
                else if (e.Cell.Column == cTime)
                {
                    e.Cell.Text = e.Cell.Data.ToString();
                }
                else if (e.Cell.Column == cWS)
                {
                    // cWS and cTap both bind SetupTapId; the id is looked up in Trafo to show
                    // either the winding system number or the tap designation.
                    SetupTapsRow stRow = this.Trafo.GetTap((int)e.Cell.Data);
                    e.Cell.Text = ((int)stRow.WindingSystemRow.WindingSystem).ToString();
                }
                else if (e.Cell.Column == cTap)
                {
                    SetupTapsRow stRow = this.Trafo.GetTap((int)e.Cell.Data);
                    e.Cell.Text = stRow.BezeichnungCond;
                }
                else if (e.Cell.Column == cCaption)
                {
                    // The caption keeps only the part from the first '@' on, '@' included, so
                    // "A1@x" becomes "@x"; text without '@' stays as it is.
                    int idx = e.Cell.Text.IndexOf("@");
                    if (-1 != idx)
                    {
                        e.Cell.Text = e.Cell.Text.Substring(idx);
                    }
                }
                else if (e.Cell.Column == cR1corr)
                {
                    // The corrected resistance is shown only when the owning header has LCEnabled
                    // or TCTEnable set.
                    WRHeaderRow wrHeader =
                        (WRHeaderRow)((WRResultsRow)(e.Cell.Row.Data)).WRHeaderRow;
                    if (false == ((wrHeader.LCEnabled) || (wrHeader.TCTEnable)))
                        e.Cell.Text = "";
                }
            }
            catch{}
        }

        /// <summary>
        /// Time cells use the user's date-time format and range cells go through
        /// Setup.FormatCurrentRange; remark and mode cells keep their bound text, and errors leave
        /// the default text.
        /// </summary>
        void smgHeader_CustomizeCell(object sender, Resco.Controls.SmartGrid.CustomizeCellEventArgs e)
        {
            try
            {
                if (true == e.Cell.Header) return;

                if (e.Cell.Column == cHRem)
                {
                }
                else if (e.Cell.Column == cHTime)
                    e.Cell.Text =
                        Config.GetInstance.UserDateTimeFormat.ToStringDateTime((DateTime)e.Cell.Data);
                else if (e.Cell.Column == cHMode) { }
                else if (e.Cell.Column == cHRange)
                    e.Cell.Text = Setup.FormatCurrentRange((float)e.Cell.Data);
            }
            catch {}
        }

        /// <summary>
        /// Enabled whenever there are header rows, even with no selection, because the delete
        /// handler then offers to delete all of them.
        /// </summary>
        void smgHeader_SelectionChangedAfter(object sender, Resco.Controls.SmartGrid.SelectionChangingEventArgs e)
        {
            // Enable / Disable button to delete data
            this.btnHeaderDelete.Enabled = !(0 == this.smgHeader.Rows.Count);
        }

        void smgDetails_SelectionChanged(object sender, EventArgs e)
        {
            // A detail row can only be deleted while one is active; -1 means none.
            this.btnDetailDelete.Enabled =  !(this.smgDetails.ActiveRowIndex == -1 );
        }

        /// <summary>
        /// Shows the approximation text stored in the active header's Remarks, split per channel 0
        /// to 3; channels with empty text are left out and nothing is shown when Remarks is empty.
        /// </summary>
        private void smgHeader_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                int idx = smgHeader.ActiveRowIndex;
                if (idx < 0) return;
                // The grid is bound to AllHeaders.ToArray(), a WRHeaderRow array, which array
                // covariance lets be read as DataRow[].
                DataRow[] adata = (DataRow[])smgHeader.DataSource;
                WRHeaderRow wrRow = (WRHeaderRow)adata[idx];
                if (wrRow.Remarks != string.Empty)
                {
                    StringBuilder sb = new StringBuilder();
                    for (int ch = 0; ch < 4; ch++)
                    {
                        string str = HrtParameter.FormatApproxStringMultiLine(HrtRemarks.GetApproxStringN(wrRow.Remarks, ch));
                        if (str != string.Empty)
                        {
                            sb.Append("Ch= ");
                            sb.Append(ch.ToString());
                            sb.Append(str);
                            sb.Append("\r\n");
                        }
                    }
                    StringViewer2.ShowDialog(ResWR.MainRes.HRT_HRTApproximation, sb.ToString());
                }
            }
            catch {}
        }
	

		/// <summary>
		/// Opens the form modally for a check with a profile. ActualRow and Trafo must be set
		/// before InitSmartGrid and LoadMeasurementHeaders, which use them; after the dialog closes
		/// the grids are unbound and disposed and Trafo.DeLoadResults runs, and the status left by
		/// OnClosing or a save is returned.
		/// </summary>
		public ResultShowResult ShowDetails(Transformer Trafo, Peldetix.DataAdapter.TrafoProfilStructure.TrafoCheckRow TCrow)
		{
			this.ActualRow = TCrow;
			this.Trafo = Trafo;
            m_boolWithProfile = true;
			this.m_DataStatus = new ResultShowResult();
			this.InitSmartGrid();

            LoadMeasurementHeaders(TCrow);
			if (null != this.ActualRow)
				this.smgHeader.DataSource = AllHeaders.ToArray();
			
			ShowButtons(true);
			this.ShowDialog();

			this.smgDetails.DataSource = null;
			this.smgDetails.Dispose();
			this.smgHeader.DataSource = null;
			this.smgHeader.Dispose();
            this.Trafo.DeLoadResults();
            GC.Collect();
			return this.m_DataStatus;
		}

        /// <summary>
        /// Rebuilds AllHeaders from the check, sorted by time, stores each header's measurement
        /// file size, marks its results as not loaded (-1) and sums the sizes into totalSize; a
        /// null check leaves AllHeaders untouched and totalSize at 0.
        /// </summary>
        void LoadMeasurementHeaders(Peldetix.DataAdapter.TrafoProfilStructure.TrafoCheckRow tc)
        {
            totalSize = 0L;
            if (null == tc) return;
            AllHeaders.Clear();
            AllHeaders.AddRange(tc.GetWRHeaderRows());
            AllHeaders.Sort(Peldetix.Firmware.WR.MeasurementData.SortWR.ComparisonWrHeader_Time);
            foreach (Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow row in AllHeaders)
            {
                int fileSize = GetFileSize(row);
                row.FileSizeBytes = fileSize;
                row.NumOfResultsLoaded = -1;
                totalSize += fileSize;
            }
        }

        /// <summary>
        /// Variant without a profile: a status form is shown while Trafo loads the check's results,
        /// WS and Tap columns are left out and the check is never deleted on save. Any exception,
        /// including one raised while the dialog is open, ends in an error message, and no status
        /// is returned.
        /// </summary>
        public void ShowDetailsNoProfil(Transformer Trafo, Peldetix.DataAdapter.TrafoProfilStructure.TrafoCheckRow TCrow)
		{
            try
            {
                using (StatusForm sForm = new StatusForm())
                {
                    sForm.Show(Peldetix.Firmware.TR.Res.MainRes.TransformerView_Load_LoadResults, MainRes.HRT_Form_lblWait, false);

                    this.ActualRow = TCrow;
                    this.Trafo = Trafo;
                    m_boolWithProfile = false;
                    this.m_DataStatus = new ResultShowResult();
                    this.InitSmartGrid();

                    Trafo.LoadMeasurements(this.ActualRow ,
                        Transformer.eLoadTrafoChecks.Load_Results_single);

                    LoadMeasurementHeaders(TCrow);

                    if (null != TCrow)
                        this.smgHeader.DataSource = AllHeaders.ToArray();
			
                    ShowButtons(true);
                    sForm.Hide();
                }
                this.ShowDialog();

                this.smgDetails.DataSource = null;
                this.smgDetails.Dispose();
                this.smgHeader.DataSource = null;
                this.smgHeader.Dispose();
                this.Trafo.DeLoadResults();
                GC.Collect();
			}
            catch
            {
                MessageBox1.Show(MainRes2.Results_Error_CouldNotShow, MainRes2.Status_Error);
            }
		}

		private void dataGrid1_Paint(object sender, PaintEventArgs e)
		{	
		}

		/// <summary>
		/// Does nothing unless DataChanged. Files of removed headers are deleted first, then each
		/// header that lost some results is rewritten; a header with no results, or whose results
		/// cannot be read, is not written. Accepting the changes afterwards commits the deletes in
		/// both tables.
		/// </summary>
		private void SaveResults()
		{
            if (m_DataStatus.DataChanged)
            {
                ShowWaitCursor.Show();

                foreach (string filepath in this.DelHeaders)
                    FileSystem.FileDelete(filepath);
                foreach (WRHeaderRow row in this.ModHeaders)
                {
                    int cnt = 0;
                    try
                    {
                        cnt = row.GetWRResultsRows().Length;
                    }
                    catch { }
                    if( (cnt != 0) )
                        this.Trafo.SaveMeasurement(row);
                }
                this.Trafo._structure.WRResults.AcceptChanges();
                this.Trafo._structure.WRHeader.AcceptChanges();
                // With a profile, a header table left empty means the whole check is deleted too.
                if( 
                  (this.Trafo._structure.WRHeader.Count==0) &&
                  (m_boolWithProfile)
                   )
                {
                    this.Trafo.DeleteTrafoCheck(ActualRow);
                }
                ShowWaitCursor.Hide();
            }
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
		}

		#endregion

		#region Menu Methods

		/// <summary>
		/// Saving clears both flags, so OnClosing no longer asks whether to save.
		/// </summary>
		private void mnuFileSave_Click(object sender, EventArgs e)
		{
			this.SaveResults();
			this.m_DataStatus.DetailChanged = false;
            this.m_DataStatus.DetailDeleted = false;
            
		}

		private void mnuFileClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void btnShowClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void mnuDataChange_Click(object sender, EventArgs e)
		{
			using(new ResultEdit())
			{
			}
			DataRow row = ((DataRowView)this.smgDetails.Rows[this.smgDetails.ActiveRowIndex].Data).Row;
			try
			{
				DataRow row2 = ((DataRowView)(this.smgDetails.Rows[this.smgDetails.ActiveRowIndex - 1].Data)).Row;
			}
			catch{}
			try
			{
				DataRow row2 = ((DataRowView)(this.smgDetails.Rows[this.smgDetails.ActiveRowIndex + 1].Data)).Row;
			}
			catch{}
		}

		private void mnuDataDelete_Click(object sender, EventArgs e)
		{			
		}

		/// <summary>
		/// Put all selected headers to the selected list and the inverd rows to
		// the unselected list
		/// </summary>
		private void GetSelWrHeader(List<Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow> Selected, 
			List<Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow> Unselected)
		{
			#region Selected  + Unselected
			// With nothing selected every header counts as selected: for three rows with only row
			// 1 selected, Selected gets row 1 and Unselected rows 0 and 2; with none selected,
			// Selected gets all three.
			bool AllSelected = 0 == this.smgHeader.NumOfSelected;
			DataRow[] allHRows = (DataRow[])(this.smgHeader.DataSource);
			int maxRows = allHRows.Length;
			for (int row = 0; row < maxRows; row++)
			{
				if( (AllSelected) || (this.smgHeader.isSelected(row)) )
				{
					if (null != Selected)
						Selected.Add((WRHeaderRow)allHRows[row]);
				}
				else
				{
					if(null != Unselected)
						Unselected.Add((WRHeaderRow)allHRows[row]);
				}
			}
			#endregion
		}
        /// <summary>
        /// Returns only the selected headers, or all of them when none is selected.
        /// </summary>
        List<Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow> GetSelWrHeader()
		{
			List<Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow> selWtHeader = new List<Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow>();
			GetSelWrHeader(selWtHeader, null);
			return selWtHeader;
		}

        /// <summary>
        /// Returns the list bound to the detail grid; an empty list is returned only when the cast
        /// throws.
        /// </summary>
        List<Peldetix.DataAdapter.TrafoProfilStructure.WRResultsRow> GetAllWRResults()
		{
            try
            {
                return (List<Peldetix.DataAdapter.TrafoProfilStructure.WRResultsRow>)this.smgDetails.DataSource;
            }
            catch
            { }
            return new List<Peldetix.DataAdapter.TrafoProfilStructure.WRResultsRow>();
		}

		/// <summary>
		/// Byte total of all header files, set by LoadMeasurementHeaders and recomputed after a
		/// header delete; CacheResults unloads unselected results only when it exceeds
		/// MAXFILESIZES.
		/// </summary>
		long totalSize = 0L;
		
		private long GetFileSizes(IEnumerable <string> rows)
		{
			long sizes = 0L;
			foreach (string filepath in rows)
			{
				var fi = new System.IO.FileInfo(filepath);
				sizes += fi.Length;
			}
			return sizes;
		}
		
		/// <summary>
		/// A missing file counts as 0 bytes.
		/// </summary>
		private long GetFileSize(string file)
		{
			if (System.IO.File.Exists(file))
			{
				System.IO.FileInfo fi = new System.IO.FileInfo(file);
				return fi.Length;
			}
			else
				return 0L;
		}
		
		/// <summary>
		/// Resolves the header's file through Trafo and narrows its length to int.
		/// </summary>
		private int GetFileSize(Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow row)
		{
			string file = Trafo.GetMeasurementFileSRC(row);
			return (int)GetFileSize(file);
		}
		
		private int GetFileSizes(IEnumerable <Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow> rows)
		{
			int sizes = 0;
			foreach (Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow row in rows)
			{
				sizes += GetFileSize(row);
			}
			return sizes;
		}
		
		/// <summary>
		/// For headers whose results are loaded, deletes their result rows, accepts the header row
		/// and marks the results as not loaded (-1), so LoadResults reads the file again next time.
		/// </summary>
		private void DeLoadResults( IEnumerable <Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow> SelRows)
		{
			foreach (Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow row in SelRows)
			{
				if (row.NumOfResultsLoaded > 0)
				{
					
					foreach (Peldetix.DataAdapter.TrafoProfilStructure.WRResultsRow wrRow in row.GetWRResultsRows())
					{
						wrRow.Delete();
					}
					
					row.AcceptChanges();
					row.NumOfResultsLoaded = -1;
				}
			}
		}

        /// <summary>
        /// For each header not deleted, reads its file's WRResults into Trafo's DataSet if not
        /// loaded yet, then collects its result rows. Only bytes read in this call count: with
        /// unloaded files of 400000, 400000 and 300000 bytes the third would make 1100000 &gt;
        /// 1000000, so a warning is shown and the loop stops with the rows of the first two.
        /// </summary>
        List<Peldetix.DataAdapter.TrafoProfilStructure.WRResultsRow> LoadResults(IEnumerable<Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow> SelRows)
		{
			long totalFilesize = 0L;
			var res = new List<Peldetix.DataAdapter.TrafoProfilStructure.WRResultsRow>();
			
			string filepath;
			
			long fileSize;
			foreach (WRHeaderRow hrow in SelRows)
			{
				if (hrow.RowState != DataRowState.Deleted)
				{
					if(hrow.NumOfResultsLoaded < 0)
					{
						filepath = this.Trafo.GetMeasurementFileSRC(hrow);
						fileSize = hrow.FileSizeBytes;
						
						if ((totalFilesize + fileSize) > MAXFILESIZES)
						{
							MessageBox1.Show(MainRes2.Results_Error_TooManyDatarecords, MainRes2.Status_Warning);
							// Break ends the whole loop, so no headers after this one contribute
							// rows, even ones already loaded.
							break;
						}
						
						XMLParser.LoadXML(filepath, new string[] { "WRResults" }, Trafo._structure);
						
						totalFilesize += fileSize;
						hrow.NumOfResultsLoaded = 1;
					}
					foreach (WRResultsRow wrRow in hrow.GetWRResultsRows())
					{
						res.Add(wrRow);
					}
				}
			}
			return res;
		}

        /// <summary>
        /// Splits the headers by grid selection, unloads the unselected ones only when all files
        /// together exceed the cap, then loads and returns the results of the selected ones under a
        /// wait cursor.
        /// </summary>
        List<Peldetix.DataAdapter.TrafoProfilStructure.WRResultsRow> CacheResults()
		{
			ShowWaitCursor.Show();
			
			// Help lists for table adaption
			
			SelRows.Clear();
			UnSelRows.Clear(); 
			
			// Fill the help lists with the selected headers
			GetSelWrHeader (SelRows, UnSelRows);
			
			if( totalSize > MAXFILESIZES)
			{
				DeLoadResults(UnSelRows);
			}
			
			var res = LoadResults(SelRows);
			ShowWaitCursor.Hide();
			return res;
		}
		
		/// <summary>
		/// Rebuilds the detail columns with time last; WS and Tap are added only with a profile.
		/// </summary>
		private void SetTable_WS_Tap_Cap()
		{
			this.smgDetails.Columns.Clear();
            if (this.m_boolWithProfile)
            {
                this.smgDetails.Columns.Add(cWS);
                this.smgDetails.Columns.Add(cTap);
            }
			this.smgDetails.Columns.Add(cCaption);
			this.smgDetails.Columns.Add(cR1meas);
			this.smgDetails.Columns.Add(cR1corr);
			this.smgDetails.Columns.Add(cT1);
			this.smgDetails.Columns.Add(cT2);
			this.smgDetails.Columns.Add(cT3);
			this.smgDetails.Columns.Add(cText);
			this.smgDetails.Columns.Add(cItest);
			this.smgDetails.Columns.Add(cCh);
            this.smgDetails.Columns.Add(cTime);
		}
		/// <summary>
		/// Same columns as SetTable_WS_Tap_Cap but with time first, used for a single header of
		/// mode "I".
		/// </summary>
		private void SetTable_Time_WS_Tap_Cap()
		{
			this.smgDetails.Columns.Clear();
            this.smgDetails.Columns.Add(cTime);
            if (this.m_boolWithProfile)
            {
                this.smgDetails.Columns.Add(cWS);
                this.smgDetails.Columns.Add(cTap);
            }
			this.smgDetails.Columns.Add(cCaption);
			this.smgDetails.Columns.Add(cR1meas);
			this.smgDetails.Columns.Add(cR1corr);
			this.smgDetails.Columns.Add(cT1);
			this.smgDetails.Columns.Add(cT2);
			this.smgDetails.Columns.Add(cT3);
			this.smgDetails.Columns.Add(cText);
			this.smgDetails.Columns.Add(cItest);
			this.smgDetails.Columns.Add(cCh);
		}
		#endregion
		List<Peldetix.DataAdapter.TrafoProfilStructure.WRResultsRow> DisplayedItems = new List<Peldetix.DataAdapter.TrafoProfilStructure.WRResultsRow> ();
		/// <summary>
		/// With pending changes the user chooses: Yes saves, No clears the flags and
		/// DeleteTrafoCheck so the returned status shows no change, Cancel keeps the form open;
		/// without changes it closes without asking.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
            if (m_DataStatus.DataChanged)
            {
                switch (UserDialogs.AskUserSaveData())
                {
                    case System.Windows.Forms.DialogResult.Yes:
                        SaveResults();
                        e.Cancel = false;
                        break;
                    case System.Windows.Forms.DialogResult.No:
                        e.Cancel = false;
                        m_DataStatus.DetailChanged = false;
                        m_DataStatus.DetailDeleted = false;
                        DeleteTrafoCheck = false;
                        break;
                    case System.Windows.Forms.DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
		}

		private void btnHeaderDelete_Click(object sender, EventArgs e)
		{
			// Wenn keine Auswahl wurde alle gewaehlt
			
			if (this.smgHeader.NumOfSelected == 0)
			{
                // With nothing selected the user is asked to delete all results; No keeps
                // everything, Yes selects all rows.
                if (System.Windows.Forms.DialogResult.No == MessageBox1.Show(
                    string.Format(Peldetix.Firmware.TR.Res.MainRes.SelectTrafo_DelSelResultsWarn, Trafo.Profil.Name),
                    Peldetix.Firmware.TR.Res.MainRes.Status_PleaseConfirm,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2))
                {
                    return;
                }

				this.smgHeader.SelectAll();
			}
			// Setzt das Löschen in die Datenbank um

            if (0 < this.smgHeader.NumOfSelected)
            {
                WRHeaderRow tr;
                foreach (DataRow row in this.smgHeader.SelectedRows)
                {
                    tr = (WRHeaderRow)row;
                    // The file is only queued here and removed by SaveResults; the header leaves
                    // ModHeaders so it is not rewritten, and is marked deleted in the DataSet.
                    this.DelHeaders.Add(Path.Combine(Trafo.TransformerFolder, Transformer.GetMeasurementFileName(this.ActualRow.TrafoCheckId, tr.HeaderId)));
                    if (this.ModHeaders.Contains(tr))
                        this.ModHeaders.Remove(tr);
                    AllHeaders.Remove(tr);
                    tr.Delete();
                }
                this.m_DataStatus.DetailDeleted = true;
                // The source is cleared before the new array is bound; Select() returns only
                // current rows, so an empty result means every header has been deleted.
                this.smgHeader.DataSource = null;
                if (0 == Trafo._structure.WRHeader.Select().Length)
                    DeleteTrafoCheck = true;
                this.smgHeader.DataSource = AllHeaders.ToArray();
                this.ShowButtons(true);

                // Closing with no headers left goes through OnClosing with DetailDeleted set, so
                // the user is asked whether to save.
                totalSize = GetFileSizes(Trafo.GetMeasurementFiles(this.ActualRow));
                this.btnHeaderDelete.Enabled = !(0 == this.smgHeader.Rows.Count);
                if (smgHeader.Rows.Count == 0)
                    Close();
            }
		}

		/// <summary>
		/// Removes the active result from the displayed list and marks it deleted; if its header
		/// then has no results, the header file is queued for deletion and the header removed,
		/// otherwise the header is queued in ModHeaders for rewriting. Exceptions are swallowed.
		/// </summary>
		private void btnDetailDelete_Click(object sender, EventArgs e)
		{
			// Delete the values physically
			if (this.smgDetails.ActiveRowIndex != -1)
			{
				try
				{
					DataRow[] allResRows = this.DisplayedItems.ToArray();
					WRResultsRow tw = (WRResultsRow)this.smgDetails.Rows[this.smgDetails.ActiveRowIndex].Data;
					WRHeaderRow th = tw.WRHeaderRow;
					smgDetails.DataSource = null;
					DisplayedItems.Remove(tw);
					tw.Delete();

					if (0 == th.GetWRResultsRows().Length)
					{
						DelHeaders.Add(Path.Combine(Trafo.TransformerFolder, Transformer.GetMeasurementFileName(this.ActualRow.TrafoCheckId, th.HeaderId)));
						if (this.ModHeaders.Contains(th))
							this.ModHeaders.Remove(th);
						th.Delete();
						smgHeader.DataSource = null;
						if (AllHeaders.Contains(th))
							AllHeaders.Remove(th);
						smgHeader.DataSource = AllHeaders.ToArray();
					}
					else		// Messrei enthealt noch Daten, die neu abgespeichert
					{
						// muissen
						if (!this.ModHeaders.Contains(th))
						{
							// wenn sie noch nicht in der Liste sein sollte
							this.ModHeaders.Add(th);	// merken fheur das Abspeichern
						}
					}
					allResRows = this.DisplayedItems.ToArray();
					// Rebinding DisplayedItems refreshes the grid; when it is empty the view
					// returns to the headers.
					smgDetails.DataSource = DisplayedItems;
					this.smgDetails.Refresh();
					this.m_DataStatus.DetailDeleted = true;
					this.btnDetailDelete.Enabled =  !(this.smgDetails.ActiveRowIndex == -1);
					if (DisplayedItems.Count == 0)
						ShowButtons(true);
				}
				catch{}
			}
			
		}

		private void btnDetailPrint_Click(object sender, EventArgs e)
		{
				// Choice 0 prints the displayed results; choice 1 writes them as a PDF to the USB
				// report folder.
				switch (PopUpButtons.ShowForm(Config.GetInstance, ResWR.MainRes2.Status_PleaseSelect, new string[] { "Print", "Export PDF" }))
				{
					case 0:
							Peldetix.Firmware.Drivers.Prt.UniversalPrinter.GetInstance.Print_ProfileHeader_WRResults(Trafo, GetAllWRResults().ToArray());
						break;
					case 1:
						if (Directory.Exists(Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.PathUSBKey))
						{
							var config = Config.GetInstance;
							var emuMode = config.Printer_USB_Emulation.Value;
							// The emulation setting is replaced only for this print and restored
							// afterwards; the PDF name holds day, month, two-digit year, hour,
							// minute and second.
							config.Printer_USB_Emulation.Value = 9;
							config.Printer_PDF_OutFileName.Value =
								System.IO.Path.Combine(PathUSBExportReport, string.Format("TestReport_WR_{0}.pdf", DateTime.Now.ToString("ddMMyy HHmmss")));
							Peldetix.Library.CE.FileSystem.CheckAndCreateTransformerFolder(PathUSBExportReport);
							
							Peldetix.Firmware.WR.Drivers.Prt.PrinterUSB.GetInstance.Print_ProfilHeader_WRResults(Trafo, GetAllWRResults().ToArray());
							config.Printer_USB_Emulation.Value = emuMode;
						}
						else
						{
							Peldetix.Library.CE.Forms.MessageBox2.Show(ResWR.MainRes.Result_USBDriveNotAvailableTitle,
							                                          ResWR.MainRes.Result_USBDriveNotAvailable, MessageBoxButtons.OK);
						}
						break;
				}
		}

        /// <summary>
        /// True shows the header grid with its buttons, false the detail grid with its buttons, and
        /// the delete button of that view is enabled from its grid; Close is not touched and stays
        /// in both views.
        /// </summary>
        private void ShowButtons(bool ShowheaderButtons)
		{
            this.btnDetailDelete.Visible = this.btnDetailGraph.Visible = this.smgDetails.Visible = this.btnShowHeader.Visible = this.btnDetailPrint.Visible = !ShowheaderButtons;
            this.smgHeader.Visible = this.btnShowDetails.Visible = this.btnHeaderGraph.Visible = this.btnHeaderPrint.Visible = this.btnHeaderDelete.Visible = ShowheaderButtons;
			if (ShowheaderButtons)
			{
				this.btnHeaderDelete.Enabled = !(0 == this.smgHeader.Rows.Count);
			}
			else
			{
				this.btnDetailDelete.Enabled =  !(this.smgDetails.ActiveRowIndex == -1);
			}
			// Without header rows the graph, export and details buttons are hidden as well,
			// leaving the disabled delete and Close.
			if (this.smgHeader.Rows.Count == 0)
				this.btnHeaderGraph.Visible = this.btnHeaderPrint.Visible = this.btnShowDetails.Visible = false;
		}

		private void btnShowHeader_Click(object sender, EventArgs e)
		{
			this.ShowButtons(true);
		}
		
		private void btnShowDetails_Click(object sender, EventArgs e)
		{
			Peldetix.Library.CE.Misc.Zeitmessung z = new Zeitmessung();
			z.Capture();
			// A selected header already marked deleted stops the detail view.
			if( null != this.smgHeader.SelectedRow )
			{
				if( DataRowState.Deleted == this.smgHeader.SelectedRow.RowState )
				{
					// Error? just return 
					return;
				}
			}
            List<Peldetix.DataAdapter.TrafoProfilStructure.WRResultsRow> rows = CacheResults();
			
			// Exactly one selected header of mode "I" shows time first with rows grouped by
			// winding system and channel, the groups joined one after another; any other selection
			// is sorted by winding system, tap and caption.
			if ((this.smgHeader.NumOfSelected == 1) && 
			    (((WRHeaderRow)this.smgHeader.SelectedRow).Mode == "I"))
			{
				this.SetTable_Time_WS_Tap_Cap();
                List<List<Peldetix.DataAdapter.TrafoProfilStructure.WRResultsRow>> res0 = Peldetix.Firmware.WR.MeasurementData.SortWR.Sort_WSCh_Split(rows);
                rows.Clear();
                foreach (List<Peldetix.DataAdapter.TrafoProfilStructure.WRResultsRow> rl in res0)
                    rows.AddRange(rl);
                DisplayedItems = rows;
			}		
			else
			{
				this.SetTable_WS_Tap_Cap();
				DisplayedItems = Peldetix.Firmware.WR.MeasurementData.SortWR.Sort_WS_Tap_Cap(rows);
			}			
			smgDetails.DataSource = DisplayedItems;
			
			// The change tracking lists start fresh each time the details are shown, unless
			// changes are still pending.
			if (!this.m_DataStatus.DataChanged)
			{
				this.ModHeaders = new List<Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow>();
				this.DelHeaders = new List<string>();
			}
			z.Capture();
			this.ShowButtons(false);
		}

        /// <summary>
        /// Builds the CSV name from the serial number, the transformer directory name from its
        /// tenth character on, a time stamp and the counter N; a profile Guid of 0 uses the current
        /// time, otherwise the check date.
        /// </summary>
        private string ExportFileName(int N)
        {
            string fn;
            if (0 == this.Trafo.Profil.Guid)
            {
                fn = string.Format("WRxx_{0}_Export_{2:yyMMdd-HHmmss}.csv", Config.GetInstance.SerialNumber, Transformer.GetTransformerDirectoryName(this.Trafo.Profil).Substring(9), DateTime.Now, N);
            }
            else
                fn = string.Format("WRxx_{0}_{1}_{2:yyMMdd-HHmm}_{3}.csv", Config.GetInstance.SerialNumber, Transformer.GetTransformerDirectoryName(this.Trafo.Profil).Substring(9), this.ActualRow.Date, N);
            return fn;
        }

		private void btnHeaderPrint_Click(object sender, EventArgs e)
		{
            // Loads the selected headers' results first, so the export and print below see them in
            // the DataSet.
            CacheResults();

			switch (PopUpButtons.ShowForm(Config.GetInstance, ResWR.MainRes2.Status_PleaseSelect, new string[] { ResWR.MainRes2.MB_btnExportCSV, ResWR.MainRes2.MB_btnPrint, "Export PDF" }))
			{
				case 0:
                    StringBuilder sb;
                    try
                    {
                        sb = ResultProfil.ExportWRHeaders2csv(this.Trafo, GetSelWrHeader());
                    }
                    catch (Exception ex)
                    {
                        // A cut-off export is not saved.
                        MessageBox1.Show(ex.Message, MainRes2.Status_Error);
                        break;
                    }
                    string fileName = "";
                    // Takes the first counter from 0 to 998 whose file does not exist in the CSV
                    // export folder; if all exist the loop ends with the name for 998.
                    for (int ff = 0; ff < 999; ff++)
                    {
                        fileName = ExportFileName(ff);
                        if (false == System.IO.File.Exists(System.IO.Path.Combine(Archive.ExportPathCSV, fileName)))
                            break;
                    }
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					if (Archive.SaveCurrentTransformerAsCSV(Archive.ExportPathCSV, fileName, sb))
					{
						MessageBox2.Show(ResWR.MainRes.Result_SuccessfullyExportedTitle,string.Format(ResWR.MainRes.Result_SuccessfullyExported,
						                                                                               System.IO.Path.Combine(Archive.ExportPathCSV, fileName)),
						                 MessageBoxButtons.OK);
					}
					break;
				case 1:
                    Peldetix.Firmware.Drivers.Prt.UniversalPrinter.GetInstance.Print_ProfilHeader_WRHeaders(Trafo, GetSelWrHeader().ToArray());
					break;
				case 2:
					PrintToPDFFile(Trafo, GetSelWrHeader().ToArray ());
					break;
			}
		}

		/// <summary>
		/// Report folder below the USB key root used by both PDF exports.
		/// </summary>
		string PathUSBExportReport {get { return Path.Combine(Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.PathUSBKey, @"Peldetix\Reports"); } }
		
		/// <summary>
		/// Writes the given headers as a PDF to the USB report folder, replacing the emulation
		/// setting and output name only for this print; without the USB path a message is shown
		/// instead.
		/// </summary>
		private void PrintToPDFFile(Transformer Trafo, Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow[] headers)
		{
			if (Directory.Exists(Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.PathUSBKey))
			{
				var config = Config.GetInstance;
				var emuMode = config.Printer_USB_Emulation.Value;
				config.Printer_USB_Emulation.Value = 9;
				config.Printer_PDF_OutFileName.Value =
					System.IO.Path.Combine(PathUSBExportReport, string.Format("TestReport_WR_{0}.pdf", DateTime.Now.ToString("ddMMyy HHmmss")));
				Peldetix.Library.CE.FileSystem.CheckAndCreateTransformerFolder(PathUSBExportReport);
				
				Peldetix.Firmware.WR.Drivers.Prt.PrinterUSB.GetInstance.Print_ProfilHeader_WRHeaders(Trafo, headers);
				config.Printer_USB_Emulation.Value = emuMode;
			}
			else
			{
				Peldetix.Library.CE.Forms.MessageBox2.Show(ResWR.MainRes.Result_USBDriveNotAvailableTitle,
				                                          ResWR.MainRes.Result_USBDriveNotAvailable, MessageBoxButtons.OK);
			}
		}
		#region Graph
		/// <summary>
		/// Builds curves from the selected headers' results and opens the graph form. The mode
		/// comes from the only header row or the only selected header; with several rows and not
		/// exactly one selected the x axis is the tap.
		/// </summary>
		private void btnHeaderGraph_Click(object sender, EventArgs e)
		{
			if (ActualRow.Table.Rows.Count == 0) return;
			
			var hrtParBez = new List<HrtProfil.BezWRResultRow>();
            List<Peldetix.DataAdapter.TrafoProfilStructure.WRResultsRow> wrResultRows =  CacheResults();

			var xtype = ParameterType.Time;
			var mode = string.Empty;
			if ( smgHeader.Rows.Count == 1 )
			{
				mode = ((WRHeaderRow)smgHeader.Rows[0].Data).Mode;
			}
			else if (smgHeader.NumOfSelected == 1)
			{
				mode = ((WRHeaderRow)smgHeader.SelectedRow).Mode;
			}
			else
				xtype = ParameterType.Tap;
			
			if(
				(ActualRow.ProfilesRow.Guid == 0) ||
				(mode == "I") ||
				(mode == "C")
				)
			{
				// Groups by winding system and channel. The axis turns to Tap as soon as any group
				// holds more than one tap and stays so: if group A has only tap 3 and group B taps
				// 3 and 4, A is labeled without tap text and B and later groups with "Tap".
				var wsChSorted = Peldetix.Firmware.WR.MeasurementData.SortWR.Sort_WSCh_Split(wrResultRows);
				foreach (var oneWsCh in wsChSorted)
				{
					var currentRow = ((WRResultsRow)oneWsCh[0]);
					int currentTap = currentRow.SetupTapId;
					foreach(var row in oneWsCh)
					{
						if (xtype == ParameterType.Tap) break;
						if (row.SetupTapId != currentTap)
							xtype = ParameterType.Tap;
					}
					var tapText = string.Empty;
					if (xtype == ParameterType.Tap)
					{
						tapText = currentRow.SetupTapsRow.BezeichnungCond;
						if (tapText.Length > 0)
							tapText = "Tap " + tapText;
					}
					hrtParBez.Add(
						new HrtProfil.BezWRResultRow(
							string.Format("{0} {1} [{2}] {3}",currentRow.SetupTapsRow.WindingSystemRow.WS,
							              currentRow.Phase, currentRow.Connect, tapText),
							oneWsCh));
				}
				var f = new HrtProfil(Trafo, hrtParBez, xtype);
				try
				{
					// Yes from the graph form saves the selected header's measurement, and the
					// profile as well if tap rows were changed; with no selected header nothing is
					// saved.
					if (f.ShowDialog() == System.Windows.Forms.DialogResult.Yes)
					{
						WRHeaderRow wrHeaderRow = (WRHeaderRow)smgHeader.SelectedRow;
						if (null != wrHeaderRow)
						{
							this.Trafo.SaveMeasurement(wrHeaderRow);
							DataTable tapChanges = Trafo._structure.SetupTaps.GetChanges();
							if (null != tapChanges && 0 < tapChanges.Rows.Count)
							{
								Trafo.SaveProfil();
							}
						}
					}
				}
				finally
				{
					if (null != f)
						f.Dispose();
				}
			}
			else
			{
				// Groups by winding system, phase and tap with the tap as x axis; the label adds
				// "[Connect]" only when the phase text does not already contain it.
				var wstapSorted = Peldetix.Firmware.WR.MeasurementData.SortWR.Sort_WS_Ph_Tap_split(wrResultRows);
				foreach (var oneWsCh in wstapSorted)
				{
					var i = ((WRResultsRow)oneWsCh[0]);
					var name = new StringBuilder();
					name.Append(i.SetupTapsRow.WindingSystemRow.WS);
					name.Append(' ');
					name.Append(i.Phase);
					name.Append(' ');
					if (i.Phase.IndexOf(i.Connect) == (-1))
					{	// Add connect only if no in in Phase
						// i.e. H A[H] should be H A
						name.Append('[');		
						name.Append(i.Connect);
						name.Append("] ");		
					}
					hrtParBez.Add(new HrtProfil.BezWRResultRow(name.ToString (), oneWsCh));
				}
				var f = new HrtProfil(Trafo, hrtParBez, ParameterType.Tap);
				try
				{
					f.ShowDialog();
				}
				finally
				{
					if (null != f)	f.Dispose();
				}
			}
		}
		
		/// <summary>
		/// Uses the header grid's selection, not the active detail row, so it draws the same curves
		/// as the header graph button.
		/// </summary>
		private void btnDetailGraph_Click(object sender, EventArgs e)
		{
			btnHeaderGraph_Click(sender, e);
		}
		#endregion
	}
}
