// Stand-in for Microsoft.WindowsCE.Forms (the .NET Compact Framework's Windows CE forms extras).
// Only MessageWindow and Message, as the CE code calls them: every MessageWindow gets a handle of its own;
// SendMessage/PostMessage deliver a message to the window with that handle, or to every MessageWindow of this
// process for HWND_BROADCAST (0xffff). Other processes are not reached.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Microsoft.WindowsCE.Forms
{
    public struct Message
    {
        public IntPtr HWnd { get; set; }
        public int Msg { get; set; }
        public IntPtr WParam { get; set; }
        public IntPtr LParam { get; set; }
        public IntPtr Result { get; set; }

        public static Message Create(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
        {
            Message m = new Message();
            m.HWnd = hWnd;
            m.Msg = msg;
            m.WParam = wparam;
            m.LParam = lparam;
            return m;
        }
    }

    public class MessageWindow : IDisposable
    {
        private static readonly IntPtr HWND_BROADCAST = new IntPtr(0xffff);
        private static readonly List<MessageWindow> _windows = new List<MessageWindow>();
        private static int _nextHandle = 0x10000;
        private readonly IntPtr _hwnd;

        public MessageWindow()
        {
            _hwnd = new IntPtr(Interlocked.Increment(ref _nextHandle));
            lock (_windows)
                _windows.Add(this);
        }

        public IntPtr Hwnd
        {
            get { return _hwnd; }
        }

        protected virtual void WndProc(ref Message m)
        {
        }

        public static void SendMessage(ref Message m)
        {
            MessageWindow[] targets;
            lock (_windows)
                targets = _windows.ToArray();
            foreach (MessageWindow w in targets)
            {
                if (m.HWnd == HWND_BROADCAST || m.HWnd == w._hwnd)
                    w.WndProc(ref m);
            }
        }

        public static void PostMessage(ref Message m)
        {
            Message copy = m;
            ThreadPool.QueueUserWorkItem(delegate { SendMessage(ref copy); });
        }

        public void Dispose()
        {
            lock (_windows)
                _windows.Remove(this);
        }
    }
}
