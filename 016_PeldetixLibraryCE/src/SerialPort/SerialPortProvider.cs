/*
 * Drives a serial link to a chain of multiplexer units from one background spooler thread. Callers
 * queue text through the ISerialPortProvider Write methods. The thread scans the chain by sending
 * an escape sequence and sorting the reply bytes into a chain string and a mode. In Gebe mode it
 * then streams the queue one byte at a time with software XON/XOFF and pacing; in the other modes
 * it lets each WRMUXUnit run its pending command and poll its inputs. The queue, the
 * _ClrOutputBuffer flag and the chain fields are shared between callers and that thread, and Init,
 * called by the constructor, configures and opens the port before starting the thread.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Peldetix.Library.CE.SerialPort
{
    
	/// <summary>
	/// ISerialPortProvider SerialPort provider using System.IO.Ports (from .net CF 2.0 SP1).
	/// </summary>
	public sealed class SerialPortWRMUXProvider : SerialPortBase, ISerialPortProvider
	{
        /// <summary>
        /// Receives the mode and chain string from WRMUXConnect each time a scan yields a chain
        /// string different from the previous one.
        /// </summary>
        public delegate void delOnWrMuxChainChange(eWRMUXMode WRMuxChainMode, string s);
        /// <summary>
        /// Receives the unit and its new input bits when QueryDin reports a change during the
        /// handler loop.
        /// </summary>
        public delegate void delOnWrMuxInputChange(WRMUXUnit unit, WRMUXUnit.InputDin Din);
        private delOnWrMuxChainChange _onWrMuxChainChange;
        private delOnWrMuxInputChange _onWrMuxInputChange;
        /// <summary>
        /// One shared instance is thrown both for an XOFF that never ends and to abort a job when
        /// _ClrOutputBuffer is set; WRMUX_Module_G catches it in both cases and empties the queue.
        /// </summary>
        private static System.TimeoutException ExcTimeOut = new System.TimeoutException();
        public enum eWRMUXMode { none, Gebe, WRMUX, WrongAdresses };
        public System.IO.Ports.SerialPort SerPort { get { return this._port; } }
        /// <summary>
        /// Synchronized wrapper so Write callers and the spooler thread can enqueue, dequeue and
        /// clear concurrently; WRMUX_Module_G still locks SyncRoot so its count check and dequeue
        /// stay together.
        /// </summary>
        private System.Collections.Queue _quSpoolerData = System.Collections.Queue.Synchronized(new System.Collections.Queue());
        /// <summary>
        /// Longest wait for XON after an XOFF before WaitXoffXon throws.
        /// </summary>
        private int XoffTimeOut = 2000; //in ms

        public System.IO.Ports.SerialPort _port;
        /// <summary>
        /// Sent by WRMUXConnect so that the units in the chain answer with their reply bytes.
        /// </summary>
        readonly byte[] EscVG = {27, 86, 250 };  //wrmmux
        private Thread _thdSpooler;

        //for Xoff Xon
        private const int XON = 0x11;
        private const int XOFF = 0x13;
        /// <summary>
        /// Set by ClearBuffers and ClearOutBuffer; the Gebe sender checks it before each byte and
        /// resets it when a job ends or aborts, and WRMuxHandler clears it before each service
        /// round.
        /// </summary>
        private bool _ClrOutputBuffer;    //Flag: true: Abbruch sofort

        /// <summary>
        /// Reply byte that selects Gebe mode during a chain scan.
        /// </summary>
        private const byte AdrGebe = 0xfa;
        /// <summary>
        /// Units matched against scan replies; WRMuxHandler rebuilds this array each time it
        /// starts.
        /// </summary>
        public WRMUXUnit[]WRMuxUnits = new WRMUXUnit[]{WRMUX .WrMux_A,WRMUX.WrMux_B,WRMUX.WrMux_C,WRMUX.WrMux_D,WRMUXPrinter.WrMux_P};
        public WRMUX[] WRMuxs = new WRMUX[] { WRMUX.WrMux_A, WRMUX.WrMux_B, WRMUX.WrMux_C, WRMUX.WrMux_D };
        /// <summary>
        /// Present entries of WRMuxs packed from index 0 after a chain change; unused slots stay
        /// null.
        /// </summary>
        public WRMUX[] ActiveWRMuxs = new WRMUX[4];
        /// <summary>
        /// Unit characters in the order their scan replies arrived, plus 'G' for a Gebe reply.
        /// </summary>
        public string WRMuxChain = string.Empty;
        public eWRMUXMode WRMuxChainMode;
        public int WRMuxCount;

		public SerialPortWRMUXProvider(System.IO.Ports.SerialPort p)
		{
			_port = p;
			_port.Encoding = Encoding.Default;	//Default: one byte per character (like com controls...)

			Init();
		}

		~SerialPortWRMUXProvider()
		{
			if (_thdSpooler!=null)
                _thdSpooler.Abort();
			_port.Dispose();
		}
		#region ISerialPortProvider Members

		int ISerialPortProvider.BaudRate
		{
			get { return _port.BaudRate; }
			set { _port.BaudRate = value; }
		}

		bool ISerialPortProvider.Break
		{
			set { _port.BreakState = value; }
		}

		int ISerialPortProvider.ComPort
		{
			// Reads the single character after "COM", so "COM3" gives 3.
			get { return Convert.ToInt32(_port.PortName.Substring(3, 1)); }
			set { _port.PortName = string.Format("COM{0}", value); }
		}

		bool ISerialPortProvider.CTS
		{
			get { return _port.CtsHolding; }
		}

		int ISerialPortProvider.DataBits
		{
			get { return _port.DataBits; }
			set { _port.DataBits= value; }
		}

		bool ISerialPortProvider.DCD
		{
			get { return _port.CDHolding; }
		}

		bool ISerialPortProvider.DSR
		{
			get { return _port.DsrHolding; }
		}

		bool ISerialPortProvider.DTR
		{
			set { _port.DtrEnable = value; }
		}

		bool ISerialPortProvider.Enabled
		{
			get { return _port.IsOpen; }
			set { if (value) _port.Open(); else _port.Close(); }
		}

		SerialHandshake ISerialPortProvider.Handshake
		{
			set 
			{
				System.IO.Ports.Handshake Hs=System.IO.Ports.Handshake.None;
				switch (value)
				{
					case SerialHandshake.None:
						Hs=System.IO.Ports.Handshake.None;
						break;
					case SerialHandshake.RTS:
						Hs=System.IO.Ports.Handshake.RequestToSend;
						break;
					// XonXoff maps to no port handshake because the spooler watches for the XOFF
					// and XON bytes itself in WaitXoffXon.
					case SerialHandshake.XonXoff:
						Hs=System.IO.Ports.Handshake.None;
						break;
					case SerialHandshake.DTR:
						Hs=System.IO.Ports.Handshake.RequestToSendXOnXOff;
						break;
				}
				_port.Handshake = Hs;
			}
		}

		int ISerialPortProvider.InBufferCount
		{
			get { return _port.BytesToRead; }
		}

		int ISerialPortProvider.OutBufferCount
		{
			// Counts queued strings waiting for the spooler, not bytes.
			get { return _quSpoolerData.Count; }
		}

		int ISerialPortProvider.InBufferSize
		{
			set { _port.ReadBufferSize = value; }
		}

		bool ISerialPortProvider.InfraRed
		{
			set { throw new NotImplementedException("The method or operation is not implemented."); }
		}

		SerialParity ISerialPortProvider.Parity
		{
			set 
			{
				Parity P =System.IO.Ports.Parity.None;
				switch (value)
				{
					case SerialParity.No:
						P=Parity.None;
						break;
					case SerialParity.Even:
						P=Parity.Even;
						break;
					case SerialParity.Mark:
						P=Parity.Mark;
						break;
					case SerialParity.Odd:
						P=Parity.Odd;
						break;
					case SerialParity.Space:
						P=Parity.Space;
						break;
				}
				_port.Parity = P;
			}
		}

		bool ISerialPortProvider.RI
		{
			get { throw new NotImplementedException("The method or operation is not implemented."); }
		}

		bool ISerialPortProvider.RTS
		{
			set { _port.RtsEnable = value; }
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

		SerialStopBits ISerialPortProvider.StopBits
		{
			get 
			{
				SerialStopBits SP=SerialStopBits.One;
				switch (_port.StopBits)
				{
					case StopBits.One:
						SP =SerialStopBits.One;
						break;
					case StopBits.OnePointFive:
						SP =SerialStopBits.OneAndOneHalf;
						break;
					case StopBits.Two:
						SP =SerialStopBits.Two;
						break;
				}
				return SP;
			}
			set 
			{
				System.IO.Ports.StopBits SP=System.IO.Ports.StopBits.One;
				switch (value)
				{
					case SerialStopBits.One:
						SP=StopBits.One;
						break;
					case SerialStopBits.OneAndOneHalf:
						SP=StopBits.OnePointFive;
						break;
					case SerialStopBits.Two:
						SP=StopBits.Two;
						break;
				}
				_port.StopBits=SP;
			}
		}

		int ISerialPortProvider.Timeout
		{
			get { return _port.WriteTimeout; }
			set { _port.WriteTimeout = value; }
		}

		/// <summary>
		/// Returns true at once when already open; otherwise opens and reports whether the port is
		/// open now.
		/// </summary>
		bool ISerialPortProvider.Open()
		{
			if (thisInstance.Enabled)
				return true;

			thisInstance.Enabled = true;
			return thisInstance.Enabled;
		}

		bool ISerialPortProvider.Open(int ComPort)
		{
			thisInstance.ComPort = ComPort;
			return thisInstance.Open();
		}

		bool ISerialPortProvider.Open(int ComPort, int BaudRate)
		{
			thisInstance.BaudRate = BaudRate;
			return thisInstance.Open(ComPort);
		}

		/// <summary>
		/// Empties the receive buffer and the queue, and sets the abort flag so that a string
		/// already dequeued by the spooler stops before its next byte.
		/// </summary>
		void ISerialPortProvider.ClearBuffers()
		{
			_port.DiscardInBuffer();
            _quSpoolerData.Clear();
            _ClrOutputBuffer = true;

		}

		void ISerialPortProvider.ClearInBuffer()
		{
			_port.DiscardInBuffer();
		}

		void ISerialPortProvider.ClearOutBuffer()
		{
            // Only raises the abort flag; in Gebe mode the spooler drops the queue and the port's
            // unsent bytes the next time it tries to send.
            _ClrOutputBuffer = true;
		}

		void ISerialPortProvider.Close()
		{
			thisInstance.Enabled = false;
		}

		string ISerialPortProvider.Read()
		{
			return thisInstance.ReadLineTRLimited('\u0001','\0',thisInstance.Timeout,128);
		}

		string ISerialPortProvider.Read(int Timeout)
		{
			return thisInstance.ReadLineTRLimited('\u0001','\0',Timeout,128);
		}

		string ISerialPortProvider.Read(int BufferSize, int Timeout)
		{
			return thisInstance.ReadLineTRLimited('\u0001','\0',Timeout,BufferSize);
		}

		string ISerialPortProvider.ReadLineCR(int Timeout)
		{
			return thisInstance.ReadLineTR('\r', '\r', Timeout);
		}

		string ISerialPortProvider.ReadLineLF(int Timeout)
		{
			return thisInstance.ReadLineTR('\n', '\n', Timeout);
		}

		string ISerialPortProvider.ReadLineCRLF(int Timeout)
		{
			throw new System.NotImplementedException("The method or operation is not implemented.");
		}

		string ISerialPortProvider.ReadLineTR(char TerminatorFrom, char TerminatorTo, int Timeout)
        {
            return thisInstance.ReadLineTRLimited(TerminatorFrom, TerminatorTo, Timeout, 64);
		}

		string ISerialPortProvider.ReadLineTRLimited(char TerminatorFrom,char TerminatorTo,int Timeout,int MaxChar)
		{
            throw new System.NotImplementedException("Wurde noch nicht getestet");
		}

		/// <summary>
		/// Queues the text for the spooler thread and returns 0 without waiting for it to be sent.
		/// </summary>
		int ISerialPortProvider.Write ( string Data )
		{
			FillSpooler(Data);
			return 0;
		}

		int ISerialPortProvider.Write(string Format, params object[] DataArgs)
		{
			string s = string.Format(Format, DataArgs);
			return thisInstance.Write(s);
		}

		int ISerialPortProvider.Write(byte Data)
		{
			// Wraps the byte as a one-character string; the spooler later writes each character's
			// low byte, so values 0..255 go out unchanged.
			string bb = new string((char)Data,1);
			FillSpooler(bb);
			return 0;
		}

		#endregion
		private void _port_ErrorReceived(object sender, System.IO.Ports.SerialErrorReceivedEventArgs e)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#region default-Initialisierungsroutinen
		public void Init()
		{
			InitDefaultValues();
		}

		private void InitDefaultValues()
		{
			// Joining waits until the old thread has left its loop, so it cannot touch the port
			// while the port is closed and reconfigured below.
			if (_thdSpooler != null)
			{
				_thdSpooler.Abort();
				_thdSpooler.Join();
			}
			if (_port.IsOpen)
				_port.Close();
			thisInstance.DataBits = 8;
			thisInstance.StopBits = SerialStopBits.One;
			//Zeitüberschreitung für Synchrones Lesen auf dem Com-Port ab dem Aufruf der ReadLine- Methode.
			_port.ReadTimeout = 1 ;
			//Writepuffer der Com-Schicht muss klein bleiben, der Druckerspooler schreibt nur max. 16 Zeichen 
			_port.WriteBufferSize = 16;
			thisInstance.BaudRate = 19200 ;
			thisInstance.Parity = SerialParity.No ;
			thisInstance.DataBits = 8 ;
			thisInstance.StopBits = SerialStopBits.One ;
			thisInstance.Handshake = SerialHandshake.XonXoff;
			_port.Open();

			// The spooler thread starts whenever the port is set up; a running one is stopped
			// first, so only one thread drives the port.
			StartSpoolerThread();
		}
		#endregion

		/// <summary>
		/// Einfügen der Daten in den Printspooler
		/// </summary>
		/// <param name="s"></param>
		private void FillSpooler(string s)
		{
			_quSpoolerData.Enqueue(s);
		}

		public void StartSpoolerThread()
		{
			_thdSpooler = new Thread(PrinterSpooler);
			_thdSpooler.IsBackground = true;
			_thdSpooler.Name = "PrinterSpooler()"; 
			_thdSpooler.Priority = ThreadPriority.Highest;
			_thdSpooler.Start();
            // Starting from "X" means a first scan that finds nothing, or any chain other than
            // "X", counts as a change and raises the chain event.
            WRMuxChain = "X"; //unbekannt 
		}

		public void HoldSpoolerThread()
		{
			// The abort ends PrinterSpooler through its ThreadAbortException handler;
			// StartSpoolerThread creates a new thread to resume.
			_thdSpooler.Abort();
		}

		/// <summary>
		/// Auf Xoff bzw Xon warten
		/// </summary>
		private void WaitXoffXon()
		{
			// tmot counts waited milliseconds in 5 ms steps and the loop runs until it passes
			// XoffTimeOut, so with 2000 it sleeps 401 times, about 2 s, before throwing.
			int tmot = 0;
			int i = 32;
			if (_port.BytesToRead > 0)
			{
				// One pending byte is consumed per call; anything other than XOFF is dropped.
				i = (int)_port.ReadByte();
				//Serviceanzeige auf Xoff --> Xon abwarten
				if (i == XOFF)
				{
					do
					{
						//5ms warten
						Thread.Sleep(5);
						tmot += 5;
						if (_port.BytesToRead > 0)
						{
							// Bytes other than XON received while paused are dropped and the wait
							// goes on.
							i = (int)_port.ReadByte();
							if (i == XON)
								return;
						}
					} while (tmot <= XoffTimeOut);
					
					throw ExcTimeOut;
				}
			}
		}

		/// <summary>
		/// Threadroutine zum Senden der Daten aus dem _quSpoolerData an den Drucker
		/// </summary>
		private void PrinterSpooler()
		{
			Thread.Sleep(7000); // laufzeit des Programs verschieben: Peldetix Logo erkennen...
			while (true)
			{
				// WRMuxHandler never returns, so control comes back here only by an exception: an
				// abort ends the thread, and any other error waits one second and restarts the
				// handler, which scans the chain again.
				try
				{
					if (!_port.IsOpen)
						_port.Open();
					WRMuxHandler();
				}
                catch (System.Threading.ThreadAbortException)
                {
                    break;
                }
                catch (Exception)
                {
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Streams queued strings to the Gebe unit one byte at a time; returns true when the queue
        /// was drained and false when it was empty at the start or the job was aborted.
        /// </summary>
        private bool WRMUX_Module_G()
        {
            string s;
            byte[] oneByte = new byte[1];
            int frameSize = 1;       //Das WrMuxG versteht nur Framesize = 1
            int frameRate = 12;      //Übertragungskräfte des WRMUX.G möglcvihst belasssen. 10ms bis 15ms wir verwenden 12ms
            int frameTimeMs = 8;     //das WRMUX.G versteht nur framesize = 1, und sollte mit 1 character/10ms gespeist werden
            int frameTick = System.Environment.TickCount;
            if (_quSpoolerData.Count == 0) return false;
            try
            {
                while (_quSpoolerData.Count>0)
                {
                    lock (_quSpoolerData.SyncRoot)
                    {
                        // Checked again under the lock because ClearBuffers may empty the queue
                        // after the outer Count test, and Dequeue on an empty queue throws.
                        if (_quSpoolerData.Count == 0) break;
                        s = (string)_quSpoolerData.Dequeue();
                    }
                    for (int i = 0; i < s.Length; i++)
                    {
                        do
                        {//("Schleifen Regelung Print Buffer, max 8 Zeichen im Printerbuffer 32768 -8 Adr.Zeichen -8 Suffix Zeichen im SW Buffer von 2 x 16384") 
                            Thread.Sleep(2);
                            // Checked inside the wait as well, so an abort is seen even while the
                            // port keeps more than 8 bytes pending.
                            if (_ClrOutputBuffer) throw ExcTimeOut;
                        } while (_port.BytesToWrite > 8);
                        if (_ClrOutputBuffer) throw ExcTimeOut;
                        WaitXoffXon();
                        //Prüfen ob Laufzeit an framesize angepasst werden muss:
                        if (frameSize >= frameRate)
                        {
                            // frameSize starts at 1, so the first pause comes before the 12th byte
                            // and later pauses every 12 bytes; the pause tops up the time since
                            // frameTick to 8 ms, e.g. 3 ms elapsed gives a 5 ms sleep and 8 ms or
                            // more gives none.
                            int msDoppel = Environment.TickCount - frameTick;
                            int framesize = Math.Min(frameTimeMs, Math.Max(0, frameTimeMs - msDoppel));
                            System.Threading.Thread.Sleep(framesize);
                            frameTick = Environment.TickCount;
                            frameSize = 0;
                        }
         
                        // Each character is narrowed to its low byte, matching the
                        // one-byte-per-character encoding set in the constructor.
                        oneByte[0] = (byte)s[i];
                        _port.Write(oneByte, 0, 1);
                        frameSize++;
                    }                    
                }
                // A finished job also clears an abort request that arrived too late to stop it.
                _ClrOutputBuffer = false;
                return true;
            }
            catch(TimeoutException)
            {
                System.Threading.Thread.Sleep(1);
                // On abort or XON timeout the rest of the queue and the port's unsent bytes are
                // dropped, not retried.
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


        public bool SomeThingToPrint()
        {
            return _quSpoolerData.Count > 0;
        }
        private void ClearMuxPresentFlags()
        {
            foreach (WRMUXUnit u in WRMuxUnits)
                u.boolPresent = false;
        }
		
        /// <summary>
        /// Scans the chain: sends EscVG, reads all reply bytes into WRMuxChain and WRMuxChainMode,
        /// and only when the chain string changed queries the units, rebuilds ActiveWRMuxs and
        /// raises the chain event.
        /// </summary>
        private void WRMUXConnect()
        {
            // Stale input is dropped first so only replies to this scan are parsed.
            _port.ReadExisting();        
			_port.Write(EscVG,0,EscVG.Length);
			System.Threading.Thread.Sleep(100);
			// In Gebe mode up to ten more 50 ms waits, 500 ms in all, are allowed for a first
			// reply byte.
			if (WRMuxChainMode == eWRMUXMode.Gebe)
			{
				int i;
				for (i=0;i<10;i++)
				{
					if (_port.BytesToRead>0)
						break;
					System.Threading.Thread.Sleep(50);
				}
			}
	        ClearMuxPresentFlags();
			WRMuxChainMode = eWRMUXMode.none;
			string OldMuxChain = WRMuxChain;
			WRMuxChain = string.Empty;
			while (_port.BytesToRead > 0)
			{
				int i = _port.ReadByte();
				foreach (WRMUXUnit u in WRMuxUnits)
				{
					// A unit answering twice marks the addresses as wrong; a first answer sets
					// WRMUX mode unless wrong addresses were already found, and this also replaces
					// a Gebe mode set earlier in the scan.
					if (i == u.RecOk)
					{
						if (u.boolPresent)
							WRMuxChainMode =  eWRMUXMode.WrongAdresses;
						else if (WRMuxChainMode != eWRMUXMode.WrongAdresses)
							WRMuxChainMode = eWRMUXMode.WRMUX;
						u.boolPresent = true;
						WRMuxChain += u.cAdr;
					}
				}
				// A Gebe reply while the mode is WRMUX makes it WrongAdresses; in any other mode,
				// WrongAdresses included, it appends 'G' and selects Gebe.
				if (i == AdrGebe)
				{
					if (WRMuxChainMode == eWRMUXMode.WRMUX)
						WRMuxChainMode = eWRMUXMode.WrongAdresses;
					else
					{
						WRMuxChain += 'G';
						WRMuxChainMode = eWRMUXMode.Gebe;
					}
				}
			}
			if (WRMuxChain != OldMuxChain)
			{
				switch (WRMuxChainMode)
				{
					case eWRMUXMode.WRMUX:
						WRMuxQuery();
						break;
					case eWRMUXMode.WrongAdresses:
						break;
				}
                // Packs the present WRMuxs from index 0 in A..D order, e.g. with only B and D
                // present the array is B, D, null, null.
                ActiveWRMuxs = new WRMUX[4];
                int j=0;
                foreach(WRMUX w in WRMuxs)
                {
                    if (w.boolPresent)ActiveWRMuxs[j++] = w;
                }
				if (_onWrMuxChainChange != null)
					_onWrMuxChainChange(WRMuxChainMode,WRMuxChain);
			}
		}

		/// <summary>
		/// Counts present units and asks each for its identity; QueryExecResp returns true only for
		/// an empty reply, so each unit is asked at most twice.
		/// </summary>
		private void WRMuxQuery()
		{
            WRMuxCount = 0;
			foreach (WRMUXUnit WrMux in WRMuxUnits)
			{
				if (WrMux.boolPresent)
				{
                    WRMuxCount++;
					int i = 2;
					do
					{
						_port.Write(WrMux.QueryCmd,0,WrMux.QueryCmd.Length);
						System.Threading.Thread.Sleep(50);
						string s = _port.ReadExisting();
						i--;
						if (!WrMux.QueryExecResp(s))
							i=0;
						WRMUX wm = WrMux as WRMUX;
						// WRMUX units with a last-command query also report cycle counts and relay
						// state; these requests are repeated on each identity attempt.
						if (wm != null  && (wm.CmdQueryLastCmd!=null && wm.CmdQueryLastCmd.Length>0))
						{
							try
							{//15:'F',15:'f', 5:'F',7:'f',||,10:'F',10:'f',||,0:'f',0:'F'
								//Last Command Execut
								byte [] b = {wm.SndAdr,(byte)'C',(byte)'\r'};
                                _port.Write(b, 0, b.Length);
								System.Threading.Thread.Sleep(50);
								s = _port.ReadExisting();
								// The trailing ok byte is stripped before the cycle data is
								// parsed.
								wm.MuxCycles.Parse(s.TrimEnd((char)wm.RecOk));
								//config und Relais Bits herausholen:
								_port.Write(wm.CmdQueryLastCmd,0,wm.CmdQueryLastCmd.Length);
								System.Threading.Thread.Sleep(50);
								s = _port.ReadExisting();
								//~'P',~'0',H,'C','8',','
								string[] ss = s.Split(',');
								wm.LastRelConfig = ss[0];
								// The first character of the second field carries relay bits 0..3,
								// e.g. a character code of 5 sets Rel10 and Rel12.
								int Rels = ss[1][0];
								wm.Rel10 = (Rels&0x01) !=0;
								wm.Rel11 = (Rels&0x02) !=0;
								wm.Rel12 = (Rels&0x04) !=0;
								wm.Rel13 = (Rels&0x08) !=0;
							}
							catch
							{
								// Any failure above, such as a reply with fewer than two fields,
								// resets the relay data.
								wm.LastRelConfig = "";
								wm.Rel10 = false;
								wm.Rel11 = false;
								wm.Rel12 = false;
								wm.Rel13 = false;
							}

						}
					} while (i>0);
				}
			}
		}

		/// <summary>
		/// Meldung erhalten wenn sich die Kettenreihenfolge der WrMux's ändert.
		/// </summary>
		public event delOnWrMuxChainChange OnWrMuxChainChangeEvent
		{
			// Synchronized accessors lock the provider instance, so subscriptions from different
			// threads do not interleave.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{
				_onWrMuxChainChange += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				_onWrMuxChainChange -= value;
			}
		}

        public event delOnWrMuxInputChange OnWrMuxInputChangeEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _onWrMuxInputChange += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _onWrMuxInputChange -= value;
            }
        }

        /// <summary>
        /// Runs on the spooler thread without end: scans the chain, serves it until 50 passes in a
        /// row do no work, then scans again.
        /// </summary>
        private void WRMuxHandler()
		{
            WRMuxUnits = new WRMUXUnit[] { WRMUX.WrMux_A, WRMUX.WrMux_B, WRMUX.WrMux_C, WRMUX.WrMux_D, WRMUXPrinter.WrMux_P };
            WRMUXPrinter.WrMux_P._DelSomeThingToDo = SomeThingToPrint;
            while (true)
            {
                WRMUXConnect();
                int i = 0;
                // Each service round starts without an abort request left over from before.
                _ClrOutputBuffer = false;
                do
                {
                    // i counts idle passes of at least 50 ms; a sent job or a finished command
                    // resets it, so a rescan follows at least 2.5 s of idleness, and in mode none
                    // it comes after 50 passes that only sleep.
                    i++;
                    if (WRMuxChainMode == eWRMUXMode.Gebe)
                    {
                        if (WRMUX_Module_G())
                            i = 0;
                    }
                    else if (WRMuxChainMode != eWRMUXMode.none)
                    {
                        foreach (WRMUXUnit u in WRMuxUnits)
                        {
                            // Inputs are polled only for units with no command finished in this
                            // pass; input changes do not reset the idle count.
                            if (u.CmdExecute(_port))
                                i = 0;
                            else if (u.QueryDin(_port) && _onWrMuxInputChange != null)
                                _onWrMuxInputChange(u, u.Din);
                        }
                    }
                    System.Threading.Thread.Sleep(50);
                } while (i < 50);
            }
        }
	}

    /// <summary>
    /// Basisklasse für WRMUX und WRMUXPrinter
    /// </summary>
    public abstract class WRMUXUnit
    {
        /// <summary>
        /// Name, RAN and version text of a firmware or hardware part; the version is also kept as a
        /// number for comparisons.
        /// </summary>
        public class RANVers
        {
            public string Name;
            public string RAN;
            private string _Vers;
            private float _fVers;
            /// <summary>
            /// Parsed with invariant culture so "1.05" gives 1.05 on any locale; unparsable text
            /// gives 0.
            /// </summary>
            public string Vers { get { return _Vers; } set { _Vers = value; try { fVers = Convert.ToSingle(Vers, System.Globalization.CultureInfo.InvariantCulture); } catch { fVers = 0; } } }
            public float fVers { get { return _fVers; } set { _fVers = value; } }

            public RANVers()
            {
                Clear();
            }
            public string ToStringShort()
            {
                return string.Format("{0}-{1}", RAN, Vers);
            }
            public override string ToString()
            {
                return string.Format("{0},{1}-{2}", Name, RAN, Vers);
            }
             
            public void Clear()
            {
                RAN = "";
                // Also resets fVers to 0 through the Vers setter.
                Vers = "0.00";
                Name="";
            }
        }
        /// <summary>
        /// High-nibble codes that are combined with a unit's low address bits to form its send and
        /// reply bytes.
        /// </summary>
        public enum AdrCmdRsp : byte
        {
            AdrSend = 192,      //wenn der Mux Controller Daten sendet ist das Bit 6 und 7 gesetzt
            AdrRecOk = 240,     //wenn der Mux Controller einen Cmd fehlerfrei ausführte muss Bit7 .. 4 gesetzt sein
            AdrRecFail = 224,   //wenn der Mux Controller einen falschen Cmd empfangen hat muss das Bit7..4 = 1110 sein
            AdrRecRange = 208   //wenn der Mux Controller einen Cmd im falschen Wertebereich empfangen hat muss das Bit 7..4 = 1101 sein
        }

        public bool boolPresent;
        public bool boolWorking;
        public bool boolResultOK;
        private bool _SomeThingToDo;
        public const byte Term = 13;
        public char cAdr;
        public byte bAdr;
        public RANVers FW = new RANVers();
        public RANVers HW = new RANVers();
        public byte RecOk;
        public byte RecFail;
        public byte RecRange;
        public byte SndAdr;
        public int SN;
        public byte ErrCnt;
        public int ExecTimeOut = 250;
        public StringBuilder sbInBuffer = new StringBuilder();
        /// <summary>
        /// Die Inputs am Rand sind als Din in der Reihenfolge Din4,Din3,Din2,Tc2,Tc1 angeordnet.
        /// </summary>
        public InputDin Din;

        /// <summary>
        /// Masks off the address bits, e.g. 0xF3 &amp; 0xF0 is 0xF0, so the ok byte of any unit
        /// passes.
        /// </summary>
        public static bool isOk(byte R)
        {
            return (R & 0xf0) == (byte)WRMUXUnit.AdrCmdRsp.AdrRecOk;
        }
        public static bool isFail(byte R)
        {
            return (R & 0xf0) == (byte)WRMUXUnit.AdrCmdRsp.AdrRecFail;
        }
        public static bool isRange(byte R)
        {
            return (R & 0xf0) == (byte)WRMUXUnit.AdrCmdRsp.AdrRecRange;
        }
        public bool SomeThingToDo { get { return _SomeThingToDo; } set { _SomeThingToDo = value; } }

        /// <summary>
        /// Sends the pending command and waits for this unit's own ok, fail or range byte; returns
        /// true when one arrived, with boolResultOK telling which, and false when there was nothing
        /// to do or the wait ran out.
        /// </summary>
        public bool CmdExecute(System.IO.Ports.SerialPort _port)
        {
            if (boolPresent && SomeThingToDo)
            {
                sbInBuffer.Length = 0;
                // The budget shrinks only on empty polls of 5 ms each; 250 allows 51 empty polls
                // before giving up, while a steady stream of bytes keeps the wait going.
                int timeout = ExecTimeOut;
                byte[] b = (byte[])WRMuxCommand;

                _port.ReadExisting();
                _port.Write(b, 0, b.Length);
                while (true)
                {
                    int rx;
                    if (_port.BytesToRead == 0)
                    {
                        System.Threading.Thread.Sleep(5);
                        timeout -= 5;
                        rx = -1;
                    }
                    else
                    {
                        rx = _port.ReadByte();
                        if (rx == RecRange) sbInBuffer.Append("*21 MuxError Range");
                        else if (rx == RecFail) sbInBuffer.Append("*22 MuxError Fail");
                        else if (rx < 128) sbInBuffer.Append((char)rx);
                    }
                    if (timeout >= 0)
                    {
                        if (rx != RecOk && rx != RecFail && rx != RecRange)
                            continue;
                        SomeThingToDo = false;
                        boolWorking = false;
                        boolResultOK = rx == RecOk;
                        return true;
                    }
                    break;
                }
                // Counting from zero, the first three timeouts leave SomeThingToDo set so the next
                // pass resends the command; the fourth drops it as failed, and the clamp at 3
                // makes each later timeout drop it at once.
                ErrCnt++;
                if (ErrCnt > 3)
                {
                    ErrCnt = 3;
                    SomeThingToDo = false;
                    boolResultOK = false;
                    boolWorking = false;
                }
            }
            return false;
        }
        public abstract byte[] WRMuxCommand { get; }
        public byte[] WRMuxQueryInputs;
        public byte[] QueryCmd;

        [Flags]
        public enum InputDin
        {
            Di2 = 0x01,
            Di3 = 0x02,
            Di4 = 0x04,
            TC1 = 0x08,
            TC2 = 0x10
        }

        /// <summary>
        /// Derives all per-unit bytes from Adr, e.g. 0x03 gives RecOk 0xF3, RecFail 0xE3, RecRange
        /// 0xD3 and SndAdr 0xC3; Adr must stay within the low four bits so it does not change the
        /// high-nibble code.
        /// </summary>
        public WRMUXUnit(char A, byte Adr)
        {
            cAdr = A;
            FW.Clear(); HW.Clear();
            SN = 0;
            RecOk = (byte)(Adr | (byte)(AdrCmdRsp.AdrRecOk));
            RecFail = (byte)(Adr | (byte)(AdrCmdRsp.AdrRecFail));
            RecRange = (byte)(Adr | (byte)(AdrCmdRsp.AdrRecRange));
            SndAdr = (byte)(Adr | (byte)(AdrCmdRsp.AdrSend));
            QueryCmd = new byte[] { SndAdr, (byte)'?', Term };
            WRMuxQueryInputs = new byte[] { (byte)SndAdr, 0x24, (byte)13 };
        }

        /// <summary>
        /// Parses an identity reply that starts with this unit's character: field 1 serial number,
        /// 2..4 firmware, 5..6 hardware, 7 inputs, 8 jumpers. Returns true only for a null or empty
        /// reply, which makes WRMuxQuery ask again; parse errors are swallowed and can leave the
        /// fields partly filled.
        /// </summary>
        public bool QueryExecResp(string resp)
        {
            try
            {
                HW.Clear();
                FW.Clear();
                if (String.IsNullOrEmpty(resp)) return true;
                if (resp[0] == cAdr)
                {
                    string[] s = resp.ToString().Split(',');
                    SN = Convert.ToInt32(s[1]);
                    FW.Name = s[2];
                    FW.RAN = s[3];
                    FW.Vers = s[4];
                    HW.Name = "MUX Ctlr";
                    HW.RAN = s[5];
                    HW.Vers = s[6];
                    Din = (InputDin)(Convert.ToInt32(s[7]) & 0x3f);
                    Jumper = Convert.ToInt32(s[8]) & 0x3f;
                }
            }
            catch { }
            return false;
        }

        public bool QueryDin(System.IO.Ports.SerialPort _port)
        {
            // Units that are absent or have firmware below 1.05 are not polled but still sleep 10
            // ms, as a poll would.
            if (!boolPresent || FW.fVers < 1.05f)
            {
                System.Threading.Thread.Sleep(10);
                return false;
            }
            _port.ReadExisting();
            _port.Write(WRMuxQueryInputs, 0, WRMuxQueryInputs.Length);
            System.Threading.Thread.Sleep(10);
            string s = _port.ReadExisting();
            // A valid reply holds the input byte, the jumper byte and then this unit's ok byte;
            // only the low six bits of the first two are kept.
            if (s.Length > 2 && s[2] == RecOk)
            {
                //Langsam nur die innenliegenden Inputs in Din2..Din3 speichern. Im Masterprogramm wird dann nach der Coverplate geschaut.
                InputDin din = (InputDin)(s[0] & 0x3f);
                int jumper = s[1] & 0x3f;
                // True only when inputs or jumpers differ from the previous reading, so
                // WRMuxHandler raises its input event only on changes.
                bool abfr=din!=Din  || ! (jumper == Jumper);
                Din = din;
                Jumper = jumper;
                return abfr;
            }
            return false;
        }
        public override string ToString()
        {
            return base.ToString() + cAdr + "," + boolPresent;
        }
        public int Jumper;

    }
}
