/*
 * Misc clamps numbers and rounds them up or down to multiples of a step, while MinMax and
 * MinMaxInt record the smallest and largest of the values they see. The trackers start from
 * inverted sentinels, so MinVal exceeds MaxVal after empty or null input. MinMax accepts arrays, a
 * circular slice of a float array or other MinMax instances, and grows further through NewValue.
 */
using System;

namespace Peldetix.Library.CE.Mathematics
{
    public class Misc
    {
        /// <summary>
        /// If min exceeds max the lower check wins, so LimitNumber(5, 10, 0) returns 10; a NaN
        /// fails both tests and comes back unchanged.
        /// </summary>
        public static float LimitNumber(float x, float min, float max)
        {
            if (x < min) return min;
            if (x > max) return max;
            return x;
        }

        public static double LimitNumber(double x, double min, double max)
        {
            if (x < min) return min;
            if (x > max) return max;
            return x;
        }

        public static int LimitNumber(int x, int min, int max)
        {
            if (x < min)
                return min;
            if (x > max)
                return max;
            return x;
        }

        /// <summary>
        ///     Rundet einen double-Wert auf ein volles Vielfache von rnd auf und gibt den gerundeten Wert zurück
        /// </summary>
        /// <param name="x"></param>
        /// <param name="rnd"></param>
        /// <returns></returns>
        /// <remarks>RoundUp(1.05, 0.1) returns 1.1</remarks>
        public static double RoundUp(double x, double rnd)
        {
            if (rnd <= 0) return x;
            // The 1e-9 absorbs division error: 1.1 / 0.1 is 11.000000000000002 in double, whose
            // ceiling would be 12, but after the subtraction it becomes 11, giving about 1.1.
            return rnd * Math.Ceiling(x / rnd - 1e-9);
        }

        public static float RoundUp(float x, float rnd)
        {
            if (rnd <= 0) return x;
            return (float) (rnd * Math.Ceiling(x / rnd - 1e-9));
        }

        /// <summary>
        ///     Rundet einen Integer-Wert auf ein Vielfaches
        /// </summary>
        /// <param name="x"></param>
        /// <param name="rnd"></param>
        /// <returns></returns>
        /// <example>RoundUp(14, 32) returns 32</example>
        public static int RoundUp(int x, int rnd)
        {
            if (rnd <= 1) return x;
            // Integer division truncates: RoundUp(14, 32) is 32 * (45 / 32) = 32, and RoundUp(-14,
            // 32) is 32 * (17 / 32) = 0.
            return rnd * ((x + rnd - 1) / rnd);
        }

        public static double RoundDn(double x, double rnd)
        {
            if (rnd <= 0) return x;
            if (x == 0) return 0;
            // Rounding the quotient to two decimals first keeps 0.3 / 0.1 = 2.9999999999999996
            // from flooring to 2. As a side effect, a quotient just below a whole number, such as
            // 2.999, is also treated as 3.
            return rnd * Math.Floor(Math.Round(x / rnd, 2));
        }

        public static float RoundDn(float x, float rnd)
        {
            return (float) RoundDn((double) x, rnd);
        }

        public static int RoundDn(int x, int rnd)
        {
            if (rnd <= 1) return x;
            // Truncation toward zero rounds negative values up: RoundDn(-14, 32) returns 0.
            return rnd * (x/rnd);
        }
    }

    public class MinMax
    {
        public double MaxVal = double.NegativeInfinity;
        public double MinVal = double.PositiveInfinity;

        /// <summary>
        /// Grenzen der Werte; auch einzeln aufgezählt, z. B. new MinMax(start, end).
        /// </summary>
        public MinMax(params double[] arr)
        {
            if (arr == null) return;
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i] < MinVal) MinVal = arr[i];
                if (arr[i] > MaxVal) MaxVal = arr[i];
            }
        }

        public MinMax(float[] arr)
        {
            if (arr == null) return;
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i] < MinVal) MinVal = arr[i];
                if (arr[i] > MaxVal) MaxVal = arr[i];
            }
        }

        public MinMax(float[] arr, int Start, int Anzahl)
        {
            try
            {
                if (arr == null) return;
                for (int i = 0; i < Anzahl; i++)
                {
                    // The index wraps, so Start 8 and Anzahl 4 on ten values reads 8, 9, 0, 1. An
                    // empty array or a negative Start throws inside the try, keeping whatever
                    // limits were found before.
                    int dx = (Start + i)%arr.Length;
                    if (arr[dx] < MinVal) MinVal = arr[dx];
                    if (arr[dx] > MaxVal) MaxVal = arr[dx];
                }
            }
            catch {}
        }

        public MinMax()
        {
        }

        /// <summary>
        /// Gemeinsame Grenzen mehrerer MinMax (null-Einträge werden übergangen).
        /// </summary>
        public MinMax(params MinMax[] parts)
        {
            if (parts == null) return;
            foreach (MinMax m in parts)
            {
                // Null parts are skipped, and an empty part changes nothing because its sentinels
                // never win the comparisons.
                if (m == null) continue;
                if (m.MinVal < MinVal) MinVal = m.MinVal;
                if (m.MaxVal > MaxVal) MaxVal = m.MaxVal;
            }
        }

        public void NewValue(double val)
        {
            if (val < MinVal) MinVal = val;
            if (val > MaxVal) MaxVal = val;
        }
    }

    public class MinMaxInt
    {
        public int MaxVal = int.MinValue;
        public int MinVal = int.MaxValue;

        public MinMaxInt(System.Collections.Generic.IEnumerable<int> arr)
        {
            if (arr == null) return;

            foreach (int area in arr)
            {
                if (area< this.MinVal) MinVal = area;
                if (area > MaxVal) MaxVal = area;
            }
        }
    }
}
