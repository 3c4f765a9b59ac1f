using System;
using System.Linq;
using System.Text;
using System.IO.Ports;

/// <summary>
/// SerialPort für Irq check aufgebohrt.
/// ReadByte und ReadExisting die ungefragt aufgerufene Routinen um die empfangenen Zeichen zu prüfen.
/// Checkbyte INterruptBarbeitung nach nicht empfangenen Bytes.
/// 
/// </summary>
namespace Peldetix.Library.CE.SerialPort.WR
{
    /// <summary>
    /// Wraps the serial port so that every received byte also runs through the interrupt-code
    /// checks of the mux units and the stations.
    /// </summary>
    public class SerP
    {

        public System.IO.Ports.SerialPort _Port;
        StringBuilder sb = new StringBuilder(); 

        public SerP(System.IO.Ports.SerialPort port)
        {
            _Port = port;
        }

        [Obsolete("jjj",true)]
        public void Close()
        {
            _Port.Close();

        }
        
        /// <summary>
        /// Byte aus RX buffer entfernen und prüfen ob Int dafür benötigt wird
        /// </summary>
        public int ReadByte()
        {
            // ReadByte of the port returns -1 only at end of stream; the cast to byte would then
            // pass 0xFF to the checks and the log.
            int c =  _Port.ReadByte();
            CheckByte((byte)c);
            WrMuxLog.LogBuffer(true, (byte)c);
     
            return c;
        }

        /// <summary>
        /// alle Bytes aus RX buffer entfernen und prüfen ob Interrupt dafür benötigt wird
        /// </summary>
        public string ReadExisting()
        {
            // The builder is shared across calls, so each call starts by emptying it; the returned
            // string is a copy.
            sb.Length = 0;
            
            while (_Port.BytesToRead > 0)
            {
                int irx = _Port.ReadByte();
                if (irx== -1) continue;
                // Bytes 0x81..0xBF are treated as interrupt codes: they go to the checks and are
                // kept out of the returned text. 0x80 and bytes above 0xBF end up in the text.
                if (irx > 0x80 && irx <= 0xBf)
                {
                    CheckByte((byte)irx);
                    WrMuxLog.LogBuffer(true, (byte)irx);
                }
                else
                {
                    // Zeichen
                    sb.Append((char)irx);
                    WrMuxLog.LogBuffer(true, (byte)irx);
                }
            }


            // WrMux hat mehr als 128 Zeichen in der Antwort, die Fehlermeldungen sind mit Bit7 gesetzt.
            return sb.ToString();
        }

        public int BytesToRead {
            get { return _Port.BytesToRead; }
        }

        public int BytesToWrite
        {
            get { return _Port.BytesToWrite; }
        }

        public void Write(byte[] buffer)
        {
            // The whole buffer is written in one call and logged as sent data.
            _Port.Write(buffer, 0, buffer.Length);
            WrMuxLog.LogBuffer(false, buffer);
        }

        public void DiscardOutBuffer()
        {
            _Port.DiscardOutBuffer();
        }  
     
        private void CheckByte(byte b)
        {
            // Mux protect tracking runs first, then the station state machines, for the same byte.
            WRMUX.CheckIntCode((eAdrCmdWR)b);
            WRxx.AllCheckIntCode((eAdrCmdWR)b);
        }

        /// <summary>
      /// Bei länger laufenden Task die Buffer am Port leeren muss das Bittelino Library informieren.
      /// </summary>
        public void CheckByte()
        {
            // Feeds "no code" into both checks so that time-based logic (protect counters, contact
            // timeout) keeps running while no bytes arrive.
            WRMUX.CheckIntCode(eAdrCmdWR.ndef);
            WRxx.AllCheckIntCode(eAdrCmdWR.ndef);
        }

   } 
}
