/*
 * Float array setting whose length follows its input. Parse and the Value setter each allocate a
 * new array sized to the incoming data and check every entry against MinVal..MaxVal. A rejected
 * entry takes the default at the same index, or 0 where the defaults run out.
 */
using System;
using System.Text;

namespace Peldetix.Library.CE.Settings
{
    public class CfgFloatDynArr : Cfg
    {
        public CfgFloatDynArr(String Key, Single[] Default)
            : this(Key, Default, Single.NegativeInfinity, Single.PositiveInfinity)
        {
        }

        public Single MinVal = Single.NegativeInfinity;
        public Single MaxVal = Single.PositiveInfinity;

        public CfgFloatDynArr(String Key, Single[] Default, Single Min, Single Max)
        {
            this.Key = Key;
            _Default = Default;
            MinVal = Min;
            MaxVal = Max;
            _value = new Single[Default.Length];
            SetDefault();
        }

        public Single[] _Default;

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
            // This replaces the array, so arrays obtained earlier from Value keep the old data.
            _value = new Single[x.Length];
            for (int i = 0; i < x.Length; i++)
            {
                try
                {
                    Single temp = Convert.ToSingle(x[i]);
                    // Example with defaults {1,2} and range 0..10: "3;50;x;7" gives {3,2,0,7}. 50
                    // is out of range and takes default 2, while "x" fails to parse and has no
                    // default, so it becomes 0. An out-of-range token past the defaults throws on
                    // _Default[i] and also ends as 0 in the catch.
                    _value[i] = (temp < MinVal || temp > MaxVal) ? _Default[i] : temp;
                }
                catch { _value[i] = i < _Default.Length ? _Default[i] : default(Single); }
            }
        }




        private void Copy(Single[] s)
        {
            // The result always has the source's length, whether the source is longer or shorter
            // than the defaults.
            _value = new Single[s.Length];
            for (int i = 0; i < s.Length; i++)
            {
                if (i < s.Length && s[i] >= MinVal && s[i] <= MaxVal)
                {
                    _value[i] = s[i];
                }
                else
                {
                    _value[i] = i < _Default.Length ? _Default[i] : default(Single);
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
            for (int i = 0; i < _value.Length; i++)
            {
                if (i > 0) sb.Append(';');
                sb.Append(_value[i].ToString());
            }
            return sb.ToString();
        }
    }
}
