
/*
 * Declares the serial command set for the WR14 unit as shared static BaseCommand instances. Each
 * entry pairs a name with the command text sent and the response code it waits for. Only the two
 * entries whose text contains a {0} placeholder pass true as the third argument.
 */
namespace Peldetix.Firmware.WR50.BaseCommands
{
   internal static class WR14
   {
      public static BaseCommand GetState = new BaseCommand("WR14.GetPowerState", "Es", false, ResponseCode.Terminator);
      public static BaseCommand SetOff = new BaseCommand("WR14.SetOff", "EOff", false, ResponseCode.Ok);
      public static BaseCommand SetOffRelaisOpen = new BaseCommand("WR14.SetOffRelaisOpen", "EOffR", false, ResponseCode.Ok);
      public static BaseCommand SetOn = new BaseCommand("WR14.SetOn", "EO", false, ResponseCode.Ok);
      public static BaseCommand SetTCOut = new BaseCommand("WR14.SetTCOut", "ETA{0}", true, ResponseCode.Ok);
      public static BaseCommand SetRelBOut = new BaseCommand("WR14.SetRelOut", "ETB{0}", true, ResponseCode.Ok);
      public static BaseCommand Info = new BaseCommand("WR14.Info", "Ei", false, ResponseCode.Terminator);
      /// <summary>
      /// Unlike the other entries, this one uses the IU. name prefix, sends a K command, and passes
      /// the extra argument "1".
      /// </summary>
      public static BaseCommand GetWR14Type = new BaseCommand("IU.GetWR14Type", "Kvt", false, ResponseCode.Terminator,"1");
   }
}
