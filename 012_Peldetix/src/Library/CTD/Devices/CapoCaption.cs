/*
 * Command that only carries caption text: responses are ignored and the hash follows the caption.
 */
using System.Windows.Forms;
using Peldetix.Device.Driver.CAPO;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.SerialDriver;

namespace Peldetix.Library.CTD.Devices
{
    public class CapoCaption : CapoCommand, ICaption
    {
        public CapoCaption(string Caption):base(Caption){}
        public override void ExecResp(GALDAVIK_Responds rsp){}
        public override int GetHashCode()
        {
            return Caption.GetHashCode();
        }
    }
}
