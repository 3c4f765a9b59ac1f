using System;
using System.Collections.Generic;
using System.Globalization;

using Peldetix.DataAdapter;
using Peldetix.Library.CE.Controls.ChartControl;
using Peldetix.Library.CE.Mathematics;

namespace Peldetix.Firmware.WR50.HRTCalc
{
    /// <summary>
    /// Eine Messreihe des Erwärmungslaufs (ein Kanal einer WR-Messung): Zeiten, gemessene
    /// Widerstände, daraus Wicklungs- und Öltemperaturen, Bezugswerte (Rcold/Tref/Tk aus der
    /// Stufe des Profils) und das Ergebnis der Auswertung (Approx). Für Diagramme über der Stufe
    /// (ParameterType.Tap) steht statt der Zeit die Stufe.
    /// </summary>
    public class MeasurementData
    {
        public string Bez = string.Empty;
        public int Ch;
        public ParameterType ParaType = ParameterType.Time;
        public float fRange;
        public TrafoProfilStructure.WRHeaderRow WRHeaderRow;
        public TrafoProfilStructure.SetupTapsRow Tap;
        /// <summary>Stufe (SetupTapsId) jedes Messpunkts, parallel zu Time/RWindMeas</summary>
        public int[] iTap = new int[0];
        public int iMinTap;
        public int iMaxTap;

        /// <summary>Die Messwerte der Reihe (Temperaturen T1/T2 für die Ölmodelle)</summary>
        public List<TrafoProfilStructure.WRResultsRow> RawData = new List<TrafoProfilStructure.WRResultsRow>();

        public float[] Time = new float[0];
        public float[] RWindMeas = new float[0];
        public float[] TempWindMeas;
        public float[] TempOil;
        public float[] deltaTempWind;
        public float[] Time_Approx;
        public float[] TempWind_Approx;

        public MinMax TempWindMeas_mm = new MinMax();
        public MinMax TempOil_mm = new MinMax();
        public MinMax TempWind_Approx_mm = new MinMax();

        /// <summary>Anzahl der ersten Punkte, die nicht in die Auswertung eingehen</summary>
        public int SkipPoints = 0;

        public RcoldTrefTK Rcold = new RcoldTrefTK();
        public CurveFit Fit = new CurveFit();
        public Approximation2 Approx = new Approximation2();

        public Dictionary<string, Series> SeriesDict = new Dictionary<string, Series>();

        /// <summary>
        /// Merkt die Reihe eines Diagramms unter ihrem Titel (null: Titel nur anmelden).
        /// </summary>
        public void Add(string Caption, Series serie)
        {
            SeriesDict[Caption] = serie;
        }

        /// <summary>
        /// Übernimmt die Messwerte eines Kanals: nach Zeit (Relativzeit der Messung in Sekunden)
        /// oder nach Stufe sortiert. Widerstand ist der unkorrigierte Messwert (RPreValue).
        /// </summary>
        public void Fill(List<TrafoProfilStructure.WRResultsRow> Rows, ParameterType ParaType)
        {
            this.ParaType = ParaType;
            RawData = new List<TrafoProfilStructure.WRResultsRow>(Rows);
            if (ParaType == ParameterType.Time)
                RawData.Sort(delegate (TrafoProfilStructure.WRResultsRow a, TrafoProfilStructure.WRResultsRow b) { return TimeOf(a).CompareTo(TimeOf(b)); });
            else
                RawData.Sort(delegate (TrafoProfilStructure.WRResultsRow a, TrafoProfilStructure.WRResultsRow b) { return TapOf(a).CompareTo(TapOf(b)); });

            int n = RawData.Count;
            Time = new float[n];
            RWindMeas = new float[n];
            iTap = new int[n];
            for (int i = 0; i < n; i++)
            {
                TrafoProfilStructure.WRResultsRow r = RawData[i];
                Time[i] = ParaType == ParameterType.Time ? (float)TimeOf(r) : TapOf(r);
                RWindMeas[i] = float.IsNaN(r.RPreValue) ? r.RValue : r.RPreValue;
                iTap[i] = TapOf(r);
            }

            if (n > 0)
            {
                TrafoProfilStructure.WRResultsRow first = RawData[0];
                Ch = first.Ch;
                WRHeaderRow = first.WRHeaderRow;
                fRange = first.IRange;
                Tap = first.SetupTapsRow;
                if (Tap != null)
                {
                    Rcold.Rcold = Tap.Rnom;
                    Rcold.Tk = Tap.WindingSystemRow.Material;
                    Rcold.Tref = Tap.WindingSystemRow.TRef;
                }
            }
            Approx = new Approximation2();
            Approx.dFactor = 1;
            Approx.mmR = new MinMax(RWindMeas);
            Approx.mmRapp = new MinMax(Approx.mmR);
        }

        /// <summary>
        /// Relativzeit "hh:mm:ss" in Sekunden (Stunden dürfen über 24 gehen).
        /// </summary>
        public static double TimeOf(TrafoProfilStructure.WRResultsRow r)
        {
            string s = r.IsTimeRelNull() ? string.Empty : r.TimeRel;
            string[] p = s.Split(':');
            double t = 0;
            foreach (string x in p)
            {
                double v;
                if (!double.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out v)) v = 0;
                t = t * 60 + v;
            }
            return t;
        }

        private static int TapOf(TrafoProfilStructure.WRResultsRow r)
        {
            return r.IsSetupTapIdNull() ? 0 : r.SetupTapId;
        }

        public override string ToString()
        {
            return Bez;
        }
    }
}
