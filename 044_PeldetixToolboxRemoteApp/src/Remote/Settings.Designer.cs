namespace Peldetix.Toolbox.RemoteApp.Remote
{
    partial class Settings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Settings));
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtDatabasePath = new DevExpress.XtraEditors.ButtonEdit();
            this.txtMaxRatioDev = new DevExpress.XtraEditors.TextEdit();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.cBStandard = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.label8 = new System.Windows.Forms.Label();
            this.txtReportPathTR = new DevExpress.XtraEditors.ButtonEdit();
            this.reportChooserTurnRatio = new Peldetix.Toolbox.RemoteApp.Library.ReportChooser();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.label9 = new System.Windows.Forms.Label();
            this.txtReportPathWR = new DevExpress.XtraEditors.ButtonEdit();
            this.reportChooserWindingRes = new Peldetix.Toolbox.RemoteApp.Library.ReportChooser();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.tpgGeneral = new DevExpress.XtraTab.XtraTabPage();
            this.tpgTurnRatio = new DevExpress.XtraTab.XtraTabPage();
            this.tpgWindingRes = new DevExpress.XtraTab.XtraTabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.txtMaxResDev = new DevExpress.XtraEditors.TextEdit();
            this.tpgLicenses = new DevExpress.XtraTab.XtraTabPage();
            this.iLBLicenses = new DevExpress.XtraEditors.ImageListBoxControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.txtAddSerialDevice2 = new DevExpress.XtraEditors.TextEdit();
            this.txtAddSerialDevice1 = new DevExpress.XtraEditors.TextEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.btnAddLicense = new DevExpress.XtraEditors.SimpleButton();
            this.txtAddLicense3 = new DevExpress.XtraEditors.TextEdit();
            this.txtAddLicense2 = new DevExpress.XtraEditors.TextEdit();
            this.txtAddLicense1 = new DevExpress.XtraEditors.TextEdit();
            this.tpgOperators = new DevExpress.XtraTab.XtraTabPage();
            this.btnOperatorModify = new DevExpress.XtraEditors.SimpleButton();
            this.btnOperatorAdd = new DevExpress.XtraEditors.SimpleButton();
            this.btnOperatorDelete = new DevExpress.XtraEditors.SimpleButton();
            this.imageListBoxControl1 = new DevExpress.XtraEditors.ImageListBoxControl();
            ((System.ComponentModel.ISupportInitialize)(this.txtDatabasePath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaxRatioDev.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cBStandard.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtReportPathTR.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtReportPathWR.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.tpgGeneral.SuspendLayout();
            this.tpgTurnRatio.SuspendLayout();
            this.tpgWindingRes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaxResDev.Properties)).BeginInit();
            this.tpgLicenses.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iLBLicenses)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAddSerialDevice2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAddSerialDevice1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAddLicense3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAddLicense2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAddLicense1.Properties)).BeginInit();
            this.tpgOperators.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageListBoxControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // txtDatabasePath
            // 
            resources.ApplyResources(this.txtDatabasePath, "txtDatabasePath");
            this.txtDatabasePath.Name = "txtDatabasePath";
            this.txtDatabasePath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtDatabasePath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txtDatabasePath_ButtonClick);
            // 
            // txtMaxRatioDev
            // 
            resources.ApplyResources(this.txtMaxRatioDev, "txtMaxRatioDev");
            this.txtMaxRatioDev.Name = "txtMaxRatioDev";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // cBStandard
            // 
            resources.ApplyResources(this.cBStandard, "cBStandard");
            this.cBStandard.Name = "cBStandard";
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.label8);
            this.groupControl1.Controls.Add(this.txtReportPathTR);
            this.groupControl1.Controls.Add(this.reportChooserTurnRatio);
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Name = "groupControl1";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // txtReportPathTR
            // 
            resources.ApplyResources(this.txtReportPathTR, "txtReportPathTR");
            this.txtReportPathTR.Name = "txtReportPathTR";
            this.txtReportPathTR.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtReportPathTR.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txtReportPathTR_ButtonClick);
            // 
            // reportChooserTurnRatio
            // 
            resources.ApplyResources(this.reportChooserTurnRatio, "reportChooserTurnRatio");
            this.reportChooserTurnRatio.Name = "reportChooserTurnRatio";
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.label9);
            this.groupControl2.Controls.Add(this.txtReportPathWR);
            this.groupControl2.Controls.Add(this.reportChooserWindingRes);
            resources.ApplyResources(this.groupControl2, "groupControl2");
            this.groupControl2.Name = "groupControl2";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // txtReportPathWR
            // 
            resources.ApplyResources(this.txtReportPathWR, "txtReportPathWR");
            this.txtReportPathWR.Name = "txtReportPathWR";
            this.txtReportPathWR.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtReportPathWR.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txtReportPathWR_ButtonClick);
            // 
            // reportChooserWindingRes
            // 
            resources.ApplyResources(this.reportChooserWindingRes, "reportChooserWindingRes");
            this.reportChooserWindingRes.Name = "reportChooserWindingRes";
            // 
            // xtraTabControl1
            // 
            resources.ApplyResources(this.xtraTabControl1, "xtraTabControl1");
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.tpgGeneral;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpgGeneral,
            this.tpgTurnRatio,
            this.tpgWindingRes,
            this.tpgLicenses,
            this.tpgOperators});
            // 
            // tpgGeneral
            // 
            this.tpgGeneral.Controls.Add(this.label6);
            this.tpgGeneral.Controls.Add(this.cBStandard);
            this.tpgGeneral.Controls.Add(this.label5);
            this.tpgGeneral.Controls.Add(this.txtDatabasePath);
            this.tpgGeneral.Name = "tpgGeneral";
            resources.ApplyResources(this.tpgGeneral, "tpgGeneral");
            // 
            // tpgTurnRatio
            // 
            this.tpgTurnRatio.Controls.Add(this.groupControl1);
            this.tpgTurnRatio.Controls.Add(this.label2);
            this.tpgTurnRatio.Controls.Add(this.label3);
            this.tpgTurnRatio.Controls.Add(this.label4);
            this.tpgTurnRatio.Controls.Add(this.txtMaxRatioDev);
            this.tpgTurnRatio.Name = "tpgTurnRatio";
            resources.ApplyResources(this.tpgTurnRatio, "tpgTurnRatio");
            // 
            // tpgWindingRes
            // 
            this.tpgWindingRes.Controls.Add(this.label1);
            this.tpgWindingRes.Controls.Add(this.label7);
            this.tpgWindingRes.Controls.Add(this.txtMaxResDev);
            this.tpgWindingRes.Controls.Add(this.groupControl2);
            this.tpgWindingRes.Name = "tpgWindingRes";
            resources.ApplyResources(this.tpgWindingRes, "tpgWindingRes");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // txtMaxResDev
            // 
            resources.ApplyResources(this.txtMaxResDev, "txtMaxResDev");
            this.txtMaxResDev.Name = "txtMaxResDev";
            // 
            // tpgLicenses
            // 
            this.tpgLicenses.Controls.Add(this.iLBLicenses);
            this.tpgLicenses.Controls.Add(this.labelControl6);
            this.tpgLicenses.Controls.Add(this.txtAddSerialDevice2);
            this.tpgLicenses.Controls.Add(this.txtAddSerialDevice1);
            this.tpgLicenses.Controls.Add(this.labelControl5);
            this.tpgLicenses.Controls.Add(this.labelControl4);
            this.tpgLicenses.Controls.Add(this.labelControl3);
            this.tpgLicenses.Controls.Add(this.labelControl2);
            this.tpgLicenses.Controls.Add(this.btnAddLicense);
            this.tpgLicenses.Controls.Add(this.txtAddLicense3);
            this.tpgLicenses.Controls.Add(this.txtAddLicense2);
            this.tpgLicenses.Controls.Add(this.txtAddLicense1);
            this.tpgLicenses.Name = "tpgLicenses";
            resources.ApplyResources(this.tpgLicenses, "tpgLicenses");
            // 
            // iLBLicenses
            // 
            resources.ApplyResources(this.iLBLicenses, "iLBLicenses");
            this.iLBLicenses.Name = "iLBLicenses";
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // txtAddSerialDevice2
            // 
            resources.ApplyResources(this.txtAddSerialDevice2, "txtAddSerialDevice2");
            this.txtAddSerialDevice2.Name = "txtAddSerialDevice2";
            this.txtAddSerialDevice2.Properties.MaxLength = 3;
            // 
            // txtAddSerialDevice1
            // 
            resources.ApplyResources(this.txtAddSerialDevice1, "txtAddSerialDevice1");
            this.txtAddSerialDevice1.Name = "txtAddSerialDevice1";
            this.txtAddSerialDevice1.Properties.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtAddSerialDevice1.Properties.MaxLength = 3;
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // btnAddLicense
            // 
            resources.ApplyResources(this.btnAddLicense, "btnAddLicense");
            this.btnAddLicense.Name = "btnAddLicense";
            this.btnAddLicense.Click += new System.EventHandler(this.btnAddLicense_Click);
            // 
            // txtAddLicense3
            // 
            resources.ApplyResources(this.txtAddLicense3, "txtAddLicense3");
            this.txtAddLicense3.Name = "txtAddLicense3";
            this.txtAddLicense3.Properties.MaxLength = 4;
            // 
            // txtAddLicense2
            // 
            resources.ApplyResources(this.txtAddLicense2, "txtAddLicense2");
            this.txtAddLicense2.Name = "txtAddLicense2";
            this.txtAddLicense2.Properties.MaxLength = 3;
            // 
            // txtAddLicense1
            // 
            resources.ApplyResources(this.txtAddLicense1, "txtAddLicense1");
            this.txtAddLicense1.Name = "txtAddLicense1";
            this.txtAddLicense1.Properties.MaxLength = 3;
            // 
            // tpgOperators
            // 
            this.tpgOperators.Controls.Add(this.btnOperatorModify);
            this.tpgOperators.Controls.Add(this.btnOperatorAdd);
            this.tpgOperators.Controls.Add(this.btnOperatorDelete);
            this.tpgOperators.Controls.Add(this.imageListBoxControl1);
            this.tpgOperators.Name = "tpgOperators";
            resources.ApplyResources(this.tpgOperators, "tpgOperators");
            // 
            // btnOperatorModify
            // 
            resources.ApplyResources(this.btnOperatorModify, "btnOperatorModify");
            this.btnOperatorModify.Name = "btnOperatorModify";
            this.btnOperatorModify.Click += new System.EventHandler(this.btnOperatorModify_Click);
            // 
            // btnOperatorAdd
            // 
            resources.ApplyResources(this.btnOperatorAdd, "btnOperatorAdd");
            this.btnOperatorAdd.Name = "btnOperatorAdd";
            this.btnOperatorAdd.Click += new System.EventHandler(this.btnOperatorAdd_Click);
            // 
            // btnOperatorDelete
            // 
            resources.ApplyResources(this.btnOperatorDelete, "btnOperatorDelete");
            this.btnOperatorDelete.Name = "btnOperatorDelete";
            this.btnOperatorDelete.Click += new System.EventHandler(this.btnOperatorDelete_Click);
            // 
            // imageListBoxControl1
            // 
            this.imageListBoxControl1.ItemHeight = 50;
            resources.ApplyResources(this.imageListBoxControl1, "imageListBoxControl1");
            this.imageListBoxControl1.Name = "imageListBoxControl1";
            // 
            // Settings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.xtraTabControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Settings";
            ((System.ComponentModel.ISupportInitialize)(this.txtDatabasePath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaxRatioDev.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cBStandard.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtReportPathTR.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            this.groupControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtReportPathWR.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.tpgGeneral.ResumeLayout(false);
            this.tpgGeneral.PerformLayout();
            this.tpgTurnRatio.ResumeLayout(false);
            this.tpgTurnRatio.PerformLayout();
            this.tpgWindingRes.ResumeLayout(false);
            this.tpgWindingRes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaxResDev.Properties)).EndInit();
            this.tpgLicenses.ResumeLayout(false);
            this.tpgLicenses.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iLBLicenses)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAddSerialDevice2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAddSerialDevice1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAddLicense3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAddLicense2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAddLicense1.Properties)).EndInit();
            this.tpgOperators.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imageListBoxControl1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private DevExpress.XtraEditors.ButtonEdit txtDatabasePath;
        private DevExpress.XtraEditors.TextEdit txtMaxRatioDev;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.ImageComboBoxEdit cBStandard;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage tpgGeneral;
        private DevExpress.XtraTab.XtraTabPage tpgTurnRatio;
        private DevExpress.XtraTab.XtraTabPage tpgWindingRes;
        private Peldetix.Toolbox.RemoteApp.Library.ReportChooser reportChooserTurnRatio;
        private Peldetix.Toolbox.RemoteApp.Library.ReportChooser reportChooserWindingRes;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label7;
        private DevExpress.XtraEditors.TextEdit txtMaxResDev;
        private DevExpress.XtraTab.XtraTabPage tpgLicenses;
        private DevExpress.XtraEditors.TextEdit txtAddLicense1;
        private DevExpress.XtraEditors.SimpleButton btnAddLicense;
        private DevExpress.XtraEditors.TextEdit txtAddLicense3;
        private DevExpress.XtraEditors.TextEdit txtAddLicense2;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.TextEdit txtAddSerialDevice2;
        private DevExpress.XtraEditors.TextEdit txtAddSerialDevice1;
        private DevExpress.XtraEditors.ImageListBoxControl iLBLicenses;
        private System.Windows.Forms.Label label8;
        private DevExpress.XtraEditors.ButtonEdit txtReportPathTR;
        private System.Windows.Forms.Label label9;
        private DevExpress.XtraEditors.ButtonEdit txtReportPathWR;
        private DevExpress.XtraTab.XtraTabPage tpgOperators;
        private DevExpress.XtraEditors.ImageListBoxControl imageListBoxControl1;
        private DevExpress.XtraEditors.SimpleButton btnOperatorModify;
        private DevExpress.XtraEditors.SimpleButton btnOperatorAdd;
        private DevExpress.XtraEditors.SimpleButton btnOperatorDelete;
    }
}
