/*
 * Shows a small always-on-top progress window whose label collects status lines. When a
 * StreamWriter is given, each line is also copied to it with the prefix "*80 ". The window title
 * comes from the library resources.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Library.CE.FirmwareUpdate
{
   public class FirmwareUpdateStatus : ExtendedForm
   {
      private StreamWriter      sw = null;

      private Label lblInfo;

      /// <summary>
      /// Without a writer, the lines appear only on screen.
      /// </summary>
      public FirmwareUpdateStatus() : this(null)
      {
      }

      public FirmwareUpdateStatus(StreamWriter sw)
      {
         InitializeComponent();

         this.sw = sw;
         this.Text = Res.LibCERes.FirmwareUpdate_Title;

         CenterForm();
      }

      public void AppendLine(string strLine)
      {
         // The label text only grows, and the label keeps its fixed 200x128 size, so text beyond
         // that area is not shown.
         lblInfo.Text = lblInfo.Text + strLine + "\r\n";

         if (sw !=  null)
         { 
           sw.WriteLine("*80 " + strLine);
           // Flushing after every line pushes it to the underlying stream at once instead of
           // leaving it in the writer's buffer.
           sw.Flush();
         }

         // Processes pending window messages so the label repaints while the caller keeps the UI
         // thread busy with the update.
         Application.DoEvents();
      }

      private void FirmwareUpdateStatus_Load(object sender, EventArgs e)
      {
         SetAlwaysOnTop();
      }

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.lblInfo = new System.Windows.Forms.Label();
         this.SuspendLayout();
         // 
         // lblInfo
         // 
         this.lblInfo.Location = new System.Drawing.Point(8, 8);
         this.lblInfo.Name = "lblInfo";
         this.lblInfo.Size = new System.Drawing.Size(200, 128);
         // 
         // FirmwareUpdateStatus
         // 
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
         this.BackColor = System.Drawing.Color.DarkGray;
         this.ClientSize = new System.Drawing.Size(218, 144);
         this.ControlBox = false;
         this.Controls.Add(this.lblInfo);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "FirmwareUpdateStatus";
         this.Text = "Firmware Update";
         this.Load += new System.EventHandler(this.FirmwareUpdateStatus_Load);
         this.ResumeLayout(false);
      }

      #endregion
   }
}
