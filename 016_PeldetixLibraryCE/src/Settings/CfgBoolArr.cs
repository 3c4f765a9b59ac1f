/*
 * Fixed-length boolean array setting, stored as semicolon-separated text. The constructors fix
 * Length and the default array, and any slot that cannot be filled from input falls back to its
 * default. Parse reads back the text that ToString writes. The Value setter copies the data in and
 * fires the change event.
 */
using System;
using System.Text;

namespace Peldetix.Library.CE.Settings
{
    public class CfgBoolArr : Cfg
    {
        public CfgBoolArr(String Key, Boolean[] Default)
        {
            this.Key = Key;
            Length = Default.Length;
            // The caller's array is kept by reference, not copied.
            _Default = Default;
            _value = new bool[Length];
            SetDefault();
        }


        public CfgBoolArr(String Key, Int32 Length, Boolean def)
        {
            this.Key = Key;
            this.Length = Length;
            _Default = new Boolean[this.Length];
            _value = new Boolean[this.Length];
            for (int i = 0; i < _Default.Length; i++)
            {
                _Default[i] = def;
            }
            SetDefault();
        }

        public Boolean[] Value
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
            // Example with defaults {true,false,true}: "False;bad" gives {false,false,true}. "bad"
            // fails to convert and takes default false. x[2] is missing, and the caught index
            // error falls back to the default true.
            for (int i = 0; i < Length; i++)
            {
                try
                {
                    _value[i] = Convert.ToBoolean(x[i]);
                }
                catch { _value[i] = _Default[i]; }
            }
        }

        Boolean[] _Default;
        Int32 Length;

        Boolean[] _value;
        /// <summary>
        /// Copies up to Length entries. If the source is shorter, the rest are set to their
        /// defaults; extra source entries are ignored.
        /// </summary>
        private void Copy(Boolean[] s)
        {
            for (int i = 0; i < Length; i++)
            {
                if (i < s.Length)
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
