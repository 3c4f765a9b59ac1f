/*
 * Builds a plain-text report that runs sample values through each display formatter of a CTT1
 * device and lists the value, the formatted text and the unit side by side. FormatTest writes a
 * header with the current date and driver version, then calls subTest once per formatter. subTest
 * writes a titled table, steps a VariableSweep until isLast, and ends with the infinity and NaN
 * cases. The StringBuilder persists across calls, so a second FormatTest call on the same instance
 * appends another report after the first.
 */
using System;
using System.Linq;
using System.Text;

namespace Peldetix.Library.CT1.FormatTest
{
    public class FormatTest
    {
        public class MakeFormatTest
        {
            private string tab;
            private int TabWidth;
            Devices.CTT1 ct;
            public StringBuilder sb;

            public MakeFormatTest(string tab, int TabWidth)
            {
                this.tab = tab;
                this.TabWidth = TabWidth;
                ct = new Devices.CTT1();
                sb = new StringBuilder();
            }

            /// <summary>
            /// MoreResolution only adds a marker line to the header here.
            /// </summary>
            public string FormatTest(bool MoreResolution )
            {
                sb.AppendLine("Format Test");
                sb.AppendLine("===========");
                sb.Append(DateTime.Now.ToShortDateString());
                sb.Append(tab);
                sb.AppendFormat("Version: {0}", ct.DriverVersion.ToString());
                sb.AppendLine();
                if (MoreResolution )
                {
                    sb.AppendLine(" MORE RESOLUTION ");
                }
                sb.AppendLine();
                // Voltage, current, turns-ratio and KP sweeps step logarithmically across several
                // decades; angle and cosB step linearly.
                subTest(new VariableSweep("Format Ux", 0.001f, 3000f, 100, VariableSweep.Stepping.Log, "V", "G6") , ct.FormatUx);
                subTest(new VariableSweep("Format Ux_V", 0.001f, 3000f, 100, VariableSweep.Stepping.Log, "V", "G6"), ct.FormatUx_V);
                subTest(new VariableSweep("Format Ix", 0.001f, 15f, 100, VariableSweep.Stepping.Log, "A", "F3"), ct.FormatIx);
                subTest(new VariableSweep("Format Ix_A", 0.001f, 15f, 100, VariableSweep.Stepping.Log, "A", "F3"), ct.FormatIx_A);
                subTest(new VariableSweep("Format TR", 0.2f, 35000f, 50, VariableSweep.Stepping.Log, "", "F3"), ct.FormatTR);
                subTest(new VariableSweep("Format KP Ux", 0.05f, 3000f, 200, VariableSweep.Stepping.Log, "V", "F3"), ct.FormatKPUx);
                subTest(new VariableSweep("Format KP Ix", 0.0005f, 15f, 100, VariableSweep.Stepping.Log, "A", "F5"), ct.FormatKPIx);
                subTest(new VariableSweep("Format Angle", -10f, 20f, 100, VariableSweep.Stepping.Lin, "°", "F3"), ct.FormatAngle);
                subTest(new VariableSweep("Format cosB", 0f, 90f, 100, VariableSweep.Stepping.Lin, "", "F3"), ct.FormatCosB);

                return sb.ToString();
            }
            /// <summary>
            /// Three columns: the first two are padded to TabWidth, and all are separated by the
            /// tab string.
            /// </summary>
            private void FormatLine(string L, string M, string R)
            {
                sb.Append(L.PadRight(TabWidth));
                sb.Append(tab);
                sb.Append(M.PadRight (TabWidth));
                sb.Append(tab);
                sb.Append(R);
                sb.AppendLine();
            }
            /// <summary>
            /// Results are quoted so that leading or trailing spaces from the formatter show in the
            /// report.
            /// </summary>
            private void FormatLine(VariableSweep st, Device.Driver.CTxx.Format.FormatBase<DeviceControl.GotResultEventArgs> formater)
            {
                string strU = formater.Unit(st.Value);
                string strF = formater.Format(st.Value);
                FormatLine(st.ToString(), string.Format("'{0}'", strF), string.Format("'{0}'", strU));
            }
            private void subTest(VariableSweep st, Device.Driver.CTxx.Format.FormatBase<DeviceControl.GotResultEventArgs> formater)
            {
                string s = string.Format("Format {0}:",st.Caption);
                sb.AppendLine(s);
                // The underline matches the title's length.
                sb.AppendLine(new string('=', s.Length));
                sb.AppendLine();
                FormatLine( string.Format( "Value[{0}]",st.Unit ) , st.Caption , "Unit");
                // The value is written before Next. The value that Next produces when isLast turns
                // true is not written inside the loop.
                do
                {
                    FormatLine(st, formater);
                    st.Next();
                } while (!st.isLast);

                // The sweep value is overwritten to show how each formatter handles infinity and
                // NaN.
                st.Value = float.PositiveInfinity;
                FormatLine(st, formater);
                st.Value = float.NaN;
                FormatLine(st, formater);
                sb.AppendLine();
               sb.AppendLine();
           }
        }
    }
}
