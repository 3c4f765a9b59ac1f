namespace Peldetix.Firmware.WR50.Controls
{
    /// <summary>
    /// Adds nothing to WRMuxControl3 and only exposes it through IWRMuxControl.
    /// </summary>
    public class WRMuxControl : WRMuxControl3, IWRMuxControl
    {
        public WRMuxControl()
            : base()
        {
        }

        public void FindActiveButton(string s)
        {
            base.FindActiveButton(s);
        }
    }
}
