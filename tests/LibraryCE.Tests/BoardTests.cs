using System;
using System.IO;
using Peldetix.Library.CE.BaseBoards;
using Xunit;

namespace LibraryCE.Tests
{
    public class BoardTests
    {
        /// <summary>
        /// Auf diesem Rechner antworten TdxLib und SysInfoLib ohne Modul: die Erkennung ergibt
        /// die Familie Unknown, kein NetDCU8 und kein Colibri; die Firmware nimmt dann ihr
        /// NullBoard, dessen Laufwerke Ordner unter dem Programm sind.
        /// </summary>
        [Fact]
        public void Detection_FallsBackToTheNullBoard()
        {
            Assert.Equal(ColibriFamily.Unknown, Colibri.GetKernelInfo.Family);
            Assert.False(Colibri.isColibriPXA);
            Assert.False(NetDCU8.isNetDCU8);
            Assert.False(ColibriTdxLib.isIMX6CPU());
            Assert.False(ColibriTdxLib.isT20CPU());

            using (var dir = new TempDir())
            {
                var board = new TestBoard(dir.Path);
                ActualBaseBoard.ActBaseBoard = board;
                IBaseBoard b = ActualBaseBoard.ActBaseBoard;

                Assert.False(b.isT20iMX6);
                Assert.Equal(-1, b.ComPortDevice);
                Assert.Equal(-1, b.ComPortPC);
                Assert.False(b.TestPorts());
                Assert.Equal(ColibriFamily.Unknown, b.GetKernelInfo.Family);
                Assert.StartsWith(dir.Path, b.PathDisk);
                Assert.EndsWith(@"FlashDisk\", b.PathDisk);
                Assert.EndsWith(@"USB HD\", b.PathUSBKey);
                Assert.EndsWith(@"UPDATE\", b.PathUpdate);

                // Ausgänge werden gehalten, nicht geschaltet.
                b.SetRelais1(true);
                b.SetBacklight(BaseBoard.eDIOBacklight.Off);
                Assert.True(board.Relais1);
                Assert.Equal(BaseBoard.eDIOBacklight.Off, board.Backlight);

                // Der Ordner der Anwendung ist ein Pfad (kein file:-URI).
                Assert.True(Directory.Exists(b.PathAppExe.TrimEnd('\\')));
            }
        }

        /// <summary>
        /// Ein Fehler der TdxLib-Übertragung (hier ein txBuffer kürzer als numberOfFrames) kommt
        /// beim Aufrufer an, statt als Erfolg mit einem Puffer aus einer Null zu enden.
        /// </summary>
        [Fact]
        public void TdxSpi_TransferErrorReachesTheCaller()
        {
            using (var dir = new TempDir())
            {
                ActualBaseBoard.ActBaseBoard = new TestBoard(dir.Path);
                var spi = new ColibriSPI(ColibriFamily.TdxLib_T20);
                Assert.True(spi.SPIInit(8, false, ColibriSPILib.SPIMode.SPI_MODE_0));
                uint[] rx;
                Assert.Throws<IndexOutOfRangeException>(() => spi.SPIReadWritePolling(out rx, new uint[1], 3));
                spi.SPIDeinit();
            }
        }
    }
}
