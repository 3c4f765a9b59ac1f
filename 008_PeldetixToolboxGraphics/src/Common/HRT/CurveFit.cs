/*
 * Holds a fit setting and converts resistance readings linearly as Rw*a - b, with a and b fixed
 * from TxData at construction.
 */
using System;

namespace Peldetix.Toolbox.Graphics.Common.HRT {
public class CurveFit {
  public CurveType Type;
  public bool ShowInfo = false;
}

public class Calc_Rx_to_Tx {

  public TxData TxRef;

  public class TxData {
    public Double Rcold;
    public Double Tref;
    public Double Tk;
  }

  double _a;
  double _b;

  public Calc_Rx_to_Tx(TxData tx) {
    TxRef = tx;

    // Zero Rcold or Tk gives a=1, b=0, so Calc returns its input unchanged.
    if (tx.Rcold == 0.0 || tx.Tk == 0.0) {
      _a = 1.0;
      _b = 0.0;
      return;
    }
    // Example: Rcold=100, Tref=20, Tk=235 gives a=2.55, b=235, so Rw=110 maps to 45.5.
    _a = (tx.Tref + tx.Tk) / tx.Rcold;
    _b = tx.Tk;
  }

  public Double Calc(Double Rw) {
    return Rw * _a - _b;
  }

  public Double[] Calc(Double[] Arr) {
    Double[] _ret = new Double[Arr.Length];
    for (int i = 0; i < Arr.Length; i++) {
      _ret[i] = Calc(Arr[i]);
    }
    return _ret;
  }

}

}
