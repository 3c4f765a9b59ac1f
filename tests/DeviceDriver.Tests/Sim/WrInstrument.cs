/*
 * Simulates a WR-series instrument. Answer matches each upper-cased command and sends any data
 * line followed by the "*1 Ok" confirmation. The exceptions are CSTART while Locked, which gets a
 * lock error, and CDEMAG with AnswerDemag off, which gets no reply. Measurement results and
 * demagnetisation messages follow on a pool thread, 30 ms apart. Files sent with XFR0, XFR1 and
 * XFR9 are collected in Files under their names, with xfer and xferName holding the transfer in
 * progress.
 */
using System;
using System.IO;

namespace DeviceDriver.Tests.Sim
{
    /// <summary>
    /// WR series host protocol: every command is confirmed with "*1 Ok" (data commands send their
    /// data line first), errors are "*n text", lists end with "*eof*", results while measuring are
    /// "*R0,status,..." lines and demagnetisation reports "*10 Msg,Demag ..." lines.
    /// </summary>
    internal sealed class WrInstrument : Instrument
    {
        private const string OK = "*1 Ok";
        private MemoryStream xfer;

        /// <summary>
        /// While set, CSTART is refused with a lock error and no results follow.
        /// </summary>
        public bool Locked { get; set; }

        /// <summary>
        /// When false, CDEMAG gets no reply at all, so a test can leave that command unanswered.
        /// </summary>
        public bool AnswerDemag { get; set; } = true;

        public string Name { get; set; } = "WR100";

        public string Version { get; set; } = "3.2.0.1";

        /// <summary>
        /// Files received through XFR0/XFR1/XFR9 (device path, content).
        /// </summary>
        public System.Collections.Generic.Dictionary<string, byte[]> Files { get; } = new System.Collections.Generic.Dictionary<string, byte[]>();

        private string xferName;

        private static string Result(int status)
        {
            // Only the status field varies. CSTART sends statuses 1, 2 and 3 in order, and
            // ?GRESALL sends status 0.
            return $"*R0,{status},4.9999000,5.0000000,0.0012345,NaN,NaN,1.2345 mOhm,,,23.50,-100.00,-100.00,GOOD,NONE,NONE,12.5,0";
        }

        protected override void Answer(string c)
        {
            string cmd = c.ToUpperInvariant();
            if (cmd == "?SIVER")
            {
                Reply($"{Name},{Version},12233", OK);
            }
            else if (cmd == "?CHANNELS")
            {
                Reply("3", OK);
            }
            else if (cmd == "GETLICENSE")
            {
                Reply("0:Firmware:FULL,1:Remote Toolbox:FULL,3:Heat Run Test:0", OK);
            }
            else if (cmd == "?GRESALL")
            {
                Reply(Result(0), OK);
            }
            else if (cmd.StartsWith("CSTART", StringComparison.Ordinal))
            {
                if (Locked)
                {
                    Reply("*4 WR locked by WR2");
                    return;
                }

                Reply(OK);
                ReplyLater(30, Result(1), Result(2), Result(3));
            }
            else if (cmd.StartsWith("CDEMAG ", StringComparison.Ordinal))
            {
                if (AnswerDemag)
                {
                    Reply(OK);
                    ReplyLater(30, "*10 Msg,Demag running,Ix=1.50,Ux=0.20,St=4", "*10 Msg,Demag end,Ix=0.00,Ux=0.00,Rs=OK");
                }
            }
            else if (cmd == "?DEMAG")
            {
                Reply("1,0", OK);
            }
            else if (cmd == "?MUX")
            {
                Reply("1000", OK);
            }
            else if (cmd == "?SETMUX A ,?")
            {
                Reply("A,0,0,0,0,1", OK);
            }
            else if (cmd == "?SETMUX A")
            {
                Reply("M1,1010", OK);
            }
            else if (cmd.StartsWith("??NEWDATA", StringComparison.Ordinal))
            {
                // ??NEWDATACLR answers with the flag cleared; any other ??NEWDATA query reports
                // new data.
                Reply(cmd == "??NEWDATACLR" ? "??NEWDATA,0,0,0,0" : "??NEWDATA,1,4711,42", OK);
            }
            else if (cmd == "DATAEXCHANGE GETTRAFOS,0")
            {
                Reply("<?xml version=\"1.0\" encoding=\"utf-8\"?><Structure><Profiles><Name>W1</Name></Profiles>", "</Structure>", "*eof*");
            }
            else if (cmd == "DATAEXCHANGE GETDIR,0,0")
            {
                Reply(@"\Storage\Profiles\4711\profil.xml", @"\Storage\Profiles\4711\TC_1H.xml", "*eof*");
            }
            else if (cmd.StartsWith("DATAEXCHANGE GETXML,", StringComparison.Ordinal))
            {
                // The table is the fourth comma field of the original command, in its own case.
                string table = c.Split(',')[3];
                Reply("<?xml version=\"1.0\" encoding=\"utf-8\"?>", "<TrafoProfilStructure xmlns=\"http://tempuri.org/TrafoProfilStructure.xsd\">",
                    $"<{table}><Guid>4711</Guid></{table}>", "</TrafoProfilStructure>", "*eof*");
            }
            else if (cmd.StartsWith("XFR0 ", StringComparison.Ordinal))
            {
                // The name is the text after "XFR0 " up to the first comma, kept in its original
                // case.
                xferName = c.Substring(5).Split(',')[0];
                xfer = new MemoryStream();
                Reply(OK);
            }
            else if (cmd.StartsWith("XFR1 ", StringComparison.Ordinal))
            {
                byte[] chunk = Convert.FromBase64String(c.Substring(5));
                xfer.Write(chunk, 0, chunk.Length);
                Reply(OK);
            }
            else if (cmd == "XFR9")
            {
                // Stores the file under the XFR0 name, replacing an earlier file of that name. It
                // needs a preceding XFR0.
                Files[xferName] = xfer.ToArray();
                Reply(OK);
            }
            else
            {
                // Unknown commands are acknowledged too, so this simulator answers no command with
                // an error.
                Reply(OK);
            }
        }
    }
}
