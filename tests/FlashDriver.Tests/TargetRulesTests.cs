/*
 * Checks two static rules that work on file names alone: the firmware version read after the last
 * dash, and the board and CPU chosen from the part number.
 */
using Peldetix.Device.Driver.Flash;
using Xunit;

namespace FlashDriver.Tests
{
    public class TargetRulesTests
    {
        [Theory]
        [InlineData(@"\FFSDISK\Update\80045-2.08.a20", 2.08f)]
        [InlineData("80041-1.a", 0f)]           // less than four characters after the last '-'
        [InlineData("80041-x.yz.a20", 0f)]      // no number
        public void GetA20Version_ReadsTheFourCharactersAfterTheLastDash(string file, float expected)
        {
            // A version that is too short or not a number yields 0 rather than an exception.
            Assert.Equal(expected, Loader.GetA20Version(file));
        }

        [Theory]
        [InlineData("10156A-1.02.a20", TargetController.eTargetBoard.TR1, TargetController.eH8Controller.H8_3687)]
        [InlineData("FW-80059-1.03.mot", TargetController.eTargetBoard.CAPO25_Main, TargetController.eH8Controller.RX210_F52106)]
        [InlineData("80102-1.12.mot", TargetController.eTargetBoard.CTT1, TargetController.eH8Controller.RX660_F56604)]
        [InlineData("12345-1.00.mot", TargetController.eTargetBoard.unkn, TargetController.eH8Controller.unkn)]
        public void AutoDetectDevice_TakesBoardAndCpuFromThePartNumber(string file, TargetController.eTargetBoard board, TargetController.eH8Controller cpu)
        {
            // A prefix such as FW- or a letter after the digits still matches; an unknown number
            // gives unkn for both board and CPU.
            TargetController.sDetectDevice d = TargetController.AutoDetectDevice(file);

            Assert.Equal(board, d.Board);
            Assert.Equal(cpu, d.Controller);
        }
    }
}
