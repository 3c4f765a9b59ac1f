/*
 * A settings tab page for picking, viewing, deleting, importing and exporting oil correction
 * tables kept in the Config object from Config.GetInstance. The constructor builds the controls,
 * fills the combo box through ReloadTables, then wires the checkbox and combo events so that every
 * choice is written straight to cfg.OilCorrection.ActualTable. Delete and import change files
 * under OilTablePath, then call DeleteTables, ScanFiles and ReloadTables in that order so the list
 * matches the disk again. Export copies the active table's file to the USB key, and Edit shows its
 * text in a viewer that can print it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Resco.Controls.CommonControls;

using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Resources;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CTD;

namespace Peldetix.Firmware.CTD.Settings
{
    public class uctlSetupOilCorrTap : UserControl, Firmware.Settings.IuctlSetupPage
    {
        private System.ComponentModel.IContainer components;
        private Resco.Controls.CommonControls.TabPage tpgOil;
        private CheckBox ckbOilCOn;
        private Label lblOilCorr;
        private ComboBox cbxOilCList;
        private Button btnEdit;
        private Button btnImport;
        private Button btnDelete;
        private Button btnExport;
        private Config cfg;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tpgOil = new Resco.Controls.CommonControls.TabPage();
            this.btnEdit = new Button();
            this.ckbOilCOn = new CheckBox();
            this.lblOilCorr = new Label();
            this.cbxOilCList = new ComboBox();
            this.btnDelete = new Button();
            this.btnImport = new Button();
            this.btnExport = new Button();
            this.tpgOil.SuspendLayout();
            this.SuspendLayout();
            // 
            // tpgOil
            // 
            this.tpgOil.Controls.Add(this.btnExport);
            this.tpgOil.Controls.Add(this.btnImport);
            this.tpgOil.Controls.Add(this.btnDelete);
            this.tpgOil.Controls.Add(this.btnEdit);
            this.tpgOil.Controls.Add(this.ckbOilCOn);
            this.tpgOil.Controls.Add(this.lblOilCorr);
            this.tpgOil.Controls.Add(this.cbxOilCList);
            this.tpgOil.Location = new Point(0, 0);
            this.tpgOil.Name = "tpgOil";
            this.tpgOil.Size = new Size(320, 164);
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new Point(20, 74);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new Size(59, 23);
            this.btnEdit.TabIndex = 7;
            this.btnEdit.Text = "Edit";
            this.btnEdit.Click += new EventHandler(this.btnShow_Click);
            // 
            // ckbOilCOn
            // 
            this.ckbOilCOn.Location = new Point(23, 36);
            this.ckbOilCOn.Name = "ckbOilCOn";
            this.ckbOilCOn.Size = new Size(59, 20);
            this.ckbOilCOn.TabIndex = 5;
            this.ckbOilCOn.Text = "On";
            // 
            // lblOilCorr
            // 
            this.lblOilCorr.Location = new Point(12, 11);
            this.lblOilCorr.Name = "lblOilCorr";
            this.lblOilCorr.Size = new Size(153, 20);
            this.lblOilCorr.Text = "Oil Correction Table";
            // 
            // cbxOilCList
            // 
            this.cbxOilCList.Location = new Point(88, 34);
            this.cbxOilCList.Name = "cbxOilCList";
            this.cbxOilCList.Size = new Size(153, 23);
            this.cbxOilCList.TabIndex = 4;
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new Point(95, 74);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(59, 23);
            this.btnDelete.TabIndex = 9;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // btnImport
            // 
            this.btnImport.Location = new Point(170, 74);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new Size(59, 23);
            this.btnImport.TabIndex = 10;
            this.btnImport.Text = "Import";
            this.btnImport.Click += new EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.Location = new Point(245, 74);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new Size(59, 23);
            this.btnExport.TabIndex = 11;
            this.btnExport.Text = "Export";
            this.btnExport.Click += new EventHandler(this.btnExport_Click);
            // 
            // uctlSetupOilCorrTap
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.tpgOil);
            this.Name = "uctlSetupOilCorrTap";
            this.Size = new Size(320, 164);
            this.tpgOil.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public Resco.Controls.CommonControls.TabPage TapPage
        {
            get { return tpgOil; }
        }

        /// <summary>
        /// Message texts for this page; TEXT_DeleteTable takes the table caption as {0}.
        /// </summary>
        string TEXT_TitlePrintOut = "Oil Correction Table";
        string TEXT_OilTableExport = "Oil Table Export";
        string TEXT_CouldNotExportFile = "Could not export file";
        string TEXT_FileExist = "File already exists, Please delete first";
        string TEXT_FileNotFound = "File not found";
        string TEXT_SelectFromUSB = "Please Select from USB Key";
        string TEXT_DeleteTable = "Delete Table {0}";

        public uctlSetupOilCorrTap()
        {
            InitializeComponent();
            // The resource manager keyed on OilCorrPictures supplies the normal and pressed tab
            // images below.
            var imgResMgr = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(OilCorrPictures));

            btnEdit.Text = Res.MainResMB.MB_btnInfo;
            btnImport.Text = Res.MainResMB.MB_btnImport;
            btnExport.Text = Res.MainResMB.MB_btnExport;
            btnDelete.Text = Res.MainResMB.MB_btnDelete;

            tpgOil.TabItem.CustomSize = new Size(0, 0);
            tpgOil.TabItem.Font = new Font("Tahoma", 10, FontStyle.Regular);
            tpgOil.TabItem.ImageDefault = (Bitmap)imgResMgr.GetObject("picOiltemp50x43");
            tpgOil.TabItem.ImagePressed = (Bitmap)imgResMgr.GetObject("picOiltemp50x43pressed");
            tpgOil.TabItem.Name = "";

            // read values from config file
            cfg = Config.GetInstance;

            // ReloadTables runs before the handlers are attached, so its own selection and its
            // forced Checked = true fire neither handler here; it sets ActualTable itself when a
            // caption matches.
            ReloadTables();

            // Unchecking clears ActualTable and disables the list; checking again applies whatever
            // the combo box currently shows.
            ckbOilCOn.CheckStateChanged += (s, e) =>
            {
                cbxOilCList.Enabled = ckbOilCOn.Checked;
                if (ckbOilCOn.Checked)
                    cfg.OilCorrection.ActualTable = cbxOilCList.SelectedItem as IOilCorrectionTable;
                else
                    cfg.OilCorrection.ActualTable = null;
            };

            // Any later selection change, including those made by ReloadTables after a delete or
            // import, becomes the active table.
            cbxOilCList.SelectedIndexChanged += (s, e) =>
            {
                cfg.OilCorrection.ActualTable = cbxOilCList.SelectedItem as IOilCorrectionTable;
            };

            // update ui
            ckbOilCOn.Checked = cfg.OilCorrectionActive.Value;
            // ReloadTables already left the box checked, so a false OilCorrectionActive fires the
            // handler and clears ActualTable, while a true value raises no change event; that is
            // why the selection is applied explicitly here.
            if (ckbOilCOn.Checked)
                cfg.OilCorrection.ActualTable = cbxOilCList.SelectedItem as IOilCorrectionTable;
        }

        /// <summary>
        /// Rebuilds the list from cfg.OilCorrection.Tables and selects the table whose Caption
        /// equals OilCorrectionTableName; if several match, the last one wins. It always ends with
        /// the checkbox checked, so on later calls it re-enables the list.
        /// </summary>
        void ReloadTables()
        {
            cbxOilCList.Items.Clear();
            foreach (var oc in cfg.OilCorrection.Tables)
            {
                cbxOilCList.Items.Add(oc);
                if (oc.Caption == cfg.OilCorrectionTableName.Value)
                {
                    cbxOilCList.SelectedItem = oc;
                    cfg.OilCorrection.ActualTable = oc;
                }
            }

            // Example: tables A and B with a stored name C give no match, so the index stays -1
            // and A is selected; with an empty list nothing is selected.
            if (cbxOilCList.SelectedIndex == -1 && cbxOilCList.Items.Count > 0)
                cbxOilCList.SelectedIndex = 0;

            ckbOilCOn.Checked = true;
        }

        void btnShow_Click(object sender, EventArgs e)
        {
            // Edit does nothing when no table is active.
            if (cfg.OilCorrection.isNullTable)
                return;

            var caption = cfg.OilCorrection.ActualTable.Caption;
            var content = GetfileContent(cfg.OilCorrection.ActualTable.Filename);
            var filename = cfg.OilCorrection.ActualTable.Filename;
            var filepath = "\\FlashDisk";

            // The viewer gets the caption, the file text, the file name and the \FlashDisk path;
            // its callback prints the shown text under TEXT_TitlePrintOut.
            using (var frm = new Library.CE.Forms.StringViewer(caption, content, filename, null, filepath,
                s =>
                {
                    Drivers.Prt.UniversalPrinter.GetInstance.PrintDiagnostics(s, TEXT_TitlePrintOut, true);
                }
            ))
                frm.ShowDialog();
        }

        /// <summary>
        /// Returns "" for a null or empty name and the whole text otherwise; an empty file, or any
        /// exception while opening or reading, yields "File is empty" because the catch swallows
        /// the error.
        /// </summary>
        public static string GetfileContent(string FileName)
        {
            if (string.IsNullOrEmpty(FileName)) return "";
            string ret = "File is empty";

            try
            {
                using (var sr = new System.IO.StreamReader(FileName))
                {
                    if(!sr.EndOfStream)
                        ret = sr.ReadToEnd();
                }
            }
            catch
            {
            }
            return ret;
        }

        void btnDelete_Click(object sender, EventArgs e)
        {
            if (cfg.OilCorrection.isNullTable)
                return;

            if (MessageBox2.Show(string.Format(TEXT_DeleteTable, cfg.OilCorrection.ActualTable.Caption),
                Res.MainRes.Results_Clear_AreYouSure, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // The table is detached from ActualTable and the list before its file is deleted;
                // rescanning OilTablePath then rebuilds the tables from the files left on disk.
                var ot = cfg.OilCorrection.ActualTable;
                cfg.OilCorrection.ActualTable = null;
                cfg.OilCorrection.Tables.Remove(ot);

                Library.CE.FileSystem.FileDelete(ot.Filename);

                cfg.OilCorrection.DeleteTables();
                cfg.OilCorrection.ScanFiles(cfg.OilCorrection.OilTablePath);

                ReloadTables();
            }
        }

        #region session import
        // list of built-in and USB oil tables
        List<cFileName> SearchFiles()
        {
            // Built-in tables from the firmware OilCorrection folder come first and are flagged
            // builtin; tables found on the USB key follow.
            var board = ActualBoard.GetBoard;
            var result = new List<cFileName>();

            foreach (var ot in new OilCorrection(System.IO.Path.Combine(board.PathFirmware, "OilCorrection")).Tables)
                result.Add(new cFileName(ot) { builtin = true });

            foreach (var ot in new OilCorrection(board.PathUSBKey).Tables)
                result.Add(new cFileName(ot));

            return result;
        }

        void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                cFileName cfn;
                // The selector receives SearchFiles as a delegate; Select returns null when the
                // user cancels, which ends the import.
                using (var frm = new FormSelector<cFileName>(SearchFiles))
                {
                    frm.Title = TEXT_SelectFromUSB;
                    frm.ActionText = Res.MainRes.MB_btnSelect;
                    cfn = frm.Select();
                    if (cfn == null)
                        return;
                }

                // The chosen file is checked again, since it may have gone since the list was
                // built.
                if (System.IO.File.Exists(cfn.OT.Filename))
                {
                    var destFilename = System.IO.Path.Combine(cfg.OilCorrection.OilTablePath, System.IO.Path.GetFileName(cfn.OT.Filename));

                    // File.Copy does not overwrite, so an existing table of that name throws; the
                    // catch shows TEXT_FileExist for that and for any other failure.
                    System.IO.File.Copy(cfn.OT.Filename, destFilename);

                    cfg.OilCorrection.DeleteTables();
                    cfg.OilCorrection.ScanFiles(cfg.OilCorrection.OilTablePath);

                    ReloadTables();
                }
                else
                    MessageBox1.Show(TEXT_FileNotFound);
            }
            catch
            {
                MessageBox1.Show(TEXT_FileExist);
            }
        }

        void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                if (cfg.OilCorrection.isNullTable)
                    return;

                // Export needs the USB key directory to be present.
                if (!Library.CE.FileSystem.DirectoryExists(ActualBoard.GetBoard.PathUSBKey))
                {
                    MessageBox2.Show(Library.CE.Res.LibCERes.USBKey_NotAvaiable);
                    return ;
                }

                var outFileName = System.IO.Path.Combine(ActualBoard.GetBoard.PathUSBKey, System.IO.Path.GetFileName(cfg.OilCorrection.ActualTable.Filename));

                // An existing file on the key is removed first because the following copy would
                // not overwrite it.
                if (Library.CE.FileSystem.FileExists(outFileName))
                    Library.CE.FileSystem.FileDelete(outFileName);

                System.IO.File.Copy(cfg.OilCorrection.ActualTable.Filename, outFileName);

                MessageBox2.Show(TEXT_OilTableExport, outFileName, MessageBoxButtons.OK);
            }
            catch
            {
                MessageBox2.Show(TEXT_CouldNotExportFile);
            }
        }

        #endregion

        public void UpdateConfig()
        {
        }

        public void RefreshPanelColors()
        {
        }

        public void ReloadValues()
        {
        }

        /// <summary>
        /// Suffix that cFileName.ToString appends to built-in tables.
        /// </summary>
        static string TEXT_builtin = " (builtin)";

        /// <summary>
        /// Wraps a table for the selector; e.g. a built-in table captioned Std is listed as "Std
        /// (builtin)", a USB table as just its caption.
        /// </summary>
        class cFileName : IFormSelector
        {
            public bool builtin { get; set; }
            public IOilCorrectionTable OT;

            public cFileName() { }
            public cFileName(IOilCorrectionTable ot)
            {
                this.OT = ot;
            }

            public override string ToString()
            {
                if (this.builtin)
                    return OT.Caption + TEXT_builtin;
                else
                    return OT.Caption;
            }
        }
    }
}
