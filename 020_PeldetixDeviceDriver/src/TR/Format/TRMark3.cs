/*
 * Bundles fixed data for one instrument type (a display name, firmware and upgrade file search
 * patterns, and a byte array handed out as print logo) with helpers that turn measured numbers
 * into display text. Voltages, angles, percentages and currents go through static FormatUnit
 * tables. Turn and voltage ratios first pick a FormatRange by VoltageType and then format within
 * it. CheckPhasesABC uses the same range lookup to flag phases that overload or stray from their
 * mean. All tables are static fields built once at type initialization and shared by every
 * instance; only the logo array belongs to each instance.
 */
using System;
using static Peldetix.DataAdapter.ProfilTypes;
using static Peldetix.Device.Driver.CTxx.Format.FormatPrefix;
using FormatRange = Peldetix.Device.Driver.CTxx.Format.FormatRange;
using System.Reflection;

namespace Peldetix.Device.Driver.TR.Format
{
    /// <summary>
    /// TR MarkIII device helper object, containing device specific methods and attributes.
    /// </summary>
    public class TRMark3
    {        
        /// <summary>Device name.</summary>
        public virtual string DeviceName { get { return "TR MARK III"; } }
        /// <summary>Device name used in file pattern searching as the device driver assembly name like Peldetix.Device.Driver.XXX </summary>
        public string DeviceNameShort { get { return "SPY"; } }
        /// <summary>Search pattern for firmware update file.</summary>
        public virtual string[] FirmwareUpdateSerachPattern { get { return new string[] { "Peldetix.Firmware.TRMark3.Update.*.zip", "Peldetix.Firmware.TR.Update.*.zip" }; } }
        /// <summary>Upgrade file name pattern.</summary>
        public virtual string H8UpdateSearchPattern { get { return "80045-*.a20"; } }
        /// <summary>
        /// Returns the instance's own array each time rather than a copy, so a caller that writes
        /// into it changes what later calls return.
        /// </summary>
        public virtual byte[] PrintLogo {
            get
            {
                return this.PrintLogoMark3;
            }
        }

        public bool EnableWindingDetection
        {
            get { return false; }
        }

        public Version DriverVersion
        {
            get{ return _DriverVersion;}
        }


        /// <summary>
        /// Round Voltage specific to instrument display. 
        /// </summary>
        /// <param name="Voltage">Voltage to round</param>
        /// <returns>Rounded Voltage display text</returns>
        public float RoundNomVoltage(float Voltage)
        {
            // Decimal places shrink as the magnitude grows: below 10 keeps 5, below 100 keeps 4,
            // below 1000 keeps 3, and anything larger keeps 2. For example 12.345678 becomes
            // 12.3457 and -1234.5678 becomes -1234.57. The band is chosen from the absolute value,
            // and Math.Round applies its default to-even rule at midpoints.
            float vUtestAbs = Math.Abs(Voltage);
            if (vUtestAbs < 10f) return (float)Math.Round(Voltage, 5);
            else if (vUtestAbs < 100f) return (float)Math.Round(Voltage, 4);
            else if (vUtestAbs < 1000f) return (float)Math.Round(Voltage, 3);
            else return (float)Math.Round(Voltage, 2);
        }


        /// <summary>
        /// Format GUI specific Voltage display. 
        /// </summary>
        /// <param name="Voltage">Voltage to display.</param>
        /// <returns>Voltage display text</returns>
        public string FormatNomVoltage(float Voltage)
        {
            // FmtUNom is built from TabFmtUNom with unit kV, and its format strings step from four
            // decimals down to one as the bounds grow tenfold.
            return FmtUNom.Format(Voltage);
        }

        /// <summary>
        /// Format GUI specific Voltage display. 
        /// </summary>
        /// <param name="Voltage">Voltage to display.</param>
        /// <returns>Voltage display text</returns>
        public  string FormatVoltage(float Voltage)
        {
            // FmtUtest uses unit V; its table pairs the bound 999.9 with one decimal and holds a
            // +++ entry at float.MaxValue.
            return FmtUtest.Format(Voltage);
        }
        /// <summary>
        /// Format GUI specific angle display. 
        /// </summary>
        /// <param name="Angle">Angle to display.</param>
        /// <returns>Angle display text</returns>
        public string FormatAngle(float Angle)
        {
            // FmtAngle is built from TabFmtAngleFix with the degree sign.
            return FmtAngle.Format(Angle);
        }

        /// <summary>
        /// Format GUI specific percent display. 
        /// </summary>
        /// <param name="Deviation">Percent to display.</param>
        /// <returns>Percent display text</returns>
        public string FormatDeviation(float Deviation)
        {
            // FmtPercent is built from TabFmtDevVar with unit %.
            return FmtPercent.Format(Deviation);
        }
        
        FormatRange GetFormatRange(VoltageType volt)
        {
            // The method starts at the 100V set, which is also what the final else gives, so any
            // VoltageType not listed here formats with the 100V tables.
            FormatRange range = RangeSet100V;

            if(VoltageType.Voltage_250V.Equals(volt)){
                range = RangeSet250V;
            }
            else if(VoltageType.Voltage_100V.Equals(volt)){
                range = RangeSet100V;
            }
            else if(VoltageType.Voltage_40V.Equals(volt)){
                range = RangeSet40V;
            }
            else if(VoltageType.Voltage_10V.Equals(volt)){
                range = RangeSet10V;
            }
            else if(VoltageType.Voltage_1V.Equals(volt)){
                range = RangeSet1V;
            }
            else if(VoltageType.Voltage_Ext.Equals(volt)){
                range = RangeSetExt;
            }
            else
            {
                range = RangeSet100V;
            }
            return range;
            
        }
        /// <summary>
        /// Format GUI specific TurnRatio display. 
        /// </summary>
        /// <param name="TR">TR to display.</param>
        /// <param name="volt">Voltage for Range.</param>
        /// <returns>TR display text</returns>
        public string FormatTurnRatio(float TR, VoltageType volt)
        {
            FormatRange range = GetFormatRange(volt);

            // Values whose absolute value reaches range.MaxVal, of either sign, are all formatted
            // as 1E9f and so produce one shared text. A NaN also takes this path because any
            // comparison with NaN is false.
            if (Math.Abs(TR) < range.MaxVal)
            {
                return range.Format(TR);
            }
            return range.Format(1E9f);
        }
        /// <summary>
        /// Format GUI specific VoltageRatio display. 
        /// </summary>
        /// <param name="VR">VR to display.</param>
        /// <param name="volt">Voltage for Range.</param>
        /// <returns>TR display text</returns>
        public  string FormatVoltageRatio(float VR, VoltageType volt)
        {
            // Voltage ratios use exactly the turn-ratio ranges, so changing a ratio table changes
            // both displays.
            return FormatTurnRatio(VR, volt);
        }


        /// <summary>
        /// Format GUI specific current display. 
        /// </summary>
        /// <param name="Current">Current to display.</param>
        /// <returns>Current display text</returns>
        public string FormatCurrent(float Current)
        {
            return FmtCurrent.Format(Current);
        }


        /// <summary>
        /// Check three phases voltage against limit. 
        /// </summary>
        /// <param name="fa">Phase A voltage.</param>
        /// <param name="fb">Phase B voltage.</param>
        /// <param name="fc">Phase C voltage.</param>
        /// <param name="LimitResultABC">limit value.</param>
        /// <param name="volt">Voltage for Range.</param>
        /// <returns>Erroneous phase indicator</returns>
        public string CheckPhasesABC(float fa, float fb, float fc, float LimitResultABC, VoltageType volt)
        {
            FormatRange range = GetFormatRange(volt);
            // The array index is a bit mask with A=1, B=2 and C=4. For example mask 6 selects BC,
            // and mask 0 gives null, meaning no phase is flagged.
            string[] txt = { null, "A", "B", "AB", "C", "AC", "BC", "ABC" };

            try
            {
                // The limit is a percentage; only values above 0 and up to 5 are checked, and any
                // other limit returns null without looking at the phases.
                if (LimitResultABC <= 0f || LimitResultABC > 5f) return null;
                int sum = 0;
                // Overload is judged against the MaxVal of the range for the given voltage type,
                // and a phase equal to it already counts.
                float backVal = range.MaxVal;
                {
                    if (fa >= backVal) sum |= 1;
                    if (fb >= backVal) sum |= 2;
                    if (fc >= backVal) sum |= 4;
                }
                if (sum != 0) return txt[sum]; // at least one phase shows overload

                // With two or more phases at zero there is nothing to compare against, so no phase
                // is reported.
                if ((fa == 0f) && (fb == 0f)) return null;
                if ((fb == 0f) && (fc == 0f)) return null;
                if ((fa == 0f) && (fc == 0f)) return null;

                // A single zero phase is replaced by the mean of the other two, so a missing
                // reading cannot be flagged on its own. For example fa=0, fb=100, fc=104 gives
                // fa=102. After the checks above, at most one of these three lines can apply.
                if (fa == 0f) fa = (0.5f * (fb + fc));
                if (fb == 0f) fb = (0.5f * (fa + fc));
                if (fc == 0f) fc = (0.5f * (fa + fb));

                float average = (1f / 3f) * (fa + fb + fc);
                // The tolerance is LimitResultABC percent of the mean. Example: fa=100, fb=102,
                // fc=98 with limit 1 gives average 100 and delta 1; B and C each differ by 2, so
                // the mask is 6 and the result is BC. A phase exactly at the tolerance is not
                // flagged.
                float delta = (0.01f * LimitResultABC) * average;
                {
                    if (Math.Abs(fa - average) > delta) sum |= 1;
                    if (Math.Abs(fb - average) > delta) sum |= 2;
                    if (Math.Abs(fc - average) > delta) sum |= 4;
                }
                return txt[sum]; // types: null, "A", "B", "AB", "C", "AC", "BC", "ABC"
            }
            catch
            {
                // Any exception during the check is reported as no finding, the same as a balanced
                // result.
                return null;
            }
        }


        /// <summary>
        /// Per-instance byte data that PrintLogo returns unchanged.
        /// </summary>
        private readonly byte[] PrintLogoMark3 = {
            27,109,2,27,103,8,238,0,0,8,254,0,
            0,4,27,103,8,238,0,0,28,254,0,0,
            14,27,103,8,238,0,0,28,254,0,0,14,
            27,103,8,238,0,0,62,254,0,0,15,27,103,8,238,0,0,
            62,254,0,0,31,27,103,9,238,0,0,126,254,0,1,31,128,
            27,103,9,238,0,0,126,254,0,1,31,128,
            27,103,9,238,0,0,127,254,0,1,63,128,
            27,103,10,238,0,1,127,128,255,0,1,63,128,
            27,103,10,238,0,1,127,128,255,0,1,127,128,
            27,103,10,238,0,1,127,192,255,0,1,255,128,
            27,103,9,238,0,5,127,224,0,1,255,128,
            27,103,9,238,0,5,127,240,0,1,255,128,
            27,103,9,238,0,5,127,248,0,7,255,128,
            27,103,30,255,255,0,128,253,0,0,7,254,0,0,31,249,255,2,254,0,31,249,255,4,254,0,
            1,255,240,247,0,0,28,27,103,28,255,255,0,128,253,0,0,7,254,0,0,63,248,255,1,128,127,
            248,255,3,0,1,255,252,247,0,0,28,27,103,24,255,255,0,128,253,0,0,7,254,0,0,31,238,
            255,4,254,0,1,255,254,247,0,0,28,27,103,25,2,225,195,128,253,0,0,7,250,0,0,127,245,
            255,0,128,252,0,1,56,30,247,0,0,28,27,103,23,2,225,195,128,253,0,0,7,253,0,238,255,0,
            192,255,0,1,56,7,247,0,0,28,
            27,103,43,8,225,195,128,254,0,31,152,63,255,254,0,0,15,251,255,4,224,15,255,252,1,
            251,255,0,254,254,0,13,56,7,0,254,15,223,192,3,248,3,241,224,255,252,
            27,103,43,8,225,195,131,255,128,127,248,63,255,251,0,0,7,254,255,4,224,1,255,224,
            1,254,255,0,248,251,0,13,56,7,3,255,143,255,240,15,254,3,243,248,255,252,
            27,103,43,8,225,195,135,255,192,255,248,63,255,253,0,0,63,252,255,4,192,0,127,128,
            0,251,255,0,128,254,0,13,56,15,7,255,207,255,248,31,255,3,247,248,255,252,
            27,103,41,7,1,192,15,131,224,240,56,7,252,0,0,15,252,255,4,224,0,30,0,1,252,255,0,254,253,0,12,56,62,15,131,225,248,124,62,15,128,127,56,28,27,103,41,7,1,192,14,0,240,224,24,7,249,0,0,127,255,255,4,224,0,12,0,1,254,255,0,128,251,0,12,63,254,14,0,241,224,28,56,3,128,124,0,28,27,103,39,7,1,192,28,0,112,255,0,7,251,0,252,255,4,240,60,12,15,3,252,255,0,192,253,0,12,63,248,28,0,113,224,30,112,1,192,120,0,28,
            27,103,40,7,1,192,31,255,240,127,240,7,251,0,0,63,253,255,0,240,255,127,1,191,131,252,255,252,0,12,63,248,31,255,241,192,14,112,1,192,112,0,28,
            27,103,41,7,1,192,31,255,240,31,248,7,249,0,0,15,255,255,0,248,254,255,0,199,255,255,0,254,250,0,12,56,60,31,255,241,192,14,112,1,192,112,0,28,
            27,103,41,2,1,192,28,254,0,1,124,7,251,0,0,15,253,255,4,252,231,255,249,207,253,255,0,252,252,0,12,56,30,28,0,1,192,14,112,1,192,112,0,28,
            27,103,33,7,1,192,30,0,1,192,28,7,251,0,0,3,244,255,0,240,252,0,12,56,15,30,0,1,224,30,56,3,192,112,0,28,
            27,103,36,9,1,192,15,128,241,224,60,7,1,192,251,0,0,7,248,255,0,252,250,0,13,56,7,15,128,241,248,124,62,15,128,112,0,28,7,
            27,103,37,9,31,252,7,255,241,255,248,7,255,192,253,0,0,1,244,255,0,224,253,0,14,1,255,7,231,255,241,255,248,31,255,7,255,224,31,255,
            27,103,37,9,31,252,3,255,225,255,240,3,255,128,253,0,0,1,244,255,0,224,253,0,14,1,255,3,227,255,225,223,240,15,254,7,255,224,15,254,
            27,103,34,8,31,252,0,255,1,223,192,0,252,251,0,244,255,0,192,253,0,14,1,255,1,224,255,1,207,192,3,248,7,255,224,3,240,
            27,103,11,237,0,2,15,255,254,242,0,1,1,192,
            27,103,10,236,0,1,127,128,242,0,1,1,192,
            27,103,5,219,0,1,1,192,
            27,103,5,219,0,1,1,192,
            27,103,5,219,0,1,1,192,
            27,103,26,246,0,1,3,128,250,0,12,56,0,127,191,224,62,7,192,0,224,7,255,254,252,0,1,7,240,
            27,103,32,246,0,4,1,128,0,15,224,255,0,8,128,0,24,0,76,140,48,14,7,255,0,3,96,1,134,24,252,0,1,7,240,
            27,103,26,246,0,13,1,128,0,6,48,0,1,128,0,24,0,76,140,48,255,11,255,0,3,96,1,134,24,
            27,103,27,246,0,10,1,128,0,6,48,0,1,128,0,24,0,255,12,0,48,255,11,255,0,3,96,1,134,24,
            27,103,27,246,0,10,1,185,238,6,48,115,223,227,135,155,128,255,12,0,48,255,11,5,15,59,103,1,134,24,
            27,103,25,246,0,21,1,220,196,6,96,153,137,140,200,156,192,12,15,224,9,147,25,157,100,1,134,24,
            27,103,26,246,0,10,1,140,196,6,192,25,137,140,216,152,192,255,12,8,192,9,147,1,152,104,1,134,24,
            27,103,26,246,0,10,1,140,104,6,96,120,209,143,216,24,192,255,12,8,96,9,163,15,152,120,1,134,24,
            27,103,27,246,0,7,1,140,104,6,97,152,209,140,255,24,0,192,255,12,8,96,8,227,25,152,108,1,134,24,
            27,103,26,246,0,10,1,152,48,6,49,152,97,142,28,24,192,255,12,8,48,8,195,25,152,102,1,134,24,
            27,103,26,246,0,10,1,224,48,15,29,252,97,231,143,188,224,255,63,8,60,62,79,207,252,247,135,255,254,
            27,103,8,244,0,0,32,254,0,0,64,
            27,103,8,244,0,0,32,254,0,0,64,
            27,103,8,244,0,0,32,254,0,0,64,
            27,103,10,245,0,2,1,192,15,255,255,0,128,
            27,103,2,209,0,
            27,103,2,209,0,
            27,103,2,209,0
            };


        #region format tables
        /// <summary>
        /// Read once from the executing assembly when the type is initialized, so every instance
        /// reports the same version.
        /// </summary>
        private static Version _DriverVersion = Assembly.GetExecutingAssembly().GetName().Version;
        /// <summary>
        /// Static initializers run in textual order, so each table must stay above the FormatUnit
        /// or FormatRange built from it; otherwise the constructor would receive a null array.
        /// These entries pair the bounds 999.9 and 1999.5 with one and zero decimals, and the
        /// float.MaxValue entry with a +++ text.
        /// </summary>
        private static FormatUnit.FormatInfo[] TabFmtCurrentVar = new FormatUnit.FormatInfo[]{
            new FormatUnit.FormatInfo(999.9f,"{0:F1}{1}"),    	
            new FormatUnit.FormatInfo(1999.5f,"{0:F0}{1}"),  
            new FormatUnit.FormatInfo(3.4028235E+38f," +++  "), 
        };
        public static FormatUnit FmtCurrent = new FormatUnit("Current", TabFmtCurrentVar, "mA");

        #region Ratio Ranges

        /// <summary>
        /// These ratio-specific FormatCmd instances form the first set of the range tables below,
        /// while the later sets reuse shared FormatCmd constants.
        /// </summary>
        public static readonly FormatCmd Format10000 = new FormatCmd(10000f, Prefixes.PrefixType.NoPrefix, FormatCmd.Reso.Auto, " ++++  ", ' ', '-', 0f,1E9f);    
        public static readonly FormatCmd Format4000 =new FormatCmd(2000f, Prefixes.PrefixType.Prefix_0_900, FormatCmd.Reso.Auto, " ++++  ", ' ', '-',0,1E9f);

        /// <summary>
        /// Each range table lists FormatSets with rising first values and ends at float.MaxValue.
        /// GetFormatRange picks the FormatRange built from one of these tables according to the
        /// VoltageType.
        /// </summary>
        private static readonly  FormatRange.FormatSet[] RangeSetRatio250Tab = new FormatRange.FormatSet[]{
			new FormatRange.FormatSet(10000f, 1f, 110000f, Format10000, 0.0001f),
			new FormatRange.FormatSet(30000f, 1f, 110000f, FormatCmd.Format4000_S, 5f),
			new FormatRange.FormatSet(50000f, 50000f, 110000f, FormatCmd.Format4000_S, 50f),
			new FormatRange.FormatSet(3.4028235E+38f, 50000f, 110000f, FormatCmd.Format1000_S, 100f), };

        public static FormatRange RangeSet250V = new FormatRange("Ratio250V", RangeSetRatio250Tab, false, false, 45000f);
        #endregion
        #region Range 100V

        private static readonly FormatRange.FormatSet[] RangeSetRatio100Tab = new FormatRange.FormatSet[]{
			new FormatRange.FormatSet(4000f, 1f, 110000f, Format10000, 0.0001f),
			new FormatRange.FormatSet(16000f, 1f, 110000f, FormatCmd.Format4000_S, 5f),
			new FormatRange.FormatSet(21000f, 50000f, 110000f, FormatCmd.Format4000_S, 10f),
			new FormatRange.FormatSet(3.4028235E+38f, 50000f, 110000f, FormatCmd.Format1000_S, 100f), };

        /// <summary>
        /// This set is used for Voltage_100V and also for every VoltageType that GetFormatRange
        /// does not list.
        /// </summary>
        public static FormatRange RangeSet100V = new FormatRange("Ratio100V", RangeSetRatio100Tab, false, false, 16000f);
        #endregion
        #region Range 40V

        /// <summary>
        /// The bounds match the 100V table; only the second set uses FormatCmd.Format10000_S
        /// instead of Format4000_S.
        /// </summary>
        private static readonly FormatRange.FormatSet[] RangeSetRatio40Tab = new FormatRange.FormatSet[]{
           	new FormatRange.FormatSet(4000f, 1f, 110000f, Format10000, 0.0001f),
			new FormatRange.FormatSet(16000f, 1f, 110000f, FormatCmd.Format10000_S, 5f),
			new FormatRange.FormatSet(21000f, 50000f, 110000f, FormatCmd.Format4000_S, 10f),
			new FormatRange.FormatSet(3.4028235E+38f, 50000f, 110000f, FormatCmd.Format1000_S, 100f), };

        public static FormatRange RangeSet40V = new FormatRange("Ratio40V", RangeSetRatio40Tab, false, false, 16000f);
        #endregion

        #region Range 10V

        /// <summary>
        /// This table has only three sets, switching at 4000 and 13000.
        /// </summary>
        private static readonly FormatRange.FormatSet[] RangeSetRatio10Tab = new FormatRange.FormatSet[]{
			new FormatRange.FormatSet(4000f, 1f, 110000f, Format10000, 0.0001f),
			new FormatRange.FormatSet(13000f, 1f, 110000f, FormatCmd.Format2000_S, 1f),
			new FormatRange.FormatSet(3.4028235E+38f, 5000f, 110000f, FormatCmd.Format400_S, 100f), };

        public static FormatRange RangeSet10V = new FormatRange("Ratio10V", RangeSetRatio10Tab, false, false, 13000f);
        #endregion

        #region Range 1V

        /// <summary>
        /// The first set of this table ends at 110 and uses Format4000 instead of Format10000.
        /// </summary>
        private static readonly FormatRange.FormatSet[] RangeSetRatio1Tab = new FormatRange.FormatSet[]{

			new FormatRange.FormatSet(110f, 1f, 110000f, Format4000, 0.0001f),
			new FormatRange.FormatSet(3.4028235E+38f, 100f, 110000f, FormatCmd.Format1000_S, 100f), };

        public static FormatRange RangeSet1V = new FormatRange("Ratio1V", RangeSetRatio1Tab, false, false, 250f);
        #endregion


        #region Range Ext

        private static readonly FormatRange.FormatSet[] RangeSetRatioExtTab = new FormatRange.FormatSet[]{
			new FormatRange.FormatSet(1100f, 1f, 110000f, Format4000, 0.0001f),
			new FormatRange.FormatSet(4100f, 1f, 110000f, FormatCmd.Format1000_S, 1f),
			new FormatRange.FormatSet(3.4028235E+38f, 50000f, 110000f, FormatCmd.Format400_S, 100f), };

        public static FormatRange RangeSetExt = new FormatRange("RatioExtV", RangeSetRatioExtTab, false, false, 2100f);
        #endregion
        /// <summary>
        /// The entries pair 9.9 and 99.9 with two and one decimals, and the float.MaxValue entry
        /// holds separate texts, &gt;100% and &gt;-100%.
        /// </summary>
        private static FormatUnit.FormatInfo[] TabFmtDevVar = new FormatUnit.FormatInfo[]{
            new FormatUnit.FormatInfo(9.9f,"{0:F2}{1}"),    	
            new FormatUnit.FormatInfo(99.9f,"{0:F1}{1}"),    		
            new FormatUnit.FormatInfo(3.4028235E+38f,">100%",">-100%",1),    
	};

        /// <summary>
        /// Each entry gives two texts, the first with an explicit plus sign. Decimals fall from two
        /// to one as the bounds grow, and the last entry holds the +++ and --- texts.
        /// </summary>
        private static FormatUnit.FormatInfo[] TabFmtAngleFix = new FormatUnit.FormatInfo[]{
			new FormatUnit.FormatInfo(9.995f, " +{0:0.00}{1}"," {0:0.00}{1}",1),
			new FormatUnit.FormatInfo(99.95f, " +{0:0.0}{1}"," {0:0.0}{1}",1),
			new FormatUnit.FormatInfo(999.5f, "+{0:0.0}{1}","{0:0.0}{1}",1),
			new FormatUnit.FormatInfo(3.4028235E+38f, " +++  "," ---  ",1),
	};

        private static FormatUnit.FormatInfo[] TabFmtAngleVar = new FormatUnit.FormatInfo[]{
            new FormatUnit.FormatInfo(9.995f, "{0:F2}{1}"),
            new FormatUnit.FormatInfo(999.5f, "{0:F1}{1}"),
            new FormatUnit.FormatInfo(3.4028235E+38f, " +++  " ," ---  ",1),
        };

        private static FormatUnit.FormatInfo[] TabFmtUtestVar = new FormatUnit.FormatInfo[]{
            new FormatUnit.FormatInfo(999.9f,"{0:F1}{1}"),
            new FormatUnit.FormatInfo(3.4028235E+38f,"+++"),
        };

        private static FormatUnit.FormatInfo[] TabFmtUNom = new FormatUnit.FormatInfo[]{
            new FormatUnit.FormatInfo(9.9999f,"{0:F4}{1}"), new FormatUnit.FormatInfo(99.999f,"{0:F3}{1}"),    	
            new FormatUnit.FormatInfo(999.99f,"{0:F2}{1}"),  new FormatUnit.FormatInfo(9999.9f,"{0:F1}{1}"), 
            new FormatUnit.FormatInfo(3.4028235E+38f,"+++"),
        };

        #endregion

        #region public formats

        /// <summary>Percent format</summary>
        public static FormatUnit FmtPercent = new FormatUnit("Percent",TabFmtDevVar, "%");

        /// <summary>Angle format</summary>
        public static FormatUnit FmtAngle = new FormatUnit("Angle", TabFmtAngleFix, "°", "", "", 360f);

        /// <summary>Test voltage format</summary>
        public static FormatUnit FmtUtest = new FormatUnit("Voltage",TabFmtUtestVar, "V");

        /// <summary>Nominal voltage format</summary>
        public static FormatUnit FmtUNom = new FormatUnit("VoltageNom", TabFmtUNom, "kV");

        #endregion
    }
}
