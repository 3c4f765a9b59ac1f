using System;
using System.IO.Ports;

namespace Peldetix.Library.SerialDriver
{
    /// <summary>
    /// C# requires that in dll all contained methos which are visible must be CLS compliant. 
    /// As a workaround all SerialPort calls are routed through this class.
    /// Use this class to open/close communication with C#:
    /// Mod1.serial.Close();
    /// </summary>
    /// <seealso cref="Peldetix.Library.SerialDriver.ISerialPort2" />
    public class SerialPort2 : ISerialPort2
    {    
        /// <summary>
        /// Methods forward to this port without extra checks, so its exceptions, such as writing to
        /// a closed port, reach the caller.
        /// </summary>
        private SerialPort _SerPort;

        /// <summary>
        /// Access to the base class. Various Properties are:
        /// Mod1.serial.SerPort.ReadTimeout = 500;
        /// </summary>
        /// <value>
        /// The ser port.
        /// </value>
        public SerialPort SerPort { get => _SerPort; }

        /// <summary>
        /// Communication class for CLS conformity.
        /// Provides all methods of the Serial Port classed of .net.
        /// </summary>
        public SerialPort2()
        {
            _SerPort = new SerialPort();
        }

        /// <summary>
        /// Open communication with serial Port.
        /// </summary>
        public void Open()
        {
            // Set before each Open, so a ReadTimeout set earlier through SerPort is replaced by
            // 1000 ms; ReadByte waits at most this long.
            _SerPort.ReadTimeout = 1000;
            _SerPort.Open();
        }

        /// <summary>
        /// Close communication with serial port.
        /// </summary>
        public void Close()
        {
            _SerPort.Close();
        }

        /// <summary>
        /// Serial Port name.
        /// </summary>
        public string PortName
        {
            get { return _SerPort.PortName; }
            set { _SerPort.PortName = value; }
        }

        /// <summary>
        /// Get Port status true=open/false=closed.
        /// </summary>
        public bool IsOpen
        {
            get { return _SerPort.IsOpen; }
        }

        /// <summary>
        /// Number chars in the input pipe.
        /// </summary>
        public int BytesToRead
        {
            get { return _SerPort.BytesToRead; }
        }

        /// <summary>
        /// Reads all existing characters.
        /// </summary>
        /// <returns>String with data.</returns>
        public string ReadExisting()
        {
            // Characters are decoded with the port's Encoding; the driver uses this only to throw
            // away pending input. With nothing waiting it returns "" at once, as on Windows; Mono's
            // ReadExisting would wait for ReadTimeout and throw.
            if (_SerPort.BytesToRead == 0)
                return string.Empty;
            return _SerPort.ReadExisting();
        }

        /// <summary>
        /// Read byte value from serial port.
        /// </summary>
        public int ReadByte()
        {
            return _SerPort.ReadByte();
        }

        /// <summary>
        /// Writes the specified data.
        /// </summary>
        /// <param name="Data">Data.</param>
        public void Write(Byte[] Data)
        {
            _SerPort.Write(Data, 0, Data.Length);
        }

        /// <summary>
        /// Writes the specified Count.
        /// </summary>
        /// <param name="Data">Data.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="count">The count.</param>
        public void Write(Byte[] Data, int offset, int count)
        {
            _SerPort.Write(Data, offset, count);
        }

        /// <summary>
        /// Writes the specified text.
        /// </summary>
        /// <param name="a">Text.</param>
        public void Write(string a)
        {
            _SerPort.Write(a);
        }


        /// <summary>
        /// Read all chars in input pipe.
        /// </summary>
        /// <returns></returns>
        public string Read()
        {
            // Same as ReadExisting; both are kept because the interface declares both.
            return ReadExisting();
        }

        /// <summary>
        /// Reconnect to serial port.
        /// </summary>
        public void Reconnect()
        {
            // Close followed by Open also sets ReadTimeout back to 1000 ms.
            Close();
            Open();
        }

        /// <summary>
        /// Gets or sets the type of the Dtr.
        /// </summary>
        /// <value>
        /// The type of the Dtr.
        /// </value>
        public bool DtrEnable
        {
            get { return _SerPort.DtrEnable; }
            set { _SerPort.DtrEnable = value; }
        }
        /// <summary>
        /// Gets or sets the type of the Rts.
        /// </summary>
        /// <value>
        /// The type of the Rts.
        /// </value>
        public bool RtsEnable
        {
            get { return _SerPort.RtsEnable; }
            set { _SerPort.RtsEnable = value; }
        }

        /// <summary>
        /// Serial Port name and connection status.
        /// </summary>
        /// <returns>COM1</returns>
        public override string ToString()
        {
            return PortName + ((IsOpen) ? " Open" : " Close");
        }

        /// <summary>
        /// Set all parameter in one step.
        /// </summary>
        /// <param name="baudrate">The baudrate.</param>
        /// <param name="Parity">The Parity.</param>
        /// <param name="sb">The sb.</param>
        /// <param name="db">The db.</param>
        /// <param name="ParRep">The par rep.</param>
        public void Settings(int baudrate, Parity Parity, StopBits sb, int db, byte ParRep)
        {
            // The values are set one at a time, so when one is refused the earlier ones are
            // already applied.
            _SerPort.BaudRate = baudrate;
            _SerPort.Parity = Parity;
            _SerPort.StopBits = sb;
            _SerPort.DataBits = db;
            // The byte put in place of a character with a parity error; GALDAVIK_SerialDriver
            // expects 254 and reports it as a parity error.
            try
            {
                _SerPort.ParityReplace = ParRep;
            }
            catch (NotImplementedException)
            {
                // Mono has no ParityReplace; the other settings stay applied.
            }
        }
    }
}
