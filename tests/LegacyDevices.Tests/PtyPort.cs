using System;
using System.Runtime.InteropServices;
using System.Threading;
using Peldetix.Stubs.BootLoaderDevice;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// An instrument stand-in on a pseudo-terminal, reachable under a port name the drivers accept
/// ("com..." in the current folder, lower case as DriverBase keeps it).
/// </summary>
sealed class PtyPort : IDisposable
{
    [DllImport("libc", SetLastError = true)] static extern int symlink(string target, string link);
    [DllImport("libc", SetLastError = true)] static extern int unlink(string path);

    static int counter;
    readonly Pty pty = new Pty();
    readonly Thread loop;

    public PtyPort(Action<Pty> run)
    {
        PortName = "com" + Environment.TickCount % 10000 + Interlocked.Increment(ref counter);
        unlink(PortName);
        symlink(pty.SlavePath, PortName);
        loop = new Thread(() => run(pty)) { IsBackground = true };
        loop.Start();
    }

    public string PortName { get; }

    public void Dispose()
    {
        pty.Dispose();
        loop.Join(2000);
        unlink(PortName);
    }
}
