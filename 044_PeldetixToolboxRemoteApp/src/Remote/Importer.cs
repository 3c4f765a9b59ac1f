/*
 * A fixed dialog that lists the profiles stored on a device and hosts the device's own control in
 * its results panel. The constructor loads the device's data structure through IDevice.LoadStruct
 * and adds one root tree node per profile row, filling the Id, Transformator, Location and Serial
 * columns. It then puts Device.Control.Control into the Results group. When the tree selection
 * holds exactly one node, the selection handler reads that node's Id as a 16-bit number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Peldetix.Toolbox.RemoteApp.Remote;
using Peldetix.Toolbox.RemoteApp.Remote.DataAdapters;
using Peldetix.Toolbox.RemoteApp.Remote.Drivers;
using Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base;
using DevExpress.XtraTreeList.Nodes;
using System.Drawing;
using Peldetix.DataAdapter;


namespace Peldetix.Toolbox.RemoteApp.Remote
{
    public class Importer : DevExpress.XtraEditors.XtraForm
    {
        private IContainer components;
        private Label label1;
        private RadioButton rBDoNotImport;
        private RadioButton rBAddToExProfil;
        private RadioButton rBCreateNewProfil;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.SimpleButton btnImport;
        private DevExpress.XtraEditors.CheckEdit chkDelete;
        private DevExpress.XtraEditors.TextEdit txtNewProfilName;
        private DevExpress.XtraTreeList.TreeList dGOverview;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tLCId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tLCLocation;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tLCSerial;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tLCTransformator;
        private DevExpress.XtraEditors.ComboBoxEdit cBProfileToChooser;
        private DevExpress.XtraEditors.GroupControl gCResults;
        private Archiv ComputerStruct;
        /// <summary>
        /// Filled by Device.LoadStruct in the constructor; the profile rows shown in the tree are
        /// read from it.
        /// </summary>
        private Peldetix.DataAdapter.DataAdapter DeviceStruct;
        /// <summary>
        /// Supplies both the profile structure and the control placed in the Results group.
        /// </summary>
        private IDevice Device;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.rBDoNotImport = new System.Windows.Forms.RadioButton();
            this.rBAddToExProfil = new System.Windows.Forms.RadioButton();
            this.rBCreateNewProfil = new System.Windows.Forms.RadioButton();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.cBProfileToChooser = new DevExpress.XtraEditors.ComboBoxEdit();
            this.txtNewProfilName = new DevExpress.XtraEditors.TextEdit();
            this.chkDelete = new DevExpress.XtraEditors.CheckEdit();
            this.btnImport = new DevExpress.XtraEditors.SimpleButton();
            this.dGOverview = new DevExpress.XtraTreeList.TreeList();
            this.tLCId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tLCTransformator = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tLCLocation = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tLCSerial = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.gCResults = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cBProfileToChooser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNewProfilName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDelete.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dGOverview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gCResults)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 120);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 109;
            this.label1.Text = "Profil Name";
            // 
            // rBDoNotImport
            // 
            this.rBDoNotImport.AutoSize = true;
            this.rBDoNotImport.Location = new System.Drawing.Point(5, 25);
            this.rBDoNotImport.Name = "rBDoNotImport";
            this.rBDoNotImport.Size = new System.Drawing.Size(92, 17);
            this.rBDoNotImport.TabIndex = 107;
            this.rBDoNotImport.TabStop = true;
            this.rBDoNotImport.Text = "Do not Import";
            this.rBDoNotImport.UseVisualStyleBackColor = true;
            // 
            // rBAddToExProfil
            // 
            this.rBAddToExProfil.AutoSize = true;
            this.rBAddToExProfil.Location = new System.Drawing.Point(5, 49);
            this.rBAddToExProfil.Name = "rBAddToExProfil";
            this.rBAddToExProfil.Size = new System.Drawing.Size(124, 17);
            this.rBAddToExProfil.TabIndex = 1;
            this.rBAddToExProfil.TabStop = true;
            this.rBAddToExProfil.Text = "Add to Existing Profil";
            this.rBAddToExProfil.UseVisualStyleBackColor = true;
            // 
            // rBCreateNewProfil
            // 
            this.rBCreateNewProfil.AutoSize = true;
            this.rBCreateNewProfil.Location = new System.Drawing.Point(5, 99);
            this.rBCreateNewProfil.Name = "rBCreateNewProfil";
            this.rBCreateNewProfil.Size = new System.Drawing.Size(109, 17);
            this.rBCreateNewProfil.TabIndex = 0;
            this.rBCreateNewProfil.TabStop = true;
            this.rBCreateNewProfil.Text = "Create New Profil";
            this.rBCreateNewProfil.UseVisualStyleBackColor = true;
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.cBProfileToChooser);
            this.groupControl1.Controls.Add(this.txtNewProfilName);
            this.groupControl1.Controls.Add(this.chkDelete);
            this.groupControl1.Controls.Add(this.btnImport);
            this.groupControl1.Controls.Add(this.rBDoNotImport);
            this.groupControl1.Controls.Add(this.label1);
            this.groupControl1.Controls.Add(this.rBCreateNewProfil);
            this.groupControl1.Controls.Add(this.rBAddToExProfil);
            this.groupControl1.Location = new System.Drawing.Point(539, 3);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(261, 182);
            this.groupControl1.TabIndex = 111;
            this.groupControl1.Text = "Action";
            // 
            // cBProfileToChooser
            // 
            this.cBProfileToChooser.Location = new System.Drawing.Point(21, 72);
            this.cBProfileToChooser.Name = "cBProfileToChooser";
            this.cBProfileToChooser.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cBProfileToChooser.Size = new System.Drawing.Size(219, 20);
            this.cBProfileToChooser.TabIndex = 118;
            // 
            // txtNewProfilName
            // 
            this.txtNewProfilName.Location = new System.Drawing.Point(85, 117);
            this.txtNewProfilName.Name = "txtNewProfilName";
            this.txtNewProfilName.Size = new System.Drawing.Size(155, 20);
            this.txtNewProfilName.TabIndex = 112;
            // 
            // chkDelete
            // 
            this.chkDelete.Location = new System.Drawing.Point(77, 148);
            this.chkDelete.Name = "chkDelete";
            this.chkDelete.Properties.Caption = "Delete on Device";
            this.chkDelete.Size = new System.Drawing.Size(112, 19);
            this.chkDelete.TabIndex = 111;
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(195, 144);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(45, 23);
            this.btnImport.TabIndex = 110;
            this.btnImport.Text = "Go";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // dGOverview
            // 
            this.dGOverview.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tLCId,
            this.tLCTransformator,
            this.tLCLocation,
            this.tLCSerial});
            this.dGOverview.Location = new System.Drawing.Point(3, 3);
            this.dGOverview.Name = "dGOverview";
            this.dGOverview.OptionsBehavior.AutoFocusNewNode = true;
            this.dGOverview.OptionsBehavior.Editable = false;
            this.dGOverview.OptionsBehavior.KeepSelectedOnClick = false;
            this.dGOverview.OptionsBehavior.PopulateServiceColumns = true;
            this.dGOverview.OptionsSelection.MultiSelect = true;
            this.dGOverview.Size = new System.Drawing.Size(530, 182);
            this.dGOverview.TabIndex = 112;
            this.dGOverview.SelectionChanged += new System.EventHandler(this.dGOverview_SelectionChanged);
            this.dGOverview.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.dGOverview_FocusedNodeChanged);
            // 
            // tLCId
            // 
            this.tLCId.Caption = "Id";
            this.tLCId.FieldName = "Id";
            this.tLCId.Name = "tLCId";
            this.tLCId.Visible = true;
            this.tLCId.VisibleIndex = 0;
            this.tLCId.Width = 43;
            // 
            // tLCTransformator
            // 
            this.tLCTransformator.Caption = "Transformator";
            this.tLCTransformator.FieldName = "Transformator";
            this.tLCTransformator.Name = "tLCTransformator";
            this.tLCTransformator.Visible = true;
            this.tLCTransformator.VisibleIndex = 1;
            this.tLCTransformator.Width = 94;
            // 
            // tLCLocation
            // 
            this.tLCLocation.Caption = "Location";
            this.tLCLocation.FieldName = "Location";
            this.tLCLocation.Name = "tLCLocation";
            this.tLCLocation.Visible = true;
            this.tLCLocation.VisibleIndex = 2;
            this.tLCLocation.Width = 186;
            // 
            // tLCSerial
            // 
            this.tLCSerial.Caption = "Serial";
            this.tLCSerial.FieldName = "Serial";
            this.tLCSerial.Name = "tLCSerial";
            this.tLCSerial.Visible = true;
            this.tLCSerial.VisibleIndex = 3;
            this.tLCSerial.Width = 186;
            // 
            // gCResults
            // 
            this.gCResults.Location = new System.Drawing.Point(3, 191);
            this.gCResults.Name = "gCResults";
            this.gCResults.Size = new System.Drawing.Size(797, 252);
            this.gCResults.TabIndex = 113;
            this.gCResults.Text = "Results";
            // 
            // Importer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(807, 451);
            this.Controls.Add(this.gCResults);
            this.Controls.Add(this.dGOverview);
            this.Controls.Add(this.groupControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Importer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Synchronizer";
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cBProfileToChooser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNewProfilName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDelete.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dGOverview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gCResults)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Import, comparism of Data
        /// </summary>
        public Importer(Archiv Adapter, IDevice Device)
        {
            this.ComputerStruct = Adapter;
            // Reset before the by-ref load, so the loop below reads only what LoadStruct assigned;
            // if it stays null, GetProfiles throws NullReferenceException.
            this.DeviceStruct = null;
            this.Device = Device;

            // Must run before the tree and column fields are used below, because the designer code
            // creates them here.
            this.InitializeComponent();

            Device.LoadStruct(ref this.DeviceStruct);

            TreeListNode Ag;
            foreach (TrafoProfilStructure.ProfilesRow R in this.DeviceStruct.GetProfiles())
            {
                // A null parent node makes each profile a root-level row, so the tree stays flat.
                Ag = this.dGOverview.AppendNode(null, null);
                Ag.SetValue(this.tLCId, R.ProfilId);
                Ag.SetValue(this.tLCLocation, R.AddInfoTrafoLocation);
                Ag.SetValue(this.tLCSerial, R.AddInfoTrafoSN);
                Ag.SetValue(this.tLCTransformator, R.Caption);
            }

            // The device control is sized to the Results group and anchored on all four sides, so
            // it stretches when the group resizes.
            Control Cntrl = Device.Control.Control;
            this.gCResults.Controls.Add(Cntrl);
            Cntrl.Height = this.gCResults.Height;
            Cntrl.Width = this.gCResults.Width;
            Cntrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }

        private void dGOverview_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
        }

        private void dGOverview_SelectionChanged(object sender, EventArgs e)
        {
            // Runs only for a single selection; with none or several nodes selected, nothing is
            // read.
            if (this.dGOverview.Selection.Count == 1)
            {
                // Convert.ToInt16 gives 0 for a null cell and throws OverflowException for Ids
                // outside -32768..32767.
                Int16 ProfilId = Convert.ToInt16(this.dGOverview.Selection[0].GetValue(this.tLCId));
            }
        }
    }
}
