namespace Peldetix.DataAdapter.License {
    using System;

    /// <summary>
    /// Class for encoding / decoding of numbers.
    /// </summary>
    public class Encoding {
        //LFSR Konstanten
        private const Int64 TAPS = 0xC54D; //1100 0101 0100 1101

        private Int64 _lfsr;

        /// <summary>
        /// Constructor
        /// </summary>
        public Encoding() {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="x">The seed.</param>
        public Encoding(Int32 x) {
            _lfsr = x;
        }

        /// <summary>
        /// Method to convert a string into a number. (Strips all other chars than numbers out)
        /// </summary>
        /// <param name="s">The string to convert to a number.</param>
        /// <returns>The number.</returns>
        public Int64 NumberFromString(string s) {
            try {
                Int64 Number;
                int i, nr;
                // A null string throws here, and the catch turns that into 0.
                char[] ca = s.ToCharArray();
                Number = 0;

                for (i = 0; i < ca.Length; i++) {
                    nr = Convert.ToChar(ca[i]);

                    // Non-digits are skipped, so "12-34" yields 1234.
                    if (nr >= Convert.ToChar("0") && nr <= Convert.ToChar("9")) {
                        Number = (Number * 10) + nr - Convert.ToChar("0");
                    }
                }
                return Number;
            }
            catch {
                return 0;
            }
        }
        
        /// <summary>
        /// Extracts the 20 bits number from a string.
        /// </summary>
        /// <param name="sn">The string to convert.</param>
        /// <returns>The 20 bits number.</returns>
        public Int64 SnFromString(string sn) {
            // Only the low 20 bits are kept, e.g. 1048577 (0x100001) becomes 1.
            return NumberFromString(sn) & 0xFFFFF;
        }

        /// <summary>
        /// Entschlüsselt ein weniger sicheres 16 Bit Paßwort mit einer 20 Bit Gerätenummer
        /// zu einem 28 Bit Paßwort, welches sicher ist.
        /// </summary>
        /// <param name="Din">Das zu entschlüsselnde 16 Bit Paßwort mit Codediebstahlschutz.</param>
        /// <param name="sn">Der Datensatzstring des zu erzeugenden Paßwortes.</param>
        /// <returns>Das entschlüsselte 28 Bit Paßwort in einem long.</returns>
        public Int64 Entschl_28Bit_Key(Int64 Din, string sn) {
            Int64 l;

            // K0 sits unencrypted in bits 7 to 9, so this recovers the same LFSR warm-up that
            // Verschl_28Bit_Key used.
            l = this.GetKey(Din);
            // Must run before Verschl_28Bit, because it resets the LFSR state that the XOR stream
            // is drawn from.
            this.StartVerschl(sn, l);

            return this.Verschl_28Bit(this.RemoveKey(Din));
        }

        /// <summary>
        /// Verschlüsselt ein 28 Bit Paßwort zu einem weniger sicheren 16 Bit Paßwort mit einer 20 Bit
        /// Gerätenummer und sicheren Codediebstahlschutz.
        /// </summary>
        /// <param name="Din">Das zu verschlüsselnde 28 Bit Paßwort in einem long.</param>
        /// <param name="sn">Der Datensatzstring des zu erzeugenden Paßwortes.</param>
        /// <returns>Das verschlüsselte 16 Bit Paßwort mit einem 28 Bit Paßwort und einem 4 Bit Codediebstahlschutz.</returns>
        public Int64 Verschl_28Bit_Key(Int64 Din, string sn) {
            Int64 l;

            // K0 is derived from the plaintext and inserted after encryption, which is what lets
            // Entschl_28Bit_Key read it back.
            l = this.CalcKey_K0(Din);
            this.StartVerschl(sn, l);
            return this.InsertKey(this.Verschl_28Bit(Din), l);
        }

        /// <summary>
        /// Berechnet die Parität der unteren 16 Bit eines Wortes
        /// </summary>
        /// <param name="a">Das zu kombinierende Wort</param>
        /// <returns>Das Paritätsbit</returns>
        private static Int64 Xor16(Int64 a) {
            // Each fold doubles the span already combined, so bit 0 ends up as the XOR of bits 0
            // to 15. Higher bits never reach it.
            a ^= a >> 1;
            a ^= a >> 2;
            a ^= a >> 4;
            a ^= a >> 8;
            return a & 0x1;
        }

        /// <summary>
        /// Berechnung des geheimen Schlüssels K0 aus den Daten
        /// </summary>
        /// <param name="Din">Die Daten Din</param>
        /// <returns>Der geheime Schlüssel K0</returns>
        private Int64 CalcKey_K0(Int64 Din) {
            Int64 a = Din, erg = 0;
            // XORs all 3-bit groups together, e.g. 43 (101 011) gives 110 = 6. The result is
            // always 0 to 7.
            do {
                erg ^= a;
                a >>= 3;
            } while (a != 0);
            return erg & 7;
        }

        /// <summary>
        /// Berechnungsvorschrift des LFSR mit Delay
        /// </summary>
        /// <returns>Der aktuelle LFSR Status inkl. delay</returns>
        private Int64 CalcLFSR() {
            Int64 i;
            for (i = 0; i < 8; i++) {
                long lfsrdelay = (_lfsr & 0xFFFF);

                lfsrdelay *= 2;
                // Shifts left and feeds the parity of the tapped bits into bit 0, eight steps per
                // call, keeping 16 bits.
                _lfsr = lfsrdelay | ((Encoding.Xor16(_lfsr & Encoding.TAPS) & 0x1));
                _lfsr  &= 0xffff;
            }
            return _lfsr & 0xFFFF;
        }

        /// <summary>
        /// Holt den 3 Bit Teil des Schlüssel aus den Daten
        /// </summary>
        /// <param name="Din">Die ursprünglichen Daten</param>
        /// <returns>Den 3 Bit K0</returns>
        private Int64 GetKey(Int64 Din) {
            return (Din >> 7) & 0x7;
        }

        /// <summary>
        /// Einfügen des Schlüssels in die Daten
        /// </summary>
        /// <param name="Din">Die 25 Bit Daten</param>
        /// <param name="Key">Der berechnete 3 Bit Schlüssel</param>
        /// <returns>Die 28 Bit Daten mit dem 3 Bit Schlüssel</returns>
        private Int64 InsertKey(Int64 Din, Int64 Key) {
            // Bits 0-6 stay put, bits 7 and up move up by 3, and the key fills bits 7-9. Key must
            // be below 8 or it overlaps data bits.
            return ((Din & 0xFFFFFF80) << 3) | (Key << 7) | (Din & 0x7F);
        }

        /// <summary>
        /// Berdechnen des LFSR Anfangsschlüssels aus der Kartennummer
        /// </summary>
        /// <param name="sn">Die Kartennummer</param>
        /// <returns>Der Anfangsschlüssel</returns>
        private Int64 MakeSeedFromSN(Int64 sn) {
            Int64 a = sn ^ (sn >> 8);
            a &= 0xFFFF;
            a ^= sn >> 16;
            // Together with the 0x8001 below, this sets bits 0 and 15, so the seed is never zero.
            // An all-zero register would stay zero on every step.
            a &= 0x7FFF;
            a <<= 1;
            a |= 0x8001;
            return a;
        }

        /// <summary>
        /// Trennen der 25 Bit Daten und den 3 Bit Schlüssel
        /// </summary>
        /// <param name="Din">Die 28 Bit Daten</param>
        /// <returns>die 25 Bit Daten ohne den 3 Bit Schlüssel in bitfolge</returns>
        private Int64 RemoveKey(Int64 Din) {
            // Inverse of InsertKey: drops bits 7-9 and moves bits 10 and up down by 3.
            return ((Din & 0xFFFFFC00) >> 3) | (Din & 0x7F);
        }

        /// <summary>
        /// Starten des LFSR aus KEY und IV (Encrypt)
        /// </summary>
        /// <param name="start">Der Anfangsschlüssel (aus der Nummer)</param>
        /// <param name="Key">Die Anzahl der Berechnungsläufe in Abhängigkeit von K0</param>
        private void StartLFSR(Int64 start, Int64 Key) {
            _lfsr = start | 0x8000;
            // StartVerschl passes K0 + 1, so the register always advances 1 to 8 calls (8 to 64
            // shifts) before use.
            for (int i = 1; i <= Key; i++) {
                this.CalcLFSR();
            }
        }
        
        /// <summary>
        /// Start der Verschlüsselungsfunktion aus der Nummer und dem geheimen Schlüssel K0
        /// </summary>
        /// <param name="sn">Die Kartennummer</param>
        /// <param name="Key">Der geheime 3 Bit Schlüssel K0</param>
        private void StartVerschl(string sn, Int64 Key) {
            StartLFSR(this.MakeSeedFromSN(this.SnFromString(sn)), Key + 1);
        }

        /// <summary>
        /// Verschlüsselt ein 16 Bit Wort mit LFSR (Encrypt)
        /// </summary>
        /// <param name="Din">Das zu verschlüsselnde 16 Bit Wort</param>
        /// <returns>Das verschlüsselte 16 Bit Wort</returns>
        private Int64 Verschl_16Bit(Int64 Din) {
            this.CalcLFSR();
            return (Din ^ this._lfsr) & 0xFFFF;
        }

        /// <summary>
        /// Verschlüsselt die 28 Bit
        /// </summary>
        /// <param name="Din">Die zu verschlüsselnden 28 Bit eingangsdaten</param>
        /// <returns>Die 28 Bit verschlüsselten Daten</returns>
        private Int64 Verschl_28Bit(Int64 Din) {
            Int64 a;

            // The first call supplies bits 16-27 and the second the low 16. Because XOR is its own
            // inverse, the same routine encrypts and decrypts given identical state.
            this.CalcLFSR();
            a = (this._lfsr & 0xFFF) << 16;
            this.CalcLFSR();
            a |= this._lfsr & 0xFFFF;
            return (Din & 0xFFFFFFF) ^ a;
        }
    }
}
