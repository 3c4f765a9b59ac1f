namespace Peldetix.Toolbox.Plugin.DriverTest
{
    using System;
    using System.Globalization;
    using System.IO;

    /// <summary>
    ///     Log file of one driver (identified by the hash code of the sending driver); the lines come
    ///     already formatted with their time stamps.
    /// </summary>
    internal sealed class DeviceLog : IDisposable
    {
        private readonly object sync = new object();
        private StreamWriter writer;

        public DeviceLog(int idHash, string directory)
        {
            this.IdHash = idHash;
            this.FileName = Path.Combine(
                directory,
                string.Format(CultureInfo.InvariantCulture, "DriverTest_{0:yyyyMMdd_HHmmss}_{1:X8}.log", DateTime.Now, idHash));
            this.writer = new StreamWriter(this.FileName, true) { AutoFlush = true };
        }

        public int IdHash { get; }

        public string FileName { get; }

        public void AddLog(string text)
        {
            lock (this.sync)
            {
                this.writer?.Write(text);
            }
        }

        public void Dispose()
        {
            lock (this.sync)
            {
                this.writer?.Dispose();
                this.writer = null;
            }
        }
    }
}
