/*
 * Scrambles 28-bit numbers tied to a serial-number string. A 3-bit key derived from the value,
 * together with the serial number, seeds a 16-bit LFSR whose output is XORed into the value, and
 * the key is then spliced into bits 7..9 of the result. Decoding reads those bits back, rebuilds
 * the same LFSR state and XORs again, which restores the value because XOR is its own inverse.
 * Every step shares the _lfsr field, so StartVerschl must run before Verschl_28Bit, and concurrent
 * calls on one instance would mix their state.
 */
using System;

namespace Peldetix.Library.CE.LicenseManager
{
   public class Encoding
   {
      private const long  TAPS=50509;
      private long        _lfsr=0;

      public Encoding()    {    }
      public Encoding(int x)
      {
         // Each keyed public method reseeds _lfsr through StartVerschl, so this value is replaced
         // before they use it.
         _lfsr = x;
      }

      // 28bit in 28bit out with key...
      public long Entschl_28Bit_Key(long Din, string sn)
      {
         long Key = GetKey(Din);
         StartVerschl(sn, Key);
         return Verschl_28Bit(RemoveKey(Din));
      }

      // 28bit in 28bit out with key...
      public long Verschl_28Bit_Key(long Din, string sn)
      {
         long Key = CalcKey_K0(Din);
            StartVerschl(sn, Key);
         return InsertKey(Verschl_28Bit(Din), Key);
      }


      // number from decimal string (r-o to l-o)
      public long NumberFromString(string s)
      {
         // Every non-digit character is skipped, so "SN-12a3" gives 123. A null string throws
         // inside the try and yields 0.
         try
         {
            long Rv = 0;
            char[] buf = s.ToCharArray();
            for (int p = 0; p < buf.Length; p++)
            {
               int c = System.Convert.ToChar(buf[p]);
               if ((c >= System.Convert.ToChar("0")) && (c <= System.Convert.ToChar("9")))
                  Rv = (Rv * 10) + (c - System.Convert.ToChar("0"));
            }
            return Rv;
         }
         catch
         {
            return 0;
         }
      }

      public long SnFromString(string sn)
      {
         // Only the low 20 bits of the number are kept.
         long SERIALNR = NumberFromString(sn) & 0xfffffL;
         return SERIALNR;
      }

      // 16-Bit Verschluesseln
      private long Verschl_16Bit(long Din)
      {
         CalcLFSR();
         return (Din ^ _lfsr) & 0xffffL;
      }

      private void StartVerschl(string sn, long Key)
      {
         // Passing Key + 1 means the register always advances at least once, even for key 0.
         StartLFSR(MakeSeedFromSN(SnFromString(sn)), Key + 1);
      }

      // 28-Bit Verschluesseln
      private long Verschl_28Bit(long Din)
      {
         long Rv;
         CalcLFSR();
         // Twelve bits from the first step go into bits 16..27 and sixteen bits from the second
         // step fill bits 0..15, giving a 28-bit mask.
         Rv = (_lfsr & 0xfff) << 16;
         CalcLFSR();
         Rv = Rv | (_lfsr & 0xffff);

         return (Din & 0xfffffff) ^ Rv;
      }

      // LFSR starten
      private void StartLFSR(long start, long Key)
      {
         _lfsr = start | 0x8000; //start is on16bits

         for (int i = 1; i <= Key; i++)
            CalcLFSR();
      }

      // LFSR berechnen
      private long CalcLFSR()
      {
         long t;
         // Each call performs 8 shifts. Every shift feeds in the parity of the tapped bits as the
         // new bit 0 and keeps the register at 16 bits.
         for (int i = 0; i < 8; i++)
         {
            t = _lfsr & 0xffff;
            t = t << 1;
            _lfsr = t | XOR_16(_lfsr & TAPS);
            _lfsr = _lfsr & 0xffff;
         }
         return _lfsr & 0xffff;
      }

      private long MakeSeedFromSN(long sn)
      {
         // Folds the 20-bit serial into 15 bits, shifts them up one place and sets bits 0 and 15,
         // so the seed is never zero; an all-zero register would stay zero under this shift rule.
         long seed = sn ^ (sn >> 8);
         seed = seed & 0xffff;
         seed = seed ^ (sn >> 16);
         seed = seed & 0x7fff;
         seed = seed << 1;
         seed = seed | 0x8001;
         return seed;
      }

      // Paritaet berechnen
      private static long XOR_16(long a)
      {
         // After these four folds, bit 0 holds the XOR of bits 0..15.
         a ^= a >> 1;
         a ^= a >> 2;
         a ^= a >> 4;
         a ^= a >> 8;
         return a & 0x01;
      }

      private long CalcKey_K0(long Din)
      {
         long Rv;
         long t;
         long porho;
      
         t = Din;
         porho = 0;
         // XORs all 3-bit groups of Din together. For example, 43 (101 011) gives 101 XOR 011 = 6.
         do
         {
            porho = porho ^ t; //Das LSB steht hinten
            t = t >> 3; //==0 => einbyten ferig
         }
         while (t != 0);
         Rv = porho & 0x07;

         return Rv;
      }

      private long InsertKey(long Din, long Key)
      {
         // Moves bits 7 and up three places higher to make room for the key. For example, Din 0x80
         // with key 5 gives 0x400 | 0x280 = 0x680; RemoveKey then returns 0x80 and GetKey returns
         // 5.
         return ((Din & 0xffffff80L) << 3) | // high part, mask low 7 bits and shift left 3 bits
                 (Key << 7) | (Din & 0x7f); // key (3 bits) into low part, lo part (7 bits)
      }

      private long RemoveKey(long Din)
      {
         return ((Din & 0xfffffc00L) >> 3) | (Din & 0x7f);
      }

      private long GetKey(long Din)
      {
         return (Din >> 7) & 0x07;
      }
   }
}
