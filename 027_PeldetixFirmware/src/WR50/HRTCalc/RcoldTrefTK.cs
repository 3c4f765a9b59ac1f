/*
 * Holds reference resistance Rcold at temperature Tref with constant Tk and converts resistance to
 * temperature and back using R/Rcold = (Tk+T)/(Tk+Tref).
 */
namespace Peldetix.Firmware.WR50.HRTCalc
{
    public class RcoldTrefTK
    {
        public float Rcold;
        public float Tref;
        public float Tk;


        public bool isInValid
        {
            get
            {
                // A zero Rcold would make CalcTw divide by zero.
                return Rcold == 0.0f || Tk == 0.0f;
            }
        }

        public float CalcTw(float Rw)
        {
            return (Rw / Rcold) * (Tk + Tref) - Tk;
        }

        public float CalcRw(float Tw)
        {
            return Rcold * (Tk + Tw) / (Tk + Tref);
        }

    }
}
