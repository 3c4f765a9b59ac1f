/*
 * Interpolates excitation curves on a log-log scale. GetACT and GetAVT take the Excitation points
 * of a series and merge equal keys into one point in a SortedList, keyed by current for GetACT and
 * by voltage for GetAVT. For each requested current or voltage they pick two to four neighbouring
 * points, fit a power-law slope with GetSlope or GetSlopeAVT, and evaluate it at the requested
 * value. Results go back into the same series tagged MeasurementState.ACT. Both entry points first
 * remove every ACT value through DeleteActualACTValues, so calling one discards what the other
 * added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Peldetix.Library.CT1.MeasurementWinding;

namespace Peldetix.Library.CT1.MeasurementData
{
    /// <summary>
    /// All members are static; the only shared field is the predicate fm.
    /// </summary>
    public class CalcHelper
    {
        /// <summary>
        /// Calculates winding excitation
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="IxACTs"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static MeasurementResultValuesAsExcitation[] GetACT(MeasurementResultValuesSerie Data, float[] IxACTs, int count)
        {
            //clear Exist ACT values
            DeleteActualACTValues(Data);
            //prepare measured as extended excitation
            SortedList<double, MeasurementResultValuesAsExcitation> temp = new SortedList<double, MeasurementResultValuesAsExcitation>();

            // Reused for each excitation point; it holds that point's measured current, which is
            // the sort key.
            double key = 0.0;
            foreach (MeasurementResultValuesAsExcitation v1 in Data.GetValuesAll(MeasurementState.Excitation))
            {
                key = v1.MeasurementResultIx.ValueMeasurement;
                // Keys must be unique in a SortedList, so a second point with the same current is
                // merged rather than added.
                if (!temp.ContainsKey(key))
                {
                    temp.Add(v1.MeasurementResultIx.ValueMeasurement, v1);
                }
                else
                {
                    // This replaces the list entry with a new object, so the stored measurement in
                    // Data keeps its voltage, and a third duplicate is averaged with the running
                    // mean rather than weighted equally.
                    temp[key] = new MeasurementResultValuesAsExcitation(0.5 * (temp[key].MeasurementResultUx.ValueMeasurement + v1.MeasurementResultUx.ValueMeasurement), key, temp[key].Slope, MeasurementState.Excitation, temp[key]._Winding);
                }
            }
            //calculate as required
            for (int i = 0, count2 = count < IxACTs.Length ? count : IxACTs.Length; i < count2; i++)
            {
                // Each requested current up to min(count, IxACTs.Length) is interpolated; null
                // results (too few points, or a current outside the measured span) are skipped, so
                // the result can hold fewer entries than requested.
                MeasurementResultValuesAsExcitation temp2 = CalcHelper.GetACT(IxACTs[i], temp);
                if (temp2 != null)
                    Data.Add(temp2);
            }

            //return new ACT series
            List<MeasurementResultValuesAsExcitation> temp3 = new List<MeasurementResultValuesAsExcitation>();

            // Collects every ACT value the series now holds; since the old ones were removed
            // first, these are the ones just added.
            foreach (MeasurementResultValuesAsExcitation v1 in Data.GetValuesAll(MeasurementState.ACT).ToArray())
            {
                temp3.Add(v1);
            }


            return temp3.ToArray();
        }

        /// <summary>
        /// Interpolates the voltage at one current from points sorted by ascending current. Returns
        /// null when the list is null or has fewer than two points, or, with three or more points,
        /// when the current lies outside the first and last measured currents.
        /// </summary>
        public static MeasurementResultValuesAsExcitation GetACT(double IxACT, SortedList<double, MeasurementResultValuesAsExcitation> measuredData)
        {
            if (measuredData == null)
                return null;
            int count1 = measuredData.Count;

            double mid = 0; //our calculated ACT
            if (count1 <= 1)
                return null;   //no meas data


            //get entry1 values and Winding
            Winding winding1 = measuredData.Values[0]._Winding;

            MeasurementResultValuesAsExcitation res1 = null;


            MeasurementResultValues[] source = null;
            // With exactly two points no range check is made, so a current outside them is
            // extrapolated along their line.
            if (count1 == 2)
            {
                source = new MeasurementResultValues[] { measuredData.Values[0], measuredData.Values[1] };
            }
            else
            {
                // Both ends are inclusive: a current equal to the lowest or highest measured one
                // is still interpolated.
                if (IxACT < measuredData.Values[0].MeasurementResultIx.ValueMeasurement)
                    return null;//Ia below range
                if (IxACT > measuredData.Values[count1 - 1].MeasurementResultIx.ValueMeasurement)
                    return null;//Ia above range
                // With three points, the segment holding the current is used; a current equal to
                // the middle point falls into the upper segment.
                if (count1 == 3)
                {
                    if (IxACT < measuredData.Values[1].MeasurementResultIx.ValueMeasurement)
                    {
                        source = new MeasurementResultValues[] { measuredData.Values[0], measuredData.Values[1] };
                    }
                    else
                    {
                        source = new MeasurementResultValues[] { measuredData.Values[1], measuredData.Values[2] };
                    }
                }
                else
                {
                    // With four or more points, the first three points are fitted near the low
                    // end, and the last three near the high end (from the second-to-last point
                    // on).
                    if (IxACT < measuredData.Values[1].MeasurementResultIx.ValueMeasurement)
                    {
                        source = new MeasurementResultValues[] { measuredData.Values[0], measuredData.Values[1], measuredData.Values[2] };
                    }
                    else if (IxACT >= measuredData.Values[count1 - 2].MeasurementResultIx.ValueMeasurement)
                    {
                        source = new MeasurementResultValues[] { measuredData.Values[count1 - 3], measuredData.Values[count1 - 2], measuredData.Values[count1 - 1] };
                    }

                    // Example with currents 1, 2, 4, 8, 16 and IxACT 5: it is not below 2, nor at
                    // or above 8, so the loop finds 8 at index 3 and fits the points at 2, 4, 8
                    // and 16.
                    if (source == null)
                    {
                        //seems to be in a middle part, search for it and select 2 points on each side
                        source = null;
                        // The first point with Ix above IxACT has index at least 2 here, since
                        // IxACT is not below Values[1], and at most count1-2 since IxACT is
                        // below Values[count1-2], so i1-2 and i1+1 stay in range.
                        foreach (MeasurementResultValuesAsExcitation p1 in measuredData.Values)
                        {
                            if (IxACT < p1.MeasurementResultIx.ValueMeasurement)
                            {
                                int i1 = measuredData.IndexOfValue(p1);
                                source = new MeasurementResultValues[] { measuredData.Values[i1 - 2], measuredData.Values[i1 - 1], measuredData.Values[i1], measuredData.Values[i1 + 1] };
                                break;
                            }
                        }
                    }
                }
            }

            if (source == null)
                return null;//unsortable;

            // The fit returns the geometric mean point of the chosen points together with the
            // log-log slope m.
            MeasurementResultValuesAsExcitation m1 = GetSlope(source, MeasurementState.ACT);

            // Power law through that mean point: U = Ux_c * (IxACT / Ix_c)^m. Example: points (Ix
            // 1, U 10) and (Ix 10, U 100) give m = 1 and a mean point (3.162, 31.62), so IxACT 5
            // yields U = 50.
            mid = Math.Pow(10, Math.Log10(m1.MeasurementResultUx.ValueMeasurement) - m1.Slope * Math.Log10(m1.MeasurementResultIx.ValueMeasurement / IxACT));

            // Voltage is rounded to four decimals and current to six; the winding of the lowest
            // point is attached to every result.
            res1 = new MeasurementResultValuesAsExcitation(Math.Round(mid, 4), Math.Round(IxACT, 6), m1.Slope, MeasurementState.ACT, winding1);


            return res1;
        }


        /// <summary>
        /// Fits log10 of Value1 (voltage) against log10 of Value2 (current), so all values must be
        /// positive for the logarithms to be finite. Returns null for fewer than two points.
        /// </summary>
        public static MeasurementResultValuesAsExcitation GetSlope(MeasurementResultValues[] vals, MeasurementState type)
        {

            int count1 = vals.Length;
            if (count1 < 2)
                return null;

            MeasurementResultValues v1 = (MeasurementResultValues)vals[0];
            double Ual = (double)v1.MeasurementResultValue1.ValueMeasurement;
            double Ix = (double)v1.MeasurementResultValue2.ValueMeasurement;

            double Xl = Math.Log10(Ix);
            double Yl = Math.Log10(Ual);

            double X = Xl;
            double Y = Yl;
            double A = 0;
            double B = 0;
            double m = 0; ;

            for (int i1 = 1; i1 < count1; i1++)
            {
                v1 = (MeasurementResultValues)vals[i1];
                Ual = (double)v1.MeasurementResultValue1.ValueMeasurement;
                Ix = (double)v1.MeasurementResultValue2.ValueMeasurement;


                double X1 = Math.Log10(Ix);
                double Y1 = Math.Log10(Ual);
                // Deviations are taken from the first point, not from the mean, so the slope is a
                // least-squares line forced through the first point.
                double Xt = X1 - Xl;
                double Yt = Y1 - Yl;

                X += X1;
                Y += Y1;
                A += (Xt * Yt);
                B += (Xt * Xt);
            }

            // The averaged logs become the geometric means of current and voltage below.
            X = X / (double)count1;
            Y = Y / (double)count1;

            // m = sum(dX*dY) / sum(dX*dX); for the points (1, 10) and (10, 100) both sums are 1,
            // so m = 1.
            m = (double)(A / B);


            double TX = Math.Pow(10, X);
            double TY = Math.Pow(10, Y);



            // Voltage mean is passed first and current mean second, the same order the duplicate
            // merge uses, so the interpolators read them back through MeasurementResultUx and
            // MeasurementResultIx.
            MeasurementResultValuesAsExcitation ret = new MeasurementResultValuesAsExcitation(TY, TX, m, type, vals[0]._Winding);

            return ret;
        }


        /// <summary>
        /// Calculate terminal slope
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="UxACTs"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static MeasurementResultValuesAsExcitation[] GetAVT(MeasurementResultValuesSerie Data, float[] UxACTs, int count)
        {
            //clear Exist ACT values
            DeleteActualACTValues(Data);

            //prepare measured as extended excitation
            SortedList<double, MeasurementResultValuesAsExcitation> temp = new SortedList<double, MeasurementResultValuesAsExcitation>();

            // Here the sort key is the measured voltage, so equal voltages are merged and their
            // currents averaged in the same running way.
            double key = 0.0;
            foreach (MeasurementResultValuesAsExcitation v1 in Data.GetValuesAll(MeasurementState.Excitation))
            {
                key = (double)v1.MeasurementResultUx.ValueMeasurement;
                if (!temp.ContainsKey(key))
                {
                    temp.Add(v1.MeasurementResultUx.ValueMeasurement, v1);
                }
                else
                {

                    temp[key] = new MeasurementResultValuesAsExcitation(key, 0.5 * (temp[key].MeasurementResultIx.ValueMeasurement + v1.MeasurementResultIx.ValueMeasurement), temp[key].Slope, MeasurementState.Excitation, temp[key]._Winding);
                }
            }
            //calculate as required
            for (int i = 0, count2 = count < UxACTs.Length ? count : UxACTs.Length; i < count2; i++)
            {
                // Each requested voltage yields an interpolated current; results are tagged ACT
                // like those of GetACT.
                MeasurementResultValuesAsExcitation temp2 = CalcHelper.GetAVT(UxACTs[i], temp);
                if (temp2 != null)
                    Data.Add(temp2);
            }

            //return new ACT series
            List<MeasurementResultValuesAsExcitation> temp3 = new List<MeasurementResultValuesAsExcitation>();

            foreach (MeasurementResultValuesAsExcitation v1 in Data.GetValuesAll(MeasurementState.ACT).ToArray())
            {
                temp3.Add(v1);
            }


            return temp3.ToArray();
        }

        /// <summary>
        /// Mirrors the current-based GetACT, with the same point selection (by voltage) and the
        /// same null cases, but it solves for current.
        /// </summary>
        public static MeasurementResultValuesAsExcitation GetAVT(double UxACT, SortedList<double, MeasurementResultValuesAsExcitation> measuredData)
        {
            if (measuredData == null)
                return null;
            int count1 = measuredData.Count;

            double mid = 0; //our calculated ACT
            if (count1 <= 1)
                return null;   //no meas data


            //get entry1 values and Winding
            Winding winding1 = measuredData.Values[0]._Winding;

            MeasurementResultValuesAsExcitation res1 = null;


            MeasurementResultValues[] source = null;
            if (count1 == 2)
            {
                source = new MeasurementResultValues[] { measuredData.Values[0], measuredData.Values[1] };
            }
            else
            {
                // Range limits apply to voltage here and are inclusive at both ends.
                if (UxACT < (double)measuredData.Values[0].MeasurementResultUx.ValueMeasurement)
                    return null;//Ia below range
                if (UxACT > (double)measuredData.Values[count1 - 1].MeasurementResultUx.ValueMeasurement)
                    return null;//Ia above range
                if (count1 == 3)
                {
                    if (UxACT < (double)measuredData.Values[1].MeasurementResultUx.ValueMeasurement)
                    {
                        source = new MeasurementResultValues[] { measuredData.Values[0], measuredData.Values[1] };
                    }
                    else
                    {
                        source = new MeasurementResultValues[] { measuredData.Values[1], measuredData.Values[2] };
                    }
                }
                else
                {

                    if (UxACT < (double)measuredData.Values[1].MeasurementResultUx.ValueMeasurement)
                    {
                        source = new MeasurementResultValues[] { measuredData.Values[0], measuredData.Values[1], measuredData.Values[2] };
                    }
                    else if (UxACT >= (double)measuredData.Values[count1 - 2].MeasurementResultUx.ValueMeasurement)
                    {
                        source = new MeasurementResultValues[] { measuredData.Values[count1 - 3], measuredData.Values[count1 - 2], measuredData.Values[count1 - 1] };
                    }

                    if (source == null)
                    {
                        //seems to be in a middle part, search for it and select 2 points on each side
                        source = null;
                        // Finds the first point whose voltage exceeds UxACT; two points on either
                        // side of it are fitted, as in GetACT.
                        foreach (MeasurementResultValuesAsExcitation p1 in measuredData.Values)
                        {
                            if (UxACT < (double)p1.MeasurementResultUx.ValueMeasurement)
                            {
                                int i1 = measuredData.IndexOfValue(p1);
                                source = new MeasurementResultValues[] { measuredData.Values[i1 - 2], measuredData.Values[i1 - 1], measuredData.Values[i1], measuredData.Values[i1 + 1] };
                                break;
                            }
                        }
                    }
                }
            }

            if (source == null)
                return null;//unsortable;

            MeasurementResultValuesAsExcitation m1 = GetSlopeAVT(source, MeasurementState.ACT);

            // I = Ix_c * (UxACT / Ux_c)^m, with m from the log-current over log-voltage fit. With
            // points (U 10, I 1) and (U 100, I 10), m = 1 and UxACT 50 gives I = 5.
            mid = Math.Pow(10, Math.Log10((double)m1.MeasurementResultIx.ValueMeasurement) - m1.Slope * Math.Log10((double)m1.MeasurementResultUx.ValueMeasurement / UxACT));

            // The requested voltage is rounded to four decimals and the interpolated current to
            // six, the same precision as GetACT.
            res1 = new MeasurementResultValuesAsExcitation(Math.Round(UxACT, 4), Math.Round(mid, 6), m1.Slope, MeasurementState.ACT, winding1);


            return res1;
        }

        /// <summary>
        /// Same anchored least-squares fit as GetSlope with the axes swapped: x is log10 of Value1
        /// (voltage) and y is log10 of Value2 (current). The returned point still lists the voltage
        /// mean first.
        /// </summary>
        public static MeasurementResultValuesAsExcitation GetSlopeAVT(MeasurementResultValues[] vals, MeasurementState type)
        {

            int count1 = vals.Length;
            if (count1 < 2)
                return null;

            MeasurementResultValues v1 = (MeasurementResultValues)vals[0];
            double Ual = (double)v1.MeasurementResultValue1.ValueMeasurement;
            double Ix = (double)v1.MeasurementResultValue2.ValueMeasurement;

            double Xl = Math.Log10(Ual);
            double Yl = Math.Log10(Ix);

            double X = Xl;
            double Y = Yl;
            double A = 0;
            double B = 0;
            double m = 0; ;

            for (int i1 = 1; i1 < count1; i1++)
            {
                v1 = (MeasurementResultValues)vals[i1];
                Ual = (double)v1.MeasurementResultValue1.ValueMeasurement;
                Ix = (double)v1.MeasurementResultValue2.ValueMeasurement;


                double X1 = Math.Log10(Ual);
                double Y1 = Math.Log10(Ix);
                double Xt = X1 - Xl;
                double Yt = Y1 - Yl;

                X += X1;
                Y += Y1;
                A += (Xt * Yt);
                B += (Xt * Xt);
            }

            X = X / (double)count1;
            Y = Y / (double)count1;

            // Here m is the change in log current per change in log voltage; for two points it is
            // exactly the reciprocal of the slope GetSlope gives.
            m = (double)(A / B);


            double TX = Math.Pow(10, X);
            double TY = Math.Pow(10, Y);



            MeasurementResultValuesAsExcitation ret = new MeasurementResultValuesAsExcitation(TX, TY, m, type, vals[0]._Winding);

            return ret;
        }

        /// <summary>
        /// Selects values whose mode is ACT; both interpolators use it for clean-up.
        /// </summary>
        private static Predicate<MeasurementResultValues> fm = delegate(MeasurementResultValues x) { return x.MeasurementResultMode == MeasurementState.ACT; };
        /// <summary>
        /// Deletes all previous stored calculated ac values so that the can be calculated again
        /// </summary>
        /// <param name="Data"></param>
        public static void DeleteActualACTValues(MeasurementResultValuesSerie Data)
        {
            // Removes every ACT entry, both current-based and voltage-based results, since both
            // are stored with the same mode.
            Data.RemoveAll(fm);
        }


    }
}
