/*
 * A unit derived from WRMUXUnit, with one static instance P whose query command is its address
 * byte followed by bytes 63 and 13. It has no command frame of its own, and whether it has work is
 * decided by the delegate assigned to _DelSomeThingToDo.
 */
using Peldetix.Library.CE.SerialPort;
using Peldetix.Library.CE.SerialPort;
using System.IO.Ports;

namespace Peldetix.Library.CE.SerialPort
{
    public class WRMUXPrinter : WRMUXUnit
    {
        public static WRMUXPrinter WrMux_P = new WRMUXPrinter('P', 9);

        public WRMUXPrinter(char a, byte s) : base(a, s)
        {
            this.ExecTimeOut = 200;
            this.QueryCmd = new byte[3] {
				this.bAdr,
				63,
				13
			};
        }

        public delegate bool delSomeThingToDo();
        public delSomeThingToDo _DelSomeThingToDo;

        public override byte[] WRMuxCommand
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Reports false when no delegate is assigned; assigning a value has no effect.
        /// </summary>
        public bool SomeThingToDo
        {
            get
            {
                return _DelSomeThingToDo != null && _DelSomeThingToDo();
            }
            set
            {

            }
        }
    }
}
