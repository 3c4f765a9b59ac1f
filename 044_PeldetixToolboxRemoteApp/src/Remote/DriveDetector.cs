using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Peldetix.Toolbox.RemoteApp.Remote
{
    /// <summary>
    /// Tells when a removable drive (a USB key) becomes ready or goes away. The ready removable
    /// drives are compared once a second; each new one raises DeviceArrived and each vanished one
    /// DeviceRemoved, with the drive's root in Drive (e.g. "E:\").
    /// </summary>
    public class DriveDetector : IDisposable
    {
        private readonly Timer _timer = new Timer { Interval = 1000 };
        private HashSet<string> _drives;

        public event DriveDetectorEventHandler DeviceArrived;

        public event DriveDetectorEventHandler DeviceRemoved;

        public DriveDetector()
        {
            _drives = GetRemovableDrives();
            _timer.Tick += delegate { Poll(); };
            _timer.Start();
        }

        private static HashSet<string> GetRemovableDrives()
        {
            HashSet<string> drives = new HashSet<string>();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                try
                {
                    if (drive.DriveType == DriveType.Removable && drive.IsReady)
                        drives.Add(drive.Name);
                }
                catch (IOException)
                {
                }
            }
            return drives;
        }

        private void Poll()
        {
            HashSet<string> drives = GetRemovableDrives();
            foreach (string drive in drives)
            {
                if (!_drives.Contains(drive))
                    DeviceArrived?.Invoke(this, new DriveDetectorEventArgs { Drive = drive });
            }
            foreach (string drive in _drives)
            {
                if (!drives.Contains(drive))
                    DeviceRemoved?.Invoke(this, new DriveDetectorEventArgs { Drive = drive });
            }
            _drives = drives;
        }

        public void Dispose()
        {
            _timer.Stop();
            _timer.Dispose();
        }
    }
}
