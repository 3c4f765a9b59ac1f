/*
 * Draws a temperature-correction indicator as a framed " T". It is red in the inactive uncorrected
 * state and black otherwise, and is crossed out when the value is not corrected. Setting
 * CurrentSymbol repaints only when the value changes. A mouse click toggles only between the two
 * active states.
 */
namespace Peldetix.Firmware.WR50
{
    using System.Drawing;
    using System.Windows.Forms;

    public class TempCorrSymbol : Control
    {
        public TempCorrSymbol()
        {
  
        }
        private Symbol _symbol;
        /// <summary>
        /// -1 matches no Symbol member, so the first assignment, even to None, always triggers a
        /// Refresh.
        /// </summary>
        private Symbol _lastSymbol = (Symbol)(-1);
        private Font FntArial = new Font("Arial", 10, FontStyle.Regular);

        public Symbol CurrentSymbol
        {
            get { return _symbol; }
            set
            {
                _symbol = value;
                if (_symbol != _lastSymbol)
                {
                    Refresh();
                    _lastSymbol = _symbol;
                }
            }

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Config cfg = Config.GetInstance;

            Graphics gr = CreateGraphics();
            BackColor = cfg.ColorPanel.Value;             
            

            if (CurrentSymbol != Symbol.None)
            {
                Pen symbolPen;
                if (CurrentSymbol == Symbol.InactiveValueNotCorr) symbolPen = new Pen(Color.Red);
                else symbolPen = new Pen(Color.Black);                

                Brush symbolBrush = new SolidBrush(symbolPen.Color);
                Rectangle tempRect = ClientRectangle;
                // DrawRectangle covers Width+1 by Height+1 pixels, so a 20x20 control gets a 19x19
                // rectangle spanning pixels 0..19 and its right and bottom edges stay visible.
                tempRect.Width -= 1;
                tempRect.Height -= 1;
                gr.DrawRectangle(symbolPen, tempRect);//draw Rectangle
                gr.DrawString(" T", FntArial, symbolBrush, tempRect);
                if (CurrentSymbol == Symbol.ActiveValueNotCorr || CurrentSymbol == Symbol.InactiveValueNotCorr)
                {
                    // The two corner-to-corner diagonals form an X over the symbol.
                    gr.DrawLine(symbolPen, 0, tempRect.Bottom, tempRect.Right, 0);
                    gr.DrawLine(symbolPen, 0, 0, tempRect.Right, tempRect.Bottom);
                }                

            }


            gr.Dispose(); 
        }
    
        public enum Symbol
        {
            None = 0,
            InactiveValueNotCorr,
            ActiveValueCorr,
            ActiveValueNotCorr              
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // None and InactiveValueNotCorr are left unchanged by clicks.
            if (CurrentSymbol == Symbol.ActiveValueCorr) CurrentSymbol = Symbol.ActiveValueNotCorr;
            else if (CurrentSymbol == Symbol.ActiveValueNotCorr) CurrentSymbol = Symbol.ActiveValueCorr;           
        }

    }
}
