using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Peldetix.DataAdapter;

namespace Peldetix.Firmware.WR50
{
	public partial class ResultOpenDetails3
	{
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
			this.btnClose = new System.Windows.Forms.Button();
            this.btnShowDetails = new System.Windows.Forms.Button();
			this.smgDetails = new Resco.Controls.SmartGrid.SmartGrid();
            this.cTime = new Resco.Controls.SmartGrid.Column();
            this.cWS = new Resco.Controls.SmartGrid.Column();
            this.cTap = new Resco.Controls.SmartGrid.Column();
            this.cCaption = new Resco.Controls.SmartGrid.Column();
            this.cR1corr = new Resco.Controls.SmartGrid.Column();
            this.cR1meas = new Resco.Controls.SmartGrid.Column();
            this.cT1 = new Resco.Controls.SmartGrid.Column();
            this.cT2 = new Resco.Controls.SmartGrid.Column();
            this.cT3 = new Resco.Controls.SmartGrid.Column();
            this.cText = new Resco.Controls.SmartGrid.Column();
            this.cItest = new Resco.Controls.SmartGrid.Column();
            this.cCh = new Resco.Controls.SmartGrid.Column();
			this.smgHeader = new Peldetix.Controls.AdvSmartGrid();
			this.cHTime = new Resco.Controls.SmartGrid.Column();
			this.cHMode = new Resco.Controls.SmartGrid.Column();
			this.cHRange = new Resco.Controls.SmartGrid.Column();
			this.sNormal = new Resco.Controls.SmartGrid.Style();
			this.sMark = new Resco.Controls.SmartGrid.Style();
            this.pnlCmdButtons = new System.Windows.Forms.Panel();
            this.btnDetailGraph = new System.Windows.Forms.Button();
            this.btnDetailDelete = new System.Windows.Forms.Button();
            this.btnShowHeader = new System.Windows.Forms.Button();
            this.btnHeaderPrint = new System.Windows.Forms.Button();
            this.btnHeaderDelete = new System.Windows.Forms.Button();
            this.btnHeaderGraph = new System.Windows.Forms.Button();
			this.btnDetailPrint = new System.Windows.Forms.Button();
            this.cHRem = new Resco.Controls.SmartGrid.Column();
            this.pnlCmdButtons.SuspendLayout();
			this.SuspendLayout();
			 
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(253, 4);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(64, 20);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnShowClose_Click);
			// 
			// btnShowDetails
			// 
			this.btnShowDetails.Location = new System.Drawing.Point(3, 4);
			this.btnShowDetails.Name = "btnShowDetails";
			this.btnShowDetails.Size = new System.Drawing.Size(57, 20);
			this.btnShowDetails.TabIndex = 66;
			this.btnShowDetails.Text = "Details";
			this.btnShowDetails.Click += new System.EventHandler(this.btnShowDetails_Click);
			// 
			// smgDetails
			// 
            this.smgDetails.Columns.Add(this.cTime);            
            this.smgDetails.Columns.Add(this.cWS);
            this.smgDetails.Columns.Add(this.cTap);
            this.smgDetails.Columns.Add(this.cCaption);
            this.smgDetails.Columns.Add(this.cR1corr);
            this.smgDetails.Columns.Add(this.cR1meas);
            this.smgDetails.Columns.Add(this.cT1);
            this.smgDetails.Columns.Add(this.cT2);
            this.smgDetails.Columns.Add(this.cT3);
            this.smgDetails.Columns.Add(this.cText);
            this.smgDetails.Columns.Add(this.cItest);
            this.smgDetails.Columns.Add(this.cCh);
			this.smgDetails.Location = new System.Drawing.Point(0, 3);
			this.smgDetails.Name = "smgDetails";
			this.smgDetails.Size = new System.Drawing.Size(320, 208);
			this.smgDetails.TabIndex = 67;
            // 
            // cTime
            // 
            this.cTime.CustomizeCells = true;
            this.cTime.DataMember = "TimeRel";
            this.cTime.HeaderText = "Time";
            this.cTime.Name = "cTime";
            this.cTime.Width = 50;
			// 
			// cWS
			// 
			this.cWS.CustomizeCells = true;
			this.cWS.DataMember = "SetupTapId";
			this.cWS.HeaderText = "WS";
			this.cWS.Name = "cWS";
			this.cWS.Width = 25;
			// 
			// cTap
			// 
			this.cTap.CustomizeCells = true;
            this.cTap.DataMember = "SetupTapId";
			this.cTap.HeaderText = "Tap";
			this.cTap.Name = "cTap";
			this.cTap.Width = 35;
			// 
			// cCaption
			// 
			this.cCaption.CustomizeCells = true;
            this.cCaption.DataMember = "Connect";
			this.cCaption.HeaderText = "Caption";
			this.cCaption.Name = "cCaption";
			this.cCaption.Width = 50;
			// 
			// cR1corr
			// 
            this.cR1corr.DataMember = "R";
			this.cR1corr.HeaderText = "Rcorr";
			this.cR1corr.Name = "cR1corr";
			this.cR1corr.Width = 60;
			// 
			// cR1meas
			// 
            this.cR1meas.DataMember = "Rpre";
			this.cR1meas.HeaderText = "Rmeas";
			this.cR1meas.Name = "cR1meas";
			this.cR1meas.Width = 60;
			// 
			// cT1
			// 
			this.cT1.CustomizeCells = true;
            this.cT1.DataMember = "Temp1";
			this.cT1.HeaderText = "T1";
			this.cT1.Name = "cT1";
			this.cT1.Width = 40;
			// 
			// cT2
			// 
			this.cT2.CustomizeCells = true;
            this.cT2.DataMember = "Temp2";
			this.cT2.HeaderText = "T2";
			this.cT2.Name = "cT2";
			this.cT2.Width = 40;
			// 
			// cT3
			// 
			this.cT3.CustomizeCells = true;
            this.cT3.DataMember = "Temp3";
			this.cT3.HeaderText = "T3";
			this.cT3.Name = "cT3";
			this.cT3.Width = 40;
			// 
			// cText
			// 
			this.cText.CustomizeCells = true;
            this.cText.DataMember = "TempExt";
			this.cText.HeaderText = "Text";
			this.cText.Name = "cText";
			this.cText.Width = 40;
			// 
			// cItest
			// 
			this.cItest.CustomizeCells = true;
            this.cItest.DataMember = "I";
			this.cItest.HeaderText = "I";
			this.cItest.Name = "cItest";
			this.cItest.Width = 50;
			// 
			// cCh
			// 
            this.cCh.DataMember = "Ch";
			this.cCh.HeaderText = "Ch";
			this.cCh.Name = "cCh";
			this.cCh.Width = 25;
			// 
			// smgHeader
			// 
            this.smgHeader.Columns.Add(this.cHTime);
			this.smgHeader.Columns.Add(this.cHMode);
			this.smgHeader.Columns.Add(this.cHRange);
            this.smgHeader.Columns.Add(this.cHRem);
			this.smgHeader.Location = new System.Drawing.Point(63, 56);
			this.smgHeader.Multiselect = false;
			this.smgHeader.Name = "smgHeader";
			this.smgHeader.Size = new System.Drawing.Size(282, 126);
			this.smgHeader.Styles.Add(this.sNormal);
			this.smgHeader.Styles.Add(this.sMark);
			this.smgHeader.TabIndex = 68;
			// 
			// cHTime
			// 
			this.cHTime.CustomizeCells = true;
			this.cHTime.DataMember = "Date";
			this.cHTime.HeaderText = "Time";
			this.cHTime.Name = "cHTime";
			this.cHTime.Width = 120;
			// 
			// cHMode
			// 
			this.cHMode.CustomizeCells = true;
			this.cHMode.DataMember = "Mode";
			this.cHMode.HeaderText = "Mode";
			this.cHMode.Name = "cHMode";
			this.cHMode.Width = 40;
			// 
			// cHRange
			// 
			this.cHRange.CustomizeCells = true;
			this.cHRange.DataMember = "IRange";
			this.cHRange.HeaderText = "Range";
			this.cHRange.Name = "cHRange";
			this.cHRange.Width = 45;
			// 
			// sNormal
			// 
			this.sNormal.Name = "sNormal";
			// 
			// sMark
			// 
			this.sMark.Name = "sMark";
			// 
            // pnlCmdButtons
            //
            this.pnlCmdButtons.Controls.Add(this.btnDetailGraph);
            this.pnlCmdButtons.Controls.Add(this.btnDetailDelete);
            this.pnlCmdButtons.Controls.Add(this.btnShowHeader);
            this.pnlCmdButtons.Controls.Add(this.btnHeaderPrint);
            this.pnlCmdButtons.Controls.Add(this.btnHeaderDelete);
            this.pnlCmdButtons.Controls.Add(this.btnHeaderGraph);
            this.pnlCmdButtons.Controls.Add(this.btnDetailPrint);
            this.pnlCmdButtons.Controls.Add(this.btnShowDetails);
            this.pnlCmdButtons.Controls.Add(this.btnClose);
            this.pnlCmdButtons.Location = new System.Drawing.Point(0, 209);
            this.pnlCmdButtons.Name = "pnlCmdButtons";
            this.pnlCmdButtons.Size = new System.Drawing.Size(320, 31);
            // 
            // btnDetailGraph
            // 
            this.btnDetailGraph.Location = new System.Drawing.Point(66, 11);
            this.btnDetailGraph.Name = "btnDetailGraph";
            this.btnDetailGraph.Size = new System.Drawing.Size(57, 20);
            this.btnDetailGraph.TabIndex = 72;
            this.btnDetailGraph.Text = "Graph";
            this.btnDetailGraph.Click += new System.EventHandler(this.btnDetailGraph_Click);
            // 
            // btnDetailDelete
            // 
            this.btnDetailDelete.Location = new System.Drawing.Point(136, 11);
            this.btnDetailDelete.Name = "btnDetailDelete";
            this.btnDetailDelete.Size = new System.Drawing.Size(57, 20);
            this.btnDetailDelete.TabIndex = 71;
            this.btnDetailDelete.Text = "Delete";
            this.btnDetailDelete.Click += new System.EventHandler(this.btnDetailDelete_Click);
			// 
			// btnShowHeader
			// 
			this.btnShowHeader.Location = new System.Drawing.Point(3, 11);
			this.btnShowHeader.Name = "btnShowHeader";
			this.btnShowHeader.Size = new System.Drawing.Size(57, 20);
			this.btnShowHeader.TabIndex = 70;
			this.btnShowHeader.Text = "Header";
			this.btnShowHeader.Click += new System.EventHandler(this.btnShowHeader_Click);
			// 
			// btnHeaderPrint
			// 
			this.btnHeaderPrint.Location = new System.Drawing.Point(199, 11);
			this.btnHeaderPrint.Name = "btnHeaderPrint";
			this.btnHeaderPrint.Size = new System.Drawing.Size(57, 20);
			this.btnHeaderPrint.TabIndex = 69;
			this.btnHeaderPrint.Text = "Prt/Exp";
			this.btnHeaderPrint.Click += new System.EventHandler(this.btnHeaderPrint_Click);
			// 
			// btnHeaderDelete
			// 
			this.btnHeaderDelete.Location = new System.Drawing.Point(129, 4);
			this.btnHeaderDelete.Name = "btnHeaderDelete";
			this.btnHeaderDelete.Size = new System.Drawing.Size(57, 20);
			this.btnHeaderDelete.TabIndex = 69;
			this.btnHeaderDelete.Text = "Delete";
			this.btnHeaderDelete.Click += new System.EventHandler(this.btnHeaderDelete_Click);
			// 
			// btnHeaderGraph
			// 
			this.btnHeaderGraph.Location = new System.Drawing.Point(66, 4);
			this.btnHeaderGraph.Name = "btnHeaderGraph";
			this.btnHeaderGraph.Size = new System.Drawing.Size(57, 20);
			this.btnHeaderGraph.TabIndex = 68;
			this.btnHeaderGraph.Text = "Graph";
			this.btnHeaderGraph.Click += new System.EventHandler(this.btnHeaderGraph_Click);
			// 
            // btnDetailPrint
            // 
            this.btnDetailPrint.Location = new System.Drawing.Point(164, 4);
            this.btnDetailPrint.Name = "btnDetailPrint";
            this.btnDetailPrint.Size = new System.Drawing.Size(57, 20);
            this.btnDetailPrint.TabIndex = 67;
            this.btnDetailPrint.Text = "Print";
            this.btnDetailPrint.Click += new System.EventHandler(this.btnDetailPrint_Click);
			// 
			// cHRem
			// 
			this.cHRem.AutoSizeColumnMode = Resco.Controls.SmartGrid.AutoSizeColumnMode.Fill;
			this.cHRem.HeaderText = "Remarks";
			this.cHRem.Name = "cHRem";
			this.cHRem.Width = 45;
            this.cHRem.DataMember = "Remarks";
            this.cHRem.CustomizeCells = true;
            // 
			// ResultOpenDetails3
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(320, 240);
            this.Controls.Add(this.pnlCmdButtons);
			this.Controls.Add(this.smgHeader);
			this.Controls.Add(this.smgDetails);
			this.FullScreen = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ResultOpenDetails3";
			this.Text = "Result Details";
            this.pnlCmdButtons.ResumeLayout(false);
			this.ResumeLayout(false);

        }

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnShowDetails;
		private Resco.Controls.SmartGrid.SmartGrid smgDetails;
		private Peldetix.Controls.AdvSmartGrid smgHeader;
		private Resco.Controls.SmartGrid.Column cTime;
		private Resco.Controls.SmartGrid.Column cCh;
		private Resco.Controls.SmartGrid.Column cCaption;
		private Resco.Controls.SmartGrid.Column cTap;
		private Resco.Controls.SmartGrid.Column cR1corr;
		private Resco.Controls.SmartGrid.Column cR1meas;
		private Resco.Controls.SmartGrid.Column cT1;
		private Resco.Controls.SmartGrid.Column cT2;
		private Resco.Controls.SmartGrid.Column cT3;
		private Resco.Controls.SmartGrid.Column cText;
		private Resco.Controls.SmartGrid.Column cItest;
		private Resco.Controls.SmartGrid.Column cHTime;
		private Resco.Controls.SmartGrid.Column cHMode;
		private Resco.Controls.SmartGrid.Column cHRange;
		private Resco.Controls.SmartGrid.Style sNormal;
		private Resco.Controls.SmartGrid.Style sMark;
		private Resco.Controls.SmartGrid.Column cWS;
		private System.Windows.Forms.Panel pnlCmdButtons;
		private System.Windows.Forms.Button btnHeaderDelete;
		private System.Windows.Forms.Button btnHeaderGraph;
		private System.Windows.Forms.Button btnDetailPrint;
		private System.Windows.Forms.Button btnHeaderPrint;
		private System.Windows.Forms.Button btnShowHeader;
		private System.Windows.Forms.Button btnDetailDelete;
		private System.Windows.Forms.Button btnDetailGraph;
		private Resco.Controls.SmartGrid.Column cHRem;

		public Transformer Trafo
		{
			set { m_Trafo = value; }
			get { return m_Trafo; }
		}
        Peldetix.DataAdapter.TrafoProfilStructure.TrafoCheckRow m_ActualRow;
        public Peldetix.DataAdapter.TrafoProfilStructure.TrafoCheckRow ActualRow
		{
            set { m_ActualRow = value; }
            get { return m_ActualRow; }
		}
		
		List<Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow> AllHeaders =
			new List<Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow>();
		List<Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow> ModHeaders =
			new List<Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow>();
		List<string> DelHeaders = new List<string>();
		
		List<Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow> SelRows =
			new List<Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow>();
		List<Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow> UnSelRows =
			new List<Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow>();
		const long MAXFILESIZES = 1000000;

	}
}
