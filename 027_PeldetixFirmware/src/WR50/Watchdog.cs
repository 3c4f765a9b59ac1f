using System;

namespace Peldetix.Firmware.WR50
{
    /// <summary>
    /// Host-Watchdog: läuft nach dem Nachladen (Reset) dReloadTime Sekunden; IfEnd meldet den
    /// Ablauf. dReloadTime 0 schaltet ihn ab (SETWD 0).
    /// </summary>
    public class Watchdog
    {
        public double dReloadTime = 0d;

        private bool _Running;
        private DateTime _End;

        public void Reset()
        {
            _Running = dReloadTime > 0d;
            if (_Running) _End = DateTime.Now.AddSeconds(dReloadTime);
        }

        public void Stop()
        {
            _Running = false;
        }

        public bool IfEnd()
        {
            return _Running && dReloadTime > 0d && DateTime.Now >= _End;
        }
    }
}
