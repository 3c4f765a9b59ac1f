using System;
using System.Collections;
using System.Data;

using System.Windows.Forms;


using System.Threading;

using System.Runtime;
using System.Runtime.CompilerServices;

namespace SerialNET
{
    public class Port : IDisposable
    {
        // Events
        /// <summary>CTS status-change event handler.</summary>
        public event OnCTS OnCTS;

        /// <summary>DCD status-change event handler.</summary>
        public event OnDCD OnDCD;

        /// <summary>DSR status-change event handler.</summary>
        public event OnDSR OnDSR;

        /// <summary>Port closed-unexpectedly event handler.</summary>
        public event OnForceClose OnForceClose;

        /// <summary>Read event handler.</summary>
        public event OnRead OnRead;

        /// <summary>RI status-change event handler.</summary>
        public event OnRI OnRI;

        /// <summary>Write completed event handler.</summary>
        public event OnWritten OnWritten;

        
        // Private Data
        private const int SERIAL_TIMEOUT = 5;           // Free timeout (CE only) in sec

        

        private int m_baud_rate;                        // Current baud rate
        private int m_byte_size;                        // Current byte size
        private int m_bytes_written;                    // Bytes written by last write operation
        private int m_com_port;                         // Current port number

        private int m_countdown;                        // Countdown to timeout
        
        private AutoResetEvent m_dispatch_ev;           // Signals dispatch thread
        private ArrayList m_dispatch_list;              // CallbackWrapper list
        private Thread m_dispatch_thread;               // Dispatch thread (GUI thread)
        
        private bool m_disposed;                        // True if object is disposed

        private bool m_dtr;                             // Current DTR state

        private IntPtr m_handle;                        // Handle to open COM port
        
        private Handshake m_handshake;                  // Current handshake type
        private bool m_infra_red;                       // Current IfraRed state

        private int m_last_timeout;                     // Last timeout value written (CE only)

        private object m_lock;                          // Locking

                
        private AutoResetEvent m_noevents_read_ev;      // Signals new data to parse for read function
        private bool m_noevents_read_timeout;           // True if read function timed-out
        private System.Threading.Timer m_noevents_read_timer; // Read timeout timer

        private bool m_old_cts;                         // Current CTS state
        private bool m_old_dcd;                         // Current DCD state
        private bool m_old_dsr;                         // Current DSR state
        private bool m_old_ri;                          // Current RI state

        private Control m_parent;                       // Parent control

        private Parity m_parity;                        // Current parity type
        private SerialParser m_parser;                  // Rx messages parser

        private int m_purge_action;                     // Current purge action
        private AutoResetEvent m_purged_ev;             // Port purged event

        private AutoResetEvent m_read_ended_ev;         // Read-function termination event
        private object m_read_lock;                     // Locking (any type of read)
        private AutoResetEvent m_read_started_ev;       // Read-function started event
        private Thread m_read_thread;                   // Read function

        private bool m_rts;                             // Current RTS state

        private StopBits m_stop_bits;                   // Current stop-bits type
        private bool m_stop_dispatch;                   // Dispatch function is to exit
        private bool m_stop_read;                       // Read function is to exit
        private bool m_stop_write;                      // Write function is to exit

        private int m_timeout;                          // Current timeout (ms) 0=disable timeout

        private AutoResetEvent m_write_ev;              // Signals write function
        private ArrayList m_write_list;                 // List of data to write
        private object m_write_lock;                    // Locking
        private Thread m_write_thread;                  // Write function
        private AutoResetEvent m_written_ev;            // Data written, signals write function


        /// <summary>Instantiates a new Port object.</summary>
        /// <exception cref="Exception"></exception>
        public Port()
        {
            m_write_lock = new object();            // Init lock object
            m_purge_action = 0;                     // Purging is disabled
            m_purged_ev = new AutoResetEvent(false); // Init purge event (cleared)
            
            m_read_lock = new object();             // Init lock object
            m_noevents_read_ev = new AutoResetEvent(false); // Init signal event (cleared)
            m_noevents_read_timer = null;           // init timer object
            m_noevents_read_timeout = false;        // Init timeout flag (timeout not expired)
            
            m_baud_rate = 9600;                     // Default baud rate
            m_com_port = 1;                         // Default port number
            m_parity = Parity.No;                   // Default parity type
            m_stop_bits = StopBits.One;             // Default stop-bits type
            m_byte_size = 8;                        // Default byte size
            m_timeout = 0;                          // Default timeout value
            m_handshake = Handshake.None;           // Default handshake type

            m_handle = IntPtr.Zero;                 // Port closed
            m_parent = null;                        // No parent control

            m_dtr = true;                           // Default DTR value
            m_rts = true;                           // Default RTS value (high, as DTR)
            m_old_cts = false;                      // Default CTS value
            m_old_dsr = false;                      // Default DSR value
            m_old_ri = false;                       // Default RI value
            m_old_dcd = false;                      // Default DCD value
            m_infra_red = false;                    // Default infra-red mode

            m_last_timeout = 0;                     // No last timeout-value

            m_parser = new SerialParser();          // Create rx message parser

            m_read_thread = null;                   // No read thread
            m_stop_read = true;
            m_read_started_ev = new AutoResetEvent(false); // Init signal events (cleared)
            m_read_ended_ev = new AutoResetEvent(false);

            m_lock = new object();                  // Init lock object             

            m_write_thread = null;                  // No write thread
            m_write_ev = new AutoResetEvent(false); // Init signal event (cleared)
            m_write_list = new ArrayList();         // Create empty list

            m_stop_write = false;                   // Write function is not to terminate
            m_written_ev = new AutoResetEvent(false); // Init signal event (cleared)
            m_bytes_written = 0;                    // 0 bytes was written

            m_dispatch_thread = null;               // No dispatch thread
            m_dispatch_ev = new AutoResetEvent(false); // Init signal event (cleared)
            m_dispatch_list = new ArrayList();      // Create empty list

            m_stop_dispatch = false;                // Dispatch function is not to terminate

            // Start dispatch thread
            m_dispatch_thread = new Thread(new ThreadStart(m_dispatch_func));
            
            m_dispatch_thread.Name = "m_dispatch_func()";
            // The dispatch thread starts with the object and runs until Dispose. A Port that is
            // never disposed keeps this thread alive.
            m_dispatch_thread.Start();              // Run dispatch function in background
            
            // The timer is created disarmed and is armed only by m_read().
            m_noevents_read_timer = new System.Threading.Timer(new TimerCallback(m_read_timeout), null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
        }


        /// <summary>Converts a byte array to string.</summary>
        /// <param name="Data">Data to convert.</param>
        /// <exception cref="Exception"></exception>
        public static string ByteArrayToString(byte[] Data)
        {
            return SerialParser.ByteArrayToString(Data, Data.Length);
        }


        /// <summary>Disposes any allocated resource.</summary>
        /// <exception cref="Exception"></exception>
        public void Dispose()
        {
            Dispose(true);                          // Free my pre-.NET allocated resources

            GC.SuppressFinalize(this);              // Dispose() was called, 
                                                    // no need to call Finalize()
        }


        /// <summary>Disposes any allocated resource.</summary>
        /// <param name="disposing">Must be true.</param>
        /// <exception cref="Exception"></exception>
        protected virtual void Dispose(bool disposing)
        {
            // Closing an open port stops the read and write threads (a port never opened has
            // nothing to close). The dispatch thread, which outlives port sessions, is then woken
            // so it can exit.
            if (!m_disposed)                        // Dispose only once
            {
                if (Enabled)
                    Enabled = false;                // Close port
                
                m_stop_dispatch = true;             // Stop dispatch thread
                m_dispatch_ev.Set();                // Wake-up dispatch thread
            }

            m_disposed = true;                      // Flag as disposed
        }


        /// <summary>
        /// Runs an event on the caller's thread, which is either the UI thread through
        /// ChangeToMainThread or the dispatch thread. Events are dropped once the port is closing.
        /// </summary>
        internal void DoEvent(CallbackWrapper callback)
        {
            if (!m_stop_read)
            {
                // Each wrapper has exactly one Do* flag set, so the if/else chain runs a single
                // handler. The handler is read once and skipped if it was removed after the
                // wrapper was queued.
                if (callback.DoOnRead)
                    { OnRead h = OnRead; if (h != null) h(callback.StringData); }
                else if (callback.DoOnWritten)      // Order here is important!
                    { OnWritten h = OnWritten; if (h != null) h(callback.IntData); }
                else if (callback.DoOnCTS)
                    { OnCTS h = OnCTS; if (h != null) h(callback.BoolData); }
                else if (callback.DoOnDCD)
                    { OnDCD h = OnDCD; if (h != null) h(callback.BoolData); }
                else if (callback.DoOnDSR)
                    { OnDSR h = OnDSR; if (h != null) h(callback.BoolData); }
                else if (callback.DoOnRI)
                    { OnRI h = OnRI; if (h != null) h(callback.BoolData); }
                else if (callback.DoOnForceClose)
                    { OnForceClose h = OnForceClose; if (h != null) h(callback.IntData); }
            }
        }


        ~Port()
        {
        }


        private void m_check_disposed()
        {
            if (m_disposed)                         // Object is disposed
                throw new ObjectDisposedException("Port"); // Can not use object

            return;                                 // Object not disposed
        }


        private bool m_check_port_enabled(bool throw_error)
        {
            if (Enabled)                            // Port open
                return true;                        // OK

            if (throw_error)                        // Throw exception
                m_throw("Com port not enabled!");

            return false;
        }


        /// <summary>
        /// Applies only when OnRead is set, because Read() callers get their timeout from
        /// m_noevents_read_timer instead. The read thread calls this after each pass that found no
        /// data.
        /// </summary>
        private void m_check_timeout()
        {
            if (OnRead != null)                     // Read with callback
            {
                Monitor.Enter(m_lock);              // Wait

                // A countdown of zero or less means either no timeout is set or the timeout
                // already fired. Reading fresh data reloads the countdown from m_timeout.
                if (m_countdown <= 0)               // Timer not set
                {
                    Monitor.Exit(m_lock);           // Release object
                    return;                         // Timeout not expired
                }

                // Each idle pass costs about one ReadTotalTimeoutConstant, which is SERIAL_TIMEOUT
                // * 40 = 200 ms, so the countdown drops by that amount. With Timeout = 1000, five
                // idle passes take it from 1000 to 0 and trigger the null read event.
                m_countdown -= SERIAL_TIMEOUT * 40; // Update countdown (mS)
                int timeleft = m_countdown;         // Copy state
                Monitor.Exit(m_lock);               // Release object

                // The check runs on a copy taken under the lock, so the event is queued without
                // holding m_lock. m_marshal_event takes that lock itself.
                if (timeleft <= 0)                  // Timeout expired
                {
                    // Generate read event with null as parameter
                    CallbackWrapper wrapper = new CallbackWrapper(this);
                    wrapper = new CallbackWrapper(this);
                    wrapper.DoOnRead = true;
                    // A null StringData tells the OnRead handler that the timeout expired rather
                    // than that data arrived.
                    wrapper.StringData = null;
                    m_marshal_event(wrapper);
                }
            }
        }


        /// <summary>
        /// Runs only on the read thread. It stops the write thread, closes the handle, and then
        /// releases Enabled=false, which is waiting on m_read_ended_ev.
        /// </summary>
        private void m_close_port()
        {
            m_stop_write = true;                    // Stop write function
            m_write_ev.Set();                       // Wake-up write function

            Win32.CloseHandle(m_handle);            // Close port
            // Enabled reports false from this point on, because it only tests m_handle.
            m_handle = IntPtr.Zero;                 // Port now closed

            m_read_ended_ev.Set();                  // Release applications main thread
        }


        // Dispatch function, used to marshal callback from read and write
        // functions to main thread.
        private void m_dispatch_func()
        {
            CallbackWrapper wrapper = null;         // To simplify the code
            int entries = 0;                        // Number of entries in list

            while (true)                            // Process callbacks
            {
                m_dispatch_ev.WaitOne();            // Wait for something to do

                // The stop flag is checked only after a wake-up, so Dispose must also set
                // m_dispatch_ev.
                if (m_stop_dispatch)                // Stop dispatch function
                    break;

                Monitor.Enter(m_lock);              // Wait
                entries = m_dispatch_list.Count;    // Number of entries to process

                while (entries != 0)                // Process one callback each loop
                {
                    wrapper = (CallbackWrapper)m_dispatch_list[0]; // Get event to process
                    // The item is dequeued while the lock is held, then the lock is released
                    // during the callback. This lets the read and write threads keep queuing, and
                    // it lets a handler call Write or Read without deadlocking on m_lock.
                    m_dispatch_list.Remove(wrapper); // Remove from queue

                    Monitor.Exit(m_lock);           // Leave lock for dispatch functions

                    if (m_parent != null)           // Using WinCE object model
                    {
                        // With a Parent set, Control.Invoke runs the handler on that control's UI
                        // thread and blocks until it returns. This keeps events in order.
                        m_parent.Invoke(new EventHandler(wrapper.ChangeToMainThread));
                        Thread.Sleep(0);
                    }
                    else                            // Operating in thread context
                        DoEvent(wrapper);

                    Monitor.Enter(m_lock);          // Wait
                    // The queue is re-counted under the lock, so events added during a callback
                    // are delivered in this same wake-up.
                    entries = m_dispatch_list.Count; // Number of entries to process
                }

                Monitor.Exit(m_lock);               // Release
            }
        }


        // Helper function for other functions, to generate events.
        // Copies callback function arguments to the main thread for
        // execution and logs the call to the dispatch thread orderlist.
        private void m_marshal_event(CallbackWrapper wrapper)
        {
            if (!m_stop_read)                       // Read function is running, generate event
            {
                Monitor.Enter(m_lock);              // Wait
                
                m_dispatch_list.Add(wrapper);       // Insert in callback order list

                Monitor.Exit(m_lock);               // Release object

                m_dispatch_ev.Set();                // Wake-up dispatch thread
            }
        }


        // Read COMx: entries as configured in Compact Registry
        private static byte[] m_port_list_ce()
        {
            RegKey registry = 
                new RegKey(Win32.HKEY_LOCAL_MACHINE); // Open Registry

            RegKey actives = registry.OpenSubKey(@"Drivers\Active", true);
            
            if (actives == null)                    // No active drivers
            {
                registry.Dispose();                 // Release registry
                return new byte[0];                 // Empty list
            }

            string[] names = actives.GetSubKeyNames();
            ArrayList ports = new ArrayList();
            RegKey current = null;
            string name = null;
            object value = null;
            byte port = 0;
            for (int x = 0; x < names.Length; x++)
            {
                current = actives.OpenSubKey(names[x], true);
                value = ((current != null) ? current.GetValue("Name") : null);
                name = (value != null) ? value.ToString() : null;
                if (name != null)
                {
                    try
                    {
                        // Names such as "COM1:" are matched case-insensitively. Names shorter than
                        // four characters throw here and are skipped by the catch.
                        if (name.Substring(0, 3).ToUpper() == "COM")
                        {
                            // Only the single character after "COM" is read, so "COM1:" gives 1.
                            name = name.Substring(3, 1);
                            port = (byte)m_string_to_int(name);
                            ports.Add(port);
                        }
                    }
                    catch(Exception)
                    {
                    }
                }
                if (current != null)
                    current.Dispose();
            }
            ports.Sort();
            // The list is sorted ascending. If the registry key is missing, the result is an empty
            // array, not null.
            byte[] result = (byte[])ports.ToArray(typeof(byte));

            registry.Dispose();                     // Release registry
            actives.Dispose();                      // Release registry
            
            return result;                          // Return port list
        }



        // Read COM1 - COM256 entries from registry
        private static byte[] m_port_list_xp()
        {
            RegKey registry =
                new RegKey(Win32.HKEY_LOCAL_MACHINE); // Open Registry

            RegKey list =
                registry.OpenSubKey(@"Hardware\DeviceMap\SerialComm", true);
            
            if (list == null)                       // No list found
            {
                registry.Dispose();                 // Release registry
                return new byte[0];                 // Empty list
            }

            string[] ports = list.GetValueNames();  // Value names
            int entries = ports.Length;             // Number of entries
            
            ArrayList result = new ArrayList();
            string entry = null;
            object value = null;
            byte port = 0;
            
            for (int x = 0; x < entries; x++)
            {
                value = list.GetValue(ports[x]);    // Get data

                if (value != null)                  // Data read ok
                {
                    try
                    {

                        entry = value.ToString();   // Port name..
                        // Values such as "COM12" lose the "COM" prefix. A value that gives 0 is
                        // left out of the list.
                        entry = entry.Substring(3); // ..only numbers
                        port = (byte)m_string_to_int(entry); // Convert to number
                        if (port != 0)              // Not much use for port 0... 
                            result.Add(port);       // ..but could happen
                        
                    }
                    catch(Exception)
                    {
                    }
                }
            }
            result.Sort();
            byte[] port_list = (byte[])result.ToArray(typeof(byte));

            registry.Dispose();                     // Release registry
            list.Dispose();                         // Release registry

            return port_list;

        }


        /// <summary>
        /// Blocking read used by both Read() overloads. It returns the first parsed message, or
        /// null once Timeout ms pass. A Timeout of 0 or less waits until data parses.
        /// </summary>
        private string m_read()
        {
            int timeout = Timeout;
            string result = null;

            // The event and the flag are cleared before the timer is armed, so a signal left over
            // from an earlier read cannot end this one early.
            m_noevents_read_ev.Reset();             // Reset signal event
            m_noevents_read_timeout = false;        // Reset timeout flag
            m_noevents_read_timer.Change((Timeout > 0) ? Timeout : System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite); // Arm timeout timer
                        

            while(true)
            {
                Monitor.Enter(m_lock);
                // Parse runs before each wait, so a message already in the parser is returned
                // without waiting for new bytes.
                result = m_parser.Parse();
                Monitor.Exit(m_lock);
                
                if (result != null)                 // Parsed data ok
                    break;

                m_noevents_read_ev.WaitOne();       // Wait for data or timeout

                // Timeout is checked only after a failed parse, so a message that completes at the
                // same moment as the timer is still returned.
                if (m_noevents_read_timeout)        // Timed-out
                    break;
            }

            // The timer is disarmed so it cannot fire during a later read and mark that read as
            // timed out.
            m_noevents_read_timer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite); // Disarm timer

            return result;
        }

        /// <summary>
        /// Background read loop; one runs per open port. It owns the write thread's lifetime and is
        /// the only place that closes the handle. Each outer pass reports modem-line changes, then
        /// reads until a read returns no bytes.
        /// </summary>
        unsafe private void m_read_func()
        {
            Win32.OVERLAPPED lap;                   // Overlapped structure
            int count = 0;                          // Bytes read counter
            byte[] data = new byte[50];             // Read buffer
            byte* p = null;                         // Pointer to read buffer
            string result = null;                   // Callback argument (string)
            int events = 0;                         // Status-change event mask
            int status = 0;                         // Serial port status, new
            CallbackWrapper wrapper = null;         // To simplify the code
            int error = 0;                          // Accompanying ForceClose event argument

            // Create OVERLAPPED.hEvent object (for file I/O signaling)
            ManualResetEvent old_status_event = new ManualResetEvent(false);
            // The event handle goes into the OVERLAPPED structure. GetOverlappedResult is called
            // only after this event is signalled, and the event is reset manually after each use.
            lap.hEvent = old_status_event.Handle;

            // Init non-changing parts of OVERLAPPED structure
            lap.Offset = 0;                         // Always 0
            lap.OffsetHigh = 0;                     // Always 0
            lap.Internal = 0;                       // Init value
            lap.InternalHigh = 0;                   // Init value
            
            // Start write function
            m_write_ev.Reset();                     // Clear sync event

            m_written_ev.Reset();                   // Clear sync event

            m_stop_write = false;                   // False =  do not terminate
            m_write_thread = new Thread(new ThreadStart(m_write_func));
            
            m_write_thread.Name = "m_write_func()";
            m_write_thread.Priority = ThreadPriority.AboveNormal;
            m_write_thread.Start();                 // Start write function

            // Enabled=true blocks on this event, so the read and write threads are both running
            // before the setter returns.
            m_read_started_ev.Set();                // Reader is up and running

            while (true)
            {
                if (m_stop_read)                    // Exit thread
                {
                    m_close_port();
                    return;
                }

                ////// Status events //////

                // Get status mask
                events = 0;                         // Reset event mask
                status = 0;                         // Reset status mask
                // The modem-status bits tested below are CTS 0x10, DSR 0x20, RI 0x40 and DCD 0x80.
                // The same masks are used by the CTS, DSR, RI and DCD properties.
                Win32.GetCommModemStatus(m_handle, ref status);

                bool bstatus;                       // Temp bool

                // Scan status mask for changes
                bstatus = !((status & 0x0010) == 0);             // CTS
                if (bstatus != m_old_cts)
                {
                    events |= Win32.EV_CTS;         // Signal CTS status change
                    m_old_cts = bstatus;            // Set new state
                }
                
                bstatus = !((status & 0x0020) == 0);             // DSR
                if (bstatus != m_old_dsr)
                {
                    events |= Win32.EV_DSR;         // Signal DSR status change
                    m_old_dsr = bstatus;            // Set new state
                }

                bstatus = !((status & 0x0080) == 0);             // DCD
                if (bstatus != m_old_dcd)
                {
                    events |= Win32.EV_RLSD;        // Signal DCD status change
                    m_old_dcd = bstatus;            // Set new state
                }

                bstatus = !((status & 0x0040) == 0);             // RI
                if (bstatus != m_old_ri)
                {
                    events |= Win32.EV_RING;        // Signal RI status change
                    m_old_ri = bstatus;             // Set new state
                }

                // An event is raised only for a line that changed since the last pass. The m_old_*
                // fields are updated even when no handler is attached, so attaching a handler
                // later does not replay old changes.
                if ((events & Win32.EV_CTS) != 0)
                    if (OnCTS != null)              // CTS event handler
                    {
                        wrapper = new CallbackWrapper(this);
                        wrapper.DoOnCTS = true;
                        wrapper.BoolData = m_old_cts;
                        m_marshal_event(wrapper);   // Generate event
                    }

                if ((events & Win32.EV_DSR) != 0)
                    if (OnDSR != null)              // DSR event handler
                    {
                        wrapper = new CallbackWrapper(this);
                        wrapper.DoOnDSR = true;
                        wrapper.BoolData = m_old_dsr;
                        m_marshal_event(wrapper);   // Generate event
                    }
                
                if ((events & Win32.EV_RING) != 0)
                    if (OnRI != null)               // RI event handler
                    {
                        wrapper = new CallbackWrapper(this);
                        wrapper.DoOnRI = true;
                        wrapper.BoolData = m_old_ri;
                        m_marshal_event(wrapper);   // Generate event
                    }

                if ((events & Win32.EV_RLSD) != 0)
                    if (OnDCD != null)              // DCD event handler
                    {
                        wrapper = new CallbackWrapper(this);
                        wrapper.DoOnDCD = true;
                        wrapper.BoolData = m_old_dcd;
                        m_marshal_event(wrapper);   // Generate event
                    }


                // Inner loop, read until no more data

                do
                {
                    if (m_stop_read)                // Exit thread
                    {
                        m_close_port();
                        return;
                    }

                    ////// Read from port //////

                    // Get pointer to (fixed) buffer, and do read operation
                    bool readsuccess = false;       // Success flag

                    fixed (byte* pfixed_p = data)
                    {
                        p = pfixed_p;

                        // On CE the handle is opened without FILE_FLAG_OVERLAPPED, so ReadFile
                        // blocks for at most the 200 ms timeout. Passing an OVERLAPPED structure
                        // there would not match how the handle was opened.
                        if (Win32.Platform == Platform.WinCE)
                        {
                            readsuccess = Win32.ReadFile(m_handle, p, 50, ref count, null);
                            if (!readsuccess)
                                error = Win32.GetLastError();
                        }
                        else
                        {
                            readsuccess = Win32.ReadFile(m_handle, p, 50, ref count, &lap);
                            if (!readsuccess)
                            {
                                // ERROR_IO_PENDING is the normal reply from an overlapped read.
                                // Any other failure is treated as fatal and closes the port.
                                if (Win32.GetLastError() == Win32.ERROR_IO_PENDING)
                                {
                                    // Wait for overlapped results
                                    old_status_event.WaitOne();

                                    // Get results
                                    readsuccess = Win32.GetOverlappedResult(m_handle, &lap, ref count, false);
                                    if (!readsuccess)
                                        error = Win32.GetLastError();
                                    old_status_event.Reset();
                                }
                                else
                                    error = Win32.GetLastError();
                            }
                        }
                    }

                    // count can never exceed the 50-byte buffer. A larger value is treated as out
                    // of memory (error 14) and closes the port, rather than passing the length on
                    // to ByteArrayToString.
                    if(readsuccess && (count > data.Length))
                    {
                        readsuccess = false;
                        error = 14;                 // ERROR_OUTOFMEMORY
                    }

                    // Read gave an error, abort port.

                    if (!readsuccess)
                    {
                        // The handle is closed before OnForceClose is queued. The queued event is
                        // dropped, though, because m_stop_read is still false only until
                        // Enabled=false runs. A handler therefore sees Enabled == false.
                        m_close_port();             // Abort port

                        if (OnForceClose != null)   // Error handler
                        {
                            wrapper = new CallbackWrapper(this);
                            wrapper.DoOnForceClose = true;
                            wrapper.IntData = error;
                            m_marshal_event(wrapper);
                        }
                        return;                     // Exit thread
                    }

                    ////// Purge action requested //////

                    if (m_purge_action != 0)
                    {
                        if ((m_purge_action & Win32.PURGE_RXCLEAR) == Win32.PURGE_RXCLEAR)
                        {
                            Monitor.Enter(m_lock);
                            // Setting count to zero throws away the bytes just read, and it also
                            // ends the inner loop for this pass.
                            count = 0;              // Don't use any read data
                            m_parser.Reset();       // Reset parser
                            Monitor.Exit(m_lock);
                        }

                        if ((m_purge_action & Win32.PURGE_TXCLEAR) == Win32.PURGE_TXCLEAR)
                        {
                            Monitor.Enter(m_lock);
                            m_write_list.Clear();   // Forget incomplete write request
                            Monitor.Exit(m_lock);
                        }

                        Win32.PurgeComm(m_handle, m_purge_action); // Do purge action
                        // The action is cleared before m_purged_ev is set, so a waiting Purge()
                        // never sees its own request still pending.
                        m_purge_action = 0;         // Done
                        m_purged_ev.Set();          // Signal data purged event
                    }

                    ////// Timeout controll //////

                    if (count != 0)                 // Read some fresh data
                    {
                        Monitor.Enter(m_lock);      // Wait
                        // Any received data restarts the OnRead timeout from its full value.
                        m_countdown = m_timeout;    // Reset timeout count

                        // Write data to parser
                        m_parser.Write(SerialParser.ByteArrayToString(data, count));
                        Monitor.Exit(m_lock);       // Release object
                        
                        if (OnRead != null)         // Event handler, call it
                        {
                            // Drain every complete message the parser holds, one OnRead each, in
                            // arrival order. m_stop_read is checked on every iteration so that
                            // closing the port is not held up by a long burst.
                            do
                            {
                                if (m_stop_read)    // Exit thread
                                {
                                    m_close_port();
                                    return;
                                }

                                Monitor.Enter(m_lock); // Wait
                                result = m_parser.Parse(); // Parse for any data
                                Monitor.Exit(m_lock);

                                if (result != null) // Parse got data
                                {
                                    wrapper = new CallbackWrapper(this);
                                    wrapper.DoOnRead = true;
                                    wrapper.StringData = result;
                                    m_marshal_event(wrapper); // Generate event
                                }
                            }
                                while(result != null);
                        }
                        else                            // No callback, signal port.Read() function
                            m_noevents_read_ev.Set();
                    }
                }
                    while (count != 0);             // No more data, get out

                // No data received, check timeout timer
                m_check_timeout();
                
            }
        }

        /// <summary>
        /// Timer callback running on a pool thread. The flag is set before the event, so m_read
        /// sees it as soon as it wakes.
        /// </summary>
        private void m_read_timeout(object dummy)
        {
            m_noevents_read_timeout = true;
            m_noevents_read_ev.Set();
        }


        // Returns 0 if fail
        private static int m_string_to_int(string s)
        {
            if (s == null)
                return 0;

            int res = 0;
            int n = s.Length;
            if (n == 0)
                return 0;

            char[] c = s.ToCharArray();

            for (int x = 0; x < n; x++)
            {
                char ch = c[x];
                if ((ch < '0') || (ch > '9'))
                    break;
                res *= 10;
                res += ch - '0';
            }

            return res;
        }


        private void m_throw(string msg)
        {
            throw new Exception(msg);
        }


        unsafe private void m_write_commtimeouts()
        {
            if (!Enabled)
                m_throw("Port not enabled!");

           
            // Get the com port timeouts 

            Win32.COMMTIMEOUTS commtimeouts;

            Win32.GetCommTimeouts(m_handle, &commtimeouts);


            // Set the new timeouts

            commtimeouts.ReadIntervalTimeout = -1; // High numbers
            commtimeouts.ReadTotalTimeoutMultiplier = -1;
            // 5 * 40 = 200 ms is the longest one idle ReadFile blocks. This bounds how quickly the
            // read thread notices m_stop_read, and it is the step m_check_timeout subtracts.
            commtimeouts.ReadTotalTimeoutConstant = SERIAL_TIMEOUT * 40;

            // The write total timeout follows Timeout in ms. When both write fields are 0, Win32
            // applies no write timeout.
            commtimeouts.WriteTotalTimeoutConstant = m_timeout;
            commtimeouts.WriteTotalTimeoutMultiplier = 0;


            // The write thread compares against this value so it reapplies the timeouts only after
            // Timeout has changed.
            m_last_timeout = m_timeout;


            // Set the modified timeouts

            if (!Win32.SetCommTimeouts(m_handle, &commtimeouts))
                m_throw("Unexpected com port error");
        }



        unsafe private void m_write_dcb()
        {
            if (!Enabled)
                m_throw("Com port not enabled!");

            Win32.DCB dcb;

            // Get DCB
            if (!Win32.GetCommState(m_handle, &dcb))
                m_throw(Win32.GetLastError() + ": Error configuring port!");
            

            // Modify DCB
            dcb.BaudRate = (uint)m_baud_rate;

            uint f = 0;
                /* GetCommstate() (MSDN):
                 * fBinary is ignored, binary mode is always enabled
                 * fNull is ignored, null strip is always disabled
                 * fAbortOnError is ignored, abort on error is always disabled
                 * fErrorChar... ignored?
                 * fEofChar ignored, Ctrl-Z is the EOF character
                 * fEvtChar is ignored, because event flags are bit flags
                 */
            
            f |= Win32.fBinary; 

            // fParity is enabled for any parity other than No. The Parity enum value is written
            // directly into the DCB byte.
            if (m_parity != Parity.No)
                f |= Win32.fParity;
            dcb.Parity = (byte)m_parity;

            // RTS handshake enables CTS output flow control (0x0004) and RTS_CONTROL_HANDSHAKE
            // (0x2000). Otherwise RTS is held high (0x1000), but only when m_rts is true.
            if ((m_handshake & Handshake.RTS) == Handshake.RTS)
            {
                f |= 0x0004;                        // fOutxCtsFlow
                f |= 0x2000;                        // fRtsControl = RTS_CONTROL_HANDSHAKE
            }
            else if(m_rts)
                f |= 0x1000;                        // fRtsControl = RTS_CONTROL_ENABLE


            // DTR handshake uses DTR_CONTROL_HANDSHAKE (0x0020) together with DSR sensitivity
            // (0x0040). Otherwise DTR is held high (0x0010) when m_dtr is true.
            if ((m_handshake & Handshake.DTR) == Handshake.DTR)
            {
                f |= 0x0020;                        // fDtrControl = DTR_CONTROL_HANDSHAKE
                f |= 0x0040;                        // fDsrSensitivity
            }
            else if (m_dtr)
                f |= 0x0010;                        // fDtrControl = DTR_CONTROL_ENABLE

            if ((m_handshake & Handshake.XonXoff) == Handshake.XonXoff)
            {
                f |= Win32.fOutX;
                f |= Win32.fInX;
            }

            // All flags are rebuilt from fields on every call, so each setter that calls this
            // method reapplies the complete configuration.
            dcb.Flags = f;
            
            dcb.ByteSize = (byte)m_byte_size;
            dcb.StopBits = (byte)m_stop_bits;
            

            // Set DCB
            if (!Win32.SetCommState(m_handle, &dcb))
            {
                int x = Win32.GetLastError();
                m_throw(x + ": Bad port configuration");
            }
        }


        /// <summary>
        /// Write worker. It takes strings from m_write_list in FIFO order and reports the byte
        /// count either through OnWritten or through m_written_ev, for a synchronous Write().
        /// </summary>
        unsafe private void m_write_func()
        {
            Win32.OVERLAPPED lap;                   // Overlapped structure
            int count = 0;                          // Bytes written
            string data;                            // Data to write
            CallbackWrapper wrapper = null;         // To simplify the code
          
            // Create OVERLAPPED.hEvent object (for file I/O signaling)
            ManualResetEvent write_started_event = new ManualResetEvent(false);
            lap.hEvent = write_started_event.Handle;

            // Init non-changing parts of OVERLAPPED structure
            lap.Offset = 0;                         // Always 0
            lap.OffsetHigh = 0;                     // Always 0
            lap.Internal = 0;                       // Init value
            lap.InternalHigh = 0;                   // Init vaule


            // Dispatch loop

            bool exit_loop = false;
            while (!exit_loop)
            {
                m_write_ev.WaitOne();               // Wait for data to write

                if (m_stop_write)                   // Exit thread
                {
                    exit_loop = true;
                    continue;
                }

                Monitor.Enter(m_lock);              // Wait
                count = m_write_list.Count;         // Entries to process

                while (count != 0)                  // One message each loop   
                {
                    // Fetch string data
                    data = (string)m_write_list[0]; // Get item at front of queue
                    
                    // Each item is removed before writing and the lock is released, so Write() can
                    // keep queuing while the port is busy.
                    m_write_list.Remove(data);      // Remove that item
                    Monitor.Exit(m_lock);           // Dispatch can run

                    // Convert to bytes
                    byte[] buffer = SerialParser.StringToByteArray(data);

                    count = 0;                      // No bytes written yet
                    try
                    {
                        // Timeouts are reapplied only when Timeout has changed since the last
                        // write. A failure here is ignored, and the write goes ahead with whatever
                        // timeouts the port already had.
                        if (m_last_timeout != m_timeout) // Configure timeout first
                            m_write_commtimeouts(); 
                    }
                    catch(Exception) 
                    {
                    }

                    // Initiate write operation
                    bool writesuccess = false;      // Success flag
                    if (Win32.Platform == Platform.WinCE)
                    {
                        writesuccess = Win32.WriteFile(m_handle, buffer, buffer.Length, ref count, null);
                    }
                    else
                    {
                        writesuccess = Win32.WriteFile(m_handle, buffer, buffer.Length, ref count, &lap);
                        if (!writesuccess)
                        {
                            if (Win32.GetLastError() == Win32.ERROR_IO_PENDING)
                            {
                                // Wait for overlapped results
                                write_started_event.WaitOne();

                                // Get results
                                writesuccess = Win32.GetOverlappedResult(m_handle, &lap, ref count, false);
                                write_started_event.Reset();
                            }
                        }
                    }

                    // A failed write reports 0 bytes. A write that times out reports the partial
                    // count returned by the API.
                    if (!writesuccess)              // Some error has occured
                        count = 0;
                    
                    ////// Generate event //////
                    
                    if (OnWritten != null)          // Event handler, call it
                    {
                        wrapper = new CallbackWrapper(this);
                        wrapper.DoOnWritten = true;
                        wrapper.IntData = count;
                        m_marshal_event(wrapper);   // Generate event
                    }
                    else
                    {
                        // The count is stored before the event is set, because Write() reads
                        // m_bytes_written right after waking.
                        m_bytes_written = count;
                        m_written_ev.Set();
                    }

                    Monitor.Enter(m_lock);          // Check for any new entries to write
                    count = m_write_list.Count;
                }

                Monitor.Exit(m_lock);               // Release object
            }
        }


        /// <summary>Purges receive and transmit buffers.</summary>
        /// <exception cref="Exception"></exception>
        public void Purge()
        {
            Purge(true, true);
        }


        /// <summary>Purges receive and/or transmit buffers.</summary>
        /// <param name="InBuf">Purges receive buffers.</param>
        /// <param name="OutBuf">Purges transmit buffers.</param>
        /// <exception cref="Exception"></exception>
        public void Purge(bool InBuf, bool OutBuf)
        {
            m_check_port_enabled(true);             // Throws if disabled

            m_purge_action = 0;                     // Do action on next loop

            // Plain assignment for RX and OR for TX, so Purge(false, false) leaves the action at
            // 0.
            if (InBuf)
                m_purge_action = Win32.PURGE_RXCLEAR; // Action

            if (OutBuf)
                m_purge_action |= Win32.PURGE_TXCLEAR; // Action

            m_purged_ev.WaitOne();                  // Wait
        }


        /// <summary>Reads data, waits for up to Timeout milliseconds
        /// or BufferSize bytes of new data whichever comes first.</summary>
        /// <param name="BufferSize">Number of bytes to read.</param>
        /// <param name="Timeout">Max waiting time.</param>
        /// <exception cref="Exception"></exception>
        public string Read(int BufferSize, int Timeout)
        {
            m_check_port_enabled(true);

            // BufferSize must be 0 to 1024. Setting it through Read also clears both triggers, so
            // the read ends on size alone.
            if ((BufferSize < 0) || (BufferSize > 1024))
                m_throw("BufferSize must be a value between 0 and 1024");

            // OnRead and Read cannot be combined: with a handler attached, the read thread
            // consumes the parsed messages itself and never signals m_read().
            if (OnRead != null)
                m_throw("OnRead and Read cannot be used at the same time!");

            // m_read_lock lets only one Read() at a time change the parser settings and wait.
            Monitor.Enter(m_read_lock);
            
            // BufferSize and the trigger setters take m_lock because the read thread uses the
            // parser under that same lock.
            this.BufferSize = BufferSize;
            this.Timeout = Timeout;
            StartTrigger = null;
            EndTrigger = null;
            
            string data = m_read();

            Monitor.Exit(m_read_lock);

            return data;
        }


        /// <summary>Reads data until EndTrigger, waits for up to Timeout
        /// milliseconds for EndTrigger to be received.</summary>
        /// <param name="StartTrigger">Scanning start trigger, discard any data before this point. Set to null to disable.</param>
        /// <param name="EndTrigger">Scanning end trigger, wait for this string as identifier of end of data.</param>
        /// <param name="Timeout">Largest allowed time to read EndTrigger, will return empty string if exceeded</param>
        /// <exception cref="Exception"></exception>
        public string Read(string StartTrigger, string EndTrigger, int Timeout)
        {
            m_check_port_enabled(true);
            

            if (OnRead != null)
                m_throw("OnRead and Read cannot be used at the same time!");
            
            Monitor.Enter(m_read_lock);

            // BufferSize 0 means the parser works on StartTrigger and EndTrigger instead of size.
            BufferSize = 0;
            this.StartTrigger = StartTrigger;
            this.EndTrigger = EndTrigger;
            this.Timeout = Timeout;

            string data = m_read();

            Monitor.Exit(m_read_lock);

            return data;
        }


        /// <summary>Converts any *legal* string into a byte array.</summary>
        /// <param name="Data">Data to convert.</param>
        /// <exception cref="Exception"></exception>
        public static byte[] StringToByteArray(string Data)
        {
            return SerialParser.StringToByteArray(Data);
        }


        /// <summary>Writes data. If Port.OnWritten is not null,
        /// Write() is asynchronous and will return immediately.
        /// Otherwise, Write() is synchronous and will not return until all 
        /// data has been sent or an timeout has occured.</summary>
        /// <param name="Data">Data to write.</param>
        /// <remarks>If data is *not* legal, all data will be sent
        /// anyway, but can be made into syntacticly legal data
        /// before sending.</remarks>
        /// <exception cref="Exception"></exception>
        public int Write(string Data)
        {
            // m_write_lock serializes callers, so each synchronous Write() waits for the
            // completion of its own item.
            m_check_port_enabled(true);

            Monitor.Enter(m_write_lock);

            int written = 0;

            // Null or empty data returns 0 at once and never wakes the write thread.
            if ((Data != null) && (Data.Length > 0))
            {
                
                Monitor.Enter(m_lock);              // Lock for thread safety

                m_write_list.Add(Data);             // Insert in write queue

                Monitor.Exit(m_lock);               // Release object

                m_write_ev.Set();                   // Signal worker to write

                // Blocks until the write thread finishes this item. The write timeout, equal to
                // Timeout ms, is what bounds the wait.
                if (OnWritten == null)
                {
                    m_written_ev.WaitOne();

                    written = m_bytes_written;
                }
            }

            Monitor.Exit(m_write_lock);

            return written;
        }




        // --------------------- PROPERTIES ---------------------
        

        /// <summary>Gets or sets the current baud rate, useable range
        /// depends on hardware.</summary>
        /// <exception cref="OverflowException" />
        /// <exception cref="Exception"></exception>
        public int BaudRate
        {
            get
            {
                return m_baud_rate;                 // Return current setting
            }
            set
            {
                m_baud_rate = value;                // Save settings

                if (Enabled)                        // Update settings
                    m_write_dcb();
            }
        }


        /// <summary>Enter or resume normal operation, must
        /// be called if Enabled=true once to have an effect.
        /// Does nothing if set to same Boolean as previously. Has
        /// no practical purpose unless the handshake property
        /// Xon/Xoff is of intrest.</summary>
        /// <exception cref="Exception"></exception>
        public bool Break
        {
            set
            {
                m_check_port_enabled(true);         // Throws if disabled
                
                // SETBREAK holds the line in the break state until this property is set to false.
                if (!Win32.EscapeCommFunction(m_handle, value ? Win32.SETBREAK : Win32.CLRBREAK))
                    m_throw(Win32.GetLastError() + ": Error setting break");
            }
        }


        /// <summary>Gets (or sets) the number of bytes with messages
        /// longer than this will be discarded.</summary>
        /// <exception cref="Exception"></exception>
        public int BufferSize
        {
            get
            {
                Monitor.Enter(m_lock);
                int buf = m_parser.BufferSize;
                Monitor.Exit(m_lock);

                return buf;
            }
            set
            {
                Monitor.Enter(m_lock);
                m_parser.BufferSize = value;
                Monitor.Exit(m_lock);
             }
        }


        /// <summary>Gets or sets the the current byte size of characters.</summary>
        /// <exception cref="OverflowException" />
        /// <exception cref="Exception"></exception>
        public int ByteSize
        {
            get
            {
                return m_byte_size;
            }
            set
            {
                m_byte_size = value;
                if (Enabled)
                    m_write_dcb();
            }
        }





        /// <summary>Gets or sets the COM port number. Changing Comport will have
        /// no effect if the port is enabled.</summary>
        /// <exception cref="Exception"></exception>
        public int ComPort
        {
            set
            {
                // The port number is used only when the port is opened, so it cannot change while
                // the port is open.
                if (Enabled)                        // Can not set port number when port is open
                    m_throw("Com port is enabled!");

                m_com_port = value;                 // Set port number
            }
            get
            {
                return m_com_port;
            }
        }


        /// <summary>[Readonly] Gets the status of CTS.</summary>
        /// <exception cref="Exception"></exception>
        public bool CTS
        {
            get
            {
                if (m_check_port_enabled(false))
                {
                    int status = 0;

                    if (!Win32.GetCommModemStatus(m_handle, ref status))
                        m_throw(Win32.GetLastError() + ": Error reading CTS");
                        
                    return ((status & 0x0010) != 0);
                }
                else
                    return m_old_cts;
            }
        }


        /// <summary>[Readonly] Gets the status of DCD.</summary>
        /// <exception cref="Exception"></exception>
        public bool DCD
        {
            get
            {
                if (m_check_port_enabled(false))
                {
                    int status = 0;

                    if (!Win32.GetCommModemStatus(m_handle, ref status))
                        m_throw(Win32.GetLastError() + ": Error reading DCD");
                    
                    return ((status & 0x0080) != 0);
                }
                else
                    return m_old_dcd;
            }
        }


        /// <summary>[Readonly] Gets the status of DSR.</summary>
        /// <exception cref="Exception"></exception>
        public bool DSR
        {
            get
            {
                if (m_check_port_enabled(false))
                {
                    int status = 0;

                    if (!Win32.GetCommModemStatus(m_handle, ref status))
                        m_throw(Win32.GetLastError() + ": Error reading DSR");
                    
                    return ((status & 0x0020) != 0);
                }
                else
                    return m_old_dsr;
            }
        }


        /// <summary>Sets or resets DTR (DTR handshake disabled only).</summary>
        /// <exception cref="Exception"></exception>
        public bool DTR
        {
            set
            {
                if ((m_handshake & Handshake.DTR) == Handshake.DTR)
                    m_throw("Cannot set DTR when DTR handshake enabled");

                m_dtr = value;                      // Save value

                if(Enabled)
                {
                    if(!Win32.EscapeCommFunction(m_handle, value? Win32.SETDTR : Win32.CLRDTR))
                        m_throw(Win32.GetLastError() + ": Error setting DTR");
                }
            }
        }


        /// <summary>Gets or sets enabled state of port. True = open port.
        /// Returns true if port is open. It might be closed due to some error.</summary>
        /// <exception cref="Exception"></exception>
        public bool Enabled
        {
            get
            {
                return (m_handle != IntPtr.Zero);   // Port handle valid?
            }
            set
            {
                SerialNET.License.IsStandard();

                if (value)                          // Enable port
                {
                    if (m_handle == IntPtr.Zero)    // Not already open
                    {
                        string name;
                        // NT-type systems use the device namespace path \\.\COMn, which also works
                        // for port numbers above 9. CE uses the "COMn:" form.
                        if (Win32.Platform == Platform.WinXP)
                        {
                            name = "\\\\.\\COM" + m_com_port.ToString();
                        }
                        else
                        {
                            name = "COM" + m_com_port.ToString() + ":";          // Port name
                        }

                        int flags = Win32.FILE_ATTRIBUTE_NORMAL; // Is blocking mode
                        if (Win32.Platform == Platform.WinXP)
                        {
                            // Overlapped I/O is enabled only on XP. This must stay in step with
                            // the Platform checks in m_read_func and m_write_func.
                            flags |= Win32.FILE_FLAG_OVERLAPPED; // Use non-blocking I/O (OVERLAPPED struct) if NT flavor OS
                        }

                        m_handle = Win32.CreateFile(name, // Name of port 
                                                    Win32.GENERIC_READ |        // Access (read/write) mode 
                                                    Win32.GENERIC_WRITE,
                                                    0,                          // Share mode must be 0 on WinCE 
                                                    IntPtr.Zero,                // Security descriptor 
                                                    Win32.OPEN_EXISTING,        // How to create 
                                                    flags,
                                                    IntPtr.Zero);               // Attributes
                        if (m_handle == Win32.INVALID_HANDLE_VALUE) // Error opening port
                        {
                            // The handle is set back to Zero before throwing, so Enabled stays
                            // false after a failed open.
                            m_handle = IntPtr.Zero;
                            int e = Win32.GetLastError();
                            switch (e)
                            {
                                case Win32.ERROR_FILE_NOT_FOUND:
                                    m_throw("Port does not exist");
                                    break;
                                case Win32.ERROR_ACCESS_DENIED:
                                    // Mobile devices will on PORT_NAME: send this error if port is in use...
                                    m_throw("Port in use");
                                    break;
                                case Win32.ERROR_DEV_NOT_EXIST:
                                    // ...while PocketPC will send this... weird, isn't it? :-O
                                    m_throw("Port does not exist");
                                    break;
                                default:
                                    m_throw("Could not open port");
                                    break;
                            }
                        }


                        // Configure port

                        try
                        {
                            // Configuration must succeed before any thread starts. On failure the
                            // handle is closed and the exception is passed on, leaving the port
                            // closed.
                            m_write_dcb();          // Throws if failed
                            m_write_commtimeouts(); // Throws if failed

                            if (m_infra_red)        // IR
                                InfraRed = true;
                            // DTR is reapplied after the DCB is written, because the DCB's
                            // fDtrControl sets the line state when the port opens.
                            if (m_dtr && (m_handshake & Handshake.DTR) != Handshake.DTR) // DTR
                                DTR = m_dtr;
                        }
                        catch (Exception x)
                        {
                            Win32.CloseHandle(m_handle); // Close port
                            m_handle = IntPtr.Zero; // Port is closed
                            throw x;                // Pass exception to user
                        }

                        // Only on NT flavor OS
                        if (Win32.Platform == Platform.WinXP)
                        {
                            // The current line states are read here so that the read thread's
                            // first pass reports only real changes. On CE the m_old_* values are
                            // kept as they were.
                            m_old_cts = CTS;        // Set status read c to current
                            m_old_dsr = DSR;        // .. here..
                            m_old_ri = RI;          // .. and here..
                            m_old_dcd = DCD;        // .. and here
                        }


                        // Initialize global values

                        m_countdown = m_timeout;    // Countdown to timeout

                        // The parser and queues are cleared so that data and events from an
                        // earlier session do not leak into this one.
                        m_parser.Reset();

                        Monitor.Enter(m_lock);
                        m_dispatch_list.Clear();
                        m_write_list.Clear();
                        Monitor.Exit(m_lock);


                        // Start read thread

                        m_stop_read = false;        // Read thread is *not* to terminate

                        m_read_started_ev.Reset();  // Reset signal event
                        m_read_ended_ev.Reset();    // ..

                        m_read_thread = new Thread(new ThreadStart(m_read_func));

                        m_read_thread.Name = "m_read_func()";
                        m_read_thread.Priority = ThreadPriority.AboveNormal;
                        m_read_thread.Start();      // Start read function thread

                        m_read_started_ev.WaitOne(); // Wait for thread startup
                    }
                }
                else                                // Disable port
                {
                    if (m_handle != IntPtr.Zero)    // Port is open
                    {
                        // Only the read thread closes the handle. This call waits until it has
                        // done so, which can take up to one 200 ms read timeout.
                        m_stop_read = true;		    // Cause read thread to stop
                        m_read_ended_ev.WaitOne();
                        m_read_ended_ev.Reset();
                    }
                }
            }
        }


        /// <summary>Gets or sets the trigger string used by BufferSize = 0 reads.</summary>
        /// <exception cref="Exception"></exception>
        public string EndTrigger
        {
            get
            {
                return m_parser.EndTrigger;
            }
            set
            {
                Monitor.Enter(m_lock);
                m_parser.EndTrigger = value;
                Monitor.Exit(m_lock);
            }
        }


        /// <summary>Sets the current handshake type.</summary>
        /// <exception cref="FormatException" />
        /// <exception cref="Exception"></exception>
        public Handshake Handshake
        {
            set
            {
                m_handshake = value;

                if (Enabled)
                    m_write_dcb();
            }
        }


        /// <summary>Enable/Disable infra-red mode (HPC only). Does nothing if set
        /// to current state.</summary>
        /// <exception cref="Exception"></exception>
        public bool InfraRed
        {
            set
            {
                // Only meaningful on CE. On other platforms the value is neither stored nor
                // applied.
                if (Win32.Platform == Platform.WinCE)
                {
                    m_infra_red = value;                // Save state

                    if (m_check_port_enabled(false))    // Change state only if port is open
                    {
                        if (!Win32.EscapeCommFunction(m_handle, (value ? Win32.SETIR : Win32.CLRIR)))
                            m_throw(Win32.GetLastError() + ": Error enabling IR");
                    }
                } 
            }
        }


        /// <summary>Gets the list of supported adapters on host system.</summary>
        /// <exception cref="Exception"></exception>
        public static byte[] List
        {
            get
            {
                if (Win32.Platform == Platform.WinCE)   // Search Registry for CE devices
                    return m_port_list_ce();
                else                                // Search Registry for XP devices
                    return m_port_list_xp();
            }
        }


        /// <summary>Gets or sets the parent of Port (used by dispatch function).</summary>
        /// <exception cref="Exception"></exception>
        public Control Parent
        {
            get
            {
                return m_parent;                    // Return current parent
            }
            set
            {
                // The dispatch thread reads m_parent without a lock, so the Parent can change only
                // while the port is closed.
                if (Enabled)                        // Can not change when port is open
                    m_throw("Cannot set Parent when port is enabled");
                
                m_parent = value;                   // Set new parent
            }
        }


        /// <summary>Sets the parity. Parity bit is included in the ByteSize value, regardleless of state.
        /// i.e. the ByteSize value must also be set correctly for parity to work.</summary>
        /// <exception cref="Exception"></exception>
        public Parity Parity
        {
            get
            {
                return m_parity;
            }
            set
            { 
                m_parity = value;

                if(Enabled)
                    m_write_dcb();
            }
        }


        /// <summary>[Readonly] Gets the status of RI.</summary>
        /// <exception cref="Exception"></exception>
        public bool RI
        {
            get
            {
                if (m_check_port_enabled(false))
                {
                    int status = 0;
                    if (!Win32.GetCommModemStatus(m_handle, ref status))
                        m_throw(Win32.GetLastError() + ": Error reading RI");
                    
                    return ((status & 0x0040) != 0);
                }
                else
                    return m_old_ri;
            }
        }


        /// <summary>Sets or resets RTS (RTS handshake disabled only).</summary>
        /// <exception cref="Exception"></exception>
        public bool RTS
        {
            set
            {
                if ((m_handshake & Handshake.RTS) == Handshake.RTS)
                    m_throw("Cannot set RTS when RTS handshake enabled");

                m_rts = value;

                if (Enabled)
                {
                    if (!Win32.EscapeCommFunction(m_handle, value ? Win32.SETRTS : Win32.CLRRTS))
                        m_throw(Win32.GetLastError() + ": Error setting RTS");
                }
            }
        }


        /// <summary>Gets or sets the trigger string used by BufferSize = 0 reads</summary>
        /// <exception cref="Exception"></exception>
        public string StartTrigger
        {
            get
            {
                return m_parser.StartTrigger;
            }
            set
            {
                Monitor.Enter(m_lock);
                m_parser.StartTrigger = value;
                Monitor.Exit(m_lock);
            }
        }


        /// <summary>Gets or sets the current stop-bits type.</summary>
        /// <exception cref="FormatException" />
        /// <exception cref="Exception"></exception>
        public StopBits StopBits
        {
            get
            {
                return m_stop_bits;
            }
            set
            {
                m_stop_bits = value;

                if (Enabled)
                    m_write_dcb();
            }
        }


        /// <summary>Gets or sets the (read) custom timeout value in mS.</summary>
        /// <exception cref="Exception"></exception>
        public int Timeout
        {
            get
            {
                return m_timeout;
            }
            set
            {
                // Changing Timeout also restarts the OnRead countdown. Writes use the new value
                // from their next item onward.
                m_timeout = value;

                m_countdown = m_timeout;
            }
        }
    }
}
