/*
 * Maps a resistance reading to a temperature by the line Rw·(Tref+Tk)/Rcold − Tk for one channel;
 * HRT uses it for the temperature view.
 */
using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.WR50
{
	public partial class HRT : ExtendedForm
	{
		private class Calc_Rx_to_Tx
		{
			private double _a;
			private double _b;

			public Calc_Rx_to_Tx(int Ch, TxData tx)
			{
				// Zero Rcold or Tk makes Calc return Rw unchanged.
				if (tx.Rcold[Ch] == 0 || tx.Tk == 0)
				{
					_a = 1;
					_b = 0;
				}
				else
				{
					_a =        (tx.Tref + tx.Tk) / tx.Rcold[Ch];
					_b =   (float)(tx.Tk);
				}
			}
			public double Calc(double Rw)
			{
				return (double)((Rw * _a) - _b);
			}
			public float Calc(float Rw)
			{
				return (((Rw * (float)_a) - ((float)_b)));
			}
		}
	}
}
