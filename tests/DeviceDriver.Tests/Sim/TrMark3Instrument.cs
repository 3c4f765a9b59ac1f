/*
 * Simulates a TR Mark III for the tests: Answer matches each upper-cased command line and writes
 * fixed replies. Option250V and Emergency let a test change the option and emergency-stop answers.
 * A measurement is answered "*6 Wait" at once, and the phase headers, results and closing "*0 ok"
 * follow later on a pool thread. Unmatched commands get "*1 unkn".
 */
using System;

namespace DeviceDriver.Tests.Sim
{
    /// <summary>
    /// TR Mark III host protocol (026 HostDrv): "*0 ok" and "*n text" replies, data lines without
    /// status, measurements answered "*6 Wait" and then "MH,..." headers, "MA|MB|MC,ratio,angle,
    /// current" results and a closing "*0 ok".
    /// </summary>
    internal sealed class TrMark3Instrument : Instrument
    {
        /// <summary>
        /// Sent back as is for the 250 V option query, so a test can supply a reply that is not a
        /// boolean.
        /// </summary>
        public string Option250V { get; set; } = "False";

        public bool Emergency { get; set; }

        protected override void Answer(string c)
        {
            string cmd = c.ToUpperInvariant();
            if (cmd == "GV 2")
            {
                Reply("TRMk3,3127,4711");
            }
            else if (cmd == "GETLICENSE")
            {
                Reply("0:Firmware:FULL,1:Remote Toolbox:FULL");
            }
            else if (cmd == "XPARAGET OPT250V")
            {
                Reply(Option250V);
            }
            else if (cmd == "GETEMERG")
            {
                // Reported as a status reply: "*3 Emerg" while pressed and "*0 ok" otherwise.
                Reply(Emergency ? "*3 Emerg" : "*0 ok");
            }
            else if (cmd == "TC" || cmd == "TC0" || cmd == "TC1" || cmd == "TC2")
            {
                // Only TC1 reports tap state 1; TC, TC0 and TC2 all report 0.
                Reply(cmd == "TC1" ? "TC,1" : "TC,0");
            }
            else if (cmd == "MF" || cmd == "MF 1")
            {
                Reply("*6 Wait");
                // Each result line follows its MH header, and every line is sent 20 ms after the
                // previous one.
                ReplyLater(20, "MH,A,YN,yn,0,A,1", "MA,10.012,0.05,2.5", "MH,B,YN,yn,0,A,1", "MB,10.013,0.04,2.4",
                    "MH,C,YN,yn,0,A,1", "MC,10.011,0.06,2.6", "*0 ok");
            }
            else if (cmd == "DATAEXCHANGEGETTRAFOS 0")
            {
                Reply("<?xml version=\"1.0\" encoding=\"utf-8\"?><Structure><Profiles><Name>T3</Name></Profiles>", "</Structure>", "*eof*");
            }
            else if (cmd.StartsWith("DATAEXCHANGEGETXML,", StringComparison.Ordinal))
            {
                // The fourth comma field of the original command, in its own case, is echoed as
                // the element name.
                string table = c.Split(',')[3];
                Reply("<?xml version=\"1.0\" encoding=\"utf-8\"?>", "<TrafoProfilStructure xmlns=\"http://tempuri.org/TrafoProfilStructure.xsd\">",
                    $"<{table}><Guid>1661441836</Guid></{table}>", "</TrafoProfilStructure>", "*eof*");
            }
            else if (cmd == "STOP" || cmd == "RM" || cmd == "SL" || cmd.StartsWith("SETSTD ", StringComparison.Ordinal)
                || cmd.StartsWith("STT ", StringComparison.Ordinal))
            {
                Reply("*0 ok");
            }
            else
            {
                Reply("*1 unkn");
            }
        }
    }
}
