/*
 * Fixed-length string array setting, stored as semicolon-separated text. Parse, the Value setter
 * and SetDefault all fill Length slots through Copy. Only the setter path fires the change event,
 * and SetDefault uses that path, so it fires the event too.
 */
using System;
using System.Text;

namespace Peldetix.Library.CE.Settings
{
    public class CfgStringArr : Cfg
    {
        /// <summary>
        /// The defaults here are all null, which Copy stores as empty strings.
        /// </summary>
        public CfgStringArr(String Key, Int32 Length)
            : this(Key, new string[Length]) { }

        public CfgStringArr(String Key, params String[] Default)
        {
            this.Key = Key;
            _Default = Default;
            Length = Default.Length;
            _value = new String[Length];
            SetDefault();
        }

        public String[] Value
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
            Copy(s.Split(';'));
        }

        String[] _Default;
        Int32 Length;

        String[] _value;
        private void Copy(String[] s)
        {
            for (int i = 0; i < Length; i++)
            {
                // A missing, null or empty entry becomes String.Empty rather than its default. For
                // example, with Length 3, "a;;b" gives {"a","","b"} and "a" gives {"a","",""}.
                if (i < s.Length && !String.IsNullOrEmpty(s[i]))
                {
                    _value[i] = s[i];
                }
                else
                {
                    _value[i] = String.Empty;
                }
            }
        }


        public override void SetDefault()
        {
            Value = _Default;
        }

        public override String ToString()
        {
            var sb = new StringBuilder();
            for (int i = 0; i < Length; i++)
            {
                if (i > 0) sb.Append(';');
                sb.Append(_value[i]);
            }
            return sb.ToString();
        }
    }
}
