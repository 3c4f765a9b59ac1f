/*
 * Fixed-length float array setting with an inclusive range MinVal..MaxVal, stored as
 * semicolon-separated text. Any slot that is missing, unparsable or out of range takes its own
 * default, whether it arrives through Parse or through the Value setter. Only the setter fires the
 * change event.
 */
using System;
using System.Text;

namespace Peldetix.Library.CE.Settings
{
    public class CfgFloatArr : Cfg
    {
        public CfgFloatArr(String Key, Single[] Default)
            : this(Key, Default, Single.NegativeInfinity, Single.PositiveInfinity)
        {
        }

        public Single MinVal = Single.NegativeInfinity;
        public Single MaxVal = Single.PositiveInfinity;

        public CfgFloatArr(String Key, Single[] Default, Single Min, Single Max)
        {
            this.Key = Key;
            Length = Default.Length;
            _Default = Default;
            // The range is set before SetDefault so Copy checks the defaults against it. An
            // out-of-range default still lands, because the fallback is that same default.
            MinVal = Min;
            MaxVal = Max;
            _value = new Single[Length];
            SetDefault();
        }


        /// <summary>
        /// This constructor leaves MinVal and MaxVal at the infinite bounds, so no entry is
        /// rejected for its range.
        /// </summary>
        public CfgFloatArr(String Key, Int32 Length, Single def)
        {
            this.Key = Key;
            this.Length = Length;
            _Default = new Single[this.Length];
            _value = new Single[this.Length];
            for (int i = 0; i < _Default.Length; i++)
            {
                _Default[i] = def;
            }
            SetDefault();
        }
        public Single[] _Default;
        Int32 Length;

        Single[] _value;


        public Single[] Value
        {
            get
            {
                return _value;
            }
            set
            {
                Copy(value);
                FireOnChange();
            }
        }

        public override void Parse(String s)
        {
            if (String.IsNullOrEmpty(s))
            {
                SetDefault();
                return;
            }
            String[] x = s.Split(';');
            for (int i = 0; i < Length; i++)
            {
                try
                {
                    // Convert.ToSingle and Single.ToString both use the current culture, so text
                    // written by ToString reads back under the same culture. Example with range
                    // 0..10 and defaults {1,2}: "5;20" gives {5,2}.
                    Single temp = Convert.ToSingle(x[i]);
                    _value[i] = (temp < MinVal || temp > MaxVal) ? _Default[i] : temp;
                }
                catch { _value[i] = _Default[i]; }
            }
        }




        private void Copy(Single[] s)
        {
            for (int i = 0; i < Length; i++)
            {
                if (i < s.Length && s[i] >= MinVal && s[i] <= MaxVal)
                {
                    _value[i] = s[i];
                }
                else
                {
                    _value[i] = _Default[i];
                }
            }
        }


        public override void SetDefault()
        {
            Copy(_Default);
        }

        public override String ToString()
        {
            var sb = new StringBuilder();
            for (int i = 0; i < Length; i++)
            {
                if (i > 0) sb.Append(';');
                sb.Append(_value[i].ToString());
            }
            return sb.ToString();
        }
    }
}
