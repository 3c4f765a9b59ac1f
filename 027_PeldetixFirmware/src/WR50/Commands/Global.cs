/*
 * Wraps GeneralBoard with two argument-free commands, HoldResult and SyncAll, each sent through
 * base.Execute with an empty argument array and returning its bool result.
 */
using Peldetix.Firmware.WR50.BaseCommands;

namespace Peldetix.Firmware.WR50.Commands
{
    public class Global : GeneralBoard 
    {
        #region ciotr
        /// <summary>
        /// The single-argument constructor turns simulation off; both constructors pass 0 as the
        /// third base argument.
        /// </summary>
        public Global(SerialPort Port) : base(Port, false,0) { }
        public Global(SerialPort Port, bool Simulation) 
            : base(Port, Simulation,0) { }
        #endregion

        public bool HoldResult()
        {
            return base.Execute(BaseCommands.Global.HoldResult, new object[0]);
        }

        public bool SyncAll()
        {
            return base.Execute(BaseCommands.Global.SyncAll, new object[0]);
        }
    }
}
