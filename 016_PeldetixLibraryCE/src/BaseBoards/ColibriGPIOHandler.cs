using System;
using System.Collections.Generic;

namespace Peldetix.Library.CE.BaseBoards
{
    /// <summary>
    /// GPIO-Zugriff für Colibri-Module ohne TdxLib (T20, PXA): alternative Funktion, Richtung,
    /// Pegel und Pull-Zustand je GPIO-Nummer. Ein Exemplar je Prozess (GetInstance); das
    /// Board setzt es beim Beenden auf null zurück.
    /// Die Pegel der Ausgänge werden gehalten und als Eingangspegel zurückgelesen.
    /// </summary>
    public class ColibriGPIOHandler
    {
        private static ColibriGPIOHandler _instance;
        private readonly Dictionary<uint, bool> _levels = new Dictionary<uint, bool>();
        private readonly Dictionary<uint, bool> _isOutput = new Dictionary<uint, bool>();
        private readonly Dictionary<uint, uint> _altFn = new Dictionary<uint, uint>();
        private readonly Dictionary<uint, int> _pull = new Dictionary<uint, int>();

        private ColibriGPIOHandler()
        {
        }

        public static ColibriGPIOHandler GetInstance
        {
            get
            {
                if (_instance == null)
                    _instance = new ColibriGPIOHandler();
                return _instance;
            }
            set { _instance = value; }
        }

        /// <summary>
        /// Alternative Funktion (uint.MaxValue = GPIO) und Richtung eines Pins.
        /// </summary>
        public void SetAltFn(uint gpio, uint altFn, bool output)
        {
            lock (this)
            {
                _altFn[gpio] = altFn;
                _isOutput[gpio] = output;
            }
        }

        public void SetLevel(uint gpio, bool level)
        {
            lock (this)
                _levels[gpio] = level;
        }

        public bool GetLevel(uint gpio)
        {
            lock (this)
            {
                bool level;
                return _levels.TryGetValue(gpio, out level) && level;
            }
        }

        /// <summary>
        /// Pull-Zustand eines Tegra-Pins (0 = keiner, 1 = Pull-down, 2 = Pull-up); ein Pull-up
        /// hebt den Eingangspegel an, solange nichts anderes gesetzt ist.
        /// </summary>
        public void TegraSetPullState(uint gpio, int state)
        {
            lock (this)
            {
                _pull[gpio] = state;
                if (!_levels.ContainsKey(gpio))
                    _levels[gpio] = state == 2;
            }
        }
    }
}
