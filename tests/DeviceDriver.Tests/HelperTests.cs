/*
 * Exercises driver helper types mostly without a running device; only the first test uses a
 * simulated USB CAPO, to check the connection registry. The other tests cover parsing a licence
 * reply, splitting a file into XFR transfer commands, turning TR Mark II data records into profile
 * XML, comparing TR configurations and formatting numbers for the display. Each test builds its
 * inputs inline and checks the expected results with xUnit assertions.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DeviceDriver.Tests.Sim;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.Helpers;
using Peldetix.Device.Driver.Helpers.Ext;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.TR;
using Xunit;
using Coll = System.Collections.ObjectModel.ReadOnlyCollection<string>;
using FormatPrefix = Peldetix.Device.Driver.CTxx.Format.FormatPrefix;

namespace DeviceDriver.Tests
{
    public class HelperTests
    {
        [Fact]
        public void ConnectionManager_tracks_open_usb_devices_and_closes_all_connections()
        {
            // Disposing the simulator removes its USB registry entry, so the device stops being
            // listed for later tests.
            using (var sim = new CapoInstrument())
            {
                sim.PlugUsb(5840, 1449, "CAPO25,777", "777");
                IDriverBase driver = Modules.UsbDriver("CAPO25,777");
                // The test expects the registry key to be "SN " followed by the serial given to
                // PlugUsb, and the key is free before Connect.
                Assert.True(ConnectionManager.Instance.IsFree("SN 777"));
                driver.Connect();

                Assert.True(ConnectionManager.Instance.OpenConnections);
                Assert.False(ConnectionManager.Instance.IsFree("SN 777"));
                IDriverBase second = Modules.UsbDriver("CAPO25,777");
                // While the first driver holds the device, a second driver for the same product
                // string must fail to connect.
                Assert.Throws<CommunicationException>(() => second.Connect());

                // ForceAllConnectionsClosing returns a task, and Wait blocks until it completes so
                // the assertions below see the closed state.
                ConnectionManager.Instance.ForceAllConnectionsClosing().Wait();
                Assert.False(driver.IsConnected);
                Assert.False(ConnectionManager.Instance.OpenConnections);
                Assert.True(ConnectionManager.Instance.IsFree("SN 777"));
            }
        }

        [Fact]
        public void LicenseInfo_reads_the_licence_reply_and_keeps_a_bad_one_as_error()
        {
            // Entries are index:name:value. The test expects FULL to read as 999 remaining, a
            // number to read as that count and 0 as not licensed. An option missing from the reply
            // differs per member: Sequence reads false while HeatRunTest stays null.
            ILicenseInfo licence = LicenseInfo.Create("0:Firmware:FULL,1:Remote Toolbox:5,2:Atos:0");
            Assert.True(licence.Fimware);
            Assert.Equal(999, licence.FirmwareRemaining);
            Assert.True(licence.RemoteToolbox);
            Assert.Equal(5, licence.RemoteRemaining);
            Assert.False(licence.Atos);
            Assert.False(licence.Sequence);
            Assert.Null(licence.HeatRunTest);
            Assert.Null(licence.Error);

            // A status reply is expected to be kept in Error, with the options left null rather
            // than an exception thrown.
            ILicenseInfo bad = LicenseInfo.Create("*1 unkn");
            Assert.NotNull(bad.Error);
            Assert.Null(bad.Fimware);
        }

        [Fact]
        public void FileXFer_cuts_a_file_into_XFR_commands()
        {
            // A fixed Random seed gives reproducible content, and 2500 bytes spans more than two
            // 1024-byte blocks.
            string file = Path.GetTempFileName();
            var content = new byte[2500];
            new Random(2).NextBytes(content);
            File.WriteAllBytes(file, content);

            string[] commands = FileXFer.ConvertFileToXFR(file, "fw.zip");
            File.Delete(file);

            // Trace: 2500 = 1024 + 1024 + 452. That gives the XFR0 header, three data commands and
            // XFR9, five in all.
            Assert.Equal(5, commands.Length);
            Assert.Equal("XFR0 fw.zip,2500\r\n", commands[0]);
            Assert.Equal("XFR9", commands[4]);
            // Each data command has a five-character prefix before its Base64 payload. Decoding
            // the three payloads in order must give back the file bytes.
            byte[] sent = commands.Skip(1).Take(3).SelectMany(c => Convert.FromBase64String(c.Substring(5))).ToArray();
            Assert.Equal(content, sent);

            // A size of whole 1024-byte blocks leaves no empty command after XFR9.
            File.WriteAllBytes(file, new byte[2048]);
            commands = FileXFer.ConvertFileToXFR(file, "fw.zip");
            File.Delete(file);
            // 2048 = 1024 + 1024, so the header, two data commands and XFR9 make four.
            Assert.Equal(4, commands.Length);
            Assert.Equal("XFR9", commands[3]);
        }

        [Fact]
        public void DataToXmlConverter_turns_TR_Mark_II_records_into_profile_xml()
        {
            // The four collections hold the ?dta, ?dra, ?dga and ?daa records, one per profile
            // index.
            var converter = new DataToXmlConverter(
                new Coll(new[] { "?dta,0,YN:yn-0,10,2,1", "?dta,1,D:yn-5,Ext,1,1" }),
                new Coll(new[] { "?dra,0,T,10.0,10.0,20,2,1,1,1.5,0,0,1.5", "?dra,1,T,5.0,5.0,10,2,0,1,1.5,0,0,1.5" }),
                new Coll(new[] { "?dga,0,0,150323,0930,1", "?dga,1,0,010120,1200,0" }),
                new Coll(new[] { "?daa,0,\"T1\",\"SN1\",\"@1234ABCDTB\",\"Loc\",\"\"", "?daa,1,\"\",\"\",\"Op\",\"\",\"\"" }));

            XElement[] profiles = XDocument.Parse(converter.ProfileCollectionXml()).Root.Elements("Profiles").ToArray();
            Assert.Equal(2, profiles.Length);
            // The test expects the hex digits after "@" in profile 0's third quoted ?daa field to
            // become its GuidProfile, written in decimal. Profile 1 has no such field and gets
            // "1".
            Assert.Equal(0x1234ABCD.ToString(), profiles[0].Element("GuidProfile").Value);
            Assert.Equal("1", profiles[1].Element("GuidProfile").Value);
            // With an empty name field, the name is built from "Import", the ?dga date as a short
            // date and the ?dta name field.
            Assert.Equal("Import " + new DateTime(2020, 1, 1).ToShortDateString() + " D:yn-5", profiles[1].Element("Name").Value);
            Assert.True(converter.Tertiary[0]);
            Assert.Equal(2, converter.TapOffsetSec[0]);
            // Trace: the ?dga fields 150323 and 0930 are read as day, month, two-digit year and
            // hours, minutes, giving 15 March 2023, 09:30.
            Assert.Equal(new DateTime(2023, 3, 15, 9, 30, 0), converter.Date[0]);

            // A ?dta record with no matching ?dra, ?dga or ?daa records makes the constructor
            // throw.
            Assert.Throws<DriverException>(() => new DataToXmlConverter(new Coll(new[] { "?dta,0,YN:yn-0,10,2,1" }), new Coll(new string[0]), new Coll(new string[0]), new Coll(new string[0])));
        }

        [Fact]
        public void ConfigurationChecker_compares_TR_configurations_and_reports_the_differences()
        {
            var set = new TRConfiguration("IEC", "YN", "yn", "0", "A");
            // The second and third arguments are swapped, yet the pair counts as equal and the
            // report is null.
            var read = new TRConfiguration("IEC", "yn", "YN", "0", "A");
            Assert.True(ConfigurationChecker.Equals(set, read));
            Assert.Null(ConfigurationChecker.EqualsWithReport(set, read));

            var other = new TRConfiguration("ANSI", "YN", "yn", "5", "A");
            Assert.False(ConfigurationChecker.Equals(set, other));
            // The report is expected to name Standard and Vector group, but not Test voltage.
            string report = ConfigurationChecker.EqualsWithReport(set, other);
            Assert.Contains("Standard", report);
            Assert.Contains("Vector group", report);
            Assert.DoesNotContain("Test voltage", report);
            // A null configuration compares unequal instead of throwing.
            Assert.False(ConfigurationChecker.Equals(set, null));
        }

        [Fact]
        public void FormatNumber_drops_only_the_decimals_the_display_cannot_hold()
        {
            var fmt = FormatPrefix.FormatCmd.Format10000_S;
            // 0.95 fits the display, so its digits are kept, padded to the field width.
            Assert.Equal(" 0.95000  ", FormatPrefix.FormatNumber(0.95f, fmt));
            // 1e-16 is written in units of the "n" suffix: 0.0000001 × 1e-9.
            Assert.Equal(" 0.00000010000 n", FormatPrefix.FormatNumber(1e-16f, fmt));
        }
    }
}
