/*
 * Wraps a native virtual serial port object, addressed by the integer handle from VPort_New, and
 * routes each call to the SerialCE or SerialXP library depending on Win32.Platform. Data can be
 * read either by polling DataFromPort and PortStatus, or through the OnOpened, OnDataFromPort and
 * OnClosed events, but not both: once any event has a handler the polling calls throw. Setting
 * Created to true starts a background read thread when events are subscribed. That thread hands
 * each event to the Parent control's thread through Invoke, or raises it directly when Parent is
 * null. Dispose clears Created, waits for the thread and deletes the native object.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SerialNET
{
    // Delegates ///////////////////////////////////////////////////////////////////////////////
    public delegate void OnClosed(); // The event will be received when the serial port is closed
    public delegate void OnDataFromPort(string Data); // The event will be received when data is received from the serial port
    public delegate void OnOpened(); // The event will be received when the serial port is opened

    // VPort ///////////////////////////////////////////////////////////////////////////////////
    public class VPort
    {
        // Events //////////////////////////////////////////////////////////////////////////////
        public event OnClosed         OnClosed;
        /// <summary>
        /// Raised only through m_dispatch from the read thread; handlers run on the Parent's thread
        /// when Parent is set, otherwise on the read thread.
        /// </summary>
        public event OnDataFromPort   OnDataFromPort;
        public event OnOpened         OnOpened;

        // Members /////////////////////////////////////////////////////////////////////////////
        private bool                   m_disposed;
        /// <summary>
        /// Native handle from VPort_New, passed as the first argument of every extern call; set
        /// once in the constructor and never reset.
        /// </summary>
        private int                    m_handle;
        /// <summary>
        /// Built from the port's own error handle; m_check_err is called after the native calls
        /// made by public members, before their value is returned.
        /// </summary>
        private Error                  m_error;
        /// <summary>
        /// When set, events are marshalled to this control's thread; it can only be changed while
        /// the port is not created, because the read thread reads it on each dispatch.
        /// </summary>
        private System.Windows.Forms.Control  m_parent;
        /// <summary>
        /// Runs m_read_func; stays null until Created is set to true while event handlers are
        /// attached.
        /// </summary>
        private Thread                 m_read_thread;

        // Constructors ////////////////////////////////////////////////////////////////////////
        public VPort() { m_parent = null;
                         m_read_thread = null;
                         try
                         {
                         // Any exception here, including a failure to load the native library, is
                         // replaced by a generic installation message. VPort_EscapeZeros and
                         // VPort_GetErrHandle below need the handle this call stores, so they must
                         // follow it.
                         VPort_New();
                         }
                         catch(Exception)
                         {
                         throw new Exception("SerialTools is not properly installed. Visit franson.biz/serialtools for instructions on how to install it.");
                         }
                         VPort_EscapeZeros();
                         m_error = new Error(VPort_GetErrHandle()); }

        // Functions ///////////////////////////////////////////////////////////////////////////
        public string DataFromPort(Int32 BufferSize, Int32 Timeout) { m_check_disposed();
                                                                    // Refused while events are in use, because the read
                                                                    // thread would consume the same incoming data.
                                                                    if(m_events_used()) throw new Exception("Events and DataFromPort() cannot be used at the same time");
                                                                    IntPtr s = new IntPtr(0);
                                                                    VPort_DataFromPort(BufferSize, Timeout, out s);
                                                                    m_error.m_check_err();
                                                                    // The native string is copied into a managed string
                                                                    // before the pointer is released with
                                                                    // Win32.SysFreeString; a zero pointer yields null
                                                                    // rather than an empty string.
                                                                    String Temp = (s != IntPtr.Zero ? Marshal.PtrToStringUni(s) : null);
                                                                    if(s != IntPtr.Zero) Win32.SysFreeString(s);
                                                                    return Temp; }
        /// <summary>
        /// Same copy-then-free handling as the buffer-size overload, but the native side is given
        /// start and end trigger strings to delimit the data it returns.
        /// </summary>
        public string DataFromPort(string StartTrigger, string EndTrigger, Int32 Timeout) { m_check_disposed();
                                                                                           if(m_events_used()) throw new Exception("Events and DataFromPort() cannot be used at the same time");
                                                                                           IntPtr s = new IntPtr(0);
                                                                                           VPort_DataFromPort2(StartTrigger, EndTrigger, Timeout, out s);
                                                                                           m_error.m_check_err();
                                                                                           String Temp = (s != IntPtr.Zero ? Marshal.PtrToStringUni(s) : null);
                                                                                           if(s != IntPtr.Zero) Win32.SysFreeString(s);
                                                                                           return Temp; }
        /// <summary>
        /// Returns the native call's Int32 result after the error check.
        /// </summary>
        public Int32 DataToPort(string Data) { m_check_disposed();
                                             Int32 Temp = VPort_DataToPort(Data);
                                             m_error.m_check_err();
                                             return Temp; }
        public void Dispose() { Dispose(true);
                              // Dispose(true) has already deleted the native object, so
                              // finalization is suppressed; if the finalizer did run, m_disposed
                              // would stop a second delete.
                              GC.SuppressFinalize(this); }
        /// <summary>
        /// Clearing Created lets the read thread see VPort_GetCreated return false and exit; it is
        /// waited for (pumping messages for its Invoke to the Parent) before the native object is
        /// deleted. The finalizer takes this path as well.
        /// </summary>
        protected virtual void Dispose(bool disposing) { if(!m_disposed) { this.Created = false;
                                                                         // The join is skipped when Dispose runs on the read
                                                                         // thread itself, for example from an event handler,
                                                                         // since a thread cannot wait for its own end.
                                                                         if(m_read_thread != null && m_read_thread != Thread.CurrentThread) while(!m_read_thread.Join(5)) if(m_parent != null) Application.DoEvents();
                                                                         // Runs only after the read thread has stopped, so
                                                                         // that thread never calls into the native object
                                                                         // with a deleted handle.
                                                                         VPort_Delete(); }
                                                       m_disposed = true; }
        /// <summary>
        /// Raises exactly one event per wrapper, testing the flags in the order opened, closed,
        /// data. Nothing is raised once the port is no longer created, so handlers do not run after
        /// Created was cleared. Each handler is copied to a local before the null check, so
        /// removing it from another thread between check and call cannot cause a
        /// NullReferenceException.
        /// </summary>
        internal void DoEvent(VCallbackWrapper callback) { if(VPort_GetCreated()) { if(callback.DoOnOpened)            { OnOpened h = OnOpened; if(h != null) h(); }
                                                                                  else if(callback.DoOnClosed)          { OnClosed h = OnClosed; if(h != null) h(); }
                                                                                  else if(callback.DoOnDataFromPort)    { OnDataFromPort h = OnDataFromPort; if(h != null) h(callback.StringData); } } }
        ~VPort() { Dispose(false); }
        /// <summary>
        /// Guard called first by every public member except Dispose, so use after disposal throws
        /// ObjectDisposedException.
        /// </summary>
        private void m_check_disposed() { if(m_disposed) throw new ObjectDisposedException("VPort"); }
        /// <summary>
        /// Control.Invoke blocks the read thread until the Parent's thread has run the callback, so
        /// no further data is read meanwhile; Thread.Sleep(0) then gives up the rest of the time
        /// slice. Without a Parent the event runs on the read thread.
        /// </summary>
        private void m_dispatch(VCallbackWrapper wrapper) { if(m_parent != null) { m_parent.Invoke(new EventHandler(wrapper.ChangeToMainThread));
                                                                                 Thread.Sleep(0); }
                                                          else DoEvent(wrapper); }
        /// <summary>
        /// True when at least one of the three events has a handler; this decides both whether the
        /// read thread is started and whether polling calls are refused.
        /// </summary>
        private bool m_events_used() { return(OnDataFromPort != null || OnOpened != null || OnClosed != null); }
        /// <summary>
        /// The outer loop waits for the port to open, announces it, then runs the inner loop until
        /// the port closes, after which it starts over waiting for the next open. The thread ends
        /// only when VPort_GetCreated reports false, which Dispose or Created = false bring about.
        /// </summary>
        private void m_read_func() { bool init = false;
                                   IntPtr s = IntPtr.Zero;
                                   String Data = null;
                                   VCallbackWrapper wrapper = null;

                                   while(true)     
                                   {
                                   // The result of this status call is not used; whether the
                                   // thread goes on is decided by the created check right after
                                   // it.
                                   VPort_PortStatus(true, 0);

                                   if(!VPort_GetCreated()) return;

                                   // A wrapper is only built and dispatched when a handler is
                                   // attached, so with no OnOpened handler the open passes
                                   // silently.
                                   if(OnOpened != null) { wrapper = new VCallbackWrapper(this);
                                                        wrapper.DoOnOpened = true;
                                                        m_dispatch(wrapper); }

                                   init = true;

                                   while(init)
                                         {
                                         s = new IntPtr(0);
                                         // The returned pointer is copied and freed at once, so no
                                         // native string is held while the event is dispatched.
                                         VPort_DataFromPort3(out s);
                                         Data = (s != IntPtr.Zero ? Marshal.PtrToStringUni(s) : null);
                                         if(s != IntPtr.Zero) Win32.SysFreeString(s);
                                         // Checked after the read so that a Dispose or Created =
                                         // false during the read ends the thread before any event
                                         // goes out.
                                         if(!VPort_GetCreated()) return;

                                         // A false status after a read is taken as the port
                                         // closing: the inner loop ends and OnClosed fires;
                                         // otherwise the text just read, which may be null, goes
                                         // to OnDataFromPort.
                                         if(!(VPort_PortStatus(true, 1)))
                                           {
                                           init = false;

                                           if(OnClosed != null) { wrapper = new VCallbackWrapper(this);
                                                                wrapper.DoOnClosed = true;
                                                                m_dispatch(wrapper); }
                                           }
                                         else if(OnDataFromPort != null) { wrapper = new VCallbackWrapper(this);
                                                                         wrapper.StringData = Data;
                                                                         wrapper.DoOnDataFromPort = true;
                                                                         m_dispatch(wrapper); }
                                         }
                                   } }
        /// <summary>
        /// Polling counterpart to the read thread's status checks; only a native result of exactly
        /// 1 reads as true.
        /// </summary>
        public bool PortStatus(bool Status, Int32 Timeout) { m_check_disposed();
                                                           if(m_events_used()) throw new Exception("Events and PortStatus() cannot be used at the same time");
                                                           bool Temp = VPort_PortStatus(Status, Timeout);
                                                           m_error.m_check_err();
                                                           return Temp; }

        //  Low level methods
        [DllImport("SerialCE", EntryPoint = "VPort_DataFromPort", CharSet = CharSet.Unicode)]
        private static extern void VPort_DataFromPort_CE       (Int32 handle, Int32 BufferSize, Int32 Timeout, out IntPtr Data);
        [DllImport("SerialXP", EntryPoint = "VPort_DataFromPort", CharSet = CharSet.Unicode)]
        private static extern void VPort_DataFromPort_XP       (Int32 handle, Int32 BufferSize, Int32 Timeout, out IntPtr Data);
        /// <summary>
        /// Every private VPort_ wrapper below follows this pattern: the same entry point is
        /// imported from SerialCE and from SerialXP, and Win32.Platform picks one on each call,
        /// passing m_handle first.
        /// </summary>
        private void VPort_DataFromPort(Int32 BufferSize, Int32 Timeout, out IntPtr Data) { if(Win32.Platform == Platform.WinCE) VPort_DataFromPort_CE(m_handle, BufferSize, Timeout, out Data);
                                                                                           else VPort_DataFromPort_XP(m_handle, BufferSize, Timeout, out Data); }

        [DllImport("SerialCE", EntryPoint = "VPort_DataFromPort2", CharSet = CharSet.Unicode)]
        private static extern void VPort_DataFromPort2_CE      (Int32 handle, String StartTrigger, String EndTrigger, Int32 Timeout, out IntPtr Data);
        [DllImport("SerialXP", EntryPoint = "VPort_DataFromPort2", CharSet = CharSet.Unicode)]
        private static extern void VPort_DataFromPort2_XP      (Int32 handle, String StartTrigger, String EndTrigger, Int32 Timeout, out IntPtr Data);
        private void VPort_DataFromPort2(string StartTrigger, string EndTrigger, Int32 Timeout, out IntPtr Data) { if(Win32.Platform == Platform.WinCE) VPort_DataFromPort2_CE(m_handle, StartTrigger, EndTrigger, Timeout, out Data);
                                                                                                                 else VPort_DataFromPort2_XP(m_handle, StartTrigger, EndTrigger, Timeout, out Data); }

        [DllImport("SerialCE", EntryPoint = "VPort_DataFromPort3", CharSet = CharSet.Unicode)]
        private static extern void VPort_DataFromPort3_CE      (Int32 handle, out IntPtr Data);
        [DllImport("SerialXP", EntryPoint = "VPort_DataFromPort3", CharSet = CharSet.Unicode)]
        private static extern void VPort_DataFromPort3_XP      (Int32 handle, out IntPtr Data);
        private void VPort_DataFromPort3(out IntPtr Data) { if(Win32.Platform == Platform.WinCE) VPort_DataFromPort3_CE(m_handle, out Data);
                                                            else VPort_DataFromPort3_XP(m_handle, out Data); }

        [DllImport("SerialCE", EntryPoint = "VPort_DataToPort", CharSet = CharSet.Unicode)]
        private static extern Int32 VPort_DataToPort_CE        (Int32 handle, String Data);
        [DllImport("SerialXP", EntryPoint = "VPort_DataToPort", CharSet = CharSet.Unicode)]
        private static extern Int32 VPort_DataToPort_XP        (Int32 handle, String Data);
        private Int32 VPort_DataToPort(String Data) { if(Win32.Platform == Platform.WinCE) return VPort_DataToPort_CE(m_handle, Data);
                                                      else return VPort_DataToPort_XP(m_handle, Data); }

        [DllImport("SerialCE", EntryPoint = "VPort_Delete")]
        private static extern void VPort_Delete_CE             (Int32 handle);
        [DllImport("SerialXP", EntryPoint = "VPort_Delete")]
        private static extern void VPort_Delete_XP             (Int32 handle);
        private void VPort_Delete() { if(Win32.Platform == Platform.WinCE) VPort_Delete_CE(m_handle);
                                      else VPort_Delete_XP(m_handle); }

        [DllImport("SerialCE", EntryPoint = "VPort_EscapeZeros")]
        private static extern void VPort_EscapeZeros_CE        (Int32 handle);
        [DllImport("SerialXP", EntryPoint = "VPort_EscapeZeros")]
        private static extern void VPort_EscapeZeros_XP        (Int32 handle);
        private void VPort_EscapeZeros() { if(Win32.Platform == Platform.WinCE) VPort_EscapeZeros_CE(m_handle);
                                           else VPort_EscapeZeros_XP(m_handle); }

        [DllImport("SerialCE", EntryPoint = "VPort_GetBufferSize")]
        private static extern Int32 VPort_GetBufferSize_CE     (Int32 handle);
        [DllImport("SerialXP", EntryPoint = "VPort_GetBufferSize")]
        private static extern Int32 VPort_GetBufferSize_XP     (Int32 handle);
        private Int32 VPort_GetBufferSize() { if(Win32.Platform == Platform.WinCE) return VPort_GetBufferSize_CE(m_handle);
                                              else return VPort_GetBufferSize_XP(m_handle); }

        [DllImport("SerialCE", EntryPoint = "VPort_GetComPort")]
        private static extern Int32 VPort_GetComPort_CE        (Int32 handle);
        [DllImport("SerialXP", EntryPoint = "VPort_GetComPort")]
        private static extern Int32 VPort_GetComPort_XP        (Int32 handle);
        private Int32 VPort_GetComPort() { if(Win32.Platform == Platform.WinCE) return VPort_GetComPort_CE(m_handle);
                                           else return VPort_GetComPort_XP(m_handle); }

        [DllImport("SerialCE", EntryPoint = "VPort_GetCreated")]
        private static extern Int32 VPort_GetCreated_CE        (Int32 handle);
        [DllImport("SerialXP", EntryPoint = "VPort_GetCreated")]
        private static extern Int32 VPort_GetCreated_XP        (Int32 handle);
        /// <summary>
        /// The native int becomes a bool: any non-zero value counts as created.
        /// </summary>
        private bool VPort_GetCreated() { if(Win32.Platform == Platform.WinCE) return(VPort_GetCreated_CE(m_handle) != 0);
                                          else return(VPort_GetCreated_XP(m_handle) != 0); }

        [DllImport("SerialCE", EntryPoint = "VPort_GetEndTrigger", CharSet = CharSet.Unicode)]
        private static extern void VPort_GetEndTrigger_CE      (Int32 handle, out IntPtr Trigger);
        [DllImport("SerialXP", EntryPoint = "VPort_GetEndTrigger", CharSet = CharSet.Unicode)]
        private static extern void VPort_GetEndTrigger_XP      (Int32 handle, out IntPtr Trigger);
        private void VPort_GetEndTrigger(out IntPtr Trigger) { if(Win32.Platform == Platform.WinCE) VPort_GetEndTrigger_CE(m_handle, out Trigger);
                                                               else VPort_GetEndTrigger_XP(m_handle, out Trigger); }

        [DllImport("SerialCE", EntryPoint = "VPort_GetErrHandle")]
        private static extern Int32 VPort_GetErrHandle_CE      (Int32 handle);
        [DllImport("SerialXP", EntryPoint = "VPort_GetErrHandle")]
        private static extern Int32 VPort_GetErrHandle_XP      (Int32 handle);
        private Int32 VPort_GetErrHandle() { if(Win32.Platform == Platform.WinCE) return VPort_GetErrHandle_CE(m_handle);
                                             else return VPort_GetErrHandle_XP(m_handle); }

        [DllImport("SerialCE", EntryPoint = "VPort_GetStartTrigger", CharSet = CharSet.Unicode)]
        private static extern void VPort_GetStartTrigger_CE    (Int32 handle, out IntPtr Trigger);
        [DllImport("SerialXP", EntryPoint = "VPort_GetStartTrigger", CharSet = CharSet.Unicode)]
        private static extern void VPort_GetStartTrigger_XP    (Int32 handle, out IntPtr Trigger);
        private void VPort_GetStartTrigger(out IntPtr Trigger) { if(Win32.Platform == Platform.WinCE) VPort_GetStartTrigger_CE(m_handle, out Trigger);
                                                                 else VPort_GetStartTrigger_XP(m_handle, out Trigger); }

        [DllImport("SerialCE", EntryPoint = "VPort_GetTimeout")]
        private static extern Int32 VPort_GetTimeout_CE        (Int32 handle);
        [DllImport("SerialXP", EntryPoint = "VPort_GetTimeout")]
        private static extern Int32 VPort_GetTimeout_XP        (Int32 handle);
        private Int32 VPort_GetTimeout() { if(Win32.Platform == Platform.WinCE) return VPort_GetTimeout_CE(m_handle);
                                           else return VPort_GetTimeout_XP(m_handle); }

        [DllImport("SerialCE", EntryPoint = "VPort_New")]
        private static extern int VPort_New_CE                 ();
        [DllImport("SerialXP", EntryPoint = "VPort_New")]
        private static extern int VPort_New_XP                 ();
        /// <summary>
        /// The only wrapper that writes m_handle instead of passing it, so every other extern call
        /// depends on this one having run.
        /// </summary>
        private void VPort_New() { if(Win32.Platform == Platform.WinCE) m_handle = VPort_New_CE();
                                   else m_handle = VPort_New_XP(); }

        [DllImport("SerialCE", EntryPoint = "VPort_PortStatus")]
        private static extern Int32 VPort_PortStatus_CE        (Int32 handle, Int32 Status, Int32 Timeout);
        [DllImport("SerialXP", EntryPoint = "VPort_PortStatus")]
        private static extern Int32 VPort_PortStatus_XP        (Int32 handle, Int32 Status, Int32 Timeout);
        /// <summary>
        /// The bool goes out as 1 or 0, and only a returned 1 counts as true, so any other return
        /// value reads as false.
        /// </summary>
        private bool VPort_PortStatus(bool Status, Int32 Timeout) { if(Win32.Platform == Platform.WinCE) return VPort_PortStatus_CE(m_handle, (Status ? 1 : 0), Timeout) == 1;
                                                                    else return VPort_PortStatus_XP(m_handle, (Status ? 1 : 0), Timeout) == 1; }

        [DllImport("SerialCE", EntryPoint = "VPort_SetBufferSize")]
        private static extern void VPort_SetBufferSize_CE      (Int32 handle, Int32 BufferSize);
        [DllImport("SerialXP", EntryPoint = "VPort_SetBufferSize")]
        private static extern void VPort_SetBufferSize_XP      (Int32 handle, Int32 BufferSize);
        private void VPort_SetBufferSize(Int32 BufferSize) { if(Win32.Platform == Platform.WinCE) VPort_SetBufferSize_CE(m_handle, BufferSize);
                                                             else VPort_SetBufferSize_XP(m_handle, BufferSize); }

        [DllImport("SerialCE", EntryPoint = "VPort_SetComPort")]
        private static extern void VPort_SetComPort_CE         (Int32 handle, Int32 ComPort);
        [DllImport("SerialXP", EntryPoint = "VPort_SetComPort")]
        private static extern void VPort_SetComPort_XP         (Int32 handle, Int32 ComPort);
        private void VPort_SetComPort(Int32 BufferSize) { if(Win32.Platform == Platform.WinCE) VPort_SetComPort_CE(m_handle, BufferSize);
                                                          else VPort_SetComPort_XP(m_handle, BufferSize); }

        [DllImport("SerialCE", EntryPoint = "VPort_SetCreated")]
        private static extern void VPort_SetCreated_CE         (Int32 handle, Int32 Created);
        [DllImport("SerialXP", EntryPoint = "VPort_SetCreated")]
        private static extern void VPort_SetCreated_XP         (Int32 handle, Int32 Created);
        private void VPort_SetCreated(Int32 BufferSize) { if(Win32.Platform == Platform.WinCE) VPort_SetCreated_CE(m_handle, BufferSize);
                                                          else VPort_SetCreated_XP(m_handle, BufferSize); }

        [DllImport("SerialCE", EntryPoint = "VPort_SetEndTrigger", CharSet = CharSet.Unicode)]
        private static extern void VPort_SetEndTrigger_CE      (Int32 handle, String Trigger);
        [DllImport("SerialXP", EntryPoint = "VPort_SetEndTrigger", CharSet = CharSet.Unicode)]
        private static extern void VPort_SetEndTrigger_XP      (Int32 handle, String Trigger);
        private void VPort_SetEndTrigger(String Trigger) { if(Win32.Platform == Platform.WinCE) VPort_SetEndTrigger_CE(m_handle, Trigger);
                                                           else VPort_SetEndTrigger_XP(m_handle, Trigger); }

        [DllImport("SerialCE", EntryPoint = "VPort_SetStartTrigger", CharSet = CharSet.Unicode)]
        private static extern void VPort_SetStartTrigger_CE    (Int32 handle, String Trigger);
        [DllImport("SerialXP", EntryPoint = "VPort_SetStartTrigger", CharSet = CharSet.Unicode)]
        private static extern void VPort_SetStartTrigger_XP    (Int32 handle, String Trigger);
        private void VPort_SetStartTrigger(String Trigger) { if(Win32.Platform == Platform.WinCE) VPort_SetStartTrigger_CE(m_handle, Trigger);
                                                             else VPort_SetStartTrigger_XP(m_handle, Trigger); }

        [DllImport("SerialCE", EntryPoint = "VPort_SetTimeout")]
        private static extern void VPort_SetTimeout_CE         (Int32 handle, Int32 Timeout);
        [DllImport("SerialXP", EntryPoint = "VPort_SetTimeout")]
        private static extern void VPort_SetTimeout_XP         (Int32 handle, Int32 Timeout);
        private void VPort_SetTimeout(Int32 BufferSize) { if(Win32.Platform == Platform.WinCE) VPort_SetTimeout_CE(m_handle, BufferSize);
                                                          else VPort_SetTimeout_XP(m_handle, BufferSize); }

        //  Properties
        public Int32 BufferSize { get { m_check_disposed();
                                      Int32 Temp = VPort_GetBufferSize();
                                      m_error.m_check_err();
                                      return Temp; }

                                  set { m_check_disposed();
                                      VPort_SetBufferSize(value);
                                      m_error.m_check_err(); } }

        public Int32 ComPort { get { m_check_disposed();
                                     Int32 Temp = VPort_GetComPort();
                                     m_error.m_check_err();
                                     return Temp; }

                               set { m_check_disposed();
                                     VPort_SetComPort(value);
                                     m_error.m_check_err(); } }

        /// <summary>
        /// Reading asks the native object rather than a cached field, so it also reflects state
        /// changed on the native side.
        /// </summary>
        public bool Created { get { m_check_disposed();
                                  bool Temp = VPort_GetCreated();
                                  m_error.m_check_err();
                                  return Temp; }

                              set { m_check_disposed();
                                  // License.IsPro is called only when creating, before the native
                                  // state is changed.
                                  if(value == true) License.IsPro();
                                  this.VPort_SetCreated(value ? 1 : 0);
                                  m_error.m_check_err();
                                  // The thread starts only if handlers are attached at this moment
                                  // and no earlier thread is still alive. Handlers added after
                                  // creation get no thread until Created is set to true again, and
                                  // setting true while the thread runs does not start a second
                                  // one.
                                  if(value == true && m_events_used() && (m_read_thread == null || !m_read_thread.IsAlive)) { m_read_thread = new Thread(m_read_func);
                                                                       m_read_thread.Name = "m_read_func()";
                                                                       m_read_thread.Priority = System.Threading.ThreadPriority.AboveNormal;
                                                                       m_read_thread.Start(); } } }

        /// <summary>
        /// Uses the same copy-then-free handling of the native string as DataFromPort; a zero
        /// pointer returns null.
        /// </summary>
        public string EndTrigger { get { m_check_disposed();
                                       IntPtr s = new IntPtr(0);
                                       VPort_GetEndTrigger(out s);
                                       m_error.m_check_err();
                                       String Temp = (s != IntPtr.Zero ? Marshal.PtrToStringUni(s) : null);
                                       if(s != IntPtr.Zero) Win32.SysFreeString(s);
                                       return Temp; }
                                   set { m_check_disposed();
                                       VPort_SetEndTrigger(value);
                                       m_error.m_check_err(); } }

        public System.Windows.Forms.Control Parent { get { m_check_disposed();
                                                           return m_parent; }
                                                     set { m_check_disposed();
                                                         // Checked against the native created state because
                                                         // the read thread reads m_parent on each dispatch;
                                                         // changing it while running would move events to a
                                                         // different thread part way through.
                                                         if(VPort_GetCreated()) throw new Exception("Parent cannot be set when virtual port is created!");
                                                         m_parent = value; } }

        public string StartTrigger { get { m_check_disposed();
                                         IntPtr s = new IntPtr(0);
                                         VPort_GetStartTrigger(out s);
                                         m_error.m_check_err();
                                         String Temp = (s != IntPtr.Zero ? Marshal.PtrToStringUni(s) : null);
                                         if(s != IntPtr.Zero) Win32.SysFreeString(s);
                                         return Temp; }
                                     set { m_check_disposed();
                                         VPort_SetStartTrigger(value);
                                         m_error.m_check_err(); } }

        /// <summary>
        /// Same disposal check, native call and error check as the other native-backed properties.
        /// </summary>
        public Int32 Timeout { get { m_check_disposed();
                                   Int32 Temp = VPort_GetTimeout();
                                   m_error.m_check_err();
                                   return Temp; }

                               set { m_check_disposed();
                                   VPort_SetTimeout(value);
                                   m_error.m_check_err(); } }
    }
}
