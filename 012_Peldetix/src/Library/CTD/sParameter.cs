using System;
using System.Collections.Generic;
using Peldetix.Library.CTD.DeviceControl;
using static Peldetix.DataAdapter.ProfilTypes;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Peldetix.Library.CTD
{
    /// <summary>
    /// Complex value in real/imaginary form.
    /// </summary>
    public struct sComplexRI
    {
        public float Re;
        public float Im;

        public override string ToString()
        {
            return string.Format("Re={0},Im={1}",
                Re, Im);
        }
    }

    /// <summary>
    /// Complex value in magnitude/phase form.
    /// </summary>
    public struct sComplexBP
    {
        public float Abs;
        public float Phase;

        public override string ToString()
        {
            return string.Format("Abs={0},Ph={1}", Abs, Phase);
        }
    }

    /// <summary>
    /// saames bisher mit DeviceTypes und DeviceZustand im CAPO-Class
    /// </summary>
    public class sParameter
    {
        #region Nested Types

        public class clGainKorr
        {
            public string Name;
            public float Freq;
            public float Re;
            public float Im;

            /// <summary>
            /// freq is given in thousandths and scaled by 0.001, e.g. 50000 is stored as 50.0.
            /// </summary>
            public clGainKorr(string name, int freq, float re, float im)
            {
                Name = name;
                Freq = freq * 0.001f;
                Re = re;
                Im = im;
            }

            public override string ToString()
            {
                return string.Format("{0},{1:F3},{2:F6},{3:F6}",
                    Name, Freq, Re, Im);
            }
        }

        /// <summary>
        /// fr einen Korrektur: E'+j*E" ; GammaF, Fup ???
        /// </summary>
        public class clEq
        {
            public float a;
            public float b;
            public float c;

            /// <summary>
            /// Added 2013-05-26 Temperature correction not working
            /// Check if param is completely zero in Backup/Restore
            /// Liste2Disk: do Not save empty Correction params (nosave=true)
            /// </summary>
            public bool changed { get; set; }
            /// <summary>
            /// if true Correction params not saved (Not empty check at Backup/Restore)
            /// </summary>
            public bool nosave { get; set; }

            public clEq()
            {
                a = b = c = 0;
            }

            /// <summary>
            /// Each value is parsed from its own string; the result for unparsable text depends on
            /// ParameterHandling.
            /// </summary>
            public clEq(string p1, string p2, string p3)
            {
                ParameterHandling.GetValue(p1, ref a);
                ParameterHandling.GetValue(p2, ref b);
                ParameterHandling.GetValue(p3, ref c);
            }

            public override string ToString()
            {
                // Display form with rounded decimals; ToStringCmd keeps full precision for
                // commands.
                return string.Format(CultureInfo.InvariantCulture, "{0:F3},{1:F1},{2:F1}", a, b, c);
            }

            public string ToStringCmd()
            {
                return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", a, b, c);
            }

            /// <summary>
            /// Missing trailing fields become 0, e.g. "1.5" sets a=1.5, b=0, c=0. Empty fields or
            /// non-numbers make Convert.ToSingle throw, leaving earlier fields already changed and
            /// changed not set.
            /// </summary>
            public void SetValues(string vals)
            {
                string[] tok = vals.Split(new char[] { ',' });
                if (tok.Length >= 1)
                    a = Convert.ToSingle(tok[0], CultureInfo.InvariantCulture);
                else
                    a = 0;

                if (tok.Length >= 2)
                    b = Convert.ToSingle(tok[1], CultureInfo.InvariantCulture);
                else
                    b = 0;

                if (tok.Length >= 3)
                    c = Convert.ToSingle(tok[2], CultureInfo.InvariantCulture);
                else
                    c = 0;

                // Marked only after all three fields are parsed.
                this.changed = true;
            }
        }

        /// <summary>
        /// class clCalibInfo : Dictionary of string, object
        /// </summary>
        public class clCalibInfo : System.Collections.Generic.Dictionary<string, object>
        { }

        /// <summary>
        /// class clCompIFInfo : Dictionary of string, clEq
        /// </summary>
        public class clCompIFInfo : System.Collections.Generic.Dictionary<string, clEq>
        { }

        /// <summary>
        /// AcOffset, changed:2012-05-28, delete not used 
        /// </summary>
        public class clACOffset
        {
            // Created 2009/12/23 16-08
            public sComplexRI AcOff;
            // Parameters to set Testvoltage
            public VoltageType Volt;


            public clACOffset(VoltageType volt)
            {
                // Starts with a zero offset for the given voltage.
                AcOff.Re = AcOff.Im = 0;
                Volt = volt;

            }

            public override string ToString()
            {
                return string.Format("{0},{1}", Volt.Bez, AcOff);
            }
        }


        #endregion Nested Types

        #region Fields

        /// <summary>
        /// changed:2012-06-06 non long used y-axis gain correction
        /// </summary>
        public Collection<clGainKorr> GainKorr; //ing Umode, Imode, Cmode, Nmode, Fmode, kUI_P25;
        /// <summary>
        /// changed:2012-06-06 non long used frequenc.phase corection
        /// </summary>
        public Collection<clGainKorr> GainKorrFreq; //ing Umode, Imode, Cmode, Nmode, Fmode, kUI_P25;
        /// <summary>
        /// collects infomation on last result for each test command
        /// list of all [key,value] pairs
        /// </summary>
        public clCalibInfo CalibInfo;
        /// <summary>
        /// contains info on result of calibration ??????????????
        /// list of all [key,value] pairs
        /// </summary>
        public clCompIFInfo CompIFInfo;

        #endregion Fields


        #region Constructors

        /// <summary>
        /// GainKorrFreq is not created here and stays null.
        /// </summary>
        public sParameter()
        {
            GainKorr = new Collection<clGainKorr>();
            CalibInfo = new clCalibInfo();
            CompIFInfo = new clCompIFInfo();
        }

        #endregion Constructors

    }   // class sParameter
}
