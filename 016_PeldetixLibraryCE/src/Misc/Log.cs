/*
 * Collects log text in memory, one entry per line ending in CR LF, and writes it out as a whole on
 * request. Every adding and writing method returns at once while Start is false, which is the
 * constructor's default; Clear and ToString work regardless.
 */
using System.Text;
using Peldetix.Library.CE.Forms;
using System.Globalization;

namespace Peldetix.Library.CE.Misc
{
    public class Log
    {
        /// <summary>
        /// set to true to enable logging , otherwise this logic does nothing
        /// </summary>
        public bool Start;
        StringBuilder sb = new StringBuilder();

        public Log()
        {
            Start = false;
        }

        public void Clear()
        {
            this.sb.Length = 0;
        }

        public void Add(object o)
        {
            if (!Start) return;
            this.sb.Append(o);
            nl();
        }

        public void AddFormat(string Format, params object[] args)
        {
            if (!Start) return;
            // Invariant culture keeps numbers and dates formatted the same whatever the device's
            // regional settings.
            this.sb.AppendFormat(CultureInfo.InvariantCulture, Format, args);
            nl();
        }

        public void nl()
        {
            if (!Start) return;
            this.sb.Append("\r\n");
        }

        public void WriteToFile(string Filename)
        {
            if (!Start) return;
            // Any failure to create or write the file is swallowed and reported only through a
            // message box.
            try
            {
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(Filename))
                {
                    sw.Write(this.sb.ToString());
                }
            } catch
            {
                MessageBox1.Show("Error saving file");
            }
        }

        public override string ToString()
        {
            return this.sb.ToString();
        }
    }
}
