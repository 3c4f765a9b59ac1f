/*
 * Classifies a CAPO result series as inductive or capacitive at its first and last rows to pick
 * one of four chart types and a Y-axis range. The first row decides what is plotted and what sets
 * the range: the Calc_Lp inductance of the inductive rows, or the capacitance fCx of the
 * capacitive rows. The last row only decides the second letter of the type. The bottom of the axis
 * is always 0.
 */
using Peldetix.DataAdapter;
using Peldetix.Library.CE.Mathematics;
using Peldetix.Library.CTD.Devices;
using Peldetix.Library.CTD.DeviceControl;
using System.Collections.Generic;
using System.Linq;

namespace Peldetix.Firmware.Capo.MeasurementData
{
  public static class ChartHelper
  {
    private static bool isInd(TrafoProfilStructure.CAPOResultRow result)
    {
      // A row is classified by Capo25 from its measured fCx and its frequency, both widened to
      // double.
      return Peldetix.Library.CTD.Devices.Capo25.Calc_Is_Inductive((double) result.fCx, (double) result.Freq);
    }

    public static ChartHelper.ChartType FindChartType(TrafoProfilStructure.CAPOResultRow[] results)
    {
      System.Collections.Generic.List<TrafoProfilStructure.CAPOResultRow> list = ((IEnumerable<TrafoProfilStructure.CAPOResultRow>) results).ToList<TrafoProfilStructure.CAPOResultRow>();
      ChartHelper.ChartType chartType = new ChartHelper.ChartType();
      // An empty array makes First throw InvalidOperationException, so callers must pass at least
      // one row.
      TrafoProfilStructure.CAPOResultRow firstResult = ((IEnumerable<TrafoProfilStructure.CAPOResultRow>) list).First<TrafoProfilStructure.CAPOResultRow>();
      TrafoProfilStructure.CAPOResultRow lastResult = ((IEnumerable<TrafoProfilStructure.CAPOResultRow>) list).Last<TrafoProfilStructure.CAPOResultRow>();
      bool firstIsInd = ChartHelper.isInd(firstResult);
      bool lastIsInd = ChartHelper.isInd(lastResult);
      if (firstIsInd)
      {
        chartType.IndCap = ChartHelper.ShowIndCap.L;
        MinMax minMax = new MinMax();
        // The first row is inductive, so at least one value reaches minMax.
        foreach (TrafoProfilStructure.CAPOResultRow result in list)
        {
          if (ChartHelper.isInd(result))
            minMax.NewValue(GotResultEventArgs.Calc_Lp(result));
        }
        if (lastIsInd)
        {
          chartType.Type = ChartHelper.eChartType.LL;
          // The top is capped at five times the smallest inductance so that one large value cannot
          // flatten the others: Lp values of 2, 4 and 30 give min(10, 30) = 10.
          chartType.MaxYValue = (float) System.Math.Min(minMax.MinVal * 5.0, minMax.MaxVal);
          chartType.MinYValue = 0.0f;
        }
        else
        {
          chartType.Type = ChartHelper.eChartType.LC;
          chartType.IndCap = ChartHelper.ShowIndCap.L;
          chartType.MaxYValue = (float) System.Math.Min(minMax.MinVal * 5.0, minMax.MaxVal);
          chartType.MinYValue = 0.0f;
        }
      }
      else
      {
        chartType.IndCap = ChartHelper.ShowIndCap.C;
        MinMax minMax = new MinMax();
        // The first row is capacitive, so minMax always receives at least one fCx value.
        foreach (TrafoProfilStructure.CAPOResultRow result in list)
        {
          if (!ChartHelper.isInd(result))
            minMax.NewValue((double) result.fCx);
        }
        if (lastIsInd)
        {
          chartType.Type = ChartHelper.eChartType.CL;
          // Capacitive charts use the full maximum with no cap.
          chartType.MaxYValue = (float) minMax.MaxVal;
          chartType.MinYValue = 0.0f;
        }
        else
        {
          chartType.Type = ChartHelper.eChartType.CC;
          chartType.MaxYValue = (float) minMax.MaxVal;
          chartType.MinYValue = 0.0f;
        }
      }
      return chartType;
    }

    /// <summary>
    /// FindChartType sets only L or C; LC is never produced here.
    /// </summary>
    public enum ShowIndCap
    {
      LC,
      L,
      C,
    }

    /// <summary>
    /// The first letter is the kind of the first row and the second letter the kind of the last
    /// row.
    /// </summary>
    public enum eChartType
    {
      CC,
      CL,
      LC,
      LL,
    }

    public class ChartType
    {
      public ChartHelper.eChartType Type;
      public float MaxYValue;
      public float MinYValue;
      public ChartHelper.ShowIndCap IndCap;
    }
  }
}
