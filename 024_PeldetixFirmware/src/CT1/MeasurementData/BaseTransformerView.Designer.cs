namespace Peldetix.Firmware.CT1.MeasurementData
{
    partial class BaseTransformerView
    {
        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.Panel pnlContent;
        private System.Windows.Forms.Button btnOK;
        protected TransformerViewContent trafoConfig;
        protected TransformerViewContent trafoSettings;
        protected TransformerViewContent trafoAddInfo;
        protected TransformerViewContent trafoResults;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Panel pnlCmdButtons;
        private Resco.Controls.OutlookControls.OutlookShortcutBar oscTrafoView;
        private System.Windows.Forms.Panel pnlTitel;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Button btnResult;
        private System.Windows.Forms.Label lblTitleR;
        private System.Windows.Forms.Button btnDiagram;
        private System.Windows.Forms.Button btnDelete;

        ///-------------------------------------------------------------------- 
        /// <summary> 
        /// Clean up any resources being used. 
        /// </summary> 
        /// <param name="disposing">true if managed resources should be 
        /// disposed; otherwise, false.</param> 
        //-------------------------------------------------------------------- 
        protected override void Dispose(bool disposing)
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor. 
        /// </summary> 
        private void InitializeComponent()
        {
            Resco.Controls.OutlookControls.Group group = new Resco.Controls.OutlookControls.Group();
            Resco.Controls.OutlookControls.Shortcut shortcut = new Resco.Controls.OutlookControls.Shortcut();
            Resco.Controls.OutlookControls.Shortcut shortcut2 = new Resco.Controls.OutlookControls.Shortcut();
            Resco.Controls.OutlookControls.Shortcut shortcut3 = new Resco.Controls.OutlookControls.Shortcut();
            Resco.Controls.OutlookControls.Shortcut shortcut4 = new Resco.Controls.OutlookControls.Shortcut();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.trafoSettings = new Peldetix.Firmware.CT1.MeasurementData.TransformerViewContent();
            this.trafoAddInfo = new Peldetix.Firmware.CT1.MeasurementData.TransformerViewContent();
            this.trafoConfig = new Peldetix.Firmware.CT1.MeasurementData.TransformerViewContent();
            this.trafoResults = new Peldetix.Firmware.CT1.MeasurementData.TransformerViewContent();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.pnlCmdButtons = new System.Windows.Forms.Panel();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnDiagram = new System.Windows.Forms.Button();
            this.btnResult = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.oscTrafoView = new Resco.Controls.OutlookControls.OutlookShortcutBar();
            this.pnlTitel = new System.Windows.Forms.Panel();
            this.lblTitleR = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlContent.SuspendLayout();
            this.pnlCmdButtons.SuspendLayout();
            this.pnlTitel.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            this.pnlContent.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pnlContent.AutoScroll = true;
            this.pnlContent.BackColor = System.Drawing.Color.Transparent;
            this.pnlContent.Controls.Add(this.trafoSettings);
            this.pnlContent.Controls.Add(this.trafoAddInfo);
            this.pnlContent.Controls.Add(this.trafoConfig);
            this.pnlContent.Controls.Add(this.trafoResults);
            this.pnlContent.Location = new System.Drawing.Point(62, 22);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(258, 186);
            // 
            // trafoSettings
            // 
            this.trafoSettings.Location = new System.Drawing.Point(0, 102);
            this.trafoSettings.Name = "trafoSettings";
            this.trafoSettings.Size = new System.Drawing.Size(238, 64);
            this.trafoSettings.TabIndex = 1;
            // 
            // trafoAddInfo
            // 
            this.trafoAddInfo.Location = new System.Drawing.Point(0, 172);
            this.trafoAddInfo.Name = "trafoAddInfo";
            this.trafoAddInfo.Size = new System.Drawing.Size(238, 62);
            this.trafoAddInfo.TabIndex = 2;
            // 
            // trafoConfig
            // 
            this.trafoConfig.Location = new System.Drawing.Point(0, 3);
            this.trafoConfig.Name = "trafoConfig";
            this.trafoConfig.Size = new System.Drawing.Size(238, 62);
            this.trafoConfig.TabIndex = 0;
            // 
            // trafoResults
            // 
            this.trafoResults.Location = new System.Drawing.Point(0, 240);
            this.trafoResults.Name = "trafoResults";
            this.trafoResults.Size = new System.Drawing.Size(238, 66);
            this.trafoResults.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnOK.Location = new System.Drawing.Point(262, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(58, 25);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnEdit.Location = new System.Drawing.Point(134, 3);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(58, 25);
            this.btnEdit.TabIndex = 14;
            this.btnEdit.Text = "Edit";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // pnlCmdButtons
            // 
            this.pnlCmdButtons.Controls.Add(this.btnDelete);
            this.pnlCmdButtons.Controls.Add(this.btnDiagram);
            this.pnlCmdButtons.Controls.Add(this.btnResult);
            this.pnlCmdButtons.Controls.Add(this.btnPrint);
            this.pnlCmdButtons.Controls.Add(this.btnEdit);
            this.pnlCmdButtons.Controls.Add(this.btnOK);
            this.pnlCmdButtons.Location = new System.Drawing.Point(0, 209);
            this.pnlCmdButtons.Name = "pnlCmdButtons";
            this.pnlCmdButtons.Size = new System.Drawing.Size(320, 31);
            // 
            // btnDelete
            // 
            this.btnDelete.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnDelete.Location = new System.Drawing.Point(155, 3);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(58, 25);
            this.btnDelete.TabIndex = 18;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnDiagram
            // 
            this.btnDiagram.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnDiagram.Location = new System.Drawing.Point(70, 3);
            this.btnDiagram.Name = "btnDiagram";
            this.btnDiagram.Size = new System.Drawing.Size(58, 25);
            this.btnDiagram.TabIndex = 17;
            this.btnDiagram.Text = "Diagram";
            this.btnDiagram.Click += new System.EventHandler(this.btnDiagram_Click);
            this.btnDiagram.Visible = false;
            // 
            // btnResult
            // 
            this.btnResult.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnResult.Location = new System.Drawing.Point(4, 3);
            this.btnResult.Name = "btnResult";
            this.btnResult.Size = new System.Drawing.Size(58, 25);
            this.btnResult.TabIndex = 16;
            this.btnResult.Text = "Data";
            this.btnResult.Click += new System.EventHandler(this.btnResult_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnPrint.Location = new System.Drawing.Point(198, 3);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(58, 25);
            this.btnPrint.TabIndex = 15;
            this.btnPrint.Text = "Print";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            this.btnPrint.Visible = false;
            // 
            // oscTrafoView
            // 
            this.oscTrafoView.GroupHeight = 30;
            group.GradientBackColor = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.Transparent, System.Drawing.Color.Transparent, Resco.Controls.OutlookControls.FillDirection.TopDown);
            group.Name = "gr1";
            shortcut.Name = "scNom";
            shortcut.Text = "Rated voltage";
            shortcut2.Name = "scInfo";
            shortcut2.Text = "Add Info";
            shortcut3.Name = "scGen";
            shortcut3.Text = "General";
            shortcut4.Name = "scResult";
            shortcut4.Text = "Results";
            group.Shortcuts.Add(shortcut);
            group.Shortcuts.Add(shortcut2);
            group.Shortcuts.Add(shortcut3);
            group.Shortcuts.Add(shortcut4);
            group.ShortcutsBackColor = System.Drawing.Color.White;
            group.ShortcutsFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            group.Text = "Info";
            group.ShortcutsWidth = 61;
            this.oscTrafoView.Groups.Add(group);
            this.oscTrafoView.GroupsBackColor = System.Drawing.Color.LawnGreen;
            this.oscTrafoView.GroupsFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.oscTrafoView.Location = new System.Drawing.Point(1, 23);
            this.oscTrafoView.Name = "oscTrafoView";
            this.oscTrafoView.SelGroupsBackColor = System.Drawing.Color.Blue;
            this.oscTrafoView.ShowGroups = false;
            this.oscTrafoView.Size = new System.Drawing.Size(61, 185);
            this.oscTrafoView.TabIndex = 2;
            this.oscTrafoView.Text = "Info";
            this.oscTrafoView.SelectedShortcutIndexChanged += new Resco.Controls.OutlookControls.SelectedIndexChangedEventHandler(this.oscTrafoView_SelectedShortcutIndexChanged);
            this.oscTrafoView.SelectedGroupIndexChanged += new Resco.Controls.OutlookControls.SelectedIndexChangedEventHandler(this.oscTrafoView_SelectedGroupIndexChanged);
            // 
            // pnlTitel
            // 
            this.pnlTitel.BackColor = System.Drawing.Color.Blue;
            this.pnlTitel.Controls.Add(this.lblTitleR);
            this.pnlTitel.Controls.Add(this.lblTitle);
            this.pnlTitel.Location = new System.Drawing.Point(1, 1);
            this.pnlTitel.Name = "pnlTitel";
            this.pnlTitel.Size = new System.Drawing.Size(318, 21);
            // 
            // lblTitleR
            // 
            this.lblTitleR.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblTitleR.ForeColor = System.Drawing.Color.White;
            this.lblTitleR.Location = new System.Drawing.Point(205, 2);
            this.lblTitleR.Name = "lblTitleR";
            this.lblTitleR.Size = new System.Drawing.Size(113, 19);
            this.lblTitleR.Text = "lblTitleR";
            this.lblTitleR.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(3, 2);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(209, 19);
            this.lblTitle.Text = "lblTitle";
            // 
            // BaseTransformerView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Yellow;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.ControlBox = false;
            this.Controls.Add(this.pnlTitel);
            this.Controls.Add(this.oscTrafoView);
            this.Controls.Add(this.pnlCmdButtons);
            this.Controls.Add(this.pnlContent);
            this.FullScreen = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BaseTransformerView";
            this.pnlContent.ResumeLayout(false);
            this.pnlCmdButtons.ResumeLayout(false);
            this.pnlTitel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
