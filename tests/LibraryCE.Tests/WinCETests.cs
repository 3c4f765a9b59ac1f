using System;
using System.IO;
using Peldetix.Library.CE;
using Xunit;

namespace LibraryCE.Tests
{
    /// <summary>
    /// Die WinCE-Hilfen rufen coredll.dll; die dllmap neben der Bibliothek leitet auf
    /// libcenative.so (stubs/CENative) mit neutralen Antworten.
    /// </summary>
    public class WinCETests
    {
        [Fact]
        public void Helpers_RunThroughTheNativeStandIn()
        {
            // Kein Fenster "HHTaskBar" und kein Fenster mit diesem Titel: FindWindow findet nichts.
            Assert.False(WinCE.ActivateWindow("Peldetix Firmware"));

            // Die Uhr wird angenommen, aber nicht gestellt.
            DateTime before = DateTime.Now;
            Assert.True(WinCE.SetLocalTime(new DateTime(2001, 2, 3, 4, 5, 6)));
            Assert.True(Math.Abs((DateTime.Now - before).TotalMinutes) < 5);

            // Speicher des Laufwerks (statvfs) und des RAM (sysconf).
            WinCE.MemInf mem = WinCE.GetMemoryInfo(Path.GetTempPath());
            Assert.True(mem.lpTotalNumberOfMB > 0);
            Assert.InRange(mem.lpTotalNumberOfFreePercent, 0, 100);
            WinCE.MemoryRAM ram = WinCE.GetMemoryRAM();
            Assert.True(ram.RamTotal > 0);

            // Cursor: der Zustand wird gehalten, der Zähler der Stand-in bleibt ausgeglichen.
            WinCE.ShowCursor();
            Assert.True(WinCE.CursorVisible);
            WinCE.HideCursor();
            Assert.False(WinCE.CursorVisible);

            // SipShowIM gelingt; ein Prozess, den es nicht gibt, startet nicht.
            Assert.False(WinCE.ExecuteApplication(@"\Windows\gibtsnicht.exe"));
        }
    }
}
