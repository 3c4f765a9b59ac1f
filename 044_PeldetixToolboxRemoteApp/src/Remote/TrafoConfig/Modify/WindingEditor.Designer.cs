namespace Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig.Modify
{
    partial class WindingEditor
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtWRRange = new DevExpress.XtraEditors.TextEdit();
            this.txtWRUtest = new DevExpress.XtraEditors.TextEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.treeListTaps = new DevExpress.XtraTreeList.TreeList();
            this.colBezeichnung1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colUnom1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colInom1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colRnom1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.setupTapsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.trafoProfilStructureBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.colBezeichnung = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colUnom = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colInom = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colRnom = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.coefficientEditor = new CoefficientEditor();
            this.btnWizard = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.txtWRRange.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWRUtest.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeListTaps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.setupTapsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trafoProfilStructureBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // txtWRRange
            // 
            this.txtWRRange.EditValue = "";
            this.txtWRRange.Location = new System.Drawing.Point(74, 18);
            this.txtWRRange.Name = "txtWRRange";
            this.txtWRRange.Size = new System.Drawing.Size(84, 20);
            this.txtWRRange.TabIndex = 77;
            // 
            // txtWRUtest
            // 
            this.txtWRUtest.EditValue = "";
            this.txtWRUtest.Location = new System.Drawing.Point(74, 44);
            this.txtWRUtest.Name = "txtWRUtest";
            this.txtWRUtest.Size = new System.Drawing.Size(84, 20);
            this.txtWRUtest.TabIndex = 76;
            // 
            // labelControl8
            // 
            this.labelControl8.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl8.Appearance.Options.UseFont = true;
            this.labelControl8.Location = new System.Drawing.Point(3, 21);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(51, 13);
            this.labelControl8.TabIndex = 71;
            this.labelControl8.Text = "WR Range";
            // 
            // labelControl7
            // 
            this.labelControl7.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl7.Appearance.Options.UseFont = true;
            this.labelControl7.Location = new System.Drawing.Point(3, 47);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(46, 13);
            this.labelControl7.TabIndex = 70;
            this.labelControl7.Text = "WR Utest";
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Location = new System.Drawing.Point(3, 3);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(45, 13);
            this.labelControl1.TabIndex = 64;
            this.labelControl1.Text = "Winding";
            // 
            // treeListTaps
            // 
            this.treeListTaps.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListTaps.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colBezeichnung1,
            this.colUnom1,
            this.colInom1,
            this.colRnom1});
            this.treeListTaps.DataSource = this.setupTapsBindingSource;
            this.treeListTaps.Location = new System.Drawing.Point(3, 102);
            this.treeListTaps.Name = "treeListTaps";
            this.treeListTaps.Size = new System.Drawing.Size(347, 130);
            this.treeListTaps.TabIndex = 78;
            // 
            // colBezeichnung1
            // 
            this.colBezeichnung1.FieldName = "Bezeichnung";
            this.colBezeichnung1.Name = "colBezeichnung1";
            this.colBezeichnung1.Visible = true;
            this.colBezeichnung1.VisibleIndex = 0;
            this.colBezeichnung1.Width = 53;
            // 
            // colUnom1
            // 
            this.colUnom1.FieldName = "Unom";
            this.colUnom1.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colUnom1.Name = "colUnom1";
            this.colUnom1.Visible = true;
            this.colUnom1.VisibleIndex = 1;
            this.colUnom1.Width = 53;
            // 
            // colInom1
            // 
            this.colInom1.FieldName = "Inom";
            this.colInom1.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colInom1.Name = "colInom1";
            this.colInom1.Visible = true;
            this.colInom1.VisibleIndex = 2;
            this.colInom1.Width = 53;
            // 
            // colRnom1
            // 
            this.colRnom1.FieldName = "Rnom";
            this.colRnom1.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colRnom1.Name = "colRnom1";
            this.colRnom1.Visible = true;
            this.colRnom1.VisibleIndex = 3;
            this.colRnom1.Width = 53;
            // 
            // setupTapsBindingSource
            // 
            this.setupTapsBindingSource.DataMember = "SetupTaps";
            this.setupTapsBindingSource.DataSource = this.trafoProfilStructureBindingSource;
            // 
            // trafoProfilStructureBindingSource
            // 
            this.trafoProfilStructureBindingSource.DataSource = typeof(Peldetix.DataAdapter.TrafoProfilStructure);
            this.trafoProfilStructureBindingSource.Position = 0;
            // 
            // colBezeichnung
            // 
            this.colBezeichnung.FieldName = "Bezeichnung";
            this.colBezeichnung.Name = "colBezeichnung";
            this.colBezeichnung.Visible = true;
            this.colBezeichnung.VisibleIndex = 0;
            this.colBezeichnung.Width = 53;
            // 
            // colUnom
            // 
            this.colUnom.FieldName = "Unom";
            this.colUnom.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colUnom.Name = "colUnom";
            this.colUnom.Visible = true;
            this.colUnom.VisibleIndex = 1;
            this.colUnom.Width = 53;
            // 
            // colInom
            // 
            this.colInom.FieldName = "Inom";
            this.colInom.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colInom.Name = "colInom";
            this.colInom.Visible = true;
            this.colInom.VisibleIndex = 2;
            this.colInom.Width = 53;
            // 
            // colRnom
            // 
            this.colRnom.FieldName = "Rnom";
            this.colRnom.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colRnom.Name = "colRnom";
            this.colRnom.Visible = true;
            this.colRnom.VisibleIndex = 3;
            this.colRnom.Width = 53;
            // 
            // coefficientEditor
            // 
            this.coefficientEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.coefficientEditor.EditValue = 234.5F;
            this.coefficientEditor.Location = new System.Drawing.Point(213, 3);
            this.coefficientEditor.Name = "coefficientEditor";
            this.coefficientEditor.Size = new System.Drawing.Size(128, 98);
            this.coefficientEditor.TabIndex = 79;
            // 
            // btnWizard
            // 
            this.btnWizard.Location = new System.Drawing.Point(3, 78);
            this.btnWizard.Name = "btnWizard";
            this.btnWizard.Size = new System.Drawing.Size(103, 23);
            this.btnWizard.TabIndex = 80;
            this.btnWizard.Text = "Reference Wizard";
            this.btnWizard.Click += new System.EventHandler(this.btnWizard_Click);
            // 
            // WindingEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnWizard);
            this.Controls.Add(this.coefficientEditor);
            this.Controls.Add(this.treeListTaps);
            this.Controls.Add(this.txtWRRange);
            this.Controls.Add(this.txtWRUtest);
            this.Controls.Add(this.labelControl8);
            this.Controls.Add(this.labelControl7);
            this.Controls.Add(this.labelControl1);
            this.Name = "WindingEditor";
            this.Size = new System.Drawing.Size(350, 235);
            ((System.ComponentModel.ISupportInitialize)(this.txtWRRange.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWRUtest.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeListTaps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.setupTapsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trafoProfilStructureBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private DevExpress.XtraEditors.TextEdit txtWRRange;
        private DevExpress.XtraEditors.TextEdit txtWRUtest;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraTreeList.TreeList treeListTaps;
        private CoefficientEditor coefficientEditor;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colBezeichnung;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colUnom;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colInom;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colRnom;
        private System.Windows.Forms.BindingSource setupTapsBindingSource;
        private System.Windows.Forms.BindingSource trafoProfilStructureBindingSource;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colBezeichnung1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colUnom1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colInom1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colRnom1;
        private DevExpress.XtraEditors.SimpleButton btnWizard;
    }
}
