/*
 * Checks the two S-record parsers. MotHex fills a flat buffer relative to an offset and flags
 * fixed-size blocks, while MotHexRX keeps only the blocks that records touch; both read the
 * version record and reject bad checksums.
 */
using System;
using Peldetix.Device.Driver.Flash;
using Xunit;

namespace FlashDriver.Tests
{
    public class MotHexTests
    {
        [Fact]
        public void MotHex_PlacesS1S2S3DataRelativeToTheOffsetAndReadsTheVersionRecord()
        {
            // A buffer of 0x400 bytes for addresses from 0x1000, split into 128-byte blocks, hence
            // eight block flags.
            MotHex mh = new MotHex(0x400, 0x1000, 128);
            byte[] rec = new byte[16];
            System.Text.Encoding.ASCII.GetBytes("Tiny").CopyTo(rec, 0);
            BitConverter.GetBytes(0x05003039).CopyTo(rec, 8);   // RAN: only the low 24 bits count
            BitConverter.GetBytes(208).CopyTo(rec, 12);

            // Traced: the S0 record stores nothing, so Arr[0] stays 0xFF. 0x1001 lands at index 1,
            // and 0x1100 at 0x100 in block 2. The 16-byte version record at 0x1370 fills indexes
            // 0x370 to 0x37F, all in block 6.
            mh.LoadFlashData(SRec.Reader(
                SRec.Rec(0, 0, new byte[] { 0x41 }),
                SRec.Rec(1, 0x1001, new byte[] { 0xA1 }),
                SRec.Rec(2, 0x001100, new byte[] { 0xA2 }),
                SRec.Rec(3, 0x00001400 - 0x90, rec),
                SRec.Rec(9, 0, new byte[0])));

            Assert.Equal(0xA1, mh.Arr[1]);
            Assert.Equal(0xFF, mh.Arr[0]);
            Assert.Equal(0xA2, mh.Arr[0x100]);
            Assert.Equal(new[] { true, false, true, false, false, false, true, false }, mh.Blocks);
            Assert.Equal(3, mh.UsedBlocks);
            Assert.Equal("Tiny", mh.RXVersion.Name);
            Assert.Equal(12345, mh.RXVersion.RAN);
            Assert.Equal(208, mh.RXVersion.Vers);
        }

        [Fact]
        public void MotHex_RejectsBadChecksumsAndAddressesOutsideTheBuffer()
        {
            string good = SRec.Rec(1, 0x0010, new byte[] { 1, 2 });
            // The last two hex digits are the checksum, E7 for this record, so replacing them with
            // 00 breaks it.
            string bad = good.Substring(0, good.Length - 2) + "00";

            Assert.Equal("CRC Error", Assert.Throws<Exception>(() => new MotHex(0x100, 0, 128).LoadFlashData(SRec.Reader(bad))).Message);
            // Two bytes from address 0xFF in a 0x100-byte buffer with offset 0 put the second one
            // at index 0x100, past the end.
            Assert.Equal("Databuffer too small", Assert.Throws<Exception>(() => new MotHex(0x100, 0, 128).LoadFlashData(SRec.Reader(SRec.Rec(1, 0x00FF, new byte[] { 1, 2 })))).Message);
        }

        [Fact]
        public void MotHexRX_KeepsOnlyTouchedBlocksAndReadsTheVersionAtTheTop()
        {
            MotHexRX mh = new MotHexRX(256);
            // Four bytes at 0xFFF800FE span two 256-byte blocks, and the version record at
            // 0xFFFFFF70 adds a third.
            mh.LoadFlashData(SRec.Reader(SRec.RxImage(0xFFF800FE, new byte[] { 1, 2, 3, 4 }, "CTT1", 80102, 112).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries)));

            Assert.Equal(3, mh.UsedBlocks);
            Assert.True(mh.IfBlockUsed(0xFFF80000));
            Assert.True(mh.IfBlockUsed(0xFFF80100));
            Assert.False(mh.IfBlockUsed(0xFFF80200));
            Assert.Equal(new byte[] { 3, 4, 0xFF }, new[] { mh.GetBlock(0xFFF80100)[0], mh.GetBlock(0xFFF80100)[1], mh.GetBlock(0xFFF80100)[2] });
            Assert.Equal("CTT1", mh.RXVersion.Name);
            Assert.Equal(80102, mh.RXVersion.RAN);
            Assert.Equal(112, mh.RXVersion.Vers);
        }

        [Fact]
        public void MotHexRX_RejectsABadChecksum()
        {
            string good = SRec.Rec(3, 0xFFF80000, new byte[] { 1 });
            // Changing the address digits keeps the old checksum, so the record no longer adds up.
            Assert.Throws<Exception>(() => new MotHexRX(256).LoadFlashData(SRec.Reader(good.Replace("FFF8", "FFF9"))));
        }
    }
}
