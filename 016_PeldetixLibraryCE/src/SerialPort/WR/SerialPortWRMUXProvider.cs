/*
 * A serial port provider that queues outgoing text and sends it from one high-priority spooler
 * thread, which also discovers and drives a chain of multiplexer units. Write calls only enqueue
 * strings in a synchronized queue. The thread sends an escape query and classifies the replies as
 * Gebe mode, where queued bytes go out one by one with XOFF/XON pacing, or WRMUX mode, where each
 * unit's commands and input queries run in turn. After 50 idle cycles the chain is scanned again.
 * Chain and input changes are raised as events, and the _ClrOutputBuffer flag lets callers abort a
 * send in progress.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.IO.Ports;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Diagnostics;

namespace Peldetix.Library.CE.SerialPort.WR
{
    /// <summary>
    /// Use a serial port ( 0 = COM0 1 = COM1 ... )
    /// </summary>
    public sealed class SerialPortWRMUXProvider : SerialPortBase, ISerialPortProvider
    {
        /// <summary>
        /// All interface properties below read or write this wrapped port.
        /// </summary>
        public System.IO.Ports.SerialPort SerPort
        {
            get
            {
                return _port._Port;
            }
        }

        /// <summary>
        /// Callers enqueue strings here and the spooler thread dequeues them. Single operations are
        /// thread-safe; WRMUX_Module_G also locks SyncRoot so that its count check and Dequeue
        /// happen together.
        /// </summary>
        Queue _quSpoolerData = Queue.Synchronized(new Queue());

        // XOFF/XON-Protocol on WR-Mux
        const int XON = 17;
        const int XOFF = 19;

        /// <summary>
        /// The maximum time in ms that WaitXoffXon waits for XON after receiving XOFF.
        /// </summary>
        int XoffTimeOut = 2000;

        /// <summary>
        /// Escape query
        /// </summary>
        readonly byte[] EscVG = new byte[] { 027, (byte)'V', AdrGebe };
        /// <summary>
        /// Start adress Gebe
        /// </summary>
        const byte AdrGebe = 0xFA;

        /// <summary>
        /// A single carriage return, written before the escape query when the previous scan found a
        /// WRMUX chain.
        /// </summary>
        byte[] nl = new byte[] { 0x0d };

        #region ---members---

        System.Threading.Thread _thdSpooler;
        /// <summary>
        /// Set from caller threads by ClearBuffers and ClearOutBuffer. WRMUX_Module_G checks it
        /// before each byte, and it is reset after a send, after an abort and at each rescan.
        /// </summary>
        bool _ClrOutputBuffer;

        /// <summary>
        /// WRMuxUnits holds all five units for scanning and command handling. WRMuxs holds only the
        /// four WRMUX units, and the present ones among them are packed into ActiveWRMuxs.
        /// </summary>
        public WRMUXUnit[] WRMuxUnits = new WRMUXUnit[] { WRMUX.WrMux_A, WRMUX.WrMux_B, WRMUX.WrMux_C, WRMUX.WrMux_D, WRMUXPrinter.WrMux_P };
        public WRMUX[] WRMuxs = new WRMUX[] { WRMUX.WrMux_A, WRMUX.WrMux_B, WRMUX.WrMux_C, WRMUX.WrMux_D };
        public WRMUX[] ActiveWRMuxs = new WRMUX[4];

        /// <summary>
        /// During a scan, WRMuxChain is built from the address characters of the units found. It is
        /// compared with the previous chain to detect a change.
        /// </summary>
        public eWRMUXMode WRMuxChainMode;
        public int WRMuxCount;
        public string WRMuxChain = string.Empty;

        #endregion

        #region class members

        /// <summary>
        /// Ein Zeichen je Byte (Latin-1): die Antworten der Mux-Einheiten (RecOk = 0xF0 | Adresse)
        /// werden als Zeichen mit den Bytes verglichen. Encoding.Default ist auf dem Gerät die
        /// Codepage 1252 (gleiche Zeichen für 0xA0..0xFF), unter Mono aber UTF-8, das aus diesen
        /// Bytes U+FFFD macht.
        /// </summary>
        private static readonly Encoding PortEncoding = Encoding.GetEncoding(28591);

        /// <summary>
        /// With nCOM of -1, only the port wrapper is created; no port name, encoding or spooler is
        /// set up. Any other value selects COM{nCOM}, and Init then opens the port.
        /// </summary>
        public SerialPortWRMUXProvider(int nCOM)
        {
            _port = new SerP(new System.IO.Ports.SerialPort());
            if (nCOM == -1) return;
            ((ISerialPortProvider)this).ComPort = nCOM;
            (SerPort).Encoding = PortEncoding;
            Init();
        }

        /// <summary>
        /// An open port passed in here is closed by Init, reconfigured and reopened.
        /// </summary>
        public SerialPortWRMUXProvider(System.IO.Ports.SerialPort p)
        {
            _port = new SerP(p);
            (SerPort).Encoding = PortEncoding;
            Init();
        }

        /// <summary>
        /// The finalizer aborts the spooler thread before disposing the port it uses.
        /// </summary>
        ~SerialPortWRMUXProvider()
        {
            if (_thdSpooler != null) _thdSpooler.Abort();
            (SerPort).Dispose();
        }

        #endregion

        #region ISerialProvider implementation


        int ISerialPortProvider.BaudRate
        {
            get
            {
                return SerPort.BaudRate;
            }
            set
            {
                (SerPort).BaudRate = value;
            }
        }

        bool ISerialPortProvider.Break
        {
            set
            {
                (SerPort).BreakState = value;
            }
        }

        int ISerialPortProvider.ComPort
        {
            get
            {
                // Parses the single character after "COM", so "COM3" gives 3.
                return Convert.ToInt32(SerPort.PortName.Substring(3, 1));
            }
            set
            {
                (SerPort).PortName = string.Format("COM{0}", value);
            }
        }

        bool ISerialPortProvider.CTS
        {
            get
            {
                return SerPort.CtsHolding;
            }
        }

        int ISerialPortProvider.DataBits
        {
            get
            {
                return (SerPort).DataBits;
            }
            set
            {
                (SerPort).DataBits = value;
            }
        }

        bool ISerialPortProvider.DCD
        {
            get
            {
                return SerPort.CDHolding;
            }
        }

        bool ISerialPortProvider.DSR
        {
            get
            {
                return SerPort.DsrHolding;
            }
        }

        bool ISerialPortProvider.DTR
        {
            set
            {
                (SerPort).DtrEnable = value;
            }
        }

        bool ISerialPortProvider.Enabled
        {
            get
            {
                return (SerPort).IsOpen;
            }
            set
            {
                if (value)
                {
                    (SerPort).Open();
                }
                else
                {
                    (SerPort).Close();
                }
            }
        }

        Handshake ISerialPortProvider.Handshake
        {
            set
            {
                (SerPort).Handshake = value;
            }
        }

        int ISerialPortProvider.InBufferCount
        {
            get
            {
                return (SerPort).BytesToRead;
            }
        }

        /// <summary>
        /// This counts queued strings, not bytes.
        /// </summary>
        int ISerialPortProvider.OutBufferCount
        {
            get
            {
                return _quSpoolerData.Count;
            }
        }

        int ISerialPortProvider.InBufferSize
        {
            set
            {
                (SerPort).ReadBufferSize = value;
            }
        }

        bool ISerialPortProvider.InfraRed
        {
            set { throw new NotImplementedException("The method or operation is not implemented."); }
        }

        Parity ISerialPortProvider.Parity
        {
            set
            {
                (SerPort).Parity = value;
            }
        }

        bool ISerialPortProvider.RI
        {
            get { throw new NotImplementedException("The method or operation is not implemented."); }
        }

        bool ISerialPortProvider.RTS
        {
            set
            {
                (SerPort).RtsEnable = value;
            }
        }

        string ISerialPortProvider.StartTrigger
        {
            get
            {
                throw new NotImplementedException("The method or operation is not implemented.");
            }
            set
            {
                throw new NotImplementedException("The method or operation is not implemented.");
            }
        }

        string endTrigger;
        string ISerialPortProvider.EndTrigger
        {
            get
            {
                return endTrigger;
            }
            set
            {
                endTrigger = value;
            }
        }


        StopBits ISerialPortProvider.StopBits
        {
            get
            {
                return SerPort.StopBits;
            }
            set
            {
                (SerPort).StopBits = value;
            }
        }

        int ISerialPortProvider.Timeout
        {
            get
            {
                return (SerPort).WriteTimeout;
            }
            set
            {
                (SerPort).WriteTimeout = value;
            }
        }

        /// <summary>
        /// Returns true at once when the port is already open; otherwise it opens the port and
        /// reports whether that worked.
        /// </summary>
        bool ISerialPortProvider.Open()
        {
            if (((ISerialPortProvider)this).Enabled) return true;
            ((ISerialPortProvider)this).Enabled = true;
            return ((ISerialPortProvider)this).Enabled;
        }

        /// <summary>
        /// Open the COM Port
        /// </summary>
        /// <param name="ComPort"></param>
        /// <returns></returns>
        bool ISerialPortProvider.Open(int ComPort)
        {
            ((ISerialPortProvider)this).ComPort = ComPort;
            return ((ISerialPortProvider)this).Open();
        }

        /// <summary>
        /// Open the COM Port
        /// </summary>
        /// <param name="ComPort"></param>
        /// <returns></returns>
        bool ISerialPortProvider.Open(int ComPort, int BaudRate)
        {
            ((ISerialPortProvider)this).BaudRate = BaudRate;
            return ((ISerialPortProvider)this).Open(ComPort);
        }

        /// <summary>
        /// Discards received data, empties the queue, and sets the flag so that a string being sent
        /// in Gebe mode is aborted as well.
        /// </summary>
        void ISerialPortProvider.ClearBuffers()
        {
            (SerPort).DiscardInBuffer();
            _quSpoolerData.Clear();
            _ClrOutputBuffer = true;
        }

        void ISerialPortProvider.ClearInBuffer()
        {
            (SerPort).DiscardInBuffer();
        }

        /// <summary>
        /// Only sets the flag. In Gebe mode, the spooler reacts by dropping the current string and
        /// the queue.
        /// </summary>
        void ISerialPortProvider.ClearOutBuffer()
        {
            _ClrOutputBuffer = true;
        }

        void ISerialPortProvider.Close()
        {
            ((ISerialPortProvider)this).Enabled = false;
        }

        string ISerialPortProvider.Read()
        {
            // The default read uses Timeout, which maps to the port's WriteTimeout.
            return ((ISerialPortProvider)this).ReadLineTRLimited('\x01', '\x00', ((ISerialPortProvider)this).Timeout, 128);
        }

        string ISerialPortProvider.Read(int Timeout)
        {
            return ((ISerialPortProvider)this).ReadLineTRLimited('\x01', '\x00', Timeout, 128);
        }

        string ISerialPortProvider.Read(int BufferSize, int Timeout)
        {
            return ((ISerialPortProvider)this).ReadLineTRLimited('\x01', '\x00', Timeout, BufferSize);
        }

        string ISerialPortProvider.ReadLineCR(int Timeout)
        {
            return ((ISerialPortProvider)this).ReadLineTR('\r', '\r', Timeout);
        }

        string ISerialPortProvider.ReadLineLF(int Timeout)
        {
            return ((ISerialPortProvider)this).ReadLineTR('\n', '\n', Timeout);
        }

        string ISerialPortProvider.ReadLineCRLF(int Timeout)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        string ISerialPortProvider.ReadLineTR(char TerminatorFrom, char TerminatorTo, int Timeout)
        {
            return ((ISerialPortProvider)this).ReadLineTRLimited(TerminatorFrom, TerminatorTo, Timeout, 64);
        }

        string ISerialPortProvider.ReadLineTRLimited(char TerminatorFrom, char TerminatorTo, int Timeout, int MaxChar)
        {
            throw new System.NotImplementedException("Wurde noch nicht getestet");
        }

        private string ReadExisting()
        {
            return "";
        }

        /// <summary>
        /// Writes only enqueue data, and the return value is always 0 whatever the length.
        /// </summary>
        int ISerialPortProvider.Write(string Data)
        {
            FillSpooler(Data);
            return 0;
        }

        int ISerialPortProvider.Write(string Format, params object[] DataArgs)
        {
            string sOut = string.Format(Format, DataArgs);
            return ((ISerialPortProvider)this).Write(sOut);
        }

        int ISerialPortProvider.Write(byte Data)
        {
            // A byte becomes a one-character string. The spooler later casts each character back
            // to a byte, so values 0 to 255 round-trip.
            string sOut = new string((char)Data, 1);
            FillSpooler(sOut);
            return 0;
        }

        private void _port_ErrorReceived(object sender, System.IO.Ports.SerialErrorReceivedEventArgs e)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region --- members ---

        public SerP _port;

        #endregion

        /// <summary>
        /// Initialize data
        /// </summary>
        public void Init()
        {
            InitDefaultValues();
        }

        /// <summary>
        /// Applies 19200 baud, 8N1, no handshake, a 1 ms read timeout and a 16-byte write buffer,
        /// then reopens the port and starts a fresh spooler. The port is closed first because
        /// SerialPort rejects buffer size changes while open.
        /// </summary>
        private void InitDefaultValues()
        {
            // A running spooler is stopped first, so only one thread drives the port.
            if (_thdSpooler != null)
            {
                _thdSpooler.Abort();
                // Join blocks until the aborted thread has left PrinterSpooler, so the old and new
                // threads never overlap.
                _thdSpooler.Join();
            }
            if (SerPort.IsOpen) SerPort.Close();
            ((ISerialPortProvider)this).DataBits = 8;
            ((ISerialPortProvider)this).StopBits = StopBits.One;
            (SerPort).ReadTimeout = 1;
            (SerPort).WriteBufferSize = 16;
            ((ISerialPortProvider)this).BaudRate = 19200;
            ((ISerialPortProvider)this).Parity = Parity.None;
            ((ISerialPortProvider)this).DataBits = 8;
            ((ISerialPortProvider)this).StopBits = StopBits.One;
            (SerPort).Handshake = Handshake.None;
            SerPort.Open();

            StartSpoolerThread();
        }

        private void FillSpooler(string s)
        {
            _quSpoolerData.Enqueue(s);
        }

        /// <summary>
        /// start SpoolerThread transmitting the spooled data
        /// </summary>
        public void StartSpoolerThread()
        {
            // Background thread at the highest priority. It runs until aborted, through
            // HoldSpoolerThread or the finalizer, or until the process exits.
            _thdSpooler = new System.Threading.Thread(new ThreadStart(PrinterSpooler));
            _thdSpooler.IsBackground = true;
            _thdSpooler.Name = "PrinterSpooler()";
            _thdSpooler.Priority = System.Threading.ThreadPriority.Highest;
            _thdSpooler.Start();
            // Because the chain is set to "X", the first scan always differs and raises the chain
            // event, even when no unit answers.
            WRMuxChain = "X";
        }
        /// <summary>
        /// The abort is caught in PrinterSpooler, which leaves its loop. Nothing is sent until
        /// StartSpoolerThread runs again.
        /// </summary>
        public void HoldSpoolerThread()
        {
            _thdSpooler.Abort();
        }

        /// <summary>
        /// Reads at most one pending byte, and any byte other than XOFF is discarded. After XOFF,
        /// it polls every 5 ms for XON and returns when it arrives. Other bytes received while
        /// waiting are dropped, and after about XoffTimeOut ms (2000 / 5 gives roughly 400 polls)
        /// it throws.
        /// </summary>
        private void WaitXoffXon()
        {
            int iWait = 0;
            int c = 32;
            if (_port.BytesToRead > 0)
            {
                c = _port.ReadByte();
                if (c == XOFF)
                {
                    do
                    {
                        System.Threading.Thread.Sleep(5); iWait += 5;
                        if (_port.BytesToRead > 0)
                        {
                            c = _port.ReadByte();
                            if (c == XON) return;
                        }
                    } while (iWait <= XoffTimeOut);
                    // WRMUX_Module_G catches this, so an XOFF with no following XON ends the
                    // current send.
                    throw new TimeoutException();
                }
            }
        }

        private void PrinterSpooler()
        {
            // Waits 12 seconds before first touching the port.
            Thread.Sleep(12000);
            // Any exception other than an abort waits one second and restarts WRMuxHandler, which
            // begins with a fresh scan.
            while (true)
            {
                try
                {
                    if (!SerPort.IsOpen) SerPort.Open();
                    WRMuxHandler();
                }
                catch (System.Threading.ThreadAbortException)
                {
                    break;
                }
                catch (System.Exception)
                {
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Gebe-mode sender that drains the queue byte by byte. It returns true after a full drain,
        /// and false when the queue was empty or the send was aborted.
        /// </summary>
        private bool WRMUX_Module_G()
        {
            string sBuffer;
            byte[] bByte = new byte[1];

            // Pacing: when CpsCount reaches 12 before a byte, the thread sleeps for whatever
            // remains of 8 ms since the last batch. Because the counter starts at 1, the first
            // pause comes after 11 bytes. For example, 3 ms elapsed gives min(8, 5) = 5 ms of
            // sleep; 10 ms elapsed gives 0.
            int CpsCount = 1;
            int CpsBatchSize = 12;
            int CpsBatchTime = 8;
            int BatchTickCount = System.Environment.TickCount;

            if (_quSpoolerData.Count == 0) return false;

            try
            {
                while (_quSpoolerData.Count > 0)
                {
                    // The count is rechecked under the lock because ClearBuffers on another thread
                    // can empty the queue between the while test and Dequeue.
                    lock (_quSpoolerData.SyncRoot) { if (_quSpoolerData.Count == 0) break; sBuffer = (string)_quSpoolerData.Dequeue(); }
                    for (int i = 0; i < sBuffer.Length; i++)
                    {
                        // Waits while more than 8 bytes are pending in the driver. The flag is
                        // polled every 2 ms so that a clear request still takes effect.
                        while (_port.BytesToWrite > 8) //so that the port still has a few bytes to use
                        {
                            Thread.Sleep(2);
                            if (_ClrOutputBuffer) throw new TimeoutException();
                        }

                        if (_ClrOutputBuffer) throw new TimeoutException();

                        // XOFF-Protocol
                        WaitXoffXon();

                        // send batch (x Cps with maximum timeout of x ms to cope with 'spikes')
                        if (CpsCount >= CpsBatchSize)
                        {
                            int ticksSince = System.Environment.TickCount - BatchTickCount;
                            int TimeToWait = Math.Min(CpsBatchTime, Math.Max(0, CpsBatchTime - ticksSince));
                            Thread.Sleep(TimeToWait); //just slow the sending of data
                            BatchTickCount = System.Environment.TickCount;
                            CpsCount = 0;
                        }

                        // Each char is truncated to its low byte; with the Latin-1 port encoding
                        // this yields the byte that was written.
                        bByte[0] = (byte)sBuffer[i];
                        _port.Write(bByte);
                        CpsCount++;
                    }
                }
                // The clear flag is reset after the queue has been fully drained.
                _ClrOutputBuffer = false;
                return true;
            }
            catch (System.TimeoutException)
            {
                // The rest of the current string, every queued string and the driver's unsent
                // bytes are all dropped. The flag is reset, so a string queued afterwards is sent.
                Thread.Sleep(1);
                _quSpoolerData.Clear();
                _port.DiscardOutBuffer();
                _ClrOutputBuffer = false;
            }
            return false;
        }

        [Conditional("DEBUG")]
        private void SendMessage(string s)
        {
        }

        /// <summary>
        /// Assigned in WRMuxHandler as the printer unit's delegate, so that unit can see whether
        /// data is queued.
        /// </summary>
        public bool SomeThingToPrint()
        {
            return (_quSpoolerData.Count > 0);
        }

        private void ClearMuxPresentFlags()
        {
            foreach (WRMUXUnit unit in WRMuxUnits) unit.boolPresent = false;
        }


        /// <summary>
        /// Discards pending input, then sends the escape query, preceded by CR when the last scan
        /// found a WRMUX chain. It waits 100 ms, and in Gebe mode up to ten further 50 ms waits
        /// until a reply starts. Each reply char equal to a unit's RecOk marks that unit present
        /// and appends its address. A repeated unit reply sets WrongAdresses. An AdrGebe char after
        /// a unit reply sets WrongAdresses; otherwise it appends G and sets Gebe. For example,
        /// replies from A then Gebe give WRMUX and then WrongAdresses.
        /// </summary>
        private void WRMUXConnect()
        {
            _port.ReadExisting();
            if (WRMuxChainMode == eWRMUXMode.WRMUX) _port.Write(nl);
            _port.Write(EscVG);
            System.Threading.Thread.Sleep(100);
            if (WRMuxChainMode == eWRMUXMode.Gebe) for (int i = 0; i < 10; i++)
                {
                    if (_port.BytesToRead > 0) break;
                    System.Threading.Thread.Sleep(50);
                }

            ClearMuxPresentFlags();

            // The mode starts as none, so a reply with no recognised char leaves none.
            // WRMuxHandler then only idles until the next rescan.
            this.WRMuxChainMode = eWRMUXMode.none;
            string sOldChain = WRMuxChain;
            this.WRMuxChain = string.Empty;
            string sRet = _port.ReadExisting();

            char chr; foreach (char c in sRet)
            {
                chr = c;
                foreach (WRMUXUnit unit in WRMuxUnits)
                {
                    if (chr == unit.RecOk)
                    {
                        if (unit.boolPresent) WRMuxChainMode = eWRMUXMode.WrongAdresses;
                        else if (WRMuxChainMode != eWRMUXMode.WrongAdresses) WRMuxChainMode = eWRMUXMode.WRMUX;
                        unit.boolPresent = true;
                        WRMuxChain += unit.cAdr;
                    }
                }
                if (chr == AdrGebe)
                {
                    if (WRMuxChainMode == eWRMUXMode.WRMUX) WRMuxChainMode = eWRMUXMode.WrongAdresses;
                    else
                    {
                        WRMuxChain += "G";
                        WRMuxChainMode = eWRMUXMode.Gebe;
                    }
                }
            }

            // Only a changed chain string triggers the unit query (WRMUX mode only), the rebuild
            // of ActiveWRMuxs and the event. An unchanged chain keeps the previous state.
            if (WRMuxChain != sOldChain)
            {
                switch (WRMuxChainMode)
                {
                    case eWRMUXMode.WRMUX:
                        WRMuxQuery();
                        break;
                    default:
                        break;
                }
                ActiveWRMuxs = new WRMUX[4];
                int ActWrMux = 0;
                // Present units are packed in A-to-D order. For example, if only B and D answer,
                // the result is {B, D, null, null} and OwnAdress becomes B's address.
                foreach (WRMUX m in WRMuxs) if (m.boolPresent) ActiveWRMuxs[ActWrMux++] = m;
                // An empty chain leaves slot 0 null, so WRxx.OwnAdress keeps its old value.
                if (ActiveWRMuxs[0] != null) WRxx.OwnAdress = ActiveWRMuxs[0].cAdr;
                FireWRMuxChainEvent();
            }
        }

        public void FireWRMuxChainEvent()
        {
            if (OnWrMuxChainChangeEvent != null) OnWrMuxChainChangeEvent(WRMuxChainMode, WRMuxChain);
        }

        #region EventHandler OnWRMuxChainChange

        /// <summary>
        /// Raised during scans on the spooler thread, or by any caller of FireWRMuxChainEvent, with
        /// the detected mode and chain string.
        /// </summary>
        public event delOnWrMuxChainChange OnWrMuxChainChangeEvent;

        public delegate void delOnWrMuxChainChange(eWRMUXMode WRMuxChainMode, string WRChain);

        #endregion

        #region EventHandler OnWrMuxInputChange

        /// <summary>
        /// Raised on the spooler thread when QueryDin returns true for a unit, passing that unit's
        /// current Din.
        /// </summary>
        public event delOnWrMuxInputChange OnWrMuxInputChangeEvent;
        public delegate void delOnWrMuxInputChange(WRMUXUnit unit, WRMUXUnit.eInputDin Din);

        #endregion

        /// <summary>
        /// Counts the present units and sends each one its query command, reading the reply after
        /// 50 ms.
        /// </summary>
        private void WRMuxQuery()
        {
            WRMuxCount = 0;
            foreach (WRMUXUnit unit in this.WRMuxUnits)
            {
                if (unit.boolPresent)
                {
                    WRMuxCount++;

                    // At most two rounds per unit. LoopMax drops to 1 after the first round, and a
                    // false QueryExecResp ends the loop at once by setting it to 0.
                    int LoopMax = 2; do
                    {
                        _port.Write(unit.QueryCmd);
                        Thread.Sleep(50);
                        string sRet = _port.ReadExisting();

                        LoopMax--;
                        if (!unit.QueryExecResp(sRet)) LoopMax = 0;

                        if (unit is WRMUX)
                        {
                            WRMUX wrxx = unit as WRMUX;
                            // For WRMUX units with a last-command query, this reads the cycle
                            // counters and the last relay configuration. Any failure, such as a
                            // reply without a comma making sDat[1] out of range, resets the
                            // configuration to empty and all four relay flags to false.
                            if ((wrxx.CmdQueryLastCmd != null) && (wrxx.CmdQueryLastCmd.Length > 0)) try
                                {
                                    // Letzen Befehl anfordern
                                    byte[] cLastCmd = new byte[] { wrxx.SndAdr, (byte)'C', 0x0d };
                                    _port.Write(cLastCmd);
                                    Thread.Sleep(50);
                                    string sRet1 = _port.ReadExisting();
                                    // Auswerten
                                    wrxx.MuxCycles.Parse(sRet1.TrimEnd(new char[] { (char)wrxx.RecOk }));

                                    _port.Write(wrxx.CmdQueryLastCmd);
                                    Thread.Sleep(50);
                                    sRet1 = _port.ReadExisting();
                                    string[] sDat = sRet1.Split(new char[] { ',' });

                                    wrxx.LastRelConfig = sDat[0];
                                    // The low four bits of the state character map to Rel10 to
                                    // Rel13. For example, '5' (0x35) sets Rel10 and Rel12.
                                    char cState = sDat[1][0];
                                    wrxx.Rel10 = ((cState & 0x01) != 0);
                                    wrxx.Rel11 = ((cState & 0x02) != 0);
                                    wrxx.Rel12 = ((cState & 0x04) != 0);
                                    wrxx.Rel13 = ((cState & 0x08) != 0);
                                }
                                catch
                                {
                                    wrxx.LastRelConfig = "";
                                    wrxx.Rel10 = false;
                                    wrxx.Rel11 = false;
                                    wrxx.Rel12 = false;
                                    wrxx.Rel13 = false;
                                }
                        }

                    } while (LoopMax > 0);
                }
            }
        }

        /// <summary>
        /// Rebuilds the unit list, hooks the printer unit's delegate, and then loops forever. Each
        /// pass scans the chain, then repeats the mode-specific cycle every 50 ms until 50
        /// consecutive cycles show no activity.
        /// </summary>
        private void WRMuxHandler()
        {
            WRMuxUnits = new WRMUXUnit[] { WRMUX.WrMux_A, WRMUX.WrMux_B, WRMUX.WrMux_C, WRMUX.WrMux_D, WRMUXPrinter.WrMux_P };

            (WRMUXPrinter.WrMux_P)._DelSomeThingToDo = new WRMUXPrinter.delSomeThingToDo(SomeThingToPrint);

            while (true)
            {
                WRMUXConnect();

                // Counts idle cycles; activity resets it to 0, and reaching 50 triggers a rescan.
                int LoopCommandTimeout = 0;
                _ClrOutputBuffer = false;

                do
                {
                    LoopCommandTimeout++;

                    switch (WRMuxChainMode)
                    {
                        case eWRMUXMode.Gebe:
                            // Gebe mode counts as active only when WRMUX_Module_G actually sent
                            // data.
                            if (WRMUX_Module_G()) LoopCommandTimeout = 0;
                            break;
                        case eWRMUXMode.WrongAdresses:
                        case eWRMUXMode.WRMUX:

                            foreach (WRMUXUnit unit in WRMuxUnits)
                            {
                                // A unit that executed a command resets the idle count. Otherwise
                                // its inputs are polled, and a reported change raises the input
                                // event.
                                if (unit.CmdExecute(_port)) LoopCommandTimeout = 0;
                                else if (unit.QueryDin(_port))
                                {
                                    if (OnWrMuxInputChangeEvent != null)
                                        OnWrMuxInputChangeEvent(unit,unit.Din);
                                }
                            }

                            // The own state string is written once per cycle. Any state other than
                            // ATOSsafe resets the idle count, so no rescan happens while it lasts.
                            _port.Write(WRxx.WROwnStateString());

                            if (WRxx.OwnState.State != WRxx.eWrAtosState.ATOSsafe) LoopCommandTimeout = 0;

                            _port.CheckByte();
                            break;
                        default:
                            break;
                    }

                    // In none mode, only this sleep runs, so a rescan follows after 50 cycles,
                    // about 2.5 s.
                    System.Threading.Thread.Sleep(50);

                } while (LoopCommandTimeout < 50);

            }

        }

        /// <summary>
        /// Art der gefundenen Mux-Kette (ScanWRMux). Manual, Internal3, P_CHAIN und Q_CHAIN sind
        /// Betriebsarten anderer Mux-Hardware, die die Firmware abfragt; dieser Provider meldet sie
        /// nie (er erkennt nur Gebe und die WRMUX-Kette).
        /// </summary>
        public enum eWRMUXMode
        {
            /// <summary>
            /// The numeric values identify each mode in the chain event.
            /// </summary>
            none = 0,
            Gebe = 1,
            WRMUX = 2,
            WrongAdresses = 3,
            Manual = 4,
            Internal3 = 5,
            P_CHAIN = 6,
            Q_CHAIN = 7,
        }
    }
}
