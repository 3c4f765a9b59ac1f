namespace Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base
{
    partial class ITurnRatioControl
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelÃ¶scht werden sollen; andernfalls False.</param>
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
        /// Erforderliche Methode fÃ¼r die Designerunterstï¿½tzung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geï¿½ndert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnGo = new DevExpress.XtraEditors.SimpleButton();
            this.btnGoABC = new DevExpress.XtraEditors.SimpleButton();
            this.btnGoTap = new DevExpress.XtraEditors.SimpleButton();
            this.btnStop = new DevExpress.XtraEditors.SimpleButton();
            this.dGMeasurement = new DevExpress.XtraGrid.GridControl();
            this.turnRatioResultsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colTap1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTap2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPhase = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRatioMeas = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRatioCalc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRatioDevValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCurrent = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAngle = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPassed = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.vectorGroupsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.lblVectorGroup = new DevExpress.XtraEditors.LabelControl();
            this.pnlResults = new DevExpress.XtraEditors.PanelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.cBVoltages = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.cBVector = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.pBarMeasure = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            ((System.ComponentModel.ISupportInitialize)(this.dGMeasurement)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.turnRatioResultsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.vectorGroupsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlResults)).BeginInit();
            this.pnlResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cBVoltages.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cBVector.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pBarMeasure.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnGo
            // 
            this.btnGo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnGo.Location = new System.Drawing.Point(5, 333);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new System.Drawing.Size(41, 23);
            this.btnGo.TabIndex = 153;
            this.btnGo.Text = "Go";
            this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
            // 
            // btnGoABC
            // 
            this.btnGoABC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnGoABC.Location = new System.Drawing.Point(52, 333);
            this.btnGoABC.Name = "btnGoABC";
            this.btnGoABC.Size = new System.Drawing.Size(55, 23);
            this.btnGoABC.TabIndex = 154;
            this.btnGoABC.Text = "Go ABC";
            this.btnGoABC.Click += new System.EventHandler(this.btnGoABC_Click);
            // 
            // btnGoTap
            // 
            this.btnGoTap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnGoTap.Location = new System.Drawing.Point(113, 333);
            this.btnGoTap.Name = "btnGoTap";
            this.btnGoTap.Size = new System.Drawing.Size(59, 23);
            this.btnGoTap.TabIndex = 155;
            this.btnGoTap.Text = "Go TAP";
            this.btnGoTap.Click += new System.EventHandler(this.btnGoTap_Click);
            // 
            // btnStop
            // 
            this.btnStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStop.Location = new System.Drawing.Point(517, 333);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(59, 23);
            this.btnStop.TabIndex = 156;
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // dGMeasurement
            // 
            this.dGMeasurement.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dGMeasurement.DataSource = this.turnRatioResultsBindingSource;
            this.dGMeasurement.Location = new System.Drawing.Point(0, 0);
            this.dGMeasurement.MainView = this.gridView1;
            this.dGMeasurement.Name = "dGMeasurement";
            this.dGMeasurement.Size = new System.Drawing.Size(581, 330);
            this.dGMeasurement.TabIndex = 157;
            this.dGMeasurement.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1,
            this.gridView2});
            // 
            // turnRatioResultsBindingSource
            // 
            this.turnRatioResultsBindingSource.DataMember = "TRResults";
            this.turnRatioResultsBindingSource.DataSource = typeof(Peldetix.DataAdapter.TrafoProfilStructure);
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colTap1,
            this.colTap2,
            this.colPhase,
            this.colRatioMeas,
            this.colRatioCalc,
            this.colRatioDevValue,
            this.colCurrent,
            this.colAngle,
            this.colPassed});
            this.gridView1.GridControl = this.dGMeasurement;
            this.gridView1.GroupPanelText = "Select a Result to Measure";
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsBehavior.Editable = false;
            // 
            // colTap1
            // 
            this.colTap1.Caption = "Tap1";
            this.colTap1.FieldName = "Tap1Value";
            this.colTap1.Name = "colTap1";
            this.colTap1.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colTap1.Visible = true;
            this.colTap1.VisibleIndex = 0;
            // 
            // colTap2
            // 
            this.colTap2.Caption = "Tap2";
            this.colTap2.FieldName = "Tap2Value";
            this.colTap2.Name = "colTap2";
            this.colTap2.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colTap2.Visible = true;
            this.colTap2.VisibleIndex = 1;
            // 
            // colPhase
            // 
            this.colPhase.FieldName = "Phase";
            this.colPhase.Name = "colPhase";
            this.colPhase.Visible = true;
            this.colPhase.VisibleIndex = 2;
            // 
            // colRatioMeas
            // 
            this.colRatioMeas.Caption = "Ratio Meas";
            this.colRatioMeas.FieldName = "RatioMeas";
            this.colRatioMeas.Name = "colRatioMeas";
            this.colRatioMeas.Visible = true;
            this.colRatioMeas.VisibleIndex = 4;
            // 
            // colRatioCalc
            // 
            this.colRatioCalc.Caption = "Ratio Calc";
            this.colRatioCalc.FieldName = "RatioCalc";
            this.colRatioCalc.Name = "colRatioCalc";
            this.colRatioCalc.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colRatioCalc.Visible = true;
            this.colRatioCalc.VisibleIndex = 3;
            // 
            // colRatioDevValue
            // 
            this.colRatioDevValue.Caption = "Deviation";
            this.colRatioDevValue.FieldName = "RatioDev";
            this.colRatioDevValue.Name = "colRatioDevValue";
            this.colRatioDevValue.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colRatioDevValue.Visible = true;
            this.colRatioDevValue.VisibleIndex = 5;
            // 
            // colCurrent
            // 
            this.colCurrent.Caption = "Current";
            this.colCurrent.FieldName = "Current";
            this.colCurrent.Name = "colCurrent";
            this.colCurrent.Visible = true;
            this.colCurrent.VisibleIndex = 6;
            // 
            // colAngle
            // 
            this.colAngle.FieldName = "Angle";
            this.colAngle.Name = "colAngle";
            this.colAngle.Visible = true;
            this.colAngle.VisibleIndex = 7;
            // 
            // colPassed
            // 
            this.colPassed.FieldName = "Passed";
            this.colPassed.Name = "colPassed";
            this.colPassed.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
            this.colPassed.Visible = true;
            this.colPassed.VisibleIndex = 8;
            // 
            // gridView2
            // 
            this.gridView2.GridControl = this.dGMeasurement;
            this.gridView2.Name = "gridView2";
            // 
            // vectorGroupsBindingSource
            // 
            this.vectorGroupsBindingSource.DataMember = "VectorGroups";
            this.vectorGroupsBindingSource.DataSource = typeof(Peldetix.DataAdapter.TrafoProfilStructure);
            // 
            // lblVectorGroup
            // 
            this.lblVectorGroup.Location = new System.Drawing.Point(3, 10);
            this.lblVectorGroup.Name = "lblVectorGroup";
            this.lblVectorGroup.Size = new System.Drawing.Size(63, 13);
            this.lblVectorGroup.TabIndex = 159;
            this.lblVectorGroup.Text = "Vector Group";
            // 
            // pnlResults
            // 
            this.pnlResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlResults.Controls.Add(this.dGMeasurement);
            this.pnlResults.Controls.Add(this.btnGo);
            this.pnlResults.Controls.Add(this.btnGoABC);
            this.pnlResults.Controls.Add(this.btnGoTap);
            this.pnlResults.Controls.Add(this.btnStop);
            this.pnlResults.Location = new System.Drawing.Point(3, 29);
            this.pnlResults.Name = "pnlResults";
            this.pnlResults.Size = new System.Drawing.Size(581, 359);
            this.pnlResults.TabIndex = 160;
            // 
            // labelControl1
            // 
            this.labelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl1.Location = new System.Drawing.Point(485, 10);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(36, 13);
            this.labelControl1.TabIndex = 162;
            this.labelControl1.Text = "Voltage";
            // 
            // cBVoltages
            // 
            this.cBVoltages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cBVoltages.Location = new System.Drawing.Point(527, 7);
            this.cBVoltages.Name = "cBVoltages";
            this.cBVoltages.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cBVoltages.Size = new System.Drawing.Size(57, 20);
            this.cBVoltages.TabIndex = 163;
            this.cBVoltages.EditValueChanged += new System.EventHandler(this.cBVoltages_EditValueChanged);
            // 
            // cBVector
            // 
            this.cBVector.Location = new System.Drawing.Point(72, 7);
            this.cBVector.Name = "cBVector";
            this.cBVector.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cBVector.Size = new System.Drawing.Size(145, 20);
            this.cBVector.TabIndex = 164;
            this.cBVector.EditValueChanged += new System.EventHandler(this.cBVector_EditValueChanged);
            // 
            // pBarMeasure
            // 
            this.pBarMeasure.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pBarMeasure.EditValue = "";
            this.pBarMeasure.Enabled = false;
            this.pBarMeasure.Location = new System.Drawing.Point(232, 8);
            this.pBarMeasure.Name = "pBarMeasure";
            this.pBarMeasure.Size = new System.Drawing.Size(237, 18);
            this.pBarMeasure.TabIndex = 165;
            // 
            // ITurnRatioControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pBarMeasure);
            this.Controls.Add(this.cBVector);
            this.Controls.Add(this.cBVoltages);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.pnlResults);
            this.Controls.Add(this.lblVectorGroup);
            this.Name = "ITurnRatioControl";
            this.Size = new System.Drawing.Size(587, 391);
            ((System.ComponentModel.ISupportInitialize)(this.dGMeasurement)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.turnRatioResultsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.vectorGroupsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlResults)).EndInit();
            this.pnlResults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cBVoltages.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cBVector.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pBarMeasure.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btnGo;
        private DevExpress.XtraEditors.SimpleButton btnGoABC;
        private DevExpress.XtraEditors.SimpleButton btnGoTap;
        private DevExpress.XtraEditors.SimpleButton btnStop;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraEditors.LabelControl lblVectorGroup;
        private System.Windows.Forms.BindingSource vectorGroupsBindingSource;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private System.Windows.Forms.BindingSource turnRatioResultsBindingSource;
        private DevExpress.XtraGrid.Columns.GridColumn colPhase;
        private DevExpress.XtraGrid.Columns.GridColumn colRatioMeas;
        private DevExpress.XtraGrid.Columns.GridColumn colRatioCalc;
        private DevExpress.XtraGrid.Columns.GridColumn colRatioDevValue;
        private DevExpress.XtraGrid.Columns.GridColumn colCurrent;
        private DevExpress.XtraGrid.Columns.GridColumn colAngle;
        private DevExpress.XtraGrid.Columns.GridColumn colPassed;
        private DevExpress.XtraEditors.PanelControl pnlResults;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        protected DevExpress.XtraGrid.GridControl dGMeasurement;
        protected DevExpress.XtraEditors.ImageComboBoxEdit cBVoltages;
        protected DevExpress.XtraEditors.ImageComboBoxEdit cBVector;
        protected DevExpress.XtraEditors.MarqueeProgressBarControl pBarMeasure;
        protected DevExpress.XtraGrid.Columns.GridColumn colTap1;
        protected DevExpress.XtraGrid.Columns.GridColumn colTap2;
    }
}
