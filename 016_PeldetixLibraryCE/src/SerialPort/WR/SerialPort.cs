/*
 * Implements ISerialPortProvider by forwarding each member to a provider passed in at
 * construction, so the serial implementation can be swapped without changing callers. Neither the
 * constructor nor any member checks the provider, so a null one fails on first use. EndTrigger is
 * kept locally and SerPort returns null; every other instance member passes straight through. The
 * static helpers delegate to SerialNET.Port and Thread.Sleep and need no instance.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;

namespace Peldetix.Library.CE.SerialPort.WR
{
    public class SerialPort : ISerialPortProvider
    {
        /// <summary>
        /// Public and readonly: callers can reach the provider directly, but it cannot be replaced
        /// after construction.
        /// </summary>
        public readonly ISerialPortProvider _provider;

        /// <summary>
        /// Exposes no underlying System.IO.Ports.SerialPort; the getter returns null.
        /// </summary>
        public System.IO.Ports.SerialPort SerPort
        {
            get { return null; }
        }

        public Int32 BaudRate
        {
            get { return _provider.BaudRate; }
            set { _provider.BaudRate = value; }
        }

        /// <summary>
        /// Break, DTR, Handshake, InBufferSize, InfraRed, Parity and RTS are write-only here, so
        /// their current values cannot be read back through this class.
        /// </summary>
        public Boolean Break
        {
            set { _provider.Break = value; }
        }

        public int ComPort
        {
            get { return _provider.ComPort; }
            set { _provider.ComPort = value; }
        }

        public bool CTS
        {
            get { return _provider.CTS; }
        }

        public Int32 DataBits
        {
            get { return _provider.DataBits; }
            set { _provider.DataBits = value; }
        }

        public bool DCD
        {
            get { return _provider.DCD; }
        }

        public bool DSR
        {
            get { return _provider.DSR; }
        }

        public bool DTR
        {
            set { _provider.DTR = value; }
        }

        public bool Enabled
        {
            get { return _provider.Enabled; }
            set { _provider.Enabled = value; }
        }

        public Handshake Handshake
        {
            set { _provider.Handshake = value; }
        }

        public int InBufferCount
        {
            get { return _provider.InBufferCount; }
        }

        public int OutBufferCount
        {
            get { return _provider.OutBufferCount; }
        }

        public int InBufferSize
        {
            set { _provider.InBufferSize = value; }
        }

        public bool InfraRed
        {
            set { _provider.InfraRed = value; }
        }

        public Parity Parity
        {
            set { _provider.Parity = value; }
        }

        public bool RI
        {
            get { return _provider.RI; }
        }

        public bool RTS
        {
            set { _provider.RTS = value; }
        }

        public string StartTrigger
        {
            get { return _provider.StartTrigger; }
            set { _provider.StartTrigger = value; }
        }
        
        /// <summary>
        /// An auto-property stored on this object and not forwarded, so a value set here does not
        /// reach the provider.
        /// </summary>
        public string EndTrigger { get; set; }

        public StopBits StopBits
        {
            get { return _provider.StopBits; }
            set { _provider.StopBits = value; }
        }

        public Int32 Timeout
        {
            get { return _provider.Timeout; }
            set { _provider.Timeout = value; }
        }

        /// <summary>
        /// The provider is stored as given; all behaviour, including exceptions, comes from it.
        /// </summary>
        public SerialPort(ISerialPortProvider Provider)
        {
            _provider = Provider;
        }

        public void ClearBuffers()
        {
            _provider.ClearBuffers();
        }

        public void ClearInBuffer()
        {
            _provider.ClearInBuffer();
        }

        public void ClearOutBuffer()
        {
            _provider.ClearOutBuffer();
        }

        public void Close()
        {
            _provider.Close();
        }

        /// <summary>
        /// Each Open overload returns the provider's result unchanged; the int arguments are passed
        /// on without range checks.
        /// </summary>
        public bool Open(int ComPort)
        {
            return _provider.Open(ComPort);
        }

        public bool Open(int ComPort, int BaudRate)
        {
            return _provider.Open(ComPort, BaudRate);
        }

        public bool Open()
        {
            return _provider.Open();
        }

        public string Read()
        {
            return _provider.Read();
        }

        public string Read(int Timeout)
        {
            return _provider.Read(Timeout);
        }

        public string Read(int BufferSize, int Timeout)
        {
            return _provider.Read(BufferSize, Timeout);
        }

        public string ReadLineCR(int Timeout)
        {
            return _provider.ReadLineCR(Timeout);
        }

        public string ReadLineCRLF(int Timeout)
        {
            return _provider.ReadLineCRLF(Timeout);
        }

        public string ReadLineLF(int Timeout)
        {
            return _provider.ReadLineLF(Timeout);
        }

        /// <summary>
        /// The terminator pair and the timeout are handed to the provider, which decides how a line
        /// is delimited.
        /// </summary>
        public string ReadLineTR(char TerminatorFrom, char TerminatorTo, int Timeout)
        {
            return _provider.ReadLineTR(TerminatorFrom, TerminatorTo, Timeout);
        }

        /// <summary>
        /// MaxChar is forwarded as the provider's limit on how many characters are read.
        /// </summary>
        public string ReadLineTRLimited(char TerminatorFrom, char TerminatorTo, int Timeout, int MaxChar)
        {
            return _provider.ReadLineTRLimited(TerminatorFrom, TerminatorTo, Timeout, MaxChar);
        }

        /// <summary>
        /// Returns whatever count or status the provider reports for the write.
        /// </summary>
        public Int32 Write(byte Data)
        {
            return _provider.Write(Data);
        }

        /// <summary>
        /// The format string and arguments are passed on unformatted; the provider performs the
        /// formatting.
        /// </summary>
        public Int32 Write(string Format, params object[] DataArgs)
        {
            return _provider.Write(Format, DataArgs);
        }

        public Int32 Write(string Data)
        {
            return _provider.Write(Data);
        }

        /// <summary>
        /// Static, so the port list can be read without constructing an instance or having a
        /// provider.
        /// </summary>
        public static byte[] GetSerialPortList()
        {
            return SerialNET.Port.List;
        }

        public static string ByteArrayToString(byte[] Data)
        {
            return SerialNET.Port.ByteArrayToString(Data);
        }

        public static byte[] StringToByteArray(string Data)
        {
            return SerialNET.Port.StringToByteArray(Data);
        }

        public static void Wait(Int32 Milliseconds)
        {
            // Blocks the calling thread for the given time; on a UI thread the interface freezes
            // for that long.
            Thread.Sleep(Milliseconds);
        }
    }
}
