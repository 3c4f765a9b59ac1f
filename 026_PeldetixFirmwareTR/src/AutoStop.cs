/*
 * Rates how well a stream of readings has settled. CheckFinish records each value in a ring
 * buffer, then compares the spread (max minus min) of the last DiffTime values with an absolute
 * limit and with a limit relative to the newest value. A spread within either limit rates Good,
 * within twice a limit Fair, otherwise Poor. GetColor maps a rating to a display color.
 */
using System;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Mathematics;

namespace Peldetix.Firmware.TR
{
    public class AutoStop
    {
        private float[] _Data = null;
        private int _pt = 0;
        private int _sz = 0;

        private float _diffRel;
        private float _diffAbs;
        private int _lastN = 0;
        private bool _enabled = false;
    
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public int DiffTime { get { return _lastN; } set { _lastN = Misc.LimitNumber(value, 2, _sz); } }

        public AutoStop(int size, float diffRel, float diffAbs)
        {
            // _sz is set before SetLimits because DiffTime is bounded by _sz through
            // Misc.LimitNumber.
            _sz = Misc.LimitNumber(size, 4, 200);
            _Data = new float[_sz];
            SetLimits(size,diffAbs,diffRel);
        }

        public QualityType CheckFinish(float value)
        {
            // Relative limit from the newest value: with diffRel 0.01 and value 100 it is 1, so
            // with diffAbs 0.5 a spread of 0.8 is Good, 1.5 Fair and 3 Poor.
            float diffRelAct = (float)Math.Abs(value * _diffRel);
            _Data[_pt % _sz] = value;
            _pt++;
            // While disabled, values are still recorded, so the buffer is already filled once the
            // check is enabled.
            if (!Enabled)
                return QualityType.None;

            if (_pt >= DiffTime && diffRelAct != 0)
            {
                MinMax data = new MinMax(_Data, _pt - DiffTime, DiffTime);
                double diff = Math.Abs(data.MaxVal - data.MinVal);

                if (diff < _diffAbs || diff < diffRelAct)
                    return QualityType.Good;

                if (diff < 2 * _diffAbs || diff < 2 * diffRelAct)
                    return QualityType.Fair;

                return  QualityType.Poor;
            }
            else if (_pt >= 5)
            {
                int Viewtime = Math.Min(DiffTime, _pt);
                MinMax data = new MinMax(_Data, _pt - Viewtime, Viewtime);
                double diff = Math.Abs(data.MaxVal - data.MinVal);

                if (diff < _diffAbs || diff < diffRelAct)
                    return QualityType.Fair;
            }
            return QualityType.Poor;
        }

        public void Clear()
        {
            _pt = 0;
        }

        public void SetLimits(int diffTime, float diffAbs, float diffRel)
        {
            DiffTime = diffTime;
            _diffRel = Math.Abs(diffRel);
            _diffAbs = Math.Abs(diffAbs);
        }

        public static System.Drawing.Color GetColor(QualityType qt)
        {
            if (qt == QualityType.Poor)
                return System.Drawing.Color.Red;
            if (qt == QualityType.Fair)
                return System.Drawing.Color.Orange;
            if (qt == QualityType.Good)
                return System.Drawing.Color.Lime;

            return System.Drawing.Color.Transparent;
        }
    }
}
