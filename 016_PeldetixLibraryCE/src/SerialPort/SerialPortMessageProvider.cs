using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Peldetix.Library.CE.SerialPort
{
    /// <summary>
    /// Provider der Host-Schnittstelle: ein Empfangsthread (_thdRecMessage) sammelt die ankommenden
    /// Zeichen zu Nachrichten (bis CR oder LF, einschliesslich) und meldet jede neue Nachricht mit
    /// NewData (die Nachricht ist der sender). ReadLine* und Read liefern die nächste Nachricht aus der Warteschlange,
    /// InBufferCount ist die Zahl der wartenden Nachrichten.
    /// </summary>
    public class SerialPortMessageProvider : SerialPortNativeProvider
    {
        /// <summary>Eine neue Nachricht liegt vor.</summary>
        public event EventHandler NewData;

        /// <summary>Der Empfangsthread; läuft, solange der Port geöffnet ist.</summary>
        public Thread _thdRecMessage;

        private readonly Queue<string> _messages = new Queue<string>();
        private readonly StringBuilder _current = new StringBuilder();
        private readonly AutoResetEvent _messageArrived = new AutoResetEvent(false);

        public SerialPortMessageProvider()
        {
        }

        /// <summary>
        /// Startet den Empfangsthread (ein laufender Thread wird nicht doppelt gestartet).
        /// </summary>
        public void StartRecMessageThread()
        {
            if (_thdRecMessage != null && _thdRecMessage.IsAlive)
                return;
            _thdRecMessage = new Thread(RecMessage);
            _thdRecMessage.Name = "RecMessage()";
            _thdRecMessage.IsBackground = true;
            _thdRecMessage.Start();
        }

        private void RecMessage()
        {
            try
            {
                while (_port.IsOpen)
                {
                    if (_port.BytesToRead == 0)
                    {
                        Thread.Sleep(5);
                        continue;
                    }
                    char ch = (char)_port.ReadByte();
                    string complete = null;
                    lock (_messages)
                    {
                        _current.Append(ch);
                        if (ch == '\r' || ch == '\n')
                        {
                            complete = _current.ToString();
                            _messages.Enqueue(complete);
                            _current.Length = 0;
                        }
                    }
                    if (complete != null)
                    {
                        _messageArrived.Set();
                        // die Firmwares (HostDrv) erhalten die Nachricht als sender
                        if (NewData != null)
                            NewData(complete, EventArgs.Empty);
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception)
            {
                // Port geschlossen oder entfernt: der Thread endet.
            }
        }

        public override int InBufferCount
        {
            get { lock (_messages) return _messages.Count; }
        }

        public override void ClearBuffers()
        {
            ClearInBuffer();
            ClearOutBuffer();
        }

        public override void ClearInBuffer()
        {
            lock (_messages)
            {
                _messages.Clear();
                _current.Length = 0;
            }
            base.ClearInBuffer();
        }

        /// <summary>
        /// Die nächste Nachricht, bis zu Timeout ms gewartet; leerer String ohne Nachricht.
        /// </summary>
        private string NextMessage(int Timeout)
        {
            int deadline = Environment.TickCount + Timeout;
            while (true)
            {
                lock (_messages)
                {
                    if (_messages.Count > 0)
                        return _messages.Dequeue();
                }
                int rest = deadline - Environment.TickCount;
                if (rest <= 0 || !_port.IsOpen)
                    return string.Empty;
                _messageArrived.WaitOne(rest, false);
            }
        }

        public override string Read(int BufferSize, int Timeout)
        {
            return NextMessage(Timeout);
        }

        public override string ReadLineCRLF(int Timeout)
        {
            return NextMessage(Timeout);
        }

        public override string ReadLineTRLimited(char TerminatorFrom, char TerminatorTo, int Timeout, int MaxChar)
        {
            return NextMessage(Timeout);
        }

        protected override int ReadChar(int deadline)
        {
            throw new InvalidOperationException("SerialPortMessageProvider reads whole messages");
        }

        public override void Close()
        {
            base.Close();
            _messageArrived.Set();
        }

        /// <summary>
        /// Öffnet den Port und startet den Empfangsthread.
        /// </summary>
        public override bool Open()
        {
            bool ok = base.Open();
            if (ok)
                StartRecMessageThread();
            return ok;
        }
    }
}
