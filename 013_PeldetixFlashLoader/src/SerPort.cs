using System;
using System.Text;
using System.IO.Ports;
using System.IO;
using System.Windows.Forms;

namespace Peldetix.FlashLoader
{
    /// <summary>
    /// Serial port that echoes every outgoing write to the optional log before sending it; the
    /// "new" methods hide the base ones, so calls made through a SerialPort reference bypass
    /// logging.
    /// </summary>
    public class SerPort : SerialPort
    {
        public StreamWriter sw = null;

        public SerPort()
            : base()
        { }

        public void Log(string cls, string text)
        {
            // Logging is off while sw is null; writes still go to the port.
            if (sw == null)
                return;
            sw.WriteLine(cls + text);
        }
        /// <summary>
        /// Returns "" at once when nothing is waiting, as on Windows; Mono's ReadExisting waits
        /// for ReadTimeout (forever by default) and then throws.
        /// </summary>
        public new string ReadExisting()
        {
            if (BytesToRead == 0)
                return string.Empty;
            return base.ReadExisting();
        }

        /// <summary>
        /// Mono has no ReceivedBytesThreshold setter (it throws); the value only matters for
        /// DataReceived, which Mono never raises.
        /// </summary>
        public new int ReceivedBytesThreshold
        {
            get { return base.ReceivedBytesThreshold; }
            set
            {
                try
                {
                    base.ReceivedBytesThreshold = value;
                }
                catch (NotImplementedException)
                {
                }
            }
        }

        public new void Write(string text)
        {
            Log("TxD:", text);
            base.Write(text);
        }

        public new void Write(char[] buffer, int offset, int count)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < count; ++i)
                sb.Append(string.Format("{0:X02}", Convert.ToInt32(buffer[offset + i])));
            // The entry is logged before the send, so it appears even if the port write then
            // throws.
            Log("TxD:", sb.ToString());
            base.Write(buffer, offset, count);
        }

        public new void Write(byte[] buffer, int offset, int count)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < count; ++i)
                sb.Append(string.Format("{0:X02}", Convert.ToInt32(buffer[offset + i])));
            Log("TxD:", sb.ToString());
            base.Write(buffer, offset, count);
        }
    }
}
