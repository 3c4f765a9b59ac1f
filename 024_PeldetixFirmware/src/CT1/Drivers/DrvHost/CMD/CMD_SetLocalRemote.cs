/*
 * Defines two host commands that change the local/remote mode and both answer "*0 ok". "SL"
 * accepts no option, "R" or "X" and maps them to eRemote.Local, LocalNewTrafo and LocalWarmBoot.
 * "RM" is built with ForceRemote set, so the base Execute already switches to Remote before its
 * own override runs.
 */
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Settings;

using Peldetix.Library.CT1;

using Peldetix.Firmware.BaseBoards;

using Peldetix.Library.CE.Controls;

namespace Peldetix.Firmware.CT1.Drivers.DrvHost.CMD
{
	#region CMD_SetLocal
	/// <summary>
	/// HostCMD for Set Local
	/// </summary>
	class HostCMD_SetLocal:HostCMD
	{
		internal HostCMD_SetLocal():base("SL","Set Local",false,new HOption[]{HOption.Option_Empty_NoParams,
																				 new HOption("R", false),
																				 new HOption("X", false)
		})
		{
		
		}
		internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
		{
			if (string.IsNullOrEmpty(Option.strOption)) 
			{
				HostCMD.SetRemote_Invoke(eRemote.Local);
			}
			else if (Option.strOption=="R")
			{
				HostCMD.SetRemote_Invoke(eRemote.LocalNewTrafo);
			}
			else if (Option.strOption=="X")
			{
				HostCMD.SetRemote_Invoke(eRemote.LocalWarmBoot);
			}

			// The reply is set after every branch, including an option that matches none of the
			// three.
			resp="*0 ok";
		}
	}
	#endregion
	#region CMD_SetRemote
	/// <summary>
	/// HostCMD for Set Remote
	/// </summary>
	class HostCMD_SetRemote:HostCMD
	{
		internal HostCMD_SetRemote():base("RM","Set Remote",true,HOption.Option_Empty_NoParams)
		{
		}
		internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
		{
			resp="*0 ok";
		}
	}
	#endregion
}//namespace Peldetix.Firmware.CT1.Drivers.DrvHost
