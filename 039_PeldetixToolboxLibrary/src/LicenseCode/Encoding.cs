/*
 * Scrambles and unscrambles 28-bit numbers with a keystream from a 16-bit linear feedback shift
 * register seeded from a serial number. Verschl_28Bit_Key derives a 3-bit key from the input,
 * seeds the register and advances it key + 1 times, XORs the data with two register outputs, and
 * then inserts the key at bit 7. Entschl_28Bit_Key reads that key back, seeds the register the
 * same way, removes the key bits and applies the same XOR. _lfsr is the shared state, so
 * StartVerschl has to run before each Verschl_28Bit.
 */
namespace Peldetix.Toolbox.Library.LicenseCode
{
    using System;

    public class Encoding
    {
        private const long TAPS = 0xc54dL;
        private long _lfsr;

        public Encoding()
        {
        }

        public Encoding(int x)
        {
            this._lfsr = (long)x;
        }

        public long Entschl_28Bit_Key(long Din, string sn)
        {
            long key = GetKey(Din);
            StartVerschl(sn, key);
            return this.Verschl_28Bit(RemoveKey(Din));
        }

        public long Verschl_28Bit_Key(long Din, string sn)
        {
            long num2 = CalcKey_K0(Din);
            this.StartVerschl(sn, num2);
            return InsertKey(this.Verschl_28Bit(Din), num2);
        }

        /// <summary>
        /// Keeps only the decimal digits of s, in order, and skips every other character, so
        /// "12-34a5" gives 12345. Null, or any exception while reading, gives 0.
        /// </summary>
        public static long NumberFromString(string s)
        {
            if (s == null)
            {
                return 0L;
            }
            try
            {
                char[] chArray = s.ToCharArray();
                long num3 = 0L;
                for (int i = 0; i < chArray.Length; i++)
                {
                    int num1 = System.Convert.ToChar(chArray[i]);
                    if ((num1 >= System.Convert.ToChar("0")) && (num1 <= System.Convert.ToChar("9")))
                    {
                        num3 = (num3 * 10L) + (num1 - System.Convert.ToChar("0"));
                    }
                }
                return num3;
            }
            catch
            {
                return 0L;
            }
        }

        /// <summary>
        /// Keeps the low 20 bits of the digit value, e.g. 1048577 (0x100001) becomes 1.
        /// </summary>
        public static long SnFromString(string sn)
        {
            return (NumberFromString(sn) & 0xfffffL);
        }

        private long Verschl_16Bit(long Din)
        {
            CalcLFSR();
            return ((Din ^ this._lfsr) & 0xffffL);
        }

        private void StartVerschl(string sn, long Key)
        {
            // Key + 1 makes the register step at least once, even when the key is 0.
            this.StartLFSR(MakeSeedFromSN(SnFromString(sn)), Key + 1L);
        }

        private long Verschl_28Bit(long Din)
        {
            CalcLFSR();
            // Builds a 28-bit mask: 12 bits from one register state go into bits 16..27, and the
            // next full 16-bit state goes into bits 0..15.
            long num = (this._lfsr & 0xfffL) << 0x10;
            CalcLFSR();
            num |= this._lfsr;
            return ((Din & 0xfffffffL) ^ num);
        }

        private void StartLFSR(long start, long Key)
        {
            // Setting bit 15 keeps the register from starting at zero, because a zero register
            // would only ever shift in zero parity and stay zero.
            this._lfsr = start | 0x8000L;
            for (int i = 1; i <= Key; i++)
            {
                CalcLFSR();
            }
        }

        /// <summary>
        /// Each call shifts the register eight times. On each shift the value moves left one bit,
        /// the parity of the bits selected by TAPS enters at bit 0, and the result is cut back to
        /// 16 bits.
        /// </summary>
        private long CalcLFSR()
        {
            for (int i = 0; i < 8; i++)
            {
                long num = this._lfsr & 0xffffL;
                num *= 2L;
                this._lfsr = num | XOR_16(this._lfsr & TAPS);
                this._lfsr &= 0xffffL;
            }
            return (this._lfsr & 0xffffL);
        }

        private static long MakeSeedFromSN(long sn)
        {
            // Folds the 20-bit serial into 15 bits, shifts them left by one and sets bits 0 and
            // 15, so the seed is always odd and nonzero.
            return (((((((sn ^ (sn >> 8)) & 0xffffL) ^ (sn >> 0x10)) & 0x7fffL) << 1) | 0x8001L));
        }

        /// <summary>
        /// Returns the parity of the low 16 bits, because the four shifts fold every bit into bit
        /// 0. For example, 0b1011 has three set bits and gives 1.
        /// </summary>
        private static long XOR_16(long a)
        {
            a ^= a >> 1;
            a ^= a >> 2;
            a ^= a >> 4;
            a ^= a >> 8;
            return (a & 1);
        }

        /// <summary>
        /// XORs together all 3-bit groups of the input, e.g. 0b101110 gives 0b101 ^ 0b110 = 0b011.
        /// The result is always in the range 0..7.
        /// </summary>
        private static long CalcKey_K0(long Din)
        {
            long num = 0L;
            long num2 = Din;
            do
            {
                num ^= num2;
                num2 = num2 >> 3;
            }
            while (num2 != 0);
            return (num & 7L);
        }

        private static long InsertKey(long Din, long Key)
        {
            // Moves bits 7..31 up by three, puts the 3-bit key into bits 7..9 and keeps bits 0..6
            // where they are.
            return ((((Din & 0xffffff80L) << 3) | (Key << 7)) | (Din & 0x7fL));
        }

        private static long RemoveKey(long Din)
        {
            // Drops bits 7..9 and moves bits 10..31 down by three, which restores the 28-bit value
            // that InsertKey was given.
            return (((Din & ((long)0xfffffc00L)) >> 3) | (Din & 0x7fL));
        }

        private static long GetKey(long Din)
        {
            return ((Din >> 7) & 7L);
        }
    }
}
