/*
 * Service screen for the base board's digital I/O. The two check boxes drive outputs Ext2 and
 * Flash on the current board as soon as they change. Read, which also runs once when the form is
 * built, shows Input1 and Input2. The board is fetched from ActualBoard.GetBoard on every action
 * rather than kept.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.BaseBoards;

namespace Peldetix.Firmware.WR50.Settings
{
    /// <summary>
    /// Service-Anzeige der digitalen Ein- und Ausgänge der Basiskarte: Eingänge 1/2 lesen,
    /// Ausgang Ext2 und Blinklicht schalten.
    /// </summary>
    public class DebugDIO : ExtendedForm
    {
        private Label lblInputs;
        private CheckBox chkExt2;
        private CheckBox chkFlash;
        private Button btnRead;
        private Button btnOK;

        public DebugDIO()
        {
            this.lblInputs = new Label();
            this.chkExt2 = new CheckBox();
            this.chkFlash = new CheckBox();
            this.btnRead = new Button();
            this.btnOK = new Button();
            this.SuspendLayout();
            this.lblInputs.Location = new Point(8, 8);
            this.lblInputs.Size = new Size(300, 40);
            this.chkExt2.Location = new Point(8, 60);
            this.chkExt2.Size = new Size(150, 24);
            this.chkExt2.Text = "Ext2";
            // Fires on every check-state change, including ones set from code; the boxes start
            // unchecked and are not read back from the board, so they show only what was last set
            // here.
            this.chkExt2.CheckStateChanged += delegate { ActualBoard.GetBoard.SetExt2(chkExt2.Checked); };
            this.chkFlash.Location = new Point(8, 90);
            this.chkFlash.Size = new Size(150, 24);
            this.chkFlash.Text = "Flash";
            this.chkFlash.CheckStateChanged += delegate { ActualBoard.GetBoard.SetFlash(chkFlash.Checked); };
            this.btnRead.Location = new Point(8, 200);
            this.btnRead.Size = new Size(90, 28);
            this.btnRead.Text = "Read";
            this.btnRead.Click += delegate { RefreshInputs(); };
            this.btnOK.Location = new Point(222, 200);
            this.btnOK.Size = new Size(90, 28);
            this.btnOK.Text = "OK";
            this.btnOK.DialogResult = DialogResult.OK;
            this.ClientSize = new Size(320, 240);
            this.Controls.Add(this.lblInputs);
            this.Controls.Add(this.chkExt2);
            this.Controls.Add(this.chkFlash);
            this.Controls.Add(this.btnRead);
            this.Controls.Add(this.btnOK);
            this.FullScreen = true;
            this.Name = "DebugDIO";
            this.Text = "DIO";
            this.ResumeLayout(false);
            // Filled once here; the label is a snapshot and changes only when Read is pressed.
            RefreshInputs();
        }

        private void RefreshInputs()
        {
            // Fetched again on each refresh, so a board swapped in ActualBoard is picked up on the
            // next Read.
            IBoard b = ActualBoard.GetBoard;
            lblInputs.Text = string.Format("Input1: {0}\r\nInput2: {1}", b.Input1, b.Input2);
        }
    }
}
