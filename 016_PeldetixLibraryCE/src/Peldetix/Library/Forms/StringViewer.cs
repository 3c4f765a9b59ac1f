/*
 * Full-screen form that shows a text in a monospaced multiline box. It has a close button, a save
 * button and an optional print button. Saving hands the current box text to
 * StringSaver.SaveString, which writes it to Peldetix\logs\ below the given root with the given
 * mask and serial. Printing passes the same text to a caller-supplied delegate. Button captions
 * come from resources and replace the designer placeholders.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Library.CE.Forms
{
	public class StringViewer : ExtendedForm
	{

        public delegate void delPrint(string s);

        /// <summary>
        /// The constructor sets this field. Because it is public, callers can replace it later, but
        /// the button's visibility is decided only once.
        /// </summary>
        public StringViewer.delPrint PrintString;


        #region -------------- Methods --------------------------------------

        /// <summary>
        /// Builds the viewer without a print delegate, so the print button stays hidden.
        /// </summary>
        public StringViewer(string caption, string text, string fileNameMask, string sn, string RootDir) : 
            this(caption, text, fileNameMask, sn, RootDir, null){ }

        public StringViewer(string caption, string text, string fileNameMask, string sn, string RootDir, StringViewer.delPrint PrintDelegate)
        {
            InitializeComponent();

            this.btnPrint.Text = Peldetix.Library.CE.Res.LibCERes.MB_btnPrint;
            this.btnClose.Text = Peldetix.Library.CE.Res.LibCERes.MB_btnOK;
            this.btnSave.Text = Peldetix.Library.CE.Res.LibCERes.MB_btnSaveUSB;

            txtInfo.Text     = text;
            lblTitle.Text    = caption;
            FileNameMask     = fileNameMask;
            this.SN          = sn;
            this.RootDir     = RootDir;

            // The print button is shown only when a delegate is supplied.
            if (PrintDelegate != null)
            {
                PrintString = PrintDelegate;
                btnPrint.Visible = true;
            }
            else
            {
                btnPrint.Visible = false;
            }
        }

        #endregion -------------- Methods ------------------------------------

        #region -------------- Events ---------------------------------------

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            Close();
            // DialogResult is set after Close has already been called.
            DialogResult = DialogResult.OK;
        }

        private void btnPrint_Click(object sender, System.EventArgs e)
        {
            // Any exception thrown by the delegate is silently ignored.
            try
            {
                if (PrintString != null)
                    PrintString(txtInfo.Text);
            }
            catch
            {
            }
        }

        private void btnSafe_Click(object sender, System.EventArgs e)
        {
            // SaveString shows its own messages, and its returned path is discarded here.
            StringSaver.SaveString(RootDir, @"Peldetix\logs\", FileNameMask, txtInfo.Text, SN);
        }
        #endregion -------------- Events ---------------------------------------

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txtInfo;
		private System.Windows.Forms.Panel pnlCmdButton;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnPrint;

        #region -------------- Private Members ------------------------------

        /// <summary>
        /// Values kept from the constructor for the save button.
        /// </summary>
        private string FileNameMask;
        private string SN;
        private string RootDir;
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Lays out a 320x240 client area. The title and text placeholders are replaced by the
		/// constructor.
		/// </summary>
		private void InitializeComponent()
		{
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.pnlCmdButton = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlCmdButton.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtInfo
            // 
            this.txtInfo.BackColor = System.Drawing.Color.White;
            this.txtInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtInfo.Font = new System.Drawing.Font("Courier New", 8F, System.Drawing.FontStyle.Regular);
            this.txtInfo.ForeColor = System.Drawing.Color.Black;
            this.txtInfo.Location = new System.Drawing.Point(3, 27);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtInfo.Size = new System.Drawing.Size(315, 184);
            this.txtInfo.TabIndex = 0;
            this.txtInfo.Text = "Info";
            // 
            // pnlCmdButton
            // 
            this.pnlCmdButton.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pnlCmdButton.Controls.Add(this.btnSave);
            this.pnlCmdButton.Controls.Add(this.btnPrint);
            this.pnlCmdButton.Controls.Add(this.btnClose);
            this.pnlCmdButton.Location = new System.Drawing.Point(0, 209);
            this.pnlCmdButton.Name = "pnlCmdButton";
            this.pnlCmdButton.Size = new System.Drawing.Size(320, 31);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(3, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 26);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Safe USB";
            this.btnSave.Click += new System.EventHandler(this.btnSafe_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(84, 3);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(75, 26);
            this.btnPrint.TabIndex = 1;
            this.btnPrint.Text = "btnPrint";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(242, 2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 26);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panel1.Controls.Add(this.lblTitle);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(320, 25);
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblTitle.Location = new System.Drawing.Point(7, 4);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(312, 19);
            this.lblTitle.Text = "Title";
            // 
            // StringViewer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlCmdButton);
            this.Controls.Add(this.txtInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.FullScreen = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StringViewer";
            this.Text = "SysInfo";
            this.pnlCmdButton.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion
		#endregion



	}
}
