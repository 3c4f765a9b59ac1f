/*
 * Parses one CAPO result line into typed values and derives further quantities from them. The
 * string constructor splits the line on ','. Only when the first item is "@*R0" does it read items
 * 1 to 10 as numbers through Parse and items 11 and 12 as text. It then computes inductance, power
 * factor, powers and current parts from the parsed values. Each value sits in a ValFmt that pairs
 * it with a FormatCapo formatter for display, and Quality grades the ratio quality figure.
 */
using System;
using System.Globalization;
using Peldetix.Device.Driver.CAPO.Format;
using Peldetix.Device.Driver.Common;

namespace Peldetix.Device.Driver.CAPO
{
  public class CapoMeasurement : MeasurementBase
  {
    public string InDataString;
    private string[] InDataStrings;
    public string Exception;
    public string TestSetup;
    public string Flags;

    public string CapOrInd;
    public Complex cRatio = new Complex();
    public bool NegRatio;

    public ValFmt<FormatCapo.RelTime<dummy>> RelTime_s = new ValFmt<FormatCapo.RelTime<dummy>>(new FormatCapo.RelTime<dummy>(null));
    public ValFmt<FormatCapo.Cx<dummy>> Cxp = new ValFmt<FormatCapo.Cx<dummy>>(new FormatCapo.Cx<dummy>(null));
    public ValFmt<FormatCapo.MeasQ<dummy>> RatioQual = new ValFmt<FormatCapo.MeasQ<dummy>>(new FormatCapo.MeasQ<dummy>(null));
    public ValFmt<FormatCapo.Tand<dummy>> Tand = new ValFmt<FormatCapo.Tand<dummy>>(new FormatCapo.Tand<dummy>(null));
    public ValFmt<FormatCapo.Volt<dummy>> Ux = new ValFmt<FormatCapo.Volt<dummy>>(new FormatCapo.Volt<dummy>(null));
    public ValFmt<FormatCapo.Freq<dummy>> Freq = new ValFmt<FormatCapo.Freq<dummy>>(new FormatCapo.Freq<dummy>((delGetValue<dummy>)null));
    public ValFmt<FormatCapo.Qind<dummy>> Q_ind = new ValFmt<FormatCapo.Qind<dummy>>(new FormatCapo.Qind<dummy>(null));
    public ValFmt<FormatCapo.I_NX<dummy>> In_mA = new ValFmt<FormatCapo.I_NX<dummy>>(new FormatCapo.I_NX<dummy>(null));
    public ValFmt<FormatCapo.I_NX<dummy>> Ix_mA = new ValFmt<FormatCapo.I_NX<dummy>>(new FormatCapo.I_NX<dummy>(null));
    public ValFmt<FormatCapo.I_T<dummy>> Itrms_mA = new ValFmt<FormatCapo.I_T<dummy>>(new FormatCapo.I_T<dummy>(null));
    public ValFmt<FormatCapo.Temp<dummy>> Temp = new ValFmt<FormatCapo.Temp<dummy>>(new FormatCapo.Temp<dummy>(null));
    public ValFmt<FormatCapo.Lx<dummy>> Lx = new ValFmt<FormatCapo.Lx<dummy>>(new FormatCapo.Lx<dummy>(null));
    public ValFmt<FormatCapo.PF<dummy>> PF = new ValFmt<FormatCapo.PF<dummy>>(new FormatCapo.PF<dummy>(null));
    public ValFmt<FormatCapo.APwr<dummy>> S = new ValFmt<FormatCapo.APwr<dummy>>(new FormatCapo.APwr<dummy>(null));
    public ValFmt<FormatCapo.Pwr<dummy>> P = new ValFmt<FormatCapo.Pwr<dummy>>(new FormatCapo.Pwr<dummy>(null));
    public ValFmt<FormatCapo.APwr_10k<dummy>> S_at_10kV = new ValFmt<FormatCapo.APwr_10k<dummy>>(new FormatCapo.APwr_10k<dummy>(null));
    public ValFmt<FormatCapo.Pwr_10k<dummy>> P_at_10kV = new ValFmt<FormatCapo.Pwr_10k<dummy>>(new FormatCapo.Pwr_10k<dummy>(null));
    public ValFmt<FormatCapo.I_NX<dummy>> Ife_mA = new ValFmt<FormatCapo.I_NX<dummy>>(new FormatCapo.I_NX<dummy>(null));
    public ValFmt<FormatCapo.I_NX<dummy>> Im_mA = new ValFmt<FormatCapo.I_NX<dummy>>(new FormatCapo.I_NX<dummy>(null));

    public CapoMeasurement()
    {
      Temp.Value = -100;
    }

    public CapoMeasurement(string instr)
    {
      // Parse failures and too few items are caught here and their message is stored in Exception.
      // Values parsed before the failure keep what they got, and no derived value is computed.
      try
      {
        InDataString = instr;
        InDataStrings = instr.Split(new char[] { ',' });
        // Stays "No Results" unless a caught exception replaces it, including when the header is
        // not "@*R0".
        Exception = "No Results";

        if (InDataStrings[0] == "@*R0")
        {
          Parse(1, out RelTime_s.Value);
          Parse(2, out Cxp.Value);
          Parse(3, out Tand.Value);
          Parse(4, out Ux.Value);
          Parse(5, out Freq.Value);
          Parse(6, out Temp.Value);
          Parse(7, out Ix_mA.Value);
          Parse(8, out cRatio.Re);
          Parse(9, out cRatio.Im);
          Parse(10, out RatioQual.Value);
          TestSetup = InDataStrings[11];
          Flags = InDataStrings[12];

          // Any Cxp above -1E-11 counts as capacitive, so zero and tiny negative values give "C".
          CapOrInd = (Cxp.Value > -1E-11) ? "C" : "I";
          double w = 2 * Math.PI * Freq.Value;
          // Example: Cxp -1E-6 at 50 gives w about 314.16, w² about 98696 and Lx about -10.13.
          Lx.Value = Cxp.Value == 0 ? double.PositiveInfinity : 1.0 / (Cxp.Value * w * w);
          // Example: Tand 0.75 gives 0.75 / sqrt(1.5625) = 0.6.
          PF.Value = tan2sin(Math.Abs(Tand.Value));

          // Example: Ix_mA 2 and Ux 10000 give S = 20.
          S.Value = Math.Abs(Ix_mA.Value * Ux.Value * 1.0E-3);
          P.Value = S.Value * PF.Value;
          // Scales to a Ux of 10000, e.g. Ix_mA 1 at Ux 5000 gives 1E-3 * 1E8 / 5000 = 20. A Ux of
          // 0 gives infinity, or NaN when Ix_mA is also 0.
          S_at_10kV.Value = Math.Abs(Ix_mA.Value * 1.0E-3 * 10000.0 * 10000.0 / Ux.Value);
          P_at_10kV.Value = S_at_10kV.Value * PF.Value;

          // With Tand 0.75, Ife_mA is -0.6 times Ix_mA and Im_mA is 0.8 times it; tan2cos is even,
          // so the sign flip only affects Ife_mA.
          Ife_mA.Value = Ix_mA.Value * tan2sin(-Tand.Value);
          Im_mA.Value = Ix_mA.Value * tan2cos(-Tand.Value);

          Q_ind.Value = Tand.Value == 0 ? double.PositiveInfinity : -1.0 / Tand.Value;
        }
      }
      catch (ArgumentException e)
      {
        Exception = e.Message;
      }
      catch (IndexOutOfRangeException e)
      {
        Exception = e.Message;
      }
    }

    /// <summary>
    /// Writes straight into the caller's field. The text is lower-cased, so "INF" or "NaN" are
    /// accepted, and numbers use '.' with an optional sign and exponent, e.g. "-1.5e-3". An index
    /// past the end throws IndexOutOfRangeException and unparsable text throws ArgumentException;
    /// the constructor catches both.
    /// </summary>
    private void Parse(int N, out double d)
    {
      d = double.NaN;
      NumberFormatInfo ni = new NumberFormatInfo();
      ni.NumberDecimalSeparator = ".";
      string tmp = InDataStrings[N].ToLower();
      if (tmp.StartsWith("inf"))
      {
        d = double.PositiveInfinity;
      }
      else if (tmp.StartsWith("-inf"))
      {
        d = double.NegativeInfinity;
      }
      else if (tmp.StartsWith("nan"))
      {
        d = double.NaN;
      }
      else if (!double.TryParse(tmp, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, ni, out d))
      {
        throw new ArgumentException("Could not parse " + N);
      }
    }

    /// <summary>
    /// Graded on |RatioQual|: 6 is Good, 5 or 3 is Fair, 2.9 is Poor. NaN fails both comparisons
    /// and is Poor.
    /// </summary>
    public CapoMeasurementQuality Quality
    {
      get
      {
        double ratioQual = Math.Abs(RatioQual.Value);
        if (ratioQual > 5)
        {
          return CapoMeasurementQuality.Good;
        }
        else if (ratioQual >= 3)
        {
          return CapoMeasurementQuality.Fair;
        }
        else
        {
          return CapoMeasurementQuality.Poor;
        }
      }
    }

    /// <summary>
    /// Holds a value next to its formatter; the overloads that take a value format that value and
    /// ignore the stored one.
    /// </summary>
    public class ValFmt<F> where F : FormatBase<dummy>
    {
      private F formater;

      public ValFmt(F formater)
      {
        this.formater = formater;
      }

      public double Value;

      public string Unit()
      {
        return formater.Unit(Value);
      }
      public string Unit(double Value)
      {
        return formater.Unit(Value);
      }

      public string FmtVal()
      {
        return formater.Format(Value);
      }
      public string FmtValUnit()
      {
        return formater.Format(Value, "{0} {1}");
      }
      public string FmtVal(string fmt)
      {
        return formater.Format(Value, fmt);
      }
      public string FmtVal(double Value)
      {
        return formater.Format(Value);
      }
      public string FmtVal(double Value, string fmt)
      {
        return formater.Format(Value, fmt);
      }
    }

    /// <summary>
    /// Abs is the magnitude, e.g. Re 3 and Im 4 give 5.
    /// </summary>
    public class Complex
    {
      public double Re, Im;
      public double Abs
      {
        get
        {
          return Math.Sqrt(Re * Re + Im * Im);
        }
      }
    }

    /// <summary>
    /// Gives the sine of the angle with the given tangent. Infinities are mapped by hand because
    /// inf / sqrt(inf) would give NaN.
    /// </summary>
    public static double tan2sin(double tan)
    {
      if (double.IsPositiveInfinity(tan))
      {
        return 1.0;
      }
      else if (double.IsNegativeInfinity(tan))
      {
        return -1.0;
      }
      else
      {
        return tan / Math.Sqrt(1 + tan * tan);
      }
    }

    /// <summary>
    /// The result lies between 0 and 1 and ignores the sign of the input; an infinite tangent gives
    /// 0.
    /// </summary>
    public static double tan2cos(double tan)
    {
      return 1.0 / Math.Sqrt(1 + tan * tan);
    }
  }
}
