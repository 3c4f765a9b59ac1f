/*
 * Wraps one serial port for line-based text exchange. The constructor opens the port, and every
 * later read, write or buffer call checks _PortOpen; when the port is closed it does nothing or
 * returns empty or zero. Outgoing text goes through WriteLine, which splits it into lines,
 * substitutes two characters and ends each line with CR LF under a lock. CopyFiles sends a text
 * file line by line through WriteLine, while CopyFilesXML writes left-trimmed lines straight to
 * PortHost. Every copy method returns false on success and true on any exception.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Text;

using Peldetix.Library.CE.SerialPort;

namespace Peldetix.Library.CE.Drivers
{
    public class Host
    {
        /// <summary>
        /// Set only during construction. It is false when no port was requested, when Open failed
        /// or when setup threw; PortHost may then be null, so every public method except the XML
        /// copy path tests this flag first.
        /// </summary>
        bool _PortOpen = false;
        /// <summary>
        /// Serializes callers of WriteLine(string) so that the lines of two concurrent writes are
        /// not interleaved; the XML copy path writes without taking it.
        /// </summary>
        object mutex = new object();

        public SerialPort.SerialPort PortHost = null;
        SerialPortMessageProvider provider;
        /// <summary>
        /// Used both to split outgoing text and to trim line ends, so any CR or LF in the input
        /// becomes a line break.
        /// </summary>
        char[] delimiterChars = { '\r', '\n' };

        /// <summary>
        /// Host to printer
        /// </summary>
        /// <param name="comPortPC"></param>
        /// <param name="Baudrate"></param>
        /// <param name="encoding">Or other codepages. For example Arabic</param>
        public Host(int comPortPC, int Baudrate, Encoding encoding)
        {
            InitializeSerialPort(comPortPC, Baudrate, encoding);
        }

        /// <summary>
        /// A port number of -1 means no port: nothing is created and the instance stays closed.
        /// Otherwise the port runs at the given baud rate with 8 data bits, no parity, one stop bit
        /// and no handshake, and the encoding is set on the provider's inner port. A false return
        /// from Open, or any exception, leaves _PortOpen false.
        /// </summary>
        void InitializeSerialPort(int comPortPC, int Baudrate, Encoding encoding)
        {
            try
            {
                _PortOpen = (comPortPC != -1);
                if (_PortOpen)
                {
                    provider = new SerialPortMessageProvider();
                    PortHost = new SerialPort.SerialPort(provider);

                    PortHost.ComPort = comPortPC;
                    PortHost.BaudRate = Baudrate;
                    PortHost.Parity = Parity.None;
                    PortHost.DataBits = 8;
                    PortHost.StopBits = StopBits.One;
                    PortHost.Handshake = Handshake.None;
                    provider._port.Encoding = encoding;

                    if (!PortHost.Open())
                    {
                        _PortOpen = false;
                    }
                }
            }
            catch
            {
                _PortOpen = false;
            }
        }

        /// <summary>
        /// Has Data?
        /// </summary>
        /// <returns></returns>
        public bool HasData()
        {
            // Short-circuits on _PortOpen, so PortHost, which is null when -1 was passed, is never
            // dereferenced.
            return _PortOpen && PortHost.InBufferCount > 0;
        }

        /// <summary>
        /// Size of in Buffer
        /// </summary>
        /// <returns>0 if no data available</returns>
        public int InBufferSize()
        {
            if (_PortOpen)
            {
                return (PortHost.InBufferCount);
            }
            return 0;
        }

        /// <summary>
        /// Read a line
        /// xx: string.Empty if there is no data
        /// </summary>
        /// <returns></returns>
        public string ReadLine()
        {
            if (_PortOpen)
            {
                // Passes 200 to the port's ReadLineCR; the empty string is returned only when the
                // port is closed.
                return (PortHost.ReadLineCR(200));
            }
            return string.Empty;
        }

        /// <summary>
        /// Splits Data at every CR and LF and drops the empty pieces, so A, two line breaks and
        /// then B is sent as exactly two lines, each ending with CR then LF. A TimeoutException
        /// skips that line. err counts consecutive timeouts, is reset by each line sent, and the
        /// third timeout in a row abandons the rest of the text.
        /// </summary>
        public void WriteLine(string Data)
        {
            int err = 0;

            if (_PortOpen)
            {
                lock (mutex)
                {
                    foreach (string s in Data.Split(delimiterChars))
                    {
                        if (!String.IsNullOrEmpty(s))
                        {
                            try
                            {
                                // quick'n dirty fix for sn printing 
                                PortHost.Write(s.TrimEnd(delimiterChars).Replace("Ω", "Ohm").Replace('μ', 'u'));
                                PortHost.Write("\r");
                                PortHost.Write("\n");
                                err = 0;
                            }
                            catch (TimeoutException)
                            {
                                err++;
                                if (err > 2)
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// concat strings to one line
        /// </summary>
        /// <param name="Parameter"></param>
        public void WriteLine(params object[] Parameter)
        {
            // Joins the ToString of each non-null argument, each followed by a space, so ("U", 5,
            // null, "V") becomes "U 5 V " with a trailing space. The resulting string binds to
            // WriteLine(string), not back to this overload.
            if (_PortOpen)
            {
                string s = string.Empty;

                foreach (object x in Parameter)
                {
                    if (x != null)
                        s += x.ToString() + " ";
                }

                this.WriteLine(s);
            }
        }

        /// <summary>
        /// Copy strings from a array. For example: Exported files
        /// </summary>
        /// <param name="files"></param>
        /// <returns>false if ok, true is failure</returns>
        public bool CopyFilesXML(String[] files)
        {
            // Stops at the first file that throws. Lines from earlier files, and from the failing
            // file up to the error, have already been sent.
            try
            {
                foreach (string s in files)
                    _CopyFilesXML(s);

                return (false);	//ok
            }
            catch
            {
            }
            return (true);		//failure
        }

        public bool CopyFilesXML(String file)
        {
            try
            {
                _CopyFilesXML(file);
                return (false);	//ok
            }
            catch
            {
            }
            return (true);		//failure
        }

        /// <summary>
        /// Reads UTF-8, strips leading whitespace and writes each line with CR LF straight to
        /// PortHost, bypassing WriteLine's splitting, substitution, timeout counting and lock.
        /// _PortOpen is not checked, so with no port a non-empty file throws at its first write and
        /// the wrapper returns true.
        /// </summary>
        private void _CopyFilesXML(String file)
        {
            String line;

            using (StreamReader reader = new StreamReader(file, System.Text.Encoding.UTF8))
            {
                while (!reader.EndOfStream)
                {
                    line = reader.ReadLine();
                    line = line.TrimStart();
                    this.PortHost.Write(line);
                    this.PortHost.Write("\r");
                    this.PortHost.Write("\n");
                }
            }
        }

        public bool CopyFiles(String file)
        {
            try
            {
                _CopyFiles(file);
                return (false);	//ok
            }
            catch
            {
            }
            return (true);		//failure
        }

        /// <summary>
        /// Copy strings from a array. For example: Exported files
        /// </summary>
        /// <param name="files"></param>
        /// <returns>false if ok, true is failure</returns>
        public bool CopyFiles(String[] files)
        {
            try
            {
                foreach (string s in files)
                    _CopyFiles(s);

                return (false);	//ok
            }
            catch
            {
            }
            return (true);		//failure
        }

        /// <summary>
        /// Send data as block. For example: program
        /// </summary>
        /// <param name="file"></param>
        private void _CopyFiles(String file)
        {
            String line;

            // Each line goes through WriteLine, so the substitutions, the lock and the closed-port
            // check apply and empty lines are dropped. With the port closed, the file is still
            // read and the call reports success.
            using (StreamReader reader = new StreamReader(file))
            {
                while (!reader.EndOfStream)
                {
                    line = reader.ReadLine();
                    this.WriteLine(line);
                }
            }
        }

        public bool IsPortOpen()
        {
            return (_PortOpen);
        }

        public void ClearBuffer()
        {
            if (_PortOpen)
            {
                PortHost.ClearBuffers();
            }
        }
    }
}
