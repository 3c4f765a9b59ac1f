namespace Peldetix.Library.TR.Devices
{
    /// <summary>
    /// TR Mark II: formats wie TR Mark III, nur der Gerätename ist anders
    /// (RemoteApp erkennt das Gerät einer Messung am Namen).
    /// </summary>
    public class TRMark2 : TRMark3, IDevice
    {
        public override string DeviceName
        {
            get { return "TR MARK II"; }
        }
    }
}
