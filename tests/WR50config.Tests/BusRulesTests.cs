using System.IO;
using System.IO.Ports;
using System.Threading.Tasks;
using Xunit;
using W = WR50.config.WR50;

namespace WR50config.Tests
{
    /// <summary>WR50's framing on the port: replies, status codes, leftovers and the log.</summary>
    public class BusRulesTests
    {
        /// <summary>
        /// Sends cmd to adr, then reads the reply into a fresh empty string. f is set to true again
        /// before RecData because SendCmd takes it by ref and may leave it changed.
        /// </summary>
        static W.GALDAVIK_Responds Exchange(byte adr, string cmd, out string reply)
        {
            bool f = true;
            W.SendCmd(ref adr, ref cmd, ref f);
            reply = "";
            f = true;
            return W.RecData(ref reply, ref f);
        }

        [Fact]
        public void RecData_tells_parity_error_timeout_and_closed_port()
        {
            using (BusLine line = new BusLine())
            using (SerialPort p = line.OpenPort())
            {
                // 67 (UUd) has no module: only what is put on the line comes back.
                byte adr = 67;
                string cmd = "v1\r";
                bool f = true;
                W.SendCmd(ref adr, ref cmd, ref f);
                // The asserts below expect byte 254 to show up as '?' in the reply text and the
                // read to end with ParityErr.
                line.Inject((byte)'a', 254, (byte)'b', 1);
                string t = "";
                Assert.Equal(W.GALDAVIK_Responds.GALDAVIK_ParityErr, W.RecData(ref t, ref f));
                Assert.Equal("a?b", t);
                // Nothing is injected this time and address 67 has no module, so the read ends
                // with Error.
                Assert.Equal(W.GALDAVIK_Responds.GALDAVIK_Error, Exchange(67, "v1\r", out t));
                p.Close();
                // Once the port is closed, the exchange fails with NoCom and also puts "NoCom"
                // into the reply text.
                Assert.Equal(W.GALDAVIK_Responds.GALDAVIK_NoCom, Exchange(75, "v1\r", out t));
                Assert.Equal("NoCom", t);
            }
        }

        [Fact]
        public void Leftover_input_is_thrown_away_before_a_command()
        {
            using (BusLine line = new BusLine())
            using (SerialPort p = line.OpenPort())
            {
                // A single stray byte: after reading it nothing is left to throw away.
                line.Inject((byte)'x');
                string t = null;
                // Runs on a task so that a read that never returns fails the 5-second Wait instead
                // of hanging the test run.
                Task<W.GALDAVIK_Responds> r = Task.Run(() => Exchange(75, "vn\r", out t));
                Assert.True(r.Wait(5000));
                Assert.Equal(W.GALDAVIK_Responds.GALDAVIK_Terminator, r.Result);
                Assert.Equal("438123", t);
            }
        }

        [Fact]
        public void Commands_are_logged_only_while_ModLogging_is_set()
        {
            // Removes old logs so the Exists check below sees only what this test writes.
            File.Delete("WR50.log");
            File.Delete("WR50.bin");
            using (BusLine line = new BusLine())
            using (SerialPort p = line.OpenPort())
            {
                string t;
                Exchange(75, "vn\r", out t);
                // Flushes first so that any buffered log entry would already be on disk when the
                // check runs.
                W.LogBufferFlush();
                Assert.False(File.Exists("WR50.log") || File.Exists("WR50.bin"));
                W.ModLogging = 1;
                try
                {
                    Exchange(75, "vn\r", out t);
                    W.LogBufferFlush();
                }
                finally
                {
                    // ModLogging is static, so the finally block resets it and other tests do not
                    // start with logging on.
                    W.ModLogging = 0;
                }
            }
            // Only the second exchange is logged. Address 75 is written as 0x4B, and the command's
            // carriage return as the two characters backslash and n, followed by a CRLF. The
            // binary log holds 'K' (75), "vn\r" and then the reply "438123\r".
            Assert.Equal("0x4B vn\\n\r\n", File.ReadAllText("WR50.log"));
            Assert.Equal("Kvn\r438123\r", File.ReadAllText("WR50.bin"));
            File.Delete("WR50.log");
            File.Delete("WR50.bin");
        }
    }
}
