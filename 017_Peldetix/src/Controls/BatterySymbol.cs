/*
 * Draws a battery or mains-power icon whose inner fill shows a 0–100 level, with a plug figure for
 * power-supply and charging states. CurrentSymbol selects what OnPaint draws and hides the control
 * for None, while CountCurrent and BlinkBattery supply the level and the blink request. OnResize
 * derives a scale factor from the height that sizes the battery tip and the plug. A one-second
 * Windows Forms timer is switched on by OnPaint and off by its own tick handler; it toggles the
 * blink phase and steps the charging animation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Library.CE.Settings;

namespace Peldetix.Controls
{
	// eBatterySymbol: dieselbe Aufzählung steht in 009 src/eBatterySymbol.cs, das Peldetix.Library.CE mitbaut.
	/// <summary>
	/// Power supply and charging display
	/// </summary>
	public class BatterySymbol : System.Windows.Forms.Control
	{
		/// <summary>
		/// Level thresholds on the 0–100 scale: a level at or below 20 is filled red, at or below
		/// 40 orange, otherwise green.
		/// </summary>
		private const int _CountMax					= 100;
		private const int _CountCritical			=  40;
		private const int _CountError				=  20;
		private const int _CountMin					=   0;
		/// <summary>
		/// While charging, the fill advances by 10 percent per tick, one tick every 1000 ms, so a
		/// sweep from 10 to 100 takes ten seconds.
		/// </summary>
		private const int BATTERY_CHARGESTEP		=  10;
		private const int BATTERY_CHARGEINTERVAL	=1000;

		private bool _BlinkBattery;

		private Config _config;

        private int _CountCurrent;

		//Current "BatSymbol" zur Anzeige der Variablen in dieser klasse
		private eBatterySymbol _symbol;
		private eBatterySymbol _lastSymbol;

		//Konstanten zum Zeichnen des Batterie-Symbols
		private Rectangle BatSpitz;

		private Rectangle rectBatInside;

		#region Rectangles
		private Rectangle rectMainPlug;
		private Rectangle rectFirstPlug;
		private Rectangle rectCable;
		private Rectangle rectSecPlug;
		private Rectangle ellipse1;
		private Rectangle ellipse2;
		#endregion

		/// <summary>
		/// Drawing scale set in OnResize: the height divided by 30 and rounded, so a control 60
		/// pixels high gives 2.
		/// </summary>
		private int faktor;

		/// <summary>
		/// Blink phase, flipped on each timer tick; while BlinkBattery is set, the battery is drawn
		/// only when this is true.
		/// </summary>
		private bool blink;

		private Timer ChargeTicker = new Timer();

		private int _BatteryChargeCounter=BATTERY_CHARGESTEP;
        private Color _colorBatCritical = Color.Orange;
        private Color _colorBatError = Color.Red;
        private Color _colorBatNormal = Color.Green;
        private Color _colorNetSymbol = Color.Black;
        private Color _colorBG = Color.LightGray;
        private Color _colorBatBorder = Color.Black;

        /// <summary>
        /// Create a new instance
        /// </summary>
        public BatterySymbol()
            : base()
        {
            //Input-Timer initialisieren


            ChargeTicker.Interval = BATTERY_CHARGEINTERVAL;
            ChargeTicker.Tick += new EventHandler(ChargeTicker_Tick);
			//Farben fürs Batterie-Symbole initialisieren

            _config = Config._config;
            RefreshColor();
			//Control Versteckt halten
			Visible = false;
		}
        private void RefreshColor()
        {
        }

        /// <summary>
        /// If true, a battery is empty and blinks red
        /// </summary>
        public bool BlinkBattery
        {
            get
            {
                return _BlinkBattery;
            }
            set
            {
                _BlinkBattery = value;
                Invalidate(rectBatInside);
            }
        }

        /// <summary>
        /// The current battery percent value
        /// </summary>
		public int CountCurrent
		{
			set
			{
				// Until a first paint has given rectBatInside a width, values are stored as given.
				if (rectBatInside.Width <= 0)
				{
					_CountCurrent = value;
				}
				else
				{
					// A new value is stored and repainted only if it differs from the stored one
					// by more than the level one pixel of fill stands for. With an inner width of
					// 50, 100 / 50 = 2, so going from 40 to 42 is dropped, while 40 to 43
					// repaints. From a width of 101 up the integer quotient is 0, and any change
					// repaints.
					if (Math.Abs(value - _CountCurrent) > _CountMax / rectBatInside.Width)
					{
						_CountCurrent = value;
						Invalidate();
					}
				}
			}
			get
			{
				return _CountCurrent;
			}
		}

        /// <summary>
        /// The current symbol, that should be dispolayed
        /// </summary>
		public eBatterySymbol CurrentSymbol
		{
			get
			{
				return _symbol;
			}
			set
			{
				_symbol = value;
				// Refresh paints at once, and only when the symbol really changes; None hides the
				// control whether or not it changed.
				if (_symbol != _lastSymbol)
				{
					Refresh();
					Visible = (_symbol != eBatterySymbol.None);
					_lastSymbol = _symbol;
				}
                Visible = (value != eBatterySymbol.None);
            }
        }

        /// <summary>
        /// Builds the plug figure around Center with every size a multiple of faktor: a main block,
        /// two prongs to its left, a cable to its right and two circles. With faktor 1 and Center
        /// (27, 15) the main block is (22, 10, 7, 10) and the cable is (27, 13, 10, 4).
        /// </summary>
        private void calcNet(int faktor, Point Center)
        {
            //Rectangles definieren
            rectMainPlug = new Rectangle();
            rectFirstPlug = new Rectangle();
            rectCable = new Rectangle();
            rectSecPlug = new Rectangle();
            ellipse1 = new Rectangle();
            ellipse2 = new Rectangle();

            //Rectangle für den Stecker berechen
            rectMainPlug.X = Center.X - (5 * faktor);
            rectMainPlug.Y = Center.Y - (5 * faktor);
            rectMainPlug.Width = 7 * faktor;
            rectMainPlug.Height = 10 * faktor;

            //Erstes Teilstück vom 2. Stecker
            rectFirstPlug.X = Center.X - (10 * faktor);
            rectFirstPlug.Y = Center.Y - (3 * faktor);
            rectFirstPlug.Width = 5 * faktor;
            rectFirstPlug.Height = 2 * faktor;

            //Kabel
            rectCable.X = Center.X;
            rectCable.Y = Center.Y - (2 * faktor);
            rectCable.Width = 10 * faktor;
            rectCable.Height = 4 * faktor;

            //Zweiter Stecker
            rectSecPlug.X = Center.X - (10 * faktor);
            rectSecPlug.Y = Center.Y + (1 * faktor);
            rectSecPlug.Width = 5 * faktor;
            rectSecPlug.Height = 2 * faktor;

            //Ellipsen zeichnen
            ellipse1.X = Center.X - faktor-1;
            ellipse1.Y = Center.Y - faktor - 1;
            ellipse1.Width = 6 * faktor;
            ellipse1.Height = ellipse1.Width;

            ellipse2.X = Center.X - faktor-1;
            ellipse2.Y = rectMainPlug.Y;
            ellipse2.Width = 6 * faktor;
            ellipse2.Height = ellipse2.Width;
        }

        /// <summary>
        /// Controls the resize behaviour
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            // Height over 30 is rounded to the nearest integer, with midpoints going to the even
            // one. The tip is a block 4 by 10 faktor at the right edge, centred vertically, so
            // height 30 and width 60 give faktor 1 and a tip at (56, 10, 4, 10).
            faktor = Convert.ToInt32(Math.Round(((float)this.Height / 30)));

            //RechteckObere rechte Ecke
            BatSpitz = new Rectangle(Width - (4 * faktor), Height / 2 - (5 * faktor), 4 * faktor, 10 * faktor);

            base.OnResize(e);

        }

        /// <summary>
        /// Control the paint behaviour
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
		{
			// The control must have a Parent when it paints, because it takes the parent's
			// background colour as its own on every paint.
			using (Graphics g = this.CreateGraphics())
			{
				Color c = this.Parent.BackColor;
                _colorBG = c;
				BackColor = _colorBG;
				bool DrawBattery = false;
				bool DrawNet = false;
				bool OwnColor = false;
				int PercentValue = _CountCurrent;

                rectBatInside = default(Rectangle);
				rectBatInside.X = 1;
				rectBatInside.Y = 1;
				// The inner width leaves one pixel on the left, two on the right and 4*faktor for
				// the tip, so width 60 with faktor 1 gives 53; a height of 30 gives an inner
				// height of 27.
				rectBatInside.Width = (Width - rectBatInside.X - 2 - (4 * faktor));//Rectangle initialisieren
				rectBatInside.Height = Height - 3;


				//Der Mittelpunkt des Netzsymbols - rechts neben der Batterie
				Point NetCenter = new Point(rectBatInside.X + rectBatInside.Width / 2, Height / 2);
				//Der Wert zwischen 0 - 100,welcher die Füllung der Batterie im Akku-Symbol wiederspiegelt

				//Füllstandsanzeige in der Batterie
				switch (CurrentSymbol)
				{
                    case eBatterySymbol.PS:
                    case eBatterySymbol.Aux:
                        DrawBattery = true;
						DrawNet = true;
						PercentValue = _CountMax;
						OwnColor = true;
						break;
					case eBatterySymbol.Battery:
						// The battery is drawn and left out on alternate ticks through blink.
						if (BlinkBattery)
						{
							// Enabling the timer keeps the ticks coming that flip blink; without
							// BlinkBattery the timer is stopped and the control made visible.
							DrawBattery = blink;
							ChargeTicker.Enabled = true;
						}
						else
						{
							DrawBattery = true;
							ChargeTicker.Enabled = false;
							Visible = true;
						}
						break;
					case eBatterySymbol.Charging:
						DrawBattery = true;
						OwnColor = true;
						DrawNet = true;
						// Charging fills to the animation counter rather than to CountCurrent, and
						// always in the normal colour.
						PercentValue = _BatteryChargeCounter;
						ChargeTicker.Enabled = true;
						break;
					case eBatterySymbol.None:
						break;
					// Any other symbol draws the battery and the plug at the animation level, but
					// the colour still follows CountCurrent, and the tick handler turns the timer
					// off again for such symbols.
					default:
						DrawBattery = true;
						DrawNet = true;
						PercentValue = _BatteryChargeCounter;
						ChargeTicker.Enabled = true;
						break;
				}
				if (DrawBattery)
				{
					Color FillColor = _colorBatNormal;

					// Colour comes from CountCurrent even where the fill width uses another value:
					// 20 gives red, 35 orange and 41 green.
					if (OwnColor == false)
					{
						if (CountCurrent <= _CountError)
						{
							FillColor = _colorBatError;
						}
						else
						{
							if (CountCurrent <= _CountCritical)
							{
								FillColor = _colorBatCritical;
							}
						}
					}
                    //Zeichnen der Batterie
                    Rectangle ResultBat=new Rectangle();
                    ResultBat.X = rectBatInside.X;
                    ResultBat.Y = rectBatInside.Y;
				    // Integer arithmetic: an inner width of 53 at 40 percent gives 53 * 40 / 100 =
				    // 21 pixels.
				    ResultBat.Width = rectBatInside.Width * PercentValue / _CountMax;
				    ResultBat.Height = rectBatInside.Height;
                    using (SolidBrush back = new SolidBrush(_colorBG))
                    {
                        // Clearing the inner area first lets a lower level cover a wider fill
                        // drawn before.
                        g.FillRectangle(back, rectBatInside);
                    }

                    using (SolidBrush BatteryFillColor = new SolidBrush(FillColor))
                    {
                        g.FillRectangle(BatteryFillColor, ResultBat);
                    }


                    Pen BatOutsideBordercolor = new Pen(_colorBatBorder)
                    {
                        Width = 2
                    };
                    g.DrawRectangle(BatOutsideBordercolor, rectBatInside);

                    using (SolidBrush brush = new SolidBrush(_colorBatBorder))
                    {
                        //Die obere rechte Ecke des Batteriesymbols füllen
                        g.FillRectangle(brush, BatSpitz);
                    }
                }
				if (DrawNet)
				{
					using (Brush p = new SolidBrush(_colorNetSymbol))
					{
						// The plug geometry is computed on the first paint that needs it and kept
						// from then on, so later changes of faktor or size do not move it.
						if (rectMainPlug == Rectangle.Empty)
						{
							calcNet(faktor, NetCenter);
						}
						g.FillRectangle(p, rectMainPlug);
						g.FillRectangle(p, rectFirstPlug);
						g.FillRectangle(p, rectSecPlug);
						g.FillRectangle(p, rectCable);
						g.FillEllipse(p, ellipse1);
						g.FillEllipse(p, ellipse2);
					}
				}
			}
			base.OnPaint(e);

		}

		private void ChargeTicker_Tick(object sender, EventArgs e)
		{
			// Each tick flips the blink phase; while charging it also advances the level and wraps
			// around, so 90 becomes 100 and 100 becomes 10.
			blink = !blink;
			if (CurrentSymbol == eBatterySymbol.Charging)
			{
				if (_BatteryChargeCounter <= 90)
				{
					_BatteryChargeCounter += BATTERY_CHARGESTEP;
				}
				else
				{
					_BatteryChargeCounter = BATTERY_CHARGESTEP;
				}
				Invalidate(rectBatInside);
			}
			else
			{
				// Outside charging the timer stays on only for a blinking battery; any other state
				// stops it until OnPaint enables it again.
				if (CurrentSymbol == eBatterySymbol.Battery)
				{
					if (BlinkBattery)
					{
						Invalidate(rectBatInside);
					}
					else
					{
						ChargeTicker.Enabled = false;
					}
				}
				else
				{
					ChargeTicker.Enabled = false;
				}
			}
		}
    }
}
