/*
 * Picks one FormatSet from an ordered table by a parameter and formats the value through
 * FormatPrefix.FormatNumber, using that set's FormatCmd and its minimum and overload limits.
 * Format(f) uses the value itself as the parameter, and the SpacePrefix and TrimBegin settings are
 * passed through unchanged.
 */
using System;

namespace Peldetix.Device.Driver.CAPO.Format
{
    public class FormatRange
    {
        public FormatSet[] Tab;
        public string Name;
        public float MaxVal;
        public bool SpacePrefix, TrimBegin;

        public class FormatSet
        {
            public FormatPrefix.FormatCmd Fmt;
            /// <summary>
            /// Selection bound for FindSetPara; V_MinVal and V_MaxVal become the minimum and
            /// overload limits passed to FormatNumber.
            /// </summary>
            public float P_MaxValue;
            public float V_MinVal;
            public float V_MaxVal;
            public float MinReso;

            public FormatSet(float _P_MaxVal, float _V_MinVal, float _V_MaxVal, FormatPrefix.FormatCmd _Fmt, float _MinReso)
            {
                Fmt = _Fmt;
                P_MaxValue = _P_MaxVal;
                V_MinVal = _V_MinVal;
                V_MaxVal = _V_MaxVal;
                MinReso = _MinReso;
            }
        }


        /// <summary>
        /// Defaults: space before the prefix, no trimming, and float.MaxValue as MaxVal.
        /// </summary>
        public FormatRange(string _name, FormatSet[] _tab) : this(_name, _tab, true, false, float.MaxValue)
        {
        }

        public FormatRange(string _name, FormatSet[] _tab, bool _SpacePrefix, bool _TrimBegin, float _maxVal)
        {
            Tab = _tab;
            Name = _name;
            SpacePrefix = _SpacePrefix;
            TrimBegin = _TrimBegin;
            MaxVal = _maxVal;
        }

        /// <summary>
        /// Returns the first set whose P_MaxValue exceeds |para|, so Tab has to be sorted by rising
        /// P_MaxValue; with bounds 10 and 100, 50 picks the second set. When nothing matches, the
        /// last set is used, and an empty Tab throws.
        /// </summary>
        public FormatSet FindSetPara(float para)
        {
            var maxparam = para;
            foreach (var t in Tab)
                if (Math.Abs(maxparam) < t.P_MaxValue)
                    return t;
            return Tab[Tab.Length - 1];
        }

        public string Format(float f)
        {
            return Format(f, f);
        }

        public string Format(float f, float para)
        {
            FormatSet set = FindSetPara(para);
            return FormatPrefix.FormatNumber(f, set.Fmt, SpacePrefix, TrimBegin, set.V_MinVal, set.V_MaxVal);
        }


        public override string ToString()
        {
            return Name;
        }
    }
}
