using System;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.SerialDriver;

using Peldetix.Library.CT1.MeasurementWinding;
using Peldetix.Library.CT1.MeasurementData;


namespace Peldetix.Library.CT1.Devices
{
    /// <summary>
    /// Defines single Meas Com Cmd
    /// </summary>
    public class CT1Cmd_MeasureType : CT1Command, ICaption
    {
        /// <summary>
        /// Set/Get Value
        /// </summary>
        public eMeasureType Value;
        /// <summary>
        /// enum interpreter
        /// </summary>
        /// <param name="val"></param>
        public CT1Cmd_MeasureType(string val)
        {

            // Enum.IsDefined is case-sensitive while the Parse that follows ignores case, so only
            // exact-case names get through.
            if (Enum.IsDefined(typeof(eMeasureType), val))
            {
                this.Value = (eMeasureType)Enum.Parse(typeof(eMeasureType), val, true);
            }
            else
            {
                throw new System.ArgumentException("[TR,EX]");
            }
        }
        /// <summary>
        /// simple constructor
        /// </summary>
        /// <param name="type"></param>
        public CT1Cmd_MeasureType(eMeasureType type)
        {
            this.Value = type;
        }

        /// <summary>
        /// Empty CMD String
        /// </summary>
        public override string Cmd { get { return ""; } }


        /// <summary>
        /// Executed at a proper response
        /// </summary>
        /// <param name="rsp">CTRR</param>
        public override void ExecResp(GALDAVIK_Responds rsp)
        {
            // Only code 3 reaches the base handling; codes 1, 2, 13 and any other code are
            // ignored.
            switch (rsp.Code)
            {
                case 3://Cont Time
                    base.ExecResp(rsp);
                    break;

                case 1://Resolution
                    ////Not Handled
                    break;

                case 2:////Not Supported
                    //Not Handled
                    break;

                case 13:
                    //NotHandled at all
                    break;
            }
        }

        /// <summary>
        /// String Interpreter
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("{0}", this.Value.ToString());
        }
    }
    /// <summary>
    /// Defines Measurement Mode
    /// </summary>
    public class CT1Cmd_MeasureMode : CT1Command, ICaption
    {
        /// <summary>
        /// Measurement Mode
        /// </summary>
        public eMeasuremode Value;
        /// <summary>
        /// Meas Time
        /// </summary>
        public int time;
     
        /// <summary>
        /// string interpreter constructor
        /// </summary>
        /// <param name="val"></param>
        public CT1Cmd_MeasureMode(string val)
        {
            string vall = val.ToLower();
            if (vall == "c")
            {
                this.Value = eMeasuremode.Cont;
            }
            else if (vall.StartsWith("s"))
            {
                this.Value = eMeasuremode.Single;
                // "s" alone, or a suffix that fails to parse, keeps the default time of 5.
                this.time = 5;
                try
                {
                    if (vall.Length > 1)
                        this.time = Convert.ToInt32(vall.Substring(1));
                }catch{}
            }
            else
            {
                throw new System.ArgumentException("[S,C]");
            }
        }
        /// <summary>
        /// simple constructor
        /// </summary>
        /// <param name="type"></param>
        public CT1Cmd_MeasureMode(eMeasuremode type)
        {
            this.Value = type;
            this.time = 5;
        }

        /// <summary>
        /// String Representation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (this.Value == eMeasuremode.Cont)
                return "C";
            else
                return string.Format("S{0}", this.time);
        }
    }
    /// <summary>
    /// Implements ACT Value Command
    /// </summary>
    public class CT1Cmd_ACTVals : CT1Command, ICaption
    {
        private CfgFloatDynArr Vals;
        /// <summary>
        /// get/set float values
        /// </summary>
        public float[] Values
        {
            get
            {
                return Vals.Value;
            }
            set
            {
                Vals.Value = value;
            }
        }
        /// <summary>
        /// Def
        /// </summary>
        private float[] def = new float[0];
        /// <summary>
        /// Cuts input down to min value if something below exists
        /// </summary>
        /// <param name="val"></param>
        public CT1Cmd_ACTVals(string val)
        {
            // Values are limited to 0.0001 to 10, the current set-point range used by GetACT.
            this.Vals = new CfgFloatDynArr("", new float[0], 0.0001f, 10.0f);
            this.Vals.Parse(val);
        }
        /// <summary>
        /// simple
        /// </summary>
        /// <param name="vals"></param>
        public CT1Cmd_ACTVals(float[] vals)
        {
            this.Vals = new CfgFloatDynArr("", vals, 0.0001f, 10.0f);
        }


        /// <summary>
        /// string implementation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this.Vals.ToString();
        }
    }
    /// <summary>
    /// Excitation Values
    /// </summary>
    public class CT1Cmd_AVTVals : CT1Command, ICaption
    {
        private CfgFloatDynArr Vals;
        /// <summary>
        /// get/set float values
        /// </summary>
        public float[] Values
        {
            get
            {
                return Vals.Value;
            }
            set
            {
                Vals.Value = value;
            }
        }
        /// <summary>
        /// Def
        /// </summary>
        private float[] def = new float[0];
        /// <summary>
        /// Cuts input down to min value if something below exists
        /// </summary>
        /// <param name="val"></param>
        public CT1Cmd_AVTVals(string val)
        {
            // Voltage set points are limited to 0.01 to 2000.
            this.Vals = new CfgFloatDynArr("", new float[0], 0.01f, 2000f);
            this.Vals.Parse(val);
        }
        /// <summary>
        /// simple
        /// </summary>
        /// <param name="vals"></param>
        public CT1Cmd_AVTVals(float[] vals)
        {
            this.Vals = new CfgFloatDynArr("", vals, 0.01f, 2000f);
        }


        /// <summary>
        /// string implementation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this.Vals.ToString(); ;
        }
    }




    /// <summary>
    /// Simple :(
    /// </summary>
    public class CT1Cmd_Outputs : CT1Command, ICaption
    {
        /// <summary>
        /// Hilf
        /// </summary>
        public int Low, High;
        
        /// <summary>
        /// is valid?
        /// </summary>
        /// <returns></returns>
        public bool isValid()
        {
            // This check matches Set, which accepts 1 to 5 for both taps.
            return !(this.Low == this.High) && 1 <= this.Low && this.Low <= 5 && 1 <= this.High && this.High <= 5;
        }

        /// <summary>
        /// String parser
        /// </summary>
        /// <param name="val"></param>
        public CT1Cmd_Outputs(string val)
        {
            // Strips X, H and '-' so inputs such as "X2-X1" reduce to two digits, the first taken
            // as high and the second as low.
            val = val.Replace("X", "").Replace("H", "").Replace("-", "");
            if (val.Length < 2)
                throw new System.ArgumentException("format [1-5][1-5]");
                Set(ushort.Parse(val.Trim().Substring(0, 1)), ushort.Parse(val.Trim().Substring(1, 1)));
        }
        /// <summary>
        /// simple
        /// </summary>
        /// <param name="high"></param>
        /// <param name="low"></param>
        public CT1Cmd_Outputs(int high, int low)
        {

            Set(high, low);
        }
        /// <summary>
        /// taps from winding
        /// </summary>
        /// <param name="wdg"></param>
        public CT1Cmd_Outputs(Winding wdg)
        {

            Set(wdg.TapHigh, wdg.TapLow);
        }

        /// <summary>
        /// Setter
        /// </summary>
        /// <param name="high"></param>
        /// <param name="low"></param>
        private void Set(int high, int low)
        {
            if (low < 1 || low > 5)
                throw new System.ArgumentException("low [1..5]");
            if (high < 1 || high > 5)
                throw new System.ArgumentException("High [1..5]");
            if (low == high)
                throw new System.ArgumentException("Low!=High");
            this.Low = low;
            this.High = high;
        }


        /// <summary>
        /// Cmd Representation
        /// </summary>
        public override string Cmd { get { return string.Format("tSC1,{0},{1}", this.High, this.Low); } }

        /// <summary>
        /// returns mask
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return ToString("");
        }
        /// <summary>
        /// empty seperator for string representation
        /// </summary>
        /// <param name="Sep"></param>
        /// <returns></returns>
        public string ToString(string Sep)
        {
            return string.Format("{0}{1}{2}", this.High, Sep, this.Low);
        }

    }
}
