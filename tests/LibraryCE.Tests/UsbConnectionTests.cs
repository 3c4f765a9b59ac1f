/*
 * Checks UsbConnectionHandler end to end over loopback. The host address setting falls back to a
 * default, a listener on a free local port plays the host, and registry values under the current
 * user tell the handler where to connect. Each frame is a 4-byte BitConverter length followed by
 * UTF-8 text, and ReadExact collects the bytes of a frame across partial reads. The registry tree
 * is removed in finally so later runs start without it.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Win32;
using Registry = Microsoft.Win32.Registry;
using Peldetix.Library.CE;
using Xunit;

namespace LibraryCE.Tests
{
    public class UsbConnectionTests
    {
        /// <summary>
        /// Auf die Nachricht "Host verbinden" öffnet der Handler die TCP-Verbindung zum Host; die
        /// Adresse kommt aus der Einstellung HostAddress (Standard 192.168.55.100), hier 127.0.0.1.
        /// Ein Auftrag des Hosts geht an HandleMessage, die Antwort zurück.
        /// </summary>
        [Fact]
        public void Handler_ConnectsTheHostAndAnswers()
        {
            // Both a null setting and text that is not an address fall back to the default host
            // address.
            Assert.Equal(IPAddress.Parse("192.168.55.100"), UsbConnectionHandler.HostAddress(null));
            Assert.Equal(IPAddress.Parse("192.168.55.100"), UsbConnectionHandler.HostAddress("kein Host"));

            // Port 0 lets the system choose a free port, which is read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Peldetix GmbH\USB Socket");
            try
            {
                // Stored as a DWord and flushed before the handler is created and reads the
                // values.
                key.SetValue("HostPort", port, RegistryValueKind.DWord);
                key.SetValue(UsbConnectionHandler.REG_HOST_ADDRESS, "127.0.0.1");
                key.Flush();

                var handler = new UsbConnectionHandler();
                // The handler rewrites the message in place through ref, and the rewritten string
                // is sent back as the reply.
                handler.HandleMessage += delegate(ref string msg) { msg = "OK " + msg; };
                UsbConnectionHandler.InitializeHostConnection();

                // Polls up to 5 s (5,000,000 µs) for the incoming connection, so AcceptTcpClient
                // does not wait forever.
                Assert.True(listener.Pending() || listener.Server.Poll(5000000, SelectMode.SelectRead));
                using (TcpClient host = listener.AcceptTcpClient())
                {
                    NetworkStream s = host.GetStream();
                    s.ReadTimeout = 5000;
                    byte[] req = Encoding.UTF8.GetBytes("MEASURE");
                    // BitConverter uses the machine byte order; on a little-endian machine
                    // "MEASURE" (7 bytes) is prefixed by 07 00 00 00.
                    s.Write(BitConverter.GetBytes(req.Length), 0, 4);
                    s.Write(req, 0, req.Length);
                    byte[] len = ReadExact(s, 4);
                    // The 4-byte prefix gives the reply length; "OK MEASURE" is 10 bytes.
                    string answer = Encoding.UTF8.GetString(ReadExact(s, BitConverter.ToInt32(len, 0)));
                    Assert.Equal("OK MEASURE", answer);

                    // Verbindungstest (Länge 0) und Schluss ("Closing").
                    byte[] closing = Encoding.UTF8.GetBytes("Closing");
                    // A zero length is followed by the "Closing" bytes, which carry no length
                    // prefix of their own.
                    s.Write(BitConverter.GetBytes(0), 0, 4);
                    s.Write(closing, 0, closing.Length);
                }
                handler.Dispose();
            }
            finally
            {
                listener.Stop();
                // Removes the whole tree, including the parent key that CreateSubKey made.
                Registry.CurrentUser.DeleteSubKeyTree(@"Peldetix GmbH");
            }
        }

        private static byte[] ReadExact(NetworkStream s, int n)
        {
            byte[] b = new byte[n];
            int got = 0;
            while (got < n)
            {
                // Read may return fewer bytes than requested, so the loop continues, and 0 means
                // the remote side has closed.
                int r = s.Read(b, got, n - got);
                if (r <= 0) throw new System.IO.IOException("closed");
                got += r;
            }
            return b;
        }
    }
}
