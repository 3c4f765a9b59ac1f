/*
 * Lets the user pick one measurement header row of a transformer from a grid, or delete
 * measurements. The static Select reloads the transformer's checks, reads the headers and opens
 * the dialog only when there is more than one header. Inside the dialog, Select and double-click
 * close with OK only when a row is selected. Delete removes the selected measurement after a
 * confirmation and rebinds the grid. CustomizeCell builds each cell's text from the Date,
 * DeviceName and DeviceSerial fields of the row's DataRow.
 */
using Peldetix.Firmware.TR.Controls;
using Peldetix.Library.CE.Controls;
using System;
using System.Data;
using System.Windows.Forms;

namespace Peldetix.Firmware.TR.MeasurementData
{
    public class SelectMeasurement2 : Peldetix.Library.CE.Forms.PopUpForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSelect;
        private Peldetix.Controls.AdvSmartGrid sGMeasurements;
        private Resco.Controls.SmartGrid.Column cDate;
        private Resco.Controls.SmartGrid.Column cDevName;
        private Resco.Controls.SmartGrid.Column cDevSer;

        #region Von Designer generierter Code
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Panel pnlCmdButtons;


        #endregion Von Designer generierter Code

        /// <summary>
        /// Reads the DataRow bound to the selected grid row. Any exception in this chain turns into
        /// null, which btnSelect_Click treats as "nothing selected".
        /// </summary>
        public DataRow CurrentMeasurement
        {
            get
            {
                try
                {
                    return ((DataRow)sGMeasurements.SelectedCell.Row.Data);
                }
                catch
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Kept so that Delete can remove a measurement and reload the header list from the same
        /// transformer.
        /// </summary>
        Peldetix.DataAdapter.Transformer CurrentTransformer;
        Config _config;

        #region Ctor

        /// <summary>
        /// Wraps the three grid columns for SetDataMembers in the order date, device name, serial.
        /// </summary>
        Peldetix.Controls.AdvSmartGrid.DataMemberColumn[] sGDataMembersSort; //Datamembers to be sorted dynamically

        public SelectMeasurement2(Peldetix.DataAdapter.Transformer Transformer, DataRow[] Headers)
        {
            InitializeComponent();
            this.CenterForm();
            CmdButton.SetCmdButtons(pnlCmdButtons, new Button[] { btnCancel, null, btnDelete, btnSelect }, new string[] { Res.MainRes.MB_btnCancel, null, Res.MainRes.MB_btnDelete, Res.MainRes.MB_btnSelect });
            this.CenterForm();
            CurrentTransformer = Transformer;
            _config = Config.GetInstance;

            sGDataMembersSort = new Peldetix.Controls.AdvSmartGrid.DataMemberColumn[]{
                new Peldetix.Controls.AdvSmartGrid.DataMemberColumn(cDate),
                new Peldetix.Controls.AdvSmartGrid.DataMemberColumn(cDevName),
                new Peldetix.Controls.AdvSmartGrid.DataMemberColumn(cDevSer)};
            cDate.HeaderText = Res.MainRes.ColTitle_Date;
            cDevName.HeaderText = Res.MainRes.ColTitle_DevName;
            cDevSer.HeaderText = Res.MainRes.ColTitle_DevSN;


            sGMeasurements.SetDataMembers(sGDataMembersSort);
            // Each grid row's Data is one of these DataRows, which CurrentMeasurement and
            // sGMeasurements_CustomizeCell cast back to DataRow.
            sGMeasurements.DataSource = Headers;
            sGMeasurements.DoubleClick += new EventHandler(sGMeasurements_DoubleClick);

            cDate.HeaderText = Res.MainRes.ColTitle_Date;
            cDevName.HeaderText = Res.MainRes.ColTitle_DevName;
            cDevSer.HeaderText = Res.MainRes.ColTitle_DevSN;
        }
        #endregion Ctor

        #region Von Designer generierter Code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((components != null))
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        //Wird für den Windows.Forms-Designer benötigt

        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSelect = new System.Windows.Forms.Button();
            this.sGMeasurements = new Peldetix.Controls.AdvSmartGrid();
            this.cDate = new Resco.Controls.SmartGrid.Column();
            this.cDevName = new Resco.Controls.SmartGrid.Column();
            this.cDevSer = new Resco.Controls.SmartGrid.Column();
            this.btnDelete = new System.Windows.Forms.Button();
            this.pnlCmdButtons = new System.Windows.Forms.Panel();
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
        #endregion Von Designer generierter Code
        /// <summary>
        /// Hides the base ShowDialog with new, so the configured background is applied only when
        /// the call goes through a SelectMeasurement2 reference, as Select does.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            BackColor = _config.ColorBackground.Value;
            return base.ShowDialog();
        }
        /// <summary>
        /// Res is always assigned. It is Cancel, or whatever the dialog returned, only when the
        /// dialog was shown and closed without OK.
        /// </summary>
        internal static DataRow Select(Peldetix.DataAdapter.Transformer Transformer, ref DialogResult Res)
        {
            System.Windows.Forms.Cursor LastCursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // The checks are unloaded and then reloaded before GetMeasurements, so the headers are
            // read after the reload.
            Transformer.DeLoadTrafoChecks();
            Transformer.LoadTrafoChecks(true);
            DataRow[] Headers = Transformer.GetMeasurements();

            // The wait cursor is removed before any dialog opens.
            System.Windows.Forms.Cursor.Current = LastCursor;
            // With three headers the dialog opens. With one header, that row is returned with OK
            // and no dialog. With none, null comes back with OK, so the caller tells "empty" apart
            // from "cancelled" by Res.
            if (Headers.Length > 1)
            {
                SelectMeasurement2 dialog = new SelectMeasurement2(Transformer, Headers);
                Res = dialog.ShowDialog();
                return Res == System.Windows.Forms.DialogResult.OK ? dialog.CurrentMeasurement : null;
            }
            else if (Headers.Length == 1)
            {
                Res = System.Windows.Forms.DialogResult.OK;
                return Headers[0];
            }
            Res = System.Windows.Forms.DialogResult.OK;
            return null;
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on the modal form ends ShowDialog with Cancel.
            DialogResult = DialogResult.Cancel;
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            // With no selection, an error box appears and the dialog stays open.
            if (CurrentMeasurement == null)
            {
                Library.CE.Forms.MessageBox2.Show(Res.MainRes.Status_Error, Res.MainRes.Result_SelectMeasurement_NoMeasSel, MessageBoxButtons.OK);
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// A double-click goes through the same selection check as the Select button.
        /// </summary>
        private void sGMeasurements_DoubleClick(object sender, EventArgs e)
        {
            btnSelect_Click(sender, e);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (Library.CE.Forms.MessageBox2.Show(Res.MainRes.Status_Warning, Res.MainRes.SelectMeasurement_Delete, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                CurrentTransformer.DeleteMeasurement(CurrentMeasurement);
                // Rebinding to a fresh GetMeasurements result removes the deleted row from the
                // grid.
                sGMeasurements.DataSource = CurrentTransformer.GetMeasurements();
            }
        }

        private void sGMeasurements_CustomizeCell(object sender, Resco.Controls.SmartGrid.CustomizeCellEventArgs e)
        {
            // Header cells carry no row data, so they are left as they are.
            if (e.Cell.Header == true) { return; }
            DataRow rowMeasurement = (DataRow)e.Cell.Row.Data;
            if (e.Cell.Column == cDate)
            {
                DateTime d = (DateTime)rowMeasurement["Date"];
                // Day first and month second, without leading zeros, then 24-hour time. In a
                // custom .NET format the "/" is replaced by the current culture's date separator.
                e.Cell.Text = string.Format("{0:d/M/yyyy HH:mm:ss}", d);
            }
            else if (e.Cell.Column == cDevName)
            {
                e.Cell.Text = rowMeasurement["DeviceName"].ToString();
            }
            else if(e.Cell.Column == cDevSer)
                e.Cell.Text = rowMeasurement["DeviceSerial"].ToString();
        }
    }

}
