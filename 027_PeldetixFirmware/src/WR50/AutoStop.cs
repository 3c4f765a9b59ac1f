/*
 * Judges whether a stream of measured values has settled. Each value passed to CheckFinish is
 * stored in a ring buffer, and the spread (max minus min) of the most recent values is compared
 * with an absolute and a relative threshold to give Good, Fair or Poor. Values are stored even
 * while Enabled is false, but the rating is then None. Clear restarts the sample count, and
 * GetColor maps a rating to green, orange, red or transparent.
 */
using System;
using Peldetix.Library.CE.Mathematics;

using System.Drawing;

namespace Peldetix.Firmware.WR50
{
    public class AutoStop
    {
        public enum QualityType { Good = 0, Fair, Poor, None };

        private float[] _Data;
        private int _pt;  
        /// <summary>
        /// Ring buffer size, clamped to 4..200 in the constructor.
        /// </summary>
        private int _sz;
        private float _diffRel;
        private float _diffAbs;
        private int _lastN;
        /// <summary>
        /// Must be true for CheckFinish to return anything but None.
        /// </summary>
        public Boolean Enabled;

        public int _diffTime
        {
            get
            {
                return _lastN;
            }

            set
            {
                // The window length is kept between 2 and the buffer size.
                _lastN = Misc.LimitNumber(value, 2, _sz);
            }
        }

        public AutoStop(int size, float diffRel, float diffAbs)
        {
            _sz = Misc.LimitNumber(size, 4, 200);
            _Data = new float[_sz];
            // The constructor's size also becomes the initial window length, clamped to the buffer
            // size.
            this.SetLimits(size, diffAbs, diffRel);
        }


        public QualityType CheckFinish(float f)
        {
            // The relative threshold scales with the current value. For example, f = 100 and
            // diffRel = 0.01 give 1.
            float fRel = Math.Abs(f * _diffRel); // relative Schwelle f_rel = [0..1]
            _Data[_pt % _sz] = f;
            _pt++;
            if (!Enabled) return QualityType.None;

            // A full rating needs a full window and a nonzero relative threshold. For example,
            // with diffAbs 0.5, fRel 1 and a spread of 1.5, the spread is below 2 × fRel, so the
            // result is Fair.
            if (_pt >= _diffTime && fRel != 0) // geht ohne Schwelle nicht
            {
                int st = _pt - _diffTime;
                MinMax mm = new MinMax(_Data, st, _diffTime);
                double dif = Math.Abs(mm.MaxVal - mm.MinVal);
                if (dif < _diffAbs || dif < fRel) return QualityType.Good; // grün
                if (dif < 2 * _diffAbs || dif < 2 * fRel) return QualityType.Fair; // gelb
                return QualityType.Poor; // rot
            }
            else if (_pt >= 5)
            {
                int em = Math.Min(_diffTime, _pt);
                int st = _pt - em;
                MinMax mm = new MinMax(_Data, st, em);
                double dif = Math.Abs(mm.MaxVal - mm.MinVal);
                if (dif < _diffAbs || dif < fRel) return QualityType.Fair;
            }
            return QualityType.Poor;
        }

        public QualityType CheckFinish2(float f, float f_1)
        {
            QualityType qt = CheckFinish(f);
            if (qt == QualityType.Good)
            {
                // Ratio of the current to the previous magnitude. For example, 101.5 / 100 =
                // 1.015, which exceeds 1.01 and lowers Good to Fair.
                double diffabs = Math.Abs(f) / Math.Abs(f_1);
                if (diffabs > 1.01) return QualityType.Fair;
            }
            return qt;
        }


        public void Clear()
        {
            // Only the count is reset. Old buffer values stay until they are overwritten.
            _pt = 0;
        }

        public void SetLimits(int diffTime, float diffAbs, float diffRel)
        {
            this._diffTime = diffTime;
            // Absolute values make negative limits act like positive ones.
            this._diffRel = Math.Abs(diffRel);
            this._diffAbs = Math.Abs(diffAbs);
        }

        public static Color GetColor(QualityType qt)
        {
            // None maps to Transparent, which AutoStopSymbol draws as an empty symbol.
            return
                qt == QualityType.Poor ? Color.Red :
                qt == QualityType.Fair ? Color.Orange :
                qt == QualityType.Good ? Color.Lime : Color.Transparent;
        }

    }
}
