/*
 * Drives a Windows Forms bridge form and the SerialNETT.Port class over pseudo-terminals. Each
 * test makes its own temporary folder, points CE_DEVDIR at it and creates its Pty endpoints and
 * device files there under port names such as COM1, COM3 and DIO1, where the code under test is
 * expected to find them. The folder is deleted afterwards, with errors ignored. Non-public
 * controls and handlers of the form are reached by reflection through Field and Click.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CE_Serial_Interface;
using Peldetix.Stubs.FlashBoardDevice;
using Xunit;

namespace CESerialInterface.Tests
{
    public class BridgeTests
    {
        /// <summary>
        /// Reads a non-public instance field by its exact name. If the name is not found, GetField
        /// returns null and the GetValue call throws a NullReferenceException, which fails the
        /// test.
        /// </summary>
        private static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Invokes the form's non-public handler with the menu item from the named field as sender
        /// and EventArgs.Empty, the arguments a menu click passes.
        /// </summary>
        private static void Click(Form1 f, string handler, string item)
        {
            f.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(f, new object[] { Field(f, item), EventArgs.Empty });
        }

        /// <summary>
        /// Menü B 1.0 "Host(Com3) &lt;&gt; WR50(Com1)": was am Host-Port ankommt, geht zum WR50-Port
        /// und umgekehrt, und mit eingeschaltetem Log erscheint der Verkehr in der Liste
        /// (1: = Com1, 2: = Com3, CR als %0D). Das DIO-Menü schaltet Relais und Warnlampe über
        /// DigitalIO (Treiber DIO1:, hier eine Datei mit drei Port-Bytes).
        /// </summary>
        [Fact]
        public void Bridge_ForwardsAndLogs_AndDioSwitches()
        {
            // A GUID in "N" format gives 32 hex digits with no hyphens, so every run gets a folder
            // of its own.
            string dir = Path.Combine(Path.GetTempPath(), "ceser_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("CE_DEVDIR", dir);
            // Three zero bytes: all DIO port bytes start cleared, so the bit checks below see only
            // what the menu clicks set.
            File.WriteAllBytes(Path.Combine(dir, "DIO1"), new byte[3]);
            using (var wr50 = new Pty(Path.Combine(dir, "COM1")))
            using (var host = new Pty(Path.Combine(dir, "COM3")))
            {
                wr50.Listen();
                host.Listen();
                var form = new Form1();
                try
                {
                    // Showing the form and pumping messages once lets its start-up handling run
                    // before any handler is invoked.
                    form.Show();
                    Application.DoEvents();
                    Click(form, "menuV1_HW_Click", "menuV1_HW");
                    Assert.True(((MenuItem)Field(form, "menuV1_HW")).Checked);
                    // Logging is switched on before any traffic is sent, because the list is
                    // checked for both lines afterwards.
                    Click(form, "menuItem8_Click", "menuItem8");   // Debug > Log

                    host.WriteLine("HELLO WR50");
                    // WriteLine ends the text with CR, hence the trailing \r in the expected
                    // string. On timeout, the assertion message shows what did arrive.
                    Assert.True(SpinWait.SpinUntil(() => wr50.Received == "HELLO WR50\r", 3000), wr50.Received);
                    wr50.WriteLine("ANSWER 42");
                    Assert.True(SpinWait.SpinUntil(() => host.Received == "ANSWER 42\r", 3000), host.Received);

                    var list = (ListBox)Field(form, "listBox1");
                    bool logged = false;
                    int end = Environment.TickCount + 3000;
                    // Testing TickCount - end against zero, rather than comparing TickCount with
                    // end, stays correct when TickCount wraps past int.MaxValue.
                    while (!logged && Environment.TickCount - end < 0)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                        // Each round joins and searches all items, since the two lines may appear
                        // in either order and among other entries.
                        string all = string.Join("\n", System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<object>(list.Items), x => x.ToString()));
                        // Both entries are required, so a single logged direction keeps the loop
                        // polling until the 3 s run out.
                        logged = all.Contains("2:HELLO WR50%0D") && all.Contains("1:ANSWER 42%0D");
                    }
                    Assert.True(logged, "log list: " + list.Items.Count);

                    // DIO: Relais "Interface" (Bit 0) und Warnlampe "Flash" (Bit 1) im Port-Byte 0.
                    Click(form, "menuItem4_Click", "menuItem4");
                    // menuItem4 sets bit 0 (0x01), and menuItem6 then adds bit 1 (0x03). A second
                    // menuItem4 clears only bit 0 (0x02), so that item toggles its bit and leaves
                    // the other unchanged.
                    Assert.Equal(0x01, File.ReadAllBytes(Path.Combine(dir, "DIO1"))[0]);
                    Click(form, "menuItem6_Click", "menuItem6");
                    Assert.Equal(0x03, File.ReadAllBytes(Path.Combine(dir, "DIO1"))[0]);
                    Click(form, "menuItem4_Click", "menuItem4");
                    Assert.Equal(0x02, File.ReadAllBytes(Path.Combine(dir, "DIO1"))[0]);
                }
                finally
                {
                    // The form's KillThread field is set and 200 ms allowed before Close. The Pty
                    // objects are disposed only after this block, so the form closes while its
                    // ports still exist.
                    form.GetType().GetField("KillThread", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, true);
                    Thread.Sleep(200);
                    form.Close();
                    form.Dispose();
                    try { Directory.Delete(dir, true); } catch { }
                }
            }
        }

        /// <summary>
        /// SerialNETT.Port: mit DTR-Handshake öffnet der Port, und Purge(false, true) leert nur den
        /// Ausgangspuffer, so dass schon empfangene Bytes lesbar bleiben.
        /// </summary>
        [Fact]
        public void Port_OpensWithDtrHandshake_AndPurgeKeepsTheInput()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ceser_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("CE_DEVDIR", dir);
            using (var dev = new Pty(Path.Combine(dir, "COM4")))
            using (var port = new SerialNETT.Port { ComPort = 4, Handshake = SerialNET.Handshake.DTR })
            {
                port.Enabled = true;
                dev.WriteLine("DATA");
                // The 200 ms pause lets the bytes written on the device side arrive before Purge,
                // so the following Read shows they were kept.
                Thread.Sleep(200);
                port.Purge(false, true);
                Assert.Equal("DATA\r", port.Read(50, 0));
            }
            try { Directory.Delete(dir, true); } catch { }
        }

        /// <summary>
        /// SerialNETT.Port: WaitForNewData meldet ein empfangenes Zeichen (EV_RXCHAR) nur, wenn
        /// WaitCommEvent gelingt; auf einem geschlossenen Port (etwa nach einem fehlgeschlagenen
        /// Read) gibt es 0 zurück.
        /// </summary>
        [Fact]
        public void Port_WaitForNewData_ReportsDataOnlyWhenTheWaitSucceeds()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ceser_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("CE_DEVDIR", dir);
            using (var dev = new Pty(Path.Combine(dir, "COM5")))
            using (var port = new SerialNETT.Port { ComPort = 5 })
            {
                port.Enabled = true;
                // The character is written before the wait, so a received character is already
                // there when WaitForNewData is called.
                dev.WriteLine("DATA");
                Assert.Equal(1, port.WaitForNewData());
                port.Enabled = false;
                Assert.Equal(0, port.WaitForNewData());
            }
            try { Directory.Delete(dir, true); } catch { }
        }
    }
}
