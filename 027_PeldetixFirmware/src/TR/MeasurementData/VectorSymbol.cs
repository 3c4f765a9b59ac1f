/*
 * A button that displays a vector group: setting Vector stores it as the item, uses its text as
 * the default caption, or blank for null, and redraws.
 */
using Peldetix.Controls;

namespace Peldetix.Firmware.TR.MeasurementData
{
    public class VectorSymbol : VistaButton
    {
        public VectorSymbol() : base()
        {
            this.UseDefaultFont = false;
        }

        public new Peldetix.DataAdapter.ProfilTypes.VectorGroups Vector 
        {
            get { return Item as Peldetix.DataAdapter.ProfilTypes.VectorGroups; }
            set {
                Item = value; TextDefault = (value == null) ? "" : value.ToString();
                base.Refresh();
            }
        }
    }
}
