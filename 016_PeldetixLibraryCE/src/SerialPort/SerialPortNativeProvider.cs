/*
 * Wraps one System.IO.Ports.SerialPort and implements each member directly on it. Settings pass
 * straight through, Open and Close switch the port through Enabled, and every read goes through
 * ReadChar. ReadChar polls BytesToRead until a deadline that each read call computes once from
 * Environment.TickCount, so the timeout bounds the whole call rather than each character.
 * SerialPortMessageProvider overrides the virtual members to hand out whole queued messages
 * instead. ReadLineCR, ReadLineLF and ReadLineTR end in ReadLineTRLimited, and Read() and
 * Read(int) end in Read(int, int), so they follow those overrides too.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace Peldetix.Library.CE.SerialPort
{
    /// <summary>
    /// Provider über den seriellen Port des Frameworks (System.IO.Ports.SerialPort, Name "COMn").
    /// Lesen geschieht zeichenweise bis zum Terminator oder Timeout (ms).
    /// </summary>
    public class SerialPortNativeProvider : ISerialPortProvider
    {
        /// <summary>Der Port des Frameworks.</summary>
        public System.IO.Ports.SerialPort _port;

        /// <summary>
        /// Holds the number last given to ComPort separately, because PortName is only updated
        /// while the port is closed.
        /// </summary>
        private int _comPort = 1;
        /// <summary>
        /// The read timeout in ms that Read() uses; it starts at 1000.
        /// </summary>
        private int _timeout = 1000;

        public SerialPortNativeProvider()
        {
            _port = new System.IO.Ports.SerialPort();
            _port.BaudRate = 9600;
            _port.DataBits = 8;
            _port.StopBits = StopBits.One;
            _port.Parity = Parity.None;
            // Zeichen 0..255 unverändert übertragen (wie SerialNET.SerialParser).
            _port.Encoding = Encoding.GetEncoding(28591);
            _port.PortName = "COM1";
        }

        protected ISerialPortProvider thisInstance { get { return this; } }

        #region Eigenschaften
        public System.IO.Ports.SerialPort SerPort { get { return _port; } }

        public int BaudRate
        {
            get { return _port.BaudRate; }
            set { _port.BaudRate = value; }
        }

        public bool Break
        {
            // Applied only while the port is open; on a closed port the value is silently dropped.
            set { if (_port.IsOpen) _port.BreakState = value; }
        }

        public int ComPort
        {
            get { return _comPort; }
            set
            {
                _comPort = value;
                // While the port is open only _comPort changes and the port keeps its name:
                // setting ComPort = 3 on an open COM1 leaves PortName at "COM1".
                if (!_port.IsOpen)
                    _port.PortName = "COM" + value;
            }
        }

        /// <summary>
        /// Line states read false while the port is closed, because the framework is only queried
        /// when the port is open.
        /// </summary>
        public bool CTS { get { return _port.IsOpen && _port.CtsHolding; } }

        public int DataBits
        {
            get { return _port.DataBits; }
            set { _port.DataBits = value; }
        }

        public bool DCD { get { return _port.IsOpen && _port.CDHolding; } }

        public bool DSR { get { return _port.IsOpen && _port.DsrHolding; } }

        public bool DTR
        {
            set { _port.DtrEnable = value; }
        }

        public bool Enabled
        {
            get { return _port.IsOpen; }
            set
            {
                // Opens or closes only on an actual change, so setting the current state again
                // does nothing; an exception from _port.Open is caught by Open().
                if (value && !_port.IsOpen)
                    _port.Open();
                else if (!value && _port.IsOpen)
                    _port.Close();
            }
        }

        public string EndTrigger { get; set; }

        public Handshake Handshake
        {
            set { _port.Handshake = value; }
        }

        /// <summary>
        /// Bytes waiting in the framework's receive buffer, or 0 when the port is closed.
        /// </summary>
        public virtual int InBufferCount { get { return _port.IsOpen ? _port.BytesToRead : 0; } }

        public int OutBufferCount { get { return _port.IsOpen ? _port.BytesToWrite : 0; } }

        public int InBufferSize
        {
            // ReadBufferSize can only change while the port is closed; a value set on an open port
            // is dropped.
            set { if (!_port.IsOpen) _port.ReadBufferSize = value; }
        }

        public bool InfraRed
        {
            // Has no effect on this provider.
            set { }
        }

        public Parity Parity
        {
            set { _port.Parity = value; }
        }

        /// <summary>
        /// Not read from the port; this is always false.
        /// </summary>
        public bool RI { get { return false; } }

        public bool RTS
        {
            set { _port.RtsEnable = value; }
        }

        public string StartTrigger { get; set; }

        public StopBits StopBits
        {
            get { return _port.StopBits; }
            set { _port.StopBits = value; }
        }

        public int Timeout
        {
            get { return _timeout; }
            set
            {
                _timeout = value;
                // Only the write timeout reaches the framework port, and 0 or less means writes
                // wait forever. Reads use _timeout with their own deadline, so with a timeout of 0
                // they take only bytes that are already waiting.
                _port.WriteTimeout = value > 0 ? value : System.IO.Ports.SerialPort.InfiniteTimeout;
            }
        }
        #endregion

        #region Öffnen / Schliessen
        public virtual bool Open()
        {
            try
            {
                // An exception from opening, such as a missing port, becomes false; otherwise the
                // open state is read back and returned.
                Enabled = true;
            }
            catch (Exception)
            {
                return false;
            }
            return Enabled;
        }

        public bool Open(int ComPort)
        {
            this.ComPort = ComPort;
            return Open();
        }

        public bool Open(int ComPort, int BaudRate)
        {
            // The baud rate is set first, then Open(ComPort) sets the name and opens the port.
            this.BaudRate = BaudRate;
            return Open(ComPort);
        }

        public virtual void Close()
        {
            Enabled = false;
        }

        public virtual void ClearBuffers()
        {
            ClearInBuffer();
            ClearOutBuffer();
        }

        public virtual void ClearInBuffer()
        {
            if (_port.IsOpen) _port.DiscardInBuffer();
        }

        public void ClearOutBuffer()
        {
            if (_port.IsOpen) _port.DiscardOutBuffer();
        }
        #endregion

        #region Lesen
        /// <summary>
        /// Ein Zeichen lesen; -1 wenn bis zum Ablauf von deadline (Ticks) nichts kam.
        /// </summary>
        protected virtual int ReadChar(int deadline)
        {
            // Polls every 2 ms until a byte is waiting or the deadline has passed; on a closed
            // port it simply waits out the deadline.
            while (true)
            {
                if (_port.IsOpen && _port.BytesToRead > 0)
                    return _port.ReadByte();
                // Compares the difference to the deadline rather than the raw values, so the test
                // stays correct when TickCount wraps past int.MaxValue.
                if (Environment.TickCount - deadline >= 0)
                    return -1;
                Thread.Sleep(2);
            }
        }

        public string Read()
        {
            return Read(_timeout);
        }

        public string Read(int Timeout)
        {
            return Read(0, Timeout);
        }

        /// <summary>
        /// Liest, was bis Timeout ankommt, höchstens BufferSize Zeichen (0 = alles Vorhandene);
        /// ohne Daten wird ein leerer String geliefert.
        /// </summary>
        public virtual string Read(int BufferSize, int Timeout)
        {
            StringBuilder sb = new StringBuilder();
            // Only the first character waits up to Timeout. Later calls pass the current tick as
            // the deadline, so reading stops at the first moment no byte is already buffered.
            // Example: with 5 bytes buffered and BufferSize 3, the first 3 are returned and 2 stay
            // in the port.
            int deadline = Environment.TickCount + Timeout;
            int c = ReadChar(deadline);
            while (c >= 0)
            {
                sb.Append((char)c);
                if (BufferSize > 0 && sb.Length >= BufferSize)
                    break;
                c = ReadChar(Environment.TickCount);
            }
            return sb.ToString();
        }

        public string ReadLineCR(int Timeout)
        {
            return ReadLineTR('\r', '\r', Timeout);
        }

        public string ReadLineLF(int Timeout)
        {
            return ReadLineTR('\n', '\n', Timeout);
        }

        public virtual string ReadLineCRLF(int Timeout)
        {
            StringBuilder sb = new StringBuilder();
            // The deadline covers the whole line; on timeout the characters read so far are
            // discarded and an empty string is returned.
            int deadline = Environment.TickCount + Timeout;
            while (true)
            {
                int c = ReadChar(deadline);
                if (c < 0)
                    return string.Empty;
                sb.Append((char)c);
                // Returns once the last two characters are CR then LF; a lone CR or LF stays in
                // the line and reading goes on.
                if (sb.Length >= 2 && sb[sb.Length - 2] == '\r' && sb[sb.Length - 1] == '\n')
                    return sb.ToString();
            }
        }

        public string ReadLineTR(char TerminatorFrom, char TerminatorTo, int Timeout)
        {
            // With int.MaxValue the length check in ReadLineTRLimited can never trigger.
            return ReadLineTRLimited(TerminatorFrom, TerminatorTo, Timeout, int.MaxValue);
        }

        /// <summary>
        /// Liest bis zu einem Zeichen im Bereich TerminatorFrom..TerminatorTo (einschliesslich);
        /// leerer String bei Timeout oder wenn mehr als MaxChar Zeichen kommen.
        /// </summary>
        public virtual string ReadLineTRLimited(char TerminatorFrom, char TerminatorTo, int Timeout, int MaxChar)
        {
            StringBuilder sb = new StringBuilder();
            int deadline = Environment.TickCount + Timeout;
            while (true)
            {
                int c = ReadChar(deadline);
                if (c < 0)
                    return string.Empty;
                char ch = (char)c;
                sb.Append(ch);
                // The range is inclusive and is tested before the length limit. With MaxChar 3,
                // "abc\r" is returned, but "abcd" reaches length 4 and gives an empty string.
                if (ch >= TerminatorFrom && ch <= TerminatorTo)
                    return sb.ToString();
                if (sb.Length > MaxChar)
                    return string.Empty;
            }
        }
        #endregion

        #region Schreiben
        public int Write(byte Data)
        {
            // Writes the raw byte, bypassing the port's Encoding, and always reports 1.
            _port.Write(new byte[] { Data }, 0, 1);
            return 1;
        }

        public int Write(string Format, params object[] DataArgs)
        {
            return Write(string.Format(Format, DataArgs));
        }

        public int Write(string Data)
        {
            // The string goes through _port.Encoding; the result is the character count of Data,
            // not a byte count from the port.
            _port.Write(Data);
            return Data.Length;
        }
        #endregion
    }
}
