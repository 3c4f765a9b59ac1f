using System.IO.Ports;

namespace Peldetix.Library.SerialDriver
{
    /// <summary>
    /// Interface for the SerialPort2 class, for which it is an imitation. This makes it CLS compliant.
    /// </summary>
    public interface ISerialPort2
    {
        /// <summary>
        /// Gets the serial port.
        /// </summary>
        /// <value>
        /// The serial port.
        /// </value>
        SerialPort SerPort { get; }
        /// <summary>
        /// Gets the bytes to read.
        /// </summary>
        /// <value>
        /// The bytes to read.
        /// </value>
        int BytesToRead { get; }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        void Close();
        /// <summary>
        /// Gets a value indicating whether this instance is open.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is open; otherwise, <c>false</c>.
        /// </value>
        bool IsOpen { get; }
        /// <summary>
        /// Opens this instance.
        /// </summary>
        void Open();
        /// <summary>
        /// Gets or sets the name of the port.
        /// </summary>
        /// <value>
        /// The name of the port.
        /// </value>
        string PortName { get; set; }

        /// <summary>
        /// Reads this instance.
        /// </summary>
        /// <returns></returns>
        string Read();
        /// <summary>
        /// Reads the byte.
        /// </summary>
        /// <returns></returns>
        int ReadByte();
        /// <summary>
        /// Reads the existing.
        /// </summary>
        /// <returns></returns>
        string ReadExisting();
        /// <summary>
        /// Reconnects this instance.
        /// </summary>
        void Reconnect();
        /// <summary>
        /// Sets all Settings with one command set(baudrate: int, parity: Parity, Stop: StopBits, Wordlen: int, parityReplace: byte).
        /// </summary>
        /// <param name="baudrate">The baudrate.</param>
        /// <param name="Parity">The parity.</param>
        /// <param name="sb">The StopBits.</param>
        /// <param name="db">The Words length.</param>
        /// <param name="ParRep">The parity replace.</param>
        void Settings(int baudrate, Parity Parity, StopBits sb, int db, byte ParRep);
        /// <summary>
        /// Writes the specified data.
        /// </summary>
        /// <param name="Data">The data.</param>
        void Write(byte[] Data);
        /// <summary>
        /// Writes the specified data.
        /// </summary>
        /// <param name="Data">The data.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="count">The count.</param>
        void Write(byte[] Data, int offset, int count);
        /// <summary>
        /// Writes the specified a.
        /// </summary>
        /// <param name="a">a.</param>
        void Write(string a);

        /// <summary>
        /// Gets or sets the Dtr value.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [dtr enable]; otherwise, <c>false</c>.
        /// </value>
        bool DtrEnable { get; set; }

        /// <summary>
        /// Gets or sets the Rts value.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [RTS enable]; otherwise, <c>false</c>.
        /// </value>
        bool RtsEnable { get; set; }
    }
}
