/*
 * Draws a battery gauge control that shows a level bar, a red, yellow or green level color, and a
 * power-plug symbol depending on the current symbol value. OnPaint sizes every shape from the
 * control height, computes the inner rectangle that CountCurrent later uses to drop sub-pixel
 * changes, and picks what to draw per symbol. While charging, a one-second timer steps a separate
 * counter from 10 to 100 and repaints only the battery area, giving a filling animation. The
 * border and plug colors follow the configured header text color, which is refreshed through a
 * config change event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Color = System.Drawing.Color;
using Peldetix.Controls;


namespace Peldetix.Library.CE.Controls
{
    public class BatterySymbol : Control
    {
        private Color colHeaderText;
        const int _CountMax = 100;
        const int _CountCritical = 40;
        const int _CountError = 20;
        const int _CountMin = 0;
        const int _BatteryChargeStep = 10;
        const int _BatteryChargeInterval = 1000;
        /// <summary>
        /// Drives the animated fill width for Charging and unknown symbols, cycling 10, 20, … 100,
        /// then back to 10.
        /// </summary>
        private int _BatteryChargeCounter = _BatteryChargeStep;
        int _CountCurrent;
        eBatterySymbol _symbol;
        eBatterySymbol _lastSymbol;
        Timer ChargeTicker = new Timer();

        Color _colorBatCritical = Color.Yellow;
        Color _colorBatError = Color.Red;
        Color _colorBatNormal = Color.Green;
        Color _colorBatBorder;
        Color _colorNetSymbol = Color.Black;
        Color _colorBG = Color.LightGray;
        Rectangle rectBatInside;
        Rectangle rectMainPlug;
        Rectangle rectFirstPlug;
        Rectangle rectCable;
        Rectangle rectSecPlug;
        Rectangle ellipse1;
        Rectangle ellipse2;

        /// <summary>
        /// The control starts hidden until CurrentSymbol is set to something other than None. It
        /// subscribes to header text color changes so that later paints use the new color.
        /// </summary>
        public BatterySymbol()
        {
            ChargeTicker.Interval = _BatteryChargeInterval;
            ChargeTicker.Tick += new EventHandler(ChargeTicker_Tick);
            Visible = false;
            colHeaderText = Settings.Config._config.ColorHeaderText.Value;
            Settings.Config._config.ColorHeaderText.OnChange += new Settings.delOnChange(ColorHeaderText_OnChange);
        }

        void ColorHeaderText_OnChange(Settings.Cfg cfg)
        {
            colHeaderText = Settings.Config._config.ColorHeaderText.Value;
        }
        
        public int CountCurrent
        {
            get { return _CountCurrent; }
            set
            {
                // Until the first paint sets rectBatInside, Width is 0 and the value is stored as
                // given. After that, a change smaller than one pixel's worth is dropped,
                // e.g. width 50 needs a difference above 100/50 = 2.
                if (rectBatInside.Width <= 0)
                    _CountCurrent = value;
                else
                {
                    // The threshold uses integer division, so a width above 100 gives 0 and then
                    // any change at all causes a repaint.
                    if (Math.Abs(value - _CountCurrent) > (_CountMax / rectBatInside.Width))
                    {
                        _CountCurrent = value;
                        Invalidate();
                    }
                }
            }
        }

        public eBatterySymbol CurrentSymbol
        {
            get { return _symbol; }
            // A change of symbol forces an immediate Refresh and records it in _lastSymbol.
            // Visibility is set on every assignment, so None always hides the control.
            set
            {
                _symbol = value;

                if (_symbol != _lastSymbol)
                {
                    Refresh();
                    Visible = _symbol == eBatterySymbol.None ? false : true;
                    _lastSymbol = _symbol;
                }

                Visible = value == eBatterySymbol.None ? false : true;
            }
        }

        /// <summary>
        /// Lays out the plug symbol around Center in multiples of faktor, e.g. faktor 1 and Center
        /// (27, 15) put the main plug at (22, 10) with size 7×10. It fills fields that OnPaint
        /// reuses, so it runs only while rectMainPlug is still empty.
        /// </summary>
        private void calcNet(int faktor, Point Center)
        {
            //       \/   Plug
            //        /\/ Kabel 
            //        /\
            //       /  \



            //            ---|---
            //       /\  |   |   |  /\
            // _    |  | O | O | O |  |     Kabel _
            // _    |  | O | O | O |  |
            //       \/  |   |   |  \/
            //            ---|---

            // Kabel werden am ende gezeichnet
            rectMainPlug = new Rectangle();
            rectFirstPlug = new Rectangle();
            rectCable = new Rectangle();
            rectSecPlug = new Rectangle();

            // (X, Y, Width, Height)

            // Rectangle für Main Plug
            rectMainPlug.X = Center.X - 5 * faktor;
            rectMainPlug.Y = Center.Y - 5 * faktor;
            rectMainPlug.Width = 7 * faktor;
            rectMainPlug.Height = _BatteryChargeStep * faktor;

            // Rectangle für 1. Plug
            rectFirstPlug.X = Center.X - _BatteryChargeStep * faktor;
            rectFirstPlug.Y = Center.Y - 3 * faktor;
            rectFirstPlug.Width = 5 * faktor;
            rectFirstPlug.Height = 2 * faktor;

            // Rectangle für Kabel
            rectCable.X = Center.X;
            rectCable.Y = Center.Y - 2 * faktor;
            rectCable.Width = _BatteryChargeStep * faktor;
            rectCable.Height = 4 * faktor;

            // Rectangle für 2. Plug
            rectSecPlug.X = Center.X - _BatteryChargeStep * faktor;
            rectSecPlug.Y = Center.Y + 1 * faktor;
            rectSecPlug.Width = 5 * faktor;
            rectSecPlug.Height = 2 * faktor;

            //+Ellipse für Cable Plug
            ellipse1 = new Rectangle();
            ellipse1.X = Center.X - 1 * faktor - 1;
            ellipse1.Y = Center.Y - 1 * faktor - 1;
            ellipse1.Width = 6 * faktor;
            ellipse1.Height = ellipse1.Width;

            //+ Ellipse für Connect Plug
            ellipse2 = new Rectangle();
            ellipse2.X = Center.X - 1 * faktor - 1;
            ellipse2.Y = rectMainPlug.Y;
            ellipse2.Width = 6 * faktor;
            ellipse2.Height = ellipse2.Width;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Create graphics object for drawing.
            Graphics g = CreateGraphics();
            Color parent = Parent.BackColor;

            _colorBG = parent;
            _colorBatBorder = colHeaderText;

            _colorNetSymbol = _colorBatBorder;

            // set color
            BackColor = _colorBG;

            bool bAC = false;
            bool bPower = false;
            bool bDrawBat = false;
            int WidthModifier = _CountCurrent;


            // The scale factor is the height over 30, rounded: height 30 gives 1 and 60 gives 2;
            // 45 gives 1.5, which Math.Round takes to 2.
            double dHeight = Convert.ToDouble(this.Height) / 30;
            int iKalibrierung = Convert.ToInt32(Math.Round(dHeight));



            // Usage of battery:
            rectBatInside = new Rectangle();
            rectBatInside.X = 1;
            rectBatInside.Y = 1;
            // Space is kept on the right for the terminal nub, 4 × scale wide. For example, width
            // 60 and height 30 give scale 1 and an inner rectangle of 53×27 at (1, 1).
            rectBatInside.Width = base.Width - rectBatInside.X - 2 - 4 * iKalibrierung;
            rectBatInside.Height = base.Height - 3;


            Point Center = new Point(rectBatInside.X + rectBatInside.Width / 2, base.Height / 2);

            // PS and Aux draw a full bar with a plug. Battery draws the real level with level
            // colors. Charging animates with the plug. None draws nothing. Any other symbol
            // animates without a plug, and its timer is turned off again on the first tick.
            switch (CurrentSymbol)
            {
                case eBatterySymbol.PS:
                case eBatterySymbol.Aux:
                    bAC = true;
                    bPower = true;
                    WidthModifier = _CountMax;
                    bDrawBat = true;
                    break;
                case eBatterySymbol.Battery:
                    bAC = true;
                    break;
                case eBatterySymbol.Charging:
                    bAC = true;
                    bPower = true;
                    bDrawBat = true;
                    WidthModifier = _BatteryChargeCounter;
                    ChargeTicker.Enabled = true;
                    break;
                case eBatterySymbol.None:
                    break;
                default:
                    bAC = true;
                    bDrawBat = true;
                    WidthModifier = _BatteryChargeCounter;
                    ChargeTicker.Enabled = true;
                    break;
            }
            if (bAC)
            {
                Color batetyColor = _colorBatNormal;

                // Level colors apply only to the Battery case; there ≤20 gives red, 21–40 yellow,
                // and higher green. Every drawn or animated case stays green.
                if (!bDrawBat)
                {
                    if (CountCurrent <= _CountError)
                        batetyColor = _colorBatError;
                    else if (CountCurrent <= _CountCritical)
                        batetyColor = _colorBatCritical;
                }
                // Innerer Battery Rect
                Rectangle rectBatterieIE = new Rectangle();
                rectBatterieIE.X = rectBatInside.X;
                rectBatterieIE.Y = rectBatInside.Y;
                // The fill width is scaled by a percentage, e.g. width 53 with a level of 40 gives
                // 53 × 40 / 100 = 21 pixels. Multiplying before dividing keeps integer precision.
                rectBatterieIE.Width = rectBatInside.Width * WidthModifier / _CountMax;
                rectBatterieIE.Height = rectBatInside.Height;

                g.FillRectangle(new SolidBrush(_colorBG), rectBatInside);
                g.FillRectangle(new SolidBrush(batetyColor), rectBatterieIE);

                Pen pen = new Pen(_colorNetSymbol);
                pen.Width = 2;
                g.DrawRectangle(pen, rectBatInside);

                // Outside

                Rectangle rectBatPlugOut = new Rectangle(this.Width - (iKalibrierung * 4), this.Height / 2 - (_BatteryChargeStep / 2) * iKalibrierung, iKalibrierung * 4, _BatteryChargeStep * iKalibrierung);
                g.FillRectangle(new SolidBrush(_colorNetSymbol), rectBatPlugOut);
            }
            if (bPower)
            {
                // The plug geometry is computed on the first power paint and then cached in the
                // fields.
                if (rectMainPlug == Rectangle.Empty)
                {
                    calcNet(iKalibrierung, Center);
                }

                Brush br = new SolidBrush(_colorNetSymbol);
                g.FillRectangle(br, rectMainPlug);
                g.FillRectangle(br, rectFirstPlug);
                g.FillRectangle(br, rectSecPlug);
                g.FillRectangle(br, rectCable);
                g.FillEllipse(br, ellipse1);
                g.FillEllipse(br, ellipse2);
            }

            g.Dispose();

            base.OnPaint(e);
        }

        private void ChargeTicker_Tick(object sender, EventArgs e)
        {
            if (this.CurrentSymbol == eBatterySymbol.Charging)
            {

                // At 90 the counter still advances to 100; at 100 the test fails and it wraps to
                // 10. Only the battery rectangle is invalidated, so the rest of the control isn't
                // redrawn.
                if (_BatteryChargeCounter <= 100 - _BatteryChargeStep)
                {
                    _BatteryChargeCounter += _BatteryChargeStep;
                }
                else
                {
                    _BatteryChargeCounter = _BatteryChargeStep;
                }

                Invalidate(rectBatInside);
            }
            else
            {
                // The timer turns itself off once the symbol leaves Charging. OnPaint enables it
                // again if an animated case is painted.
                ChargeTicker.Enabled = false;
            }
        }
    }
}
