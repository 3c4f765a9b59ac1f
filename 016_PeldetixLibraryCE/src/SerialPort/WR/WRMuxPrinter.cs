/*
 * Represents the printer unit at bus address 9 ('P'), with a 200 ms reply timeout; whether it has
 * work is answered by a delegate, and it supplies no command frame of its own.
 */
namespace Peldetix.Library.CE.SerialPort.WR
{
    public class WRMUXPrinter : WRMUXUnit
	{

        public delegate bool delSomeThingToDo();
        public delSomeThingToDo _DelSomeThingToDo;

		public static WRMUXPrinter WrMux_P = new WRMUXPrinter('P', 9);
        
        public WRMUXPrinter(char a, byte s)  : base(a,s)

		{
			ExecTimeOut = 200;
			QueryCmd = new byte[3] {bAdr, (byte)'?', Term };
		}

		public override byte[] WRMuxCommand
		{
			get { return null; }
		}

        /// <summary>
        /// The getter asks _DelSomeThingToDo when one is set and reports false otherwise; values
        /// assigned to the setter are discarded.
        /// </summary>
        public new bool SomeThingToDo
        {
            get
            {
                return _DelSomeThingToDo!=null && _DelSomeThingToDo();
            }
            set
            {
                
            }
        }

    }
}
