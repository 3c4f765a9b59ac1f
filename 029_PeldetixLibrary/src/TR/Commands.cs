/*
 * Keeps eCommands steps in first-in, first-out order. Callers add with NewCmd, read the head with
 * Peek and drop it with Next. On an empty queue Peek returns Nothing and Next does nothing, so a
 * loop can poll without checking Count.
 */
using System.Collections;
namespace Peldetix.Library.TR
{
	public class Commands
	{
		public enum eCommands
		{
			Nothing,
			MakeCalib,
			MakeCalibAll,
			CheckVerpolung,
			Kennzahl,
			AutoVoltage,
			MesseA,
			MesseB,
			MesseC,
			MesseF,
			Finish,
			Wait100ms,
			Wait200ms,
			Error,
			MakeCalibTRex,
			SendHeaderData,
			TestRelais,
			TestParameter,
			TestCMMR,
			TestACOfs
		}
		public Queue queCmds = new Queue(16);
		public Commands.eCommands Peek()
		{
			if (this.queCmds.Count > 0)
			{
				return (Commands.eCommands)this.queCmds.Peek();
			}
			return Commands.eCommands.Nothing;
		}
		public void NewCmd(Commands.eCommands cmd)
		{
			this.queCmds.Enqueue(cmd);
		}
		public void Next()
		{
			if (this.queCmds.Count > 0)
			{
				this.queCmds.Dequeue();
			}
		}
		public void Clear()
		{
			this.queCmds.Clear();
		}
	}
}
