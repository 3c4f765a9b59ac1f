using Peldetix.Toolbox.Device.TRSpyMark2.Driver;

namespace Peldetix.Toolbox.Device.TRSpyMark2
{
    /// <summary>
    /// Nominal voltages of a tap: the tap changer side's name plate voltage corrected by the tap
    /// steps between the reference tap and the tap. Steps inside the second band
    /// (sStepSLower..sStepSUpper) count with the second step size, all others with the first.
    /// </summary>
    public static class CalcResults
    {
        /// <summary>
        /// Name plate and tap changer values of one measurement; step sizes in percent.
        /// </summary>
        public struct HeaderData
        {
            public float dPrimVolt;
            public float dSecVolt;
            public int dTapRefTab;
            public float dTapStepL;
            public float dTapStepS;
            public DriverParams.TAP_CHANGER_SIDE dTapType;
            public int FirstTap;
            public int sStepSLower;
            public int sStepSUpper;
            public int TapCount;
        }

        /// <summary>
        /// Primary voltage of the tap; corrected only when the tap changer is on the primary side.
        /// </summary>
        public static float GetTapChangerUH(HeaderData header, short tap)
        {
            float factor = 1f;
            if (header.TapCount > 1 && header.dTapType == DriverParams.TAP_CHANGER_SIDE.TCS_PRIMARY)
            {
                factor += GetTapChangerCorrection(header, tap);
            }
            return header.dPrimVolt * factor;
        }

        /// <summary>
        /// Secondary voltage of the tap; corrected only when the tap changer is on the secondary side.
        /// </summary>
        public static float GetTapChangerUX(HeaderData header, short tap)
        {
            float factor = 1f;
            if (header.TapCount > 1 && header.dTapType != DriverParams.TAP_CHANGER_SIDE.TCS_PRIMARY)
            {
                factor += GetTapChangerCorrection(header, tap);
            }
            return header.dSecVolt * factor;
        }

        /// <summary>
        /// Relative voltage change from the reference tap to the tap: positive above, negative below.
        /// </summary>
        private static float GetTapChangerCorrection(HeaderData header, int tap)
        {
            int lastTap = header.FirstTap + header.TapCount - 1;
            int start = Limit(header.sStepSLower, header.FirstTap, lastTap);
            int stop = Limit(header.sStepSUpper, header.FirstTap, lastTap);
            int bandSteps = 0;
            int otherSteps = 0;

            if (tap > header.dTapRefTab)
            {
                for (int i = tap; i > header.dTapRefTab; i--)
                {
                    if (i > start && i <= stop)
                        bandSteps++;
                    else
                        otherSteps++;
                }
            }
            else
            {
                for (int i = tap; i < header.dTapRefTab; i++)
                {
                    if (i >= start && i < stop)
                        bandSteps--;
                    else
                        otherSteps--;
                }
            }

            return (otherSteps * header.dTapStepL + bandSteps * header.dTapStepS) / 100f;
        }

        private static int Limit(int value, int min, int max)
        {
            if (value < min)
                return min;
            if (value > max)
                return max;
            return value;
        }
    }
}
