/*
 * Text box for a nominal test voltage that accepts only positive values from 0 to 10000 and uses a
 * factor of 1000.
 */
using Peldetix.Library.CE.Controls;
using static Peldetix.Library.CE.Controls.SipEnums;

namespace Peldetix.Firmware.TR.Controls
{
    // Sets default TestVoltage
    public class TextBox2NomVoltage : TextBox2
    {
        public TextBox2NomVoltage()
            : base()
        {
            this.SetLimits(0, 10000);
            this.Faktor = (float)1000;
            this.Validation = eValidation.Positive;
        }
    }
}
