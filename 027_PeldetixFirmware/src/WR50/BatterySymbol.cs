/*
 * Draws a battery gauge whose fill width follows a count from 0 to 100, with a plug shape drawn
 * over it for mains or charging states. Callers set CountCurrent and CurrentSymbol, and both
 * setters trigger repaints. OnPaint works out the inner rectangle and scale from the control size
 * on every paint. For Charging, OnPaint starts ChargeTicker, whose ticks step a separate counter
 * so the fill grows and restarts. Border and plug colors come from the shared Config instance, and
 * the background follows the parent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Peldetix.Firmware.WR50
{
	public class BatterySymbol : System.Windows.Forms.Control
	{
		public	enum	Symbol{
			None,
			Charging,
			Battery,
			PS,
			Aux
		}

		/// <summary>
		/// Fill thresholds on the 0..100 scale: up to 20 is drawn in the error color, up to 40 in
		/// the critical color, above that in the normal color.
		/// </summary>
		private		const	int		_CountMax=100;
		private		const	int		_CountCritical=40;
		private		const	int		_CountError=20;
		private		const	int		_CountMin=0;

		/// <summary>
		/// The step is also the size unit, in multiples of faktor, for the plug and the terminal.
		/// </summary>
		private		const	int		_BatteryChargeStep=10;
		private		const	int		_BatteryChargeInterval=1000;

		private		Timer			ChargeTicker = new Timer();
		/// <summary>
		/// Used instead of CountCurrent while charging; it cycles 10, 20, ... 100 and then back to
		/// 10.
		/// </summary>
		private		int				_BatteryChargeCounter = _BatteryChargeStep;

		private		Config			_cfg;
		private		Color			_colorBatCritical = Color.Yellow;
		private		Color			_colorBatError = Color.Red;
		private		Color			_colorBatNormal = Color.Green;

		private		Color			_colorNetSymbol = Color.Black;
		private		Color			_colorBG = Color.LightGray;
		private		Color			_colorBatBorder;

		private		int				_CountCurrent;
		private		Symbol			_symbol;
		private		Symbol			_lastSymbol;

		private		Rectangle	rectBatInside;
		private		Rectangle	rectMainPlug;
		private		Rectangle	rectFirstPlug;
		private		Rectangle	rectCable;
		private		Rectangle	rectSecPlug;
		private		Rectangle	ellipse1;
		private		Rectangle	ellipse2;


		#region Constructor

		public BatterySymbol()
		{
			ChargeTicker.Interval=_BatteryChargeInterval;
			ChargeTicker.Tick +=new EventHandler(ChargeTicker_Tick);
			_cfg = Config.GetInstance;
			Visible=false;
			
		}

		#endregion
		#region Accessoren

		public	int		CountCurrent
		{
			get{return _CountCurrent;}
			set
			{
				// Inner width is 0 until the first paint, so every value set before then is
				// taken as is.
				if(rectBatInside.Width<=0)
				{
					_CountCurrent=value;
				}
				else
				{
					// A value is stored only if it moves by more than 100/width in integer math.
					// At inner width 50 the threshold is 2, so 60 to 62 is dropped while 63 is
					// kept and repainted. Widths over 100 give a threshold of 0.
					if(Math.Abs(value-_CountCurrent)>((_CountMax)/rectBatInside.Width))
					{
						_CountCurrent=value;
						this.Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// Bestimmt welches Symbol gerade zu sehen ist.
		/// </summary>
		public	Symbol	CurrentSymbol
		{
			get
			{
				return _symbol;
			}
			set
			{

				_symbol=value;
				// Only a real change of symbol repaints; visibility is applied again on every
				// call.
				if(_symbol!=_lastSymbol)
				{
					this.Refresh();
					this.Visible=(_symbol!=Symbol.None);
					_lastSymbol=_symbol;
				}
				this.Visible=(value!=Symbol.None)?true:false;
				
			}
		}

		#endregion

		/// <summary>
		/// Lays out the plug in multiples of faktor around Center: a body, two prongs to its left,
		/// a cable to its right and two circles.
		/// </summary>
		private		void	calcNet(int faktor,Point Center)
		{
			rectMainPlug=Rectangle.Empty;
			rectFirstPlug=Rectangle.Empty;
			rectCable=Rectangle.Empty;
			rectSecPlug=Rectangle.Empty;
			ellipse1=Rectangle.Empty;
			ellipse2=Rectangle.Empty;

			rectMainPlug.X=Center.X-(5*faktor);
			rectMainPlug.Y=Center.Y-(5*faktor);
			rectMainPlug.Width=7*faktor;
			rectMainPlug.Height=_BatteryChargeStep*faktor;

			rectFirstPlug.X=Center.X-(_BatteryChargeStep*faktor);
			rectFirstPlug.Y=Center.Y-(1*faktor+faktor*2);
			rectFirstPlug.Width=5*faktor;
			rectFirstPlug.Height=2*faktor;

			rectCable.X=Center.X;
			rectCable.Y=Center.Y-2*faktor;
			rectCable.Width=_BatteryChargeStep*faktor;
			rectCable.Height=4*faktor;

			rectSecPlug.X=Center.X-(_BatteryChargeStep*faktor);
			rectSecPlug.Y=Center.Y+(faktor*1);
			rectSecPlug.Width=5*faktor;
			rectSecPlug.Height=2*faktor;

			ellipse1.X=Center.X-faktor-1;
			ellipse1.Y=Center.Y-faktor-1;
			ellipse1.Width=6*faktor;
			ellipse1.Height=ellipse1.Width;

			ellipse2.X=Center.X-faktor-1;
			ellipse2.Y=rectMainPlug.Y;
			ellipse2.Width=6*faktor;
			ellipse2.Height=ellipse2.Width;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics gr = this.CreateGraphics();
			Color bgColor;

			bgColor=this.Parent.BackColor;
			_colorBG=bgColor;

			_colorBatBorder=_cfg.ColorHeaderText;
			_colorNetSymbol=_colorBatBorder;

			this.BackColor = _colorBG;

			bool drawIt=false;
			bool drawNet=false;
			bool drawFullForNet=false;
			int actCount=_CountCurrent;

            // The scale unit is height/30, rounded. Height 30 gives 1 and height 60 gives 2, while
            // heights up to 15 give 0 and the terminal and plug shrink to nothing.
            double cFaktor = 0;
            if (Height > 0)
            {
                cFaktor = (double)Height / (double)30;
            }
            int faktor=System.Convert.ToInt32(Math.Round(cFaktor));

			rectBatInside=Rectangle.Empty;
			rectBatInside.X = 1;
			rectBatInside.Y = 1;
			// Keeps 2 pixels plus the terminal width free on the right: width 60 with faktor 1
			// leaves 60-1-2-4 = 53.
			rectBatInside.Width = this.Width - rectBatInside.X - 2 - (4*faktor);
			rectBatInside.Height = this.Height-3;

			Point Center=new Point(rectBatInside.X+rectBatInside.Width/2,this.Height/2);

			// PS and Aux draw a full normal-color battery with the plug. Battery draws the real
			// count with threshold colors. Charging draws the animation counter and starts the
			// ticker.
			switch (CurrentSymbol)
			{
				case Symbol.PS:
				case Symbol.Aux:
					drawIt=true;
					drawNet=true;
					actCount=_CountMax;
					drawFullForNet=true;
					break;
				case Symbol.Battery:
					drawIt=true;
					break;
				case Symbol.Charging:
					drawFullForNet=true;
					drawIt=true;
					drawNet=true;
					actCount=_BatteryChargeCounter;
					ChargeTicker.Enabled =true;
					break;
				case Symbol.None:
					break;

				default:
					drawIt=true;
					drawNet=true;
					actCount=_BatteryChargeCounter;
					ChargeTicker.Enabled =true;
					break;
			}

			if(drawIt)
			{
				Color colorBatInside = _colorBatNormal;

				if(!drawFullForNet)
				{

					if(this.CountCurrent<=_CountError)
					{
						colorBatInside=_colorBatError;
					}
					else if(this.CountCurrent<=_CountCritical)
					{
						colorBatInside=_colorBatCritical;
					}
				}		
				Rectangle rectBatChargeInside = new Rectangle();							
	
				rectBatChargeInside.X = rectBatInside.X;
				rectBatChargeInside.Y = rectBatInside.Y;
				// In integer math, inner width 53 at count 50 fills 53*50/100 = 26 pixels.
				rectBatChargeInside.Width = rectBatInside.Width*actCount/_CountMax;
				rectBatChargeInside.Height = rectBatInside.Height;
			
				gr.FillRectangle (new SolidBrush(_colorBG), rectBatInside);
				gr.FillRectangle (new SolidBrush(colorBatInside), rectBatChargeInside);

				Pen p = new Pen(_colorBatBorder);
				p.Width=2;
				gr.DrawRectangle(p,rectBatInside);
			
				// Terminal nub 4*faktor wide and 10*faktor tall, centred vertically: height 30
				// gives y = 15-5 = 10.
				Rectangle rectBatChargeBorder = new Rectangle(this.Width-(4*faktor),this.Height/2-(_BatteryChargeStep/2)*faktor,(4*faktor),_BatteryChargeStep*faktor);
				gr.FillRectangle (new SolidBrush(_colorBatBorder), rectBatChargeBorder);
			}


			if(drawNet)
			{
				// The geometry is computed on the first plug draw and kept afterwards.
				if(rectMainPlug==Rectangle.Empty)
				{
					this.calcNet(faktor,Center);
				}
				SolidBrush	b = new SolidBrush(_colorNetSymbol);
				gr.FillRectangle(b,rectMainPlug);
				gr.FillRectangle(b,rectFirstPlug);
				gr.FillRectangle(b,rectSecPlug);
				gr.FillRectangle(b,rectCable);

				gr.FillEllipse(b,ellipse1);
				gr.FillEllipse(b,ellipse2);
			}
			gr.Dispose();

			base.OnPaint(e);
		}

		private void ChargeTicker_Tick(object sender, EventArgs e)
		{
			if(CurrentSymbol==Symbol.Charging)
			{
				// At 100 the counter wraps to 10; only the inside rectangle is repainted.
				if(_BatteryChargeCounter<=90)
				{
					_BatteryChargeCounter+=_BatteryChargeStep;
				}
				else
				{
					_BatteryChargeCounter=_BatteryChargeStep;
				}
				Invalidate(rectBatInside);
			}
			else
			{
				// The ticker stops itself once the symbol leaves Charging, and the next Charging
				// paint restarts it.
				ChargeTicker.Enabled=false;
			}

		}
	}
}
