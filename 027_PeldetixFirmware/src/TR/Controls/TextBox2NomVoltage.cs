/*
 * Preconfigures a TextBox2 for nominal-voltage entry by setting, in its constructor, integer
 * validation, limits of 0 and 10000, and a Faktor of 1000.
 */
namespace Peldetix.Firmware.TR.Controls
{
    using global::Peldetix.Library.CE.Controls;

    using SipEnums = global::Peldetix.Library.CE.Controls.SipEnums;

    public class TextBox2NomVoltage : TextBox2
    {
        public TextBox2NomVoltage()
        {
            this.SetLimits(0, 10000);
            this.Faktor = 1000;
            this.Validation = SipEnums.eValidation.Int;
        }
    }
}
