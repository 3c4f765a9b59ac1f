/*
 * A thin wrapper implements ISerialPortProvider by forwarding each instance property and method
 * unchanged to the provider given to the constructor. Serial code can be written against this
 * class while the provider decides how the port is driven. It adds no state, checks or buffering
 * of its own. Only the two static members do not forward: GetSerialPortList throws
 * NotImplementedException, and Wait blocks the calling thread.
 */
using System;

namespace Peldetix.Library.CE.SerialPort
{
    public class SerialPort : Peldetix.Library.CE.SerialPort.ISerialPortProvider
    {
        /// <summary>
        /// Being readonly fixes it after construction, but as a public field it lets callers reach
        /// the provider directly, bypassing the wrapper.
        /// </summary>
        public readonly Peldetix.Library.CE.SerialPort.ISerialPortProvider _provider;            

        /// <summary>
        /// The provider is stored without a null check, so a null provider fails with
        /// NullReferenceException at the first member used, not here.
        /// </summary>
        public SerialPort(ISerialPortProvider Provider)
        {
            _provider = Provider;
        }
        /// <summary>
        /// Exposes the provider's underlying System.IO.Ports.SerialPort, so callers can act on the
        /// port outside this wrapper.
        /// </summary>
        public System.IO.Ports.SerialPort SerPort
        { get { return _provider.SerPort; } }

        public int BaudRate
        {
            get { return _provider.BaudRate; }
            set { _provider.BaudRate = value; }
        }

        /// <summary>
        /// Break, DTR, Handshake, InBufferSize, InfraRed, Parity and RTS are write-only here, and
        /// their current state cannot be read back through this class.
        /// </summary>
        public bool Break
        { set { _provider.Break = value; } }

        public int ComPort
        {
            get { return _provider.ComPort; }
            set { _provider.ComPort = value; }
        }

        /// <summary>
        /// CTS, DCD, DSR and RI are read-only line states fetched from the provider on each access.
        /// </summary>
        public bool CTS
        { get { return _provider.CTS; } }

        public int DataBits
        {
            get { return _provider.DataBits; }
            set { _provider.DataBits = value; }
        }

        public bool DCD
        { get { return _provider.DCD; } }

        public bool DSR
        { get { return _provider.DSR; } }

        public bool DTR
        { set { _provider.DTR = value; } }

        public bool Enabled
        {
            get { return _provider.Enabled; }
            set { _provider.Enabled = value; }
        }

        public string EndTrigger
        {
            get { return _provider.EndTrigger; }
            set { _provider.EndTrigger = value; }
        }

        public System.IO.Ports.Handshake Handshake
        { set { _provider.Handshake = value; } }

        public int InBufferCount
        { get { return _provider.InBufferCount; } }

        public int OutBufferCount
        { get { return _provider.OutBufferCount; } }

        public int InBufferSize
        { set { _provider.InBufferSize = value; } }

        public bool InfraRed
        { set { _provider.InfraRed = value; } }

        public System.IO.Ports.Parity Parity
        { set { _provider.Parity = value; } }

        public bool RI
        { get { return _provider.RI; } }

        public bool RTS
        { set { _provider.RTS = value; } }

        public string StartTrigger
        {
            get { return _provider.StartTrigger; }
            set { _provider.StartTrigger = value; }
        }

        public System.IO.Ports.StopBits StopBits
        {
            get { return _provider.StopBits; }
            set { _provider.StopBits = value; }
        }

        public int Timeout
        {
            get { return _provider.Timeout; }
            set { _provider.Timeout = value; }
        }


        public void ClearBuffers()
        { _provider.ClearBuffers(); }
        
        public void ClearInBuffer()
        { _provider.ClearInBuffer(); }
        
        public void ClearOutBuffer()
        { _provider.ClearOutBuffer(); }
        
        public void Close()
        { _provider.Close(); }
        
        /// <summary>
        /// All three Open overloads return the provider's bool unchanged; how the parameterless
        /// form picks a port and baud rate is left to the provider.
        /// </summary>
        public bool Open(int ComPort)
        { return _provider.Open(ComPort); }
        
        public bool Open(int ComPort, int BaudRate)
        { return _provider.Open(ComPort, BaudRate); }
        
        public bool Open()
        { return _provider.Open(); }
        
        public string Read()
        { return _provider.Read(); }
        
        public string Read(int Timeout)
        { return _provider.Read(Timeout); }
        
        public string Read(int BufferSize, int Timeout)
        { return _provider.Read(BufferSize, Timeout); }
        
        public string ReadLineCR(int Timeout)
        { return _provider.ReadLineCR(Timeout); }
        
        public string ReadLineCRLF(int Timeout)
        { return _provider.ReadLineCRLF(Timeout); }
        
        public string ReadLineLF(int Timeout)
        { return _provider.ReadLineLF(Timeout); }
        
        /// <summary>
        /// Terminator and length handling for this and ReadLineTRLimited happen entirely in the
        /// provider, and arguments pass through as given.
        /// </summary>
        public string ReadLineTR(char TerminatorFrom, char TerminatorTo, int Timeout)
        { return _provider.ReadLineTR(TerminatorFrom, TerminatorTo, Timeout); }
        
        public string ReadLineTRLimited(char TerminatorFrom, char TerminatorTo, int Timeout, int MaxChar)
        { return _provider.ReadLineTRLimited(TerminatorFrom, TerminatorTo, Timeout, MaxChar); }
        
        public int Write(byte Data)
        { return _provider.Write(Data); }
        
        /// <summary>
        /// Format and DataArgs are handed to the provider as they are and not formatted here.
        /// </summary>
        public int Write(string Format, params object[] DataArgs)
        { return _provider.Write(Format, DataArgs); }
        
        public int Write(string Data)
        { return _provider.Write(Data); }
        
        public static byte[] GetSerialPortList()
        { throw new NotImplementedException("SerialPort.GetSerialPortList()"); }
        
        /// <summary>
        /// Thread.Sleep blocks the caller; 0 only yields the time slice and -1 waits indefinitely.
        /// </summary>
        public static void Wait(int Milliseconds)
        {
            System.Threading.Thread.Sleep(Milliseconds);
        }
    }
}
