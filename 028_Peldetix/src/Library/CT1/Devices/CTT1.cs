/*
 * Describes one device for the IDevice interface: its fixed names, its firmware and update file
 * patterns, a printer logo byte array, and methods that turn measured values into display strings.
 * Nominal voltage, ratio and current go through static FormatUnit objects built from tables of
 * FormatInfo rows. Plain voltage, tan delta, test current and QCx are rounded inline. Each
 * instance also gets a set of FormatCT formatters, created by InitFormat in the constructor, which
 * either read one value from a GotResultEventArgs or take a double as it is. CTUnkn reuses all of
 * this and changes only the reported name.
 */
using System;
using System.Reflection;
using Peldetix.Device.Driver.CTxx.Format;
using dummy = Peldetix.Device.Driver.CTxx.Format.dummy;
using System.Drawing;
using Peldetix.Library.CT1.DeviceControl;

namespace Peldetix.Library.CT1.Devices
{
    public class CTT1 : IDevice
    {
        #region public IDevice IDeviceSpecific.._DriverVersisbg Members

        /// <summary>
        /// Instance field, so each CTT1 holds its own array. PrintLogo hands out this same array
        /// reference, not a copy.
        /// </summary>
        private readonly byte[] PrintLogoCTT1 =
            {
                27, 109, 2, 27, 103, 8, 226, 0, 0, 32, 254, 0, 0, 16, 27, 103, 8, 226, 0, 0, 112, 254, 0, 0, 56,
                27, 103, 8, 226, 0,
                0, 112, 254, 0, 0, 56, 27, 103, 8, 226, 0, 0, 248, 254, 0, 0, 60, 27, 103, 8, 226, 0, 0, 248, 254, 0,
                0, 124, 27,
                103, 9, 227, 0, 1, 1, 248, 254, 0, 0, 126, 27, 103, 9, 227, 0, 1, 1, 248, 254, 0, 0, 126, 27, 103, 9, 
                227, 0, 1, 1,
                252, 254, 0, 0, 254, 27, 103, 9, 227, 0, 1, 1, 254, 254, 0, 0, 254, 27, 103, 10, 227, 0, 1, 1, 254, 
                255, 0, 1, 1,
                254, 27, 103, 10, 227, 0, 1, 1, 255, 255, 0, 1, 3, 254, 27, 103, 9, 227, 0, 5, 1, 255, 128, 0, 7, 
                254, 27, 103, 9,
                227, 0, 5, 1, 255, 192, 0, 7, 254, 27, 103, 9, 227, 0, 5, 1, 255, 224, 0, 31, 254, 27, 103, 32, 246, 
                0, 2, 3, 255, 254,
                252, 0, 0, 28, 254, 0, 0, 127, 249, 255, 2, 248, 0, 127, 249, 255, 4, 248, 0, 7, 255, 192, 247, 0, 0,
                112, 27, 103,
                29,
                246, 0, 2, 3, 255, 254, 252, 0, 0, 28, 254, 0, 248, 255, 1, 254, 1, 248, 255, 4, 252, 0, 7, 255, 240,
                247, 0, 0, 112,
                27,
                103, 26, 246, 0, 2, 3, 255, 254, 252, 0, 0, 28, 254, 0, 0, 127, 238, 255, 4, 248, 0, 7, 255, 248, 247,
                0, 0, 112, 27,
                103,
                27, 246, 0, 2, 3, 135, 14, 252, 0, 0, 28, 251, 0, 0, 1, 245, 255, 0, 254, 251, 0, 1, 224, 120, 247, 0,
                0, 112, 27, 103,
                25,
                246, 0, 2, 3, 135, 14, 252, 0, 0, 28, 254, 0, 0, 3, 238, 255, 254, 0, 1, 224, 28, 247, 0, 0, 112, 27,
                103, 46, 246, 0,
                9,
                3, 135, 14, 3, 248, 0, 126, 96, 255, 252, 254, 0, 0, 63, 251, 255, 4, 128, 63, 255, 240, 7, 251, 255, 
                0, 248, 254, 0,
                13, 224, 28, 3, 248, 63, 127, 0, 15, 224, 15, 199, 131, 255, 240, 27, 103, 46, 246, 0, 9, 3, 135, 14, 
                15, 254, 1, 255,
                224, 255, 252, 251, 0, 0, 31, 254, 255, 4, 128, 7, 255, 128, 7, 254, 255, 0, 224, 251, 0, 13, 224, 28, 
                15, 254, 63,
                255, 192, 63,
                248, 15, 207, 227, 255, 240, 27, 103, 44, 246, 0, 9, 3, 135, 14, 31, 255, 3, 255, 224, 255, 252, 253, 
                0, 251, 255, 4,
                0, 1,
                254, 0, 3, 252, 255, 0, 254, 253, 0, 13, 224, 60, 31, 255, 63, 255, 224, 127, 252, 15, 223, 227, 255, 
                240, 27, 103, 
                43,
                245, 0, 7, 7, 0, 62, 15, 131, 192, 224, 28, 252, 0, 0, 63, 252, 255, 4, 128, 0, 120, 0, 7, 252, 255, 
                0, 248, 253, 0,
                12, 224, 248, 62,
                15, 135, 225, 240, 248, 62, 1, 252, 224, 112, 27, 103, 43, 245, 0, 7, 7, 0, 56, 3, 195, 128, 96, 28, 
                250, 0, 0, 1,
                254, 255, 4, 128, 0, 48, 0, 7, 255, 255, 0, 254, 250, 0, 12, 255, 248, 56, 3, 199, 128, 112, 224, 14, 
                1, 240, 0, 112,
                27, 103,
                41, 245, 0, 7, 7, 0, 112, 1, 195, 252, 0, 28, 252, 0, 0, 3, 252, 255, 4, 192, 240, 48, 60, 15, 252, 
                255, 252, 0, 12,
                255, 224, 112, 1, 199,
                128, 121, 192, 7, 1, 224, 0, 112, 27, 103, 42, 245, 0, 7, 7, 0, 127, 255, 193, 255, 192, 28, 251, 0, 
                252, 255, 1, 193,
                253, 255, 254, 0, 15,
                253, 255, 0, 252, 252, 0, 12, 255, 224, 127, 255, 199, 0, 57, 192, 7, 1, 192, 0, 112, 27, 103, 43, 245,
                0, 7, 7, 0, 127,
                255,
                192, 127, 224, 28, 249, 0, 0, 63, 255, 255, 0, 227, 254, 255, 0, 31, 255, 255, 0, 248, 250, 0, 12, 224,
                240, 127, 255,
                199,
                0, 57, 192, 7, 1, 192, 0, 112, 27, 103, 44, 245, 0, 2, 7, 0, 112, 255, 0, 2, 1, 240, 28, 251, 0, 0, 63,
                253, 255, 4, 243,
                159,
                255, 231, 63, 253, 255, 0, 240, 252, 0, 12, 224, 120, 112, 0, 7, 0, 57, 192, 7, 1, 192, 0, 112, 27, 103,
                35, 245, 0, 7,
                7, 0,
                120, 0, 7, 0, 112, 28, 251, 0, 0, 15, 244, 255, 0, 192, 252, 0, 12, 224, 60, 120, 0, 7, 128, 120, 224, 
                15, 1, 192, 0,
                112, 27, 103,
                37, 245, 0, 8, 7, 0, 62, 3, 199, 128, 240, 28, 7, 250, 0, 0, 31, 248, 255, 0, 240, 250, 0, 13, 224, 28,
                62, 3, 199, 225,
                240, 248, 62, 1, 192, 0, 112, 28, 27, 103, 38, 245, 0, 8, 127, 240, 31, 255, 199, 255, 224, 31, 255, 
                252, 0, 0, 7, 244,
                255, 0,
                128, 253, 0, 14, 7, 252, 31, 159, 255, 199, 255, 224, 127, 252, 31, 255, 128, 127, 252, 27, 103, 38, 
                245, 0, 8, 127, 240,
                15, 255, 135, 255, 192, 15, 254, 252, 0, 0, 7, 244, 255, 0, 128, 253, 0, 14, 7, 252, 15, 143, 255, 135,
                127, 192, 63,
                248,
                31, 255, 128, 63, 248, 27, 103, 36, 245, 0, 8, 127, 240, 3, 252, 7, 127, 0, 3, 240, 252, 0, 0, 3, 244, 
                255, 252, 0, 14, 7,
                252, 7, 131,
                252, 7, 63, 0, 15, 224, 31, 255, 128, 15, 192, 27, 103, 10, 225, 0, 2, 63, 255, 248, 242, 0, 0, 7, 27,
                103, 9, 225, 0, 1,
                1, 254,
                241, 0, 0, 7, 27, 103, 4, 207, 0, 0, 7, 27, 103, 4, 207, 0, 0, 7, 27, 103, 4, 207, 0, 0, 7, 27, 103, 5,
                207, 0, 1, 31, 192,
                27,
                103, 5, 207, 0, 1, 31, 192, 27, 103, 2, 185, 0, 27, 103, 2, 185, 0, 27, 103, 2, 185, 0, 27, 103, 2, 185,
                0, 27, 103, 2,
                185, 0, 27,
                103, 2, 185, 0, 27, 103, 2, 185, 0, 27, 103, 2, 185, 0, 27, 103, 2, 185, 0, 27, 103, 2, 185, 0, 27, 103,
                2, 185, 0, 27,
                103, 2,
                185, 0, 27, 103, 2, 185, 0, 27, 103, 2, 185, 0, 27, 103, 2, 185, 0, 27, 103, 2, 185, 0
            };

        /// <summary>
        /// The formatter properties have private setters and are assigned nowhere else, so they
        /// stay null unless this constructor runs InitFormat. Derived classes such as CTUnkn reach
        /// it through the implicit base constructor call.
        /// </summary>
        public CTT1()
        {
            InitFormat();
        }



        /// <summary>
        /// Virtual so that CTUnkn can replace the name. DeviceNameShort is not virtual, so a CTUnkn
        /// still reports "CTT1" as its short name.
        /// </summary>
        public virtual string DeviceName
        {
            get { return "CTT1"; }
        }

        public string DeviceNameShort
        {
            get { return "CTT1"; }
        }

        /// <summary>
        /// Builds a new array of three wildcard file patterns on every read.
        /// </summary>
        public virtual string[] FirmwareUpdateSerachPattern
        {
            get { return new[] { "Peldetix.Firmware.CT1.Update.*.zip", "Peldetix.FW.CT1.Update.*.zip", "80068.FW.*.zip" }; }
        }

        public virtual string RX210UpdateSearchPatternMain
        {
            get { return "80065-*.mot"; }
        }


        public virtual byte[] PrintLogo
        {
            get { return PrintLogoCTT1; }
        }

        /// <summary>
        /// Fixed to false for this device.
        /// </summary>
        public bool EnableWindingDetection
        {
            get { return false; }
        }

        /// <summary>
        /// Returns the static _DriverVersion, which is read once from the assembly's name when the
        /// type is initialized.
        /// </summary>
        public System.Version DriverVersion
        {
            get { return _DriverVersion; }
        }

        /// <summary>
        /// The number of decimal places drops by one for each decade of magnitude: 5 below 10, 4
        /// below 100, 3 below 1000, and 2 otherwise. Together with the integer digits this keeps
        /// about six significant digits. Examples: 12.345678 becomes 12.3457, and -1234.5678
        /// becomes -1234.57. The comparisons use the absolute value, so the sign does not change
        /// the branch. Math.Round uses its default to-even midpoint rule, and the result is cast
        /// back to float.
        /// </summary>
        public float RoundNomVoltage(float Voltage)
        {
            float voltAbs = Math.Abs(Voltage);
            if (voltAbs < 10)
            {
                return (float)Math.Round(Voltage, 5);
            }
            if (voltAbs < 100)
            {
                return (float)Math.Round(Voltage, 4);
            }
            if (voltAbs < 1000)
            {
                return (float)Math.Round(Voltage, 3);
            }
            return (float)Math.Round(Voltage, 2);
        }

        /// <summary>
        /// No rounding is applied here; RoundNomVoltage is not called, so the digit count comes
        /// only from the TabFmtUNom masks.
        /// </summary>
        public string FormatNomVoltage(float Voltage)
        {
            return FmtUNom.Format(Voltage);
        }

        /// <summary>
        /// The ratio goes through the dedicated ratio table, narrowed to float.
        /// </summary>
        public string FormatRatio(double Ratio)
        {
            return FmtRatio.Format((float)Ratio);
        }

        /// <summary>
        /// First rounds to whole volts with Math.Round's to-even default, so 2.5 gives 2. Results
        /// below 1000, including every negative value, are printed as they are. From 1000 on they
        /// are rounded to tens.
        /// </summary>
        public string FormatVoltage(double volt)
        {
            int volt_i = (int)Math.Round(volt, 0);
            if (volt_i < 1000)
            {
                return string.Format("{0}", volt_i);
            }
            // Adding 5 before the truncating integer division gives half-up rounding to tens. For
            // example, 1234 gives 1230, 1235 gives 1240, and 99995 gives 100000.
            volt_i = (volt_i + 5) / 10 * 10;
            return string.Format("{0}", volt_i);
        }

        /// <summary>
        /// The mask receives the already rounded string as {0}, so a mask cannot apply numeric
        /// format specifiers to it.
        /// </summary>
        public string FormatVoltage(string FormatMask, double volt)
        {
            return string.Format(FormatMask, FormatVoltage(volt));
        }

        /// <summary>
        /// Fixed four decimals, using the current culture's decimal separator. For example,
        /// 0.012345 gives "0.0123".
        /// </summary>
        public string FormatTand(double value)
        {
            return value.ToString("F4");
        }

        public string FormatTand(string FormatMask, double value)
        {
            return string.Format(FormatMask, FormatTand(value));
        }

        /// <summary>
        /// Narrowed to float before it reaches the FmtCurrent table, whose masks append the "mA"
        /// unit through {1}.
        /// </summary>
        public string FormatCurrent(double Current)
        {
            return FmtCurrent.Format((float)Current);
        }

        public string FormatCurrent(string FormatMask, double Current)
        {
            return string.Format(FormatMask, FormatCurrent(Current));
        }

        /// <summary>
        /// Prints whole numbers only. For example, 12.4 gives "12".
        /// </summary>
        public string FormatTestCurrent(double Current_mA)
        {
            return Current_mA.ToString("F0");
        }

        public string FormatTestCurrent(string FormatMask, double Current)
        {
            return string.Format(FormatMask, FormatTestCurrent(Current));
        }

        /// <summary>
        /// Only the magnitude is shown, so -3.46 prints "3.5". From 9.9 upward a fixed placeholder
        /// replaces the number. The float is widened to double for the comparison, so 9.9f, which
        /// lies just under the double 9.9, still prints "9.9".
        /// </summary>
        public string FormatQCx(float Q)
        {
            Q = Math.Abs(Q);
            if (Q >= 9.9)
                return "+.+";
            return Q.ToString("F1");
        }

        public string FormatQCx(string FormatMask, float Q)
        {
            return string.Format(FormatMask, FormatQCx(Q));
        }

        /// <summary>
        /// Also works on the magnitude. Values below 3 are Orange, values from 3 through 9 are
        /// Green, and values above 9 are Transparent. For example, 2.99 is Orange and 9 is Green. A
        /// Q of 9.5 gets Transparent here, while FormatQCx still prints it as "9.5".
        /// </summary>
        public Color QualtityColor(float Q)
        {
            Q = Math.Abs(Q);
            if (Q > 9)
                return Color.Transparent;
            return Q >= 3 ? Color.Green : Color.Orange;
        }


        #endregion
        #region public members
        #region Test Helpers
        /// <summary>
        /// GetExecutingAssembly returns the assembly that holds this code, so every device class
        /// compiled into it reports the same version.
        /// </summary>
        static Version _DriverVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        #endregion
        #endregion

        #region

        #region Formatierungsklassen

        #region Formatierungsklasse für die Ströme

        //Formatierung für die Anzeige von Strömen
        static FormatUnit.FormatInfo[] TabFmtCurrentVar =
            {
                new FormatUnit.FormatInfo(0.09f, "{0:F6}{1}"), //= xxx.xxxxxx 
                new FormatUnit.FormatInfo(0.9f, "{0:F5}{1}"), //= x.xxxxx 
                new FormatUnit.FormatInfo(9.0f, "{0:F4}{1}"), //= xx.xxxx
                new FormatUnit.FormatInfo(90.0f, "{0:F3}{1}"), //= xxx.xxx
                new FormatUnit.FormatInfo(900.0f, "{0:F2}{1}"), //= x.xx
                new FormatUnit.FormatInfo(1999.50f, "{0:F1}{1}"), //= xx.x
                new FormatUnit.FormatInfo(3.4028235E+38f, " +++  ")
            };

        //Formatierungsklasse für die Ströme

        public static FormatUnit FmtCurrent = new FormatUnit("Current", TabFmtCurrentVar, "mA");
        #endregion

        #region Formatierungsklasse für Rx
        //Formatierung für die Anzeige sehr kleiner Ratios
        static FormatUnit.FormatInfo[] TabFmtRatio =
            {
                new FormatUnit.FormatInfo(9.99995f, "{0:F5}"), //= x.xxxxx  100 %
                new FormatUnit.FormatInfo(99.9995f, "{0:F4}"), //= xx.xxxx  10 %
                new FormatUnit.FormatInfo(999.995f, "{0:F3}"), //= xxx.xxx  1%
                new FormatUnit.FormatInfo(2499.95f, "{0:F2}"), //= x.xx     0.04%
                new FormatUnit.FormatInfo(2499.95f, "{0:F2}"), //= x.xx     0.04%
                new FormatUnit.FormatInfo(9999.50f, "{0:F1}"), //= xx.x     0.004%
                new FormatUnit.FormatInfo(99995.0f, "{0:F0}"), //= xxx      0.001%
                new FormatUnit.FormatInfo(3.4028235E+38f, " ++++ ")
            };

        /// <summary>
        /// Static fields are initialized in textual order, so each table must stay declared above
        /// the FormatUnit that uses it. If this field were moved above TabFmtRatio, the constructor
        /// would receive null. The same holds for FmtCurrent, FmtPercent, FmtAngle and FmtUNom.
        /// </summary>
        public static FormatUnit FmtRatio = new FormatUnit("Ratio", TabFmtRatio, 100000f);
        #endregion

        #region Formatierungsklasse für tan Delta und QCx
        //Formatieung für QCx
        static FormatUnit.FormatInfo[] TabFmtDevVar =
            {
                new FormatUnit.FormatInfo(9.9f, "{0:F2}{1}"), //= x.xx
                new FormatUnit.FormatInfo(99.9f, "{0:F1}{1}"), //= xx.x
                new FormatUnit.FormatInfo(3.4028235E+38f, ">100%", ">-100%", 1.0f),
            };


        /// <summary>
        /// Built from TabFmtDevVar and the "%" unit. The table's last row carries two separate
        /// texts for the positive and negative overflow.
        /// </summary>
        public static FormatUnit FmtPercent = new FormatUnit("Percent", TabFmtDevVar, "%");
        #endregion

        #region Formatierung für Winkel
        //Formatieung für Winkel
        static FormatUnit.FormatInfo[] TabFmtAngleFix =
            {
                new FormatUnit.FormatInfo(9.995f, " +{0:0.00}{1}", " {0:0.00}{1}", 1.0f), //= x.xx
                new FormatUnit.FormatInfo(99.95f, " +{0:0.0}{1}", " {0:0.0}{1}", 1.0f), //= xx.x
                new FormatUnit.FormatInfo(999.5f, "+{0:0.0}{1}", "{0:0.0}{1}", 1.0f), //= xxx
                new FormatUnit.FormatInfo(3.4028235E+38f, " +++  ", " ---  ", 1.0f),
            };

        static FormatUnit.FormatInfo[] TabFmtAngleVar =
            {
                new FormatUnit.FormatInfo(9.995f, "{0:F2}{1}"), //= x.xx
                new FormatUnit.FormatInfo(999.5f, "{0:F1}{1}"), //= xxx.x
                new FormatUnit.FormatInfo(3.4028235E+38f, " +++  ", " ---  ", 1.0f),
            };

        /// <summary>
        /// Built from TabFmtAngleFix. Each row of that table gives two masks, one with an explicit
        /// plus sign and one without.
        /// </summary>
        public static FormatUnit FmtAngle = new FormatUnit("Angle", TabFmtAngleFix, "°", "", "", 360.0f);
        #endregion

        #region Formatierungsklasse für Unom

        /// <summary>
        /// From the third row on, each tenfold larger bound drops one decimal place, from F6 down
        /// to F2. The first two rows share F7. The last bound is float.MaxValue.
        /// </summary>
        static FormatUnit.FormatInfo[] TabFmtUNom =
            {
                new FormatUnit.FormatInfo(0.08999f, "{0:F7}{1}"), //=0.xxxxxxx kV 
                new FormatUnit.FormatInfo(0.89999f, "{0:F7}{1}"), //=0.xxxxxxx kV
                new FormatUnit.FormatInfo(8.99999f, "{0:F6}{1}"), //=x.xxxxxx kV
                new FormatUnit.FormatInfo(89.9999f, "{0:F5}{1}"), //=xx.xxxxx kV
                new FormatUnit.FormatInfo(899.999f, "{0:F4}{1}"), //=xxx.xxxx kV
                new FormatUnit.FormatInfo(8999.99f, "{0:F3}{1}"), //=x.xxx MV
                new FormatUnit.FormatInfo(89999.9f, "{0:F2}{1}"), //=xx.xx MV
                new FormatUnit.FormatInfo(3.4028235E+38f, "+++")
            };


        /// <summary>
        /// Used by FormatNomVoltage, which appends "kV" through the "{1}" in the table masks.
        /// </summary>
        public static FormatUnit FmtUNom = new FormatUnit("VoltageNom", TabFmtUNom, "kV");
        #endregion

        #endregion

        #region Formatierungsobjekt für die einzelnen daten des GotResultEvent

        /// <summary>
        /// Each of these is assigned once, in InitFormat. The GotResultEventArgs variants take a
        /// whole measurement result, and the double variants take a bare number.
        /// </summary>
        public FormatCT.Ux<Peldetix.Library.CT1.DeviceControl.GotResultEventArgs> FormatUx { get; private set; }
        public FormatCT.Ux_V<GotResultEventArgs> FormatUx_V { get; private set; }
        public FormatCT.Ix<GotResultEventArgs> FormatIx { get; private set; }
        public FormatCT.Ix_A<GotResultEventArgs> FormatIx_A { get; private set; }
        public FormatCT.Uh<GotResultEventArgs> FormatUh { get; private set; }
        public FormatCT.Rx<GotResultEventArgs> FormatRx { get; private set; }
        public FormatCT.TR<GotResultEventArgs> FormatTR { get; private set; }
        public FormatCT.KP_Ux<GotResultEventArgs> FormatKPUx { get; private set; }
        public FormatCT.KP_Ix<GotResultEventArgs> FormatKPIx { get; private set; }
        public FormatCT.Proz<double> FormatProz { get; private set; }
        public FormatCT.Angle_Deg<GotResultEventArgs> FormatAngle { get; private set; }
        public FormatCT.Angle_Deg<double> FormatAngle_dbl { get; private set; }
        public FormatCT.CosB_1<double> FormatCosB_dbl { get; private set; }
        public FormatCT.CosB_1<GotResultEventArgs> FormatCosB { get; private set; }

        #endregion

        /// <summary>
        /// Each formatter receives a lambda that picks its value from the argument. Several
        /// formatters share a source field: Ux and Ux_V read Ux_V, Ix and Ix_A read Ix_A, the KP
        /// pair reads the same two fields, and FormatCosB reads Angle just like FormatAngle. They
        /// differ only in the formatter class.
        /// </summary>
        private void InitFormat()
        {
            FormatUx = new FormatCT.Ux<GotResultEventArgs>( r=> r.Ux_V);
            FormatUx_V = new FormatCT.Ux_V<GotResultEventArgs>(r => r.Ux_V);

            FormatIx = new FormatCT.Ix<GotResultEventArgs>(r => r.Ix_A);
            FormatIx_A = new FormatCT.Ix_A<GotResultEventArgs>(r => r.Ix_A);

            FormatUh = new FormatCT.Uh<GotResultEventArgs>(r => r.Uh_V);

            FormatRx = new FormatCT.Rx<GotResultEventArgs>(r => r.Rx);
            FormatTR = new FormatCT.TR<GotResultEventArgs>(r => r.TR);

            // Identity lambda: for the double-typed formatters the caller passes the number
            // itself.
            FormatProz = new FormatCT.Proz<double>(d => d);

            FormatKPUx = new FormatCT.KP_Ux<GotResultEventArgs>(r => r.Ux_V);
            FormatKPIx = new FormatCT.KP_Ix<GotResultEventArgs>(r => r.Ix_A);

            FormatAngle = new FormatCT.Angle_Deg<GotResultEventArgs>(r => r.Angle);
            FormatAngle_dbl = new FormatCT.Angle_Deg<double>(d => d);
            FormatCosB_dbl = new FormatCT.CosB_1<double>(d => d);

            FormatCosB = new FormatCT.CosB_1<GotResultEventArgs>(r => r.Angle);
        }
        #endregion
    }
    /// <summary>
    /// Overrides only DeviceName. The logo, patterns, formatting methods and the formatters set up
    /// by InitFormat all come from CTT1.
    /// </summary>
    public class CTUnkn : CTT1, IDevice
    {
        public override string DeviceName
        {
            get { return "CT ?"; }
        }
    }
}
