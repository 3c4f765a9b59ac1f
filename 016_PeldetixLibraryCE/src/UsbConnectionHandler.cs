using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Net;
using System.Net.Sockets;
using Microsoft.WindowsCE.Forms;
using System.Threading;

namespace Peldetix.Library.CE
{
    /// <summary>
    /// Provides the functionality for handling the new host connection message from the server
    /// </summary>
    public class UsbConnectionHandler : MessageWindow
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="UsbConnectionHandler"/> class.
        /// </summary>
        public UsbConnectionHandler()
        {

        }
        #endregion

        #region MessageWindow related declarations
        // windows defined
        private const int HWND_BROADCAST = 0xffff;
        private const int WM_USER_CONNECT_HOST = 0x0bf01;
        // registry related
        private const string REG_CONFIG_PATH = @"Peldetix GmbH\USB Socket";
        private const string REG_HOST_TCP_PORT = "HostPort";
        /// <summary>
        /// Wert mit der Adresse des Hosts; fehlt er, gilt DefaultHostAddress.
        /// </summary>
        public const string REG_HOST_ADDRESS = "HostAddress";
        /// <summary>
        /// Adresse des Hosts am anderen Ende des USB-Kabels (RNDIS).
        /// </summary>
        public const string DefaultHostAddress = "192.168.55.100";
        #endregion

        private TcpClient _tcpClient;

        /// <summary>
        /// Current Client has been notified and can connect the host socket.
        /// </summary>
        public delegate void HandleMessageDelegate(ref string message);
        /// <summary>
        /// Occurs when [handle message].
        /// </summary>
        public event HandleMessageDelegate HandleMessage;

        /// <summary>
        /// Broadcasts the message for updating host connection.
        /// </summary>
        public static void InitializeHostConnection()
        {
            try
            {
                Microsoft.WindowsCE.Forms.Message msg;
                // Sent to HWND_BROADCAST, so every top-level window receives it and each
                // UsbConnectionHandler reconnects.
                msg = Microsoft.WindowsCE.Forms.Message.Create((IntPtr)HWND_BROADCAST, WM_USER_CONNECT_HOST, IntPtr.Zero, IntPtr.Zero);
                MessageWindow.SendMessage(ref msg);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handles the HandleMessage event of the _tcpClient control.
        /// </summary>
        /// <param name="message">The message.</param>
        private void TcpClient_HandleMessage(ref string message)
        {
            // Test Connection Result 
            if (message == "ConnectionTest")
            {
                // Frames whose text is "ConnectionTest" are answered here with "Success" and never
                // reach subscribers.
                message = "Success";
            }
            else // Client received Host Connect Request
            {
                // An empty message, or one with no subscriber, is sent back to the host unchanged.
                if (HandleMessage != null && !string.IsNullOrEmpty(message))
                {
                    HandleMessage(ref message);
                }
            }
        }

        #region MessageWindows protected override properties
        /// <summary>
        /// Processes Windows messages.
        /// </summary>
        /// <param name="msg">The Windows <see cref="T:System.Windows.Forms.Message"></see> to process.</param>
        protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message msg)
        {
            try
            {
                if (msg.Msg == WM_USER_CONNECT_HOST)
                {
                    // Every connect message drops the current connection and opens a new one.
                    ConnectHost();
                }
                // The custom message is also passed to the base handler, like all others.
                base.WndProc(ref msg);
            }
            catch
            {
            }
        }
        /// <summary>
        /// TCP Connection method
        /// </summary>
        private void ConnectHost()
        {
            int regKey = Registry.OpenKey(Registry.RootKey.HKEY_CURRENT_USER, REG_CONFIG_PATH);
            int port = Registry.QueryValueInteger(regKey, REG_HOST_TCP_PORT);
            // A missing, empty or unparsable address setting falls back to DefaultHostAddress.
            IPAddress address = HostAddress(Registry.QueryValueString(regKey, REG_HOST_ADDRESS));
            Registry.CloseKey(ref regKey);
            try
            {
                // The old client is disposed before it is replaced so its receive thread and
                // socket do not outlive it.
                if (_tcpClient != null)
                {
                    _tcpClient.Dispose();
                }
            }
            catch
            {   // no further action required
            }
            // The constructor swallows connect errors, so the object can exist without a connected
            // socket or a receive thread.
            _tcpClient = new TcpClient(address, port);
            _tcpClient.HandleMessage += new TcpClient.HandleMessageDelegate(TcpClient_HandleMessage);
        }
        #endregion

        /// <summary>
        /// Adresse aus der Einstellung; leer oder ungültig gilt DefaultHostAddress.
        /// </summary>
        internal static IPAddress HostAddress(string setting)
        {
            IPAddress ip;
            if (!string.IsNullOrEmpty(setting) && IPAddress.TryParse(setting.Trim(), out ip))
                return ip;
            return IPAddress.Parse(DefaultHostAddress);
        }

        /// <summary>
        /// Provides TCP client connectivity.
        /// </summary>
        private class TcpClient : IDisposable
        {
            private System.Net.Sockets.TcpClient _client;
            private System.Threading.Thread _receiveThread;
            private System.Net.Sockets.Socket _host;
            private bool _disposed = false;

            /// <summary>
            /// Handles a message received from the host.
            /// </summary>
            /// <param name="message">The message; may be replaced by the answer.</param>
            public delegate void HandleMessageDelegate(ref string message);
            /// <summary>
            /// Occurs when a message has been received from the host.
            /// </summary>
            public event HandleMessageDelegate HandleMessage;

            /// <summary>
            /// Initializes a new instance of the <see cref="TcpClient"/> class.
            /// </summary>
            /// <param name="port">The port.</param>
            public TcpClient(IPAddress address, int port)
            {
                try
                {
                    _client = new System.Net.Sockets.TcpClient();
                    _client.Connect(address, port);
                    _host = _client.Client;
                    _receiveThread = new System.Threading.Thread(ReceiveThreadProc);
                    _receiveThread.Name = "ReceiveThreadProc()";
                    _receiveThread.IsBackground = true;
                    // A background thread, so it does not keep the process alive.
                    _receiveThread.Start();
                }
                catch { }
            }
            #region IDisposable Members
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private void Dispose(bool disposing)
            {
                if (_disposed == false)
                {
                    if (disposing == true)
                    {
                        // Each step is guarded on its own so a null field after a failed connect
                        // does not skip the remaining cleanup.
                        try
                        {
                            _receiveThread.Abort();
                        }
                        catch { }
                        try
                        {
                            _host.Close();
                        }
                        catch { }
                        try
                        {
                            _client.Close();
                        }
                        catch { }
                    }
                }
                // Set in every case, so a second call does nothing.
                _disposed = true;
            }

            #endregion

            /// <summary>
            /// Receives the thread proc.
            /// </summary>
            private void ReceiveThreadProc()
            {
                try
                {
                    while (true)
                    {
                        // Nothing is read until the whole 4-byte prefix is buffered; the loop then
                        // yields with Sleep(0) instead of blocking.
                        if (_host.Available >= 4)
                        {
                            // first 4 byte ... expected length
                            byte[] readBuffer = new byte[4];
                            System.Threading.Thread.Sleep(1);
                            _host.Receive(readBuffer);
                            // The prefix is read in the machine's byte order, so the host must
                            // write it in the same order.
                            int expectedDataLength = BitConverter.ToInt32(readBuffer, 0);
                            // 0 : connection test
                            bool isTest = false;
                            // A zero length marks a connection test frame; its payload is whatever
                            // bytes are already buffered, so it has no length prefix of its own,
                            // and such frames never reach HandleMessage or get an answer.
                            if (expectedDataLength == 0)
                            {
                                isTest = true;
                                expectedDataLength = _host.Available;
                            }
                            // real data
                            readBuffer = ReceiveData(expectedDataLength);
                            string msg = Encoding.Default.GetString(readBuffer, 0, expectedDataLength);

                            if (!isTest)
                            {
                                if (HandleMessage != null)
                                {
                                    HandleMessage(ref msg);
                                }
                                // The answer goes back with a 4-byte prefix holding the character
                                // count of the reply string, followed by its Encoding.Default
                                // bytes.
                                expectedDataLength = msg.Length;
                                // first four bytes shows lenght of the following dataLength;
                                readBuffer = new byte[4 + expectedDataLength];
                                BitConverter.GetBytes(expectedDataLength).CopyTo(readBuffer, 0);
                                Encoding.Default.GetBytes(msg).CopyTo(readBuffer, 4);
                                // A short send throws, which ends the thread through the catch
                                // below.
                                if (_host.Send(readBuffer) != readBuffer.Length)
                                {
                                    throw new Exception("Senden fehlgeschlagen");
                                }
                            }
                            else
                            {
                                // A test frame with the text "Closing" ends the receive thread;
                                // other test payloads are ignored.
                                if (msg == "Closing")
                                {
                                    System.Threading.Thread.CurrentThread.Abort();
                                }
                            }

                        }
                        System.Threading.Thread.Sleep(0);
                    }
                }
                catch
                {
                    // Any failure ends the receive thread for good; a new connection only comes
                    // from the next WM_USER_CONNECT_HOST.
                    System.Threading.Thread.CurrentThread.Abort();
                }
            }

            /// <summary>
            /// Receives the given number of bytes from the host as they arrive.
            /// </summary>
            /// <param name="length">The number of bytes announced by the host.</param>
            /// <returns>The received bytes.</returns>
            private byte[] ReceiveData(int length)
            {
                // A negative length from the prefix is rejected; zero returns an empty array
                // without reading.
                if (length < 0)
                {
                    throw new Exception("Ungültige Datenlänge");
                }
                MemoryStream data = new MemoryStream();
                byte[] chunk = new byte[4096];
                int remaining = length;
                while (remaining > 0)
                {
                    // Never asks for more than the remaining count, so bytes of the next frame
                    // stay in the socket.
                    int read = _host.Receive(chunk, 0, Math.Min(chunk.Length, remaining), SocketFlags.None);
                    if (read <= 0)
                    {
                        throw new Exception("Verbindung geschlossen");
                    }
                    data.Write(chunk, 0, read);
                    remaining -= read;
                }
                return data.ToArray();
            }
        }

    }
}
