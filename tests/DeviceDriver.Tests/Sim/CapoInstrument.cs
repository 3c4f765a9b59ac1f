/*
 * Simulates a CAPO-style instrument for the tests. The Instrument base reads each command line and
 * calls Answer, which matches the upper-cased command against fixed cases and writes the reply
 * lines. Settable properties (Version, License, Status, NewData, Result) let a test shape the
 * replies. The XFR0, XFR1 and XFR9 cases share the xferName and xfer fields to rebuild a
 * transferred file in order. Measurement and unpack messages come later on a pool thread through
 * ReplyLater, and any command not matched is answered "*1 unkn".
 */
using System;
using System.IO;

namespace DeviceDriver.Tests.Sim
{
    /// <summary>
    /// CAPO (and, with name "CTT1" and the CT tables, CT1) host protocol as in the firmware's
    /// HostDrv: "*0 ok" / "*n text" replies, data lines without status, lists closed by "*eof*",
    /// "@*n" messages and "@*R0,..." results while measuring.
    /// </summary>
    internal sealed class CapoInstrument : Instrument
    {
        /// <summary>
        /// Namespace of the TrafoProfilStructure root that Document wraps around each table body.
        /// </summary>
        private const string NS = "http://tempuri.org/TrafoProfilStructure.xsd";
        private readonly string name;
        private readonly string headerTable;
        /// <summary>
        /// State of the transfer in progress. XFR0 sets the name and a fresh stream, each XFR1
        /// appends to it, and XFR9 moves both to the Received properties and clears the stream.
        /// </summary>
        private string xferName;
        private MemoryStream xfer;

        /// <summary>
        /// name goes into the GV 2 reply. headerTable names the table that DATAEXCHANGEGETXML
        /// answers with stored measurement rows instead of a profile.
        /// </summary>
        public CapoInstrument(string name = "CAPO", string headerTable = "CapoHeader")
        {
            this.name = name;
            this.headerTable = headerTable;
            Version = "0.8.1.2";
            License = "0:Firmware:FULL,1:Remote Toolbox:FULL,2:Battery:0";
            Status = "STAT,Idle,fftf";
        }

        public string Version { get; set; }

        public string License { get; set; }

        public string Status { get; set; }

        public bool NewData { get; set; }

        /// <summary>
        /// Measurement result line (without "@*R0,").
        /// </summary>
        public string Result { get; set; } = "1.5,1.234E-09,0.00321,10000,50,23.5,3.87,0.99,0.01,8.5,1,ffff,";

        /// <summary>
        /// Files received through XFR0/XFR1/XFR9, name and content.
        /// </summary>
        public string ReceivedFileName { get; private set; }

        public byte[] ReceivedFile { get; private set; }

        protected override void Answer(string c)
        {
            // Only the match uses the upper-cased copy. File names, Base64 data and table names
            // are taken from the original c, because Base64 and names are case-sensitive.
            string cmd = c.ToUpperInvariant();
            if (cmd == "GV 2")
            {
                Reply($"{name},{Version},12345,False");
            }
            else if (cmd == "GETLICENSE")
            {
                Reply(License);
            }
            else if (cmd == "?S")
            {
                Reply(Status);
            }
            else if (cmd == "XHELP")
            {
                Reply("Command        \tPara\tDesc\tRemote", "GV              \tyes\tGet CAPO Version\t ", "?S              \t\tStatus\t ", "*eof*");
            }
            else if (cmd == "TC")
            {
                Reply("TC,1");
            }
            else if (cmd.StartsWith("MU ", StringComparison.Ordinal))
            {
                Reply("*0 ok");
                // MU is acknowledged at once. The start message, the result line and the end
                // message follow, each 30 ms after the one before.
                ReplyLater(30, "@*20 Start", "@*R0," + Result, "@*21 End");
            }
            else if (cmd.StartsWith("??NEWDATA", StringComparison.Ordinal))
            {
                // Both ??NEWDATA and ??NEWDATACLR report the current flag, and only ??NEWDATACLR
                // then clears it. So the clear reply still shows the old value.
                Reply($"??NEWDATA,{(NewData ? 1 : 0)},1661441836,2022-08-25T16:09:17");
                if (cmd == "??NEWDATACLR")
                {
                    NewData = false;
                }
            }
            else if (cmd == "DATAEXCHANGEGETTRAFOS 0")
            {
                Reply("<?xml version=\"1.0\" encoding=\"utf-8\"?><Structure><Profiles><Name>T1</Name><Guid>1661441836</Guid></Profiles>",
                    "</Structure>", "*eof*");
            }
            else if (cmd.StartsWith("DATAEXCHANGEGETDATA ", StringComparison.Ordinal))
            {
                // The table is the third comma field of the original command, mapped through
                // Table.
                string table = Table(c.Split(',')[2]);
                Reply($"<?xml version=\"1.0\" encoding=\"utf-8\"?><Structure><{table}><Guid>1661441836</Guid></{table}>", "</Structure>", "*eof*");
            }
            else if (cmd.StartsWith("DATAEXCHANGEGETXML,", StringComparison.Ordinal))
            {
                string table = Table(c.Split(',')[3]);
                // Both sides go through Table, so the header table matches whether the command
                // names it "CapoHeader" or "CAPOHeader".
                if (table == Table(headerTable))
                {
                    // two stored measurements, the second a repeat of the first
                    Reply(Document($"<{table}><DATARROW>2022-08-25 16:09:17,1.2E-9</DATARROW></{table}>"));
                    Reply(Document($"<{table}><DATARROW>2022-08-25 16:09:17,1.2E-9</DATARROW></{table}>"));
                }
                else
                {
                    Reply(Document($"<{table}><Name>T1</Name><Note>PARA = '0F8FAD5B-D9CB-469F-A165-70867728950E'</Note><Note>TrafoCheckId = 'Aug 25 2022 16:09'</Note></{table}>"));
                }

                // Each branch ends with a single "*eof*" after its document lines.
                Reply("*eof*");
            }
            else if (cmd.StartsWith("DATAEXCHANGEGETDIR,", StringComparison.Ordinal))
            {
                Reply(@"\Storage\Profiles\1661441836\profil.xml", @"\Storage\Profiles\1661441836\TC_1H.xml", "*eof*");
            }
            else if (cmd.StartsWith("XFR0 ", StringComparison.Ordinal))
            {
                // The name is the text after "XFR0 " up to the first comma; the size that follows
                // is not kept.
                xferName = c.Substring(5).Split(',')[0];
                xfer = new MemoryStream();
                Reply("*0 ok");
            }
            else if (cmd.StartsWith("XFR1 ", StringComparison.Ordinal))
            {
                byte[] chunk = Convert.FromBase64String(c.Substring(5));
                // Needs a preceding XFR0, which creates xfer.
                xfer.Write(chunk, 0, chunk.Length);
                Reply("*0 ok");
            }
            else if (cmd == "XFR9")
            {
                // An XFR9 with no transfer open only acknowledges and leaves the last received
                // file in place.
                if (xfer != null)
                {
                    ReceivedFileName = xferName;
                    ReceivedFile = xfer.ToArray();
                    xfer = null;
                }

                Reply("*0 ok");
            }
            else if (cmd.StartsWith("UNZIPFU ", StringComparison.Ordinal))
            {
                // The unpack message names the file at once, and the reboot message follows 30 ms
                // later.
                Reply("*80 Unpacking " + c.Substring(8));
                ReplyLater(30, "*80 Rebooting the system");
            }
            else if (cmd == "STOP" || cmd == "RM" || cmd == "SL" || cmd.StartsWith("SCONF ", StringComparison.Ordinal)
                || cmd.StartsWith("DATAEXCHANGE", StringComparison.Ordinal))
            {
                Reply("*0 ok");
            }
            else
            {
                Reply("*1 unkn");
            }
        }

        /// <summary>
        /// The data set's table names (the firmware looks tables up without regard to case).
        /// </summary>
        private static string Table(string name)
        {
            // Only a leading "Capo" is rewritten, e.g. "CapoHeader" becomes "CAPOHeader"; other
            // names pass unchanged.
            return name.StartsWith("Capo", StringComparison.Ordinal) ? "CAPO" + name.Substring(4) : name;
        }

        private static string[] Document(string body)
        {
            // Returns the declaration, the opening root, the body and the closing root as separate
            // lines. The caller sends "*eof*" after them.
            return new[] { "<?xml version=\"1.0\" encoding=\"utf-8\"?>", $"<TrafoProfilStructure xmlns=\"{NS}\">", body, "</TrafoProfilStructure>" };
        }
    }
}
