/*
 * Holds one set of measurement settings in the form the host protocol uses. ParseParameter reads
 * comma-separated key=value text into the fields, ComposeParameter writes the same keys back out,
 * and ParseMultiple chains several ';'-separated sets so that each starts from a copy of the one
 * before. CopyFrom and UpdateParameter move single settings between parameter objects. Parse
 * errors surface as ArgumentException for the command handlers to report.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Peldetix.Library.CTD.Devices;
using System.Collections.ObjectModel;


namespace Peldetix.Firmware.Capo.Drivers.DrvHost
{
    public class MeasureParameterH : MeasureParameter
    {
		#region  constructors

			public MeasureParameterH()
			{
                MeasureMode = CapoMeasureMode.SingleNormal;
                Freq = Capo25.Freq_50Hz;
                Amp  = Capo25.Ut_500V;
                GainN = CapoGainMode.Gain_Nauto;
                GainX = CapoGainMode.Gain_Xauto;
                TestSetup = Capo25.Mode_UST_A_;
			}

		#endregion constructors

		#region public functions

			public void ParseParameter(String para)
			{
                // The whole text is upper-cased first, so keys match in any case and a caption
                // from C= is stored upper-case.
                String pararem = para.ToUpper();
                String[] parms = pararem.Split(',');

                String value;

                foreach (String cmd in parms)
                {
                    // Parts without '=' are skipped, so empty text or a trailing comma changes
                    // nothing.
                    if (cmd.Contains("="))
                    {
                        // Only the text between the first and second '=' is kept: "C=A=B" yields
                        // "A".
                        value = cmd.Split('=')[1];

                        if (cmd.StartsWith("U="))       //Testvoltage
                            Amp = new Capo25.CapoTestVoltage(value,true);
                        else if (cmd.StartsWith("F="))   //Frequency
                            Freq = new CapoFrequency(value,true);

                        else if (cmd.StartsWith("M="))   //Measure mode
                        {
                            // S and C are short forms of SN and CN; any other value throws with
                            // the whole part as the message.
                            switch (value)
                            {
                                case "SS": MeasureMode = CapoMeasureMode.SingleShort;
                                    break;
                                case "S":
                                case "SN": MeasureMode = CapoMeasureMode.SingleNormal;
                                    break;
                                case "SL": MeasureMode = CapoMeasureMode.SingleLong;
                                    break;
                                case "CS": MeasureMode = CapoMeasureMode.ContShort;
                                    break;
                                case "C":
                                case "CN": MeasureMode = CapoMeasureMode.ContNormal;
                                    break;
                                case "CL": MeasureMode = CapoMeasureMode.ContLong;
                                    break;
                                case "NEXT": MeasureMode = CapoMeasureMode.GoNext;
                                    break;
                                default: 
                                    throw new ArgumentException(cmd);
                            }
                        }
                        else if (cmd.StartsWith("T="))
                        {
                            bool found = false;
                            // Spaces and '+' are removed from both the value and each caption, and
                            // both are upper-case, so "ab" matches a caption "A + B"; the first
                            // match wins.
                            String TestName = value.Replace(" ", "").Replace("+", ""); //remove ' ' and '+'
                            foreach (CapoTestSetup test in Capo25._GetAllTestModes)
                            {
                                String capvalue = test.Caption.Replace(" ", "").Replace("+", "").ToUpper();
                                if (capvalue == TestName)
                                {
                                    this.TestSetup = test;
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                                throw new ArgumentException(cmd);
                        }
                        else if (cmd.StartsWith("C="))     // Caption
                            Caption = new CapoCaption(value);
 
                        else
                        {
                            // An unknown key throws, but settings from parts before it have
                            // already been applied to this object.
                            throw new ArgumentException("Unknown Command " + cmd );
                        }
                    }
                } 
			}
            /// <summary>
            /// Appends one key only when the command exists and has non-empty text; the format
            /// carries its own trailing comma.
            /// </summary>
            private void Add(StringBuilder sb, String Key, CapoCommand cmd)
            {
                if ( cmd != null && !String.IsNullOrEmpty(cmd.ToString()))
                {
                    sb.AppendFormat(Key, cmd.ToString());
                }
            }

			public String ComposeParameter()
			{
                StringBuilder sb = new StringBuilder();
                
              
                Add(sb, "U={0},", Amp);
                Add(sb, "F={0},", Freq);
                Add(sb, "T={0},", TestSetup);
                Add(sb, "C={0},", Caption);
                Add(sb, "M={0}",  MeasureMode);

                // Trim drops the comma left when M is absent, so "U=x,F=y," becomes "U=x,F=y", and
                // "±" is spelled "+/-" in the reply.
                return sb.ToString().Trim(',').Replace("±", "+/-");
			}

            /// <summary>
            /// Each part starts as a new object, takes the non-null settings of the previous result
            /// (the first part takes them from start), and is then parsed; start itself is not
            /// modified. Empty text yields one copy of start, and a parse error aborts the whole
            /// list.
            /// </summary>
            public static Collection<MeasureParameterH> ParseMultiple(MeasureParameterH start, 
                                                                      String parms)
            {
                List<MeasureParameterH> rlist = new List<MeasureParameterH>();

                MeasureParameterH prev = start;
                MeasureParameterH parh;

                foreach (String para in parms.Split(';'))
                {
                    parh = new MeasureParameterH();
                    parh.CopyFrom(prev);
                    parh.ParseParameter(para);
                    rlist.Add(parh);
                    prev = parh;
                }

                return (new Collection<MeasureParameterH>(rlist));
            }

            /// <summary>
            /// Only these five settings are copied, and only where the source is non-null; gains,
            /// Itest, FreqTest and Tag keep this object's values.
            /// </summary>
            public void CopyFrom(MeasureParameter newpara)
            {
                if(newpara.Amp != null)
                    this.Amp = newpara.Amp;
                if(newpara.Freq != null)
                    this.Freq = newpara.Freq;
                if(newpara.TestSetup != null)
                    this.TestSetup = newpara.TestSetup;
                if(newpara.MeasureMode != null)
                    this.MeasureMode = newpara.MeasureMode;
                if(newpara.Caption != null)
                    this.Caption = newpara.Caption;
            }


            public override string ToString()
            {
                return ComposeParameter();
            }
		#endregion  public functions

        /// <summary>
        /// t is inferred from the declared type of each field passed by ref, and "is t" also holds
        /// for types derived from it.
        /// </summary>
        private void update<t>(CapoCommand cmd, ref t dest)
            where t:CapoCommand 
        {
            if (cmd is t)
                dest = (t)cmd;
        }
        /// <summary>
        /// Update the Parameters with given capo command.
        /// !! Only updates the the dedicated parameter type, no inheritance
        /// </summary>
        /// <param name="cmd"></param>
        public void UpdateParameter(CapoCommand cmd)
        { // only identical typse of CapoComman will be copied
            // Each field is tried in turn; a null command, or one that matches no field type,
            // leaves everything unchanged.
            update(cmd, ref this.TestSetup);
            update(cmd, ref this.Freq);
            update(cmd, ref this.Amp);
            update(cmd, ref this.Itest);
            update(cmd, ref this.GainN);
            update(cmd, ref this.GainX);
            update(cmd, ref this.MeasureMode);
            update(cmd, ref this.FreqTest);
            update(cmd, ref this.Tag);
            update(cmd, ref this.Caption);
        }
    }
}
