/*
 * Keeps a first-in, first-out queue of commands, each with an optional parameter object. Peek and
 * PeekPara read the head without removing it, and Next drops the head and resets StateCounter to
 * zero. Clear empties the queue and leaves StateCounter as it is.
 */
using System.Collections;

namespace Peldetix.Library.CTD
{
	public class CapoCommands
	{
		public CapoCommands()
		{
		}
		public enum eCommands {
			Nothing, MakeCalib, MakeCalibParameter, CheckHVGndConnection, Messe, Finish, Wait100ms, Wait200ms, Error, ClearResult,
			SendHeaderData, CheckCalibrationValid, SwitchOnMesse, TestRelais, TestParameter, NewMessageSet, NewMessageLast,
			WaitSafetySwitchPowerOnMessen, NextMessen, StopMessen, BypassComHost, NewCapoHeader
		}
		/// <summary>
		/// Counts within the current head command; Next resets it to 0 for each new head command.
		/// </summary>
		public int StateCounter=0;
		public struct CmdPara 
		{
			public eCommands Cmd;
			public object Parameter;
			public CmdPara(eCommands cmd, object parameter)
			{
				Cmd = cmd;
				Parameter = parameter;
			}
		};

		public Queue queCmds = new Queue(16);

		/// <summary>
		/// Returns Nothing on an empty queue, so an empty queue looks the same as a queued Nothing
		/// command.
		/// </summary>
		public eCommands Peek()
		{
			if (queCmds.Count>0) return ((CmdPara)(queCmds.Peek())).Cmd;
			return eCommands.Nothing;
		}

		public object PeekPara()
		{
			if (queCmds.Count > 0) return ((CmdPara)(queCmds.Peek())).Parameter;
			return null;
		}

		public void NewCmd(eCommands cmd, object Parameter)
		{
			queCmds.Enqueue(new CmdPara(cmd,Parameter));
		}

		public void NewCmd(eCommands cmd)
		{
			NewCmd(cmd,null);
		}

		public void Next()
		{
			if (queCmds.Count>0) queCmds.Dequeue();
			StateCounter = 0;
		}

		public void Clear()
		{
			queCmds.Clear();
		}

		public override string ToString()
		{return string.Format("{0}", Peek());}
	}
}
