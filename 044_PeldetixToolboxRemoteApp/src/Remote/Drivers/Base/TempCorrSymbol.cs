/*
 * Small WinForms control that draws a boxed T showing whether a value is temperature corrected; a
 * struck-through box means not corrected, drawn in red when inactive. A click flips an active
 * symbol between corrected and not corrected, and setting CurrentSymbol repaints only when the
 * value changes.
 */
namespace Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base {
    using System.Drawing;
    using System.Windows.Forms;

    public class TempCorrSymbol : Control
    {
        // Fields
        private Symbol _symbol;
        /// <summary>
        /// Starts at -1, outside the enum, so the first assignment to CurrentSymbol always
        /// repaints, even when it sets None.
        /// </summary>
        private Symbol _lastSymbol = ((Symbol) (-1));
        private Font FntArial;

        // Methods
        public TempCorrSymbol()
        {
            this.FntArial = new Font("Arial", 9f, FontStyle.Regular);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only the two active states toggle; None and the inactive symbol ignore clicks.
            if (this.CurrentSymbol == Symbol.ActiveValueCorr)
            {
                this.CurrentSymbol = Symbol.ActiveValueNotCorr;
            }
            else if (this.CurrentSymbol == Symbol.ActiveValueNotCorr)
            {
                this.CurrentSymbol = Symbol.ActiveValueCorr;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics graphics = base.CreateGraphics();
            if (this.CurrentSymbol != Symbol.None)
            {
                Pen pen;
                if (this.CurrentSymbol == Symbol.InactiveValueNotCorr)
                {
                    pen = new Pen(Color.Red);
                }
                else
                {
                    pen = new Pen(Color.Black);
                }
                Brush brush = new SolidBrush(pen.Color);
                Rectangle clientRectangle = base.ClientRectangle;
                // Shrunk by one so the right and bottom border lines fall inside the control; on a
                // 20 by 20 control the box spans 0 to 19.
                clientRectangle.Width--;
                clientRectangle.Height--;
                graphics.DrawRectangle(pen, clientRectangle);
                graphics.DrawString("T", this.FntArial, brush, (float) (clientRectangle.X + 1), (float) (clientRectangle.Y - 1));
                if ((this.CurrentSymbol == Symbol.ActiveValueNotCorr) || (this.CurrentSymbol == Symbol.InactiveValueNotCorr))
                {
                    // The two diagonals run corner to corner, striking out the T for both
                    // not-corrected states.
                    graphics.DrawLine(pen, 0, clientRectangle.Bottom, clientRectangle.Right, 0);
                    graphics.DrawLine(pen, 0, 0, clientRectangle.Right, clientRectangle.Bottom);
                }
            }
            graphics.Dispose();
        }

        // Properties
        public Symbol CurrentSymbol
        {
            get
            {
                return this._symbol;
            }
            set
            {
                this._symbol = value;
                if (this._symbol != this._lastSymbol)
                {
                    // Refresh repaints at once, before the new value is recorded as the last one.
                    this.Refresh();
                    this._lastSymbol = this._symbol;
                }
            }
        }

        // Nested Types
        public enum Symbol
        {
            None,
            InactiveValueNotCorr,
            ActiveValueCorr,
            ActiveValueNotCorr
        }
    }
}
