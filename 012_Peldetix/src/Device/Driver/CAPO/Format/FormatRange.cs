/*
 * Chooses one of several FormatCmd settings by a selector value. It then formats through
 * FormatPrefix.FormatNumber with that set's minimum and overload limits and the range's own
 * prefix-spacing and trimming flags.
 */
using System;

namespace Peldetix.Device.Driver.CAPO.Format {
    /// <summary>
    /// Format for units depending on parameters
    /// </summary>
    public class FormatRange {

        public FormatSet[] Tab;

        public string Name;

        public float MaxVal;

        public bool SpacePrefix;
        public bool TrimBegin;

        /// <summary>
        /// Defaults to a space before the prefix, no trimming and MaxVal float.MaxValue.
        /// </summary>
        public FormatRange(string _name, FormatSet[] _tab) :this(_name,_tab,true,false,float.MaxValue) {
            
        }

        public FormatRange(string _name, FormatSet[] _tab,bool _SpacePrefix, bool _TrimBegin,float _maxVal) {
            Tab = _tab;
            Name = _name;
            SpacePrefix = _SpacePrefix;
            TrimBegin = _TrimBegin;
            MaxVal = _maxVal;
        }

        /// <summary>
        /// Returns the first set whose P_MaxValue exceeds |para|, so Tab must be ordered by rising
        /// P_MaxValue. Larger values fall back to the last set, and an empty Tab fails on the
        /// index.
        /// </summary>
        public FormatSet FindSetPara(float para) {
            foreach (FormatSet item in Tab) {
                if (Math.Abs(para) < item.P_MaxValue) {
                    return item;
                }
            }
            return Tab[Tab.Length - 1];
        }

        /// <summary>
        /// The value serves as its own selector.
        /// </summary>
        public string Format(float f) {
            return Format(f,f);
        }

        public string Format(float f, float para) {
            FormatSet fs = FindSetPara(para);
            return FormatPrefix.FormatNumber(f, fs.Fmt, SpacePrefix,TrimBegin, fs.V_MinVal, fs.V_MaxVal);
        }

        public override string ToString() {
            return Name;
        }



        /// <summary>
        /// One row of the range: a selector bound, the formatting limits and the settings.
        /// </summary>
        public class FormatSet {
            public FormatPrefix.FormatCmd Fmt;

            /// <summary>
            /// maximal valid value where the actual unit is valid
            /// </summary>
            public float P_MaxValue;

            public float V_MinVal;
            public float V_MaxVal;

            public float MinReso;

            public FormatSet(float _P_MaxVal, float _V_MinVal, float _V_MaxVal, FormatPrefix.FormatCmd _Fmt, float _MinReso) {
                Fmt = _Fmt;
                P_MaxValue = _P_MaxVal;
                V_MinVal = _V_MinVal;
                V_MaxVal = _V_MaxVal;
                MinReso = _MinReso;
            }

        }

    }
}
