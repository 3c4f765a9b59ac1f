/*
 * Fits a curve to measurement data and returns its Approximation. AnalyzeData fills a
 * MeasurementData, then AnalyzeMeasurements copies the series through CpyWithoutZero and fits it,
 * by linear regression or by Levenberg-Marquardt minimisation with three start parameters. An
 * accepted fit stores the curve, its value at t=0, a widened range and a correlation; a rejected
 * one goes through SetNoSolution.
 */
using System;

namespace Peldetix.Toolbox.Graphics.Common.HRT {
public class HrtProfil {
  public static Approximation AnalyzeData(Double[] DatenT, Double[] DatenY, CurveType _ctype) {
    HrtParameter.MeasurementData _Data;
    _Data = new HrtParameter.MeasurementData();
    _Data.Fill(DatenT, DatenY, _ctype);
    _Data.Fit.Type = _ctype;
    _Data.Fit.ShowInfo = false;

    // Any exception is swallowed, so the caller gets whatever Approx held when the throw happened.
    try { AnalyzeMeasurements(_Data, _Data.Fit.Type); } catch { }
    return _Data.Approx;
  }

  private static void AnalyzeMeasurements(HrtParameter.MeasurementData _Data, CurveType ct) {
    LevenbergMarquardt _lm = new LevenbergMarquardt();
    if (ct == CurveType.Linear)
      _lm.curve = new LevenbergMarquardt.CurveLinear();
    else
      _lm.curve = new LevenbergMarquardt.Curve();

    _lm.Print = new PrintOutSleep();
    LineareRegression.CpyWithoutZero(_Data.fTx, _Data.fR, out _lm.curve.t_n, out _lm.curve.y_n);

    if (ct == CurveType.Linear) {
      LineareRegression _li = new LineareRegression(_lm.curve.t_n, _lm.curve.y_n);
      _lm.curve.Para[0] = _li.a;
      _lm.curve.Para[1] = _li.b;
      // Linear fits skip iteration; info is 1 when |r| exceeds 0.9 and 4 otherwise, and the switch
      // below accepts both.
      if (Math.Abs(_li.r) > 0.9) {
        _lm.info = 1;
      } else {
        _lm.info = 4;
      }
    } else {
      // Start values scale with the first retained y: y0=100 gives 20, -0.01 and 90.
      _lm.curve.Para[0] = _lm.curve.y_n[0] * 0.2;
      _lm.curve.Para[1] = -0.01;
      _lm.curve.Para[2] = _lm.curve.y_n[0] * 0.9;
      _lm.curve.m_dat   = _lm.curve.y_n.Length;
      _lm.curve.n_par   = _lm.curve.Ordnung;
      _lm.lm_minimize_der();
    }

    switch (_lm.info) {
      case 1 :
      case 2 :
      case 3 :
      case 4 :
        Double _Rt0 = _lm.curve.Fx(0.0);
        Double _R0  = _Data.fR[0];
        // The value at t=0 must lie within a factor of 10 of the first raw reading: R0=100 accepts
        // Rt0 from 10 to 1000.
        Double _Ver = _Rt0 / _R0;
        if (_Ver > 10 || _Ver < 0.1) {
          SetNoSolution(_Data, _lm);
          break;
        }
        _Data.Approx.curve = _lm.curve;
        _Data.Approx.Valid = true;
        _Data.Approx.dRt0    = _Rt0;
        _Data.Approx.strRt0  = FormatYNumbers(_Data, _Data.Approx.dRt0, out _Data.Approx.cUnit, out _Data.Approx.dFactor);
        // The range is widened so it includes Rt0.
        _Data.Approx.dRMinA  = Math.Min(_Data.Approx.dRMin, _Rt0);
        _Data.Approx.dRMaxA  = Math.Max(_Data.Approx.dRMax, _Rt0);

        // Correlation compares the fitted values at the retained t with the retained y.
        double[] _Record = new double[_lm.curve.t_n.Length];
        for (int i = 0; i < _Record.Length; i++) {
          _Record[i] = _lm.curve.Fx(_lm.curve.t_n[i]);
        }
        _Data.Approx.Cor = Statistics.Kor(_Record, _Data.Approx.curve.y_n);

        break;
      case 0 :
      default :
        SetNoSolution(_Data, _lm);
        break;
    }
  }

  /// <summary>
  /// Keeps the curve object but zeroes its first three parameters; the unit and factor come from
  /// the first raw reading, and the range reverts to the measured one.
  /// </summary>
  private static void SetNoSolution(HrtParameter.MeasurementData _Data, LevenbergMarquardt _lm) {
    _Data.Approx.curve  = _lm.curve;
    _Data.Approx.Valid = false;
    _Data.Approx.dRt0    = 0.0;
    _Data.Approx.strRt0  = "No Solution found";
    _Data.Approx.curve.Para[0] = 0.0;
    _Data.Approx.curve.Para[1] = 0.0;
    _Data.Approx.curve.Para[2] = 0.0;

    FormatYNumbers(_Data, _Data.fR[0], out _Data.Approx.cUnit, out _Data.Approx.dFactor);
    _Data.Approx.dRMinA  = _Data.Approx.dRMin;
    _Data.Approx.dRMaxA  = _Data.Approx.dRMax;
    _Data.Approx.strFormula = "";
  }

  /// <summary>
  /// Always returns Val's default string, with unit ' ' and factor 1.
  /// </summary>
  static string FormatYNumbers(HrtParameter.MeasurementData _Data, Double Val, out Char Unit, out double Fak) {
    Unit = ' ';
    Fak  = 1.0;
    return Val.ToString();
  }

  /// <summary>
  /// Suppresses all per-iteration output from the minimiser.
  /// </summary>
  public class PrintOutSleep : LevenbergMarquardt.PrintOutNull {
    public override void Print(double[] fvec, LevenbergMarquardt.Curve curve, int iflag, int iter, int nfev) { }
  }
}
}
