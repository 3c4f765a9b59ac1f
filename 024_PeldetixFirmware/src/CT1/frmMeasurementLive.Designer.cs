namespace Peldetix.Firmware.CT1
{
    partial class frmMeasurementLive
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

        private void InitializeComponent()
        {
            Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(frmMeasurementLive));
            this.pbGraph = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.uCRawDataExci = new Peldetix.Control.Controls.CT1.View.uCRawData();
            this.uCRawDataTR = new Peldetix.Control.Controls.CT1.View.uCRawData();
            this.uCRes1 = new Peldetix.Controls.Controls.CT1.uCDisplayResults();
            this.uCRes2 = new Peldetix.Controls.Controls.CT1.uCDisplayResults();
            this.uCRes3 = new Peldetix.Controls.Controls.CT1.uCDisplayResults();
            this.uCRes4 = new Peldetix.Controls.Controls.CT1.uCDisplayResults();
            this.btnWindingNext = new System.Windows.Forms.Button();
            this.pnlLive = new System.Windows.Forms.Panel();
            this.picEncoderCCW = new System.Windows.Forms.PictureBox();
            this.picEncoder = new System.Windows.Forms.PictureBox();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnStorePoint = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnDataTR = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnDataExci = new System.Windows.Forms.Button();
            this.btnDiscard = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnInfo = new System.Windows.Forms.Button();
            this.btnGraph = new System.Windows.Forms.Button();
            this.btnWindingPrevious = new System.Windows.Forms.Button();
            this.uCStatus = new Peldetix.Controls.Controls.CT1.uCDisplayResults();
            this.uCRawDataImp = new Peldetix.Control.Controls.CT1.View.uCRawData();
            this.btnDataImp = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.pnlLive.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbGraph
            // 
            this.pbGraph.Image = ((System.Drawing.Image)(resources.GetObject("pbGraph.Image")));
            this.pbGraph.Location = new System.Drawing.Point(0, 0);
            this.pbGraph.Name = "pbGraph";
            this.pbGraph.Size = new System.Drawing.Size(76, 82);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Yellow;
            this.panel1.Controls.Add(this.uCRawDataImp);
            this.panel1.Controls.Add(this.uCRawDataExci);
            this.panel1.Controls.Add(this.uCRawDataTR);
            this.panel1.Controls.Add(this.uCRes1);
            this.panel1.Controls.Add(this.uCRes2);
            this.panel1.Controls.Add(this.uCRes3);
            this.panel1.Controls.Add(this.uCRes4);
            this.panel1.Controls.Add(this.btnWindingNext);
            this.panel1.Controls.Add(this.pnlLive);
            this.panel1.Controls.Add(this.btnWindingPrevious);
            this.panel1.Controls.Add(this.uCStatus);
            this.panel1.Controls.Add(this.pbGraph);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(320, 240);
            // 
            // uCRawDataExci
            // 
            this.uCRawDataExci.Location = new System.Drawing.Point(19, 49);
            this.uCRawDataExci.Name = "uCRawDataExci";
            this.uCRawDataExci.Size = new System.Drawing.Size(186, 111);
            this.uCRawDataExci.TabIndex = 1;
            // 
            // uCRawDataTR
            // 
            this.uCRawDataTR.Location = new System.Drawing.Point(30, 88);
            this.uCRawDataTR.Name = "uCRawDataTR";
            this.uCRawDataTR.Size = new System.Drawing.Size(186, 111);
            this.uCRawDataTR.TabIndex = 1;
            // 
            // uCRes1
            // 
            this.uCRes1.Location = new System.Drawing.Point(211, 42);
            this.uCRes1.Name = "uCRes1";
            this.uCRes1.Size = new System.Drawing.Size(106, 40);
            this.uCRes1.TabIndex = 17;
            // 
            // uCRes2
            // 
            this.uCRes2.Location = new System.Drawing.Point(211, 81);
            this.uCRes2.Name = "uCRes2";
            this.uCRes2.Size = new System.Drawing.Size(106, 40);
            this.uCRes2.TabIndex = 9;
            // 
            // uCRes3
            // 
            this.uCRes3.Location = new System.Drawing.Point(211, 120);
            this.uCRes3.Name = "uCRes3";
            this.uCRes3.Size = new System.Drawing.Size(106, 40);
            this.uCRes3.TabIndex = 8;
            // 
            // uCRes4
            // 
            this.uCRes4.Location = new System.Drawing.Point(211, 159);
            this.uCRes4.Name = "uCRes4";
            this.uCRes4.Size = new System.Drawing.Size(106, 40);
            this.uCRes4.TabIndex = 7;
            // 
            // btnWindingNext
            // 
            this.btnWindingNext.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.btnWindingNext.Location = new System.Drawing.Point(297, 7);
            this.btnWindingNext.Name = "btnWindingNext";
            this.btnWindingNext.Size = new System.Drawing.Size(20, 33);
            this.btnWindingNext.TabIndex = 21;
            this.btnWindingNext.Text = ">";
            this.btnWindingNext.Click += new System.EventHandler(this.btnWinding_Click);
            // 
            // pnlLive
            // 
            this.pnlLive.Controls.Add(this.btnDataImp);
            this.pnlLive.Controls.Add(this.picEncoderCCW);
            this.pnlLive.Controls.Add(this.picEncoder);
            this.pnlLive.Controls.Add(this.btnNext);
            this.pnlLive.Controls.Add(this.btnStorePoint);
            this.pnlLive.Controls.Add(this.btnDelete);
            this.pnlLive.Controls.Add(this.btnDataTR);
            this.pnlLive.Controls.Add(this.btnStop);
            this.pnlLive.Controls.Add(this.btnDataExci);
            this.pnlLive.Controls.Add(this.btnDiscard);
            this.pnlLive.Controls.Add(this.btnSave);
            this.pnlLive.Controls.Add(this.btnPrint);
            this.pnlLive.Controls.Add(this.btnInfo);
            this.pnlLive.Controls.Add(this.btnGraph);
            this.pnlLive.Location = new System.Drawing.Point(0, 209);
            this.pnlLive.Name = "pnlLive";
            this.pnlLive.Size = new System.Drawing.Size(320, 31);
            // 
            // picEncoderCCW
            // 
            this.picEncoderCCW.Image = ((System.Drawing.Image)(resources.GetObject("picEncoderCCW.Image")));
            this.picEncoderCCW.Location = new System.Drawing.Point(36, 4);
            this.picEncoderCCW.Name = "picEncoderCCW";
            this.picEncoderCCW.Size = new System.Drawing.Size(24, 24);
            // 
            // picEncoder
            // 
            this.picEncoder.Image = ((System.Drawing.Image)(resources.GetObject("picEncoder.Image")));
            this.picEncoder.Location = new System.Drawing.Point(3, 4);
            this.picEncoder.Name = "picEncoder";
            this.picEncoder.Size = new System.Drawing.Size(24, 24);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(192, 3);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(57, 25);
            this.btnNext.TabIndex = 73;
            this.btnNext.TabStop = false;
            this.btnNext.Tag = "Next";
            this.btnNext.Text = "Next";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnStorePoint
            // 
            this.btnStorePoint.Location = new System.Drawing.Point(148, 3);
            this.btnStorePoint.Name = "btnStorePoint";
            this.btnStorePoint.Size = new System.Drawing.Size(57, 25);
            this.btnStorePoint.TabIndex = 72;
            this.btnStorePoint.TabStop = false;
            this.btnStorePoint.Tag = "Save";
            this.btnStorePoint.Text = "Save Res";
            this.btnStorePoint.Click += new System.EventHandler(this.btnStorePoint_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(159, 3);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(57, 25);
            this.btnDelete.TabIndex = 71;
            this.btnDelete.TabStop = false;
            this.btnDelete.Tag = "Delete";
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnDataTR
            // 
            this.btnDataTR.Location = new System.Drawing.Point(132, 3);
            this.btnDataTR.Name = "btnDataTR";
            this.btnDataTR.Size = new System.Drawing.Size(57, 25);
            this.btnDataTR.TabIndex = 70;
            this.btnDataTR.TabStop = false;
            this.btnDataTR.Tag = "DataTR";
            this.btnDataTR.Text = "Data TR";
            this.btnDataTR.Click += new System.EventHandler(this.btnDataTR_Click);
            // 
            // btnStop
            // 
            this.btnStop.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnStop.Location = new System.Drawing.Point(236, 6);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(57, 25);
            this.btnStop.TabIndex = 69;
            this.btnStop.TabStop = false;
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnDataExci
            // 
            this.btnDataExci.Location = new System.Drawing.Point(102, 6);
            this.btnDataExci.Name = "btnDataExci";
            this.btnDataExci.Size = new System.Drawing.Size(57, 25);
            this.btnDataExci.TabIndex = 66;
            this.btnDataExci.TabStop = false;
            this.btnDataExci.Tag = "DataExci";
            this.btnDataExci.Text = "Data";
            this.btnDataExci.Click += new System.EventHandler(this.btnDataExci_Click);
            // 
            // btnDiscard
            // 
            this.btnDiscard.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnDiscard.Location = new System.Drawing.Point(3, 3);
            this.btnDiscard.Name = "btnDiscard";
            this.btnDiscard.Size = new System.Drawing.Size(57, 25);
            this.btnDiscard.TabIndex = 66;
            this.btnDiscard.TabStop = false;
            this.btnDiscard.Text = "Discard";
            this.btnDiscard.Click += new System.EventHandler(this.btnDiscard_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(192, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(57, 25);
            this.btnSave.TabIndex = 68;
            this.btnSave.TabStop = false;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnStore_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(257, 3);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(57, 25);
            this.btnPrint.TabIndex = 64;
            this.btnPrint.TabStop = false;
            this.btnPrint.Text = "Print";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnInfo
            // 
            this.btnInfo.Location = new System.Drawing.Point(129, 3);
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new System.Drawing.Size(57, 25);
            this.btnInfo.TabIndex = 67;
            this.btnInfo.TabStop = false;
            this.btnInfo.Text = "Profile";
            this.btnInfo.Click += new System.EventHandler(this.btnProfile_Click);
            // 
            // btnGraph
            // 
            this.btnGraph.Location = new System.Drawing.Point(66, 3);
            this.btnGraph.Name = "btnGraph";
            this.btnGraph.Size = new System.Drawing.Size(57, 25);
            this.btnGraph.TabIndex = 65;
            this.btnGraph.TabStop = false;
            this.btnGraph.Tag = "Data";
            this.btnGraph.Text = "Graph";
            this.btnGraph.Click += new System.EventHandler(this.btnGraphRaw_Click);
            // 
            // btnWindingPrevious
            // 
            this.btnWindingPrevious.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.btnWindingPrevious.Location = new System.Drawing.Point(211, 7);
            this.btnWindingPrevious.Name = "btnWindingPrevious";
            this.btnWindingPrevious.Size = new System.Drawing.Size(20, 33);
            this.btnWindingPrevious.TabIndex = 19;
            this.btnWindingPrevious.Text = "<";
            this.btnWindingPrevious.Click += new System.EventHandler(this.btnWinding_Click);
            // 
            // uCStatus
            // 
            this.uCStatus.Location = new System.Drawing.Point(211, 3);
            this.uCStatus.Name = "uCStatus";
            this.uCStatus.Size = new System.Drawing.Size(106, 40);
            this.uCStatus.TabIndex = 16;
            // 
            // uCRawDataImp
            // 
            this.uCRawDataImp.Location = new System.Drawing.Point(67, 65);
            this.uCRawDataImp.Name = "uCRawDataImp";
            this.uCRawDataImp.Size = new System.Drawing.Size(186, 111);
            this.uCRawDataImp.TabIndex = 24;
            // 
            // btnDataImp
            // 
            this.btnDataImp.Location = new System.Drawing.Point(132, 3);
            this.btnDataImp.Name = "btnDataImp";
            this.btnDataImp.Size = new System.Drawing.Size(57, 25);
            this.btnDataImp.TabIndex = 74;
            this.btnDataImp.TabStop = false;
            this.btnDataImp.Tag = "";
            this.btnDataImp.Text = "Data Z";
            this.btnDataImp.Click += new System.EventHandler(this.btnDataImp_Click);
            // 
            // frmMeasurementLive
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Yellow;
            this.ClientSize = new System.Drawing.Size(978, 665);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
            this.Name = "frmMeasurementLive";
            this.Text = "Form1";
            this.panel1.ResumeLayout(false);
            this.pnlLive.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.PictureBox pbGraph;
        private System.Windows.Forms.Panel panel1;
        private Peldetix.Controls.Controls.CT1.uCDisplayResults uCRes4;
        private Peldetix.Controls.Controls.CT1.uCDisplayResults uCRes3;
        private Peldetix.Controls.Controls.CT1.uCDisplayResults uCRes2;
        private Peldetix.Controls.Controls.CT1.uCDisplayResults uCStatus;
        private Peldetix.Controls.Controls.CT1.uCDisplayResults uCRes1;
        private System.Windows.Forms.Button btnWindingPrevious;
        private System.Windows.Forms.Button btnWindingNext;
        private System.Windows.Forms.Panel pnlLive;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Button btnInfo;
        private System.Windows.Forms.Button btnGraph;
        public System.Windows.Forms.Button btnDiscard;
        private Peldetix.Control.Controls.CT1.View.uCRawData uCRawDataExci;
        private Peldetix.Control.Controls.CT1.View.uCRawData uCRawDataTR;
        public System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnDataExci;
        private System.Windows.Forms.Button btnDataTR;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnStorePoint;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.PictureBox picEncoder;
        private System.Windows.Forms.PictureBox picEncoderCCW;
        private Peldetix.Control.Controls.CT1.View.uCRawData uCRawDataImp;
        private System.Windows.Forms.Button btnDataImp;
    }
}
