
/*
 * Handles the host command "SL". The empty option asks for Local, "R" for LocalNewTrafo and "X"
 * for LocalWarmBoot through SetRemote_Invoke. Any other option switches nothing, but every path
 * still answers "*0 ok".
 */
namespace Peldetix.Firmware.Capo.Drivers.DrvHost.CMD
{
	internal class HostCMD_SetLocal : HostCMD
	{

		#region set local

		internal HostCMD_SetLocal() : base("SL", "Set Local", false, new HOption[] { HOption.Option_Empty_NoParams, new HOption("R", false), new HOption("X", false) })
		{

		}

		#endregion

		internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
		{

			if (string.IsNullOrEmpty(Option.strOption))
			{
				SetRemote_Invoke(eRemote.Local);
			}
			else if (Option.strOption == "R")
			{
				SetRemote_Invoke(eRemote.LocalNewTrafo);
			}
			else if (Option.strOption == "X")
			{
				SetRemote_Invoke(eRemote.LocalWarmBoot);
			}
			resp = "*0 ok";
		}

	}

}
