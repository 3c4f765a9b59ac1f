/*
 * Exposes the render base's three gradient sets under gc-prefixed names. gcInactive maps to the
 * base GradientColors, gcPressed to GradientColorsPressed, and gcDisabled to the protected
 * _GradientColorsDisabled. The constructor places the button at 16,16 with sample text.
 */
namespace Peldetix.Firmware.TR.Controls
{
    using Resco.Controls.OutlookControls;
    using System.Drawing;

    public class VistaButton : VistaButtonRender
    {
        public VistaButton()
        {
            base.Location = new Point(0x10, 0x10);
            base.TextDefault = "abc";
        }

        public GradientColor gcDisabled
        {
            get{ return base._GradientColorsDisabled;}
            set{ base._GradientColorsDisabled = value;}
        }

        public GradientColor gcInactive
        {
            get{ return base.GradientColors;}
            set{ base.GradientColors = value;}
        }

        public GradientColor gcPressed
        {
            get{ return base.GradientColorsPressed;}
            set{ base.GradientColorsPressed = value;}
        }
    }
}
