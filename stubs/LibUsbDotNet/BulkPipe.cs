// Stand-in for LibUsbDotNet: the byte pipe behind one bulk endpoint of a simulated device.
using System;
using System.Collections.Generic;
using System.Threading;
using LibUsbDotNet.Main;

namespace LibUsbDotNet
{
    /// <summary>
    /// One direction of a bulk endpoint pair: a byte queue with a blocking, time-limited read.
    /// </summary>
    internal sealed class BulkPipe
    {
        private readonly Queue<byte> bytes = new Queue<byte>();
        private bool closed;

        public ErrorCode Write(byte[] buffer, int offset, int count, out int transferLength)
        {
            lock (bytes)
            {
                transferLength = 0;
                if (closed)
                {
                    return ErrorCode.DeviceNotOpen;
                }

                for (int i = 0; i < count; i++)
                {
                    bytes.Enqueue(buffer[offset + i]);
                }

                transferLength = count;
                Monitor.PulseAll(bytes);
                return ErrorCode.None;
            }
        }

        /// <summary>
        /// timeout below 0 waits without limit.
        /// </summary>
        public ErrorCode Read(byte[] buffer, int offset, int count, int timeout, out int transferLength)
        {
            transferLength = 0;
            lock (bytes)
            {
                // A negative timeout waits without limit and 0 times out at once, whereas libusb
                // treats a timeout of 0 as no limit.
                DateTime end = DateTime.UtcNow.AddMilliseconds(timeout < 0 ? 0 : timeout);
                while (bytes.Count == 0 && !closed)
                {
                    if (timeout < 0)
                    {
                        Monitor.Wait(bytes);
                        continue;
                    }

                    TimeSpan left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(bytes, left))
                    {
                        if (bytes.Count == 0)
                        {
                            return closed ? ErrorCode.DeviceNotOpen : ErrorCode.IoTimedOut;
                        }
                    }
                }

                if (bytes.Count == 0)
                {
                    return ErrorCode.DeviceNotOpen;
                }

                while (transferLength < count && bytes.Count > 0)
                {
                    buffer[offset + transferLength++] = bytes.Dequeue();
                }

                return ErrorCode.None;
            }
        }

        public void Close()
        {
            lock (bytes)
            {
                closed = true;
                Monitor.PulseAll(bytes);
            }
        }
    }
}
