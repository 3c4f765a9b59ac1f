/*
 * Grades how stable a series of values is by storing each value in a ring buffer of 4 to 200
 * entries. It compares the spread (max minus min) over the last DiffTime samples with an absolute
 * limit and with a limit relative to the newest value. CheckFinish returns None when disabled. It
 * can return Good only once a full window exists and the relative limit is nonzero; otherwise it
 * returns at most Fair. GetColor maps each grade to a display colour.
 */
using System;
using Peldetix.Library.CE.Mathematics;
using System.Drawing;

namespace Peldetix.Firmware.TR
{
    public class AutoStop
    {
        float[] _Data;
        int _pt;
        int _sz;
        float _diffRel;
        float _diffAbs;

        int _lastN;


        bool _enabled;
        public bool Enabled { get { return _enabled; } set { _enabled = value; } }


        public int DiffTime
        {
            get { return _lastN; }
            // Clamped to between 2 and the buffer size, so the window never exceeds the stored
            // data.
            set { _lastN = Misc.LimitNumber(value, 2, _sz); }
        }

        
        public AutoStop(int size, float diffRel, float diffAbs)
        {
            // SetLimits receives the unclamped size, but the DiffTime setter clamps it again to
            // _sz.
            _sz = Misc.LimitNumber(size,4,200);
            _Data = new float[_sz];
            SetLimits(size, diffAbs, diffRel);
        }

        public QualityType CheckFinish(float value)
        {
            // The relative limit scales with the newest value; for example, 100 with a _diffRel of
            // 0.01 gives 1.
            float diffRel = Math.Abs( value * _diffRel );

            // _pt keeps counting past _sz, and the modulo wraps the write position. Values are
            // stored even when disabled.
            _Data[_pt % _sz] = value;
            _pt++;

            if( !Enabled )
                return QualityType.None;

            // For example, with _diffAbs 1 and a small relative limit, a spread of 0.5 gives Good,
            // 1.5 gives Fair and 2.5 gives Poor.
            if (_pt >= DiffTime && diffRel != 0)
            {
                MinMax mmv = new MinMax(_Data, _pt - DiffTime, DiffTime);
                
                double diff = Math.Abs( mmv.MaxVal - mmv.MinVal );

                if (diff < _diffAbs || diff < diffRel)
                    return QualityType.Good;
                if (diff < 2*_diffAbs || diff < 2*diffRel)
                    return QualityType.Fair;
                return QualityType.Poor;
            }else
            {
                // This branch is also taken with a full window when diffRel is 0, for example when
                // the value is 0. From the fifth sample, a spread within a limit gives Fair.
                if( _pt >= 5 )
                {
                    int diffT = Math.Min( DiffTime, _pt );
                    MinMax mmv = new MinMax(_Data, _pt - diffT, diffT);
                    double diff = Math.Abs(mmv.MaxVal - mmv.MinVal);

                    if (diff < _diffAbs || diff < diffRel)
                        return QualityType.Fair;
                }
                return QualityType.Poor;
            }
        }



        /// <summary>
        /// Only the count is reset. Windows then start from index 0 and cover the new values, and
        /// old entries are overwritten as they come.
        /// </summary>
        public void Clear()
        {
            _pt = 0;
        }

        public void SetLimits(int diffTime, float diffAbs, float diffRel)
        {
            this.DiffTime = diffTime;
            this._diffRel = Math.Abs( diffRel );
            this._diffAbs = Math.Abs( diffAbs );
        }

        public static Color GetColor(QualityType qt)
        {
            switch (qt)
            {
                case QualityType.Good:
                    return Color.Lime;
                case QualityType.Fair:
                    return Color.Orange;
                case QualityType.Poor:
                    return Color.Red;
            }
            // None, or any other value, maps to Transparent.
            return Color.Transparent;
        }


    }

    public enum QualityType
    {
        Good = 0,
        Fair = 1,
        Poor = 2,
        None = 3
    }
}
