namespace Peldetix.Firmware.TR.MeasurementData
{
    partial class AddTransformer
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlWindings = new System.Windows.Forms.Panel();
            this.pnlWindings0 = new System.Windows.Forms.Panel();
            this.pnlCmdButtons = new System.Windows.Forms.Panel();
            this.btnNew = new Peldetix.Library.CE.Controls.CmdButton();
            this.btnLoad = new Peldetix.Library.CE.Controls.CmdButton();
            this.btnInfo = new Peldetix.Library.CE.Controls.CmdButton();
            this.btnSaveTemplate = new Peldetix.Library.CE.Controls.CmdButton();
            this.btnCancel = new Peldetix.Library.CE.Controls.CmdButton();
            this.btnFinish = new Peldetix.Library.CE.Controls.CmdButton();
            this.pnlTitle = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.transformerWindings = new TransformerWindings();
            this.pnlWindings0.SuspendLayout();
            this.pnlCmdButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnNew)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnLoad)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSaveTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFinish)).BeginInit();
            this.pnlTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlWindings
            // 
            this.pnlWindings.BackColor = System.Drawing.Color.White;
            this.pnlWindings.Location = new System.Drawing.Point(1, 2);
            this.pnlWindings.Name = "pnlWindings";
            this.pnlWindings.Size = new System.Drawing.Size(316, 40);
            // 
            // pnlWindings0
            // 
            this.pnlWindings0.Controls.Add(this.pnlWindings);
            this.pnlWindings0.Location = new System.Drawing.Point(1, 151);
            this.pnlWindings0.Name = "pnlWindings0";
            this.pnlWindings0.Size = new System.Drawing.Size(318, 44);
            // 
            // pnlCmdButtons
            // 
            this.pnlCmdButtons.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.pnlCmdButtons.Controls.Add(this.btnNew);
            this.pnlCmdButtons.Controls.Add(this.btnLoad);
            this.pnlCmdButtons.Controls.Add(this.btnInfo);
            this.pnlCmdButtons.Controls.Add(this.btnSaveTemplate);
            this.pnlCmdButtons.Controls.Add(this.btnCancel);
            this.pnlCmdButtons.Controls.Add(this.btnFinish);
            this.pnlCmdButtons.Location = new System.Drawing.Point(0, 209);
            this.pnlCmdButtons.Name = "pnlCmdButtons";
            this.pnlCmdButtons.Size = new System.Drawing.Size(320, 31);
            // 
            // btnNew
            // 
            this.btnNew.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnNew.Location = new System.Drawing.Point(6, 2);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(59, 27);
            this.btnNew.TabIndex = 0;
            this.btnNew.Text = "New";
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnLoad.Location = new System.Drawing.Point(71, 2);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(59, 27);
            this.btnLoad.TabIndex = 2;
            this.btnLoad.Text = "Load";
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // btnInfo
            // 
            this.btnInfo.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnInfo.Location = new System.Drawing.Point(196, 2);
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new System.Drawing.Size(59, 27);
            this.btnInfo.TabIndex = 4;
            this.btnInfo.Text = "Info";
            this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
            // 
            // btnSaveTemplate
            // 
            this.btnSaveTemplate.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnSaveTemplate.Location = new System.Drawing.Point(131, 2);
            this.btnSaveTemplate.Name = "btnSaveTemplate";
            this.btnSaveTemplate.Size = new System.Drawing.Size(59, 27);
            this.btnSaveTemplate.TabIndex = 3;
            this.btnSaveTemplate.Text = "Template";
            this.btnSaveTemplate.Visible = false;
            this.btnSaveTemplate.Click += new System.EventHandler(this.btnSaveTemplate_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnCancel.Location = new System.Drawing.Point(46, 2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(59, 27);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "New";
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnFinish
            // 
            this.btnFinish.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnFinish.Location = new System.Drawing.Point(261, 2);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Size = new System.Drawing.Size(56, 27);
            this.btnFinish.TabIndex = 5;
            this.btnFinish.Text = "Go";
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // pnlTitle
            // 
            this.pnlTitle.BackColor = System.Drawing.Color.Blue;
            this.pnlTitle.Controls.Add(this.lblTitle);
            this.pnlTitle.Location = new System.Drawing.Point(1, 1);
            this.pnlTitle.Name = "pnlTitle";
            this.pnlTitle.Size = new System.Drawing.Size(318, 21);
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(5, 1);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(301, 19);
            this.lblTitle.Text = "Transformer Setup";
            // 
            // transformerWindings
            // 
            this.transformerWindings.Location = new System.Drawing.Point(0, 26);
            this.transformerWindings.Name = "transformerWindings";
            this.transformerWindings.Size = new System.Drawing.Size(320, 115);
            this.transformerWindings.TabIndex = 0;
            this.transformerWindings.Validated += new System.EventHandler(this.transformerWindings_Validated);
            // 
            // AddTransformer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.Controls.Add(this.pnlTitle);
            this.Controls.Add(this.pnlCmdButtons);
            this.Controls.Add(this.pnlWindings0);
            this.Controls.Add(this.transformerWindings);
            this.FullScreen = true;
            this.Name = "AddTransformer";
            this.Text = "AddTransformator";
            this.pnlWindings0.ResumeLayout(false);
            this.pnlCmdButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnNew)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnLoad)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSaveTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFinish)).EndInit();
            this.pnlTitle.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Peldetix.Library.CE.Controls.CmdButton btnFinish;
        private Peldetix.Library.CE.Controls.CmdButton btnCancel;
        private Peldetix.Library.CE.Controls.CmdButton btnSaveTemplate;
        private Peldetix.Library.CE.Controls.CmdButton btnLoad;
        private Peldetix.Library.CE.Controls.CmdButton btnInfo;
        private Peldetix.Library.CE.Controls.CmdButton btnNew;
        public TransformerWindings transformerWindings;
        private System.Windows.Forms.Panel pnlWindings;
        private System.Windows.Forms.Panel pnlWindings0;
        private System.Windows.Forms.Panel pnlCmdButtons;
        private System.Windows.Forms.Panel pnlTitle;
        private System.Windows.Forms.Label lblTitle;
    }
}
