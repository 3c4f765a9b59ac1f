/*
 * Rates how stable a stream of readings has become. Each value goes into a ring buffer, and the
 * min-max spread of the most recent DiffTime samples is compared with an absolute limit and a
 * limit relative to the newest value. GetColor turns the resulting quality into a display colour.
 */
using System;

using System.Drawing;
using Peldetix.Library.CE.Mathematics;

namespace Peldetix.Firmware.TR
{
    public class AutoStop
    {
        private float[] _Data;
        /// <summary>
        /// Counts every sample since Clear without wrapping. The buffer slot is this count modulo
        /// _sz.
        /// </summary>
        private int _pt;
        private int _sz;
        private float _diffRel;
        private float _diffAbs; 
        private int _lastN;

        private bool _enabled;
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public int DiffTime 
        {
            get { return _lastN; }
            // The window is clamped between 2 and the buffer size.
            set { _lastN = Misc.LimitNumber(value, 2, _sz); }
        }
           


        public AutoStop (int size,  float diffRel, float diffAbs)
        {
            // The buffer holds 4 to 200 samples. The constructor passes size as the window, so the
            // window initially equals the buffer.
            _sz = Misc.LimitNumber(size, 4, 200);
            _Data = new float[_sz];
            SetLimits(size, diffAbs, diffRel);
        }

        public QualityType CheckFinish(float value)
        {
            // Calc Limit
            float diffToAbsLimit = Math.Abs(value * _diffRel);

            // Copy Value to Array
            _Data[_pt++ % _sz] = value;

            // Check Limit 
            if (!Enabled)
            {
                return QualityType.None;
            }

            // With a full window, for example value 100, relative limit 0.01 (giving 1) and
            // absolute limit 0.5, a spread of 0.8 is Good, 1.5 is Fair and 2.5 is Poor.
            if (_pt >= DiffTime && diffToAbsLimit != 0)
            {
                MinMax minmax = new MinMax(_Data, _pt - DiffTime, DiffTime);
                double diff = Math.Abs(minmax.MaxVal - minmax.MinVal);
                if (diff < _diffAbs || diff < diffToAbsLimit)
                {
                    return QualityType.Good;
                }
                else if (diff < (2 * _diffAbs) || diff < (2 * diffToAbsLimit))
                {
                    return QualityType.Fair;
                }
                return QualityType.Poor;
            }

            // Before the window fills, or when the relative limit is zero, the best rating after 5
            // samples is Fair.
            if (_pt >= 5)
            {
                int count = Math.Min(DiffTime, _pt);
                MinMax minmax = new MinMax(_Data, _pt - count, count);
                double diff = Math.Abs(minmax.MaxVal - minmax.MinVal);
                if (diff < _diffAbs || diff < diffToAbsLimit)
                {
                    return QualityType.Fair;
                }
            }
            return QualityType.Poor;
        }

        public void Clear()
        {
            // Old samples stay in the buffer but are ignored until overwritten, because the window
            // is measured from the count.
            _pt = 0;
        }

        public void SetLimits(int diffTime, float diffAbs, float diffRel)
        {
            DiffTime = diffTime;
            _diffRel = Math.Abs(diffRel);
            _diffAbs = Math.Abs(diffAbs);
        }
        

  
        public static Color GetColor(QualityType qt)
        {
            if (qt == QualityType.Poor)
            {
                return Color.Red;
            }
            else if (qt == QualityType.Fair)
            {
                return Color.Orange;
            }
            else if (qt == QualityType.Good)
            {
                return Color.Lime;
            }
            // None, and any other value, maps to Transparent.
            return Color.Transparent;
        }
    }
}
