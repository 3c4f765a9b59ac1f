/*
 * Decodes one comma-separated result telegram from a CTxx instrument into numeric values that
 * carry their own display formatters. The constructor splits the telegram and branches on its
 * first field. An "@*R0" record fills the single-measurement values Ux, Ix, Uh, Angle and cosB,
 * then derives TR and Rx from them. An "@*R01" record walks its semicolon-separated sub-records
 * into a CTxxResult_Full. Every number goes through ParseDouble; in the "@*R0" path its
 * ArgumentException is caught by the constructor and stored in Exception, while the sub-result
 * classes catch failures themselves and store NaN.
 */
using System;

namespace Peldetix.Device.Driver.CTxx
{
    public class CTxxMeasurement : Peldetix.Device.Driver.Common.MeasurementBase
    {
        #region Interface

        /// <summary>
        ///  Datastring  as  received
        /// </summary>
        public  string InDataString;

        /// <summary>
        /// array of splitet strings received, one  subrecord  each
        /// </summary>
        private  string[] InDataStrings;

        /// <summary>
        /// decoded message or empty string if  no  errors
        /// </summary>  
        public  string Exception; 

        /// <summary>
        /// Lower-cases the text and maps anything starting with "inf", "-inf" or "nan" to that
        /// special value. Otherwise it parses with '.' as decimal separator, an optional leading
        /// sign and an exponent, so "-1.5E3" gives -1500, while "1,5" or " 1.5" throw
        /// ArgumentException; a null input throws from ToLower.
        /// </summary>
        public static double ParseDouble(string input)
        {
            double result = Double.NaN;

            // A fresh NumberFormatInfo, so the current culture's decimal separator never applies.
            System.Globalization.NumberFormatInfo numberInfo = new System.Globalization.NumberFormatInfo() { NumberDecimalSeparator = "." };

            String in2 = input.ToLower();

            if (in2.StartsWith("inf"))
            {
                result = Double.PositiveInfinity;
            }
            else if (in2.StartsWith("-inf"))
            {
                result = Double.NegativeInfinity;
            }
            else if (in2.StartsWith("nan"))
            {
                result = Double.NaN;
            }
            else if (!System.Double.TryParse(in2, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, numberInfo, out result))
            {
                // The "@*R0" constructor path stores this message in Exception; CTxxResult_Exci
                // and CTxxResult_TR catch it and store NaN instead.
                throw new System.ArgumentException("Could not parse " + input);
            }
            return result;

        }

        #region Result Access full Test

        /// <summary>
        /// Created only for an "@*R01" record; it stays null otherwise.
        /// </summary>
        public  Peldetix.Device.Driver.CTxx.CTxxMeasurement.CTxxResult_Full ResultFull;

        #endregion
        #endregion

        #region result access without valuestring

        /// <summary>
        /// Copied verbatim from field 2 of an "@*R0" record.
        /// </summary>
        public  string TestSetup;
        public  string Flags;
        public  string CapOrInd;

        public  bool NegRatio;
        /// <summary>
        /// Set from field 1, matched case-insensitively; an unrecognised name leaves it at its
        /// default value.
        /// </summary>
        public  CTxxConfiguration.eMeasureType MeasureType;

        #endregion

        /// <summary>
        /// Couples a raw double with a formatter. Every method calls only the formatter's
        /// double-based overloads, never the ones that read a value through the delegate, which all
        /// fields here pass as null.
        /// </summary>
        public class ValFmt<F> where
        F: Peldetix.Device.Driver.CTxx.Format.FormatBase<Peldetix.Device.Driver.CTxx.Format.dummy>
        {
            
            /// <summary>
            /// Left at 0 until parsed; NaN marks a value the telegram gave as "nan" or that failed
            /// to parse in a sub-record.
            /// </summary>
            public   double Value;
            private  F formater;
            public ValFmt(F formater)
            {
                this.formater = formater;
            }

            public string Unit()
            {
                return formater.Unit(Value);
            }

            public string Unit(double Value)
            {
                return formater.Unit(Value);
            }

            public string FmtVal()
            {
                return formater.Format(Value);
            }

            /// <summary>
            /// Number, a space, then the unit; ToString returns the same text.
            /// </summary>
            public string FmtValUnit()
            {
                return formater.Format(Value, "{0} {1}");
            }

            /// <summary>
            /// The mask may use {0} for the number, {1} for the unit and {2} for the prefix.
            /// </summary>
            public string FmtVal(string fmt)
            {
                return formater.Format(Value, fmt);
            }

            /// <summary>
            /// Formats the given number with this formatter and ignores the stored Value.
            /// </summary>
            public string FmtVal(double Value)
            {
                return formater.Format(Value);
            }

            public string FmtVal(double Value, string fmt)
            {
                return formater.Format(Value, fmt);
            }
            public override string ToString()
            {
                return FmtValUnit();
            }
        }

        /// <summary>
        /// Instance fields, so each measurement owns its own value holders.
        /// </summary>
        public  ValFmt<Peldetix.Device.Driver.CTxx.Format.FormatCT.Ux<Peldetix.Device.Driver.CTxx.Format.dummy>>  Ux =  new ValFmt<Peldetix.Device.Driver.CTxx.Format.FormatCT.Ux<Peldetix.Device.Driver.CTxx.Format.dummy>>(new Format.FormatCT.Ux<Format.dummy>(null));
        public  ValFmt<Peldetix.Device.Driver.CTxx.Format.FormatCT.Uh<Peldetix.Device.Driver.CTxx.Format.dummy>>  Uh =  new ValFmt<Peldetix.Device.Driver.CTxx.Format.FormatCT.Uh<Peldetix.Device.Driver.CTxx.Format.dummy>>(new Format.FormatCT.Uh<Format.dummy>(null));
        public  ValFmt<Peldetix.Device.Driver.CTxx.Format.FormatCT.Ix<Peldetix.Device.Driver.CTxx.Format.dummy>>  Ix =  new ValFmt<Peldetix.Device.Driver.CTxx.Format.FormatCT.Ix<Peldetix.Device.Driver.CTxx.Format.dummy>>(new Format.FormatCT.Ix<Format.dummy>(null));
        public  ValFmt<Peldetix.Device.Driver.CTxx.Format.FormatCT.TR<Peldetix.Device.Driver.CTxx.Format.dummy>>  TR =  new ValFmt<Peldetix.Device.Driver.CTxx.Format.FormatCT.TR<Peldetix.Device.Driver.CTxx.Format.dummy>>(new Format.FormatCT.TR<Format.dummy>(null));
        public  ValFmt<Peldetix.Device.Driver.CTxx.Format.FormatCT.Rx<Peldetix.Device.Driver.CTxx.Format.dummy>>  Rx =  new ValFmt<Peldetix.Device.Driver.CTxx.Format.FormatCT.Rx<Peldetix.Device.Driver.CTxx.Format.dummy>>(new Format.FormatCT.Rx<Format.dummy>(null));
        public  ValFmt<Peldetix.Device.Driver.CTxx.Format.FormatCT.Angle_Deg<Peldetix.Device.Driver.CTxx.Format.dummy>>  Angle =  new ValFmt<Peldetix.Device.Driver.CTxx.Format.FormatCT.Angle_Deg<Peldetix.Device.Driver.CTxx.Format.dummy>>(new Format.FormatCT.Angle_Deg<Format.dummy>(null));
        /// <summary>
        /// Receives the same raw number as Angle; only the formatter differs.
        /// </summary>
        public  ValFmt<Peldetix.Device.Driver.CTxx.Format.FormatCT.CosB_1<Peldetix.Device.Driver.CTxx.Format.dummy>>  cosB =  new ValFmt<Peldetix.Device.Driver.CTxx.Format.FormatCT.CosB_1<Peldetix.Device.Driver.CTxx.Format.dummy>>(new Format.FormatCT.CosB_1<Format.dummy>(null));

        /// <summary>
        /// Leaves every value at 0, ResultFull and Exception null.
        /// </summary>
        public CTxxMeasurement() { }
        public CTxxMeasurement(string instr)
        {
            // Only ArgumentException is caught; other exceptions, such as a NullReferenceException
            // for a null telegram, reach the caller.
            try
            {
                InDataString = instr;
                InDataStrings = instr.Split(',');
                // Set before parsing, so a record with an unknown tag or too few fields keeps this
                // text.
                Exception="No Results";


                // Needs more than 8 fields because indexes up to 7 are read unconditionally.
                // Example: "@*R0,TR,S,a,b,1.0,0.5,2.0,c" has nine fields and gives Ux 1.0, Ix 0.5,
                // Uh 2.0, Angle NaN, TR 0.5 and Rx 2.
                if ((InDataStrings[0] == "@*R0") && (InDataStrings.Length>8))
                {
                    switch (InDataStrings[1].ToUpper())
                    {
                    case "TR":      MeasureType = CTxx.CTxxConfiguration.eMeasureType.TR; break;
                    case "TRM":     MeasureType = CTxx.CTxxConfiguration.eMeasureType.TRM; break;
                    case "TRPM":    MeasureType = CTxx.CTxxConfiguration.eMeasureType.TRPM; break;
                    case "EXCI":    MeasureType = CTxx.CTxxConfiguration.eMeasureType.Exci; break;
                    case "KP":      MeasureType = CTxx.CTxxConfiguration.eMeasureType.KP; break;
                    case "KPTR":    MeasureType = CTxx.CTxxConfiguration.eMeasureType.KPTR; break;
                    }
                    
                    // Parsing runs Ux, Ix, Uh in that order. If one fails, the earlier ones keep
                    // their values, the later ones stay 0, TR and Rx are not computed, and
                    // Exception holds the message.
                    switch  (MeasureType)
                    {
                    case CTxxConfiguration.eMeasureType.TR:
                    case CTxxConfiguration.eMeasureType.TRM:
                    case CTxxConfiguration.eMeasureType.TRPM:
                    case CTxxConfiguration.eMeasureType.Exci:
                    case CTxxConfiguration.eMeasureType.KP:
                    case CTxxConfiguration.eMeasureType.KPTR:
                        TestSetup = InDataStrings[2];   // Testsetup, Boost
                        Parse(5, out Ux.Value);
                        Parse(6, out Ix.Value);
                        Parse(7, out Uh.Value);
                        if (InDataStrings.Length > 9)       // necessary for Exci
                        {
                            Parse(9, out Angle.Value);
                        }
                        else
                        {
                            Angle.Value = Double.NaN;
                        }
                        cosB.Value = Angle.Value;
                    
                        break; 
                    }
                    
                    // A Uh of 0 gives infinity or NaN from double division, not an exception; a
                    // NaN Uh leaves TR at 0.
                    if (!System.Double.IsNaN(Uh.Value))
                    {
                        TR.Value = Ux.Value / Uh.Value;
                    }
                    // Same rule for Rx: an Ix of 0 gives infinity or NaN, and a NaN Ix leaves Rx
                    // at 0.
                    if (!System.Double.IsNaN(Ix.Value))
                    {
                        Rx.Value = Ux.Value / Ix.Value;
                    }
                }
                else if(InDataStrings[0] == "@*R01")
                {
                    // Marks a final-result record and replaces "No Results".
                    this.Exception = "EndResult";
                    this.ResultFull = new CTxxResult_Full();
                    // Both lists are created up front, so callers get empty lists rather than null
                    // when no such sub-records arrive.
                    this.ResultFull.ExciNorm=new System.Collections.Generic.List<CTxxResult_Exci>();
                    this.ResultFull.ExciRAW = new System.Collections.Generic.List<CTxxResult_Exci>();

                    // The tag field itself is visited first and skipped by the "@*r01" case.
                    foreach (string item in this.InDataStrings)
                    {
                        
                        // Each sub-record has the form key;value;value. For example, "tr;100;2"
                        // gives Ux 100, Uh 2 and TR 50.
                        string[] SingleResult=item.Split(';');
                        // Checked before the key, so a field containing the end marker stops the
                        // loop and every later field is ignored.
                        if (item.Contains("*eof")) break;   // Telegramm Ende
                        // Keys match case-insensitively and unknown keys are ignored. A repeated
                        // single-valued key keeps the last occurrence; exciraw and excinorm
                        // entries accumulate in arrival order.
                        switch (SingleResult[0].ToLower())
                        {
                        case "@*r01":
                            continue;
                        case "":
                            continue;
                        case "setup":
                            // Stores the text between the first and second ';' of the sub-record.
                            this.ResultFull.Setup=SingleResult[1];
                            break;
                        case "asa1050":
                            this.ResultFull.KP_ASA1050 = new CTxxResult_Exci(item);
                            break;
                        case "ieee30":
                            this.ResultFull.KP_IEEE30 = new CTxxResult_Exci(item);
                            break;
                        case "ieee45":
                            this.ResultFull.KP_IEEE45 = new CTxxResult_Exci(item);
                            break;
                        case "tr":
                            this.ResultFull.TR = new CTxxResult_TR(item);
                            break;
                        case "exciraw":
                            this.ResultFull.ExciRAW.Add(new CTxxResult_Exci(item));
                            break;
                        case "excinorm":
                            this.ResultFull.ExciNorm.Add(new CTxxResult_Exci(item));
                            break;

                        }
                    }

                } 
            }
            catch (System.ArgumentException ex)
            {
                Exception = ex.Message;
            }
        }

        #region conversion handling

        /// <summary>
        /// Reads field N of the telegram; callers check the field count first, as the constructor
        /// does before reading indexes up to 9.
        /// </summary>
        private void Parse(int N, out double d)
        {
            string v=InDataStrings[N].ToLower();
            d = ParseDouble(v);
        }
        #endregion
        #region Results

        /// <summary>
        /// One sub-record where field 1 is the current Ix and field 2 the voltage Ux; Rx is their
        /// quotient. For example, "excinorm;0.02;10" gives Rx 500.
        /// </summary>
        public class CTxxResult_Exci
        {
            public ValFmt<Peldetix.Device.Driver.CTxx.Format.FormatCT.Ux<Peldetix.Device.Driver.CTxx.Format.dummy>> Ux = 
                    new ValFmt<Format.FormatCT.Ux<Format.dummy>>(new Format.FormatCT.Ux<Format.dummy>(null));
            public ValFmt<Peldetix.Device.Driver.CTxx.Format.FormatCT.Ix<Peldetix.Device.Driver.CTxx.Format.dummy>> Ix =
                    new ValFmt<Format.FormatCT.Ix<Format.dummy>>(new Format.FormatCT.Ix<Format.dummy>(null));
            public ValFmt<Peldetix.Device.Driver.CTxx.Format.FormatCT.Rx<Peldetix.Device.Driver.CTxx.Format.dummy>> Rx =
                    new ValFmt<Format.FormatCT.Rx<Format.dummy>>(new Format.FormatCT.Rx<Format.dummy>(null));

            public CTxxResult_Exci(string para)
            {
                string[] sub =para.Split(';');
                // With fewer than three fields, all three values stay at 0.
                if (sub.Length < 3) return;
                try
                {
                    Ix.Value = ParseDouble(sub[1]);
                    Ux.Value = ParseDouble(sub[2]);
                }
                catch 
                    
                {
                    // A bad number sets both to NaN, even if the first one had already parsed.
                    this.Ix.Value = Double.NaN;
                    this.Ux.Value = Double.NaN;
                }

                try
                {
                    // An Ix of 0 yields infinity or NaN from double division rather than an
                    // exception; NaN inputs give NaN.
                    Rx.Value = Ux.Value / Ix.Value;
                }
                catch 
                {

                    Rx.Value = Double.NaN;
                }
            }

            /// <summary>
            /// Voltage first, then current, each with its unit.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0},{1}", Ux.FmtValUnit(), Ix.FmtValUnit());
                    
            }
        }

        /// <summary>
        /// One "tr" sub-record: field 1 is Ux, field 2 is Uh, and TR is Ux / Uh. Uh is formatted
        /// with the same voltage formatter as Ux.
        /// </summary>
        public class CTxxResult_TR
        {
            public ValFmt<Peldetix.Device.Driver.CTxx.Format.FormatCT.Ux<Peldetix.Device.Driver.CTxx.Format.dummy>> Ux =
                            new ValFmt<Format.FormatCT.Ux<Format.dummy>>(new Format.FormatCT.Ux<Format.dummy>(null));
            public ValFmt<Peldetix.Device.Driver.CTxx.Format.FormatCT.Ux<Peldetix.Device.Driver.CTxx.Format.dummy>> Uh =
                            new ValFmt<Format.FormatCT.Ux<Format.dummy>>(new Format.FormatCT.Ux<Format.dummy>(null));
            public ValFmt<Peldetix.Device.Driver.CTxx.Format.FormatCT.TR<Peldetix.Device.Driver.CTxx.Format.dummy>> TR =
                            new ValFmt<Format.FormatCT.TR<Format.dummy>>(new Format.FormatCT.TR<Format.dummy>(null));
            

            public CTxxResult_TR(string para)
            {
                string[] sub = para.Split(';');
                // With fewer than three fields, all three values stay at 0.
                if (sub.Length < 3) return;
                try
                {
                    Ux.Value = ParseDouble(sub[1]);
                    Uh.Value = ParseDouble(sub[2]);
                    this.TR.Value = Ux.Value / Uh.Value;
                }
                catch 
                {
                    // Any parse failure resets all three values to NaN, including one that had
                    // already parsed.
                    this.Ux.Value = Double.NaN;
                    this.Uh.Value = Double.NaN;
                    this.TR.Value = Double.NaN;
                }
            }

            /// <summary>
            /// Shows Ux and TR only, not Uh.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0},{1}", Ux.FmtValUnit(), TR.FmtValUnit());

            }
        }

        /// <summary>
        /// Setup and the two Exci lists are filled by the constructor but left out of ToString.
        /// </summary>
        public class CTxxResult_Full
        {
            public string Setup;
            public System.Collections.Generic.List<CTxxResult_Exci> ExciNorm;
            public System.Collections.Generic.List<CTxxResult_Exci> ExciRAW;
            public CTxxResult_TR TR;
            public CTxxResult_Exci KP_IEEE45;
            public CTxxResult_Exci KP_IEEE30;
            public CTxxResult_Exci KP_ASA1050;

            /// <summary>
            /// Always four lines in the order IEEE45, IEEE30, ASA1050, TR. A missing entry prints
            /// only its label and comma, for example "TR,".
            /// </summary>
            public override string ToString()
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();


                sb.AppendLine(string.Format("IEEE45,{0}", KP_IEEE45?.ToString()));
                sb.AppendLine(string.Format("IEEE30,{0}", KP_IEEE30?.ToString()));
                sb.AppendLine(string.Format("ASA1050,{0}", KP_ASA1050?.ToString()));
                sb.AppendLine(string.Format("TR,{0}", TR?.ToString()));

                return sb.ToString();
            }
        }

        #endregion

    }
}
