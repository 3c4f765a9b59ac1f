/*
 * Shows a measurement's detail rows in a full-screen modal grid, lets the user edit or delete
 * rows, and reports back what happened. ShowDetails stores the header row and detail table, resets
 * DataStatus, binds the grid, and blocks in ShowDialog. It then disposes the grid and the passed
 * table and returns DataStatus. The edit and delete handlers set flags in DataStatus. OnClosing
 * reads those flags to offer saving through SaveResults, which writes the header and details under
 * a CSV name taken from the header's DBF field.
 */
using Peldetix.Library.CE;
using Resco.Controls.SmartGrid;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Resources;
using System.Windows.Forms;

namespace Peldetix.Firmware.WR50
{
    public class ResultOpenDetails2 : Peldetix.Library.CE.Forms.ExtendedForm
    {
        /// <summary>
        /// Zurück gegebener Status
        /// </summary>
        public struct ResultShowResult
        {
            public bool DetailChanged;
            public bool DetailDeleted;
            public bool AllDetailsDeleted;
            public bool ShowHeader;

            /// <summary>
            /// True when any edit or delete flag is set; ShowHeader plays no part, so merely
            /// switching to the header view does not count as a data change.
            /// </summary>
            public bool DataChanged
            {
                get
                {
                    return (DetailChanged || DetailDeleted || AllDetailsDeleted);
                }
            }
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private MainMenu mnuMain;
        private Button btnClose;
        private Button btnShowDetails;
        private MenuItem mnuData;
        private MenuItem mnuDataChange;
        private MenuItem mnuDataDelete;
        private SmartGrid smartGrid1;
        private Column cTime;
        private Column cR1;
        private Column cR2;
        private Column cR3;
        private Column cT1;
        private Column cT2;
        private Column cT3;
        private Column cItest;
        private Style sNormal;
        private Style sMark;
        /// <summary>
        /// Shared by all handlers and reset to all-false at the start of every ShowDetails call; it
        /// is the value returned to the caller.
        /// </summary>
        private ResultShowResult DataStatus;
        private DataTable tblDetail;
        private MenuItem menuHRT;
        private MenuItem mnuHRT;
        /// <summary>
        /// Supplies the DBF field used to name the saved CSV and the HRT analysis, and is handed to
        /// the edit dialog.
        /// </summary>
        private DataRow rowHeader;
        private MenuItem mnuPrint;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mnuMain = new System.Windows.Forms.MainMenu();
            this.mnuPrint = new System.Windows.Forms.MenuItem();
            this.mnuData = new System.Windows.Forms.MenuItem();
            this.mnuDataChange = new System.Windows.Forms.MenuItem();
            this.mnuDataDelete = new System.Windows.Forms.MenuItem();
            this.menuHRT = new System.Windows.Forms.MenuItem();
            this.mnuHRT = new System.Windows.Forms.MenuItem();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnShowDetails = new System.Windows.Forms.Button();
            this.smartGrid1 = new Resco.Controls.SmartGrid.SmartGrid();
            this.cTime = new Resco.Controls.SmartGrid.Column();
            this.cR1 = new Resco.Controls.SmartGrid.Column();
            this.cR2 = new Resco.Controls.SmartGrid.Column();
            this.cR3 = new Resco.Controls.SmartGrid.Column();
            this.cT1 = new Resco.Controls.SmartGrid.Column();
            this.cT2 = new Resco.Controls.SmartGrid.Column();
            this.cT3 = new Resco.Controls.SmartGrid.Column();
            this.cItest = new Resco.Controls.SmartGrid.Column();
            this.sNormal = new Resco.Controls.SmartGrid.Style();
            this.sMark = new Resco.Controls.SmartGrid.Style();
            this.SuspendLayout();
            //
            // mnuMain
            //
            this.mnuMain.MenuItems.Add(this.mnuPrint);
            this.mnuMain.MenuItems.Add(this.mnuData);
            this.mnuMain.MenuItems.Add(this.menuHRT);
            //
            // mnuPrint
            //
            this.mnuPrint.Text = "Print";
            this.mnuPrint.Click += new System.EventHandler(this.menuItem1_Click);
            //
            // mnuData
            //
            this.mnuData.MenuItems.Add(this.mnuDataChange);
            this.mnuData.MenuItems.Add(this.mnuDataDelete);
            this.mnuData.Text = "Data";
            //
            // mnuDataChange
            //
            this.mnuDataChange.Text = "Edit";
            this.mnuDataChange.Click += new System.EventHandler(this.mnuDataChange_Click);
            //
            // mnuDataDelete
            //
            this.mnuDataDelete.Text = "Delete";
            this.mnuDataDelete.Click += new System.EventHandler(this.mnuDataDelete_Click);
            //
            // menuHRT
            //
            this.menuHRT.MenuItems.Add(this.mnuHRT);
            this.menuHRT.Text = "HRT";
            //
            // mnuHRT
            //
            this.mnuHRT.Text = "Analyse";
            this.mnuHRT.Click += new System.EventHandler(this.mnuHRT_Click);
            //
            // btnClose
            //
            this.btnClose.Location = new System.Drawing.Point(135, 218);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(48, 20);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnShowClose_Click);
            //
            // btnShowDetails
            //
            this.btnShowDetails.Location = new System.Drawing.Point(3, 218);
            this.btnShowDetails.Name = "btnShowDetails";
            this.btnShowDetails.Size = new System.Drawing.Size(71, 20);
            this.btnShowDetails.TabIndex = 66;
            this.btnShowDetails.Text = "<- Header";
            this.btnShowDetails.Click += new System.EventHandler(this.btnShowDetails_Click);
            //
            // smartGrid1
            //
            this.smartGrid1.Columns.Add(this.cTime);
            this.smartGrid1.Columns.Add(this.cR1);
            this.smartGrid1.Columns.Add(this.cR2);
            this.smartGrid1.Columns.Add(this.cR3);
            this.smartGrid1.Columns.Add(this.cT1);
            this.smartGrid1.Columns.Add(this.cT2);
            this.smartGrid1.Columns.Add(this.cT3);
            this.smartGrid1.Columns.Add(this.cItest);
            this.smartGrid1.Location = new System.Drawing.Point(0, 28);
            this.smartGrid1.Name = "smartGrid1";
            this.smartGrid1.Size = new System.Drawing.Size(320, 187);
            this.smartGrid1.Styles.Add(this.sNormal);
            this.smartGrid1.Styles.Add(this.sMark);
            this.smartGrid1.TabIndex = 67;
            //
            // cTime
            //
            this.cTime.DataMember = "Time";
            this.cTime.HeaderText = "Time";
            this.cTime.Name = "cTime";
            this.cTime.Width = 50;
            //
            // cR1
            //
            this.cR1.DataMember = "R1";
            this.cR1.HeaderText = "R1";
            this.cR1.Name = "cR1";
            this.cR1.Width = 60;
            //
            // cR2
            //
            this.cR2.DataMember = "R2";
            this.cR2.HeaderText = "R2";
            this.cR2.Name = "cR2";
            this.cR2.Width = 60;
            //
            // cR3
            //
            this.cR3.DataMember = "R3";
            this.cR3.HeaderText = "R3";
            this.cR3.Name = "cR3";
            this.cR3.Width = 60;
            //
            // cT1
            //
            this.cT1.CustomizeCells = true;
            this.cT1.DataMember = "T1";
            this.cT1.HeaderText = "T1";
            this.cT1.Name = "cT1";
            this.cT1.Width = 40;
            //
            // cT2
            //
            this.cT2.CustomizeCells = true;
            this.cT2.DataMember = "T2";
            this.cT2.HeaderText = "T2";
            this.cT2.Name = "cT2";
            this.cT2.Width = 40;
            //
            // cT3
            //
            this.cT3.CustomizeCells = true;
            this.cT3.DataMember = "T3";
            this.cT3.HeaderText = "T3";
            this.cT3.Name = "cT3";
            this.cT3.Width = 40;
            //
            // cItest
            //
            this.cItest.CustomizeCells = true;
            this.cItest.DataMember = "I";
            this.cItest.HeaderText = "I";
            this.cItest.Name = "cItest";
            this.cItest.Width = 50;
            //
            // sNormal
            //
            this.sNormal.Name = "sNormal";
            //
            // sMark
            //
            this.sMark.Name = "sMark";
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96, 96);

            //
            // ResultOpenDetails2
            //
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.Controls.Add(this.smartGrid1);
            this.Controls.Add(this.btnShowDetails);
            this.Controls.Add(this.btnClose);
            this.FullScreen = true;
            this.MaximizeBox = false;
            this.Menu = this.mnuMain;
            this.MinimizeBox = false;
            this.Name = "ResultOpenDetails2";
            this.Text = "Result Details";
            this.ResumeLayout(false);

        }

        public ResultOpenDetails2()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            btnClose.Text = MainRes2.MB_btnClose;
            btnShowDetails.Text = "<- Header";
            mnuDataDelete.Text = MainRes2.MB_btnDelete;
            mnuDataChange.Text = MainRes2.MB_BtnEdit;

            mnuData.Text = "Data";
            mnuPrint.Text = MainRes2.MB_btnPrint;
            menuHRT.Text = "HRT";
            mnuHRT.Text = "Analyse";
            // The HRT analysis item stays disabled unless the Heat_Run_Test licence option is
            // valid.
            mnuHRT.Enabled = RentTime.GetInstance().IsValidLicense(RentTimeOption.Heat_Run_Test);


            // Center close button on X-Axix
            btnClose.Location = new System.Drawing.Point(this.Width / 2 - btnClose.Width / 2, btnClose.Location.Y);
            btnClose.BringToFront();
        }

        /// <summary>
        /// Initialisiert das Anzeigegitter
        /// </summary>
        private void InitSmartGrid()
        {
            smartGrid1.DoubleBuffered = false;
            smartGrid1.ScrollWidth = 16;

            smartGrid1.DataSource = tblDetail;

            smartGrid1.FullRowSelect = true;
            // Marks the current rows as unchanged, so RejectChanges in OnClosing rolls back only
            // the edits and deletions made while this dialog is open.
            tblDetail.AcceptChanges();

            smartGrid1.CustomizeCell += new CustomizeCellHandler(smartGrid1_CustomizeCell);

            // A width of 0 hides the R3 column when at most two channels are configured.
            if (Config.GetInstance().UChannels <= 2)
            {
                cR3.Width = 0;
            }

            if (!Config.GetInstance().TempCorrChannelT3Allow)
            {
                cT3.Width = 0;
            }
        }

        /// <summary>
        /// modifiziert die Anzeige der Daten in den SmartGrid (Programmcode)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void smartGrid1_CustomizeCell(object sender, CustomizeCellEventArgs e)
        {
            try
            {
                // Header cells keep their captions; only data cells are reformatted.
                if (e.Cell.Header)
                {
                    return;
                }

                // Für Spalte: T  und NaN kein Wert
                if (e.Cell.Column == cT1 || e.Cell.Column == cT2 || e.Cell.Column == cT3)
                {
                    // The cast expects a float. If it fails, the empty catch leaves the cell's
                    // default text. A value of -100 is shown blank, and any other value gets one
                    // decimal, for example 23.46 becomes "23.5".
                    float fValue = (float)e.Cell.Data;
                    if (fValue == -100)
                        e.Cell.Text = "";
                    else
                        e.Cell.Text = fValue.ToString("F1");
                }

                // Für Spalte: I
                if (e.Cell.Column == cItest)
                {
                    float E = (float)e.Cell.Data;
                    // Decimal places grow as the magnitude shrinks: 0.00345 gives "0.00345" (F5),
                    // 0.5 gives "0.5000" (F4), and 12.3456 gives "12.346" (F3).
                    if (Math.Abs(E) < 0.01)
                        e.Cell.Text = E.ToString("F5");
                    else if (Math.Abs(E) < 1)
                        e.Cell.Text = E.ToString("F4");
                    else
                        e.Cell.Text = E.ToString("F3");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Zeigt die Messwerte im Detailfenster an.
        /// </summary>
        public ResultShowResult ShowDetails(DataRow RowHeader, DataTable tblDetail)
        {
            // The parameter hides the field, so the field is assigned through this.
            rowHeader = RowHeader;
            this.tblDetail = tblDetail;

            // Ergebnis vorbesetzen
            DataStatus = new ResultShowResult();

            // SmartGrid anzeige initialissieren
            InitSmartGrid();

            // Blocks until Close; any save prompt in OnClosing has already run when this returns.
            ShowDialog();

            // Smartphone ist echt bescheuert! da kein automatisches Dispose sowie auch kein gc.collect
            // durchgeführt wird, muss dies manuell erfolgen.

            // Detailbereich manuell freigeben
            smartGrid1.DataSource = null;
            // The table passed in by the caller is disposed here, so the caller should not use it
            // after ShowDetails returns.
            smartGrid1.Dispose();
            tblDetail.Dispose();
            tblDetail = null;

            System.GC.Collect();

            // After a "Yes" save the flags stay set, so DataChanged tells the caller that data was
            // written. After "No" they are all false.
            return DataStatus;
        }

        private void dataGrid1_Paint(object sender, PaintEventArgs e)
        {
        }

        #region UI-Update

        /// <summary>
        /// Menüpunkt für fake Ergebnisse einstellen
        /// </summary>
        private void MnuFakeResultsEnable()
        {
            if (Config.GetInstance().HRT_Extended_Edit)
            {
                mnuDataChange.Enabled = true;
            }
            else
            {
                // Without HRT_Extended_Edit the Edit item is removed from the Data menu rather
                // than merely disabled.
                mnuData.MenuItems.Remove(mnuDataChange);
            }
        }

        /// <summary>
        /// Menü aktualisieren
        /// </summary>
        private void UpdateMenu()
        {
            mnuDataChange.Enabled = true;
        }

        #endregion UI-Update

        #region Daten-Management

        /// <summary>
        /// Speichert die geänderten Ergebnisse
        /// </summary>
        private void SaveResults()
        {
            // Saving happens only if something changed and not every row was deleted. With all
            // rows deleted, nothing is written here.
            if (this.DataStatus.DataChanged && !this.DataStatus.AllDetailsDeleted) // Test AlDD bei Daten löschen
            {
                Cursor.Current = Cursors.WaitCursor;

                // Committing the whole DataSet drops deleted rows, so the CSV contains only the
                // remaining detail rows.
                tblDetail.DataSet.AcceptChanges();

                smartGrid1.Update();

                // For example, a DBF value of "abc.dbf" gives "abc.csv" inside the fixed database
                // folder.
                string DBFName = Path.GetFileNameWithoutExtension(rowHeader["DBF"].ToString()) + ".csv";
                string CSVPath = Path.Combine("\\FFSDISK\\WR50_FIRMWARE\\DATABASE", DBFName);

                // The header row and every detail row receive the new file name before the
                // measurement is written.
                Result.SetNewDBF(DBFName, rowHeader);
                Result.SetNewDBF(DBFName, tblDetail.Rows);
                Result.SaveMeasurement(CSVPath, DBFName, rowHeader, tblDetail);

                Cursor.Current = Cursors.Default;
                
            }
        }

        #endregion Daten-Management

        #region Process Form

        /// <summary>
        /// Wird aufgerufen wenn das Form "Geladen" wird
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            Cursor.Current = Cursors.Default;

            // Adjusts the Data menu before the form becomes visible.
            MnuFakeResultsEnable();

            base.OnLoad(e);
        }
        #endregion Process Form

        #region Implementierung User-Events

        private void mnuFileSave_Click(object sender, EventArgs e)
        {
            SaveResults();

            DataStatus.DetailChanged = false;
            DataStatus.DetailDeleted = false;
        }

        private void mnuFileClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnShowClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void mnuDataChange_Click(object sender, EventArgs e)
        {
            ResultEdit dlgEdit = new ResultEdit();
            DataRow rowActive = null;
            DataRow rowNext = null;
            DataRow rowLast = null;

            // Without an active row there is nothing to edit.
            if (smartGrid1.ActiveRowIndex == -1)
                return;

            rowActive = ((DataRowView)smartGrid1.Rows[smartGrid1.ActiveRowIndex].Data).Row;

            try
            {
                // The rows directly above and below the active one are passed as neighbours. At
                // the first or last grid row the indexing is expected to fail; the empty catch
                // then leaves the neighbour as null.
                rowNext = ((DataRowView)(smartGrid1.Rows[smartGrid1.ActiveRowIndex - 1]).Data).Row;
            }
            catch
            {
            }
            try
            {
                rowLast = ((DataRowView)(smartGrid1.Rows[smartGrid1.ActiveRowIndex + 1]).Data).Row;
            }
            catch
            {
            }


            // The change flag is set only when the edit dialog reports success.
            if (dlgEdit.Edit(rowActive, rowNext, rowLast, rowHeader))
            {
                DataStatus.DetailChanged = true;
            }
        }

        private void mnuDataDelete_Click(object sender, EventArgs e)
        {
            if (smartGrid1.ActiveRowIndex != -1)
            {
                ((DataRowView)smartGrid1.Rows[smartGrid1.ActiveRowIndex].Data).Row.Delete();
                DataStatus.DetailDeleted = true;

                // Once the grid shows no rows, AllDetailsDeleted is set, and that later stops
                // SaveResults from writing.
                if (smartGrid1.Rows.Count == 0)
                {
                    DataStatus.AllDetailsDeleted = true;
                }
            }
        }

        private void btnShowDetails_Click(object sender, EventArgs e)
        {
            // Tells the caller to switch to the header view. The close still goes through the save
            // prompt in OnClosing.
            DataStatus.ShowHeader = true;
            Close();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The prompt appears only for pending edits or deletions; closing without changes
            // needs no answer.
            if (DataStatus.DetailDeleted || DataStatus.DetailChanged)
            {
                DialogResult res = MessageBox2.Show(MainRes2.ResultOpenDetails_SaveChanges_Title, MainRes2.ResultOpenDetails_SaveChanges_Msg, MessageBoxButtons.YesNoCancel);

                switch (res)
                {
                    case DialogResult.Yes:
                        SaveResults();
                        e.Cancel = false;
                        break;
                    case DialogResult.No:
                        e.Cancel = false;
                        // Restores every row to its state at InitSmartGrid, undeleting rows and
                        // undoing edits, and clears all change flags so the caller sees no change.
                        tblDetail.RejectChanges();
                        DataStatus.DetailChanged = false;
                        DataStatus.DetailDeleted = false;
                        DataStatus.AllDetailsDeleted = false;
                        break;
                    case DialogResult.Cancel:
                        // Keeps the form open with the flags unchanged, so the next close asks
                        // again.
                        e.Cancel = true;
                        break;
                }
            }

        }

        #endregion Implementierung User-Events

        private void mnuHRT_Click(object sender, EventArgs e)
        {
            // Analysis needs at least one detail row.
            if (tblDetail.Rows.Count == 0)
                return;

            // The HRT form gets the whole Header table from Result's data set, not only this
            // form's header row, together with the detail rows and the DBF name.
            HRT frmHRT = new HRT(Result._dataSet.Tables["Header"], 
                                 tblDetail, 
                                 rowHeader["DBF"].ToString());
            frmHRT.ShowDialog();
        }

        private void menuItem1_Click(object sender, EventArgs e)
        {
            // Prints whatever Result._CurrentDBF names; rowHeader is not used to choose the
            // measurement.
            Peldetix.Firmware.WR50.Drivers.UniversalPrinter.getInstance().PrintMeasurement(Result._CurrentDBF);
        }

    }
}
