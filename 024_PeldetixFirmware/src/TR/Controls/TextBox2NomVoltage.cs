/*
 * Text box preset to accept double values from 0 to 50000, with Faktor set to 1000.
 */
using System;
using Peldetix.Library.CE.Controls;

namespace Peldetix.Firmware.TR.Controls
{
    public class TextBox2NomVoltage : TextBox2
    {
        public TextBox2NomVoltage()
            : base()
        {
            SetLimits(0f, 50000f);
            Faktor = 1000;
            Validation = SipEnums.eValidation.Double;

        }

    }
}
