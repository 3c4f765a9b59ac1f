/*
 * Keeps float readings in a ring buffer and computes average, variance, standard deviation and a
 * resolution figure over the newest AvgDataSize of them, optionally smoothing each reading first.
 * NewValue stores a slot and invalidates the cached sums, which sum_x and sum_x2 rebuild in double
 * on the next query. The window defaults to the whole buffer. N is derived on every access, so the
 * statistics can be read in any order. Varianz sums squared deviations from the mean, and
 * ResultResolution is capped at 9.9.
 */
using System;

namespace Peldetix.Library.CE.DeviceControl
{
    public class DC_MovAvg_flt
    {
        private bool _FilterOn;
        public bool FilterOn
        {
            get { return _FilterOn; }
            set
            {
                // Resetting x_1 lets the next reading seed the filter instead of an old output.
                if (value)
                    x_1 = float.NaN;
                _FilterOn = value;
            }
        }

        private static int LimitNumber(int v, int min, int max)
        {
            if (v > max) return max;
            if (v < min) return min;
            return v;
        }

        public float FilterKoeff = 1;
        public float x_1 = Single.NaN;

        bool bSumValid, bSum2Valid;

        public float[] Data;
        private int _index;

        private int _avgSize;


        public DC_MovAvg_flt(int SizeMax)
        {
            // Buffer length is clamped to 8..64, and the averaging window starts at the full
            // buffer length.
            SizeMax = LimitNumber(SizeMax, 8, 64);
            Data = new float[SizeMax];
            AvgDataSize = SizeMax;

            _index = 0;
        }

        public void Clear()
        { 
            // Clears the count, the filter seed and every slot, and invalidates both cached sums.
            _index = 0;
            x_1 = float.NaN;

            for (int i = 0; i < Data.Length; i++)
                Data[i] = 0;

            bSumValid = false;
            bSum2Valid = false;
        }

        public void NewValue(float f)
        {
            if (_FilterOn)
            {
                if (float.IsNaN(x_1)) x_1 = f;
                // FilterKoeff weights the new reading: 1 (the default) passes the reading through,
                // 0 always yields x_1. x_1 holds the previous output, so the output is pulled
                // toward the previous value.
                f = x_1 + (f - x_1) * FilterKoeff;
                // With x_1 = 10, a reading of 20 and FilterKoeff 0.5, the stored value and new x_1
                // are 15.
                x_1 = f;
            }

            Data[Index] = f;
            _index++;
            bSumValid = false;
            bSum2Valid = false;
        }

        private int Index { get { return _index % Data.Length; } }

        /// <summary>
        /// Total readings since construction or Clear, not capped at the buffer length.
        /// </summary>
        public int NumOfValsInDataBuffer { get { return _index; } }

        public int NumOfValsInAvgBuffer
        { get { return Math.Min(NumOfValsInDataBuffer, AvgDataSize); } }

        public int AvgDataSize
        {
            get { return _avgSize; }
            // Clamped to 1..Data.Length, so the window never reads beyond the buffer.
            set { _avgSize = LimitNumber(value, 1, Data.Length); }
        }

        /// <summary>
        /// Marked obsolete as an error, so any use fails to compile; these auto-properties have no
        /// link to the buffer.
        /// </summary>
        [System.Obsolete("use AvgDataSize zum setzten, und  NumOfValsInAvgBuffer zu abfragen",true)]
        public int AvgSize { get; set; }

        /// <summary>
        /// use NumOfValsInAvgBuffer instead
        /// </summary>
        [System.Obsolete(" use NumOfValsInAvgBuffer instead", true)]
        public int NumOfValues { get; set; }

        public bool IsFull()
        {
            return IsFull(0);
        }

        public bool IsFull(int Add)
        {
            // Compares the total count, not the windowed one. Add asks for that many readings
            // beyond the window, so window 8 with Add 2 needs 10.
            return NumOfValsInDataBuffer >= _avgSize + Add;
        }

        #region private calcualtion methods
        private double sum_x
        {
            get
            {
                if (!bSumValid)
                {
                    _sum_x = 0;
                    for (int i = NumOfValsInAvgBuffer, ii = 1; ii <= i; ii++)
                    {
                        // ii never exceeds NumOfValsInAvgBuffer, which is at most _index, so
                        // _index − ii stays non-negative without an offset.
                        double f = Data[(_index - ii) % Data.Length];
                        _sum_x += f;
                    }
                    bSumValid = true;
                }
                return _sum_x;
            }
        }
        double _sum_x;


        private double sum_x2
        {
            get
            {
                if (!bSum2Valid)
                {
                    _sum_x2 = 0;
                    for (int i = NumOfValsInAvgBuffer, ii = 1; ii <= i; ii++)
                    {
                        double f = Data[(_index - ii) % Data.Length];
                        _sum_x2 += f * f;
                    }
                    bSum2Valid = true;
                }
                return _sum_x2;
            }
        }
        double _sum_x2;

        /// <summary>
        /// At least 1, so Average of an empty buffer divides the zero sum by 1 and returns 0.
        /// </summary>
        int N { get { return Math.Max(1, NumOfValsInAvgBuffer); } }

        #endregion

        public float Average()
        {
            return (float)(sum_x / (float)N);
        }


        public float Varianz
        {
            get
            {
                // Two-pass population variance: first the mean, then squared deviations divided by
                // N. Readings 1, 2, 3, 4 give 5/4 = 1.25.
                if (N < 2) return 0;

                double fAvg = sum_x / N;
                double res = 0;

                for (int i = 1; i <= N; i++)
                {
                    double f = Data[(_index - i) % Data.Length];
                    double df = f - fAvg;
                    res += (df * df);
                }
                return (float)(res / N);
            }
        }


        public float StdAb
        {
            get
            {
                return (float)Math.Sqrt(Varianz);
            }
        }

        public float ResultResolution
        {
            get
            {
                if (N <= 2)
                    return 0; // fehlerhaft ....

                double AvgSqare = sum_x * sum_x;
                double VarianzSqare = N * sum_x2 - AvgSqare;
                double q_x = (VarianzSqare / AvgSqare);

                // Catches q = 0 for identical readings and any negative q, returning the 9.9
                // ceiling instead of taking the logarithm.
                if (q_x < 1e-20)
                    return 9.9f;

                // −0.5·log10(q): q = 1e-6 gives 3, and anything above 9.9 is capped.
                q_x = -Math.Log10(Math.Abs(q_x)) * 0.5;
                return (float)Math.Min(q_x, 9.9);
            }
        }



    }
}
