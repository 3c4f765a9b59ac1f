/*
 * Integer array setting stored as semicolon-separated text and checked against an inclusive
 * MinVal..MaxVal. Length starts at the size of the defaults, but Parse and SetArray replace the
 * array and reset Length to the size of the new data. The Value setter and SetDefault write into
 * the current array instead. A rejected entry goes back to the default at its index through
 * SetDefault(int), which does nothing when either array is too short.
 */
using System;
using System.Text;
using System.Linq;

namespace Peldetix.Library.CE.Settings
{
    public class CfgInt32Arr : Cfg
    {
        public CfgInt32Arr(String Key, Int32[] Default)
            : this(Key, Default, Int32.MinValue, Int32.MaxValue)
        {
        }

        public Int32 MinVal = Int32.MinValue;
        public Int32 MaxVal = Int32.MaxValue;

        public CfgInt32Arr(String Key, Int32[] Default, Int32 Min, Int32 Max)
        {
            this.Key = Key;
            Length = Default.Length;
            _Default = Default;
            MinVal = Min;
            MaxVal = Max;
            _value = new Int32[Length];
            SetDefault();
        }

        public CfgInt32Arr(String Key, Int32 Length, Int32 def)
        {
            this.Key = Key;
            this.Length = Length;
            _Default = new Int32[this.Length];
            _value = new Int32[this.Length];
            for (int i = 0; i < _Default.Length; i++)
            {
                _Default[i] = def;
            }
            SetDefault();
        }
        public Int32[] _Default;
        Int32 Length;

        Int32[] _value;


        public Int32[] Value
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

        public void SetArray(Int32[] newData)
        {
            if(newData == null)
            {
                _value = new int[0];
                Length = 0;
            }
            else
            {
                // ToArray copies the input, so later changes to newData do not reach the setting.
                // Values are not range-checked here.
                _value = newData.ToArray();
                Length = _value.Length;
            }

            FireOnChange();
        }

        public override void Parse(String s)
        {
            if (String.IsNullOrEmpty(s))
            {
                SetDefault();
                return;
            }

            String[] x = s.Split(';');
            // Example with defaults {1,2} and range 0..10: "5;20;x" sets Length to 3 and gives
            // {5,2,0}. 20 is out of range and takes default 2. "x" fails to convert, and
            // SetDefault(2) finds no default, so the slot stays 0.
            Length = x.Length;

            _value = new Int32[x.Length];
            for (int i = 0; i < Length; i++)
            {
                try
                {
                    Int32 temp = Convert.ToInt32(x[i]);
                    _value[i] = (temp < MinVal || temp > MaxVal) ? _Default[i] : temp;
                }
                catch { SetDefault(i); }
            }
        }

        private void Copy(Int32[] s)
        {
            // The loop runs over the current Length, not the length of the defaults. After a
            // longer Parse, SetDefault leaves the slots past the defaults at their current values.
            for (int i = 0; i < Length; i++)
            {
                if (i < s.Length && s[i] >= MinVal && s[i] <= MaxVal)
                {
                    _value[i] = s[i];
                }
                else
                {
                    SetDefault(i);
                }
            }
        }

        public void SetDefault(Int32 i)
        {
            if (i < _Default.Length && i < _value.Length)
            {
                _value[i] = _Default[i];
            }
        }

        public override void SetDefault()
        {
            Copy(_Default);
        }

        public static String ToString(Int32[] data)
        {
            // A null array serializes to an empty string, which Parse treats as a request to use
            // the defaults.
            if (data == null) return "";

            var sb = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                if (i > 0) sb.Append(';');
                sb.Append(data[i].ToString());
            }
            return sb.ToString();
        }

        public override String ToString()
        {
            return ToString(_value);
        }
    }
}
