/*
 * Holds one host measurement parameter set and converts it to and from comma-separated key=value
 * text. ParseParameter applies tokens over the current values. ComposeParameter writes back only
 * the keys that matter for the current measurement type. ParseMultiple chains semicolon-separated
 * sets, each starting from the previous one. CopyFrom and UpdateParameter overwrite individual
 * fields, and only when the incoming value is non-null or of a matching type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Peldetix.Firmware.CT1.Drivers.DrvHost;
using Peldetix.Library.CT1.Devices;

using Peldetix.Library.CE.Settings;


namespace Peldetix.Firmware.CT1.Drivers.DrvHost.CMD
{
    public class MeasureParameterH : MeasureParameter
    {
        /// <summary>
        /// This is a field initializer, so it runs before the default constructor body reads
        /// NormalizeTo.
        /// </summary>
        private Config cfg = Config.GetInstance;

        /// <summary>
        /// Only the non-null fields of the source are taken over, through CopyFrom.
        /// </summary>
        public MeasureParameterH(MeasureParameterH clone)
        {
            this.CopyFrom(clone);
        }

        /// <summary>
        /// The defaults are SDI, mode S5, Utest 50.0, ULimit 200, ILimit 1 and outputs 1 and 2.
        /// Exactly one of AVTVals or ACTVals is filled, depending on the configured normalization.
        /// </summary>
        public MeasureParameterH()
        {
            MeasureType = new CT1Cmd_MeasureType(eMeasureType.SDI);
            MeasureMode = new CT1Cmd_MeasureMode("S5");
            Utest = new CT1Cmd_Utest(50.0);
            ULimit = new CT1Cmd_Ulimit(200);
            ILimit = new CT1Cmd_Ilimit(1);
            if (cfg.NormalizeTo.Value == Config.eNormalizeType.Voltage)
            {
                AVTVals = new CT1Cmd_AVTVals(Config.AVTDefaultValues);
            }
            else
            {
                ACTVals = new CT1Cmd_ACTVals(Config.ACTDefaultValues);
            }

            Outputs = new CT1Cmd_Outputs(1, 2);
        }

        /// <summary>
        /// The text is uppercased and split on commas. A token without '=' is silently skipped.
        /// Only the text between the first and second '=' is used as the value, so "u=12.5,il=2"
        /// sets Utest from "12.5" and ILimit from "2". Fields are assigned before range checks, so
        /// a set that throws may already be partly changed and should be discarded.
        /// </summary>
        public void ParseParameter(string para)
        {
            string dummy = para.ToUpper();
            string[] Parameters = dummy.Split(new char[] { ',' });

            string cmd;
            foreach (string P in Parameters)
            {
                if (P.Contains("="))
                {
                    cmd = P.Split(new char[] { '=' })[1];

                    // "U=" is tested before "UL=", which is safe because "UL=5" does not start
                    // with "U=".
                    if (P.StartsWith("T="))
                    {
                        try
                        {
                            this.MeasureType = new CT1Cmd_MeasureType(cmd);
                        }
                        catch
                        {
                            // A failed measurement type parse is rethrown as an ArgumentException
                            // carrying the whole token.
                            throw new ArgumentException(P);
                         
                        }
                    }
                    else if (P.StartsWith("U="))
                    {
                        Utest = new CT1Cmd_Utest(cmd);
                        // Values of 0.1 or less are rejected, applying the same rule to UL and IL
                        // below.
                        if (Utest.Value <= 0.1)
                        {
                            throw new ArgumentException(P);
                        }
                    }
                    else if (P.StartsWith("M="))
                    {
                        MeasureMode = new CT1Cmd_MeasureMode(cmd);
                    }
                    else if (P.StartsWith("UL="))
                    {
                        ULimit = new CT1Cmd_Ulimit(cmd);
                        if (ULimit.Value <= 0.1)
                        {
                            throw new ArgumentException(P);
                        }
                    }
                    else if (P.StartsWith("IL="))
                    {
                        ILimit = new CT1Cmd_Ilimit(cmd);
                        if (ILimit.Value <= 0.1)
                        {
                            throw new ArgumentException(P);
                        }
                    }
                    else if (P.StartsWith("ACT="))
                    {
                        // ACT and AVT are mutually exclusive: setting one clears the other. An
                        // empty list falls back to the configured defaults.
                        ACTVals = new CT1Cmd_ACTVals(cmd);
                        if (ACTVals.Values.Length==0)
                        {
                            ACTVals = new CT1Cmd_ACTVals(Config.ACTDefaultValues);
                        }
                        AVTVals = null;
                    }
                    else if (P.StartsWith("AVT="))
                    {
                        AVTVals = new CT1Cmd_AVTVals(cmd);
                        if (AVTVals.Values.Length == 0)
                        {
                            AVTVals = new CT1Cmd_AVTVals(Config.AVTDefaultValues);
                        }
                        ACTVals = null;
                    }
                    else if (P.StartsWith("X="))
                    {
                        // Dashes and X letters are stripped, so "X=X1-X2" passes "12" to the
                        // outputs command.
                        Outputs = new CT1Cmd_Outputs(cmd.Replace("X", "").Replace("x", "").Replace("-", ""));
                    }
                    else
                    {
                        // Any key not listed above rejects the whole parse.
                        throw new ArgumentException("Unknown Command " + P);
                    }
                }
            }
        }

        /// <summary>
        /// Key is a format string such as "T={0},". Commands that are null or render as empty text
        /// are left out entirely.
        /// </summary>
        private void Add(StringBuilder sb, string Key, CT1Command cmd)
        {
            if (cmd != null && !string.IsNullOrEmpty(cmd.ToString()))
            {
                sb.AppendFormat(Key, cmd.ToString());
            }
        }

        /// <summary>
        /// T and X are always attempted. PMAR, PMAS, PM85 and SDI add M and U. Excitation and Ratio
        /// add UL, IL and whichever of ACT or AVT is set. Any other type yields only T and X.
        /// </summary>
        public string ComposeParameter()
        {
            StringBuilder sb = new StringBuilder();
            Add(sb, "T={0},", MeasureType);
            Add(sb, "X={0},", Outputs);

            switch (MeasureType.Value)
            {
                case eMeasureType.PMAR:
                case eMeasureType.PMAS:
                case eMeasureType.PM85:
                case eMeasureType.SDI:
                    Add(sb, "M={0},", MeasureMode);
                    Add(sb, "U={0},", Utest);
                    break;
                case eMeasureType.Excitation:
                case eMeasureType.Ratio:
                    Add(sb, "UL={0},", ULimit);
                    Add(sb, "IL={0},", ILimit);
                    if (ACTVals != null)
                    {
                        Add(sb, "ACT={0},", ACTVals);
                    }
                    if (AVTVals != null)
                    {
                        Add(sb, "AVT={0},", AVTVals);
                    }
                    break;
            }
            
            // Every Add leaves a trailing comma, and this trim removes the last one.
            return sb.ToString().Trim(new char[] { ',' });
        }

        /// <summary>
        /// Each semicolon segment is parsed onto a clone of the previous result, so keys not
        /// repeated carry forward. For example "U=10;M=S5" gives a second set that still has U=10.
        /// The start object itself is not modified. An empty segment yields an unchanged copy, and
        /// one bad segment throws away the whole list.
        /// </summary>
        public static List<MeasureParameterH> ParseMultiple(MeasureParameterH start, string parms)
        {
            List<MeasureParameterH> List = new List<MeasureParameterH>();
            MeasureParameterH last= start;
            foreach (string para in parms.Split(new char[] { ';' }))
            {
                MeasureParameterH newpara = new MeasureParameterH(last);
                newpara.ParseParameter(para);
                List.Add(newpara);
                last = newpara;
            }
            return List;
        }

        /// <summary>
        /// A null field in the source leaves this object's value untouched, so it acts as "no
        /// change".
        /// </summary>
        public void CopyFrom(MeasureParameter newpara)
        {
            if (newpara.ULimit != null)
            {
                this.ULimit = newpara.ULimit;
            }
            if (newpara.ILimit != null)
            {
                this.ILimit = newpara.ILimit;
            }

            if (newpara.ACTVals != null)
            {
                this.ACTVals = newpara.ACTVals;
            }

            if (newpara.AVTVals != null)
            {
                this.AVTVals = newpara.AVTVals;
            }

            if (newpara.Outputs != null)
            {
                this.Outputs = newpara.Outputs;
            }

            if (newpara.MeasureType != null)
            {
                this.MeasureType = newpara.MeasureType;
            }

            if (newpara.MeasureMode != null)
            {
                this.MeasureMode = newpara.MeasureMode;
            }

            if (newpara.Utest != null)
            {
                this.Utest = newpara.Utest;
            }
        }

        public override string ToString()
        {
            return ComposeParameter();
        }

        /// <summary>
        /// The assignment happens only when the command's runtime type is t, and otherwise dest is
        /// left as is.
        /// </summary>
        private void update<t>(CT1Command cmd, ref t dest) where t : CT1Command
        {
            if (cmd is t)
            {
                dest = (t)cmd;
            }
        }
        /// <summary>
        /// Only limit, ACT, AVT and output commands are taken. Measure type, mode and test voltage
        /// commands pass through without effect.
        /// </summary>
        public void UpdateParameter(CT1Command cmd)
        {
            update(cmd, ref ULimit);
            update(cmd, ref ILimit);
            update(cmd, ref ACTVals);
            update(cmd, ref AVTVals);
            update(cmd, ref Outputs);
        }
    }
}
