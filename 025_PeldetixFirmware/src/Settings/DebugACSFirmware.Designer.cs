namespace Peldetix.Firmware.Settings
{
  partial class DebugACSFirmware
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
      this.btnOk = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.listBox1 = new System.Windows.Forms.ListBox();
      this.SuspendLayout();
      // 
      // btnOk
      // 
      this.btnOk.Location = new System.Drawing.Point(249, 156);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(66, 24);
      this.btnOk.TabIndex = 5;
      this.btnOk.Text = "Ok";
      this.btnOk.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.Location = new System.Drawing.Point(3, 156);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(66, 24);
      this.btnCancel.TabIndex = 6;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // listBox1
      // 
      this.listBox1.Location = new System.Drawing.Point(3, 3);
      this.listBox1.Name = "listBox1";
      this.listBox1.Size = new System.Drawing.Size(312, 146);
      this.listBox1.TabIndex = 7;
      // 
      // DebugACSFirmware
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoScroll = true;
      this.ClientSize = new System.Drawing.Size(318, 183);
      this.Controls.Add(this.listBox1);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOk);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DebugOption";
      this.Text = "Set Options";
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.ListBox listBox1;
  }
}
