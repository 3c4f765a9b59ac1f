/*
 * Paints a gray bar with three horizontal lines placed from Marker and the control height at the
 * moment Marker is set; setting Value repaints only when the value changes.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing;



namespace Peldetix.Controls
{
    public class CurrentBar : System.Windows.Forms.Control
    {

        private int _Value = 0;
        private int _Marker= 0;
        private int _M105= 0;
        private int _M100 = 0;
        private int _M095= 0;
        /// <summary>
        /// Starts at -1, so the first Value, even 0, triggers a repaint.
        /// </summary>
        private int _lastValue = -1;

        public CurrentBar()
            
        {
            Marker = 110;
           

        }
        public int Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
                if (_Value != _lastValue)
                {
                    Refresh();
                    _lastValue = _Value;
                }
            }
        }
        public int Marker
        {
            get
            {
                return _Marker;
            }
            set
            {
                _Marker = value;
                int factor;
                int temp1;

                // The middle line lies at height minus height*100/Marker, and the other two lie
                // height*5/Marker above and below it: height 110 with Marker 110 gives 10, 15 and
                // 5. Marker 0 throws DivideByZeroException, and a later resize does not move the
                // lines.
                factor = this.ClientRectangle.Height * 5 / _Marker;
                temp1 = this.ClientRectangle.Height * 100 / _Marker;
                _M105 = this.ClientRectangle.Height - temp1 + factor;
                _M100 = this.ClientRectangle.Height - temp1;
                _M095 = this.ClientRectangle.Height - temp1 - factor;
                this.Refresh();
            }
        }

       
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Each paint resets the background to gray and draws the lines through a separately
            // created Graphics.
            BackColor = Color.Gray;
            Graphics gResistanceControl = CreateGraphics();
            
            Pen pen = new Pen(Color.Black);
            gResistanceControl.DrawLine(pen, 0, _M100, base.ClientRectangle.Right, _M100);
            gResistanceControl.DrawLine(pen, 0, _M105, base.ClientRectangle.Right, _M105);
            gResistanceControl.DrawLine(pen, 0, _M095, base.ClientRectangle.Right, _M095);

            gResistanceControl.Dispose();

        }

    }





}
