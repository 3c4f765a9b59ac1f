namespace Peldetix.Toolbox.Library.AddIn
{
   partial class DataPreviewDialog
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataPreviewDialog));
         this.splitContainer1 = new System.Windows.Forms.SplitContainer();
         this.lstRecord = new System.Windows.Forms.ListBox();
         this.splitContainer2 = new System.Windows.Forms.SplitContainer();
         this.lvwHeader = new System.Windows.Forms.ListView();
         this.lvwDetail = new System.Windows.Forms.ListView();
         this.toolStrip1 = new System.Windows.Forms.ToolStrip();
         this.tsbCopy = new System.Windows.Forms.ToolStripButton();
         this.splitContainer1.Panel1.SuspendLayout();
         this.splitContainer1.Panel2.SuspendLayout();
         this.splitContainer1.SuspendLayout();
         this.splitContainer2.Panel1.SuspendLayout();
         this.splitContainer2.Panel2.SuspendLayout();
         this.splitContainer2.SuspendLayout();
         this.toolStrip1.SuspendLayout();
         this.SuspendLayout();
         // 
         // splitContainer1
         // 
         this.splitContainer1.AccessibleDescription = null;
         this.splitContainer1.AccessibleName = null;
         resources.ApplyResources(this.splitContainer1, "splitContainer1");
         this.splitContainer1.BackgroundImage = null;
         this.splitContainer1.Font = null;
         this.splitContainer1.Name = "splitContainer1";
         // 
         // splitContainer1.Panel1
         // 
         this.splitContainer1.Panel1.AccessibleDescription = null;
         this.splitContainer1.Panel1.AccessibleName = null;
         resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
         this.splitContainer1.Panel1.BackgroundImage = null;
         this.splitContainer1.Panel1.Controls.Add(this.lstRecord);
         this.splitContainer1.Panel1.Font = null;
         // 
         // splitContainer1.Panel2
         // 
         this.splitContainer1.Panel2.AccessibleDescription = null;
         this.splitContainer1.Panel2.AccessibleName = null;
         resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
         this.splitContainer1.Panel2.BackgroundImage = null;
         this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
         this.splitContainer1.Panel2.Font = null;
         // 
         // lstRecord
         // 
         this.lstRecord.AccessibleDescription = null;
         this.lstRecord.AccessibleName = null;
         resources.ApplyResources(this.lstRecord, "lstRecord");
         this.lstRecord.BackgroundImage = null;
         this.lstRecord.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.lstRecord.Font = null;
         this.lstRecord.FormattingEnabled = true;
         this.lstRecord.Name = "lstRecord";
         this.lstRecord.SelectedIndexChanged += new System.EventHandler(this.lstRecord_SelectedIndexChanged);
         // 
         // splitContainer2
         // 
         this.splitContainer2.AccessibleDescription = null;
         this.splitContainer2.AccessibleName = null;
         resources.ApplyResources(this.splitContainer2, "splitContainer2");
         this.splitContainer2.BackgroundImage = null;
         this.splitContainer2.Font = null;
         this.splitContainer2.Name = "splitContainer2";
         // 
         // splitContainer2.Panel1
         // 
         this.splitContainer2.Panel1.AccessibleDescription = null;
         this.splitContainer2.Panel1.AccessibleName = null;
         resources.ApplyResources(this.splitContainer2.Panel1, "splitContainer2.Panel1");
         this.splitContainer2.Panel1.BackgroundImage = null;
         this.splitContainer2.Panel1.Controls.Add(this.lvwHeader);
         this.splitContainer2.Panel1.Font = null;
         // 
         // splitContainer2.Panel2
         // 
         this.splitContainer2.Panel2.AccessibleDescription = null;
         this.splitContainer2.Panel2.AccessibleName = null;
         resources.ApplyResources(this.splitContainer2.Panel2, "splitContainer2.Panel2");
         this.splitContainer2.Panel2.BackgroundImage = null;
         this.splitContainer2.Panel2.Controls.Add(this.lvwDetail);
         this.splitContainer2.Panel2.Font = null;
         // 
         // lvwHeader
         // 
         this.lvwHeader.AccessibleDescription = null;
         this.lvwHeader.AccessibleName = null;
         resources.ApplyResources(this.lvwHeader, "lvwHeader");
         this.lvwHeader.BackgroundImage = null;
         this.lvwHeader.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.lvwHeader.Font = null;
         this.lvwHeader.FullRowSelect = true;
         this.lvwHeader.Name = "lvwHeader";
         this.lvwHeader.UseCompatibleStateImageBehavior = false;
         this.lvwHeader.View = System.Windows.Forms.View.Details;
         this.lvwHeader.SelectedIndexChanged += new System.EventHandler(this.lvwHeader_SelectedIndexChanged);
         // 
         // lvwDetail
         // 
         this.lvwDetail.AccessibleDescription = null;
         this.lvwDetail.AccessibleName = null;
         resources.ApplyResources(this.lvwDetail, "lvwDetail");
         this.lvwDetail.BackgroundImage = null;
         this.lvwDetail.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.lvwDetail.Font = null;
         this.lvwDetail.FullRowSelect = true;
         this.lvwDetail.Name = "lvwDetail";
         this.lvwDetail.UseCompatibleStateImageBehavior = false;
         this.lvwDetail.View = System.Windows.Forms.View.Details;
         // 
         // toolStrip1
         // 
         this.toolStrip1.AccessibleDescription = null;
         this.toolStrip1.AccessibleName = null;
         resources.ApplyResources(this.toolStrip1, "toolStrip1");
         this.toolStrip1.BackgroundImage = null;
         this.toolStrip1.Font = null;
         this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbCopy});
         this.toolStrip1.Name = "toolStrip1";
         // 
         // tsbCopy
         // 
         this.tsbCopy.AccessibleDescription = null;
         this.tsbCopy.AccessibleName = null;
         resources.ApplyResources(this.tsbCopy, "tsbCopy");
         this.tsbCopy.BackgroundImage = null;
         this.tsbCopy.Name = "tsbCopy";
         this.tsbCopy.Click += new System.EventHandler(this.tsbCopy_Click);
         // 
         // DataPreviewDialog
         // 
         this.AccessibleDescription = null;
         this.AccessibleName = null;
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackgroundImage = null;
         this.Controls.Add(this.toolStrip1);
         this.Controls.Add(this.splitContainer1);
         this.Icon = null;
         this.MinimizeBox = false;
         this.Name = "DataPreviewDialog";
         this.ShowInTaskbar = false;
         this.Load += new System.EventHandler(this.DataPreview_Load);
         this.splitContainer1.Panel1.ResumeLayout(false);
         this.splitContainer1.Panel2.ResumeLayout(false);
         this.splitContainer1.ResumeLayout(false);
         this.splitContainer2.Panel1.ResumeLayout(false);
         this.splitContainer2.Panel2.ResumeLayout(false);
         this.splitContainer2.ResumeLayout(false);
         this.toolStrip1.ResumeLayout(false);
         this.toolStrip1.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      #endregion

      private System.Windows.Forms.SplitContainer splitContainer1;
      private System.Windows.Forms.ListBox lstRecord;
      private System.Windows.Forms.SplitContainer splitContainer2;
      private System.Windows.Forms.ListView lvwHeader;
      private System.Windows.Forms.ListView lvwDetail;
      private System.Windows.Forms.ToolStrip toolStrip1;
      private System.Windows.Forms.ToolStripButton tsbCopy;
   }
}
