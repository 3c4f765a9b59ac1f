/*
 * Base for host commands: each instance holds one or more SubCommands with their options, and the
 * outer Execute switches to remote mode first when ForceRemote is set, splits the parameter string
 * and moves the call onto the UI thread of the SubCommand's InvokeForm if needed. The work itself
 * happens in the virtual Execute overload that derived commands override. The static CMD fields
 * and RemoteCurrent are shared by all command instances. SetRemote always runs on the Main form's
 * thread and sets the user lockout or reboots before recording the new mode.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Peldetix.Library.CE;
using Peldetix.Library.CTD;

namespace Peldetix.Firmware.Capo.Drivers.DrvHost.CMD
{
	/// <summary>
	/// Base class of all host commands
	/// </summary>
	public class HostCMD
	{
		/// <summary>
		/// ToString reads Commands[0], so this array must hold at least one entry.
		/// </summary>
		internal SubCommand[] Commands;
		/// <summary>
		/// When true, every Execute call first switches the device to Remote, which locks out the
		/// local user.
		/// </summary>
		internal bool ForceRemote;

		internal static eResultType CMDResultType;
		internal static bool CMDStart;
		internal static bool CMDStartShowResults;
		internal static bool CMDFullResults;
		internal static bool CMDStartOKSent;
		internal static eRemote RemoteCurrent = eRemote.Local;

		/// <summary>
		/// Created on the first cross-thread call and reused afterwards.
		/// </summary>
		private delExectuteInvoke delExeInvoke;

		private delegate string delExectuteInvoke(SubCommand SubCommand, HOption Option, string[] prms, string prm);
		private delegate void delSetRemote(eRemote Mode);

		public enum eRemote
		{
			Local = 0,
			LocalNewTrafo = 1,
			LocalWarmBoot = 2,
			Remote = 3,
		}

		public enum eResultType
		{
			Values = 0,
			FmtUnit = 1,
		}

		internal static Main _main
		{
			get { return Main.GetInstance(); }
		}

		internal static DeviceControlDev _dc
		{
			get { return DeviceControlDev.GetInstance(); }
		}

		internal static DeviceParameter _Device
		{
			get { return DeviceControlDev.GetInstance().Device; }
		}

		protected HostCMD(string Command, string Descprion, bool SetRemote, HOption Option)
			: this(new SubCommand(Command, Descprion, new HOption[] { Option }), SetRemote)
		{
		}

		protected HostCMD(string Command, string Descprion, bool SetRemote, params HOption[] Options)
			: this(new SubCommand(Command, Descprion, Options), SetRemote)
		{
		}

		protected HostCMD(string Command, string Descprion, bool SetRemote, HOption[] Options, Form InvokeForm)
			: this(new SubCommand(Command, Descprion, Options, InvokeForm), SetRemote)
		{
		}

		protected HostCMD(SubCommand Command, bool SetRemote)
		{
			this.Commands = new SubCommand[] { Command };
			ForceRemote = SetRemote;
		}

		protected HostCMD(SubCommand[] Commands, bool SetRemote)
		{
			this.Commands = Commands;
			ForceRemote = SetRemote;
		}

		/// <summary>
		/// Steps in order: force remote mode if required, split prm, then run the virtual Execute
		/// either directly or on InvokeForm's thread.
		/// </summary>
		internal void Execute(SubCommand SubCommand, HOption Option, string prm, ref string resp)
		{
			if (ForceRemote)
			{
				SetRemote_Invoke(eRemote.Remote);
			}
			string[] prms = SplitParams(prm);
			if (SubCommand.InvokeForm != null && SubCommand.InvokeForm.InvokeRequired)
			{
				if (delExeInvoke == null)
				{
					delExeInvoke = new delExectuteInvoke(ExecuteInvoke);
				}
				// Invoke cannot pass a ref argument, so ExecuteInvoke returns the response and it
				// is cast back to string here; the call blocks until the UI thread has finished.
				resp = (string)SubCommand.InvokeForm.Invoke(delExeInvoke, new object[] { SubCommand, Option, prms, prm });
				return;
			}
			Execute(SubCommand, Option, prms, prm, ref resp);
		}

		private string ExecuteInvoke(SubCommand SubCommand, HOption Option, string[] prms, string prm)
		{
			string resp = string.Empty;
			Execute(SubCommand, Option, prms, prm, ref resp);
			return resp;
		}

		/// <summary>
		/// Split the parameter string at blanks, commas, colons and semicolons
		/// </summary>
		internal string[] SplitParams(string prm)
		{
			ArrayList list = new ArrayList();
			char[] separators = new char[] { ' ', ',', ':', ';' };
			int start = 0;
			// The loop runs up to prm.Length inclusive so the last token is added at the end. For
			// "A, B": at the comma "A" is added and start becomes 2; at the blank the token is
			// empty and start stays; at the end " B" trims to "B". Result {"A","B"}.
			for (int pos = 0; pos <= prm.Length; pos++)
			{
				bool atEnd = pos == prm.Length;
				string token = prm.Substring(start, pos - start).Trim(separators);
				bool atSeparator = !atEnd && Array.IndexOf(separators, prm[pos]) >= 0;
				if ((atSeparator || atEnd) && !string.IsNullOrEmpty(token))
				{
					start = pos + 1;
					list.Add(token);
				}
			}
			if (list.Count > 0)
			{
				return (string[])list.ToArray(typeof(string));
			}
			// If no token was found, e.g. "" or only separators, the unsplit string is returned as
			// the only element.
			return new string[] { prm };
		}

		/// <summary>
		/// The base version answers with an empty response; derived commands replace it.
		/// </summary>
		internal virtual void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
		{
			resp = string.Empty;
		}

		/// <summary>
		/// Marshals onto the Main form's thread and waits there, because the lockout and reboot
		/// must run on that thread.
		/// </summary>
		internal static void SetRemote_Invoke(eRemote Mode)
		{
			_main.Invoke(new delSetRemote(SetRemote), new object[] { Mode });
		}

		private static void SetRemote(eRemote Mode)
		{
			switch (Mode)
			{
				case eRemote.Local:
				case eRemote.LocalNewTrafo:
					UserLockOut.ReleaseLock();
					break;
				case eRemote.LocalWarmBoot:
					WinCE.Reboot();
					break;
				case eRemote.Remote:
					// Checking isActive first keeps an active lockout from being set a second
					// time.
					if (!UserLockOut.isActive)
					{
						UserLockOut.LockOut();
					}
					break;
			}
			RemoteCurrent = Mode;
		}

		public override string ToString()
		{
			return this.Commands[0].Description;
		}

		/// <summary>
		/// Option of a host command
		/// </summary>
		public class HOption
		{
			public string strOption;
			public bool Parameters;

			/// <summary>
			/// Shared option without option text, one accepting parameters and one not.
			/// </summary>
			public static readonly HOption Option_Empty_Params = new HOption(string.Empty, true);
			public static readonly HOption Option_Empty_NoParams = new HOption(string.Empty, false);

			public HOption(string strOption, bool Parameters)
			{
				this.strOption = strOption;
				this.Parameters = Parameters;
			}

			public override string ToString()
			{
				return strOption;
			}
		}

		/// <summary>
		/// Command text, description and options of a host command
		/// </summary>
		public class SubCommand
		{
			public string Command;
			public string Description;
			public HOption[] Options;
			/// <summary>
			/// Null means the command runs on the caller's thread.
			/// </summary>
			public Form InvokeForm;

			public SubCommand(string Command, string Description, HOption Option)
				: this(Command, Description, new HOption[] { Option }, null)
			{
			}

			public SubCommand(string Command, string Description, HOption[] Options)
				: this(Command, Description, Options, null)
			{
			}

			public SubCommand(string Command, string Description, HOption[] Options, Form InvokeForm)
			{
				this.Command = Command;
				this.Description = Description;
				this.Options = Options;
				this.InvokeForm = InvokeForm;
			}

			public override string ToString()
			{
				return Description;
			}
		}
	}
}//namespace Peldetix.Firmware.Capo.Drivers.DrvHost.CMD
