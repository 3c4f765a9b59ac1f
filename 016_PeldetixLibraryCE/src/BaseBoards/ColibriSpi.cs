/*
 * Drives an SPI bus through one of two back ends: a native SPILib.dll reached by P/Invoke in
 * ColibriSPILib, or the handle-based spi API used for the TdxLib families. ColibriSPILib pins
 * managed arrays and structs so their addresses can be handed to the native entry points.
 * ColibriSPI picks the back end and channel from the family in its constructor. SPIInit must run
 * before any transfer, because on the TdxLib path it creates the handle and the two unmanaged
 * buffers that every transfer reuses and may replace. SPIWritePolling is a full-duplex transfer
 * whose received frames are dropped.
 */
using System;
using System.Runtime.InteropServices;
using Peldetix.Library.CE.BaseBoards;

namespace Peldetix.Library.CE.BaseBoards
{
    public class ColibriSPILib
    {
        [DllImport("SPILib.dll", EntryPoint = "SPIGetLibVersion")]
        static extern unsafe void SPIGetLibVersion(uint* verMaj, uint* verMin, uint* build);

        /// <summary>
        /// isSlave and mode arrive as plain uints, and PinConfiguration is either null (first
        /// SPIInit overload) or the address of an SPIPinConfiguration.
        /// </summary>
        [DllImport("SPILib.dll", EntryPoint = "SPIInit")]
        private static extern unsafe uint _SPIInit(uint spiChannel, uint dataBits, uint clockFrequency, uint isSlave, uint mode, void* PinConfiguration);

        /// <summary>
        /// Sequential layout keeps the seven uint fields in declaration order, which is how they
        /// sit in memory behind the pointer given to _SPIInit; reordering them changes what the
        /// native side reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SPIPinConfiguration
        {
            public uint ClkSodimmPin;
            public uint MOSISodimmPin;
            public uint MISOSodimmPin;
            public uint CS0SodimmPin;
            public uint CS1SodimmPin;
            public uint CS2SodimmPin;
            public uint CS3SodimmPin;
        }

        [DllImport("SPILib.dll", EntryPoint = "SPIDeinit")]
        public static extern void SPIDeinit(uint spiChannel);

        /// <summary>
        /// Both buffers must hold numberOfFrames uint frames each.
        /// </summary>
        [DllImport("SPILib.dll", EntryPoint = "SPIReadWritePolling")]
        private static extern unsafe uint _SPIReadWritePolling(uint spiChannel, uint* rxBuffer, uint* txBuffer, uint numberOfFrames, uint chipSelectID);

        [DllImport("SPILib.dll", EntryPoint = "SPIWritePolling")]
        private static extern unsafe uint _SPIWritePolling(uint spiChannel, uint* buffer, uint numberOfFrames, uint chipSelectID);

        public enum SPIMode
        {
            SPI_MODE_0 = 0,
            SPI_MODE_1 = 1,
            SPI_MODE_2 = 2,
            SPI_MODE_3 = 3
        }

        unsafe public static Version GetVersion()
        {
            try
            {
                uint v1, v2, v3;
                SPIGetLibVersion(&v1, &v2, &v3);
                return new Version((int)v1, (int)v2, (int)v3);
            }
            catch
            {
                return new Version(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Passes a null pin configuration; a nonzero native result becomes true.
        /// </summary>
        unsafe static public bool SPIInit(uint spiChannel, uint dataBits, uint clockFrequency, bool isSlave, SPIMode mode)
        {
            return (_SPIInit(spiChannel, dataBits, clockFrequency, (uint)(isSlave ? 1 : 0), (uint)mode, (void*)null) != 0);

        }

        unsafe static public bool SPIInit(uint spiChannel, uint dataBits, uint clockFrequency, bool isSlave, SPIMode mode, SPIPinConfiguration PinConfiguration)
        {
            // PinConfiguration is a by-value parameter held on the stack, so its address can be
            // taken without a fixed block.
            return (_SPIInit(spiChannel, dataBits, clockFrequency, (uint)(isSlave ? 1 : 0), (uint)mode, (void*)&PinConfiguration) != 0);
        }

        /// <summary>
        /// rxBuffer is created here with numberOfFrames entries, and txBuffer must have at least
        /// that many; with zero frames or an empty txBuffer, &amp;rxBuffer[0] or &amp;txBuffer[0]
        /// throws before the native call.
        /// </summary>
        unsafe static public uint SPIReadWritePolling(uint spiChannel,out uint[] rxBuffer, uint[] txBuffer, uint numberOfFrames, uint chipSelectID)
        {
            rxBuffer = new uint[numberOfFrames];
            uint ret;
            // fixed pins both arrays so the garbage collector cannot move them while native code
            // reads and writes through the pointers.
            fixed (uint* rxBuffer_fixed = &rxBuffer[0], txBuffer_fixed = &txBuffer[0])
            {
                ret = _SPIReadWritePolling(spiChannel, rxBuffer_fixed, txBuffer_fixed, numberOfFrames, chipSelectID);
            }
            return ret;
        }

        unsafe static public uint SPIWritePolling(uint spiChannel, uint[] txBuffer, uint numberOfFrames, uint chipSelectID)
        {
            uint ret;
            fixed (uint* txBuffer_fixed = &txBuffer[0])
            {
                ret = _SPIWritePolling(spiChannel, txBuffer_fixed, numberOfFrames, chipSelectID);
            }
            return ret;
        }
    }

    public class ColibriSPI
    {
        public uint SPIChannel;
        public uint chipSelectID;
        /// <summary>
        /// When true, every call goes through the spi handle and SPIChannel stays 0.
        /// </summary>
        public bool useTDXLib;
        IntPtr TdxLib_SPIHdl;
        /// <summary>
        /// Unmanaged buffers created in SPIInit and replaced with larger ones by
        /// SPIReadWritePolling.
        /// </summary>
        IntPtr UnMng_RxBuffer;
        IntPtr UnMng_TxBuffer;

        /// <summary>
        /// The family fixes the route, e.g. T20 selects native channel 4, and both TdxLib families
        /// select the handle path; any other family throws.
        /// </summary>
        public ColibriSPI(ColibriFamily Family)
        {
            chipSelectID = 0;
            switch (Family)
            {
                case ColibriFamily.PXA270: SPIChannel = 1; break;
                case ColibriFamily.T20: SPIChannel = 4; break;
                case ColibriFamily.TdxLib_iMX6: useTDXLib = true; break;
                case ColibriFamily.TdxLib_T20: useTDXLib = true; break;
                default: throw new NotImplementedException("SPI: Unkn CPU");
            }
        }

        /// <summary>
        /// dataBits and isSlave are used only on the native path, since the TdxLib path always sets
        /// 8 bits per word; both paths run at the same 100 kHz, given as 100000 Hz there and as 100
        /// kHz natively.
        /// </summary>
        public bool SPIInit(uint dataBits, bool isSlave, ColibriSPILib.SPIMode mode)
        {
            uint desiredBitRate;
            TdxCommon.ParamStorageType paramStorageType;
            bool suc = true;

            if (useTDXLib)
            {
                paramStorageType = TdxCommon.ParamStorageType.StoreVolatile;
                desiredBitRate = 100000;

                // The handle comes first because every configuration call and Spi_Open use it, and
                // Spi_Open comes after all settings.
                TdxLib_SPIHdl = spi.Spi_Init("SPI1");

                gpio.uIo CLK_MAPPING = new gpio.uIo(88, 32);
                gpio.uIo MOSI_MAPPING = new gpio.uIo(92, 32);
                gpio.uIo MISO_MAPPING = new gpio.uIo(90, 32);
                gpio.uIo CS_MAPPING = new gpio.uIo(0, 32);

                // suc &= folds each result in, so one failed setting makes SPIInit return false
                // while the remaining settings are still applied.
                suc &= spi.Spi_SetConfigInt(TdxLib_SPIHdl, "SpiMode", (uint)mode, paramStorageType);
                suc &= spi.Spi_SetConfigInt(TdxLib_SPIHdl, "BitRateHz", desiredBitRate, paramStorageType);
                suc &= spi.Spi_SetConfigInt(TdxLib_SPIHdl, "BitsPerWord", 8, paramStorageType);

                if (ActualBaseBoard.ActBaseBoard.GetKernelInfo.Family == ColibriFamily.TdxLib_T20)
                {
                    suc &= spi.Spi_SetConfigInt(TdxLib_SPIHdl, "WaitMethod", 1, paramStorageType);
                }

                if (ActualBaseBoard.ActBaseBoard.GetKernelInfo.Family == ColibriFamily.TdxLib_iMX6)
                {
                    suc &= spi.Spi_SetConfigInt(TdxLib_SPIHdl, "PackedMode", 0, paramStorageType);
                }

                suc &= spi.Spi_SetConfigInt(TdxLib_SPIHdl, "ioClk", CLK_MAPPING.GenericDefinition, paramStorageType);
                suc &= spi.Spi_SetConfigInt(TdxLib_SPIHdl, "ioMOSI", MOSI_MAPPING.GenericDefinition, paramStorageType);
                suc &= spi.Spi_SetConfigInt(TdxLib_SPIHdl, "ioMISO", MISO_MAPPING.GenericDefinition, paramStorageType);
                suc &= spi.Spi_SetConfigInt(TdxLib_SPIHdl, "ioCS", CS_MAPPING.GenericDefinition, paramStorageType);

                spi.Spi_Open(TdxLib_SPIHdl);

                // 64 bytes hold 16 four-byte frames.
                UnMng_RxBuffer = Marshal.AllocHGlobal(64);
                UnMng_TxBuffer = Marshal.AllocHGlobal(64);

                return (suc);
            }
            desiredBitRate = 100; //in kHz

            ColibriSPILib.SPIPinConfiguration ColibriSPIPinConfiguration;
            ColibriSPIPinConfiguration.ClkSodimmPin = 88;
            ColibriSPIPinConfiguration.MISOSodimmPin = 90;
            ColibriSPIPinConfiguration.MOSISodimmPin = 92;
            ColibriSPIPinConfiguration.CS0SodimmPin = 0xFFFFFFFF;
            ColibriSPIPinConfiguration.CS1SodimmPin = 0xFFFFFFFF;
            ColibriSPIPinConfiguration.CS2SodimmPin = 0xFFFFFFFF;
            ColibriSPIPinConfiguration.CS3SodimmPin = 0xFFFFFFFF;

            bool ret = ColibriSPILib.SPIInit(SPIChannel, dataBits, desiredBitRate, isSlave, mode, ColibriSPIPinConfiguration);

            return (ret);
        }

        public void SPIDeinit()
        {
            if (useTDXLib)
            {
                spi.Spi_Deinit(TdxLib_SPIHdl);
            }
            else
                ColibriSPILib.SPIDeinit(SPIChannel);
        }

        /// <summary>
        /// On the TdxLib path, frames are copied into the unmanaged tx buffer, exchanged, and read
        /// back from the rx buffer, and 0 is returned on success; the native path returns the
        /// library's own value.
        /// </summary>
        public uint SPIReadWritePolling(out uint[] rxBuffer, uint[] txBuffer, uint numberOfFrames)
        {
            if (useTDXLib)
            {

                try
                {
                    // More than 16 frames gets new buffers sized numberOfFrames * 4 bytes, e.g. 20
                    // frames gives 80 bytes; each new block is allocated before the old one is
                    // freed, so a failed allocation leaves the field on a valid buffer.
                    if (numberOfFrames > 16)
                    {
                        IntPtr grownTx = Marshal.AllocHGlobal((int)(numberOfFrames * 4));
                        Marshal.FreeHGlobal(UnMng_TxBuffer);
                        UnMng_TxBuffer = grownTx;
                        IntPtr grownRx = Marshal.AllocHGlobal((int)(numberOfFrames * 4));
                        Marshal.FreeHGlobal(UnMng_RxBuffer);
                        UnMng_RxBuffer = grownRx;
                    }
                    for (Int32 I = 0; I < numberOfFrames; I++)
                    {
                        // Each frame takes four bytes in the unmanaged buffer, so frame 3
                        // goes at offset 12; the 64-byte buffers hold 16 frames and are enlarged for more.
                        Marshal.WriteInt32(UnMng_TxBuffer, (I * 4), (Int32)txBuffer[I]);
                    }

                    spi.Spi_ReadWrite(TdxLib_SPIHdl, UnMng_RxBuffer, UnMng_TxBuffer, numberOfFrames);

                    // Only the low 8 bits of each received word are kept, matching the 8 bits per
                    // word set in SPIInit, e.g. 0x1234 gives 0x34.
                    rxBuffer = new uint[numberOfFrames];
                    for (Int32 I = 0; I < numberOfFrames; I++)
                    {
                        rxBuffer[I] = (uint)(Marshal.ReadInt32(UnMng_RxBuffer, (I * 4)) & 0xFF);
                    }
                    return (0);
                }
                catch (Exception)
                {
                    // An exception goes on to the caller, as on the native path, instead of a
                    // return of 0 with made-up data.
                    throw;
                }
            }
            else
            {
                return (ColibriSPILib.SPIReadWritePolling(SPIChannel, out rxBuffer, txBuffer, numberOfFrames, chipSelectID));
            }

        }

        /// <summary>
        /// Writing is a full read-write transfer whose received frames are discarded, so it takes
        /// the same path, buffer growth and return value as SPIReadWritePolling.
        /// </summary>
        public uint SPIWritePolling(uint[] txBuffer, uint numberOfFrames)
        {
            uint[] Dummy;
            return (this.SPIReadWritePolling(out Dummy, txBuffer, numberOfFrames));
        }
    }

}
