using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Peldetix.Library.CE.Misc
{
    /// <summary>
    /// Ein Auswahlwert mit Anzeigetext (für ObjectChanger, VistaButtonArray).
    /// </summary>
    public interface ICaption
    {
        string Caption { get; }
        object tag { get; set; }
    }

    /// <summary>
    /// Zeitmessung der Bibliothek; dieselbe Klasse wie Peldetix.DataAdapter.Misc.Zeitmessung.
    /// </summary>
    public class Zeitmessung : Peldetix.DataAdapter.Misc.Zeitmessung
    {
        /// <summary>
        /// Startzeit (Environment.TickCount) des gemessenen Abschnitts; der Aufrufer setzt sie neu.
        /// </summary>
        public int Start = System.Environment.TickCount;
    }

    /// <summary>
    /// Einfacher Ablauf-Timer über Environment.TickCount: Begin startet eine Wartezeit,
    /// IF_End meldet, ob sie abgelaufen ist.
    /// </summary>
    public class TimerTick
    {
        private int _start;
        private int _duration;

        public TimerTick(int ms)
        {
            Begin(ms);
        }

        public void Begin(int ms)
        {
            _start = Environment.TickCount;
            _duration = ms;
        }

        public bool IF_End()
        {
            return unchecked(Environment.TickCount - _start) >= _duration;
        }

        public int Elapsed
        {
            get { return unchecked(Environment.TickCount - _start); }
        }
    }
}
