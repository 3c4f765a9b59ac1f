/*
 * Implements the provider interface on a SerialNETT.Port, with each member except SerPort written
 * as an explicit interface implementation. The class's own code therefore calls members through
 * thisInstance, so the calls reach those implementations. Settings are mapped from the
 * System.IO.Ports enums to the SerialNET ones. Every read, plain Read included, ends in
 * ReadLineTRLimited, which polls one character at a time with Read_1Ch and sleeps 2 ms whenever
 * nothing came. No framework port is involved, so SerPort is null.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace Peldetix.Library.CE.SerialPort.WR
{
    /// <summary>
    /// Optimierter Provider über SerialNETT.Port (liest zeichenweise mit kurzem Timeout).
    /// Gegenstück zu SerialPort/SerialPortOptimizedProvider.cs (alte Schnittstelle), mit den
    /// Aufzählungen von System.IO.Ports.
    /// </summary>
    public sealed class SerialPortOptimizedProvider : SerialPortBase, ISerialPortProvider
    {
        public System.IO.Ports.SerialPort SerPort
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Serial port from SerialNET
        /// </summary>
        private SerialNETT.Port _port;

        /// <summary>
        /// Collects the characters of the current read and is shared by all reads on this instance;
        /// each ReadLineTRLimited call clears it first.
        /// </summary>
        System.Text.StringBuilder InBuffer = new System.Text.StringBuilder(128);
        #region Initialization Methods

        /// <summary>
        /// Optimized serial port based on SerialNETT.
        /// </summary>
        public SerialPortOptimizedProvider()
        {
            this.Init("YOUR_SERIALNET_LICENSE_KEY");
        }

        /// <summary>
        /// Uses the given license key for the serial library.
        /// </summary>
        public SerialPortOptimizedProvider(string LicenseKey)
        {
            this.Init(LicenseKey);
        }

        private void Init(string LicenseKey)
        {
            this._port = new SerialNETT.Port();
            // The defaults are applied through the interface setters onto the new SerialNETT.Port,
            // so the port must be created before this call.
            this.InitDefaultValues();
        }

        private void InitDefaultValues()
        {
            // Port 1, 9600 baud, 8 data bits and one stop bit; parity and handshake are not set
            // here.
            this.thisInstance.ComPort = 1;
            this.thisInstance.BaudRate = 9600;
            this.thisInstance.DataBits = 8;
            this.thisInstance.StopBits = StopBits.One;
        }
        #endregion

        ~SerialPortOptimizedProvider()
        {
            // Disposes the SerialNETT.Port when the provider is finalized.
            this._port.Dispose();
        }

        #region ISerialPortProvider Members

        int ISerialPortProvider.BaudRate
        {
            get
            {
                return this._port.BaudRate;
            }
            set
            {
                this._port.BaudRate = value;
            }
        }

        bool ISerialPortProvider.Break
        {
            set
            {
                this._port.Break = value;
            }
        }

        int ISerialPortProvider.ComPort
        {
            get
            {
                return this._port.ComPort;
            }
            set
            {
                this._port.ComPort = value;
            }
        }

        bool ISerialPortProvider.CTS
        {
            get
            {
                return this._port.CTS;
            }
        }

        int ISerialPortProvider.DataBits
        {
            get
            {
                // DataBits maps to SerialNET's ByteSize.
                return this._port.ByteSize;
            }
            set
            {
                this._port.ByteSize = value;
            }
        }

        bool ISerialPortProvider.DCD
        {
            get
            {
                return this._port.DCD;
            }
        }

        bool ISerialPortProvider.DSR
        {
            get
            {
                return this._port.DSR;
            }
        }

        bool ISerialPortProvider.DTR
        {
            set
            {
                this._port.DTR = value;
            }
        }

        bool ISerialPortProvider.Enabled
        {
            get
            {
                return this._port.Enabled;
            }
            set
            {
                this._port.Enabled = value;
            }
        }

        Handshake ISerialPortProvider.Handshake
        {
            set
            {
                // RequestToSendXOnXOff becomes plain XonXoff, so its RTS part is not carried over.
                // A value outside the four cases leaves the current handshake unchanged.
                switch (value)
                {
                    case Handshake.None:
                        this._port.Handshake = SerialNET.Handshake.None;
                        break;
                    case Handshake.RequestToSend:
                        this._port.Handshake = SerialNET.Handshake.RTS;
                        break;
                    case Handshake.XOnXOff:
                        this._port.Handshake = SerialNET.Handshake.XonXoff;
                        break;
                    case Handshake.RequestToSendXOnXOff:
                        this._port.Handshake = SerialNET.Handshake.XonXoff;
                        break;
                }
            }
        }

        int ISerialPortProvider.InBufferCount
        {
            get
            {
                return 0;
            }
        }

        int ISerialPortProvider.OutBufferCount
        {
            get
            {
                return 0;
            }
        }

        int ISerialPortProvider.InBufferSize
        {
            set
            {
                throw new NotImplementedException("The method or operation is not implemented.");
            }
        }

        bool ISerialPortProvider.InfraRed
        {
            set
            {
                this._port.InfraRed = value;
            }
        }

        Parity ISerialPortProvider.Parity
        {
            set
            {
                // Die Werte von System.IO.Ports.Parity und SerialNET.Parity stimmen überein
                // (None/No 0, Odd 1, Even 2, Mark 3, Space 4).
                this._port.Parity = (SerialNET.Parity)value;
            }
        }

        bool ISerialPortProvider.RI
        {
            get
            {
                return this._port.RI;
            }
        }

        bool ISerialPortProvider.RTS
        {
            set
            {
                this._port.RTS = value;
            }
        }

        string ISerialPortProvider.StartTrigger
        {
            get
            {
                throw new NotImplementedException("The method or operation is not implemented.");
            }
            set
            {
                throw new NotImplementedException("The method or operation is not implemented.");
            }
        }

        StopBits ISerialPortProvider.StopBits
        {
            get
            {
                // Any SerialNET value other than the three listed comes back as StopBits.None.
                switch (this._port.StopBits)
                {
                    case SerialNET.StopBits.One:
                        return StopBits.One;
                    case SerialNET.StopBits.OneAndOneHalf:
                        return StopBits.OnePointFive;
                    case SerialNET.StopBits.Two:
                        return StopBits.Two;
                }
                return StopBits.None;
            }
            set
            {
                // StopBits.None and One both become SerialNET One; only OnePointFive and Two keep
                // a matching value.
                switch (value)
                {
                    case StopBits.OnePointFive:
                        this._port.StopBits = SerialNET.StopBits.OneAndOneHalf;
                        break;
                    case StopBits.Two:
                        this._port.StopBits = SerialNET.StopBits.Two;
                        break;
                    default:
                        this._port.StopBits = SerialNET.StopBits.One;
                        break;
                }
            }
        }

        /// <summary>
        /// Only stored here; no read in this class uses it.
        /// </summary>
        string ISerialPortProvider.EndTrigger { get; set; }

        int ISerialPortProvider.Timeout
        {
            get
            {
                // Maps to SerialNETT's TimeoutWr. Reads are bounded by their own Timeout argument,
                // and Read() passes this value in.
                return this._port.TimeoutWr;
            }
            set
            {
                this._port.TimeoutWr = value;
            }
        }

        bool ISerialPortProvider.Open()
        {
            // Returns true at once when the port is already open; otherwise it reports the Enabled
            // state read back after the attempt, so the caller sees whether the port really
            // opened.
            if (this.thisInstance.Enabled)
            {
                return true;
            }
            this.thisInstance.Enabled = true;
            return this.thisInstance.Enabled;
        }

        bool ISerialPortProvider.Open(int ComPort)
        {
            this.thisInstance.ComPort = ComPort;
            return this.thisInstance.Open();
        }

        bool ISerialPortProvider.Open(int ComPort, int BaudRate)
        {
            // The baud rate is set before the port number, as in the native provider.
            this.thisInstance.BaudRate = BaudRate;
            return this.thisInstance.Open(ComPort);
        }

        void ISerialPortProvider.ClearBuffers()
        {
            this._port.Purge();
        }

        void ISerialPortProvider.ClearInBuffer()
        {
            this._port.Purge(true, false);
        }

        void ISerialPortProvider.ClearOutBuffer()
        {
            this._port.Purge(false, true);
        }

        void ISerialPortProvider.Close()
        {
            this.thisInstance.Enabled = false;
        }

        string ISerialPortProvider.Read()
        {
            // The range char.MinValue..char.MaxValue makes every character a terminator. Read
            // therefore returns the first character that arrives as a one-character string, or an
            // empty string on timeout; the limit of 128 is never reached.
            return this.thisInstance.ReadLineTRLimited(char.MinValue, char.MaxValue, this.thisInstance.Timeout, 128);
        }

        string ISerialPortProvider.Read(int Timeout)
        {
            return this.thisInstance.ReadLineTRLimited(char.MinValue, char.MaxValue, Timeout, 128);
        }

        string ISerialPortProvider.Read(int BufferSize, int Timeout)
        {
            // For the same reason BufferSize acts only as MaxChar and cannot take effect, because
            // the first character always ends the read.
            return this.thisInstance.ReadLineTRLimited(char.MinValue, char.MaxValue, Timeout, BufferSize);
        }

        string ISerialPortProvider.ReadLineCR(int Timeout)
        {
            return this.thisInstance.ReadLineTR('\r', '\r', Timeout);
        }

        string ISerialPortProvider.ReadLineLF(int Timeout)
        {
            return this.thisInstance.ReadLineTR('\n', '\n', Timeout);
        }

        string ISerialPortProvider.ReadLineCRLF(int Timeout)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        string ISerialPortProvider.ReadLineTR(char TerminatorFrom, char TerminatorTo, int Timeout)
        {

            // A line with more than 128 characters before its terminator gives an empty string,
            // and the characters already read are lost.
            return this.thisInstance.ReadLineTRLimited(TerminatorFrom, TerminatorTo, Timeout, 128);
        }

        string ISerialPortProvider.ReadLineTRLimited(char TerminatorFrom, char TerminatorTo, int Timeout, int MaxChar)
        {
            // Reset on every call, so a partial line left by a timeout is discarded.
            this.InBuffer.Length = 0;

            // Counts down only while idle, 2 ms per empty poll; time spent receiving characters is
            // not subtracted. Example: Timeout 10 allows six empty polls (8, 6, 4, 2, 0, then -2
            // ends the read), and Sleep can run longer than 2 ms, so the real wait may exceed
            // Timeout.
            int ActualTimeOut = Timeout;
            do
            {
                byte data;
                int RX_chars;
                // The code treats RX_chars > 0 as one received byte in data.
                this._port.Read_1Ch(out data, out RX_chars);
                if (RX_chars > 0)
                {
                    char cOut = (char)data;
                    InBuffer.Append(cOut);
                    // The terminator test comes before the length test, so a terminator arriving
                    // as character MaxChar+1 is still returned with the line.
                    if (RX_chars > 0 && cOut >= TerminatorFrom && cOut <= TerminatorTo)
                        return InBuffer.ToString();
                    if (InBuffer.Length > MaxChar)
                        return string.Empty;
                }
                else
                {
                    System.Threading.Thread.Sleep(2);
                    ActualTimeOut = ActualTimeOut - 2;
                    if (ActualTimeOut < 0)
                        return string.Empty;
                }
            } while (true);
        }

        int ISerialPortProvider.Write(string Data)
        {
            // Returns whatever SerialNETT.Port.Write reports.
            return this._port.Write(Data);

        }

        int ISerialPortProvider.Write(string Format, params object[] DataArgs)
        {
            string strCommand = string.Format(Format, DataArgs);
            // string.Format without a provider formats with the current culture; the result is
            // sent through the interface Write(string).
            return this.thisInstance.Write(strCommand);
        }

        int ISerialPortProvider.Write(byte Data)
        {
            // The byte is widened to a char and sent through SerialNETT's string Write as a
            // one-character string.
            return this._port.Write(((char)Data).ToString());
        }
        #endregion

    }
}
