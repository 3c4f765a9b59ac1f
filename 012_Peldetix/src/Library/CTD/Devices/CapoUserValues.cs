/*
 * User-editable frequency and voltage entries whose ToString returns their Caption, each carrying
 * an Action and an Autoedit flag.
 */
using System;
using System.Windows.Forms;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CE.Mathematics;
namespace Peldetix.Library.CTD.Devices
{
    public class CapoUserFreq : CapoFrequency, ICaption
    {
        /// <summary>
        /// The default is parsed from text as 50 Hz without deviation.
        /// </summary>
        public CapoUserFreq() : base("50Hz") { }
        public CapoUserFreq(int f) : base(f) { }

        public void SetFreq(float f)
        {
            freq.SetFreq(f);
        }

        public override string ToString()
        {
            return Caption ?? "";
        }

        public Action Action;

        public bool Autoedit;
    }


	public class CapoUserVolt : Capo25.CapoTestVoltage, CE.Misc.ICaption
	{
		public CapoUserVolt() : base(1500) { }
        public CapoUserVolt(int U) : base(U) {}
        /// <summary>
        /// Adding 0.5 before the cast rounds positive values, so 1499.6 V becomes 1500; SetValue
        /// rounds the same way.
        /// </summary>
        public CapoUserVolt(float U) : base((int)(U + 0.5)) {}
		public void SetValue(float f) 
		{
		    Utest_V = (int)(f + 0.5);
		}

        public override string ToString() 
		{
			return Caption ?? "";
		}

        public Action Action;

        public bool Autoedit;
    }
}
