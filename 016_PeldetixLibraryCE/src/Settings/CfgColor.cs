/*
 * Color setting, stored as its signed ARGB integer in text. Parse and SetDefault both go through
 * the Value setter, so each raises the change notification with a flag that tells whether the
 * color actually changed.
 */
using System;
using System.Text;
using System.Drawing;
using System.Globalization;

namespace Peldetix.Library.CE.Settings
{
    public class CfgColor : Cfg
    {
        /// <summary>
        /// Der Wert der Einstellung (lesend), z. B. if (cfg.X &amp;&amp; ...) oder color = cfg.Farbe.
        /// Schreiben geht nur über Value, damit die Einstellung ihr Objekt behält.
        /// </summary>
        public static implicit operator System.Drawing.Color(CfgColor c)
        {
            // A null setting converts to Color.Empty.
            return c == null ? System.Drawing.Color.Empty : c.Value;
        }

        public CfgColor(String Key, Color Default)
        {
            this.Key = Key;
            // _value is not set here; it stays default(Color) until Parse or SetDefault runs.
            _Default = Default;
        }

        private Color _Default;

        private Color _value;
        public Color Value
        {
            get
            {
                return _value;
            }
            set
            {
                Boolean Changed = (value != _value);
                _value = value;
                FireOnChange(Changed);
            }
        }

        public override void Parse(String s)
        {
            if (!String.IsNullOrEmpty(s))
            {
                try
                {
                    // For example, "-65536" is 0xFFFF0000, opaque red, which is also the text
                    // ToString produces for it. Unparsable text falls through to the default
                    // below.
                    Value = Color.FromArgb(int.Parse(s));
                    return;
                }
                catch { }
            }
            Value = _Default;
        }

        public override void SetDefault()
        {
            Value = _Default;
        }

        public override String ToString()
        {
            return Value.ToArgb().ToString();
        }

        public static void ListParameter(Cfg[] Configs, StringBuilder sb)
        {
            // Writes one "Key=Value" line per setting and skips entries whose exact type is
            // CfgColor. Subclasses of CfgColor still pass this type test.
            foreach (Cfg cfg in Configs)
                if (cfg.GetType() != typeof (CfgColor))
                {
                    sb.AppendFormat(CultureInfo.CurrentCulture, "{0}={1}", cfg.Key, cfg.ToString());
                    sb.Append("\r\n");
                }
        }
    }
}
