/*
 * A Capo25 subclass that passes fixed flags to its base and names itself "CAPO ?".
 */
namespace Peldetix.Library.CTD.Devices
{
    public class CapoUnkn : Capo25, IDevice
    {
        public CapoUnkn() : base(true, false,false) { }

        public override string DeviceName
        {
            get { return "CAPO ?"; }
        }
    }
}
