/*
 * Runs a one-shot programming session as soon as the form loads. The user picks a .mot or .a20
 * firmware file, and its name selects the target board. A MainForm is then shown, told to Program
 * and closed, and this form closes itself. Cancelling the dialog, a missing file or an
 * unrecognized name closes the form without programming.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Peldetix.Device.Driver.Flash;

namespace TinyFlashLoaderDev
{
    public class StartForm : Form
    {
        private IContainer components;

        public StartForm()
        {
            InitializeComponent();
        }

        private void StartForm_Load(object sender, EventArgs e)
        {
            String s = Assembly.GetExecutingAssembly().GetName().CodeBase;

            String fPath = Path.GetDirectoryName(s);

            List<String> FilesChecked = new List<String>();

            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "Firmware(*.mot)|*.mot|Firmware(*.a20)|*.a20";
            DialogResult result= fileDialog.ShowDialog();
            // Any other dialog result continues with the chosen file.
            if (result== DialogResult.Abort || result== DialogResult.Cancel)
            {
                Close();
                return;
            }
            FilesChecked.Clear();
            FilesChecked.Add(fileDialog.FileName);


            if (File.Exists(FilesChecked[0]))												//File existsiert?
            {
                TargetController.eTargetBoard eTB;
                string COM = "COM1";
                // The board is chosen by the first of these substrings found in the full path,
                // checked in this order. Every recognized board uses COM2, so the COM1 default is
                // never passed on.
                if (FilesChecked[0].IndexOf("80041") >= 0)													// 80041A14B
                {
                    eTB = TargetController.eTargetBoard.WR14;
                    COM = "COM2";

                }
                else if (FilesChecked[0].IndexOf("80045") >= 0)								// 80045A12A
                {
                    eTB = TargetController.eTargetBoard.TRMarkIII;
                    COM = "COM2";

                }
                else if (FilesChecked[0].IndexOf("80059") >= 0)												// 80059A00C
                {
                    eTB = TargetController.eTargetBoard.CAPO25_Main;
                    COM = "COM2";
                }
                else if (FilesChecked[0].IndexOf("80100") >= 0)												// 80100A
                {
                    eTB = TargetController.eTargetBoard.CAPO25_Main;
                    COM = "COM2";
                }
                else if (FilesChecked[0].IndexOf("80061") >= 0)												// 80061B
                {
                    eTB = TargetController.eTargetBoard.CAPO25_OOC;
                    COM = "COM2";
                }
                else if (FilesChecked[0].IndexOf("80101") >= 0)												// 80101B
                {
                    eTB = TargetController.eTargetBoard.CAPO25_OOC;
                    COM = "COM2";
                }
                else if (FilesChecked[0].IndexOf("80066") >= 0)
                {
                    eTB = TargetController.eTargetBoard.CTT1;
                    COM = "COM2";
                }
                else if (FilesChecked[0].IndexOf("80102") >= 0)												// 80102A
                {
                    eTB = TargetController.eTargetBoard.CTT1;
                    COM = "COM2";
                }
                else
                {
                    Close();
                    return;
                }

                // The MainForm is shown, programmed and closed synchronously inside the Load
                // handler.
                MainForm frm = new MainForm(COM, eTB, FilesChecked[0]);
                frm.Show();
                frm.Program();
                frm.Close();
            }
            // This form closes both after programming and when the chosen file does not exist.
            Close();
        }
        /// <summary>
        /// Appends the files in dir that match mask; a missing directory or any exception leaves
        /// the list unchanged.
        /// </summary>
        private void SearchFiles(List<String> files, String dir, String mask)
        {
            try
            {
                if (Directory.Exists(dir))
                {
                    files.AddRange(Directory.GetFiles(dir, mask));
                }
            }
            catch { }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only sizes the form and wires the Load handler, where all the work happens.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(266, 164);
            this.Name = "StartForm";
            this.Text = "StartForm";
            this.Load += new EventHandler(this.StartForm_Load);
            this.ResumeLayout(false);
        }
    }
}
