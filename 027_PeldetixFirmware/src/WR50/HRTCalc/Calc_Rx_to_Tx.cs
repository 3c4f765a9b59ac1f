namespace Peldetix.Firmware.WR50.HRTCalc
{
   // Calculations fully based on the given reference values, not depending
   // on manually specified Tin_offset etc.
   public class Calc_Rx_to_Tx
   {
      private float _a;
      private float _b;


      // Here Tin, from the viewpoint of Rw should be calculated
      // the final formulas reads
      // Tin_calc = Rw * (Tk + Tref) / Rref - Tk

      public Calc_Rx_to_Tx(RcoldTrefTK tx)
      {
         // Invalid references fall back to identity, so Calc returns Rw unchanged.
         if (tx.isInValid)
         {
            _a = 1;
            _b = 0;
         }
         else
         {
            // Precomputed so Calc is one multiply and subtract; Rcold 1, Tref 20, Tk 235 gives a
            // 255 and b 235.
            _a = (tx.Tref + tx.Tk) / tx.Rcold;
            _b = tx.Tk;
         }
      }

      // compute
      public double Calc(double Rw)
      {
         return Rw * _a - _b;
      }
      // overloaded version
      public float Calc(float Rw)
      {
         // Float arithmetic may differ slightly from the double overload for the same input.
         return Rw * _a - _b;
      }
   }
}
