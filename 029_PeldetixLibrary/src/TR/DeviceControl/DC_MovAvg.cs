using System;

namespace Peldetix.Library.TR.DeviceControl
{
    /// <summary>
    /// DC_MovAvg implement serval MovingAverange functions
    /// 
    /// Data are organised in a ring-buffer "DC_MovAvg.Data" with a provided Maximum-Size (8..64)
    /// Every new Value is stored in "DC_MovAvg.NewValue"
    ///      as result the NumberOfValues = f(SizeMax, number of Calls to NewValues) 
    ///      ist also avialable in the property NumOfValues
    ///      it alway fits the provides SizeMax !
    /// The adjusted average size off the mobile average is stored DC_MovAvg.AvgSize
    ///      It can be boosted in the provided borders (4 ... SizeMax) 
    ///      In this case only the last valid values (NumOfValues)are used
    /// </summary>
    public class DC_MovAvg
    {
        /// <summary>
        /// Optional first-order filter ahead of the ring buffer; switching it on resets the
        /// previous value so the next sample starts the filter without a jump.
        /// </summary>
        private bool _FilterOn;
        public bool FilterOn
        {
            get { return _FilterOn; }
            set
            {
                if (value)
                    x_1 = float.NaN;
                _FilterOn = value;
            }
        }

        static int LimitNumber(int v, int min, int max)
        {
            if (v > max) return max;
            else if (v < min) return min;
            else return v;
        }

        /// <summary>
        /// Weights the new sample: with 1.0 the filtered value equals the new one, with 0 the
        /// previous one is held; for example 0.25 gives 20 + (10 − 20)·0.25 = 17.5 from x_1 = 20
        /// and a new value of 10.
        /// </summary>
        public float FilterKoeff = 1.0F;    // change to 0.25 for different ratte 
        public float x_1 = float.NaN;

        bool bSumValid;
        bool bSum2Valid;

        public float[] Data;
        private int _index;

        private int _avgSize = 4;

        double _sum_x;
        double _sum_x2;

        /// <summary>
        /// Changes the number of data for calculation,
        /// A change automatically resets the sum of points foor calculation of the mobile average 
        /// </summary>
        public DC_MovAvg(int SizeMax)
        {
            // The buffer size is clamped to 8..64, so for example 100 becomes 64 and 3 becomes 8.
            SizeMax = LimitNumber(SizeMax, 8, 64);

            Data = new float[SizeMax];
            _index = 0;
        }
        /// <summary>
        /// Empties the buffer and invalidates both cached sums; the filter restarts with the next
        /// value.
        /// </summary>
        public void Clear()
        {
            _index = 0;
            x_1 = float.NaN;
            for (int i = 0; i < this.Data.Length; i++) this.Data[i] = 0;
            this.bSumValid = false;
            this.bSum2Valid = false;
        }

        /// <summary>
        /// Adds a new value in a ring buffer and sets Index to next firee
        /// </summary>
        public void NewValue(float f)
        {
            if (_FilterOn)
            {
                if (float.IsNaN(x_1))
                    x_1 = f;
                f = x_1 + (f - x_1) * FilterKoeff;
                x_1 = f;
            }

            // Stores at the ring position and counts up without bound; the modulo in Index keeps
            // writes inside the buffer and older values are overwritten.
            Data[Index] = f;

            _index++;
            // Any new value invalidates the cached sums so they are recomputed on next use.
            bSumValid = false;
            bSum2Valid = false;
        }

        private int Index
        {
            get { return _index % this.Data.Length; }
        }

        public int AvgSize
        {
            // Average window is the number of stored values, at least 1 and at most the configured
            // size; the setter keeps the size within 4 and the buffer length.
            get { return LimitNumber(NumOfValues, 1, _avgSize); }
            set { _avgSize = LimitNumber(value, 4, Data.Length); bSumValid = false; bSum2Valid = false; }
        }

        public int NumOfValues
        {
            get
            {
                // Grows with each value until the configured window size, then stays there.
                return Math.Min(_index, _avgSize);
            }
        }


        public bool IsFull
        {
            get { return NumOfValues >= _avgSize; }
        }

        private double sum_x
        {
            get
            {
                if (!bSumValid)
                {
                    _sum_x = 0;
                    // Sums the last NumOfValues values backwards from the newest; the index is
                    // positive here because NumOfValues never exceeds the count of stored values.
                    for (int k = NumOfValues, i = 1; i <= k; i++)
                    {
                        double f = Data[(_index - i) % this.Data.Length];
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
                    for (int k = NumOfValues, i = 1; i <= k; i++)
                    {
                        double f = Data[(_index - i) % this.Data.Length];
                        _sum_x2 += f * f;
                    }
                    bSum2Valid = true;
                }
                return _sum_x2;
            }
        }

        /// <summary>
        /// Set only by Average, so the spread properties use the window from the last call to
        /// Average.
        /// </summary>
        int N;

        public float Average()
        {
            N = Math.Max(1, this.AvgSize);
            return (float)(sum_x / N);            
        }

        public float Varianz
        {
            get
            {
                // A zero sum returns a variance of 0 even when the values are not all zero.
                if (sum_x == 0.0) return 0;

                double sum_x_2 = sum_x * sum_x;

                if (N < 2) return 0;

                float k = 1F / N;
                // Population variance (Σx² − (Σx)²/N)/N; for 1, 2, 3 that is (14 − 36/3)/3 ≈
                // 0.667.
                double varianz = (sum_x2 - sum_x_2 * k) * k;
                return (float)Math.Abs(varianz);
            }
        }
        public float StdAb
        {
            get
            {
                return (float)Math.Sqrt(this.Varianz);
            }
        }
        public float ResultResolution
        {
            get
            {
                if (N <= 2) return 0F;

                double sum_x_2 = sum_x * sum_x;

                // Relative spread N·Σx²/(Σx)² − 1, turned into decimal digits of resolution with
                // −log10 and halved for the square root.
                double vrr1 = (N * sum_x2 - sum_x_2) / sum_x_2;

                vrr1 = -Math.Log10(Math.Abs(vrr1)) * 0.5;

                return (float)vrr1;
            }

        }
    }
}
