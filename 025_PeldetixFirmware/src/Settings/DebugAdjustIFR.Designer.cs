namespace Peldetix.Firmware.Settings
{
  partial class DebugAdjustIFR
  {
    private System.ComponentModel.IContainer components;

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
      this.btnQuit = new System.Windows.Forms.Button();
      this.btnGoTest = new System.Windows.Forms.Button();
      this.lMessages = new System.Windows.Forms.ListBox();
      this.btnOK = new System.Windows.Forms.Button();
      this.pnlCommand = new System.Windows.Forms.Panel();
      this.lblStatus = new System.Windows.Forms.Label();
      this.lblRes = new System.Windows.Forms.Label();
      this.tbxA = new System.Windows.Forms.TextBox();
      this.tbxB = new System.Windows.Forms.TextBox();
      this.cbxSel = new System.Windows.Forms.ComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.lblModel = new System.Windows.Forms.Label();
      this.txbIFR1 = new System.Windows.Forms.TextBox();
      this.txbIFR2 = new System.Windows.Forms.TextBox();
      this.lblF123 = new System.Windows.Forms.Label();
      this.btnCalc = new System.Windows.Forms.Button();
      this.cbxFreqPts = new System.Windows.Forms.ComboBox();
      this.txbIFR3 = new System.Windows.Forms.TextBox();
      this.tbxC = new System.Windows.Forms.TextBox();
      this.pnlCommand.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnQuit
      // 
      this.btnQuit.Location = new System.Drawing.Point(192, 3);
      this.btnQuit.Name = "btnQuit";
      this.btnQuit.Size = new System.Drawing.Size(58, 25);
      this.btnQuit.TabIndex = 1;
      this.btnQuit.Text = "Cancel";
      this.btnQuit.Click += new System.EventHandler(this.btnQuit_Click);
      // 
      // btnGoTest
      // 
      this.btnGoTest.Location = new System.Drawing.Point(3, 3);
      this.btnGoTest.Name = "btnGoTest";
      this.btnGoTest.Size = new System.Drawing.Size(58, 25);
      this.btnGoTest.TabIndex = 0;
      this.btnGoTest.Text = "Go ";
      // 
      // lMessages
      // 
      this.lMessages.Location = new System.Drawing.Point(3, 139);
      this.lMessages.Name = "lMessages";
      this.lMessages.Size = new System.Drawing.Size(314, 69);
      this.lMessages.TabIndex = 8;
      this.lMessages.SelectedIndexChanged += new System.EventHandler(this.lMessages_SelectedIndexChanged);
      // 
      // btnOK
      // 
      this.btnOK.Location = new System.Drawing.Point(256, 3);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(58, 25);
      this.btnOK.TabIndex = 2;
      this.btnOK.Text = "Ok";
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // pnlCommand
      // 
      this.pnlCommand.Controls.Add(this.btnOK);
      this.pnlCommand.Controls.Add(this.btnGoTest);
      this.pnlCommand.Controls.Add(this.btnQuit);
      this.pnlCommand.Location = new System.Drawing.Point(0, 208);
      this.pnlCommand.Name = "pnlCommand";
      this.pnlCommand.Size = new System.Drawing.Size(320, 31);
      this.pnlCommand.TabIndex = 17;
      // 
      // lblStatus
      // 
      this.lblStatus.Location = new System.Drawing.Point(3, 33);
      this.lblStatus.Name = "lblStatus";
      this.lblStatus.Size = new System.Drawing.Size(133, 18);
      this.lblStatus.TabIndex = 16;
      this.lblStatus.Text = "lblStatus";
      // 
      // lblRes
      // 
      this.lblRes.Location = new System.Drawing.Point(151, 33);
      this.lblRes.Name = "lblRes";
      this.lblRes.Size = new System.Drawing.Size(139, 18);
      this.lblRes.TabIndex = 15;
      this.lblRes.Text = "lblRes1";
      // 
      // tbxA
      // 
      this.tbxA.Location = new System.Drawing.Point(107, 111);
      this.tbxA.Name = "tbxA";
      this.tbxA.Size = new System.Drawing.Size(57, 20);
      this.tbxA.TabIndex = 5;
      // 
      // tbxB
      // 
      this.tbxB.Location = new System.Drawing.Point(170, 111);
      this.tbxB.Name = "tbxB";
      this.tbxB.Size = new System.Drawing.Size(57, 20);
      this.tbxB.TabIndex = 6;
      // 
      // cbxSel
      // 
      this.cbxSel.Location = new System.Drawing.Point(65, 2);
      this.cbxSel.Name = "cbxSel";
      this.cbxSel.Size = new System.Drawing.Size(72, 21);
      this.cbxSel.TabIndex = 0;
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(3, 4);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(75, 18);
      this.label1.TabIndex = 19;
      this.label1.Text = "Gain";
      // 
      // lblModel
      // 
      this.lblModel.Location = new System.Drawing.Point(3, 114);
      this.lblModel.Name = "lblModel";
      this.lblModel.Size = new System.Drawing.Size(75, 18);
      this.lblModel.TabIndex = 18;
      this.lblModel.Text = "IFRo";
      // 
      // txbIFR1
      // 
      this.txbIFR1.Location = new System.Drawing.Point(107, 54);
      this.txbIFR1.Name = "txbIFR1";
      this.txbIFR1.Size = new System.Drawing.Size(57, 20);
      this.txbIFR1.TabIndex = 2;
      // 
      // txbIFR2
      // 
      this.txbIFR2.Location = new System.Drawing.Point(170, 54);
      this.txbIFR2.Name = "txbIFR2";
      this.txbIFR2.Size = new System.Drawing.Size(57, 20);
      this.txbIFR2.TabIndex = 3;
      // 
      // lblF123
      // 
      this.lblF123.Location = new System.Drawing.Point(3, 56);
      this.lblF123.Name = "lblF123";
      this.lblF123.Size = new System.Drawing.Size(98, 18);
      this.lblF123.TabIndex = 14;
      this.lblF123.Text = "IFR 20Hz";
      // 
      // btnCalc
      // 
      this.btnCalc.Location = new System.Drawing.Point(120, 85);
      this.btnCalc.Name = "btnCalc";
      this.btnCalc.Size = new System.Drawing.Size(72, 21);
      this.btnCalc.TabIndex = 13;
      this.btnCalc.Text = "Calc";
      this.btnCalc.Click += new System.EventHandler(this.btnCalc_Click);
      // 
      // cbxFreqPts
      // 
      this.cbxFreqPts.Location = new System.Drawing.Point(206, 2);
      this.cbxFreqPts.Name = "cbxFreqPts";
      this.cbxFreqPts.Size = new System.Drawing.Size(108, 21);
      this.cbxFreqPts.TabIndex = 1;
      // 
      // txbIFR3
      // 
      this.txbIFR3.Location = new System.Drawing.Point(233, 54);
      this.txbIFR3.Name = "txbIFR3";
      this.txbIFR3.Size = new System.Drawing.Size(57, 20);
      this.txbIFR3.TabIndex = 4;
      // 
      // tbxC
      // 
      this.tbxC.Location = new System.Drawing.Point(233, 111);
      this.tbxC.Name = "tbxC";
      this.tbxC.Size = new System.Drawing.Size(57, 20);
      this.tbxC.TabIndex = 7;
      // 
      // DebugAdjustIFR
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.ClientSize = new System.Drawing.Size(640, 480);
      this.ControlBox = false;
      this.Controls.Add(this.tbxC);
      this.Controls.Add(this.txbIFR3);
      this.Controls.Add(this.cbxFreqPts);
      this.Controls.Add(this.txbIFR2);
      this.Controls.Add(this.txbIFR1);
      this.Controls.Add(this.btnCalc);
      this.Controls.Add(this.lblF123);
      this.Controls.Add(this.cbxSel);
      this.Controls.Add(this.tbxB);
      this.Controls.Add(this.tbxA);
      this.Controls.Add(this.lblRes);
      this.Controls.Add(this.lblStatus);
      this.Controls.Add(this.pnlCommand);
      this.Controls.Add(this.lMessages);
      this.Controls.Add(this.lblModel);
      this.Controls.Add(this.label1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.MaximizeBox = false;
      this.Name = "DebugAdjustIFR";
      this.Text = "v";
      this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
      this.pnlCommand.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.Button btnQuit;
    private System.Windows.Forms.Button btnGoTest;
    private System.Windows.Forms.ListBox lMessages;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Panel pnlCommand;
    private System.Windows.Forms.Label lblStatus;
    private System.Windows.Forms.Label lblRes;
    private System.Windows.Forms.TextBox tbxA;
    private System.Windows.Forms.TextBox tbxB;
    private System.Windows.Forms.ComboBox cbxSel;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label lblModel;
    private System.Windows.Forms.TextBox txbIFR1;
    private System.Windows.Forms.TextBox txbIFR2;
    private System.Windows.Forms.Label lblF123;
    private System.Windows.Forms.Button btnCalc;
    private System.Windows.Forms.ComboBox cbxFreqPts;
    private System.Windows.Forms.TextBox txbIFR3;
    private System.Windows.Forms.TextBox tbxC;
  }
}
