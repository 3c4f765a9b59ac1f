/*
 * Sends a file through the XFR command sequence and joins it again, then exercises the configured
 * system log and the buffered LogFile. Each test works inside its own TempDir.
 */
using System;
using System.IO;
using System.Threading;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Misc;
using Log = Peldetix.Library.CE.Log;
using Peldetix.Library.CE.SerialPort;
using Xunit;

namespace LibraryCE.Tests
{
    public class FileXferAndLogTests
    {
        /// <summary>
        /// Eine Datei geht als XFR0/XFR1/XFR9-Befehle (Base64 in Blöcken zu 1024 Byte) über die
        /// Host-Schnittstelle und wird auf der anderen Seite wieder zusammengesetzt.
        /// </summary>
        [Fact]
        public void FileXFer_SplitsAndJoinsAFile()
        {
            using (var dir = new TempDir())
            {
                // At 1024 bytes per block, 2500 bytes give three XFR1 blocks (1024, 1024, 452), so
                // cmds holds XFR0, three XFR1 commands and XFR9 at index 4.
                byte[] data = new byte[2500];
                new Random(3).NextBytes(data);
                File.WriteAllBytes(dir["source.bin"], data);

                string[] cmds = FileXFer.ConvertFileToXFR(dir["source.bin"], "target.bin");
                Assert.StartsWith("XFR0 target.bin,2500", cmds[0]);
                Assert.Equal("XFR9", cmds[4]);

                string dest = dir["target.bin"];
                // XFer0Cmd takes the destination and the expected length. Each XFR1 payload starts
                // after its five-character prefix.
                Assert.Equal(0, FileXFer.XFer0Cmd(dest, "2500"));
                for (int i = 1; i <= 3; i++)
                    Assert.Equal(0, FileXFer.XFer1Cmd(cmds[i].Substring(5)));
                Assert.Equal(0, FileXFer.XFer9Cmd());
                Assert.Equal(data, File.ReadAllBytes(dest));
                // No TmpXfr.tmp is left after a completed transfer.
                Assert.False(File.Exists(dir["TmpXfr.tmp"]));

                // Eine fehlende Länge wird erkannt: die Zieldatei entsteht nicht.
                Assert.Equal(0, FileXFer.XFer0Cmd(dir["short.bin"], "2500"));
                // Only 1024 of the announced 2500 bytes arrive, so XFer9Cmd returns 1 and creates
                // no target.
                Assert.Equal(0, FileXFer.XFer1Cmd(cmds[1].Substring(5)));
                Assert.Equal(1, FileXFer.XFer9Cmd());
                Assert.False(File.Exists(dir["short.bin"]));
            }
        }

        /// <summary>
        /// Log schreibt in die Protokolldatei der Konfiguration; LogFile sammelt Text und schreibt
        /// ihn beim Flush (oder eine Sekunde nach dem letzten Anhängen).
        /// </summary>
        [Fact]
        public void Log_AndLogFile_Write()
        {
            using (var dir = new TempDir())
            {
                var cfg = new TestConfig(dir["cfg.ini"]);
                cfg.LogFileName = dir["syslog.txt"];
                // Log writes to the file name set on the config just above, so the config must
                // exist first.
                Log.WriteLogFile("first", 42);
                Log.WriteLogFileTimeStamp();
                string text = Log.GetLogFile;
                Assert.Contains("first", text);
                Assert.Contains("42", text);
                Assert.Contains("Stamp: ", text);
                // After the delete, the log holds only a deletion note.
                Log.DeleteLogFile(true);
                Assert.Contains("Syslog file deleted", Log.GetLogFile);
                Assert.DoesNotContain("first", Log.GetLogFile);

                // With no file name, writes have nowhere to go and GetLogFile returns a fixed
                // notice.
                cfg.LogFileName = null;
                Log.WriteLogFile("nowhere");
                Assert.Equal("No Log File defined", Log.GetLogFile);

                var lf = new LogFile(dir["trace.log"]);
                lf.AppendNL("line 1");
                lf.Append("line 2");
                // This check assumes less than a second has passed since the last append, so the
                // text is still only buffered.
                Assert.False(File.Exists(lf.File) && File.ReadAllText(lf.File).Contains("line 1"));
                lf.Flush();
                string t = File.ReadAllText(lf.File);
                Assert.Contains("line 1", t);
                Assert.Contains("line 2", t);
                // Clear removes the file itself.
                lf.Clear();
                Assert.False(File.Exists(lf.File));
            }
        }
    }
}
