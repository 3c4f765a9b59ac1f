/*
 * Defines a fixed sequence of device test steps. Each step pairs a label with either a raw command
 * string or a CapoCommand, plus a flag saying whether to wait. The sequence first sets up the
 * starting state without waiting. It then switches to each measurement mode or gain setting in
 * turn, restoring the open mode or the X0/N0 gain after each one.
 */
using Peldetix.Device.Driver.CAPO;
using Peldetix.Device.Driver.CAPO.Format;
using Peldetix.Library.CTD.AcsFirmware;
using Peldetix.Library.CTD.Devices;

namespace Peldetix.Library.CTD
{
    public static class DC_Dev_Test
    {
        public class Testpoint
        {
            public string Bez;
            public string Cmd;
            public bool Wait;
            public CapoCommand CCmd;

            /// <summary>
            /// This constructor sets Cmd and leaves CCmd null, while the other two set CCmd and
            /// leave Cmd null. Wait is true unless it is passed explicitly.
            /// </summary>
            public Testpoint(string Bez, string Cmd)
            {
                this.Bez = Bez;
                this.Cmd = Cmd;
                Wait = true;
            }

            public Testpoint(string Bez, CapoCommand Cmd)
            {
                this.Bez = Bez;
                this.CCmd = Cmd;
                Wait = true;
            }

            public Testpoint(string Bez, CapoCommand Cmd, bool wait)
            {
                this.Bez = Bez;
                this.CCmd = Cmd;
                Wait = wait;
            }
			
			/// <summary>
			/// Order matters: every step that changes a setting is followed by an unlabeled step
			/// that restores it. Only the three "init" steps are created with Wait false.
			/// </summary>
			public static readonly Testpoint[] Table = new Testpoint[] 
			{
			    new Testpoint("init",Capo25.Mode_open__,false),
			    new Testpoint("",CapoGainMode.Gain_X0___,false),
			    new Testpoint("",CapoGainMode.Gain_N0___,false),


                new Testpoint("",Capo25.Mode_GST_AB),
                new Testpoint("",Capo25.Mode_open__),
                new Testpoint("",Capo25.Mode_UST_A_),
                new Testpoint("",Capo25.Mode_open__),
                new Testpoint("",Capo25.Mode_UST__B),
                new Testpoint("",Capo25.Mode_open__),
                new Testpoint("",Capo25.Mode_Test),
                new Testpoint("",Capo25.Mode_open__),

                new Testpoint("Shunt",CapoGainMode.Gain_X___3),
                new Testpoint("",CapoGainMode.Gain_X0___),
                new Testpoint("GainXl",CapoGainMode.Gain_X_1__),
                new Testpoint("",CapoGainMode.Gain_X0___),
                new Testpoint("GainX2",CapoGainMode.Gain_X__2_),
                new Testpoint("",CapoGainMode.Gain_X0___),
                new Testpoint("GainHl",CapoGainMode.Gain_N_1__),
                new Testpoint("",CapoGainMode.Gain_N0___),
                new Testpoint("GainH2",CapoGainMode.Gain_N__2_),
                new Testpoint("",CapoGainMode.Gain_N0___),
			
			};
        }
    }
}
