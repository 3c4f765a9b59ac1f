/*
 * A fixed layout of a progress bar, a grid, an image button and a tab panel is built by
 * InitializeComponent. The constructor then adjusts the progress bar. Dispose releases the
 * components container before the base form, and the grid's click handler does nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Library.CE.Forms;
using Resco.Controls.OutlookControls;
using Resco.Controls.SmartGrid;
using Resco.Controls.CommonControls;

namespace Peldetix.Firmware.CTD
{
	public class Form1 : ExtendedForm
	{
		private System.ComponentModel.IContainer components;
		private Resco.Controls.ProgressBar.ProgressBar progressBar1;
		private Resco.Controls.SmartGrid.SmartGrid smartGrid1;
		private Resco.Controls.OutlookControls.ImageButton imageButton1;
		private Resco.Controls.CommonControls.TabsPanel tabsPanel1;
		private Resco.Controls.CommonControls.TabPage tabPage1;
		private Resco.Controls.CommonControls.TabControl tabControl1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(Form1));
			this.progressBar1 = new Resco.Controls.ProgressBar.ProgressBar();
			this.smartGrid1 = new Resco.Controls.SmartGrid.SmartGrid();
			this.imageButton1 = new Resco.Controls.OutlookControls.ImageButton();
			this.tabsPanel1 = new Resco.Controls.CommonControls.TabsPanel();
			this.tabPage1 = new Resco.Controls.CommonControls.TabPage();
			this.tabControl1 = new Resco.Controls.CommonControls.TabControl();
			((System.ComponentModel.ISupportInitialize)(this.imageButton1)).BeginInit();
			this.tabsPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tabControl1)).BeginInit();
			this.SuspendLayout();
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(32, 35);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(268, 24);
			this.progressBar1.TabIndex = 0;
			this.progressBar1.Text = "progressBar1";
			// 
			// smartGrid1
			// 
			this.smartGrid1.Location = new System.Drawing.Point(32, 76);
			this.smartGrid1.Name = "smartGrid1";
			this.smartGrid1.Size = new System.Drawing.Size(268, 74);
			this.smartGrid1.TabIndex = 1;
			this.smartGrid1.TooltipBackColor = System.Drawing.Color.Empty;
			this.smartGrid1.TooltipForeColor = System.Drawing.Color.Empty;
			this.smartGrid1.Click += new System.EventHandler(this.smartGrid1_Click);
			// 
			// imageButton1
			// 
			this.imageButton1.ImageDefault = ((System.Drawing.Image)(resources.GetObject("imageButton1.ImageDefault")));
			this.imageButton1.Location = new System.Drawing.Point(323, 76);
			this.imageButton1.Name = "imageButton1";
			this.imageButton1.Size = new System.Drawing.Size(150, 168);
			this.imageButton1.TabIndex = 2;
			// 
			// tabsPanel1
			// 
			this.tabsPanel1.Controls.Add(this.tabPage1);
			this.tabsPanel1.Controls.Add(this.tabControl1);
			this.tabsPanel1.Location = new System.Drawing.Point(61, 283);
			this.tabsPanel1.Name = "tabsPanel1";
			this.tabsPanel1.Size = new System.Drawing.Size(296, 127);
			// 
			// tabPage1
			// 
			this.tabPage1.Location = new System.Drawing.Point(87, 37);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(99, 63);
			// 
			// tabControl1
			// 
			this.tabControl1.Location = new System.Drawing.Point(48, 23);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.Size = new System.Drawing.Size(348, 92);
			this.tabControl1.TabIndex = 0;
			this.tabControl1.Text = "tabControl1";
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(638, 455);
			this.Controls.Add(this.tabsPanel1);
			this.Controls.Add(this.imageButton1);
			this.Controls.Add(this.smartGrid1);
			this.Controls.Add(this.progressBar1);
			this.Name = "Form1";
			this.Text = "Form1";
			((System.ComponentModel.ISupportInitialize)(this.imageButton1)).EndInit();
			this.tabsPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tabControl1)).EndInit();
			this.ResumeLayout(false);
		}

		public Form1()
		{
			InitializeComponent();

			// This runs after InitializeComponent because progressBar1 only exists once that call
			// has created it; it gives the bar a margin of 1 on each side.
			progressBar1.BarMargins = new Resco.Controls.ProgressBar.MarginPadding(1);
			
		}

		private void smartGrid1_Click(object sender, EventArgs e)
		{

		}
	}
}
