/*
 * Adapts a SerialNET.Port to ISerialPortProvider, with every interface member implemented
 * explicitly. Init sets a license key on a SerialNET.License, creates the port and then applies
 * defaults of COM1, 9600 baud, 8 data bits and one stop bit. Members that build on other interface
 * members call them through thisInstance, which reaches these explicit implementations. The Open
 * overloads chain through that path, and Open and Close come down to the port's Enabled flag. The
 * finalizer disposes the port.
 */
using System;
using System.IO.Ports;

namespace Peldetix.Library.CE.SerialPort
{
    public sealed class SerialPortStandardProvider : SerialPortBase, ISerialPortProvider
    {
        #region internal objects and events

        /// <summary>
        /// Internal SerialNET port object
        /// </summary>
        private SerialNET.Port _port;

        #endregion internal objects and events

        #region ISerialPortProvider

        /// <summary>
        /// This provider exposes no System.IO.Ports.SerialPort and always returns null.
        /// </summary>
        public System.IO.Ports.SerialPort SerPort  
        { get {return null;}
        }

        #endregion ISerialPortProvider

        #region constructors

        /// <summary>
        /// Uses a fixed key string when the caller supplies none.
        /// </summary>
        public SerialPortStandardProvider()
        {
            Init("YOUR-SERIALNET-LICENSE-KEY");
        }

        public SerialPortStandardProvider(String LicenseKey)
        {
            Init(LicenseKey);
        }

        /// <summary>
        /// Releases the port when the object is finalized.
        /// </summary>
        ~SerialPortStandardProvider()
        {
            if (_port != null) _port.Dispose();
        }

        #endregion constructors

        #region ISerialPortProvider Members

        #region properties

        Int32 ISerialPortProvider.BaudRate
        {
            get { return _port.BaudRate; }
            set { _port.BaudRate = value; }
        }

        Boolean ISerialPortProvider.Break
        {
            set { _port.Break = value; }
        }

        Int32 ISerialPortProvider.ComPort
        {
            get { return _port.ComPort; }
            set { _port.ComPort = value; }
        }

        Boolean ISerialPortProvider.CTS
        {
            get { return _port.CTS; }
        }

        Int32 ISerialPortProvider.DataBits
        {
            // Interface DataBits corresponds to the port's ByteSize.
            get { return _port.ByteSize; }
            set { _port.ByteSize = value; }
        }

        Boolean ISerialPortProvider.DCD
        {
            get { return _port.DCD; }
        }

        Boolean ISerialPortProvider.DSR
        {
            get { return _port.DSR; }
        }

        Boolean ISerialPortProvider.DTR
        {
            set { _port.DTR = value; }
        }

        Boolean ISerialPortProvider.Enabled
        {
            get { return _port.Enabled; }
            set { _port.Enabled = value; }
        }

        SerialHandshake ISerialPortProvider.Handshake
        {
            // The enums are cast by their numeric value, so both enums must use matching numbers.
            // The same applies to Parity and StopBits.
            set { _port.Handshake = (SerialNET.Handshake)value; }
        }

        Int32 ISerialPortProvider.InBufferCount
        {
            get { return _port.BufferSize; }
        }

        Int32 ISerialPortProvider.OutBufferCount
        {
            // Always reports 0, because no output count is read from the port.
            get { return 0;}
        }

        Int32 ISerialPortProvider.InBufferSize
        {
            set { _port.BufferSize = value; }
        }

        Boolean ISerialPortProvider.InfraRed
        {
            set { _port.InfraRed = value; }
        }

        SerialParity ISerialPortProvider.Parity
        {
            set { _port.Parity = (SerialNET.Parity)value; }
        }

        Boolean ISerialPortProvider.RI
        {
            get { return _port.RI; }
        }

        Boolean ISerialPortProvider.RTS
        {
            set { _port.RTS = value; }
        }

        String ISerialPortProvider.StartTrigger
        {
            get { return _port.StartTrigger; }
            set { _port.StartTrigger = value; }
        }

        SerialStopBits ISerialPortProvider.StopBits
        {
            get { return (SerialStopBits)_port.StopBits; }
            set { _port.StopBits = (SerialNET.StopBits)value; }
        }

        Int32 ISerialPortProvider.Timeout
        {
            get { return _port.Timeout; }
            set { _port.Timeout = value; }
        }

        #endregion properties

        #region open() closure

        Boolean ISerialPortProvider.Open()
        {
            // Returns true at once if the port is already enabled. Otherwise it reports the
            // Enabled value read back after setting it, so a failed enable shows as false.
            if (thisInstance.Enabled) return true;

            thisInstance.Enabled = true;

            return thisInstance.Enabled;
        }

        Boolean ISerialPortProvider.Open(Int32 ComPort)
        {
            thisInstance.ComPort = ComPort;

            return thisInstance.Open();
        }

        Boolean ISerialPortProvider.Open(Int32 ComPort, Int32 BaudRate)
        {
            // Sets the baud rate first, then goes through Open(ComPort), which sets the port and
            // opens it.
            thisInstance.BaudRate = BaudRate;

            return thisInstance.Open(ComPort);
        }

        void ISerialPortProvider.ClearBuffers()
        {
            _port.Purge();
        }

        void ISerialPortProvider.ClearInBuffer()
        {
            _port.Purge(true, false);
        }

        void ISerialPortProvider.ClearOutBuffer()
        {
            _port.Purge(false, true);
        }

        void ISerialPortProvider.Close()
        {
            thisInstance.Enabled = false;
        }
        #endregion open() closure

        #region read methods

        String ISerialPortProvider.Read()
        {
            // Passes a buffer size of 0 together with the current Timeout.
            return _port.Read(0, thisInstance.Timeout);
        }

        String ISerialPortProvider.Read(Int32 Timeout)
        {
            return _port.Read(0, Timeout);
        }

        String ISerialPortProvider.Read(Int32 BufferSize, Int32 Timeout)
        {
            return _port.Read(BufferSize, Timeout);
        }

        String ISerialPortProvider.ReadLineCR(Int32 Timeout)
        {
            return _port.Read(null, "\r", Timeout);
        }

        String ISerialPortProvider.ReadLineLF(Int32 Timeout)
        {
            return _port.Read(null, "\n", Timeout);
        }

        String ISerialPortProvider.ReadLineCRLF(Int32 Timeout)
        {
            return _port.Read(null, "\r\n", Timeout);
        }

        /// <summary>
        /// Reads one character at a time until one falls in the inclusive range TerminatorFrom to
        /// TerminatorTo, and the terminator stays in the result. For example, '\n' to '\r' ends on
        /// LF, VT, FF or CR. The loop also ends when the read returns null.
        /// </summary>
        String ISerialPortProvider.ReadLineTR(Char TerminatorFrom, Char TerminatorTo, Int32 Timeout)
        {
            String sret = String.Empty;
            String delta = String.Empty;

            do
            {
                delta = thisInstance.Read(1, Timeout);
                sret += delta;
            }
            while (delta != null && (delta[0] < TerminatorFrom || delta[0] > TerminatorTo));
                   
            return sret;
        }

        String ISerialPortProvider.ReadLineTRLimited(Char TerminatorFrom, Char TerminatorTo, Int32 Timeout, Int32 MaxChar)
        {
            // This member always throws.
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion read methods

        #region write methods

        
        Int32 ISerialPortProvider.Write(String Data)
        {
            // Each CRLF becomes a NUL split point, and the pieces are written with a separate CRLF
            // write between them. For example, "A\r\nB" is written as "A", "\r\n", "B", and the
            // return value is the sum of the port's write results.
            Data = Data.Replace("\r\n", ((char)0).ToString());
            String[] dataArray = Data.Split((char)0);
            int L = dataArray.Length;
            int retCount = 0;
            for ( int I = 0; I < L; I++ )
            {
                retCount += _port.Write(dataArray[I]);
                if ( I < L-1 )
                {
                    retCount += _port.Write("\r\n");
                }
            }
            return retCount;
        }

        Int32 ISerialPortProvider.Write(String Format, params Object[] DataArgs)
        {
            // Formats the text first, then goes through the string Write so the CRLF handling
            // applies.
            String Data = String.Format(Format, DataArgs);

            return thisInstance.Write(Data);
        }

        Int32 ISerialPortProvider.Write(Byte Data)
        {
            // Sends the byte as the single character with the same code, from 0 to 255.
            return _port.Write(((char)Data).ToString());
        }

        #endregion --------------

        #endregion ISerialPortProvider Members

        #region private methods

        void Init(String LicenseKey)
        {
            SerialNET.License license = new SerialNET.License();

            // The license key is set before the port object is created.
            license.LicenseKey = LicenseKey;

            _port = new SerialNET.Port();

            InitDefaultValues();
        }

        void InitDefaultValues()
        {
            // The defaults go through the interface setters, so they reach the port the same way
            // caller settings do.
            thisInstance.ComPort  = 1;
            thisInstance.BaudRate = 9600;
            thisInstance.DataBits = 8;
            thisInstance.StopBits = SerialStopBits.One;
        }
        #endregion private methods
    }
}
