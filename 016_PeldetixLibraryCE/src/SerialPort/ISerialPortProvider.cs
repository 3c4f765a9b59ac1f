/*
 * Declares the settings, line states, open and close calls, buffer clearing, reads and writes that
 * each provider implements, so a caller can swap a framework port, a message queue or a SerialNETT
 * port without changing its own code. Break, DTR, RTS, Handshake, Parity, InfraRed and
 * InBufferSize are write-only, so their current value cannot be read back through this interface.
 */
using System;
using System.IO.Ports;

namespace Peldetix.Library.CE.SerialPort
{
    /// <summary>
    /// Schnittstelle eines seriellen Ports. SerialPort und SerialPort.WR.SerialPort reichen jeden
    /// Aufruf an einen Provider weiter (SerialPortNativeProvider, SerialPortMessageProvider,
    /// WR.SerialPortStandardProvider, WR.SerialPortOptimizedProvider, WR.SerialPortWRMUXProvider).
    /// </summary>
    public interface ISerialPortProvider
    {
        /// <summary>Der Port des Frameworks, falls der Provider einen verwendet, sonst null.</summary>
        System.IO.Ports.SerialPort SerPort { get; }

        int BaudRate { get; set; }
        bool Break { set; }
        int ComPort { get; set; }
        bool CTS { get; }
        int DataBits { get; set; }
        bool DCD { get; }
        bool DSR { get; }
        bool DTR { set; }
        bool Enabled { get; set; }
        string EndTrigger { get; set; }
        Handshake Handshake { set; }
        /// <summary>
        /// What is counted depends on the provider: SerialPortNativeProvider counts waiting bytes
        /// and SerialPortMessageProvider counts queued whole messages.
        /// </summary>
        int InBufferCount { get; }
        int OutBufferCount { get; }
        int InBufferSize { set; }
        bool InfraRed { set; }
        Parity Parity { set; }
        bool RI { get; }
        bool RTS { set; }
        string StartTrigger { get; set; }
        StopBits StopBits { get; set; }
        int Timeout { get; set; }

        void ClearBuffers();
        void ClearInBuffer();
        void ClearOutBuffer();
        void Close();
        bool Open();
        bool Open(int ComPort);
        bool Open(int ComPort, int BaudRate);
        /// <summary>
        /// Timeouts are in milliseconds, and the native, message and WR optimized providers return
        /// an empty string rather than null when nothing arrives in time.
        /// </summary>
        string Read();
        string Read(int Timeout);
        string Read(int BufferSize, int Timeout);
        string ReadLineCR(int Timeout);
        string ReadLineCRLF(int Timeout);
        string ReadLineLF(int Timeout);
        string ReadLineTR(char TerminatorFrom, char TerminatorTo, int Timeout);
        string ReadLineTRLimited(char TerminatorFrom, char TerminatorTo, int Timeout, int MaxChar);
        int Write(byte Data);
        int Write(string Format, params object[] DataArgs);
        int Write(string Data);
    }
}
