/*
 * Defines named device test commands ("tp <n>" and "tws") as ParaTest instances with an optional
 * result message. It also declares DC_Dev_Test2, which has only an empty constructor.
 */
namespace Peldetix.Library.CTD
{
    public class DC_Dev_Test2
    {
        public DC_Dev_Test2() { }
    }

    public class ParaTest : Devices.CapoCommand
    {
        public string ResultMessage;
        public ParaTest(string Caption, string Cmd)  : base(Caption,Cmd) {}
        public ParaTest(string Caption, string Cmd, string ResultMessage)
            : base(Caption, Cmd) {this.ResultMessage=ResultMessage;}

        public static readonly ParaTest PT_NullCheck 	= new ParaTest("NullCheck","tp 15");
        public static readonly ParaTest PT_CalCheck 	=new ParaTest("CalCheck","tp 11");
        public static readonly ParaTest PT_CalCheckFast = new ParaTest("CalCheck Fast","tp 10");
        public static readonly ParaTest PT_LinDAC 		= new ParaTest("LinearityDAC","tp 4");
        public static readonly ParaTest PT_LinDACFast 	= new ParaTest("LinearityDAC Fast","tp 3");
        public static readonly ParaTest PT_UFsweep 		= new ParaTest("UFSweep","tp 21");
        public static readonly ParaTest PT_UFsweepF 	= new ParaTest("UFSweep Fast","tp 20");
		public static readonly ParaTest PT_AuxResults 	= new ParaTest("Aux Results","tp 1");
        /// <summary>
        /// PT_Unoise is the only test with a ResultMessage; all the others leave it null.
        /// </summary>
        public static readonly ParaTest PT_Unoise 		= new ParaTest("Unoise","tws","Waveform Noise (in LSB -> 2LSB/uV)");
    }
}
