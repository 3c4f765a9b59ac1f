/*
 * Wraps a Win32 serial port handle: settings live in fields, and each setter pushes them to the
 * driver only while a handle is open. Opening through Enabled pushes all of them at once, in
 * order: line settings, timeouts, infrared, then DTR. Reads and writes go through
 * ReadFile/WriteFile, using a blocking overlapped wait or a plain synchronous call depending on
 * Win32.Platform. Write timeouts are pushed lazily before each write, and modem line getters fall
 * back to values captured at open time once the port is closed. Enabled means only that the stored
 * handle is non-zero.
 */
namespace SerialNETT
{
    using System;
    using SerialNET;

    public class Port : IDisposable
    {
        private int m_baud_rate;
        private int m_byte_size;
        private int m_com_port;
        private bool m_disposed;
        private bool m_dtr;
        private IntPtr m_handle;
        private Handshake m_handshake;
        private bool m_infra_red;
        /// <summary>
        /// Timeout values last pushed to the driver; both Write methods compare m_last_timeout_Wr
        /// to m_timeout_Wr to decide whether to push again.
        /// </summary>
        private int m_last_timeout_Wr;
        private int m_last_timeout_Rd;
        /// <summary>
        /// Modem line states captured right after a WinXP open; the CTS, DSR, RI and DCD getters
        /// return them while the port is closed.
        /// </summary>
        private bool m_old_cts;
        private bool m_old_dcd;
        private bool m_old_dsr;
        private bool m_old_ri;
        private Parity m_parity;
        private bool m_rts;
        private StopBits m_stop_bits;
        private int m_timeout_Wr;
        private int m_timeout_Rd;
        /// <summary>
        /// Shared landing buffer for Read_1Ch; its first byte keeps the last value read until the
        /// next successful read.
        /// </summary>
        private byte[] _InBuf = new byte[50];
        /// <summary>
        /// Only element 0 is used, by Write_1Ch.
        /// </summary>
        private byte[] OutBuf = new byte[0x80];
        private const int SERIAL_TIMEOUT = 5;


        public static byte[] StringToByteArray(string Data)
        {
            return SerialParser.StringToByteArray(Data);
        }

        public static string ByteArrayToString(byte[] Data)
        {
            return SerialParser.ByteArrayToString(Data, Data.Length);
        }

        public Port()
        {
            // 0x2580 is 9600 baud; together with 8 data bits, no parity and one stop bit on COM1,
            // this is the default line setup.
            m_baud_rate = 0x2580;
            m_com_port = 1;
            m_parity = Parity.No;
            m_stop_bits = StopBits.One;
            m_byte_size = 8;
            // With both multipliers set to 0 by m_write_commtimeouts, a write constant of 0 means
            // writes have no total time limit, and a read constant of 1 ms makes reads return
            // almost at once with whatever has arrived.
            m_timeout_Wr = 0;
            m_timeout_Rd = 1;
            m_handshake =  Handshake.None;         
            m_handle = IntPtr.Zero;
            // DTR and RTS default high; m_write_dcb raises them when their handshake mode is off.
            m_dtr = true;
            m_rts = true;
            m_old_cts = false;
            m_old_dsr = false;
            m_old_ri = false;
            m_old_dcd = false;
            m_infra_red = false;
            m_last_timeout_Wr = 0;
            m_last_timeout_Rd = 0;
            
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the first call closes the port through Enabled. The finalizer does nothing, so a
        /// Port that is never disposed or disabled keeps its handle.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.m_disposed)
            {
                this.Enabled = false;
            }
            this.m_disposed = true;
        }

        ~Port()
        {
           
        }

        private void m_check_disposed()
        {
            if (this.m_disposed)
            {
                throw new ObjectDisposedException("Port");
            }
        }

        /// <summary>
        /// Returns whether a handle is open; with throw_error set, a closed port raises instead of
        /// returning false.
        /// </summary>
        private bool m_check_port_enabled(bool throw_error)
        {
            if (this.Enabled)
            {
                return true;
            }

            if (throw_error)
            {
                m_throw("Com port not enabled!");
            }

            return false;
        }

        /// <summary>
        /// Leaves Enabled false afterwards; the modem snapshot fields are not refreshed here.
        /// </summary>
        private void m_close_port()
        {
            Win32.CloseHandle(m_handle);
            this.m_handle = IntPtr.Zero;
        }

        // Basic exception throwing
        private void m_throw(string msg)
        {
            throw new Exception(msg);
        }
         
        /// <summary>
        /// Reads the driver's current COMMTIMEOUTS and overwrites the read and write fields, so
        /// each read is limited to m_timeout_Rd ms in total and each write to m_timeout_Wr ms.
        /// Throws when the port is closed.
        /// </summary>
        private unsafe void m_write_commtimeouts()
        {
            if (!this.Enabled)
            {
                m_throw("Port not enabled!");
            }

            Win32.COMMTIMEOUTS timeouts;
            Win32.GetCommTimeouts(this.m_handle, &timeouts);

            timeouts.ReadIntervalTimeout = 0;
            timeouts.ReadTotalTimeoutMultiplier = 0;
            timeouts.ReadTotalTimeoutConstant = this.m_timeout_Rd;
            timeouts.WriteTotalTimeoutConstant = this.m_timeout_Wr;
            timeouts.WriteTotalTimeoutMultiplier = 0;
            // Recorded before SetCommTimeouts, so a push that fails still counts as applied and
            // Write will not try it again.
            this.m_last_timeout_Wr = this.m_timeout_Wr;
            this.m_last_timeout_Rd = this.m_timeout_Rd;

            if (!Win32.SetCommTimeouts(this.m_handle, &timeouts))
            {
                m_throw("Unexpected com port error");
            }
        }

        /// <summary>
        /// Builds the DCB flags from scratch rather than editing those read back, so any flag this
        /// method does not set is cleared. Example: RTS|XonXoff handshake with m_dtr true gives
        /// 0x01|0x04|0x2000|0x10|0x100|0x200 = 0x2315; m_rts is ignored because the handshake
        /// controls that line.
        /// </summary>
        private unsafe void m_write_dcb()
        {
            if (!this.Enabled)
            {
                m_throw("Com port not enabled!");
            }

            Win32.DCB dcb;
            // GetCommState fills the DCB fields that are not overwritten below.
            if (!Win32.GetCommState(m_handle, &dcb))
            {
                m_throw(Win32.GetLastError() + ": Error configuring port!");
            }

            dcb.BaudRate = (uint)m_baud_rate;
            uint par = 0;
            par |= 0x01u; // Binary mode (doesn't do much else)


            if (m_parity != Parity.No)
            {
                // Enable parity checking
                par |= 0x02u;
            }

            // The enum value is written straight into the DCB, so its numeric values must match
            // the codes the driver expects; the same holds for ByteSize and StopBits below.
            dcb.Parity = (byte)m_parity;

            // Set RTS mode
            if ((m_handshake & Handshake.RTS) == Handshake.RTS)
            {
                // Enable RTS handshake checking
                par |= 0x00004u;    // Needed to enable output flow control
                par |= 0x2000u; // Full RTS handshake
            }
            else if (m_rts)
            {
                // Set RTS high whenever it's not handshaking
                par |= 0x1000u;
            }

            // Set DTR mode
            if ((m_handshake & Handshake.DTR) == Handshake.DTR)
            {
                // Enable DTR handshake checking
                par |= 0x00020u;    // Full DTR handshake
                par |= 0x00040u; // DSR sensitivity
            }
            else if (m_dtr)
            {
                // Set DTR high whenever it's not handshaking
                par |= 0x10u;
            }

            // Set XON/XOFF software handshaking
            if (((m_handshake & Handshake.XonXoff) == Handshake.XonXoff))
            {
                par |= 0x00100u;
                par |= 0x00200u;
            }

            dcb.Flags = par;

            dcb.ByteSize = (byte)m_byte_size;
            dcb.StopBits = (byte)m_stop_bits;


            if (!Win32.SetCommState(m_handle, &dcb))
            {
                int e = Win32.GetLastError();
                m_throw(e + ": Bad port configuration");
            }
        }

        // Clear in and out buffers
        public void Purge()
        {
            this.Purge(true, true);
        }

        // Clear in and out buffers
        public void Purge(bool InBuf, bool OutBuf)
        {
            // Throws when the port is closed; either buffer can be cleared alone.
            m_check_port_enabled(true);
            int purge_flags = 0;
            if (OutBuf) purge_flags |= 0x0004; // Clear the output buffer.
            if (InBuf) purge_flags |= 0x0008; // Clear the input buffer.
            Win32.PurgeComm(m_handle, purge_flags);
        }

        // Read from the serial port
        public unsafe string Read(int BufferSize, int Timeout)
        {
            // A fresh 50-byte buffer is used on each call and at most 50 bytes are read, so
            // BufferSize 200 still reads up to 50 and larger amounts need repeated calls.
            byte[] InBuf = new byte[50];
            int bytes_read = 0;
            bool res = false;
            int bytes_to_read = Math.Min(BufferSize, 50);

            fixed (byte* InBufPtr = InBuf)
            {
                // The Windows CE handle is synchronous, so ReadFile blocks until data arrives or
                // the read timeout runs out.
                if (Win32.Platform == Platform.WinCE)
                {
                    res = Win32.ReadFile(m_handle, InBufPtr, bytes_to_read, ref bytes_read, null);

                    if (!res)
                    {
                        int err = Win32.GetLastError();
                    }
                }
                else
                {
                  

                    // The handle was opened overlapped, so ReadFile may return pending.
                    // GetOverlappedResult with wait true blocks until the read ends, which keeps
                    // the stack OVERLAPPED and the pinned buffer valid for the whole operation.
                    Win32.OVERLAPPED overlapped = new Win32.OVERLAPPED();

                    res = Win32.ReadFile(m_handle, InBufPtr, bytes_to_read, ref bytes_read, &overlapped);

                    if (!res)
                    {
                        int err = Win32.GetLastError();

                        if (err == Win32.ERROR_IO_PENDING)
                        {
                            res = Win32.GetOverlappedResult(m_handle, &overlapped, ref bytes_read,true);
                            if (!res)
                            {
                                err = Win32.GetLastError();
                            }
                        }
                        else
                        {
                            err = Win32.GetLastError();
                        }
                    }
                }
            }
  
            // A reported count larger than the buffer is treated as a driver failure.
            if (res &&  bytes_read > InBuf.Length)
            {
                res = false;
            }

            // Driver failure
            if (!res)
            {
                // Any failed read closes the handle, so Enabled turns false and the caller must
                // reopen the port.
                m_close_port();
            }

            return SerialParser.ByteArrayToString(InBuf, bytes_read);

           
        }

        /// <summary>
        /// Reads at most one byte and returns 0 on success or the Win32 error code; unlike Read, a
        /// failure leaves the port open.
        /// </summary>
        public unsafe int Read_1Ch(out byte Ch, out int BytesRead)
        {
            BytesRead = 0;
            int err_code = 0;


            bool res;
            fixed (byte* InBufPtr = this._InBuf)
            {
                if (Win32.Platform == Platform.WinCE)
                {
                    res = Win32.ReadFile(this.m_handle, InBufPtr, 1, ref BytesRead, null);
                    if (!res)
                    {
                        err_code = Win32.GetLastError();
                    }
                }
                else
                {
                    // Same pending-then-wait pattern as Read; err_code stays 0 when the wait
                    // succeeds.
                    Win32.OVERLAPPED OS = new Win32.OVERLAPPED();
                    res = Win32.ReadFile(this.m_handle, InBufPtr, 1, ref BytesRead, &OS);
                    if (!res)
                    {
                        if (Win32.GetLastError() == Win32.ERROR_IO_PENDING)
                        {
                            res = Win32.GetOverlappedResult(this.m_handle, &OS, ref BytesRead, true);
                            if (!res)
                            {
                                err_code = Win32.GetLastError();
                            }
                        }
                        else
                        {
                            err_code = Win32.GetLastError();
                        }
                    }
                }
            }
            // If nothing arrived, this is the byte left from an earlier read. The caller must
            // check BytesRead, not Ch, to see whether a byte came in.
            Ch = this._InBuf[0];

            return err_code;
        }

        // Blocks till anything comes into port - or com error
        public unsafe int WaitForNewData()
        {
            // WaitCommEvent overwrites this with the events that fired, so a non-zero result means
            // data arrived.
            int mask = 1;

            // Without an event mask WaitCommEvent reports nothing; a failed wait returns 0.
            Win32.SetCommMask(m_handle, Win32.EV_RXCHAR);
            if (!Win32.WaitCommEvent(m_handle, ref mask))
            {
                mask = 0;
            }

            return mask;
        }

        // Write data out to serial port
        public int Write(string Data)
        {
            // The byte count passed on is the string's character count.
            return this.Write(SerialParser.StringToByteArray(Data), Data.Length);
        }

        /// <summary>
        /// Returns the byte count the driver reports as written, or 0 on any failure.
        /// </summary>
        public unsafe int Write(byte[] buffer, int len)
        {
            int req_len;

            req_len = 0;

            // Timeouts are pushed only when the write timeout changed since it was last applied.
            // Any error there is swallowed, so the write still goes ahead under the old timeouts.
            if (this.m_last_timeout_Wr != this.m_timeout_Wr)
            {
                try
                {
                    m_write_commtimeouts();

                }
                catch (Exception)
                {

                }
            }
            bool are_written = false;
            
            if (Win32.Platform == Platform.WinCE)
            {
                are_written = Win32.WriteFile(m_handle, buffer, len, ref req_len, null);
            }
            else
            {
                Win32.OVERLAPPED os;
                
                // The buffer is pinned for the overlapped write; the blocking GetOverlappedResult
                // makes the write finish before the pin is released.
                fixed (byte* pin = buffer)
                {
                    os = new Win32.OVERLAPPED();
                    are_written = Win32.WriteFile(m_handle, buffer, len, ref req_len, &os);
                    if (!are_written)
                    {
                        if (Win32.GetLastError() == Win32.ERROR_IO_PENDING)
                        {
                            are_written = Win32.GetOverlappedResult(m_handle, &os, ref req_len, true);
                        }
                    }
                }
            }

            // A failed or timed-out write reports 0 even if some bytes went out.
            if (!are_written)
            {
                req_len = 0;
            }

            return req_len;
        }

        /// <summary>
        /// Same flow as Write for a single byte, staged in the shared OutBuf.
        /// </summary>
        public unsafe int Write_1Ch(byte B)
        {
            OutBuf[0] = B;
            int req_len = 0;

            if (this.m_last_timeout_Wr != this.m_timeout_Wr)
            {
                try
                {
                    m_write_commtimeouts();

                }
                catch (Exception)
                {

                }
            }

            bool are_written = false;

            if (Win32.Platform == Platform.WinCE)
            {
                are_written = Win32.WriteFile(m_handle, OutBuf, 1, ref req_len, null);
            }
            else
            {
                Win32.OVERLAPPED os;

                fixed (byte* pin = OutBuf)
                {
                    os = new Win32.OVERLAPPED();
                    are_written = Win32.WriteFile(m_handle, OutBuf, 1, ref req_len, &os);

                    if (!are_written)
                    {
                        if (Win32.GetLastError() == Win32.ERROR_IO_PENDING)
                        {
                            are_written = Win32.GetOverlappedResult(m_handle, &os, ref req_len, true);
                        }
                    }
                }
            }

            if (!are_written)
            {
                req_len = 0;
            }

            return req_len;

        }

        public int BaudRate
        {
            get
            {
                return this.m_baud_rate;
            }
            // The value is stored even while the port is closed and applied by the next open.
            // While open, a value the driver rejects throws but stays stored.
            set
            {
                this.m_baud_rate = value;
                if (this.Enabled)
                {
                    this.m_write_dcb();
                }
            }
        }

        public bool Break
        {
            // The two EscapeCommFunction codes pick starting versus ending a break; throws when
            // the port is closed.
            set
            {
                m_check_port_enabled(true);

                if (!Win32.EscapeCommFunction(m_handle, value ? 8 : 9))
                {
                    m_throw(Win32.GetLastError() + ": Error setting break");
                }
            }
        }

        public int ByteSize
        {
            get
            {
                return this.m_byte_size;
            }
            set
            {
                this.m_byte_size = value;
                if (this.Enabled)
                {
                    this.m_write_dcb();
                }
            }
        }

        public int ComPort
        {
            get
            {
                return this.m_com_port;
            }
            // The port number can only change while closed; Enabled reads it when it opens the
            // handle.
            set
            {
                if (this.Enabled)
                {
                    this.m_throw("Com port is enabled!");
                }
                this.m_com_port = value;
            }
        }

        public bool CTS
        {
            // While closed, returns the state captured at the last WinXP open, or false if none
            // was taken; while open, it asks the driver on every call.
            get
            {
                if (!this.m_check_port_enabled(false))
                {
                    return this.m_old_cts;
                }

                int modem_stat = 0;
                if (!Win32.GetCommModemStatus(m_handle, ref modem_stat))
                {
                    m_throw(Win32.GetLastError() + ": Error reading CTS");
                }

                // Each modem line getter tests its own bit of the driver's modem status word; a
                // driver error throws rather than returning a stale value.
                return ((modem_stat & 0x10) != 0);
            }
        }

        public bool DCD
        {
            get
            {
                if (!this.m_check_port_enabled(false))
                {
                    return this.m_old_dcd;
                }
                int modem_stat = 0;
                if (!Win32.GetCommModemStatus(m_handle, ref modem_stat))
                {
                    m_throw(Win32.GetLastError() + ": Error reading DCD");
                }
                return ((modem_stat & 0x80) != 0);
            }
        }

        public bool DSR
        {
            get
            {
                if (!this.m_check_port_enabled(false))
                {
                    return this.m_old_dsr;
                }
                int modem_stat = 0;
                if (!Win32.GetCommModemStatus(m_handle, ref modem_stat))
                {
                    m_throw(Win32.GetLastError() + ": Error reading DSR");
                }
                return ((modem_stat & 0x20) != 0);
            }
        }

        public bool DTR
        {
            // Refused while DTR handshake owns the line. The value is stored first, so on a closed
            // port it takes effect at the next open through the DCB flags and the explicit raise
            // in Enabled.
            set
            {
                if ((this.m_handshake & Handshake.DTR) == Handshake.DTR)
                {
                    this.m_throw("Cannot set DTR when DTR handshake enabled");
                }
                this.m_dtr = value;
                if (this.Enabled && !Win32.EscapeCommFunction(m_handle, value ? 5 : 6))
                {
                    this.m_throw(Win32.GetLastError() + ": Error setting DTR");
                }
            }
        }

        public bool Enabled
        {
            get
            {
                return (this.m_handle != IntPtr.Zero);
            }
            set
            {
                // A false value closes the handle and returns.
                if (!value || this.m_handle != IntPtr.Zero)
                {
                    this.m_close_port();
                    return;
                }

                string name;
                if (Win32.Platform == Platform.WinXP)
                {
                    // WinXP uses the \\.\COMn device path, and other platforms use the COMn: form.
                    name = "\\\\.\\COM" + this.m_com_port;
                }
                else
                {
                    name = "COM" + this.m_com_port + ":";
                }

                int flags = 0x80;
                
                // Run it in overlapped mode on desktop Windows.
                if (Win32.Platform == Platform.WinXP)
                {
                    // The overlapped flag is added only here, and the overlapped read and write
                    // paths depend on it.
                    flags |= 0x40000000;
                }

                int access = unchecked((int)0xC0000000);

                // Share mode 0 asks for exclusive access, so a port held elsewhere fails into the
                // "Port in use" case below.
                this.m_handle = Win32.CreateFile(name, access, 0, IntPtr.Zero, 3, flags, IntPtr.Zero);

                if (this.m_handle == Win32.INVALID_HANDLE_VALUE)
                {
                    this.m_handle = IntPtr.Zero;
                    int err_code = Win32.GetLastError();

                    // Three error codes map to specific messages; any other code becomes "Could
                    // not open port".
                    switch (err_code)
                    {
                        case 2:
                        case 0x37:
                            m_throw("Port does not exist");
                            break;

                        case 5:
                            m_throw("Port in use");
                            break;

                        default:
                            m_throw("Could not open port");
                            break;
                    }
                }

                // Settings are pushed in this order once the handle exists. If any step throws,
                // the handle is closed again so Enabled stays false, and the error reaches the
                // caller.
                try
                {
                    m_write_dcb();
                    m_write_commtimeouts();

                    if (this.m_infra_red)
                    {
                        // Reapplies a stored infrared request, which acts only on Windows CE.
                        this.InfraRed = true;
                    }


                    // DTR is raised explicitly only when it is wanted high and is not under
                    // handshake control.
                    if (this.m_dtr && (this.m_handshake & Handshake.DTR) != Handshake.DTR)
                    {
                        this.DTR = this.m_dtr;
                    }
                }
                catch (Exception ex)
                {
                    Win32.CloseHandle(m_handle);
                    this.m_handle = IntPtr.Zero;
                    throw ex;
                }

                // Snapshots the modem lines so the getters have a value after the port closes; on
                // other platforms the snapshot fields keep their earlier values.
                if (Win32.Platform == Platform.WinXP)
                {
                    this.m_old_cts = this.CTS;
                    this.m_old_dsr = this.DSR;
                    this.m_old_ri = this.RI;
                    this.m_old_dcd = this.DCD;
                }
            }
        }

        public Handshake Handshake
        {
            // Flags are tested bitwise in m_write_dcb, so handshakes can be combined; an open port
            // gets the new DCB at once.
            set
            {
                this.m_handshake = value;
                if (this.Enabled)
                {
                    this.m_write_dcb();
                }
            }
        }

        public bool InfraRed
        {
            // Only Windows CE stores and applies the value; on other platforms the set is ignored,
            // so a later open will not apply it either.
            set
            {
                if (Win32.Platform == Platform.WinCE)
                {
                    this.m_infra_red = value;
                    if (this.m_check_port_enabled(false) && !Win32.EscapeCommFunction(m_handle, value ? 0x0a : 0x0b))
                    {
                        this.m_throw(Win32.GetLastError() + ": Error enabling IR");
                    }
                }
            }
        }

        public Parity Parity
        {
            get
            {
                return this.m_parity;
            }
            set
            {
                this.m_parity = value;
                if (this.Enabled)
                {
                    this.m_write_dcb();
                }
            }
        }

        public bool RI
        {
            get
            {
                if (!this.m_check_port_enabled(false))
                {
                    return this.m_old_ri;
                }

                int modem_stat = 0;

                if (!Win32.GetCommModemStatus(m_handle, ref modem_stat))
                {
                    m_throw(Win32.GetLastError() + ": Error reading RI");
                }

                return ((modem_stat & 0x40) != 0);
            }
        }

        /// <summary>
        /// Refused while RTS handshake owns the line. On a closed port, the stored value shapes the
        /// RTS flags written at the next open.
        /// </summary>
        public bool RTS
        {
            set
            {
                if ((this.m_handshake & Handshake.RTS) == Handshake.RTS)
                {
                    this.m_throw("Cannot set RTS when RTS handshake enabled");
                }
                this.m_rts = value;
                if (this.Enabled && !Win32.EscapeCommFunction(m_handle, value ? 3 : 4))
                {
                    this.m_throw(Win32.GetLastError() + ": Error setting RTS");
                }
            }
        }

        public StopBits StopBits
        {
            get
            {
                return this.m_stop_bits;
            }
            set
            {
                this.m_stop_bits = value;
                if (this.Enabled)
                {
                    this.m_write_dcb();
                }
            }
        }

        /// <summary>
        /// Milliseconds; the value is stored and then pushed at once. That push throws on a closed
        /// port, but the value is kept for the next open.
        /// </summary>
        public int TimeoutWr
        {
            get
            {
                return this.m_timeout_Wr;
            }
            set
            {
                this.m_timeout_Wr = value;
                this.m_write_commtimeouts();
               
            }
        }

        /// <summary>
        /// Read and Read_1Ch do not check for pending timeout changes, so this push and the one at
        /// open are the only ways a new read timeout reaches the driver.
        /// </summary>
        public int TimeoutRd
        {
            get
            {
                return this.m_timeout_Rd;
            }
            set
            {
                this.m_timeout_Rd = value;
                this.m_write_commtimeouts();
            }
        }
    }
}
