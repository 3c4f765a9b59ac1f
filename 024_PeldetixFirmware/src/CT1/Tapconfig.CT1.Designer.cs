namespace Peldetix.Firmware.CT1
{
    partial class uctrTapconfig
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(uctrTapconfig));
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblX4 = new System.Windows.Forms.Label();
            this.lblX3 = new System.Windows.Forms.Label();
            this.lblX2 = new System.Windows.Forms.Label();
            this.lblX1 = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.pnlX2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.cb12 = new System.Windows.Forms.CheckBox();
            this.pnlX3 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.cb13 = new System.Windows.Forms.CheckBox();
            this.cb23 = new System.Windows.Forms.CheckBox();
            this.pnlX5 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.cb45 = new System.Windows.Forms.CheckBox();
            this.cb15 = new System.Windows.Forms.CheckBox();
            this.cb25 = new System.Windows.Forms.CheckBox();
            this.cb35 = new System.Windows.Forms.CheckBox();
            this.pnlX4 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.cb14 = new System.Windows.Forms.CheckBox();
            this.cb24 = new System.Windows.Forms.CheckBox();
            this.cb34 = new System.Windows.Forms.CheckBox();
            this.pnlTapconfig = new System.Windows.Forms.Panel();
            this.pbAdj = new Resco.Controls.OutlookControls.ImageButton();
            this.pbAll = new Resco.Controls.OutlookControls.ImageButton();
            this.tcX45 = new Peldetix.Controls.CT1.Tapconfig();
            this.tcX35 = new Peldetix.Controls.CT1.Tapconfig();
            this.tcX34 = new Peldetix.Controls.CT1.Tapconfig();
            this.tcX25 = new Peldetix.Controls.CT1.Tapconfig();
            this.tcLX5 = new Peldetix.Controls.CT1.Tapconfig();
            this.tcX24 = new Peldetix.Controls.CT1.Tapconfig();
            this.tcLX4 = new Peldetix.Controls.CT1.Tapconfig();
            this.tcLX3 = new Peldetix.Controls.CT1.Tapconfig();
            this.tcX23 = new Peldetix.Controls.CT1.Tapconfig();
            this.tcX15 = new Peldetix.Controls.CT1.Tapconfig();
            this.tcX14 = new Peldetix.Controls.CT1.Tapconfig();
            this.tcX13 = new Peldetix.Controls.CT1.Tapconfig();
            this.tcX12 = new Peldetix.Controls.CT1.Tapconfig();
            this.tcHX4 = new Peldetix.Controls.CT1.Tapconfig();
            this.tcHX3 = new Peldetix.Controls.CT1.Tapconfig();
            this.tcHX2 = new Peldetix.Controls.CT1.Tapconfig();
            this.tcHX1 = new Peldetix.Controls.CT1.Tapconfig();
            this.tcLX2 = new Peldetix.Controls.CT1.Tapconfig();
            this.tcClr = new Peldetix.Controls.CT1.Tapconfig();
            this.panel1.SuspendLayout();
            this.pnlX2.SuspendLayout();
            this.pnlX3.SuspendLayout();
            this.pnlX5.SuspendLayout();
            this.pnlX4.SuspendLayout();
            this.pnlTapconfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbAdj)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbAll)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Yellow;
            this.panel1.Controls.Add(this.lblX4);
            this.panel1.Controls.Add(this.lblX3);
            this.panel1.Controls.Add(this.lblX2);
            this.panel1.Controls.Add(this.lblX1);
            this.panel1.Location = new System.Drawing.Point(19, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(23, 132);
            // 
            // lblX4
            // 
            this.lblX4.Location = new System.Drawing.Point(0, 111);
            this.lblX4.Name = "lblX4";
            this.lblX4.Size = new System.Drawing.Size(23, 20);
            this.lblX4.Text = "X4";
            this.lblX4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblX3
            // 
            this.lblX3.Location = new System.Drawing.Point(0, 82);
            this.lblX3.Name = "lblX3";
            this.lblX3.Size = new System.Drawing.Size(23, 20);
            this.lblX3.Text = "X3";
            this.lblX3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblX2
            // 
            this.lblX2.Location = new System.Drawing.Point(0, 53);
            this.lblX2.Name = "lblX2";
            this.lblX2.Size = new System.Drawing.Size(23, 20);
            this.lblX2.Text = "X2";
            this.lblX2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblX1
            // 
            this.lblX1.Location = new System.Drawing.Point(0, 24);
            this.lblX1.Name = "lblX1";
            this.lblX1.Size = new System.Drawing.Size(23, 20);
            this.lblX1.Text = "X1";
            this.lblX1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(164, 16);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(153, 24);
            this.lblInfo.Text = "Detected 9 windings";
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblInfo.Visible = false;
            // 
            // pnlX2
            // 
            this.pnlX2.BackColor = System.Drawing.Color.Yellow;
            this.pnlX2.Controls.Add(this.label2);
            this.pnlX2.Controls.Add(this.cb12);
            this.pnlX2.Location = new System.Drawing.Point(48, 16);
            this.pnlX2.Name = "pnlX2";
            this.pnlX2.Size = new System.Drawing.Size(23, 132);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(23, 20);
            this.label2.Text = "X2";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cb12
            // 
            this.cb12.Location = new System.Drawing.Point(0, 23);
            this.cb12.Name = "cb12";
            this.cb12.Size = new System.Drawing.Size(23, 23);
            this.cb12.TabIndex = 17;
            // 
            // pnlX3
            // 
            this.pnlX3.BackColor = System.Drawing.Color.Yellow;
            this.pnlX3.Controls.Add(this.label3);
            this.pnlX3.Controls.Add(this.cb13);
            this.pnlX3.Controls.Add(this.cb23);
            this.pnlX3.Location = new System.Drawing.Point(77, 16);
            this.pnlX3.Name = "pnlX3";
            this.pnlX3.Size = new System.Drawing.Size(23, 132);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(23, 20);
            this.label3.Text = "X3";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cb13
            // 
            this.cb13.Location = new System.Drawing.Point(0, 23);
            this.cb13.Name = "cb13";
            this.cb13.Size = new System.Drawing.Size(23, 23);
            this.cb13.TabIndex = 17;
            // 
            // cb23
            // 
            this.cb23.Location = new System.Drawing.Point(0, 52);
            this.cb23.Name = "cb23";
            this.cb23.Size = new System.Drawing.Size(23, 23);
            this.cb23.TabIndex = 18;
            // 
            // pnlX5
            // 
            this.pnlX5.BackColor = System.Drawing.Color.Yellow;
            this.pnlX5.Controls.Add(this.label5);
            this.pnlX5.Controls.Add(this.cb45);
            this.pnlX5.Controls.Add(this.cb15);
            this.pnlX5.Controls.Add(this.cb25);
            this.pnlX5.Controls.Add(this.cb35);
            this.pnlX5.Location = new System.Drawing.Point(135, 16);
            this.pnlX5.Name = "pnlX5";
            this.pnlX5.Size = new System.Drawing.Size(23, 132);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(0, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(23, 20);
            this.label5.Text = "X5";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cb45
            // 
            this.cb45.Location = new System.Drawing.Point(0, 110);
            this.cb45.Name = "cb45";
            this.cb45.Size = new System.Drawing.Size(23, 23);
            this.cb45.TabIndex = 68;
            // 
            // cb15
            // 
            this.cb15.Location = new System.Drawing.Point(0, 23);
            this.cb15.Name = "cb15";
            this.cb15.Size = new System.Drawing.Size(23, 23);
            this.cb15.TabIndex = 17;
            // 
            // cb25
            // 
            this.cb25.Location = new System.Drawing.Point(0, 52);
            this.cb25.Name = "cb25";
            this.cb25.Size = new System.Drawing.Size(23, 23);
            this.cb25.TabIndex = 18;
            // 
            // cb35
            // 
            this.cb35.Location = new System.Drawing.Point(0, 81);
            this.cb35.Name = "cb35";
            this.cb35.Size = new System.Drawing.Size(23, 23);
            this.cb35.TabIndex = 24;
            // 
            // pnlX4
            // 
            this.pnlX4.BackColor = System.Drawing.Color.Yellow;
            this.pnlX4.Controls.Add(this.label4);
            this.pnlX4.Controls.Add(this.cb14);
            this.pnlX4.Controls.Add(this.cb24);
            this.pnlX4.Controls.Add(this.cb34);
            this.pnlX4.Location = new System.Drawing.Point(106, 16);
            this.pnlX4.Name = "pnlX4";
            this.pnlX4.Size = new System.Drawing.Size(23, 132);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(0, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(23, 20);
            this.label4.Text = "X4";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cb14
            // 
            this.cb14.Location = new System.Drawing.Point(0, 23);
            this.cb14.Name = "cb14";
            this.cb14.Size = new System.Drawing.Size(23, 23);
            this.cb14.TabIndex = 17;
            // 
            // cb24
            // 
            this.cb24.Location = new System.Drawing.Point(0, 52);
            this.cb24.Name = "cb24";
            this.cb24.Size = new System.Drawing.Size(23, 23);
            this.cb24.TabIndex = 18;
            // 
            // cb34
            // 
            this.cb34.Location = new System.Drawing.Point(0, 81);
            this.cb34.Name = "cb34";
            this.cb34.Size = new System.Drawing.Size(23, 23);
            this.cb34.TabIndex = 24;
            // 
            // pnlTapconfig
            // 
            this.pnlTapconfig.BackColor = System.Drawing.Color.Yellow;
            this.pnlTapconfig.Controls.Add(this.tcClr);
            this.pnlTapconfig.Controls.Add(this.pbAdj);
            this.pnlTapconfig.Controls.Add(this.pbAll);
            this.pnlTapconfig.Controls.Add(this.tcX45);
            this.pnlTapconfig.Controls.Add(this.tcX35);
            this.pnlTapconfig.Controls.Add(this.tcX34);
            this.pnlTapconfig.Controls.Add(this.tcX25);
            this.pnlTapconfig.Controls.Add(this.tcLX5);
            this.pnlTapconfig.Controls.Add(this.tcX24);
            this.pnlTapconfig.Controls.Add(this.tcLX4);
            this.pnlTapconfig.Controls.Add(this.tcLX3);
            this.pnlTapconfig.Controls.Add(this.tcX23);
            this.pnlTapconfig.Controls.Add(this.tcX15);
            this.pnlTapconfig.Controls.Add(this.tcX14);
            this.pnlTapconfig.Controls.Add(this.tcX13);
            this.pnlTapconfig.Controls.Add(this.tcX12);
            this.pnlTapconfig.Controls.Add(this.tcHX4);
            this.pnlTapconfig.Controls.Add(this.tcHX3);
            this.pnlTapconfig.Controls.Add(this.tcHX2);
            this.pnlTapconfig.Controls.Add(this.tcHX1);
            this.pnlTapconfig.Controls.Add(this.tcLX2);
            this.pnlTapconfig.Location = new System.Drawing.Point(0, 0);
            this.pnlTapconfig.Name = "pnlTapconfig";
            this.pnlTapconfig.Size = new System.Drawing.Size(235, 165);
            // 
            // pbAdj
            // 
            this.pbAdj.AutoTransparent = false;
            this.pbAdj.BorderColor = System.Drawing.Color.Black;
            this.pbAdj.BorderEnabled = true;
            this.pbAdj.ImageDefault = ((System.Drawing.Image)(resources.GetObject("pbAdj.ImageDefault")));
            this.pbAdj.Location = new System.Drawing.Point(179, 110);
            this.pbAdj.Name = "pbAdj";
            this.pbAdj.Size = new System.Drawing.Size(41, 41);
            this.pbAdj.StretchImage = true;
            this.pbAdj.TabIndex = 46;
            // 
            // pbAll
            // 
            this.pbAll.AutoTransparent = false;
            this.pbAll.BorderColor = System.Drawing.Color.Black;
            this.pbAll.BorderEnabled = true;
            this.pbAll.ImageDefault = ((System.Drawing.Image)(resources.GetObject("pbAll.ImageDefault")));
            this.pbAll.Location = new System.Drawing.Point(179, 63);
            this.pbAll.Name = "pbAll";
            this.pbAll.Size = new System.Drawing.Size(41, 41);
            this.pbAll.StretchImage = true;
            this.pbAll.TabIndex = 43;
            // 
            // tcX45
            // 
            this.tcX45.Location = new System.Drawing.Point(139, 128);
            this.tcX45.Name = "tcX45";
            this.tcX45.Size = new System.Drawing.Size(23, 23);
            this.tcX45.TabIndex = 18;
            this.tcX45.Tag = "Adj";
            // 
            // tcX35
            // 
            this.tcX35.Location = new System.Drawing.Point(110, 128);
            this.tcX35.Name = "tcX35";
            this.tcX35.Size = new System.Drawing.Size(23, 23);
            this.tcX35.TabIndex = 17;
            // 
            // tcX34
            // 
            this.tcX34.Location = new System.Drawing.Point(110, 99);
            this.tcX34.Name = "tcX34";
            this.tcX34.Size = new System.Drawing.Size(23, 23);
            this.tcX34.TabIndex = 16;
            this.tcX34.Tag = "Adj";
            // 
            // tcX25
            // 
            this.tcX25.Location = new System.Drawing.Point(81, 128);
            this.tcX25.Name = "tcX25";
            this.tcX25.Size = new System.Drawing.Size(23, 23);
            this.tcX25.TabIndex = 15;
            // 
            // tcLX5
            // 
            this.tcLX5.Location = new System.Drawing.Point(23, 128);
            this.tcLX5.Name = "tcLX5";
            this.tcLX5.Size = new System.Drawing.Size(23, 23);
            this.tcLX5.TabIndex = 3;
            this.tcLX5.Tag = "Low";
            // 
            // tcX24
            // 
            this.tcX24.Location = new System.Drawing.Point(81, 99);
            this.tcX24.Name = "tcX24";
            this.tcX24.Size = new System.Drawing.Size(23, 23);
            this.tcX24.TabIndex = 14;
            // 
            // tcLX4
            // 
            this.tcLX4.Location = new System.Drawing.Point(23, 99);
            this.tcLX4.Name = "tcLX4";
            this.tcLX4.Size = new System.Drawing.Size(23, 23);
            this.tcLX4.TabIndex = 2;
            this.tcLX4.Tag = "Low";
            // 
            // tcLX3
            // 
            this.tcLX3.Location = new System.Drawing.Point(23, 70);
            this.tcLX3.Name = "tcLX3";
            this.tcLX3.Size = new System.Drawing.Size(23, 23);
            this.tcLX3.TabIndex = 1;
            this.tcLX3.Tag = "Low";
            // 
            // tcX23
            // 
            this.tcX23.Location = new System.Drawing.Point(81, 70);
            this.tcX23.Name = "tcX23";
            this.tcX23.Size = new System.Drawing.Size(23, 23);
            this.tcX23.TabIndex = 13;
            this.tcX23.Tag = "Adj";
            // 
            // tcX15
            // 
            this.tcX15.Location = new System.Drawing.Point(52, 128);
            this.tcX15.Name = "tcX15";
            this.tcX15.Size = new System.Drawing.Size(23, 23);
            this.tcX15.TabIndex = 12;
            // 
            // tcX14
            // 
            this.tcX14.Location = new System.Drawing.Point(52, 99);
            this.tcX14.Name = "tcX14";
            this.tcX14.Size = new System.Drawing.Size(23, 23);
            this.tcX14.TabIndex = 11;
            // 
            // tcX13
            // 
            this.tcX13.Location = new System.Drawing.Point(52, 70);
            this.tcX13.Name = "tcX13";
            this.tcX13.Size = new System.Drawing.Size(23, 23);
            this.tcX13.TabIndex = 10;
            // 
            // tcX12
            // 
            this.tcX12.Location = new System.Drawing.Point(52, 41);
            this.tcX12.Name = "tcX12";
            this.tcX12.Size = new System.Drawing.Size(23, 23);
            this.tcX12.TabIndex = 9;
            this.tcX12.Tag = "Adj";
            // 
            // tcHX4
            // 
            this.tcHX4.Location = new System.Drawing.Point(139, 12);
            this.tcHX4.Name = "tcHX4";
            this.tcHX4.Size = new System.Drawing.Size(23, 23);
            this.tcHX4.TabIndex = 8;
            this.tcHX4.Tag = "High";
            // 
            // tcHX3
            // 
            this.tcHX3.Location = new System.Drawing.Point(110, 12);
            this.tcHX3.Name = "tcHX3";
            this.tcHX3.Size = new System.Drawing.Size(23, 23);
            this.tcHX3.TabIndex = 7;
            this.tcHX3.Tag = "High";
            // 
            // tcHX2
            // 
            this.tcHX2.Location = new System.Drawing.Point(81, 12);
            this.tcHX2.Name = "tcHX2";
            this.tcHX2.Size = new System.Drawing.Size(23, 23);
            this.tcHX2.TabIndex = 6;
            this.tcHX2.Tag = "High";
            // 
            // tcHX1
            // 
            this.tcHX1.Location = new System.Drawing.Point(52, 12);
            this.tcHX1.Name = "tcHX1";
            this.tcHX1.Size = new System.Drawing.Size(23, 23);
            this.tcHX1.TabIndex = 5;
            this.tcHX1.Tag = "High";
            // 
            // tcLX2
            // 
            this.tcLX2.Location = new System.Drawing.Point(23, 41);
            this.tcLX2.Name = "tcLX2";
            this.tcLX2.Size = new System.Drawing.Size(23, 23);
            this.tcLX2.TabIndex = 0;
            this.tcLX2.Tag = "Low";
            // 
            // tcClr
            // 
            this.tcClr.Location = new System.Drawing.Point(187, 13);
            this.tcClr.Name = "tcClr";
            this.tcClr.Size = new System.Drawing.Size(23, 23);
            this.tcClr.TabIndex = 47;
            this.tcClr.Tag = "High";
            // 
            // uctrTapconfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Yellow;
            this.Controls.Add(this.pnlTapconfig);
            this.Name = "uctrTapconfig";
            this.Size = new System.Drawing.Size(235, 165);
            this.panel1.ResumeLayout(false);
            this.pnlX2.ResumeLayout(false);
            this.pnlX3.ResumeLayout(false);
            this.pnlX5.ResumeLayout(false);
            this.pnlX4.ResumeLayout(false);
            this.pnlTapconfig.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbAdj)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbAll)).EndInit();
            this.ResumeLayout(false);

        }




        #endregion

        /* Controls for this usrControl */
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblX4;
        private System.Windows.Forms.Label lblX3;
        private System.Windows.Forms.Label lblX2;
        private System.Windows.Forms.Label lblX1;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Panel pnlX2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox cb12;
        private System.Windows.Forms.Panel pnlX3;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox cb13;
        private System.Windows.Forms.CheckBox cb23;
        private System.Windows.Forms.Panel pnlX5;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox cb45;
        private System.Windows.Forms.CheckBox cb15;
        private System.Windows.Forms.CheckBox cb25;
        private System.Windows.Forms.CheckBox cb35;
        private System.Windows.Forms.Panel pnlX4;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox cb14;
        private System.Windows.Forms.CheckBox cb24;
        private System.Windows.Forms.CheckBox cb34;
        private System.Windows.Forms.Panel pnlTapconfig;
        private Peldetix.Controls.CT1.Tapconfig tcLX2;
        private Peldetix.Controls.CT1.Tapconfig tcLX3;
        private Peldetix.Controls.CT1.Tapconfig tcHX4;
        private Peldetix.Controls.CT1.Tapconfig tcHX3;
        private Peldetix.Controls.CT1.Tapconfig tcHX2;
        private Peldetix.Controls.CT1.Tapconfig tcHX1;
        private Peldetix.Controls.CT1.Tapconfig tcLX5;
        private Peldetix.Controls.CT1.Tapconfig tcLX4;
        private Peldetix.Controls.CT1.Tapconfig tcX45;
        private Peldetix.Controls.CT1.Tapconfig tcX35;
        private Peldetix.Controls.CT1.Tapconfig tcX34;
        private Peldetix.Controls.CT1.Tapconfig tcX25;
        private Peldetix.Controls.CT1.Tapconfig tcX24;
        private Peldetix.Controls.CT1.Tapconfig tcX23;
        private Peldetix.Controls.CT1.Tapconfig tcX15;
        private Peldetix.Controls.CT1.Tapconfig tcX14;
        private Peldetix.Controls.CT1.Tapconfig tcX13;
        private Peldetix.Controls.CT1.Tapconfig tcX12;
        private Resco.Controls.OutlookControls.ImageButton pbAll;
        private Resco.Controls.OutlookControls.ImageButton pbAdj;
        private Peldetix.Controls.CT1.Tapconfig tcClr;
        
    }
}
