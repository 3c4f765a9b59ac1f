/*
 * Runs the flash Loader against a Board reached through its PortName, then checks the result on
 * the board's side: flash contents, pages written, reported firmware and detected CPU. Each test
 * object makes its own temp folder for image files and subscribes to the static
 * Loader.EventProgress. Progress messages gather in a list that serves both as assertion failure
 * text and for checks on expected messages, and Dispose undoes both. Image files are named part
 * number, dash, version. The part number together with the TargetController board decides which
 * CPU the Loader targets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Peldetix.Device.Driver.Flash;
using Peldetix.Stubs.FlashBoardDevice;
using Xunit;

namespace FlashDriver.Tests
{
    /// <summary>The loader against the board stand-in on a pseudo-terminal.</summary>
    public class LoaderTests : IDisposable
    {
        /// <summary>
        /// The GUID gives every test object its own folder, so image files of different tests never
        /// meet; Dispose removes it with its contents.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "FlashDriverTests-" + Guid.NewGuid().ToString("N"));
        readonly List<string> messages = new List<string>();

        public LoaderTests()
        {
            Directory.CreateDirectory(dir);
            // The event is static, so without the matching unsubscribe in Dispose the handlers of
            // finished tests would keep adding to their old lists.
            Loader.EventProgress += OnProgress;
        }

        void OnProgress(object sender, ProgressEventArgs e)
        {
            // Only non-null messages are kept, so the Contains checks and the joined failure text
            // see real lines.
            if (e.Message != null)
                messages.Add(e.Message);
        }

        public void Dispose()
        {
            Loader.EventProgress -= OnProgress;
            Directory.Delete(dir, true);
        }

        [Theory]
        [InlineData(Cpu.RX210, 80059, 0xFFFC0000u)]
        [InlineData(Cpu.RX660, 80100, 0xFFF80000u)]
        public void Programm_WritesRxImageAndBoardReportsItsVersion(Cpu cpu, int ran, uint start)
        {
            byte[] data = { 1, 2, 3, 4, 5, 6, 7, 8 };
            // The data goes 0x1000 above the flash start, e.g. 0xFFFC1000 for the RX210. The
            // version record carries 105, which GetFWInfo is expected to report as 1.05.
            string file = SRec.Write(dir, ran + "-1.05.mot", SRec.RxImage(start + 0x1000, data, "Capo", ran, 105));
            using (Board board = new Board(cpu))
            {
                Loader loader = new Loader(board.PortName, new TargetController(TargetController.eTargetBoard.CapoSL), file);

                // When Programm returns false, the collected progress messages become the
                // assertion's failure text.
                Assert.True(loader.Programm(), string.Join("\n", messages));
                Assert.Equal(data, board.ReadFlash(start + 0x1000, data.Length));
                FWInfo fw = loader.GetFWInfo();
                Assert.Equal("Capo", fw.Name);
                Assert.Equal(ran.ToString(), fw.RAN);
                Assert.Equal(1.05f, fw.fVers);
            }
        }

        [Fact]
        public void Programm_LoadsTheFlashLoaderAndWritesH8Image()
        {
            byte[] data = { 0x10, 0x20, 0x30, 0x40 };
            // An S1 record puts the four bytes at 0x0200 and an S9 record ends the file, with CRLF
            // after each line.
            string file = SRec.Write(dir, "80045-2.08.a20", string.Join("\r\n", SRec.Rec(1, 0x0200, data), SRec.Rec(9, 0, new byte[0])) + "\r\n");
            using (Board board = new Board(Cpu.H8_3687))
            {
                Loader loader = new Loader(board.PortName, new TargetController(TargetController.eTargetBoard.TR), file);

                Assert.True(loader.Programm(), string.Join("\n", messages));
                Assert.Equal(data, board.ReadFlash(0x0200, data.Length));
                // the flash loader's info record, with the transfer baud rate SetParameter put into it
                Assert.Contains("Baudrate: 38400 Baud", messages);
            }
        }

        [Fact]
        public void Rx660Loader_RefusesAnRx210Cpu()
        {
            // An image for part 80100 on a board holding an RX210; the expected error text and
            // zero written pages show the refusal comes before any write.
            string file = SRec.Write(dir, "80100-1.05.mot", SRec.RxImage(0xFFF80000, new byte[] { 1 }, "Capo", 80100, 105));
            using (Board board = new Board(Cpu.RX210))
            {
                Loader loader = new Loader(board.PortName, new TargetController(TargetController.eTargetBoard.CAPO25_Main), file);

                Assert.False(loader.Programm());
                Assert.Contains("Err 3 Wrong CPU RX210", messages);
                Assert.Equal(0, board.PagesWritten);
            }
        }

        [Fact]
        public void Programm_ReturnsFalseForAnImageOfAnUnknownCpu()
        {
            // Neither the board nor the part number names a CPU, so no loader is made.
            string file = SRec.Write(dir, "12345-1.00.mot", SRec.RxImage(0xFFF80000, new byte[] { 1 }, "Capo", 12345, 100));
            using (Board board = new Board(Cpu.RX660))
            {
                Loader loader = new Loader(board.PortName, new TargetController(TargetController.eTargetBoard.CapoSL), file);

                Assert.False(loader.Programm());
                Assert.Equal(0, board.PagesWritten);
            }
        }

        [Fact]
        public void VersionQueries_ReadTheRunningFirmware()
        {
            // The image path under dir is never written; the form is built with a file name only,
            // and the board's H8Version is set to 2.08.
            using (Board board = new Board(Cpu.H8_3687) { H8Version = "2.08" })
            using (TinyFlashLoaderDev.MainForm form = new TinyFlashLoaderDev.MainForm(board.PortName, TargetController.eTargetBoard.TR, Path.Combine(dir, "80045-2.08.a20")))
            {
                Assert.Equal(2.08f, form.Version);
                // SendCmdTR is expected to echo the command followed by the version, and to give
                // the text Timeout for a command the board leaves unanswered.
                Assert.Equal("?v1,2.08", form._Loader.SendCmdTR("?v1\r"));
                Assert.Equal("Timeout", form._Loader.SendCmdTR("xx\r"));
            }
        }

        [Fact]
        public void MainFormVersion_IsNaNWhileTheBoardGivesNoVersion()
        {
            string file = Path.Combine(dir, "80100-1.05.mot");
            using (Board board = new Board(Cpu.RX660))
            using (TinyFlashLoaderDev.MainForm form = new TinyFlashLoaderDev.MainForm(board.PortName, TargetController.eTargetBoard.CapoSL, file))
            {
                // With no H8Version set on the RX660 board, Version is NaN rather than zero.
                Assert.True(float.IsNaN(form.Version));
            }
        }

        [Theory]
        [InlineData(Cpu.RX210, TargetController.eH8Controller.RX210_F52106)]
        [InlineData(Cpu.RX660, TargetController.eH8Controller.RX660_F56604)]
        public void LoaderWithoutImage_DetectsTheCpuOfABlankBoard(Cpu cpu, TargetController.eH8Controller expected)
        {
            using (Board board = new Board(cpu))
            {
                // No image file is passed, and the CPU is read only after the port is closed, so
                // detection is done by the time construction and closing finish.
                Loader loader = new Loader(board.PortName, new TargetController(TargetController.eTargetBoard.Capo50V));
                loader.CloseSerialPort();

                Assert.Equal(expected, loader.Board.H8Controller);
            }
        }
    }
}
