/*
 * Programs the user flash of an ACS board from an Intel hex file over the device's serial link,
 * and sends progress and errors as text through the Notification event. The constructor takes the
 * shared DeviceControlDev instance and builds a P15_ACS on it, with the port's NewLine set to
 * carriage return only while P15_ACS is built. DoFirmwareUpdate first asks the device to enter
 * update mode, and only then runs FirmUpdate. FirmUpdate loads the file, erases and writes the
 * user range block by block, erases and rewrites the first page with two patched bytes, and resets
 * the device. Each block write is retried once after a recovery call.
 */
using System;
using System.IO.Ports;
using Peldetix.Library.CTD.Devices;
using System.Threading;

namespace Peldetix.Library.CTD.AcsFirmware
{
    /// <summary>
    /// Carries the text built by Info, e.g. "Info:Prog Block 0C00".
    /// </summary>
    public class EventArgsPic32:EventArgs
    {
        public string Message;
        public EventArgsPic32(string msg)
        {
            Message = msg;
        }
    }

    public class Pic32_Prog
    {

    }

    public class Pic32_HexFileProgrammer:IDisposable
    {
        /// <summary>
        /// Word addresses of the user area. FirmUpdate steps through it in blocks of writeSize / 2
        /// = 0x80 words, which gives 308 blocks from 0x0C00 up to 0xA580.
        /// </summary>
        private const UInt16 userStartAdr = 0xC00;
        private const UInt16 userStopAdd = 0xA5FE;
        private const UInt16 pageSizeWord = 0x200;
        private const UInt16 writeSize = 0x100;
        private const UInt16 bootStartAdd = 0x400;

        private P15_ACS m_P15_ACS;


        public event EventHandler<EventArgsPic32> Notification;

        /// <summary>
        /// Formats the message as "category:text". Does nothing when no handler is subscribed.
        /// </summary>
        public void Info(string kat, string s)
        {
            if (Notification != null)
            {
                Notification(this, new EventArgsPic32(String.Format("{0}:{1}", kat, s)));
            }
        }
        public Pic32_HexFileProgrammer()
        {
            // The NewLine change covers only the construction of P15_ACS. The previous value is
            // put back afterwards so other users of the shared port keep their line ending.
            DeviceControlDev dcd = DeviceControlDev.GetInstance();
            String tmp = dcd._Drv.SerPort.SerPort.NewLine;
            dcd._Drv.SerPort.SerPort.NewLine = "\r";
            m_P15_ACS = new P15_ACS(dcd);
            dcd._Drv.SerPort.SerPort.NewLine = tmp;
        }
        /// <summary>
        /// Releases the P15_ACS created in the constructor.
        /// </summary>
        public void Dispose()
        {
            m_P15_ACS.Dispose();
        }


        public void DoFirmwareUpdate(string ACSFirmwareFile)
        {
            try
            {
                string s = "";
                // The device's reply is written to s and reported before programming starts. A
                // false result skips programming without any message.
                if (m_P15_ACS.FirmWareUpdate(ref s))
                {
                    Info("Info",s);
                    FirmUpdate(ACSFirmwareFile);
                }
            }
            catch (Exception ex)
            {
                // Any exception from programming ends up here. The five-second sleep blocks the
                // calling thread after the error is reported.
                Info("Error", ex.Message);
                Thread.Sleep(5000);
            }
        }

        private void ProgrammBlock(IntelHexFileData data,UInt32 Block)
        {
            // Block is a word address while GetBlock takes a byte address, so block 0x0C80 reads
            // from byte 0x1900. A null block is skipped with no write and no message.
            byte[] content = data.GetBlock(Block * 2, false);
            if (content == null)
            {
                return;
            }
            try
            {
                m_P15_ACS.SendBuffer(content);
                m_P15_ACS.WriteBuffer((UInt16)Block);
            }
            catch
            {
                // If the send or the write fails, the block is retried once after ACSRecover. A
                // second failure propagates to FirmUpdate.
                Info("Info", string.Format("ReProg Block {0:X04}", Block));
                m_P15_ACS.ACSRecover();
                m_P15_ACS.SendBuffer(content);
                m_P15_ACS.WriteBuffer((UInt16)Block);
            }

            Info("Info", string.Format("Prog Block {0:X04}", Block));
 
        }

        /// <summary>
        /// Update der Firmware im Device
        /// </summary>
        private void FirmUpdate(string file)
        {
            IntelHexFileData dataFlashBuffer = new IntelHexFileData();
            string ret = dataFlashBuffer.FillBufferWithHexFile(file);
            if (ret == "")
            {
                Info("Info",string.Format("Hexfile {0} loaded", file));
            }
            else
            {
                Info("Error",ret);
                return;
            }


            Info("Info", string.Format("Erase {0:X04}:{1:X04}", userStartAdr, userStopAdd));
            // The whole user range is erased in pages of pageSizeWord before any block is written.
            m_P15_ACS.UserCodeErase(userStartAdr, userStopAdd, pageSizeWord);
            for (UInt32 Block = userStartAdr; Block < userStopAdd; Block += writeSize / 2)
            {
                ProgrammBlock(dataFlashBuffer, Block);
            }
            try
            {
                Info("Info", string.Format("Erase {0:X04}:{1:X04}", 0,1));
                m_P15_ACS.FirstPageErase();
                dataFlashBuffer.SetValue(0u, 0x00);
                dataFlashBuffer.SetValue(1u, 0x04);
                // The first page is written after the user range: 0x200 words in four blocks at
                // 0x000, 0x080, 0x100 and 0x180. Bytes 0 and 1 of the loaded data are overwritten
                // after the erase.
                for (UInt32 Block = 0; Block < pageSizeWord; Block += writeSize / 2)
                {
                    ProgrammBlock(dataFlashBuffer, Block);
                }
            }
            catch
            {
                // If the first page still fails after the block retries, its erase, patch and
                // write run once more. A further failure goes to DoFirmwareUpdate.
                Info("Info", string.Format("ReErase {0:X04}:{1:X04}", 0,1));
                m_P15_ACS.FirstPageErase();
                dataFlashBuffer.SetValue(0u, 0x00);
                dataFlashBuffer.SetValue(1u, 0x04);
                for (UInt32 Block = 0; Block < pageSizeWord; Block += writeSize / 2)
                {
                    ProgrammBlock(dataFlashBuffer, Block);
                }
            }
            Info("Info","ACS RESET");
            // Reports the text returned by Reset.
            Info("Info", m_P15_ACS.Reset());
        }
    }
    
}
