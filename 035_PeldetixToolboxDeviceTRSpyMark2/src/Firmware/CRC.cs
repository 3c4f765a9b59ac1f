/*
 * Computes a 16-bit CRC over a byte range, using a 256-entry table built once per instance:
 * MSB-first, polynomial 0x1021, start value 0xFFFF, no final XOR.
 */
#region Using directives


#endregion

namespace Peldetix.Toolbox.Device.TRSpyMark2.Firmware
{
    /// <summary>
    /// Calculates CRC16 checksums
    /// </summary>
    internal class CRC
    {
        private int[] malngCRC16Table = new int[256];

        /// <summary>
        /// Each entry is the CRC of one byte from zero; e.g. byte 0 gives 0 and byte 1 gives
        /// 0x1021.
        /// </summary>
        public CRC()
        {
            int i;
            int j;
            for (int byt = 0; byt <= 255; ++byt)
            {
                j = 0;
                i = byt << 8;
                for (int b = 0; b <= 7; ++b)
                {
                    if (((j ^ i) & 0x8000) != 0)
                    {
                        j = (j << 1) ^ 0x1021;
                    }
                    else
                    {
                        j = j << 1;
                    }
                    i = i << 1;
                }
                malngCRC16Table[byt] = j & 0xffff;
            }
        }

        public int CalcCRC(int lngStartAdr, int lngCount, byte[] abytData)
        {
            int i = 0;
            int j = lngStartAdr + lngCount - 1;
            int k = 0xffff;
            for (int l = lngStartAdr; l <= j; ++l)
            {
                i = k & 0xffff;
                // Index is the CRC's high byte XOR the data byte; an empty range returns 0xFFFF.
                k = malngCRC16Table[i >> 8 ^ abytData[l]];
                k ^= i << 8;
            }
            return k & 0xffff;
        } // CalcCRC
    } // class CRC
}
