using System;
using System.Text;

namespace Peldetix.Firmware.WR50.MeasurementData
{
    /// <summary>
    /// String-Builder mit Trennzeichen
    /// </summary>
    public class StringBuilderSep
    {
        public StringBuilder sb;
        public string Sep;
        public StringBuilderSep(String Sep)
        {
            this.sb = new StringBuilder();
            this.Sep = Sep;
        }
        /// <summary>
        /// Fügt einen Wert dem Text hinzu, ohne gefolgt von
        /// einer Trennung zu enden.
        /// </summary>
        /// <param name="o">Wert, der dem String hinzugefügt wird.</param>
        public void Append(Object o)
        {
            // Dispatch is by runtime type name; a null argument throws here before any text is
            // added.
            switch (o.GetType().Name)
            {
                case "Single":
                    Single f = (Single)o;
                    // NaN floats add nothing, so the field stays empty but a following separator
                    // is still written.
                    if (Single.IsNaN(f))
                    return;
                    sb.Append(f.ToString());
                    break;
                case "String":
                    String s = (String)o;
                    // Commas and semicolons inside text become '|' so they cannot be read as
                    // separators; "a,b;c" becomes "a|b|c".
                    sb.Append(s.Replace(',', '|').Replace(';', '|'));
                    break;
                default:
                    sb.Append(o.ToString());
                    break;
            }
        }

        /// <summary>
        /// Fügt ein Objekt mit Trennung hinzu.
        /// </summary>
        public void AppendSep(Object o)
        {
            Append(o);
            AppendSep();
        }

        /// <summary>
        /// Fügt nur eine Trennung hinzu.
        /// </summary>
        public void AppendSep()
        {
            sb.Append(Sep);
        }
        /// <summary>
        /// Fügt Werte mit Trennung hinzu.
        /// Der Letzte Wert wird ohne Trennung angefügt.
        /// </summary>
        public void Append(params Object[] os)
        {
            bool first = true;
            foreach (Object o in os)
            {
                if (!first)
                    AppendSep();
                Append(o);
                first = false;
            }
        }
        /// <summary>
        /// Fügt Werte mit Trennung hinzu.
        /// Der Letzte Wert wird ohne Trennung angefügt.
        /// </summary>
        public void Append(String[] os)
        {
            bool first = true;
            foreach (String o in os)
            {
                if (!first)
                    AppendSep();
                Append((Object)o);
                first = false;
            }
        }
        /// <summary>
        /// Löscht Text.
        /// </summary>
        public void Clear()
        {
            // Setting Length to zero empties the text and keeps the builder and its separator.
            sb.Length = 0;
        }
        public override string ToString()
        {
            return sb.ToString();
        }
    }
}
