
/*
 * Handles the host command "RM". It accepts only the empty option without parameters, changes no
 * state here and just answers "*0 ok".
 */
namespace Peldetix.Firmware.Capo.Drivers.DrvHost.CMD
{
	internal class HostCMD_SetRemote : HostCMD
	{

		#region set remote

		internal HostCMD_SetRemote() : base("RM", "Set Remote", true, new HOption[] { HOption.Option_Empty_NoParams })
		{

		}

		#endregion

		internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
		{
			resp = "*0 ok";
		}

	}

}
