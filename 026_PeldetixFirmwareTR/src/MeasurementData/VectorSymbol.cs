/*
 * A button that shows a vector group: the value is stored as the button's Item, its text is
 * displayed (null gives empty text), and the button repaints at once.
 */
using System.Windows.Forms;
using Peldetix.DataAdapter;
using Peldetix.Firmware.TR.Controls;

namespace Peldetix.Firmware.TR.MeasurementData
{
    public class VectorSymbol : VistaButton
    {
        public VectorSymbol()
        {
            UseDefaultFont = false;
        }

        public ProfilTypes.VectorGroups Vector
        {
            get
            {
                return Item as ProfilTypes.VectorGroups;
            }
            set
            {
                Item = value;
                TextDefault = value == null ? "" : value.ToString();
                this.Refresh();
            }
        }
    }
}
