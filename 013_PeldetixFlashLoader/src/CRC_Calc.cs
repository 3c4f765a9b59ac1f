/*
 * Computes a 16-bit CRC over a byte range using the polynomial 0x1021, a starting value of 0xFFFF
 * and a 256-entry lookup table. MakeCRCLookUpTable must run before CalcCRC, or every table entry
 * stays zero.
 */
using System.Windows.Forms;

namespace Peldetix.FlashLoader
{
    [global::Microsoft.VisualBasic.CompilerServices.StandardModule()]
    sealed class CRC_Calc {
        private static int[] CRC16Table = new int[256];

        public static void MakeCRCLookUpTable()
        {
            int temp;
            for (int j = 0; j <= 255; j++)
            {
                int i = 0;
                // The table byte is placed in the high half so bit 15 is tested first, most
                // significant bit first.
                temp = j * 256;

                for (int k = 0; k <= 7; k++)
                {
                    if (((i ^ temp) & 0x8000) != 0)
                    {
                        i = ((i << 1) ^ 0x1021);
                    }
                    else
                    {
                        i = i << 1;
                    }
                    temp = temp << 1;
                }
                CRC16Table[j] = i & 0xFFFF;
            }
        }

        public static int CalcCRC(ref int Adr_Start, ref int Count, ref byte[] Data)
        {
            int i;
            int j;
            int k;
            int Adr_End = Adr_Start + Count - 1;

            i = 0xFFFF;
            for (j = Adr_Start; j <= Adr_End; j++)
            {
                k = i & 0xFFFF;
                // The high byte of the running CRC XOR the next data byte picks the table entry.
                // Bits shifted above 16 by k * 256 are masked off on the next pass and at the
                // return.
                i = CRC16Table[(k / 256) ^ Data[j]];
                i = i ^ (k * 256);
            }
            return (i & 0xFFFF);
        }
    }
}
