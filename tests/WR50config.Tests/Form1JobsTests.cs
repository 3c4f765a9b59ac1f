using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WR50.config;
using Xunit;

namespace WR50config.Tests
{
    /// <summary>The main window's jobs, each on a started Form1 whose port "Com1:" leads to the module bus.</summary>
    public class Form1JobsTests
    {
        /// <summary>
        /// Shows the form, picks the first port entry and clicks Command1 so the port is open
        /// before a job runs.
        /// </summary>
        static Form1 Started(BusLine line)
        {
            Form1 f = new Form1();
            f.Show();
            f.Combo1.SelectedIndex = 0;
            f.Command1.PerformClick();
            return f;
        }

        static void Handler(Form1 f, string name)
        {
            // Calls a private instance handler with the form as sender. If the name no longer
            // matches, GetMethod returns null and the Invoke line throws.
            typeof(Form1).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { f, EventArgs.Empty });
        }

        static string[] Items(ListBox l)
        {
            // Compares items by their ToString text, which is what List1 displays.
            return l.Items.Cast<object>().Select(o => o.ToString()).ToArray();
        }

        [Fact]
        public void Open_starts_without_a_port_and_opens_the_picked_one_19200_8E1()
        {
            using (BusLine line = new BusLine())
            using (new PortLink("Com1:", line.PortName))
            {
                Form1 f = new Form1();
                f.Show();
                // No storage folder of the device here: nothing picked, nothing opened, no error.
                Assert.False(f.MsComm1.IsOpen);
                // Picking an entry and clicking Command1 is what opens the port.
                f.Combo1.SelectedIndex = 0;
                f.Command1.PerformClick();
                Assert.True(f.MsComm1.IsOpen);
                Assert.Equal("Com1:", f.MsComm1.PortName);
                // Both sides are boxed into object arrays so one Equal checks 19200 baud, even
                // parity, 8 data bits and one stop bit together.
                Assert.Equal(new object[] { 19200, Parity.Even, 8, StopBits.One },
                    new object[] { f.MsComm1.BaudRate, f.MsComm1.Parity, f.MsComm1.DataBits, f.MsComm1.StopBits });
                f.Close();
            }
        }

        [Fact]
        public void Connect_sends_UnlockAll_to_the_global_address()
        {
            using (BusLine line = new BusLine())
            using (new PortLink("Com1:", line.PortName))
            {
                Form1 f = Started(line);
                Handler(f, "Command_Connect_Click");
                // Gives the BusLine reader thread time to feed the bytes and record the frame
                // before Frames is read.
                System.Threading.Thread.Sleep(100);
                Assert.Equal(new[] { "global UnlockAll" }, line.Frames);
                f.Close();
            }
        }

        [Fact]
        public void Scan_lists_the_answering_modules_with_their_bus_address()
        {
            using (BusLine line = new BusLine())
            using (new PortLink("Com1:", line.PortName))
            {
                Form1 f = Started(line);
                f.Command4.PerformClick();
                // Each entry is the module's version reply, two spaces, then its bus address in
                // brackets. The three UU modules are at 64–66, IU at 75, LDU at 76 and PCU at 77.
                Assert.Equal(new[]
                {
                    "UU,1.95,10.11.07  [64]", "UU,1.95,10.11.07  [65]", "UU,1.95,10.11.07  [66]",
                    "IU,1.07,09.07.05  [75]", "LDU,3.01,12.03.08  [76]", "PCU,2.07,30.05.05  [77]"
                }, Items(f.List1));
                // Both buttons are enabled again once PerformClick returns.
                Assert.True(f.Command4.Enabled && f.Command1.Enabled);
                f.Close();
            }
        }

        [Fact]
        public void Version_lists_each_module_object_and_a_silent_one_as_unknown()
        {
            using (BusLine line = new BusLine())
            using (new PortLink("Com1:", line.PortName))
            {
                // Removing entry 12 leaves one module silent, and the expected list below shows
                // LDU as "?".
                line.Bus.Modules.Remove(12);
                Form1 f = Started(line);
                Handler(f, "Command8_Click");
                Assert.Equal(new[]
                {
                    "UUa: UU,1.95,10.11.07", "UUb: UU,1.95,10.11.07", "UUc: UU,1.95,10.11.07",
                    "IU: IU,1.07,09.07.05", "LDU: ?", "PCU: PCU,2.07,30.05.05"
                }, Items(f.List1));
                f.Close();
            }
        }

        [Fact]
        public void Save_Setup_writes_the_report_of_UU_IU_and_PCU()
        {
            // The report is looked for next to the Form1 assembly, not in the current folder. It
            // is deleted first so that an old file cannot satisfy the asserts.
            string file = Path.Combine(Path.GetDirectoryName(typeof(Form1).Assembly.Location), "WR50Setup.txt");
            File.Delete(file);
            using (BusLine line = new BusLine())
            using (new PortLink("Com1:", line.PortName))
            {
                // Gives module 1 a distinct "t" value. The report shows it as the Remark two lines
                // below the [UUb] header.
                line.Bus.Modules[1].Values["t"] = "second";
                Form1 f = Started(line);
                f.CommandSaveSetup.PerformClick();
                f.Close();
            }
            // The file is read and deleted before any assert, so a failing assert does not leave
            // it behind.
            string[] l = File.ReadAllLines(file);
            File.Delete(file);
            int uub = Array.IndexOf(l, "[UUb]");
            Assert.Equal("Remark               : second", l[uub + 2]);
            Assert.Contains("mOhm Shunt Value     : 1.00e-3", l);
            // Because Skip takes every line to the end of the file, the [PCU] block must be the
            // last one and contain exactly these four lines.
            Assert.Contains("mOhm Shunt Adjustment: 0.023", l);
            // The PCU's m7 is its Umax, m6 its Imax.
            Assert.Equal(new[] { "[PCU]", "Version              : PCU,2.07,30.05.05", "Umax                 : 55.00", "Imax                 : 50.00" },
                l.Skip(Array.IndexOf(l, "[PCU]")).ToArray());
        }
    }
}
