using System;
using System.IO;
using System.Threading;
using Peldetix.Library.CE.SerialPort;
using Peldetix.Library.CE.SerialPort.WR;
using Peldetix.Stubs.FlashBoardDevice;
using Xunit;
using CESerialPort = Peldetix.Library.CE.SerialPort.SerialPort;
using WRSerialPort = Peldetix.Library.CE.SerialPort.WR.SerialPort;

namespace LibraryCE.Tests
{
    /// <summary>
    /// Die Serial-Provider an einem Pseudo-Terminal: das Gegenstück (Gerät, Host, Mux) ist der
    /// Master im Test. "COMn" ist ein Link auf den Slave, im Arbeitsordner (System.IO.Ports unter
    /// Mono, mit libptyshim) bzw. in CE_DEVDIR (SerialNETT über coredll/libcenative).
    /// </summary>
    public class SerialTests : IDisposable
    {
        private readonly TempDir _dir = new TempDir();
        private readonly string _oldCwd = Environment.CurrentDirectory;

        public SerialTests()
        {
            Environment.CurrentDirectory = _dir.Path;
            Environment.SetEnvironmentVariable("CE_DEVDIR", _dir.Path);
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _oldCwd;
            _dir.Dispose();
        }

        /// <summary>
        /// Native (System.IO.Ports) und Message-Provider über den Wrapper SerialPort; der
        /// optimierte WR-Provider über SerialNETT und die CE-Serial-API; der lizenzierte
        /// SerialNET-Port verweigert ohne gültigen Schlüssel.
        /// </summary>
        [Fact]
        public void Providers_ExchangeLines()
        {
            using (var pty = new Pty("COM7"))
            {
                pty.Listen();
                var port = new CESerialPort(new SerialPortNativeProvider());
                Assert.True(port.Open(7, 19200));
                port.Write("?V\r");
                Assert.True(SpinWait.SpinUntil(() => pty.Received == "?V\r", 2000), pty.Received);
                pty.WriteLine("WR50 V3.1");
                Assert.Equal("WR50 V3.1\r", port.ReadLineCR(2000));
                pty.Write(new byte[] { 0xE9, 0xFF, 0x0D });
                Assert.Equal("\u00e9\u00ff\r", port.ReadLineCR(2000));
                Assert.Equal(string.Empty, port.ReadLineCR(100));
                port.Close();
            }

            using (var pty = new Pty("COM5"))
            {
                var prov = new SerialPortMessageProvider();
                int messages = 0;
                prov.NewData += delegate { Interlocked.Increment(ref messages); };
                var port = new CESerialPort(prov);
                Assert.True(port.Open(5));
                pty.WriteLine("M1\rM2");
                Assert.Equal("M1\r", port.ReadLineCR(2000));
                Assert.Equal("M2\r", port.ReadLineCR(2000));
                // NewData folgt der Nachricht in der Warteschlange nach
                SpinWait.SpinUntil(() => Volatile.Read(ref messages) == 2, 2000);
                Assert.Equal(2, messages);
                port.Close();
            }

            using (var pty = new Pty("COM8"))
            {
                pty.Listen();
                var port = new WRSerialPort(new SerialPortOptimizedProvider());
                Assert.True(port.Open(8, 9600));
                port.Write("PING\r");
                Assert.True(SpinWait.SpinUntil(() => pty.Received == "PING\r", 2000), pty.Received);
                pty.WriteLine("PONG");
                Assert.Equal("PONG\r", port.ReadLineCR(2000));
                // Read ohne Endezeichen liefert, was ankommt
                pty.Write(new byte[] { (byte)'X' });
                Assert.Equal("X", port.Read(2000));
                port.Close();
            }

            var licensed = new SerialNET.Port();
            licensed.ComPort = 8;
            Assert.ThrowsAny<Exception>(() => licensed.Enabled = true);
            Assert.False(licensed.Enabled);

            // Write auf den geschlossenen Port wirft und lässt die Sperre frei: ein Write aus
            // einem anderen Thread wirft ebenfalls, statt ewig zu warten.
            Assert.ThrowsAny<Exception>(() => licensed.Write("x"));
            Exception other = null;
            var writer = new Thread(() => { try { licensed.Write("y"); } catch (Exception x) { other = x; } });
            writer.IsBackground = true;
            writer.Start();
            Assert.True(writer.Join(2000), "Write blocked");
            Assert.NotNull(other);
        }

        /// <summary>
        /// WRMUX: der Spooler fragt die Kette mit ESC 'V' 0xFA ab, Einheit A antwortet mit
        /// RecOk (0xF0); der Provider meldet die Kette "A" im Modus WRMUX und fragt die Einheit ab.
        /// </summary>
        [Fact]
        public void WrMux_FindsTheChain()
        {
            using (var pty = new Pty("COM9"))
            {
                var p = new System.IO.Ports.SerialPort(_dir["COM9"]);
                SerialPortWRMUXProvider.eWRMUXMode mode = SerialPortWRMUXProvider.eWRMUXMode.none;
                string chain = null;
                var found = new ManualResetEvent(false);
                var mux = new SerialPortWRMUXProvider(p);
                mux.OnWrMuxChainChangeEvent += (m, c) => { mode = m; chain = c; if (c == "A") found.Set(); };
                string seen = "";
                pty.BytesReceived += d =>
                {
                    string rx = new string(Array.ConvertAll(d, c => (char)c));
                    seen += rx;
                    if (rx.Contains("\u001bV\u00fa"))
                        pty.Write(new byte[] { 0xF0 });
                };
                pty.Listen();
                try
                {
                    // Der Spooler wartet 12 s, bevor er den Port anfasst.
                    Assert.True(found.WaitOne(30000), "no chain, seen: " + seen);
                    Assert.Equal(SerialPortWRMUXProvider.eWRMUXMode.WRMUX, mode);
                    Assert.Equal("A", chain);
                    Assert.True(mux.WRMuxs[0].boolPresent);
                    Assert.Same(mux.WRMuxs[0], mux.ActiveWRMuxs[0]);
                    Assert.Contains((char)mux.WRMuxs[0].QueryCmd[0] + "?", seen);
                }
                finally
                {
                    mux.HoldSpoolerThread();
                    p.Close();
                }
            }
        }
    }
}
