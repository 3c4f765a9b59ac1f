using System;

namespace SerialNET
{
    // Delegates der Port-Ereignisse
    /// <summary>CTS hat sich geändert; Status ist der neue Pegel.</summary>
    public delegate void OnCTS(bool Status);
    /// <summary>DCD hat sich geändert.</summary>
    public delegate void OnDCD(bool Status);
    /// <summary>DSR hat sich geändert.</summary>
    public delegate void OnDSR(bool Status);
    /// <summary>RI hat sich geändert.</summary>
    public delegate void OnRI(bool Status);
    /// <summary>Der Port wurde wegen eines Fehlers geschlossen; Error ist der Windows-Fehlercode.</summary>
    public delegate void OnForceClose(int Error);
    /// <summary>Eine Nachricht wurde gelesen; null bedeutet, dass der Timeout abgelaufen ist.</summary>
    public delegate void OnRead(string Data);
    /// <summary>Ein Schreibauftrag ist fertig; Count ist die Zahl der geschriebenen Bytes.</summary>
    public delegate void OnWritten(int Count);

    /// <summary>
    /// Ein Ereignis des Ports mit seinen Daten. Genau ein Do*-Flag ist gesetzt; Port.DoEvent ruft
    /// den passenden Handler, entweder direkt oder über ChangeToMainThread im GUI-Thread.
    /// </summary>
    internal class CallbackWrapper
    {
        private readonly Port m_port;

        public bool DoOnRead;
        public bool DoOnWritten;
        public bool DoOnCTS;
        public bool DoOnDCD;
        public bool DoOnDSR;
        public bool DoOnRI;
        public bool DoOnForceClose;

        public string StringData;
        public int IntData;
        public bool BoolData;

        public CallbackWrapper(Port port)
        {
            m_port = port;
        }

        /// <summary>
        /// Ziel von Control.Invoke: führt das Ereignis im Thread des Parent-Controls aus.
        /// </summary>
        public void ChangeToMainThread(object sender, EventArgs e)
        {
            m_port.DoEvent(this);
        }
    }

    /// <summary>
    /// Ein Ereignis des virtuellen Ports (VPort), wie CallbackWrapper für Port.
    /// </summary>
    internal class VCallbackWrapper
    {
        private readonly VPort m_port;

        public bool DoOnOpened;
        public bool DoOnClosed;
        public bool DoOnDataFromPort;

        public string StringData;

        public VCallbackWrapper(VPort port)
        {
            m_port = port;
        }

        public void ChangeToMainThread(object sender, EventArgs e)
        {
            m_port.DoEvent(this);
        }
    }
}
