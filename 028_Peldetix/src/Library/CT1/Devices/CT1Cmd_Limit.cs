/*
 * Wraps voltage and current settings as device commands that can be built from a number or from
 * display text like "12.50V" and turned back into that text. Only the test-voltage command builds
 * its own command string and filters device response codes.
 */
using System;
using System.Windows.Forms;
using Peldetix.Library.SerialDriver ;
using Peldetix.Library.CE.Misc;

namespace Peldetix.Library.CT1.Devices
{
    public class CT1Cmd_Ulimit : CT1Command, ICaption
    {
        public double Value;

        public CT1Cmd_Ulimit(string val)
        {
            // Trim strips 'V' and spaces from both ends, so "12.5 V" becomes "12.5"; any other
            // leftover text makes double.Parse throw.
            Value = double.Parse(val.Trim(new char[] { 'V', ' ' })); ;
        }

        public CT1Cmd_Ulimit(double val)
        {
            Value = val;
        }

        public override string ToString()
        {
            return string.Format("{0:F2}V", Value);
        }
    }
    public class CT1Cmd_Utest : CT1Command, ICaption
    {
        public double Value;

        public CT1Cmd_Utest(string val)
        {
            Value = double.Parse(val.Trim(new char[] { 'V', ' ' })); ;
        }

        public CT1Cmd_Utest(double val)
        {
            Value = val;
        }

        public override string Cmd
        {
            get
            {
                // Volts are sent as whole thousandths, so 1.5 gives "tUX,1500".
                return string.Format("tUX,{0:F0}", Value*1000); 
            }
        }

        public override void ExecResp(GALDAVIK_Responds rsp)
        {
            // Only code 3 goes to the base handler; every other code is ignored.
            switch (rsp.Code)
            {
                case 3: base.ExecResp(rsp); break;
                case 1:
                    break;
                case 2:
                    break;
                case 13:
                    break;
            }
        }

        public override string ToString()
        {
            return string.Format("{0:F2}V", Value);
        }
    }
    public class CT1Cmd_Ilimit : CT1Command, ICaption
    {
        public double Value;

        public CT1Cmd_Ilimit(string val)
        {
            Value = double.Parse(val.Trim(new char[] { 'A', ' ' })); ;
        }

        public CT1Cmd_Ilimit(double val)
        {
            Value = val;
        }

        public override string ToString()
        {
            // The output round-trips through the string constructor: 0.25 gives "0.25A", which
            // parses back to 0.25.
            return string.Format("{0:F2}A", Value);
        }
    }
}
