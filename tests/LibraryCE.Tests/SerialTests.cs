using System;
using System.IO;
using System.Threading;
using Peldetix.Library.CE.SerialPort;
using Peldetix.Library.CE.SerialPort.WR;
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
            using (var pty = new Pty())
            {
                pty.Link(_dir.Path, "COM7");
                var port = new CESerialPort(new SerialPortNativeProvider());
                Assert.True(port.Open(7, 19200));
                port.Write("?V\r");
                Assert.Equal("?V\r", pty.Read(2000, "\r"));
                pty.Write("WR50 V3.1\r");
                Assert.Equal("WR50 V3.1\r", port.ReadLineCR(2000));
                pty.Write("\u00e9\u00ff\r");
                Assert.Equal("\u00e9\u00ff\r", port.ReadLineCR(2000));
                Assert.Equal(string.Empty, port.ReadLineCR(100));
                port.Close();
            }

            using (var pty = new Pty())
            {
                pty.Link(_dir.Path, "COM5");
                var prov = new SerialPortMessageProvider();
                int messages = 0;
                prov.NewData += delegate { Interlocked.Increment(ref messages); };
                var port = new CESerialPort(prov);
                Assert.True(port.Open(5));
                pty.Write("M1\rM2\r");
                Assert.Equal("M1\r", port.ReadLineCR(2000));
                Assert.Equal("M2\r", port.ReadLineCR(2000));
                // NewData folgt der Nachricht in der Warteschlange nach
                SpinWait.SpinUntil(() => Volatile.Read(ref messages) == 2, 2000);
                Assert.Equal(2, messages);
                port.Close();
            }

            using (var pty = new Pty())
            {
                pty.Link(_dir.Path, "COM8");
                var port = new WRSerialPort(new SerialPortOptimizedProvider());
                Assert.True(port.Open(8, 9600));
                port.Write("PING\r");
                Assert.Equal("PING\r", pty.Read(2000, "\r"));
                pty.Write("PONG\r");
                Assert.Equal("PONG\r", port.ReadLineCR(2000));
                port.Close();
            }

            var licensed = new SerialNET.Port();
            licensed.ComPort = 8;
            Assert.ThrowsAny<Exception>(() => licensed.Enabled = true);
            Assert.False(licensed.Enabled);
        }

        /// <summary>
        /// WRMUX: der Spooler fragt die Kette mit ESC 'V' 0xFA ab, Einheit A antwortet mit
        /// RecOk (0xF0); der Provider meldet die Kette "A" im Modus WRMUX und fragt die Einheit ab.
        /// </summary>
        [Fact]
        public void WrMux_FindsTheChain()
        {
            using (var pty = new Pty())
            {
                var p = new System.IO.Ports.SerialPort(pty.Link(_dir.Path, "COM9"));
                SerialPortWRMUXProvider.eWRMUXMode mode = SerialPortWRMUXProvider.eWRMUXMode.none;
                string chain = null;
                var found = new ManualResetEvent(false);
                var stop = false;
                var mux = new SerialPortWRMUXProvider(p);
                mux.OnWrMuxChainChangeEvent += (m, c) => { mode = m; chain = c; if (c == "A") found.Set(); };
                string seen = "";
                var device = new Thread(() =>
                {
                    while (!stop)
                    {
                        string rx = pty.Read(100);
                        if (rx.Length == 0) continue;
                        seen += rx;
                        if (rx.Contains("\u001bV\u00fa"))
                            pty.Write(new byte[] { 0xF0 });
                    }
                });
                device.IsBackground = true;
                device.Start();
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
                    stop = true;
                    mux.HoldSpoolerThread();
                    p.Close();
                    device.Join(2000);
                }
            }
        }
    }
}
