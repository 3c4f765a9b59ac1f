/*
 * Builds the evaluation text of one heating-run measurement and splits stored evaluation text into
 * its entries. The one-argument MakeString chooses temperature or resistance output from the
 * measurement's display mode. The full overload writes channel and model, then either "No
 * solution" or the value at t=0, the curve parameters, the correlation and, optionally, the
 * reference values. The invariant culture keeps '.' as the decimal separator, so numbers never
 * collide with the ';' field separator. The Format methods split text of this form into entries.
 */
using System;
using System.Globalization;
using System.Text;

namespace Peldetix.Firmware.WR50.HRTCalc
{
    /// <summary>
    /// Text der Auswertung eines Erwärmungslaufs. Ein Eintrag hat die Form
    /// "Ch;Modell;Name=Wert;...", mehrere Kanäle werden mit ':' aneinandergehängt (so liest
    /// HrtRemarks.GetApproxStringN sie aus den Bemerkungen des Messkopfs).
    /// </summary>
    public static class HrtParameter
    {
        public static string MakeString(MeasurementData d)
        {
            // The short form has no reference values. It uses temperature output only when the
            // display mode is Tx.
            return MakeString(d, false, d.Fit.ShowMode == HRTMode.Tx);
        }

        /// <summary>
        /// Kanal, Modell, Wert bei t=0 (R bzw. θ), Kurvenparameter und Korrelation; lang mit den
        /// Bezugswerten Rcold/Tref/Tk.
        /// </summary>
        public static string MakeString(MeasurementData d, bool Long, bool Tx)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            StringBuilder sb = new StringBuilder();
            // The model is printed by its enum name, for example "1;Exp_".
            sb.AppendFormat(ci, "{0};{1}", d.Ch, d.Fit.curveType);
            // Without a valid fit the entry stops here, as in "1;Exp_;No solution".
            if (!d.Approx.Valid || d.Approx.curve == null)
            {
                sb.Append(";No solution");
                return sb.ToString();
            }
            double y0 = d.Approx.curve.Fx(0);
            if (Tx)
            {
                // θ(0) is the fitted value at t=0 plus the oil-model temperature at t=0. For
                // example, 35.2 + 40.0 gives "θ(0)=75.2°C".
                double oil = d.Fit.Oil.CalcTemp(0);
                sb.AppendFormat(ci, ";θ(0)={0:0.0}°C", y0 + oil);
            }
            else
            {
                // Stored text for the value at t=0 takes precedence. Otherwise the fitted value is
                // printed with five significant digits, so 0.123456 becomes "0.12346".
                sb.AppendFormat(ci, ";R(0)={0}", string.IsNullOrEmpty(d.Approx.strY_t0) ? y0.ToString("G5", ci) : d.Approx.strY_t0.Trim());
            }
            // There is one Pn entry per curve parameter, numbered from P0.
            for (int i = 0; i < d.Approx.curve.Para.Length; i++)
                sb.AppendFormat(ci, ";P{0}={1:G5}", i, d.Approx.curve.Para[i]);
            sb.AppendFormat(ci, ";Cor={0:0.0000}", d.Approx.Cor);
            // The long form appends Rcold, Tref, Tk and the number of skipped points.
            if (Long)
                sb.AppendFormat(ci, ";Rcold={0:G5};Tref={1:0.0};Tk={2:0.0};Skip={3}", d.Rcold.Rcold, d.Rcold.Tref, d.Rcold.Tk, d.SkipPoints);
            return sb.ToString();
        }

        private static string[] Split(string Approx)
        {
            if (string.IsNullOrEmpty(Approx)) return new string[0];
            // Only leading ':' characters are removed and empty fields are dropped. For example,
            // ":1;Exp_;;Cor=0.9990" gives ["1", "Exp_", "Cor=0.9990"].
            return Approx.TrimStart(':').Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static string[] FormatApproxStringAsArray(string Approx)
        {
            return Split(Approx);
        }

        public static string FormatApproxStringOneLine(string Approx)
        {
            return string.Join(", ", Split(Approx));
        }

        public static string FormatApproxStringMultiLine(string Approx)
        {
            string[] s = Split(Approx);
            // Empty input gives an empty string. Otherwise the text starts with CRLF, so the first
            // entry begins on its own line.
            if (s.Length == 0) return string.Empty;
            return "\r\n" + string.Join("\r\n", s);
        }
    }
}
