/*
 * Wraps one device command string with a display caption, sends it through a lazily fetched shared
 * DeviceControlDev and reports the response code back through that same device. ExecCommand must
 * run before ExecResp in a process, because ExecResp uses the static dev that ExecCommand fills.
 */
using System;
using Rtc = Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CTD.DeviceControl;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.SerialDriver;

namespace Peldetix.Library.CTD.Devices 
{
	public class CapoCommand : ICaption
	{
		/// <summary>
		/// Shared by every command instance and subclass; filled on the first ExecCommand.
		/// </summary>
		public static DeviceControlDev dev;
		public virtual string Cmd { get; private set; }
		public virtual string Caption { get; private set; }
		public object tag { get; set; }
		public CapoCommand () {}
		public CapoCommand (string Caption) : this(Caption, "") {}
		public CapoCommand (string caption, string cmd)
		{
			Set(caption, cmd);
		}
		public CapoCommand(string caption, object tag) : this(caption)
		{
			this.tag = tag;
		}

		public void Set(string caption)
		{
			this.Caption = caption;
		}
		public void Set(string caption, string cmd)
		{
			this.Caption = caption;
			this.Cmd = cmd;
		}

		public GALDAVIK_Responds ExecCommand()
		{
			if (dev == null)
			{
				dev=DeviceControlDev.GetInstance();
			}
			string[] ret;
			GALDAVIK_Responds rsp = dev._Drv.ExecCmdPara(this.Cmd, out ret);
			ExecResp(rsp);
			return rsp;
		}
		/// <summary>
		/// Codes 0x01 and 0x0D pass silently, 0x03 and 0x07 are reported against the caption, and
		/// any other code, 0x02 included, is reported with the command text and the response name.
		/// </summary>
		public virtual void ExecResp (GALDAVIK_Responds rsp)
		{
			switch (rsp.Code)
			{
			case 0x03:
				dev.SendInfo (DCMessage.ErrRange, this.Caption, " value out of Range");
				break;
			case 0x07:
				dev.SendInfo (DCMessage.ErrLogic, this.Caption);
				break;
			case 0x01:
			case 0x0D:
				break;

			case 0x02:
			default:
				dev.SendInfo (DCMessage.ErrRespNotOk, this.Cmd, rsp.Name);
				break;
			}
		}

		public override int GetHashCode()
		{
			return Cmd.GetHashCode();
		}
		public override string ToString()
		{
			return Caption;
		}

		public int BaseGetHashCode() { return base.GetHashCode(); }
	}

}
