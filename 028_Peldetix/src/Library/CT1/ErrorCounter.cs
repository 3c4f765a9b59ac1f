using System;

namespace Peldetix.Library.CT1
{
    /// <summary>
    /// Zählt Fehler in Folge (z.B. Kommunikationsfehler): ab Limit Fehlern ist Error gesetzt.
    /// Die Aktion wird bei jedem Wechsel von Error aufgerufen (true = Fehler, false = wieder gut).
    /// </summary>
    public class ErrorCounter
    {
        private int Limit;
        private int Count;
        private Action<bool> OnChange;

        public ErrorCounter(int limit, Action<bool> onChange)
        {
            Limit = limit;
            OnChange = onChange;
        }

        /// <summary>Fehlerzustand: Limit Fehler in Folge</summary>
        public bool Error { get; private set; }

        public void IncError()
        {
            if (Count < Limit)
                Count++;
            SetError(Count >= Limit);
        }

        public void ResetError()
        {
            Count = 0;
            SetError(false);
        }

        private void SetError(bool err)
        {
            if (err == Error)
                return;
            Error = err;
            if (OnChange != null)
                OnChange(err);
        }
    }
}
