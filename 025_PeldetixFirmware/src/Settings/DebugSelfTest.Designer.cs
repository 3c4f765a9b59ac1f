namespace Peldetix.Firmware.Settings
{
  partial class DebugSelfTest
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
      this.btnExit = new System.Windows.Forms.Button();
      this.timer1 = new System.Windows.Forms.Timer();
      this.listBox1 = new System.Windows.Forms.ListBox();
      this.btnAdjust = new System.Windows.Forms.Button();
      this.btnSave = new System.Windows.Forms.Button();
      this.cbxTest = new System.Windows.Forms.ComboBox();
      this.btnStop = new System.Windows.Forms.Button();
      this.btnClr = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // btnExit
      // 
      this.btnExit.Location = new System.Drawing.Point(249, 190);
      this.btnExit.Name = "btnExit";
      this.btnExit.Size = new System.Drawing.Size(66, 22);
      this.btnExit.TabIndex = 5;
      this.btnExit.Text = "Exit";
      // 
      // listBox1
      // 
      this.listBox1.Font = new System.Drawing.Font("Courier New", 8F, System.Drawing.FontStyle.Regular);
      this.listBox1.Location = new System.Drawing.Point(3, 31);
      this.listBox1.Name = "listBox1";
      this.listBox1.Size = new System.Drawing.Size(312, 146);
      this.listBox1.TabIndex = 6;
      // 
      // btnAdjust
      // 
      this.btnAdjust.Location = new System.Drawing.Point(249, 4);
      this.btnAdjust.Name = "btnAdjust";
      this.btnAdjust.Size = new System.Drawing.Size(66, 22);
      this.btnAdjust.TabIndex = 7;
      this.btnAdjust.Text = "Go";
      this.btnAdjust.Click += new System.EventHandler(this.btnAdjust_Click);
      // 
      // btnSave
      // 
      this.btnSave.Location = new System.Drawing.Point(177, 190);
      this.btnSave.Name = "btnSave";
      this.btnSave.Size = new System.Drawing.Size(66, 22);
      this.btnSave.TabIndex = 8;
      this.btnSave.Text = "Save";
      this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
      // 
      // cbxTest
      // 
      this.cbxTest.Location = new System.Drawing.Point(30, 3);
      this.cbxTest.Name = "cbxTest";
      this.cbxTest.Size = new System.Drawing.Size(213, 23);
      this.cbxTest.TabIndex = 9;
      // 
      // btnStop
      // 
      this.btnStop.Location = new System.Drawing.Point(3, 190);
      this.btnStop.Name = "btnStop";
      this.btnStop.Size = new System.Drawing.Size(66, 22);
      this.btnStop.TabIndex = 10;
      this.btnStop.Text = "Stop";
      this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
      // 
      // btnClr
      // 
      this.btnClr.Location = new System.Drawing.Point(3, 8);
      this.btnClr.Name = "btnClr";
      this.btnClr.Size = new System.Drawing.Size(18, 18);
      this.btnClr.TabIndex = 11;
      this.btnClr.Text = "x";
      this.btnClr.Click += new System.EventHandler(this.btnClr_Click);
      // 
      // DebugSelfTest
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoScroll = true;
      this.ClientSize = new System.Drawing.Size(318, 215);
      this.ControlBox = false;
      this.Controls.Add(this.btnClr);
      this.Controls.Add(this.btnStop);
      this.Controls.Add(this.cbxTest);
      this.Controls.Add(this.btnSave);
      this.Controls.Add(this.btnAdjust);
      this.Controls.Add(this.listBox1);
      this.Controls.Add(this.btnExit);
      this.Name = "DebugSelfTest";
      this.Text = "Selftest";
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.Button btnExit;
    private System.Windows.Forms.Timer timer1;
    private System.Windows.Forms.ListBox listBox1;
    private System.Windows.Forms.Button btnAdjust;
    private System.Windows.Forms.Button btnSave;
    private System.Windows.Forms.ComboBox cbxTest;
    private System.Windows.Forms.Button btnStop;
    private System.Windows.Forms.Button btnClr;
  }
}
