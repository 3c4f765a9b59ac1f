/*
 * Single-instance status pop-up with a bold title and one or two text lines. GetInstance returns
 * the live window or builds a new one, and callers set Title, Line1, Line2 and NoOfLines. The
 * window has no control box and a manual start position, so the caller places and hides it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.WR50
{
    /// <summary>
    /// Kleines Statusfenster während Laden, Entladen und Stromwechsel: Titel und bis zu zwei
    /// Zeilen (z.B. der aktuelle Prüfstrom). Eine Instanz, die nur ein- und ausgeblendet wird.
    /// </summary>
    public class StatusChDis : PopUpForm
    {
        /// <summary>
        /// Sole instance, replaced by GetInstance only once it is null or disposed.
        /// </summary>
        private static StatusChDis _this = null;

        private Label lblTitle;
        private Label lblLine1;
        private Label lblLine2;
        /// <summary>
        /// Kept at 1 or 2 by the NoOfLines setter.
        /// </summary>
        private int _NoOfLines = 1;

        private StatusChDis()
        {
            this.lblTitle = new Label();
            this.lblLine1 = new Label();
            this.lblLine2 = new Label();
            this.SuspendLayout();

            this.lblTitle.Font = new Font("Tahoma", 11F, FontStyle.Bold);
            this.lblTitle.Location = new Point(2, 4);
            this.lblTitle.Size = new Size(136, 20);
            this.lblTitle.TextAlign = ContentAlignment.TopCenter;

            this.lblLine1.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            this.lblLine1.Location = new Point(2, 26);
            this.lblLine1.Size = new Size(136, 20);
            this.lblLine1.TextAlign = ContentAlignment.TopCenter;

            this.lblLine2.Font = new Font("Tahoma", 10F, FontStyle.Regular);
            this.lblLine2.Location = new Point(2, 48);
            this.lblLine2.Size = new Size(136, 18);
            this.lblLine2.TextAlign = ContentAlignment.TopCenter;

            // Overwritten right after by the NoOfLines setter, which also hides line two.
            this.ClientSize = new Size(140, 50);
            this.ControlBox = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblLine1);
            this.Controls.Add(this.lblLine2);
            this.Name = "StatusChDis";
            this.StartPosition = eStartPosition.Manual;
            this.ResumeLayout(false);
            NoOfLines = 1;
        }

        public static StatusChDis GetInstance()
        {
            if (_this == null || _this.IsDisposed)
                _this = new StatusChDis();
            return _this;
        }

        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        public string Line1
        {
            get { return lblLine1.Text; }
            set { lblLine1.Text = value; }
        }

        public string Line2
        {
            get { return lblLine2.Text; }
            set { lblLine2.Text = value; }
        }

        /// <summary>
        /// Anzahl der Zeilen unter dem Titel (1 oder 2); die Fensterhöhe folgt.
        /// </summary>
        public int NoOfLines
        {
            get { return _NoOfLines; }
            set
            {
                // Clamps into 1..2, e.g. 0 gives 1 and 5 gives 2; height 50 ends just below line
                // one (26 + 20 = 46), height 70 also holds line two (48 + 18 = 66).
                _NoOfLines = Math.Max(1, Math.Min(2, value));
                // Line two is hidden rather than cleared, so its text returns when the count goes
                // back to 2.
                lblLine2.Visible = _NoOfLines > 1;
                this.ClientSize = new Size(140, _NoOfLines > 1 ? 70 : 50);
            }
        }
    }
}
