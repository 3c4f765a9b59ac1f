/*
 * Produces colors and frozen brushes from two sources: GetNext draws each channel from a Random
 * with a fixed seed, and GetNextFromFixedColorList steps a counter through a fixed formula. Reset
 * restarts only the counter sequence, and the random sequence carries on. Because the seed is
 * constant, every new generator yields the same series of random colors.
 */
using System;
using System.Windows.Media;

namespace Peldetix.Toolbox.Library.Helpers
{
    /// <summary>
    /// This generates a random pastel colors.
    /// Default generator was to dark.
    /// </summary>
    public class RandomPastelColorGenerator
    {
        private readonly Random random;
        private const byte constA = 255;
        private byte lastR;
        private byte lastG;
        private byte lastB;
        private int factor;

        public RandomPastelColorGenerator()
        {
            random = new Random(2);
            Reset();
        }

        public SolidColorBrush GetNextBrush()
        {
            var toReturn = new SolidColorBrush(GetNext());
            // Freezing makes the brush read-only, which lets it be used from threads other than
            // the one that created it.
            toReturn.Freeze();
            return toReturn;
        }

        public Color GetNext()
        {
            byte[] frenquencies = new byte[3];

            // Next(128) returns 0..127, so each channel lies in the range 20..147.
            frenquencies[0] = (byte)((random.Next(128) + 20));
            frenquencies[1] = (byte)((random.Next(128) + 20));
            frenquencies[2] = (byte)((random.Next(128) + 20));

            return new Color() { A = constA, R = frenquencies[0], B = frenquencies[1], G = frenquencies[2] };
        }

        public SolidColorBrush GetNextFromFixedColorList()
        {
            // Multiplication binds before %, so factor 1 gives R = 30 + 75 = 105, G = 60 and B =
            // 45, and factor 3 gives R = 30 + 225 % 200 = 55. Each channel stays within 30..229.
            lastR = (byte)(30 + factor * 75 % 200);
            lastG = (byte)(30 + factor * 30 % 200);
            lastB = (byte)(30 + factor * 15 % 200);
            factor++;
            var toReturn = new SolidColorBrush(Color.FromArgb(constA, lastR, lastG, lastB));
            toReturn.Freeze();
            return toReturn;
        }

        public void Reset()
        {
            lastR = 0;
            lastB = 0;
            lastG = 0;
            factor = 1;
            // This call uses factor 1, so the first call after Reset uses factor 2: R = 180, G =
            // 90, B = 60.
            GetNextFromFixedColorList();
        }
    }
}
