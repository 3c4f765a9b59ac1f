/*
 * Watches Windows CE device plug and unplug notifications on a background thread and turns them
 * into typed events for HID devices, USB keys, storage cards and printers. EnableNotifications
 * creates a native message queue, registers it for all device classes and starts
 * DeviceNotifyThread. That thread waits on the queue, copies each message into a DevDetail,
 * classifies attached devices by the driver key it finds in the registry, and remembers them in
 * Devices. A later detach, for which the code does no registry lookup, is mapped back to its type
 * through Devices. DisableNotifications, called by Dispose and the finalizer, stops the
 * registration, signals the thread through abortCeNotThread and then polls ceNotThreadRunning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;

namespace Peldetix.Library.CE.DeviceManage
{
    /// <summary>
    /// GetInstance hands out one lazily created shared instance, but the constructor is public, so
    /// separate instances with their own queue and thread can also exist.
    /// </summary>
    public class CEDeviceNotificator : IDisposable
    {
        [DllImport("coredll.dll", EntryPoint = "RequestDeviceNotifications")]
        private static extern IntPtr CERequestDeviceNotifications(byte[] devclass, IntPtr hMsgQ, bool fAll);

        [DllImport("coredll.dll", EntryPoint = "StopDeviceNotifications")]
        private static extern bool CEStopDeviceNotifications(IntPtr handle);

        [DllImport("coredll.dll", EntryPoint = "WaitForSingleObject")]
        private static extern int CEWaitForSingleObject(IntPtr hMsgQ, int value);

        [DllImport("coredll.dll", EntryPoint = "ReadMsgQueue")]
       private static extern unsafe bool CEReadMsgQueue(IntPtr hMsgQ, Byte* detail, UInt32 BuffSize, ref UInt32 BytesRead, UInt32 Timeout, ref UInt32 Flags);

        [DllImport("coredll.dll", EntryPoint = "CreateMsgQueue")]
        private static extern IntPtr CECreateMsgQueue(string Name, ref MessageQueueOptions Options);

        [DllImport("coredll.dll", EntryPoint = "CloseMsgQueue")]
        private static extern bool CECloseMsgQueue(IntPtr hMsgQ);

        private IntPtr hMsgQ = IntPtr.Zero;
        private IntPtr hReq = IntPtr.Zero;

        /// <summary>
        /// Maps the dwReserved value of each attached device that has a driver key to its record,
        /// with an initial capacity of 40. Entries are added or replaced on attach and removed on
        /// detach, and only the worker thread touches it.
        /// </summary>
        Dictionary<Int64, strDriver> Devices = new Dictionary<Int64, strDriver>(40);

        /// <summary>
        /// Snapshot of one attached device: the driver registry key, the raw DevDetail copy, the
        /// derived type and the name read from the message.
        /// </summary>
        public class strDriver
        {
            public string Path;
            public DevDetail Detail;
            public DeviceType DeviceType;
            public string Name;
            public strDriver(string Path,DevDetail Detail,DeviceType DeviceType,string Name)
            {
                this.Path = Path;
                this.Detail = Detail;
                this.DeviceType = DeviceType;
                this.Name = Name;
            }
            public override string ToString()
            {
                return (string.Format("{0}|{1}|{2}|{3}",new object[]{Path, Detail.fAttached, DeviceType, Name}));
            }
        }


        /// <summary>
        /// Unkn covers driver keys that match none of the patterns, and detaches of devices that
        /// were never recorded; such notifications raise no event. Keyboard devices are recorded
        /// but also raise no event.
        /// </summary>
        public enum DeviceType
        {
            Unkn = 0,
            Keyboard,
            Hid,
            StorageCard,
            USBKey,
            Printer
        }

        // THREADING STUFF
        private static CEDeviceNotificator _this = null;
        
        private Queue CeNotQueue;
        private AutoResetEvent ceNotThreadAbort;
        /// <summary>
        /// Set true by the worker thread as it starts and false as it leaves its loop;
        /// DisableNotifications polls it.
        /// </summary>
        private bool ceNotThreadRunning;
        /// <summary>
        /// Read by the worker loop on each pass; set by DisableNotifications and by an abandoned
        /// wait.
        /// </summary>
        private bool abortCeNotThread;

        private bool bDisposed = false;

        /// <summary>
        /// Written by the worker thread: true after an attach of that type and false after its
        /// detach.
        /// </summary>
        public bool FlagKeyAvaiable = false;
        public bool FlagSDCardAvaiable = false;

        // Events, delegates
        public delegate void DeviceAttachedEventHandler(bool Attached);
        public delegate void DeviceAttachedEventHandlerPrinter(bool Attached, strDriver Driver);

        /// <summary>
        /// bt backs HIDAttached, bu DiskAttached (raised for USB keys), bv PrinterAttached and bw
        /// StorageCardAttached. The worker thread invokes them directly, so handlers run on that
        /// thread.
        /// </summary>
        DeviceAttachedEventHandler bt;
        DeviceAttachedEventHandler bu;
        DeviceAttachedEventHandler bv;
        DeviceAttachedEventHandler bw;

        public CEDeviceNotificator()
        {

        }

        public static CEDeviceNotificator GetInstance()
        {
            if (_this == null)
            {
                _this = new CEDeviceNotificator();
            }
            return _this;
        }

        ~CEDeviceNotificator()
        {
            Dispose();
        }

        public void Dispose()
        {
            // The bDisposed guard makes a second call do nothing.
            if (!bDisposed)
            {
                DisableNotifications();
                bDisposed = true;
                GC.SuppressFinalize(this);
            }
        }

        private enum Wait : uint
        {
            Object = 0x00000000,
            Abandoned = 0x00000080,
            Failed = 0xFFFFFFFF
        }


        /// <summary>
        /// Passed by ref to CreateMsgQueue; Size must hold the struct's own byte count, which is
        /// five uints or 20 bytes.
        /// </summary>
        private struct MessageQueueOptions
        {
            public uint Size;
            public uint Flags;
            public uint MaxMessages;
            public uint MaxMessage;
            public uint ReadAccess;
        }

        /// <summary>
        /// Read by casting the raw message buffer, so field order and sizes fix the offsets: the
        /// guid takes 16 bytes, dwReserved sits at 16, fAttached at 20 padded to 24, cbName at 24,
        /// and name characters start at 28. The seven char fields copy only the first seven name
        /// characters; the full name is read separately.
        /// </summary>
        public struct DevDetail
        {
            public Guid guidDevClass;
            public UInt32 dwReserved;
            public bool fAttached;
            public Int32 cbName;
            public char szName;
            public char szName2;
            public char szName3;
            public char szName4;
            public char szName5;
            public char szName6;
            public char szName7;
        }

        public event DeviceAttachedEventHandler HIDAttached
        {
            // Synchronized locks on the instance, so subscribe and unsubscribe calls from
            // different threads are serialized; raising an event does not take this lock.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { bt += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { bt -= value; }
        }
        public event DeviceAttachedEventHandler DiskAttached
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { bu += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { bu -= value; }
        }
        public event DeviceAttachedEventHandler PrinterAttached
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { bv += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { bv -= value; }
        }
        public event DeviceAttachedEventHandler StorageCardAttached
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { bw += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { bw -= value; }
        }


        /// <summary>
        /// Call once before subscribers expect events. If either native handle comes back zero, no
        /// thread starts and no event is ever raised.
        /// </summary>
        public void EnableNotifications()
        {
            MessageQueueOptions mqOptions = new MessageQueueOptions();
            mqOptions.Size = (uint)Marshal.SizeOf(mqOptions);
            mqOptions.Flags = 0x00000001;
            // Caps the queue at 32 messages of up to 512 bytes each; Flags and ReadAccess are both
            // passed as the value 1.
            mqOptions.MaxMessages = 0x00000020;
            mqOptions.MaxMessage = 0x00000200;
            mqOptions.ReadAccess = 0x00000001;

            hMsgQ = CECreateMsgQueue("DeviceNotificationsX", ref mqOptions);
            // A null class asks for every device class. fAll true makes CE also report devices
            // that are already attached, and the worker reads those first.
            hReq = CERequestDeviceNotifications(null, hMsgQ, true);

            if (hMsgQ != IntPtr.Zero && hReq != IntPtr.Zero)
            {
                // start ptraken thread
                CeNotQueue = new Queue();
                ceNotThreadAbort = new AutoResetEvent(false);
                abortCeNotThread = false;
                threadNotification = new Thread(new ThreadStart(DeviceNotifyThread));
                threadNotification.Name = "DeviceNotifyThread";
                threadNotification.Priority = ThreadPriority.BelowNormal;
                threadNotification.Start();
            }
        }

        /// <summary>
        /// Returns at once when the worker has not set ceNotThreadRunning, which includes the case
        /// where EnableNotifications never started it.
        /// </summary>
        public void DisableNotifications()
        {
            if (!ceNotThreadRunning)
            {
                return;
            }

            if (hReq != IntPtr.Zero)
            {
                CEStopDeviceNotifications(hReq);
            }

            // end ptraken thread
            abortCeNotThread = true;
            // Setting the event alone does not stop the worker. The worker leaves only when it
            // rereads abortCeNotThread after its current wait, at most about 1 s later.
            ceNotThreadAbort.Set();
            int i = 0;
            // while thread is running wait
            while (ceNotThreadRunning)
            {
                Thread.Sleep(100);
                // i is 0 on the first check and reaches 51 on the 52nd, so the method gives up
                // after about 5.2 s and returns with the thread possibly still running.
                if (i++ > 50)
                {
                    // wait max 5 sec
                    return;
                }
            }
        }

        Thread threadNotification;

        private unsafe void DeviceNotifyThread()
        {
            ceNotThreadRunning = true;
            // Mit fAll meldet CE zuerst die Geräte, die schon stecken. Hinter dem Desktop-Board
            // (NullBoard) steht kein CE: seine Laufwerksordner "SD Card" und "USB HD" gelten,
            // wenn es sie gibt, als gesteckt und werden hier so gemeldet.
            Peldetix.Library.CE.BaseBoards.NullBoard desktop = Peldetix.Library.CE.BaseBoards.ActualBaseBoard.ActBaseBoard as Peldetix.Library.CE.BaseBoards.NullBoard;
            if (desktop != null && System.IO.Directory.Exists(desktop.PathSDCard))
            {
                FlagSDCardAvaiable = true;
                if (bw != null)
                    bw(true);
            }
            // The USB key folder raises DiskAttached through bu, the same event the USBKey case
            // below uses.
            if (desktop != null && System.IO.Directory.Exists(desktop.PathUSBKey))
            {
                FlagKeyAvaiable = true;
                if (bu != null)
                    bu(true);
            }
            while (!abortCeNotThread)
            {
                // A 1000 ms timeout returns a value that no case matches, so the loop simply
                // rechecks abortCeNotThread; this bounds how long shutdown takes.
                switch ((Wait)CEWaitForSingleObject(hMsgQ, 1000))
                {
                    case Wait.Object:
                        UInt32 dwMsgSize = 260/*256 + 2 + 2*/;
                        UInt32 dwBytesReturned = 0;
                        UInt32 dwFlags = 0;
                        byte[] arr = new byte[dwMsgSize];

                        fixed (byte* MyBuffer = arr)
                        {
                            // Timeout 0 does not block, since the wait above already reported a
                            // message.
                            if (CEReadMsgQueue(hMsgQ, MyBuffer, dwMsgSize, ref dwBytesReturned, 0, ref dwFlags))
                            {
                                // The name starts at byte 28, right after the DevDetail header,
                                // and is read up to its terminating null.
                                string tmpName = new string((char*)(MyBuffer + 28));
                                DevDetail dd = *((DevDetail*)MyBuffer);
                                bool attached = dd.fAttached;

                                DeviceType deviceType = DeviceType.Unkn;
                                // dwReserved serves both as the name of the \Drivers\Active subkey
                                // and as the Devices key, so the attach and detach of one device
                                // meet under the same entry.
                                Int64 Reserved = Convert.ToInt64(dd.dwReserved);
                                if (attached)
                                {
                                    string sDrvName = "";
                                    using (RegistryKey subKey = Registry.LocalMachine.OpenSubKey(@"\Drivers\Active\" + dd.dwReserved.ToString()))
                                    {
                                        if (subKey != null)
                                        {
                                            sDrvName = (string)subKey.GetValue("Key");
                                        }
                                    }


                                    // A missing subkey or an empty Key value leaves the device
                                    // unrecorded and Unkn, so its attach raises no event and its
                                    // later detach finds no entry.
                                    if (!string.IsNullOrEmpty(sDrvName))
                                    {
                                        // The first matching test wins, and only this test strips
                                        // leading backslashes. For example, "\Drivers\SDCARD\x"
                                        // trims to "Drivers\SDCARD\x" and becomes StorageCard,
                                        // while the USB test needs a key that already starts
                                        // without a backslash.
                                        if (sDrvName.TrimStart('\\').StartsWith(@"Drivers\SDCARD\"))
                                        {
                                            deviceType = DeviceType.StorageCard;
                                        }
                                        else if (sDrvName.StartsWith(@"Drivers\USB\ClientDrivers\Mass_Storage_Class\"))
                                        {
                                            deviceType = DeviceType.USBKey;
                                        }
                                        else if (sDrvName.EndsWith(@"Keyboard"))
                                        {
                                            deviceType = DeviceType.Keyboard;
                                        }
                                        else if (sDrvName.EndsWith(@"Hid_Class"))
                                        {
                                            deviceType = DeviceType.Hid;
                                        }
                                        else if (sDrvName.EndsWith("Printer_Class"))
                                        {
                                            deviceType = DeviceType.Printer;
                                        }

                                        strDriver strDriver = new strDriver(sDrvName, dd, deviceType, tmpName);
                                        // A repeated attach for the same dwReserved replaces the
                                        // old record.
                                        if (!Devices.ContainsKey(Reserved))
                                        {
                                            Devices.Add(Reserved, strDriver);
                                        }
                                        else
                                        {
                                            Devices[Reserved] = strDriver;
                                        }
                                    }//<<- End of add a new driver to the devices ->>
                                }
                                else
                                {//<<- detached! ->>
                                    // The type comes from the record stored at attach time. The
                                    // entry is removed here, so a second detach for the same value
                                    // yields Unkn.
                                    if (Devices.ContainsKey(Reserved))
                                    {
                                        deviceType = Devices[Reserved].DeviceType;
                                        Devices.Remove(Reserved);
                                  }
                                }//<<-End of detach ->>

                                // Keyboard and Unkn match no case and raise nothing. The storage
                                // card and USB cases update their flag before invoking handlers,
                                // so a handler that reads the flag sees the new state.
                                switch (deviceType)
                                {
                                    case DeviceType.Hid:
                                        {
                                            if (bt != null)
                                                bt(attached);
                                            break;
                                        }
                                    case DeviceType.StorageCard:
                                        {
                                            FlagSDCardAvaiable = attached;
                                            if (bw != null)
                                                bw(attached);
                                            break;
                                        }
                                    case DeviceType.USBKey:
                                        {
                                            FlagKeyAvaiable = attached;
                                            if (bu != null)
                                                bu(attached);
                                          break;
                                        }
                                    case DeviceType.Printer:
                                        {
                                            if (bv != null)
                                                bv(attached);
                                        break;
                                        }
                                }//<<- End of switch ->>
                            }//<<- End of if (CEReadMsgQueue(hMsgQ, MyBuffer, dwMsgSize, ref dwBytesReturned, 0, ref dwFlags)) ->>
                        }//<<- End of unsafe ->>
                        break;

                    case Wait.Abandoned:   // 0x00000080: // via stop device notifications
                        // Ends the loop after this pass, just as the abort signal from
                        // DisableNotifications does.
                        abortCeNotThread = true;
                        break;
                    case Wait.Failed:  // 0xFFFFFFFF: // errors
                        // Failed waits are retried every 0.5 s until the abort flag is set.
                        Thread.Sleep(500);
                        break;
                }
            }
            // Cleared last, only after the loop ends, so polling in DisableNotifications sees that
            // the thread has left.
            ceNotThreadRunning = false;
        }

    }
}
