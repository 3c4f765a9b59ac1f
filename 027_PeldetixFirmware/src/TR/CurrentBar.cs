/*
 * A gray control that draws three horizontal lines at the 95, 100 and 105 percent levels of a
 * scale whose full height stands for Marker percent. Setting Marker or resizing the control
 * recomputes the line positions. Value is stored and triggers a repaint only when it changes,
 * while OnPaint draws only the three lines.
 */
namespace Peldetix.Firmware.TR
{
	using System.Drawing;
	using System.Windows.Forms;

	public class CurrentBar : Control
	{
		int _Value;
		int _Marker;

		int _M105, _M100, _M095;

		int _lastValue = -1;

		public CurrentBar()
		{
			// Set in the constructor; the marker lines are recalculated whenever the control
			// is resized.
			Marker = 110;
		}

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
			// Skipped for 0 because the Marker setter divides by it.
			if (_Marker != 0)
				Marker = _Marker;
		}

		public int Value
		{
			get{ return _Value;}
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
			get{ return _Marker;}
			set
			{
				_Marker = value;
				int dh;
				int dybis0;

				// Uses integer math and needs a nonzero Marker. For example, height 220 and Marker
				// 110 give dh 10 and dybis0 200, so the lines land at y 30 (105), y 20 (100) and y
				// 10 (95).
				dh = ClientRectangle.Height * 5 / _Marker;
				dybis0 = ClientRectangle.Height * 100 / _Marker;

				_M105 = ClientRectangle.Height - dybis0 + dh;
				_M100 = ClientRectangle.Height - dybis0;
				_M095 = ClientRectangle.Height - dybis0 - dh;

				Refresh();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			
			this.BackColor = Color.Gray;

			Graphics g;
			g = this.CreateGraphics();

			using(Pen Pen_Black = new Pen(Color.Black)){
				g.DrawLine(Pen_Black, 0, _M100, ClientRectangle.Right, _M100);
				g.DrawLine(Pen_Black, 0, _M105, ClientRectangle.Right, _M105);
				g.DrawLine(Pen_Black, 0, _M095, ClientRectangle.Right, _M095);
			}
			g.Dispose();
		}
	}
}
