/*
 * Stores one measurement series with its fit type and an Approximation seeded from the data range,
 * which HrtProfil then fills in.
 */
using System;

namespace Peldetix.Toolbox.Graphics.Common.HRT {
public class HrtParameter {
  public class MeasurementData {
    public Double[] fR;
    public Double[] fTx;

    public Approximation Approx;
    public CurveFit      Fit;

    public void Fill(Double[] t, Double[] y, CurveType fittype) {
      // Each t needs a matching y; unequal lengths throw.
      if (t.Length != y.Length)
        throw new ArgumentOutOfRangeException();

      // The arrays are stored by reference, not copied.
      fTx = t;
      fR  = y;

      Fit      = new CurveFit();
      Fit.Type = fittype;

      Approx = new Approximation();

      MinMax _min = new MinMax(fR);
      Approx.dRMin = _min.MinVal;
      Approx.dRMax = _min.MaxVal;

      // The axis range starts as the measured range; an accepted fit may widen it later.
      Approx.dRMaxA  = Approx.dRMax;
      Approx.dRMinA  = Approx.dRMin;
      Approx.dFactor = 0;
      Approx.cUnit = ' ';

      Approx.strFormula      = string.Empty;
      Approx.strFormulaShort = string.Empty;
    }
  }
}
}
