/*
 * Defines the oil-temperature models offered for HRT evaluation and a static catalogue of them.
 * Each CurveOil carries an id, curve type, display name, file-name abbreviation and a delegate
 * that returns the oil temperature for sample i of a MeasurementData. The static constructor fills
 * AllCurves once with ids -1 to 7. Fit-based models read the oil fit at the sample's time, while
 * measured models read T1, T2 or their mean from the raw data.
 */
using System.Collections.Generic;

namespace Peldetix.Firmware.WR50.HRTCalc
{
    public class CurveOilGroup : List<CurveOil>
    {
        public static CurveOilGroup AllCurves;

        // static area
        static CurveOil.delGetOilTemp oilFitConst = (MeasurementData d, int i) =>
        {
            // The three fit delegates have identical bodies: each evaluates d.Fit.Oil at d.Time[i]
            // and narrows the double to float.
            return (float)d.Fit.Oil.CalcTemp(d.Time[i]);
        };
        static CurveOil.delGetOilTemp oilFitLin = (MeasurementData d, int i) =>
        {
            return (float)d.Fit.Oil.CalcTemp(d.Time[i]);
        };
        static CurveOil.delGetOilTemp oilFitExp = (MeasurementData d, int i) =>
        {
            return (float)d.Fit.Oil.CalcTemp(d.Time[i]);
        };
        static CurveOil.delGetOilTemp oilT1 = (MeasurementData d, int i) =>
        {
            // When RawData and Time differ in length, raw rows are read one index behind, so time
            // index i maps to raw row i-1. For example, with 11 times and 10 rows, i=5 reads
            // RawData[4], and i=0 has no row and yields NaN.
            if (d.RawData.Count != d.Time.Length)
            {
                if (i == 0)
                {
                    return float.NaN;
                }
                return d.RawData[i - 1].Temp1;
            }
            return d.RawData[i].Temp1;
        };
        static CurveOil.delGetOilTemp oilT2 = (MeasurementData d, int i) =>
        {
            if (d.RawData.Count != d.Time.Length)
            {
                if (i == 0)
                {
                    return float.NaN;
                }
                return d.RawData[i - 1].Temp2;
            }
            return d.RawData[i].Temp2;
        };
        static CurveOil.delGetOilTemp oilAvgT1T2 = (MeasurementData d, int i) =>
        {
            if (d.RawData.Count != d.Time.Length)
            {
                if (i == 0)
                {
                    return float.NaN;
                }
                // Averages T1 and T2 with the same one-row shift as the single-sensor delegates.
                return 0.5f*(d.RawData[i-1].Temp1 + d.RawData[i-1].Temp2);
            }
            return 0.5f*(d.RawData[i].Temp1 + d.RawData[i].Temp2);
        };

        public CurveOilGroup(List<CurveOil> lst)
            : base(lst)
        {
        }

        public CurveOilGroup()
        {
        }

        static CurveOilGroup()
        {
            AllCurves = new CurveOilGroup();
            // The entries with ids -1, 0 and 1 set no GetOilTemp, so they keep the constructor's
            // delegate that always returns 0.
            AllCurves.Add(new CurveOil() { Id = -1, curveType = CurveType.None, Name = "No Model", FileNameAbb = "", HRTmode = HRTMode.Tx });
            AllCurves.Add(new CurveOil() { Id = 0, curveType = CurveType.Linear_, Name = "linear", FileNameAbb = "L" });
            AllCurves.Add(new CurveOil() { Id = 1, curveType = CurveType.Exp_, Name = "exp", FileNameAbb = "EX" });
            AllCurves.Add(new CurveOil() { Id = 2, curveType = CurveType.W_Exp__O_const, Name = "θOil const", FileNameAbb = "EC", GetOilTemp = oilFitConst });
            AllCurves.Add(new CurveOil() { Id = 3, curveType = CurveType.W_Exp__O_lin, Name = "θOil lin", FileNameAbb = "EL", GetOilTemp = oilFitLin });
            AllCurves.Add(new CurveOil() { Id = 4, curveType = CurveType.W_Exp__O_exp, Name = "θOil exp", FileNameAbb = "EE", GetOilTemp = oilFitExp });
            AllCurves.Add(new CurveOil() { Id = 5, curveType = CurveType.T_meas_T1, Name = "θOil T1", FileNameAbb = "T1", GetOilTemp = oilT1 });
            AllCurves.Add(new CurveOil() { Id = 6, curveType = CurveType.T_meas_T2, Name = "θOil T2", FileNameAbb = "T2", GetOilTemp = oilT2 });
            AllCurves.Add(new CurveOil() { Id = 7, curveType = CurveType.T_meas_T1_T2, Name = "θOil Avg(T1,T2)", FileNameAbb = "T12", GetOilTemp = oilAvgT1T2 });
        }
    }
    public class CurveOil
    {
        // instance area
        public int Id;
        public CurveType curveType;
        public string Name;
        public string FileNameAbb;

        public HRTMode HRTmode; //HRT_60k  HRT11  Tin_calc_Tout_measured

        /// <summary>
        /// idx is a time index into data.Time; the measured delegates translate it to a RawData
        /// row.
        /// </summary>
        public delegate float delGetOilTemp(MeasurementData data, int idx);
        public delGetOilTemp GetOilTemp;

        /// <summary>
        /// Assigns a delegate that returns 0, so GetOilTemp is never null on objects built through
        /// this constructor.
        /// </summary>
        public CurveOil()
        {
            HRTmode = HRTMode.Tx;
            GetOilTemp = (MeasurementData d, int i) =>
            {
                return 0.0f;
            };
        }

        /// <summary>
        /// This overload sets neither GetOilTemp nor HRTmode, so callers must assign GetOilTemp
        /// before invoking it.
        /// </summary>
        public CurveOil(int Id, CurveType curveType, string Name)
        {
            this.Id = Id;
            this.curveType = curveType;
            this.Name = Name;
        }

        /// <summary>
        /// Returns Name, so converting an entry to text gives its display name rather than the type
        /// name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
