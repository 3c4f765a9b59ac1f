/*
 * Waits for a hardware interrupt on Windows CE through coredll. Test creates an auto-reset event,
 * binds system interrupt 32 to it with InterruptInitialize, and then loops forever, acknowledging
 * each signal with InterruptDone. If setup succeeds, Test never returns and blocks the calling
 * thread.
 */
using System;
using System.Runtime.InteropServices;

namespace Peldetix.Library.CE
{
    public class Interrupt
    {
        private const UInt32 WAIT_OBJECT_0 = 0;
        private const UInt32 WAIT_ABANDONED = 128;
        private const UInt32 WAIT_TIMEOUT = 258;

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern UInt32 WaitForSingleObject(IntPtr hHandle, int dwMilliseconds);
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern bool InterruptInitialize(UInt32 idInt, IntPtr hEvent, IntPtr pvData, UInt32 cbData);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern void InterruptDone(IntPtr idInt);

        [DllImport("CoreDll.dll")]
        static extern int GetLastError();

        public void Test()
        {
            IntPtr ethSwitchEvent;
            ethSwitchEvent = CreateEvent(IntPtr.Zero, false, false, "DIOINTF");
            if (ethSwitchEvent != IntPtr.Zero && InterruptInitialize(32, ethSwitchEvent, IntPtr.Zero, 0))
            {
                // Acknowledging once before the loop re-enables the interrupt so the first event
                // can arrive.
                InterruptDone(new IntPtr(32));
                while (true)
                {
                    // A timeout after 6000 ms, or any other wait result, just starts the next
                    // wait; only a signalled event is acknowledged.
                    uint w = WaitForSingleObject(ethSwitchEvent, 6000);
                    if (w == WAIT_OBJECT_0)
                    {
                        InterruptDone(new IntPtr(32));
                    }

                }
            }
        }
    }
}
