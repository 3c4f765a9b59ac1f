/*
 * Keeps the latest readings in a fixed-size ring buffer and reports their moving average,
 * variance, standard deviation and a resolution figure, optionally smoothing each reading first.
 * NewValue writes a slot and marks the cached sums invalid. sum_x and sum_x2 then rebuild lazily
 * over the newest AvgSize entries. Average stores the divisor N that Varianz and ResultResolution
 * read, so call Average first to get figures for the current window.
 */
using System;

namespace Peldetix.Library.CE.DeviceControl
{
    public class DC_MovAvg_dbl
    {
        private bool _FilterOn ;
        public bool FilterOn
        { get { return _FilterOn; }
        set
        {
            // Resetting x_1 makes the next NewValue seed the filter with its own reading, so
            // output from before the switch is not mixed in.
            if (value)
                x_1 = double.NaN;
            _FilterOn = value;
        } }

        private static int LimitNumber(int v, int min, int max)
        {
            if (v > max) return max;
            if (v < min) return min; return v;
        }

        public double FilterKoeff = 1;
        /// <summary>
        /// Last smoothed output, NaN until the first filtered reading arrives.
        /// </summary>
        public double x_1 = double.NaN;

        bool bSumValid, bSum2Valid;
        int _index;
        public double[] Data;
        private double _sum_x;
        private double _sum_x2;
        /// <summary>
        /// Requested window length, 4 by default; the AvgSize setter clamps it to 4..Data.Length.
        /// </summary>
        private int _avgSize=4;
        private int N;

        public DC_MovAvg_dbl(int SizeMax)
        {
            // The buffer length is clamped to 8..64, so 100 gives 64 slots and 3 gives 8.
            SizeMax = LimitNumber(SizeMax, 8, 64);
            Data = new double[SizeMax];
            _index = 0;
        }

        /// <summary>
        /// Resets the count, the filter seed and every slot, and invalidates both cached sums so
        /// the next query recomputes them.
        /// </summary>
        public void Clear()
        {
            _index = 0;
            x_1 = double.NaN;

            for (int i = 0; i < Data.Length; i++)
                Data[i] = 0;

            bSumValid = false;
            bSum2Valid = false;
        }

        public void NewValue(double f)
        {
            if (_FilterOn)
            {
                if (Double.IsNaN(x_1)) x_1 = f;
                // FilterKoeff weights the new reading: 1 (the default) passes the reading through,
                // 0 always yields x_1, the previous output.
                f = x_1 + (f - x_1) * FilterKoeff;
                // With x_1 = 10, a reading of 20 and FilterKoeff 0.25, the stored value and new
                // x_1 are 12.5.
                x_1 = f;
            }

            Data[Index] = f;
            // _index counts every reading since construction or Clear and is never wrapped; Index
            // maps it to a slot, so the oldest value is overwritten once the buffer is full.
            _index++;
            bSumValid = false;
            bSum2Valid = false;
            
        }

        private int Index
        {
            get { return _index % Data.Length; }
        }

        public int AvgSize
        {
            // Readings actually averaged: the count so far, capped at the window, but at least 1;
            // window 8 with 3 readings gives 3, and with none gives 1.
            get { return  LimitNumber(NumOfValues,1, _avgSize); }
            set { _avgSize = LimitNumber(value, 4, Data.Length); }
        }

        public int NumOfValues
        {
            get { return Math.Min(_index, _avgSize); }
        }



        public bool IsFull
        {
            // True once at least the window length of readings has arrived.
            get { return NumOfValues >= _avgSize;}
        }

#region private calcualtion methods
        private double sum_x
        {
            get
            {
                if (!bSumValid)
                {
                    _sum_x = 0;
                    for (int i = AvgSize, ii = 1; ii <= i; ii++)
                    {
                        // Walks back from the newest slot (_index − 1); adding Data.Length keeps
                        // the index non-negative while _index is smaller than ii.
                        double f = Data[(_index - ii + Data.Length) % Data.Length];                        
                        _sum_x += f;
                    }
                    bSumValid = true;
                }
                return _sum_x;
            }
        }

        private double sum_x2
        {
            get
            {
                if (!bSum2Valid)
                {
                    _sum_x2 = 0;
                    for (int i = AvgSize, ii = 1; ii <= i; ii++)
                    {
                        double f = Data[(_index - ii + Data.Length) % Data.Length];
                        _sum_x2 += f * f;
                    }
                    bSum2Valid = true;
                }
                return _sum_x2;
            }
        }
#endregion

        public double Average()
        {
            // N is kept for Varianz and ResultResolution and is at least 1, so the division never
            // uses zero.
            N = Math.Max(1, AvgSize);
            return (double)( (double)sum_x / N);
        }


        public double Varianz
        {
            get
            {
                if (sum_x == 0) return 0;
               
                double AvgSqare = sum_x * sum_x;

                if (N < 2) return 0;

                double NumInvers = 1f / N;
                // Population variance (Σx² − (Σx)²/N)/N; readings 1, 2, 3, 4 give (30 − 25)/4 =
                // 1.25. The absolute value keeps the result non-negative.
                double VarianzSqare = (sum_x2 - AvgSqare*NumInvers) * NumInvers;
                return (double)Math.Abs( VarianzSqare);
            }
        }

      
       
    
        public double StdAb
        {
            get
            {
                return (double)Math.Sqrt(Varianz);
            }
        }

        public double ResultResolution
        {
            get
            {
                if (N <= 2)
                    return 0; // fehlerhaft ....

                double AvgSqare = sum_x * sum_x;
                double VarianzSqare = (N * sum_x2 - AvgSqare);
                double q_x = (VarianzSqare / AvgSqare);
                // Returns −0.5·log10(q) with q = (NΣx² − (Σx)²)/(Σx)²; q = 1e-6 gives 3, and
                // identical readings give q = 0 and positive infinity.
                q_x = -Math.Log10(Math.Abs(q_x)) * 0.5;

                return (double)q_x;
            }
        }



    }
}
