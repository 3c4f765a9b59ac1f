/*
 * Tests the logic behind three components without WPF. ProfileImportTests writes one profile
 * folder to a temporary root, and because the view model loads it in the background, WaitFor polls
 * for the lists. VectorGroupSymbolTests checks where the symbol is placed, how it scales and that
 * a null diagram clears it. SupportMailTests checks the address rule and sends one mail to a
 * loopback SMTP server, switching the static SMTP settings for the test and restoring them
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Peldetix.DataAdapter.Diagramm;
using Peldetix.Toolbox.Component.Controls;
using Peldetix.Toolbox.Component.Dialog;
using Peldetix.Toolbox.Library.Common;
using Xunit;
using static Peldetix.DataAdapter.DataAdapter;

namespace ToolboxComponent.Tests
{
    /// <summary>
    /// 010 jobs whose logic runs without WPF: listing an import source, the vector group symbol and
    /// the support mail.
    /// </summary>
    public class ProfileImportTests : IDisposable
    {
        /// <summary>
        /// The Guid gives each test instance its own root, because xUnit creates one instance per
        /// test.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "tbimport" + Guid.NewGuid());

        public ProfileImportTests()
        {
            // One profile folder as the instruments and T-Base write it: profil.xml, a check file
            // (*H.xml) and a measurement file (*M.xml).
            var profileDir = Path.Combine(root, "P_T1");
            Directory.CreateDirectory(profileDir);
            File.WriteAllText(Path.Combine(profileDir, "profil.xml"),
                "<TrafoProfilStructure><Profiles><ProfilId>7</ProfilId><Name>T1</Name><Guid>123</Guid></Profiles></TrafoProfilStructure>");
            // The second check belongs to profile 8, not to profile 7, so only one check is listed
            // for the profile.
            File.WriteAllText(Path.Combine(profileDir, "TC_20200101H.xml"),
                "<TrafoProfilStructure><TrafoCheck><ProfilId>7</ProfilId><TrafoCheckId>2020-01-01T10:00:00</TrafoCheckId><Date>2020-01-01T10:00:00</Date></TrafoCheck>" +
                "<TrafoCheck><ProfilId>8</ProfilId><TrafoCheckId>x</TrafoCheckId></TrafoCheck></TrafoProfilStructure>");
            // The header's TrafoCheckId matches the first check's id, which links this measurement
            // to that check.
            File.WriteAllText(Path.Combine(profileDir, "TC_20200101M.xml"),
                "<TrafoProfilStructure><TRHeader><TrafoCheckId>2020-01-01T10:00:00</TrafoCheckId><Date>2020-01-01T10:05:00</Date></TRHeader></TrafoProfilStructure>");
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        private static void WaitFor(Func<bool> condition)
        {
            // The condition is tried up to 200 times, 10 ms apart, about two seconds in all. The
            // final assert tests it once more.
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Thread.Sleep(10);
            }

            Assert.True(condition());
        }

        [Fact]
        public void FolderSourceListsProfilesTheirChecksAndMeasurements()
        {
            var model = new ProfileImportViewModel(root, "dialog");
            WaitFor(() => model.ProfileCollection.Count == 1);
            Assert.Equal("Source: \"" + root + "\"", model.ProfileSectionTitle);
            // Merge stays disabled until a check is selected.
            Assert.False(model.MergeCommand.CanExecute(null));

            model.ProfileSelection = model.ProfileCollection[0];
            WaitFor(() => model.TrafoCheckCollection.Count == 1);
            Assert.True(model.ImportCommand.CanExecute(null));

            // only a check can be moved into another profile
            model.TrafoCheckSelection = model.TrafoCheckCollection[0];
            Assert.True(model.MergeCommand.CanExecute(null));
            // Selecting the check loads its measurements in the background: one TRHeader here.
            WaitFor(() => model.ResultCollection.Count == 1);
            Assert.Equal("TRHeader", model.ResultCollection[0].Name.LocalName);
        }

        [Fact]
        public void ArchiveSourceIsUnpackedToATemporaryFolderThatCleanupRemoves()
        {
            var archive = Path.Combine(Path.GetTempPath(), "tb" + Guid.NewGuid() + ".PROF");
            // The archive holds the same folder tree as root, under the extension the import
            // treats as an archive.
            ZipFile.CreateFromDirectory(root, archive);
            try
            {
                var model = new ProfileImportViewModel(archive, "dialog");
                WaitFor(() => model.ProfileCollection.Count == 1);
                // Going up two levels from the profile's file goes past P_T1 to the folder it was
                // unpacked into.
                var unpacked = Path.GetDirectoryName(Path.GetDirectoryName(model.ProfileCollection[0].Element("Filename").Value));
                Assert.True(Directory.Exists(unpacked));
                // The unpacked folder differs from root, so the archive was read from a copy.
                Assert.NotEqual(root, unpacked);

                model.Cleanup();
                // Cleanup deletes the temporary folder.
                Assert.False(Directory.Exists(unpacked));
            }
            finally
            {
                File.Delete(archive);
            }
        }
    }

    public class VectorGroupSymbolTests
    {
        [Fact]
        public void TwoWindingSymbolIsLaidOutAroundTheOriginAndScaled()
        {
            var model = new VectorGroupSymbolViewModel();
            // The third winding is empty, which selects the two-winding layout.
            model.Calculate(new VectorDiagrams("D", "yn", "", 5, 0, Standards.IEC));
            Assert.NotEmpty(model.Lines);
            Assert.NotEmpty(model.Labels);
            // The width is the horizontal span of all line ends.
            var width = model.Lines.Max(l => Math.Max(l.X1, l.X2)) - model.Lines.Min(l => Math.Min(l.X1, l.X2));

            // Without a third winding the symbols shift by half a step: the first starts at -35.
            Assert.True(model.Lines.Min(l => Math.Min(l.X1, l.X2)) >= -35 - 2 * model.LineScale);

            var bigger = new VectorGroupSymbolViewModel { LineScale = 40 };
            bigger.Calculate(new VectorDiagrams("D", "yn", "", 5, 0, Standards.IEC));
            var biggerWidth = bigger.Lines.Max(l => Math.Max(l.X1, l.X2)) - bigger.Lines.Min(l => Math.Min(l.X1, l.X2));
            // A LineScale of 40 gives a wider drawing for the same diagram.
            Assert.True(biggerWidth > width);

            // a missing diagram clears the drawing
            model.Calculate(null);
            Assert.Empty(model.Lines);
            Assert.Empty(model.Labels);
        }
    }

    public class SupportMailTests
    {
        [Fact]
        public void AddressCheckAcceptsPlainAddressesOnly()
        {
            Assert.True(EmailHandler.IsEmail("service.team@example.com"));
            // A display-name form, a host without a dot, text without an address and null are all
            // rejected.
            Assert.False(EmailHandler.IsEmail("Service <service@example.com>"));
            Assert.False(EmailHandler.IsEmail("service@localhost"));
            Assert.False(EmailHandler.IsEmail("no address"));
            Assert.False(EmailHandler.IsEmail(null));
        }

        [Fact]
        public async Task MailGoesToTheSupportAccountWithTextAndAttachments()
        {
            var attachment = Path.GetTempFileName();
            File.WriteAllText(attachment, "system info");
            // Port 0 lets the system pick a free port, which is read back below.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The SMTP settings are static and shared, so they are saved here and restored in
            // finally.
            var oldHost = EmailHandler.SmtpHost;
            var oldPort = EmailHandler.SmtpPort;
            var oldSsl = EmailHandler.EnableSsl;
            try
            {
                // The server is started before sending so that it is already waiting for the
                // client's connection.
                var received = Task.Run(() => ServeOneMail(listener));
                EmailHandler.SmtpHost = "127.0.0.1";
                EmailHandler.SmtpPort = ((IPEndPoint)listener.LocalEndpoint).Port;
                EmailHandler.EnableSsl = false;

                var callerList = new List<string> { attachment };
                var mail = new EmailHandler("user@example.com", "Device does not connect.", callerList);
                mail.Attachments.Add(attachment);
                await mail.SendToPeldetixAsync("secret");

                // The server's log holds every command line and every body line, so the assertions
                // can search it as text.
                var text = await received;
                Assert.Contains("MAIL FROM:<user@example.com>", text);
                Assert.Contains("RCPT TO:<" + EmailHandler.SupportAddress + ">", text);
                Assert.Contains("Device does not connect.", text);
                Assert.Contains(Path.GetFileName(attachment), text);
                // the mail's own attachment list is a copy
                Assert.Single(callerList);
            }
            finally
            {
                EmailHandler.SmtpHost = oldHost;
                EmailHandler.SmtpPort = oldPort;
                EmailHandler.EnableSsl = oldSsl;
                listener.Stop();
                File.Delete(attachment);
            }
        }

        /// <summary>A minimal SMTP server for one message; returns everything the client sent.</summary>
        private static string ServeOneMail(TcpListener listener)
        {
            var log = new StringBuilder();
            using (var client = listener.AcceptTcpClient())
            using (var stream = client.GetStream())
            using (var reader = new StreamReader(stream, Encoding.ASCII))
            using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                // The server greets with 220 and answers every other command with 250.
                writer.WriteLine("220 localhost");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    log.AppendLine(line);
                    // After DATA it answers 354, reads body lines until a lone "." and then
                    // confirms with 250.
                    if (line.StartsWith("DATA", StringComparison.Ordinal))
                    {
                        writer.WriteLine("354 go on");
                        while ((line = reader.ReadLine()) != null && line != ".")
                        {
                            log.AppendLine(line);
                        }

                        writer.WriteLine("250 queued");
                    }
                    else if (line.StartsWith("QUIT", StringComparison.Ordinal))
                    {
                        writer.WriteLine("221 bye");
                        // QUIT gets 221 and ends the session; a closed connection (ReadLine
                        // returns null) ends it too.
                        break;
                    }
                    else
                    {
                        writer.WriteLine("250 ok");
                    }
                }
            }

            return log.ToString();
        }
    }
}
