// Stand-in for the Windows ActiveSync remote API wrapper (RAPI, CERegistry) the old Toolbox uses to
// reach Windows CE instruments over USB. ActiveSync exists only on Windows: here no device is ever
// present, so every caller takes its "device not present" path. Only the members the Toolbox calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Peldetix.Toolbox.Communication
{
    public class RAPI
    {
        [Flags]
        public enum RAPIFileAttributes
        {
            NORMAL = 0x80,
            DIRECTORY = 0x10
        }

        public RAPI()
        {
            ActiveSync = new ActiveSync();
        }

        public ActiveSync ActiveSync { get; }

        /// <summary>No ActiveSync partner: always false.</summary>
        public bool DevicePresent => false;

        public bool Connected { get; private set; }

        public void Connect(bool waitForInit, int timeoutSeconds)
        {
            Connected = false;
        }

        public void Disconnect()
        {
            Connected = false;
        }

        public bool DeviceFileExists(string remoteFileName) => throw NoDevice();

        public void CreateProcess(string applicationName, string commandLine) => throw NoDevice();

        public void CopyFileToDevice(string localFileName, string remoteFileName, bool overwrite) => throw NoDevice();

        public FileList EnumFiles(string fileName) => throw NoDevice();

        public void CreateDeviceDirectory(string pathName) => throw NoDevice();

        public void RemoveDeviceDirectory(string pathName) => throw NoDevice();

        public void SetDeviceFileAttributes(string fileName, RAPIFileAttributes attributes) => throw NoDevice();

        public void DeleteDeviceFile(string fileName) => throw NoDevice();

        private static InvalidOperationException NoDevice()
        {
            return new InvalidOperationException("No ActiveSync device is connected.");
        }
    }

    public class ActiveSync
    {
        /// <summary>Would open the ActiveSync connection settings; there is no ActiveSync here.</summary>
        public void ShowCommSettings()
        {
        }
    }

    public class FileInformation
    {
        public int FileAttributes { get; set; }

        public string FileName { get; set; }
    }

    public class FileList : IEnumerable<FileInformation>
    {
        private readonly List<FileInformation> items = new List<FileInformation>();

        public int Count => items.Count;

        public IEnumerator<FileInformation> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public static class CERegistry
    {
        public static CERegistryKey CurrentUser { get; } = new CERegistryKey();
    }

    public class CERegistryKey
    {
        public CERegistryKey OpenSubKey(string name) => throw new InvalidOperationException("No ActiveSync device is connected.");

        public CERegistryKey CreateSubKey(string name) => throw new InvalidOperationException("No ActiveSync device is connected.");

        public void SetValue(string name, object value) => throw new InvalidOperationException("No ActiveSync device is connected.");
    }
}
