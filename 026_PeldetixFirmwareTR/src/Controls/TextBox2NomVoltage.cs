/*
 * Sets up an integer-only TextBox2 with limits 0 to 10000 and a factor of 1000.
 */
using Peldetix.Library.CE.Controls;

namespace Peldetix.Firmware.TR.Controls
{
    public class TextBox2NomVoltage : TextBox2
    {
        public TextBox2NomVoltage()
            : base()
        {
            SetLimits(0, 10000); //kV
            Faktor = 1000f;
            Validation = SipEnums.eValidation.Integer;
        }
    }
}
