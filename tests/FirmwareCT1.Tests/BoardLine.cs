using System.Threading;
using Peldetix.Stubs.FlashBoardDevice;

namespace FirmwareCT1.Tests
{
    /// <summary>
    /// The CT1 main board (028's CT1BoardStandIn) on the firmware's device port: commands from the pty go to the
    /// stand-in, its replies and the packets it sends at its own pace go back.
    /// </summary>
    sealed class BoardLine
    {
        public readonly CT1BoardStandIn Board = new CT1BoardStandIn();
        readonly Pty pty;

        public BoardLine(string portName)
        {
            Board.FirmwareVersion = "3.54";          // the firmware asks for at least 3.54
            pty = new Pty(portName);
            pty.BytesReceived += d => Board.Write(d);
            pty.Listen();
            Thread t = new Thread(() =>
            {
                while (true)
                {
                    string s = Board.ReadExisting();
                    if (s.Length > 0)
                    {
                        byte[] b = new byte[s.Length];
                        for (int i = 0; i < s.Length; i++) b[i] = (byte)s[i];
                        pty.Write(b);
                    }
                    Thread.Sleep(5);
                }
            });
            t.IsBackground = true;
            t.Start();
        }
    }
}
