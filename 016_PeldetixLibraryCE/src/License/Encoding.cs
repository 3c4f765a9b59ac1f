/*
 * Scrambles and unscrambles 28-bit values with a 16-bit shift register that is seeded from the
 * digits of a serial string. Verschl_28Bit_Key derives a 3-bit key from its input, seeds the
 * register and advances it, XORs the input with two register outputs, and splices the key into
 * bits 7–9. Entschl_28Bit_Key reads those bits back, closes the gap, seeds the register the same
 * way and applies the same XOR. Both directions must therefore be given the same serial digits.
 * All the steps share _lfsr, so calls on one instance must not overlap.
 */
using System;

namespace Peldetix.Library.CE.License
{
    public class Encoding
    {
        /// <summary>
        /// Register state. StartLFSR overwrites it, and every CalcLFSR call advances it.
        /// </summary>
        private long _lfsr;
        public Encoding() { }

        public Encoding(Int32 x)
        { 
            _lfsr = x;
        }

        public long Entschl_28Bit_Key(long Din, string sn)
        {
            long Key = GetKey(Din);

            StartVerschl(sn, Key);

            return Verschl_28Bit(RemoveKey(Din));
        }

        public long Verschl_28Bit_Key(long Din, string sn)
        {
            long Key = CalcKey_K0(Din);

            StartVerschl(sn, Key);

            return InsertKey(Verschl_28Bit(Din), Key);
        }


        /// <summary>
        /// Reads only the ASCII digits in order as one decimal number, so "SN-12a34" gives 1234. An
        /// empty string gives 0, and a null string throws inside the try, which also returns 0.
        /// </summary>
        public long NumberFromString(string s)
        {
            try
            {
                char[] arr = s.ToCharArray();
                long ret = 0;
                for (int i = 0; i < arr.Length; i++)
                {
                    int tt = System.Convert.ToChar(arr[i]);
                    if ((tt >= System.Convert.ToChar("0")) &&
                        (tt <= System.Convert.ToChar("9")))
                        ret = ret * 10 + tt - System.Convert.ToChar("0");
                }
                return ret;
            }
            catch
            {
                return 0;
            }

        }

        public long SnFromString(string sn)
        {
            // Keeps the low 20 bits. For example, 1234567 (0x12D687) becomes 0x2D687, which is
            // 185991.
            return (NumberFromString(sn) & 0X000FFFFF);
        }

        #region private Methods

        private long Verschl_16Bit(long Din)
        {
            CalcLFSR();
            return ((Din ^ _lfsr) & 0xFFFF);
        }


        private void StartVerschl(string sn, long Key)
        {
            // Advances the register Key+1 times, so even key 0 moves it once before any output is
            // used.
            StartLFSR(MakeSeedFromSN(SnFromString(sn)), Key + 1);
        }



        private long Verschl_28Bit(long Din)
        {
            // The order of the two calls matters because each one advances the register. The first
            // output gives bits 16–27 and the second gives bits 0–15 of the 28-bit pad.
            Int64 lfsrtmp = (long)(CalcLFSR() & 0xFFF) << 16;
            lfsrtmp |= (uint)(CalcLFSR() & 0xFFFF);
            return (Din & 0xfffffff) ^ lfsrtmp;
        }



        private void StartLFSR(long start, long Key)
        {
            _lfsr = start | 0x8000;
            for (int i = 1; i <= Key; i++)
            {
                CalcLFSR();
            }
        }

        /// <summary>
        /// Each of the eight steps shifts left, feeds in the parity of the bits selected by TAPS
        /// and truncates the result to 16 bits.
        /// </summary>
        private long CalcLFSR()
        {
            for (int i = 0; i < 8; i++)
            {
                Int64 a = (_lfsr & 0xFFFF);

                a = (a * 2);
                _lfsr = a | (XOR_16(_lfsr & TAPS));
                _lfsr &= 0xFFFF;
            }
            return (_lfsr & 0xFFFF);
        }

        private long MakeSeedFromSN(long sn)
        {
            // Folds the serial's bytes into 15 bits, then shifts left and sets bits 0 and 15, so
            // the seed is never zero.
            long seed = sn ^ (sn >> 8);
            seed &= 0xFFFF;
            seed = seed ^ (sn >> 16);

            seed = seed & 0x7FFF;
            seed <<= 1;
            seed |= 0x8001;
            return seed;
        }

        /// <summary>
        /// The folding shifts leave the parity of the 16-bit input in bit 0.
        /// </summary>
        private static long XOR_16(long a)
        {
            a ^= (a >> 1);
            a ^= (a >> 2);
            a ^= (a >> 4);
            a ^= (a >> 8);
            return (a & 1);
        }

        #endregion

        #region private Methods

        /// <summary>
        /// XORs all 3-bit groups of Din into a value from 0 to 7. For example, 46 gives 46^5=43,
        /// and 43&amp;7 is 3.
        /// </summary>
        private long CalcKey_K0(long Din)
        {
            long Tmp = Din;
            long Key = 0;
            do
            {
                Key ^= Tmp;
                Tmp >>= 3;
            }
            while (Tmp != 0);

            Key &= 7;

            return Key;
        }

        private long InsertKey(long Din, long Key)
        {
            // Moves bits 7 and up three places higher and puts the key in the freed bits 7–9.
            // RemoveKey undoes this.
            return ((Din & 0xFFFFFF80) << 3) | (Key << 7) | (Din & 0x7f);
        }

        private long RemoveKey(long Din)
        {
            return ((Din & 0xFFFFFC00) >> 3) | (Din & 0x7f);
        }

        private long GetKey(long Din)
        {
            return ((Din >> 7) & 7);
        }

        #endregion
        private const long TAPS = 0X0000C54D;
    }
}
