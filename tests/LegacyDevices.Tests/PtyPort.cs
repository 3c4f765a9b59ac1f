using System;
using System.Threading;
using Peldetix.Stubs.FlashBoardDevice;
using Xunit;

/// <summary>
/// An instrument stand-in on a pseudo-terminal, reachable under a port name the drivers accept
/// ("com..." in the current folder, lower case as DriverBase keeps it).
/// </summary>
sealed class PtyPort : IDisposable
{
    static int counter;
    readonly Pty pty;
    readonly Thread loop;

    public PtyPort(Action<Pty> run)
    {
        PortName = "com" + Environment.TickCount % 10000 + Interlocked.Increment(ref counter);
        pty = new Pty(PortName);
        loop = new Thread(() => run(pty)) { IsBackground = true };
        loop.Start();
    }

    public string PortName { get; }

    public void Dispose()
    {
        pty.Dispose();
        loop.Join(2000);
    }
}
