/*
 * Derives temperature arrays from a HRTCalc.MeasurementData record and turns them into chart
 * series. Calc_TempWindigMeas converts each winding resistance to a temperature, and Calc_TempOil
 * fills oil temperatures. Calc_deltaTempWind and Calc_TempWindigApprox then need those arrays.
 * Each AddSeries method first registers its caption in d with null, then replaces it with the
 * built series. AddSerie later puts only non-null entries on the chart. GetSeriesTimeAxis sets
 * chart.XAxisMax, which AddSerie copies into each series, so the time axis should be built first.
 */
using System;
using System.Drawing;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Controls.ChartControl;
using Peldetix.Library.CE.Mathematics;
using Peldetix.Firmware.WR50.HRTCalc;
using Peldetix.DataAdapter;
using System.Windows.Forms;


namespace Peldetix.Firmware.WR50.MeasurementData
{
    public  class HrtProfil2Calc
    {
        /// <summary>
        /// Keys for GetDefaultColor, one per kind of plotted curve.
        /// </summary>
        public enum CurveColor
        {
            Rmeas,
            Tmeas,
            Tmeas_app,
            Toil,
            Tmeas_Skipped
        }

       private static Color[] DefaultColor =
            new Color[]{
                Color.Blue,
                Color.Green,
                Color.Brown,
                Color.Red,
                Color.Yellow,
                Color.Black,
                Color.Orange,
                Color.Navy
            };

       public static   Series AddSeriesOilTemp(string Caption, HRTCalc.MeasurementData d)
       {
           // The placeholder stays null when the method returns early, so AddSerie skips this
           // caption.
           d.Add(Caption, null);

           if (d == null) return null;
           if (d.TempOil == null || d.TempOil.Length == 0) return null;


           // The stride caps plots at about 200 points. For example, 1000 samples give a stride of
           // 5, and fewer than 400 samples give a stride of 1.
           int skipped = Math.Max(d.Time.Length / 200, 1);

           Series serie = new Series("", ChartType.XLine);

           switch (d.Fit.curveType)
           {

               case CurveType.W_Exp__O_const:
               case CurveType.W_Exp__O_lin:
               case CurveType.W_Exp__O_exp:
                   //Die Kurve-Öl-Fit Kurve.
                   int N = 100;
                   float timeMax = d.Time[d.Time.Length - 1];
                   float dt = timeMax / N;

                   for (int i = 0; i < N; i++)
                   {
                       float t = i * dt;
                       serie.AddTY(t, (float)d.Fit.Oil.CalcTemp(t));
                   }
                   break;
               case CurveType.T_meas_T1:
               case CurveType.T_meas_T2:
               // For the measured curve types, the per-sample oil temperatures are plotted at the
               // stride.
               case CurveType.T_meas_T1_T2:
                   // Die gemessene Tmeas-Kurve-Öl, aus Tmeas und Rcu berechnet.
                   for (int i = 0; i < d.Time.Length; i += skipped)
                   {
                       serie.AddTY(d.Time[i], d.TempOil[i]);
                   }
                   break;
               // The remaining curve types leave the series empty, but it is still registered and
               // returned.
               case CurveType.None:
                   break;
               case CurveType.Linear_:
                   break;
               case CurveType.Exp_:
                   break;
           }
           serie.SeriesScatterShape = ScatterShape.xcros;
           serie.ShowSeriesLine = true;
           serie.SeriesColor = GetDefaultColor(CurveColor.Toil);
           serie.ShowXLabel = false;

           d.Add(Caption, serie);
           return serie;
       }

       public static  Series AddSeriesRx(string Caption, HRTCalc.MeasurementData d)
       {
           d.Add(Caption, null);


           int skipped =Math.Max(d.Time.Length / 200, 1);
           // Plotted resistances are divided by Approx.dFactor.
           float scale = 1f / (float)d.Approx.dFactor;



           Series serieRmeas = new Series(d.Bez, ChartType.XLine);
           serieRmeas.SeriesColor = GetDefaultColor(CurveColor.Rmeas);

           for (int i = 0; i < d.RWindMeas.Length; i += skipped)
           {
               float R = d.RWindMeas[i];
               float f = d.Time[i];
               // NaN and zero resistances are left out, so gaps in the measurement do not plot as
               // zero.
               if (!float.IsNaN(R) && R != 0)
               {
                   serieRmeas.AddTY(f, R * scale);
               }
           }

           serieRmeas.SeriesScatterShape = ScatterShape.diamond;
           // Dots shrink to size 1 once there are more than 100 samples.
           serieRmeas.ScatterShapeSize = d.RWindMeas.Length > 100 ? 1 : 2;
           serieRmeas.ShowSeriesLine = false;
           serieRmeas.ShowXLabel = false;

           d.Add(Caption, serieRmeas);
           return serieRmeas;

       }

       /// <summary>
       /// Skipped is the count of leading samples shown by AddSeriesTempWindingMeasuredSkipped, so
       /// this series starts after them. Index 0 is plotted by neither method. For example, with
       /// Skipped 3, the skipped series holds indices 1 to 3 and this one starts at 4.
       /// </summary>
       public static  Series AddSeriesTempWindingMeasured(string Caption,
           HRTCalc.MeasurementData d, int Skipped)
       {
           d.Add(Caption, null);
           int skipped = Math.Max(d.Time.Length / 200, 1);
           float scale = 1f / (float)d.Approx.dFactor;

           Series serie = new Series(d.Bez, ChartType.XLine);
           serie.SeriesColor = GetDefaultColor(CurveColor.Tmeas);

           for (int i = Skipped + 1; i < d.TempWindMeas.Length; i += skipped)
           {
               serie.AddTY(d.Time[i], d.TempWindMeas[i]);
           }

           serie.SeriesScatterShape = ScatterShape.diamond;
           serie.ScatterShapeSize = d.RWindMeas.Length > 100 ? 1 : 2;
           serie.ShowSeriesLine = false;
           serie.ShowXLabel = false;
           d.Add(Caption, serie);
           return serie;

       }
       public static  Series AddSeriesTempWindingMeasuredSkipped(string Caption,
           HRTCalc.MeasurementData d, int Skipped)
       {
           d.Add(Caption, null);
           int skipped = Math.Max(d.Time.Length / 200, 1);
           float scale = 1f / (float)d.Approx.dFactor;

           Series serie = new Series(d.Bez, ChartType.XLine);
           serie.SeriesColor = GetDefaultColor(CurveColor.Tmeas_Skipped);

           // Math.Min keeps the loop inside the array when Skipped exceeds the sample count.
           for (int i = 1; i < Math.Min(Skipped + 1, d.TempWindMeas.Length); i += skipped)
           {
               serie.AddTY(d.Time[i], d.TempWindMeas[i]);
           }

           serie.SeriesScatterShape = ScatterShape.diamond;
           serie.ScatterShapeSize = d.RWindMeas.Length > 100 ? 1 : 2;
           serie.ShowSeriesLine = false;
           serie.ShowXLabel = false;
           d.Add(Caption, serie);
           return serie;

       }

       public static   Series AddSeriesTwindApprox(string Caption, HRTCalc.MeasurementData d)
       {
           d.Add(Caption, null);

           // Returns null, after registering the placeholder, when Calc_TempWindigApprox produced
           // no curve.
           if (d.TempWind_Approx == null) return null;
           Series serie = new Series("", ChartType.XLine);

           // The stride comes from the sample count, not from the approximation length. For
           // example, with a 100-point fit and 1000 samples the stride is 5, so 20 points are
           // drawn.
           int skipped = Math.Max(d.Time.Length / 200, 1);


           for (int i = 0; i < d.TempWind_Approx.Length; i += skipped)
           {
               float T = d.Time_Approx[i];
               float t = d.TempWind_Approx[i];
               serie.AddTY(T, t);
           }
           serie.SeriesScatterShape = ScatterShape.xcros;
           serie.ShowSeriesLine = true;

           serie.SeriesColor = GetDefaultColor(CurveColor.Tmeas_app);

           serie.ShowXLabel = false;

           d.Add(Caption, serie);
           return serie;
       }

       /// <summary>
       /// Builds a label-only series of ticks at 0 on the y axis. It also sets chart.XAxisMax to
       /// the last tick, which is at least 30.
       /// </summary>
       public static   Series GetSeriesTimeAxis(string Caption, HRTCalc.MeasurementData d, Chart chart)
       {
           //X-Achse, die Temperaturkurve, Bezugstemperatur
           float timeMax = d.Time[d.Time.Length - 1];
           float timeMin = 0;

           int iDeltaTime = (int)(timeMax - timeMin);
           int iSecondsInc;
           // The tick step grows with the time span. For example, a last sample at 450 s gives a
           // span of 450 and a step of 60 s.
           if (iDeltaTime < 30) iSecondsInc = 10;
           else if (iDeltaTime <= 120) iSecondsInc = 15;
           else if (iDeltaTime <= 300) iSecondsInc = 30;
           else if (iDeltaTime <= 600) iSecondsInc = 60;
           else if (iDeltaTime <= 3600) iSecondsInc = 300;
           else iSecondsInc = 600;


           int iMaxTimeAxisValue = Misc.RoundUp(iDeltaTime, iSecondsInc);
           iMaxTimeAxisValue = Math.Max(30, iMaxTimeAxisValue);




           Series seriesTimeAxis = new Series("", ChartType.XLine);
           seriesTimeAxis.ShowXLabel = true;
           seriesTimeAxis.SeriesScatterShape = ScatterShape.xcros;
           seriesTimeAxis.ShowSeriesLine = false;




           for (int i = Misc.RoundDn((int)timeMin, iSecondsInc); i <= iMaxTimeAxisValue; i += iSecondsInc)
           {

               // Axes up to 120 s are labelled in seconds, such as "90s". Longer axes use minutes
               // and seconds, so a tick at 90 s reads "1:30".
               if (iMaxTimeAxisValue <= 120)
                   seriesTimeAxis.AddTYY(i, 0, string.Format("{0}s", i));
               else
                   seriesTimeAxis.AddTYY(i, 0, string.Format("{0}:{1:00}", i / 60, i % 60));
           }
           d.Add(Caption, seriesTimeAxis);
           chart.XAxisMax = iMaxTimeAxisValue;
           return seriesTimeAxis;
       }



       /// <summary>
       /// Adds the stored series only if the caption exists and was not left as a null placeholder.
       /// </summary>
       public static  void AddSerie(Chart chart, string Caption, HRTCalc.MeasurementData d)
       {
           if (d.SeriesDict.ContainsKey(Caption) && d.SeriesDict[Caption] != null)
           {
               Series serie =d.SeriesDict[Caption];
               serie.XAxisMax = chart.XAxisMax;

               chart.AddSeries(serie);
           }
       }




       public static void Calc_TempOil(HRTCalc.MeasurementData d, CurveOil OilCurve)
       {
           // Without resistance data, the oil temperatures are cleared and an empty MinMax is
           // stored.
           if (d.RWindMeas == null)
           {
               d.TempOil = null;
               d.TempOil_mm = new MinMax();
               return;
           }

           d.TempOil = new float[d.RWindMeas.Length];
           for (int i = 0; i < d.RWindMeas.Length; i++)
           {
               // Each sample's oil temperature comes from the curve's GetOilTemp delegate, given
               // the record and the sample index.
               d.TempOil[i] = OilCurve.GetOilTemp.Invoke(d, i);
           }
           d.TempOil_mm = new MinMax(d.TempOil);
       }



       public static  void Calc_deltaTempWind(HRTCalc.MeasurementData d)
	   {
		   // Both arrays must exist and have the same length, or the difference is cleared.
		   if (d.TempOil==null || d.TempWindMeas == null || d.TempWindMeas.Length != d.TempOil.Length)
		   {
			   d.deltaTempWind = null;
			   return;
		   }

           d.deltaTempWind = new float[d.TempOil.Length];
		   for (int i = 0; i < d.TempOil.Length; i++)
		   {
			   // This gives the winding rise over oil per sample. For example, 75.0 minus 60.0
			   // gives 15.0.
			   d.deltaTempWind[i] = d.TempWindMeas[i] - d.TempOil[i];
		   }

	   }

       public static  void Calc_TempWindigMeas(HRTCalc.MeasurementData d)
       {
           if (d.RWindMeas == null)
           {
               d.TempWindMeas = null;
               d.TempWindMeas_mm = new MinMax();
               return;
           }

           d.TempWindMeas = new float[d.RWindMeas.Length];
           for (int i = 0; i < d.RWindMeas.Length; i++)
           {
               // Each resistance is converted through the cold reference Rcold.
               d.TempWindMeas[i] = d.Rcold.CalcTw(d.RWindMeas[i]);
           }
           d.TempWindMeas_mm = new MinMax(d.TempWindMeas);

       }


       public static  void Calc_TempWindigApprox(HRTCalc.MeasurementData d)
       {
           // An invalid approximation clears TempWind_Approx but leaves Time_Approx as it was.
           if (!d.Approx.Valid)
           {
               d.TempWind_Approx = null;
               return;
           }
           switch (d.Fit.curveType)
           {
               case CurveType.W_Exp__O_const:
               case CurveType.W_Exp__O_lin:
               case CurveType.W_Exp__O_exp:
                   //Die Kurve-Wicklung
                   int N = 100;
                   d.Time_Approx = new float[N];
                   d.TempWind_Approx = new float[N];
                   float timeMax = d.Time[d.Time.Length - 1];
                   float dt = timeMax / N;
                   for (int i = 0; i < N; i++)
                   {
                       float t = i * dt;
                       d.Time_Approx[i] = t;
                       // The winding approximation at time t is added to the oil fit at the same
                       // t.
                       d.TempWind_Approx[i] = (float)(d.Approx.curve.Fx(t) + d.Fit.Oil.CalcTemp(t));
                   }
                   break;

               case CurveType.T_meas_T1:
               case CurveType.T_meas_T2:
               case CurveType.T_meas_T1_T2:
                   // Winkung gemmessene Rx. umgerechnet in T
                   d.Time_Approx = new float[d.RWindMeas.Length];
                   d.TempWind_Approx = new float[d.RWindMeas.Length];

                   // This branch reads d.TempOil, so Calc_TempOil must have run first. The output
                   // arrays are sized from RWindMeas, which Calc_TempOil matches.
                   for (int i = 0; i < d.TempOil.Length; i++)
                   {
                       float f = d.Time[i];
                       d.Time_Approx[i] = f;

                       d.TempWind_Approx[i] = (float)d.Approx.curve.Fx(f) + d.TempOil[i];
   					}
                   break;

               // None, Linear_ and Exp_ all reach default and clear both approximation arrays.
               case CurveType.None:

               default:
                   d.Time_Approx = null;
                   d.TempWind_Approx = null;
                   break;

           }

       }
       /// <summary>
       /// This is a fixed mapping. Unlisted values fall back to Black, the same colour as
       /// Tmeas_app.
       /// </summary>
       public static Color GetDefaultColor(CurveColor col)
       {
           switch (col)
           {

               case CurveColor.Rmeas:
                   return Color.Blue;
               case CurveColor.Tmeas:
                   return Color.Green;
               case CurveColor.Tmeas_app:
                   return Color.Black;



               case CurveColor.Toil:
                   return Color.Brown;

               case CurveColor.Tmeas_Skipped:
                   return Color.Red;
               default:
                   return Color.Black;
           }

       }

    }
}
