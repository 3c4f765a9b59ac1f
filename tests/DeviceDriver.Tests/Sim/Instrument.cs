using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using LibUsbDotNet.LibUsb;
using LibUsbDotNet;
using Peldetix.Stubs.FlashBoardDevice;

namespace DeviceDriver.Tests.Sim
{
    /// <summary>
    /// A simulated instrument: reads the CR-terminated command lines the driver sends on a stream
    /// (the USB stand-in's bulk endpoints or a pseudo-terminal) and answers with CR/LF lines as the
    /// firmware's HostDrv does.
    /// </summary>
    internal abstract class Instrument : IDisposable
    {
        private readonly List<string> commands = new List<string>();
        private Stream stream;
        private LibUsbDevice usbDevice;
        private Pty pty;

        /// <summary>
        /// Plugs the instrument in as a USB device (registry entry in UsbDevice.AllDevices).
        /// </summary>
        public LibUsbDevice PlugUsb(int vid, int pid, string productString, string serial)
        {
            usbDevice = new LibUsbDevice(vid, pid, productString, serial, "Peldetix AG");
            UsbDevice.AllDevices.Add(usbDevice.Registry);
            Start(usbDevice.DeviceStream);
            return usbDevice;
        }

        public void UnplugUsb()
        {
            UsbDevice.AllDevices.Remove(usbDevice.Registry);
        }

        public void ReplugUsb()
        {
            UsbDevice.AllDevices.Add(usbDevice.Registry);
            Start(usbDevice.DeviceStream);
        }

        /// <summary>
        /// Opens the instrument's serial line; returns the port name for the driver.
        /// </summary>
        public string OpenSerial()
        {
            pty = new Pty();
            Start(pty);
            return pty.SlavePath;
        }

        /// <summary>
        /// Every command line received, in order.
        /// </summary>
        public List<string> Commands
        {
            get
            {
                lock (commands)
                {
                    return new List<string>(commands);
                }
            }
        }

        public void Dispose()
        {
            if (usbDevice != null)
            {
                UsbDevice.AllDevices.Remove(usbDevice.Registry);
            }

            pty?.Dispose();
        }

        protected abstract void Answer(string command);

        protected void Reply(params string[] lines)
        {
            var sb = new StringBuilder();
            foreach (string line in lines)
            {
                sb.Append(line).Append("\r\n");
            }

            byte[] bytes = Encoding.UTF8.GetBytes(sb.ToString());
            lock (this)
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// Lines sent later, each after pause ms, as the instrument does while it measures.
        /// </summary>
        protected void ReplyLater(int pause, params string[] lines)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                foreach (string line in lines)
                {
                    Thread.Sleep(pause);
                    Reply(line);
                }
            });
        }

        private void Start(Stream s)
        {
            stream = s;
            new Thread(Run) { IsBackground = true, Name = GetType().Name }.Start();
        }

        private void Run()
        {
            var buffer = new byte[8192];
            var line = new StringBuilder();
            int n;
            while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                foreach (char c in Encoding.UTF8.GetString(buffer, 0, n))
                {
                    if (c != '\r' && c != '\n')
                    {
                        line.Append(c);
                        continue;
                    }

                    string command = line.ToString().Trim();
                    line.Clear();
                    if (command.Length > 0)
                    {
                        lock (commands)
                        {
                            commands.Add(command);
                        }

                        Answer(command);
                    }
                }
            }
        }
    }
}
