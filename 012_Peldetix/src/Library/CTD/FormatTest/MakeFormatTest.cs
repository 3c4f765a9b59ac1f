/*
 * Builds a plain-text report of how each formatter of a Capo25 driver renders a sweep of test
 * values. The report starts with the date and driver version, then gives each quantity a titled
 * table of input value, formatted text and unit, ending with one row for positive infinity. The
 * driver's MoreResolution setting is switched to the requested value for the sweeps and put back
 * afterwards.
 */
using System;
using System.Linq;
using System.Text;
using Peldetix.Device.Driver.CAPO.Format;
using Peldetix.Library.CTD.Devices;
using Peldetix.Library.CTD.DeviceControl;

namespace Peldetix.Library.CTD.FormatTest {
    public class MakeFormatTest {

        string tab;
        int TabWidth;
        /// <summary>
        /// Report text accumulates here and is never cleared, so a second FormatTest call appends
        /// to the first.
        /// </summary>
        public StringBuilder sb;
        Capo25 capo;

        public MakeFormatTest(string tab, int TabWidth) {
            this.tab = tab;
            this.TabWidth = TabWidth;
            capo = new Capo25(true,false,false);
            sb = new StringBuilder();
        }

        /// <summary>
        /// Returns the whole builder content, including anything written by earlier calls.
        /// </summary>
        public string FormatTest(bool MoreResolution) {

            sb.AppendLine("Format Test");
            sb.AppendLine("===========");

            sb.Append(DateTime.Now.ToShortDateString());
            sb.Append(tab);
            sb.AppendFormat("Version: {0}", capo.DriverVersion);
            sb.AppendLine();
            if (MoreResolution) {
                sb.AppendLine(" MORE RESOLUTION ");
            }
            sb.AppendLine();


            bool mres = capo.MoreResolution;
            capo.MoreResolution = MoreResolution;
            subTest(new VariableSweep("Format Cx",1e-12f,1e-5f,100,VariableSweep.Stepping.Log,"F","G6"), capo.FormatCx);
            subTest(new VariableSweep("tanδ", 1e-6f, 1e3f, 100, VariableSweep.Stepping.Log, "", "F6"), capo.FormatTand);
            subTest(new VariableSweep("tanδ %", 1e-6f, 1e3f, 100, VariableSweep.Stepping.Log, "", "F6"), capo.FormatTandPercent);
            subTest(new VariableSweep("Power Factor", 1e-6f, 1f, 100, VariableSweep.Stepping.Log, "", "F6"), capo.FormatPF);
            subTest(new VariableSweep("Itest", 1e-3f, 500f, 100, VariableSweep.Stepping.Log, "mA", "F3"), capo.FormatIx);
            subTest(new VariableSweep("Utest", 1f, 3500f, 50, VariableSweep.Stepping.Log, "V", "F0"), capo.FormatVolt);
            subTest(new VariableSweep("Power", 10e-3f, 1e6f, 100, VariableSweep.Stepping.Log, "W", "F3"), capo.FormatPwr);
            subTest(new VariableSweep("Inductivity", 1e-3f, 1e5f, 100, VariableSweep.Stepping.Log, "H", "F3"), capo.FormatLx);
            capo.MoreResolution = mres;
            return sb.ToString();
        }

        /// <summary>
        /// Pads the first two columns to TabWidth and follows each of them with the tab string.
        /// </summary>
        private void FormatLine(string L, string M, string R) {
            sb.Append(L.PadRight(TabWidth));
            sb.Append(tab);
            sb.Append(M.PadRight(TabWidth));
            sb.Append(tab);
            sb.Append(R);
            sb.AppendLine();
        }

        private void FormatLine(VariableSweep st,FormatBase<GotResultEventArgs> formater) {
            string unit = formater.Unit(st.Value);
            string value = formater.Format(st.Value);

            // The quotes make leading and trailing blanks of the formatted text and unit visible.
            FormatLine(st.ToString(), string.Format("'{0}'", value),string.Format("'{0}'",unit));
        }

        private void subTest(VariableSweep st, FormatBase<GotResultEventArgs> formater) {

            string head = string.Format("Format {0}:", st.Caption);
            
            sb.AppendLine(head);
            sb.AppendLine(new string('=',head.Length));
            sb.AppendLine();

            FormatLine(string.Format("Value[{0}]",st.Unit), st.Caption, "Unit");
            // The first point is written before Next is called, so it always appears in the table.
            do {
                FormatLine(st,formater);
                st.Next();
            } while (!st.isLast);
            // One extra row shows what each formatter prints for an infinite input.
            st.Value = float.PositiveInfinity;
            FormatLine(st, formater);

            sb.AppendLine();
            sb.AppendLine();
        }
    }
}
