/*
 * Lists a transformer's stored measurements in a grid so the user can pick one or delete one.
 * Select first unloads and reloads the transformer's checks, then fetches the measurement rows. It
 * opens the dialog only when there are several rows; with one or none, it returns at once. The
 * grid is bound to the DataRow array, so CurrentMeasurement and CustomizeCell both read each row's
 * Data as a DataRow. CustomizeCell fills the Date, DeviceName and DeviceSerial cells. Delete
 * removes a row through the transformer and rebinds the grid to a fresh list.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Peldetix.DataAdapter;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Controls;
using Peldetix.Firmware.TR.Res;

using Resco.Controls.SmartGrid;

using Peldetix.Controls;

using Peldetix.Firmware.WR50;
using MainRes = Peldetix.Firmware.TR.Res.MainRes;

#pragma warning disable 108,114

namespace Peldetix.Firmware.TR.MeasurementData
{
    public class SelectMeasurement2 : PopUpForm
    {
        #region controls

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSelect;
        private AdvSmartGrid sGMeasurements;
        private Column cDate;
        private Column cDevName;
        private Column cDevSer;
        private Button btnDelete;
        private Panel pnlCmdButtons;

        /// <summary>
        /// This is the transformer whose measurements are shown. Delete uses it to remove a row and
        /// to fetch the list again.
        /// </summary>
        private Transformer CurrentTransformer;

        private Config _config;

        /// <summary> 
        /// Vyčistěte všechny používané prostředky.
        /// </summary>
        /// <param name="disposing">Hodnota true, když by se měl spravovaný prostředek odstranit; jinak false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Kód vygenerovaný pomocí Návrháře systémových komponent

        /// <summary> 
        /// Metoda vyžadovaná pro podporu Návrháře - neupravovat
        /// obsah této metody v editoru kódu. 
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSelect = new System.Windows.Forms.Button();
            this.sGMeasurements = new AdvSmartGrid();
            this.cDate = new Resco.Controls.SmartGrid.Column();
            this.cDevName = new Resco.Controls.SmartGrid.Column();
            this.cDevSer = new Resco.Controls.SmartGrid.Column();
            this.btnDelete = new Button();
            this.pnlCmdButtons = new Panel();
            this.pnlCmdButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnCancel.Location = new System.Drawing.Point(3, 2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(58, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSelect
            // 
            this.btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSelect.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnSelect.Location = new System.Drawing.Point(252, 3);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(58, 25);
            this.btnSelect.TabIndex = 0;
            this.btnSelect.Text = "Select";
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // sGMeasurements
            // 
            this.sGMeasurements.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sGMeasurements.BackgroundColor = System.Drawing.Color.White;
            this.sGMeasurements.Columns.Add(this.cDate);
            this.sGMeasurements.Columns.Add(this.cDevName);
            this.sGMeasurements.Columns.Add(this.cDevSer);
            this.sGMeasurements.FullRowSelect = true;
            this.sGMeasurements.Location = new System.Drawing.Point(6, 3);
            this.sGMeasurements.Multiselect = false;
            this.sGMeasurements.Name = "sGMeasurements";
            this.sGMeasurements.ScrollHeight = 20;
            this.sGMeasurements.ScrollWidth = 20;
            this.sGMeasurements.Size = new System.Drawing.Size(313, 175);
            this.sGMeasurements.TabIndex = 0;
            this.sGMeasurements.CustomizeCell += new Resco.Controls.SmartGrid.CustomizeCellHandler(this.sGMeasurements_CustomizeCell);
            // 
            // cDate
            // 
            this.cDate.CustomizeCells = true;
            this.cDate.DataMember = "Date";
            this.cDate.HeaderText = "Date";
            this.cDate.Name = "cDate";
            this.cDate.Width = 110;
            // 
            // cDevName
            // 
            this.cDevName.CustomizeCells = true;
            this.cDevName.DataMember = "DeviceName";
            this.cDevName.HeaderText = "Dev. Name";
            this.cDevName.Name = "cDevName";
            this.cDevName.Width = 90;
            // 
            // cDevSer
            // 
            this.cDevSer.CustomizeCells = true;
            this.cDevSer.DataMember = "DeviceSerial";
            this.cDevSer.HeaderText = "Dev. Serial";
            this.cDevSer.Name = "cDevSer";
            this.cDevSer.Width = 80;
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDelete.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnDelete.Location = new System.Drawing.Point(119, 2);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(58, 25);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // pnlCmdButtons
            // 
            this.pnlCmdButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlCmdButtons.Controls.Add(this.btnDelete);
            this.pnlCmdButtons.Controls.Add(this.btnCancel);
            this.pnlCmdButtons.Controls.Add(this.btnSelect);
            this.pnlCmdButtons.Location = new System.Drawing.Point(0, 144);
            this.pnlCmdButtons.Name = "pnlCmdButtons";
            this.pnlCmdButtons.Size = new System.Drawing.Size(320, 31);
            // 
            // SelectMeasurement2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(313, 175);
            this.ControlBox = false;
            this.Controls.Add(this.pnlCmdButtons);
            this.Controls.Add(this.sGMeasurements);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectMeasurement2";
            this.Text = "Select Measurement";
            this.pnlCmdButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

        private AdvSmartGrid.DataMemberColumn[] sGDataMembersSort = null;

        public DataRow CurrentMeasurement
        {
            get
            {
                try
                {
                    // Any exception while reading the selection or casting it yields null. Callers
                    // therefore test for null instead of catching.
                    return (DataRow)sGMeasurements.SelectedCell.Row.Data;
                }
                catch
                {
                    return null;
                }
            }
        }

        public SelectMeasurement2(Transformer Transformer, DataRow[] Headers)
        {
            InitializeComponent();
            CenterForm();
            // The buttons and their texts are passed in matching order, with a null in the second
            // slot of both arrays.
            CmdButton.SetCmdButtons(pnlCmdButtons,
                new Button[] { btnCancel, null, btnDelete, btnSelect },
                new string[] { MainRes.MB_btnCancel, null, MainRes.MB_btnDelete, MainRes.MB_btnSelect });
            CenterForm();
            CurrentTransformer = Transformer;
            _config = Config.GetInstance;
            sGDataMembersSort = new AdvSmartGrid.DataMemberColumn[]{ 
                     new AdvSmartGrid.DataMemberColumn(cDate),
                     new AdvSmartGrid.DataMemberColumn(cDevName),
                     new AdvSmartGrid.DataMemberColumn(cDevSer)
                 };
            cDate.HeaderText = MainRes.ColTitle_Date;
            cDevName.HeaderText = MainRes.ColTitle_DevName;
            cDevSer.HeaderText = MainRes.ColTitle_DevSN;

            sGMeasurements.SetDataMembers(sGDataMembersSort);
            // Each element of Headers becomes one grid row, and its Data is that DataRow.
            sGMeasurements.DataSource = Headers;
            sGMeasurements.DoubleClick += sGMeasurements_DoubleClick;

            cDate.HeaderText = MainRes.ColTitle_Date;
            cDevName.HeaderText = MainRes.ColTitle_DevName;
            cDevSer.HeaderText = MainRes.ColTitle_DevSN;
        }

        public new DialogResult ShowDialog()
        {
            // This hides the base ShowDialog so the configured background is applied before every
            // show.
            BackColor = _config.ColorBackground.Value;
            return base.ShowDialog();
        }

        internal static DataRow Select(Transformer Transformer, ref DialogResult Res)
        {
            Cursor c = Cursor.Current;
            // The wait cursor is shown while the checks and measurements load. The saved cursor is
            // put back before any dialog appears.
            Cursor.Current = Cursors.WaitCursor;
            Transformer.DeLoadTrafoChecks();
            Transformer.LoadTrafoChecks(true);
            DataRow[] Rs = Transformer.GetMeasurements();
            Cursor.Current = c;
            // With three rows, for example, the dialog opens. On OK, Res becomes OK and the
            // selected row is returned. On Cancel, null is returned and Res keeps the caller's
            // value.
            if (Rs.Length > 1)
            {
                SelectMeasurement2 Dlg = new SelectMeasurement2(Transformer, Rs);
                if (Dlg.ShowDialog() == DialogResult.OK)
                {
                    Res = Dlg.DialogResult;
                    return Dlg.CurrentMeasurement;
                }
                return null;
            }
            else if (Rs.Length == 1)
            {
                // A single measurement is returned without asking the user.
                Res = DialogResult.OK;
                return Rs[0];
            }
            // With no measurements, the result is null with OK. After a cancel, Res is not written
            // at all, so the caller must preset it to tell the two cases apart.
            Res = DialogResult.OK;
            return null;
        }


        #region buttons

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            // The dialog stays open until a row is selected.
            if (CurrentMeasurement == null)
            {
                MessageBox2.Show(MainRes.Status_Error, MainRes.Result_SelectMeasurement_NoMeasSel, MessageBoxButtons.OK);
                return;
            }
            DialogResult = DialogResult.OK;
        }

        #endregion

        private void sGMeasurements_DoubleClick(object sender, EventArgs e)
        {
            // A double-click on the grid goes through the same selection check as the Select
            // button.
            btnSelect_Click(sender, e);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (MessageBox2.Show(MainRes.Status_Warning, MainRes.SelectMeasurement_Delete, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                CurrentTransformer.DeleteMeasurement(CurrentMeasurement);
                // Rebinding to a freshly fetched list makes the grid show the state after the
                // deletion.
                sGMeasurements.DataSource = CurrentTransformer.GetMeasurements();
            }
        }

        private void sGMeasurements_CustomizeCell(object sender, CustomizeCellEventArgs e)
        {
            // Header cells are left as they are, keeping their HeaderText.
            if (e.Cell.Header)
                return;
            DataRow R = (DataRow)e.Cell.Row.Data;
            if (e.Cell.Column == cDate)
            {
                DateTime i = (DateTime)R["Date"];
                // The format writes the day and month without leading zeros, a four-digit year and
                // a 24-hour time. The "/" is the current culture's date separator.
                e.Cell.Text = String.Format("{0:d/M/yyyy HH:mm:ss}", i);
            }
            else if (e.Cell.Column == cDevName)
                e.Cell.Text = R["DeviceName"].ToString();
            else if (e.Cell.Column == cDevSer)
                e.Cell.Text = R["DeviceSerial"].ToString();
        }
    }
}
